using BELROBEX.Common;
using BELROBEX.TxcareFeatureToggles;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server, under the same
    /// feature toggle. RegisteredTypes also names the GUI half's types, so it is built with the GUI
    /// library; the server registers the wizard through this class.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard && TxcareFeatureToggle.IsFeatureEnabled<FeatureDHCPServer>())
            {
                result.Add(DHCPServerWizard.WizardType, typeof(DHCPServerWizard));
            }
            return result;
        }
    }
}
