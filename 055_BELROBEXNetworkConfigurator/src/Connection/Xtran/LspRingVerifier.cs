/*
 * Checks that the given LSPs do not push any node past the configured number of logical rings. For
 * each node, it merges the ring connections already attached to the node with those carried by
 * candidate LSPs that have the node as an edge node. It then counts the distinct ones whose
 * connected nodes include the node, and each node over the limit adds an error to the caller's
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class LspRingVerifier
    {
        private readonly IXtranConnection owner;

        public LspRingVerifier(IXtranConnection connection)
        {
            owner = connection;
        }

        public void Verify(ICollection<ILSP> lsps, ICollection<INode> nodeList, ref MethodResult result)
        {
            var maxNumberOfRingsPerNode = (owner.Owner as INetworkConfigurator).GetDatabaseParameter("MaxNumberOfLogicalRingsPerNode");
            foreach (var node in nodeList)
            {
                var ringConnectionsInVisitedLsps = lsps.Where(lsp => lsp.EdgeNodes.Contains(node))
                                                       .SelectMany(lsp => lsp.Connections)
                                                       .OfType<IRingXtranConnection>();

                var dbRingConnectionsThroughNode = node.GetConnections<IRingXtranConnection>();

                // Example: with a limit of 2, two existing rings plus one new ring gives 3 and one
                // error for that node. A ring found in both sources is counted once, by reference.
                var ringsInNode = dbRingConnectionsThroughNode
                                  .Concat(ringConnectionsInVisitedLsps)
                                  .Distinct(ReferenceEqualityComparer<IRingXtranConnection>.Default)
                                  .Where(c => c.ConnectedNodes.Contains(node))
                                  .Count();

                if (ringsInNode > maxNumberOfRingsPerNode)
                    result.AddErrorCode(
                        new NCMethodResult(NCErrorCode.maximumAmountOfRingTunnelsPerNodeReached, maxNumberOfRingsPerNode, node));
            }
        }
    }
}
