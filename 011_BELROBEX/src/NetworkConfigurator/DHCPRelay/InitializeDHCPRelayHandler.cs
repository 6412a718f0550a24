/*
 * Prepares wizard choices for the two initialization steps. For InitializeDHCPRelay it lists
 * virtual routers on which DHCP relay is not yet enabled. For InitializeVirtualRouter it fills in
 * the selected router's interfaces with their address text and gives each VLAN a default reforward
 * policy.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VRF;
using ReforwardPolicy = BELROBEX.NetworkConfigurator.DHCPRelay.DHCPRelay.ReforwardPolicy;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class InitializeDHCPRelayHandler : DHCPRelayWizardStepHandler
    {
        public InitializeDHCPRelayHandler(INetworkConfigurator nc)
            : base(nc)
        {

        }

        public override sealed void HandleThisStep(IDHCPRelayDataHandler wizardDataHandler, Cookie cookie,
                                                   ref MethodResult result)
        {
            if (wizardDataHandler.WizardStep == DHCPRelayWizardStep.InitializeDHCPRelay)
            {
                // If no router qualifies, this cleared list is kept and only the selected router,
                // if any, is added to it.
                wizardDataHandler.AvailableRouters.Clear();

                var routers = NetworkConfigurator.ProtocolList
                                    .OfType<IVirtualRouter>()
                                    .Where(r => !r.IsProtocolEnabled(DHCPRelay.ProtocolTypeName))
                                    .ToList();

                if (routers.Any())
                {
                    wizardDataHandler.AvailableRouters = routers.ToAddressList();
                }

                // Routers that already run a relay are filtered out above, so the currently
                // selected one is added back to stay choosable.
                if (wizardDataHandler.SelectedRouter != null)
                {
                    wizardDataHandler.AvailableRouters.Add(wizardDataHandler.SelectedRouter);
                }

                wizardDataHandler.AvailableRouters.Sort();

            }
            else if (wizardDataHandler.WizardStep == DHCPRelayWizardStep.InitializeVirtualRouter)
            {
                // A new dictionary replaces the old one rather than clearing it, so any holder of
                // the previous instance keeps its entries.
                wizardDataHandler.ReforwardPolicy = new System.Collections.Generic.Dictionary<Address, ReforwardPolicy>();
                wizardDataHandler.VRFInterfaces.Clear();
                var router = NetworkConfigurator.ProtocolList.OfType<IVirtualRouter>()
                                    .FirstOrDefault(p => p.Address.Equals(wizardDataHandler.SelectedRouter));

                if (router != null)
                {
                    // Example: two VLANs and one router port give two Replace policies and three
                    // VRFInterfaces entries; ports get address text but no policy.
                    foreach (var vlan in router.VlanList)
                        {
                            wizardDataHandler.ReforwardPolicy.Add(vlan.Address, ReforwardPolicy.Replace);
                            wizardDataHandler.VRFInterfaces.Add(vlan.Address, router.VlanIPAddresses[vlan]);
                        }
                    foreach (var port in router.RouterPorts)
                    {
                        wizardDataHandler.VRFInterfaces.Add(port.Address, router.RouterPortIPAddresses[port]);
                    }
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,
                                                           wizardDataHandler.SelectedRouter));
                }
            }
        }
    }
}
