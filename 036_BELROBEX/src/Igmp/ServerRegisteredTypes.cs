using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.Igmp
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server, under the same
    /// feature toggle. RegisteredTypes also names the GUI half's types, so it is built with the GUI
    /// library; the server registers the wizard through this class.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> dict = new Dictionary<string, Type>();
            if (destination == TypeDestination.NetworkConfiguratorWizard && TxcareFeatureToggles.TxcareFeatureToggle.IsFeatureEnabled<BELROBEX.NetworkConfigurator.IGMP.FeatureIgmp>())
            {
                dict.Add(typeof(BELROBEX.NetworkConfigurator.Wizard.IGMPWizard).Name, typeof(BELROBEX.NetworkConfigurator.Wizard.IGMPWizard));
            }
            return dict;
        }
    }
}
