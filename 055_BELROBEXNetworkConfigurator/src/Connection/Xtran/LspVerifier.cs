/*
 * Checks candidate LSPs against three capacity limits and adds one error to the caller's result
 * for each violation. The limits cover ring and protected-LSP sessions per WAN link, protected
 * LSPs per node, and connections per LSP. The per-link limit comes from each link, and the others
 * come from the network configurator's database parameters. Existing LSPs, from the owning
 * connection and from the links, are merged with the candidates before counting, so each check
 * describes the state after the candidates are added.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class LspVerifier
    {
        private readonly IXtranConnection owner;

        public LspVerifier(IXtranConnection connection)
        {
            owner = connection;
        }

        public void Verify(ICollection<ILSP> lsps, ICollection<INode> nodeList, ref MethodResult result)
        {
            // The list is built once so that all three checks work on the same candidates.
            var visitedLsps = lsps.ToList();
            VerifyMaxNumberOfLpsAndErpsPerLink(visitedLsps, ref result);
            VerifyBfdSessionsPerNode(visitedLsps, nodeList.ToList(), ref result);
            VerifyConnectionsPerSharedLsp(visitedLsps, ref result);
        }

        private void VerifyBfdSessionsPerNode(List<ILSP> newLsps, List<INode> nodeList, ref MethodResult result)
        {
            var maxNumberOfBfdSessionsPerNode = (owner.Owner as INetworkConfigurator).GetDatabaseParameter("MaxNumberOfBfdSessionsPerNode");
            foreach (var node in nodeList)
            {
                // The node's existing LSPs, reached through its WAN links, are joined with the
                // candidates and deduplicated by reference. Only LSPs routed through the node that
                // count as protective there are kept.
                var nodeLSPs = node.ConnectedWanLinks.SelectMany(link => link.LSPs)
                    .Concat(newLsps)
                    .Distinct(ReferenceEqualityComparer<ILSP>.Default)
                    .Where(lsp => lsp.Route.Contains(node) && lsp.Connection.IsProtectiveInNode(node, new List<ILSP>())); // check is Protective or not just needed for old LSP not newLSP

                if (nodeLSPs.Count() > maxNumberOfBfdSessionsPerNode)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfProtectedTunnelsPerNodeReached, maxNumberOfBfdSessionsPerNode, node.Address));
            }
        }

        private void VerifyConnectionsPerSharedLsp(List<ILSP> newLsps, ref MethodResult result)
        {
            var maxConnectionsPerSharedLsp = (owner.Owner as INetworkConfigurator).GetDatabaseParameter("MaxNumberOfTunnelsPerSharedLsp");
            // Checks every candidate, shared or private, and adds one error per LSP over the
            // limit, naming both end nodes.
            foreach (var lsp in newLsps.Where(lsp => lsp.Connections.Count > maxConnectionsPerSharedLsp))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfTunnelsPerSharedLspsReached, maxConnectionsPerSharedLsp, lsp.SourceNode, lsp.DestinationNode));
            }
        }

        private void VerifyMaxNumberOfLpsAndErpsPerLink(List<ILSP> newLsps, ref MethodResult result)
        {
            var lpsUsedBfdSessionsPerLink = GetUsedLpsBfdSessionsByLink(newLsps);
            var erpsUsedBfdSessionsPerLink = GetUsedErpsBfdSessionsByLink(newLsps);

            // Both dictionaries have the same link keys. Every link used by the owner's LSPs or
            // the candidates is therefore checked, including links with no ring LSPs.
            foreach (var erpsUsedBfdSessionsIteartion in erpsUsedBfdSessionsPerLink)
            {
                var maxNumberOfSessionsPerLink = erpsUsedBfdSessionsIteartion.Key.MaxNumberOfBfdSessions;
                var lpsCount = lpsUsedBfdSessionsPerLink.GetOrDefault(erpsUsedBfdSessionsIteartion.Key, 0);

                // Example: a link allowing 8 sessions with 5 ring LSPs and 4 protected LSPs gives
                // 9 > 8 and one error. An LSP that is both a ring LSP and protected counts in both
                // totals.
                if (erpsUsedBfdSessionsIteartion.Value + lpsCount > maxNumberOfSessionsPerLink)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfLpsAndErpsPerLinkReached,
                        maxNumberOfSessionsPerLink, erpsUsedBfdSessionsIteartion.Key.Address));
                }
            }
        }

        private Dictionary<IWanLink, int> GetUsedErpsBfdSessionsByLink(List<ILSP> newLsps)
        {
            // Ring and sub-ring topologies are the ones counted as ERPS.
            return FilterLspForConnectionByLink(newLsps,
                lsp => lsp.ConnectionTopologyType == NCDefinitions.TopologyTypes.Ring || lsp.ConnectionTopologyType == NCDefinitions.TopologyTypes.SubRing);
        }

        private Dictionary<IWanLink, int> GetUsedLpsBfdSessionsByLink(List<ILSP> newLsps)
        {
            // An LSP counts when it protects another LSP or is protected by one.
            return FilterLspForConnectionByLink(newLsps,
                lsp => lsp.ProtectedLsp != null || lsp.ProtectionLsp != null);
        }

        private Dictionary<IWanLink, int> FilterLspForConnectionByLink(List<ILSP> newLsps, System.Func<ILSP, bool> predicate)
        {
            // The keys are the distinct links of the owner's LSPs and the candidates. Each value
            // counts the link's own LSPs plus the candidates crossing it, deduplicated by default
            // equality, that satisfy the predicate.
            return owner.LSPs.Concat(newLsps).SelectMany(lsp => lsp.Links).Distinct().ToDictionary(link => link,
                link => link.LSPs.Concat(LspsByLink(newLsps, link)).Distinct().Count(predicate));
        }

        private IEnumerable<ILSP> LspsByLink(IEnumerable<ILSP> newLsps, IWanLink link)
        {
            return newLsps.Where(lsp => lsp.Links.Contains(link));
        }
    }
}
