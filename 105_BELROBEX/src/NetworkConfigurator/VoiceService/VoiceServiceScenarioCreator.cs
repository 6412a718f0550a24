/*
 * Builds the configuration scenarios that add a voice service to a node's FXS cards and remove it
 * again, by extending the pseudowire load and unload, port-up and modify steps of the Ethernet
 * service base class. Each override runs the base step first and then merges per-card scenarios
 * into its result with Combine. GetMyFxsCards groups the service's FXS ports by card. Child port 1
 * of each card is added to or removed from the service VLAN through the node's CSM. During unload,
 * cards flagged with conflicting card types are skipped and only a comment is recorded.
 */
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.VoiceService.Helpers;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    public class VoiceServiceScenarioCreator : ServiceEthernetScenarioCreatorBase<IVoiceService>, IVoiceServiceScenarioCreator
    {
        public VoiceServiceScenarioCreator(IVoiceService service) : base(service)
        {
        }

        public override Scenario PostPseudowireUnload(INode node, Interface.INetworkConfigurator nc)
        {
            var scenario = base.PostPseudowireUnload(node, nc);
            var csm = node.CSM;
            if (csm != null)
            {
                // GetChildById reports its lookup status through tag by ref, and the same variable
                // is reused for every card in the loop.
                var tag = MethodResult.OK;

                foreach (var fxs88Cards in Service.GetMyFxsCards(node))
                {
                    //check that the card conflict
                    if (fxs88Cards.Key.HasConflictingCardTypes())
                    {
                        scenario.AddComment("UNLOAD: Skipped Unloading voice service {0} from card {1} ({2} FXS ports) because of ConflictingCardType", Service.Address,
                            fxs88Cards.Key.Address, fxs88Cards.Count());
                        continue;
                    }

                    // Child id 1 is the card port whose VLAN membership is changed, and
                    // LoadPortToVlan uses the same id when loading.
                    var port = fxs88Cards.Key.GetChildById<INCVoiceServiceFxsPort>(1, ref tag);

                    var vlanId = Service.GetVlanIdForElement(node);
                    scenario.AddComment("UNLOAD: Unloading voice service {0} from card {1} ({2} FXS ports) of VLAN {3}", Service.Address,
                        fxs88Cards.Key.Address, fxs88Cards.Count(), vlanId);
                    // Without a CSM this step adds nothing, so the result holds only what the base
                    // unload produced.
                    scenario.Combine((csm).RemovePortFromVlan(port, vlanId, false));
                }
            }
            return scenario;
        }

        public override Scenario PostPseudowireLoad(INode node)
        {
            var voiceServiceFxsCards = base.PostPseudowireLoad(node);
            foreach (var fxs88Card in Service.GetMyFxsCards(node))
            {
                // This step has no conflicting-card check, so every card returned for the node
                // gets the voice service IP config.
                voiceServiceFxsCards.Combine(fxs88Card.Key.LoadVoiceServiceToCard(new VoiceServiceFxsCardIpConfig(Service, fxs88Card.Key)));
            }
            return voiceServiceFxsCards;
        }

        public override Scenario PrePseudowireUnload(INode node, Interface.INetworkConfigurator nc)
        {
            var scenario = base.PrePseudowireUnload(node, nc);
            // This is the node's counterpart inside nc, which is used to work out the VLAN of any
            // other voice service on the card.
            var nodeNc = nc.FindElement<INode>(node.Address);
            foreach (var fxsWithCards in Service.GetMyFxsCards(node))
            {
                //check that the card conflict
                if (fxsWithCards.Key.HasConflictingCardTypes())
                {
                    scenario.AddComment("UNLOAD: Skipped Removing voice service {0} ip settings from card {1} because of ConflictingCardType", Service.Address,
                        fxsWithCards.Key.Address);
                    continue;
                }

                // This looks for a different voice service, matched by Guid, on the same card
                // address in nc. It yields null when the card is not found there or holds no other
                // voice service.
                var anotherServiceOnCard = nc.FindElement<IVoiceServiceFxsCard>(fxsWithCards.Key.Address)?.Services.OfType<IVoiceService>().FirstOrDefault(s => !s.Guid.Equals(Service.Guid));
                // VlanId ends up as the other service's VLAN on this node, or null when there is
                // none, and the unload step receives that value.
                var managementVlanTransportSettings = new VoiceServiceFxsCardIpConfig(Service, fxsWithCards.Key)
                {
                    VlanId = anotherServiceOnCard?.GetVlanIdForElement(nodeNc)
                };
                scenario.Combine(fxsWithCards.Key.UnLoadVoiceServiceFromCard(managementVlanTransportSettings));
            }
            return scenario;
        }

        public override Scenario SetAllPortsUp(INode node, bool afterErpsLoad)
        {
            var scenario = base.SetAllPortsUp(node, afterErpsLoad);
            // The VLAN port load runs after the base step has brought the ports up.
            scenario.Combine(LoadPortToVlan(node));
            return scenario;
        }

        private Scenario LoadPortToVlan(INode node)
        {
            // With no CSM this returns an empty scenario for the node address.
            var scenario = new Scenario(node.Address, true);
            var csm = node.CSM;
            if (csm != null)
            {
                var tag = MethodResult.OK;

                foreach (var fxs88Cards in Service.GetMyFxsCards(node))
                {
                    var port = fxs88Cards.Key.GetChildById<INCVoiceServiceFxsPort>(1, ref tag);
                    var vlanId = Service.GetVlanIdForElement(node);
                    scenario.AddComment("LOAD: Loading voice service {0} to card {1} ({2} FXS ports) to VLAN {3}", Service.Address,
                        fxs88Cards.Key.Address, fxs88Cards.Count(), vlanId);
                    scenario.Combine((csm).LoadPortToVLan(port, vlanId, true));
                }
            }

            return scenario;
        }

        public override Scenario ModifyServiceParameters(INode node, Service.IService oldService)
        {
            var scenario = base.ModifyServiceParameters(node, oldService);
            if (oldService is IVoiceService oldVoiceService)
            {
                var thisFxsCardsOnNode = Service.GetMyFxsCards(node).Select(g => g.Key);
                var oldServiceFxsCardsOnNode = oldVoiceService.GetMyFxsCards(node).Select(g => g.Key);
                // Only cards used by both the current and the old service are handled here; a card
                // used by just one of them is not touched by this loop.
                var modifiedCards = thisFxsCardsOnNode.Intersect(oldServiceFxsCardsOnNode, new AddressableEqualityComparer<IVoiceServiceFxsCard>());
                foreach (var card in modifiedCards)
                {
                    // Single throws if the old service has no card with this address, or more than
                    // one.
                    var oldCard = oldVoiceService.GetFxsCards().Single(c => c.Address.Equals(card.Address));
                    var oldTransportSettings = new VoiceServiceFxsCardIpConfig(Service, card);
                    var newTransportSettings = new VoiceServiceFxsCardIpConfig(oldVoiceService, oldCard);
                    // The card is modified only when the settings built from the current service
                    // differ from those built from the old service and its card.
                    if (!oldTransportSettings.EqualsTo(newTransportSettings))
                    {
                        // VlanId is cleared on the old-service settings before both are passed on,
                        // with the current-service settings given as the first argument.
                        newTransportSettings.VlanId = null;
                        scenario.Combine(card.ModifyVoiceServiceOnCard(oldTransportSettings, newTransportSettings));
                    }
                }
            }

            return scenario;
        }
    }
}
