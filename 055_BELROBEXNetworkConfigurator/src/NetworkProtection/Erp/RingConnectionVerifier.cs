/*
 * Checks that a set of LSPs forms one closed ring over the given nodes and reports problems into a
 * MethodResult. The walk starts from the first LSP and uses FindLSPForNode to pick each next link
 * that touches the current end node. It flags a ring error if the walk breaks, visits a different
 * number of nodes than listed, leaves LSPs unused, or reaches a node outside the list. It also
 * reports when the node count exceeds the MaxNodesRing setting.
 */
using BELROBEX.NetworkConfigurator.Connection.Xtran;
namespace BELROBEX.NetworkConfigurator.NetworkProtection.Erp
{
    using System.Collections.Generic;

    using BELROBEX.Common;

    public class RingConnectionVerifier
    {
        public void VerifyCorrectRingConnection(ICollection<ILSP> lsps, ICollection<INode> nodeList, MethodResult result)
        {
            bool hasError = false;
            List<ILSP> allLsps = new List<ILSP>(lsps);
            List<INode> alreadyVisitedNodesList = new List<INode>();

            // Needs at least one LSP, because indexing an empty list throws here.
            ILSP currentLsp = allLsps[0];
            INode node = currentLsp.SourceNode;
            INode lastNode = currentLsp.DestinationNode;
            alreadyVisitedNodesList.Add(node);
            allLsps.RemoveAt(0);

            // The walk stops when the far end comes back to the start node, when LSPs run out, or
            // when no connecting LSP is found. Example: with LSPs A-B, B-C and C-A, it starts at A
            // with lastNode B. B-C moves it to C, C-A moves it to A, and the loop ends with all
            // three used.
            while (allLsps.Count > 0 && currentLsp != null && lastNode != node)
            {
                if (!alreadyVisitedNodesList.Contains(lastNode))
                {
                    alreadyVisitedNodesList.Add(lastNode);
                }
                if (!nodeList.Contains(lastNode))
                {
                    hasError = true;
                }

                currentLsp = FindLSPForNode(allLsps, lastNode);
                // This continue ends the loop, since the condition then sees a null currentLsp.
                if (currentLsp == null)
                    continue;

                allLsps.Remove(currentLsp);
                // LSPs are treated as undirected, so the walk follows whichever end is not the
                // node just reached.
                if (currentLsp.SourceNode == lastNode)
                {
                    lastNode = currentLsp.DestinationNode;
                }
                else
                {
                    lastNode = currentLsp.SourceNode;
                }
            }

            if (currentLsp == null || alreadyVisitedNodesList.Count != nodeList.Count)
            {
                hasError = true;
            }

            if (currentLsp != null && currentLsp.DestinationNode != node && currentLsp.SourceNode != node)
            {
                hasError = true;
            }

            // to find any remaining lsps
            if (allLsps.Count > 0)
            {
                hasError = true;
            }
            
            // This limit error is added on its own, before the ring-shape error.
            if (nodeList.Count > NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNodesRing"))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfNodesPerLogicalRingReached, NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNodesRing")));
            }

            // Adding invalid ring connection erorr at the end
            if (hasError)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForRingTopology));
            }
        }

        private static ILSP FindLSPForNode(IEnumerable<ILSP> lspList, INode currentNode)
        {
            ILSP selectedLsp = null;
            // Returns the first match in list order, so when a node touches several LSPs the order
            // decides which one is chosen.
            foreach (var lsp in lspList)
            {
                if (lsp.SourceNode == currentNode || lsp.DestinationNode == currentNode)
                {
                    selectedLsp = lsp;
                    break;
                }
            }
            return selectedLsp;
        }
    }
}
