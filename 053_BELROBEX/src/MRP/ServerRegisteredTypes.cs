using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MRP
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the MRP and RGERP wizards for the
    /// server. RegisteredTypes also names the GUI half's types, so it is built with the GUI
    /// library; the server registers the wizards through this class.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(MRPWizard).Name, typeof(MRPWizard));
                result.Add(typeof(RGERPWizard).Name, typeof(RGERPWizard));
            }
            return result;
        }
    }
}
