/*
 * Returns the IGMP types to register for one requested destination, keyed by each type's simple
 * name. It returns an empty dictionary for every destination while the IGMP feature toggle is off.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.Igmp
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> dict = new Dictionary<string, Type>();
            // When the feature is disabled, the empty dictionary goes back unchanged, so no
            // destination gets any IGMP type.
            if (!TxcareFeatureToggles.TxcareFeatureToggle.IsFeatureEnabled<NetworkConfigurator.IGMP.FeatureIgmp>())
                return dict;
            // Each check is an equality test on the same value, so at most one branch matches and
            // the result holds zero or one entry.
            if (destination == TypeDestination.NetworkConfiguratorWizard) // Create wizard type
            {
                dict.Add(typeof(NetworkConfigurator.Wizard.IGMPWizard).Name, typeof(NetworkConfigurator.Wizard.IGMPWizard));
            }
            if (destination == TypeDestination.GuiWizard) // Create wizard type
            {
                dict.Add(typeof(WizardIgmp.GuiIGMPWizard).Name, typeof(WizardIgmp.GuiIGMPWizard));
            }
            if (destination == TypeDestination.GUIProtocol) // WPF Application GUI types
            {
                dict.Add(typeof(Gui.Igmp.IGMP).Name, typeof(Gui.Igmp.IGMP));
            }
            if (destination == TypeDestination.GUIProtocolType) //wpf LangTool
            {
                dict.Add(typeof(Gui.Igmp.IGMPType).Name, typeof(Gui.Igmp.IGMPType));
            }
            return dict;
        }
    }
}
