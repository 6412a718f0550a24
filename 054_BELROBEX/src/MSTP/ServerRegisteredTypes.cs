using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MSTP
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the MSTP wizard for the server.
    /// RegisteredTypes also names the GUI half's types, so it is built with the GUI library; the
    /// server registers the wizard through this class.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var registeredTypes = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                registeredTypes.Add(typeof(MstpWizard).Name, typeof(MstpWizard));
            }
            return registeredTypes;
        }
    }
}
