using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.DHCPServer;
using BELROBEX.Gui.WizardDHCPServer;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// This class is inheriting from RegisteredTypesBase. This class is used to collect all gated type destinations and bring them to outside world, 
    /// so that these type can receive calls from, for example NetworkConfigurator.
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        /// <summary>
        /// Retrieves the types from the gated assemblies that match the type destination
        /// </summary>
        /// <param name="destination">The type destination to which the types must match</param>
        public override Dictionary<string, System.Type> GetTypes(TypeDestination destination)
        {
            // An empty dictionary is returned when the feature is off or the destination is not
            // listed, and then none of the DHCP types is registered.
            Dictionary<string, System.Type> result = new Dictionary<string, System.Type>();
            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureDHCPServer>())
            {
                switch (destination)
                {
                    case TypeDestination.NetworkConfiguratorWizard:
                        // The key equals DHCPServerWizard.WizardName, because that property
                        // returns WizardType.
                        result.Add(DHCPServerWizard.WizardType, typeof(DHCPServerWizard));
                        break;

                    case TypeDestination.GuiWizard:
                        result.Add("GuiDHCPServerWizard", typeof(GuiDHCPServerWizard));
                        break;

                    case TypeDestination.GUIProtocol:
                        // The global:: qualification is needed because, inside this namespace,
                        // DHCPServer would resolve to the protocol class rather than the Gui type.
                        result.Add("DHCPServer", typeof(global::BELROBEX.Gui.DHCPServer.DHCPServer));
                        break;

                    case TypeDestination.GUIProtocolType:
                        result.Add("DHCPServerType", typeof(global::BELROBEX.Gui.DHCPServer.DHCPServerType));
                        break;
                }
            }

            return result;
        }
    }
}
