using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class RetrieveAvailableNodesWizardStep : AbstractCutLinkInsertNodeWizardStep
    {
        public RetrieveAvailableNodesWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            //find the CUT LINK
            var wanLink = wizardDataHandler.GetCutLink(NetworkConfigurator, ref result);

            if (!result.Success)
            {
                return;
            }

            //we are finding out what nodes are available as possible insert nodes
            wizardDataHandler.AvailableNodes = GetAvailableNodesForLink(wanLink);
        }

        protected List<Address> GetAvailableNodesForLink(IWanLink link)
        {
            var ports = link.Ports;
            // The link type is read from the first port. The two indexed ports below assume the
            // link has at least two ports.
            var linkType = ports.First().MyLink.LinkType;
            var linkNodes = ports.Select((p) => p.Node).ToList();
            IEnumerable<INode> nodesNotOnLink = NetworkConfigurator.NodeList.Where((n) => !linkNodes.Contains(n));
            // A candidate node needs at least two unlinked front WAN ports that are each valid
            // toward both ends of the link, one port for each of the two new links.
            IEnumerable<INode> availableNodes = nodesNotOnLink.Where((n) => n.PortList.OfType<IFrontPort>().Count((p) =>
                p.IsValidLinkForPort(linkType, ports[0]) && p.IsValidLinkForPort(linkType, ports[1]) &&
                p.MyLink == null && p.IsWanPort()) >= 2);

            //currently we don't allow a link on a node to a node that already has a link to the same other node
            //this check finds all endpoints in common with the current links and removes any nodes that are on them
            var linkConnections = link.LSPs.SelectMany((lsp) => lsp.Connections).Distinct().ToAddressList();
            // Despite the name, this keeps only the nodes that share no connection with the LSPs
            // on the cut link.
            var nodesWithSameEndpoints = availableNodes
                .Where((n) => !n.GetConnections<IConnection>().Select((c) => c.Address).Intersect(linkConnections).Any());

            return nodesWithSameEndpoints.Select((n) => n.Address).ToList();
        }
    }
}
