/*
 * Reports which DHCP relay classes to register for a given destination, keyed by each class's
 * simple name. If the DHCP relay feature toggle is off, or the destination is none of the four
 * handled, an empty dictionary is returned.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.Gui.DHCPRelay;
using DHCPRelayGui = BELROBEX.Gui.DHCPRelay.DHCPRelay;
using DHCPRelayTypeGui = BELROBEX.Gui.DHCPRelay.DHCPRelayType;
using BELROBEX.Gui.WizardDHCPRelay;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, System.Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, System.Type>();

            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureDHCPRelay>())
            {
                switch (destination)
                {
                    case TypeDestination.NetworkConfiguratorWizard: types.Add(typeof (DHCPRelayWizard).Name, typeof (DHCPRelayWizard)); break;
                    case TypeDestination.GuiWizard: types.Add(typeof (GuiDHCPRelayWizard).Name, typeof(GuiDHCPRelayWizard)); break;
                    // The aliases keep these GUI classes apart from the same-named DHCPRelay and
                    // DHCPRelayType of this namespace.
                    case TypeDestination.GUIProtocol: types.Add(typeof (DHCPRelayGui).Name, typeof (DHCPRelayGui)); break;
                    case TypeDestination.GUIProtocolType: types.Add(typeof (DHCPRelayTypeGui).Name, typeof (DHCPRelayTypeGui)); break;
                }
            }

            return types;
        }
    }

}
