using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.OSPF
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server. RegisteredTypes
    /// also names the GUI half's types, so it is built with the GUI library; the server registers the
    /// wizard through this class.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(NetworkConfigurator.Wizard.OSPFWizard).Name, typeof(NetworkConfigurator.Wizard.OSPFWizard));
            }
            return result;
        }
    }
}
