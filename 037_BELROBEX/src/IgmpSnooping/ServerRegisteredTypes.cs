using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IgmpSnooping;
using BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace IgmpSnooping
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server, under the same
    /// feature toggle. RegisteredTypes also names the GUI half's types, so it is built with the GUI library.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard && BELROBEX.TxcareFeatureToggles.TxcareFeatureToggle.IsFeatureEnabled<FeatureIgmpSnooping>())
            {
                types.Add(typeof(IgmpSnoopingWizard).Name, typeof(IgmpSnoopingWizard));
            }

            return types;
        }
    }
}
