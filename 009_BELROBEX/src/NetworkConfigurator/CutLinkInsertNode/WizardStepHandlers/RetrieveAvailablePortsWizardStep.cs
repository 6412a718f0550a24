/*
 * Fills the port-related candidate lists once a link to cut and a node to insert have been chosen.
 * Both are resolved through CutLinkInsertNodeExtensionsMethods, which report failure in the shared
 * result. Otherwise the handler records the cut link's port addresses, the involved nodes, and the
 * insert node's unlinked WAN front ports that suit the link type at either end of the link.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class RetrieveAvailablePortsWizardStep : AbstractCutLinkInsertNodeWizardStep
    {
        public RetrieveAvailablePortsWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            var insertNode = CutLinkInsertNodeExtensionsMethods.GetInsertNode(wizardDataHandler, NetworkConfigurator, ref result);
            var cutLink = CutLinkInsertNodeExtensionsMethods.GetCutLink(wizardDataHandler, NetworkConfigurator, ref result);

            // Both lookups run before this check, so a failure from either leaves every list on
            // the data handler untouched.
            if (!result.Success)
                return;

            wizardDataHandler.AvailableCutLinkPorts = cutLink.Ports.Select(p => p.Address).ToList();
            
            var involvedNodes = new List<Common.Address> {insertNode.Address};
            involvedNodes.AddRange(cutLink.Ports.Select(p => p.NodeAddress));
            wizardDataHandler.InvolvedNodes = involvedNodes;

            var linkType = cutLink.LinkType;

            // A port qualifies if it can join the link type at either end of the cut link.
            var availablePorts = insertNode.PortList.OfType<IFrontPort>()
                .Where(p => p.MyLink == null &&
                            (p.IsValidLinkForPort(linkType, cutLink.Ports[0]) ||
                             p.IsValidLinkForPort(linkType, cutLink.Ports[1]))
                            && p.IsWanPort());

            wizardDataHandler.AvailableConnectionPorts = availablePorts.Select(p => p.Address).ToList();
        }
    }
}
