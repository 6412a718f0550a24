/*
 * Checks whether the LSPs and nodes chosen for a new sub-ring can attach to a given master ring.
 * Every problem is recorded as an error code on the shared MethodResult rather than thrown. The
 * public entry point runs the node-selection checks first, then the logical-ring test, the
 * main-path check and the link-selection checks. Each later step runs only while the result still
 * reports success, so the first failing stage stops the rest. LSPs are treated as undirected links
 * between their source and destination nodes.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class SubRingConnectionVerifier : ISubRingConnectionVerifier
    {
        public void VerifyCorrectSubRingConnection(ICollection<ILSP> lsps, ICollection<INode> nodeList,
            IRingXtranConnection master, MethodResult result)
        {
            VerifyNodeSelection(nodeList, master, ref result);

            // Rejected when the LSPs form one closed cycle through the selected nodes; see
            // IsLogicalRing for how that is detected.
            if (result.Success && IsLogicalRing(lsps, nodeList))
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingCanNotBeLogicalRing));
            if (result.Success && !MainPathVerifier.IsMainPathValid(lsps, nodeList))
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingIllegalLinkSelectionForSubRingTopology));

            if (result.Success)
                VerifyCorrectLinkSelection(lsps, nodeList, master, ref result);
        }

        private void VerifyCorrectLinkSelection(ICollection<ILSP> lsps, ICollection<INode> nodeList,
            IRingXtranConnection master, ref MethodResult result)
        {
            // Each LSP adds both of its endpoints, so a node's count below equals the number of
            // selected LSPs that touch it.
            List<INode> nodes = new List<INode>();
            nodes.AddRange(lsps.Select(l => l.DestinationNode));
            nodes.AddRange(lsps.Select(l => l.SourceNode));

            var countOfLsPsForNode = nodes.GroupBy(n => n).Select(n => new { node = n.Key, numberOfLinks = n.Count() }).ToList();

            // More than two LSPs on one node means a branch rather than a single chain; e.g. A-B,
            // B-C, C-D gives counts A=1, B=2, C=2, D=1 and passes.
            if (countOfLsPsForNode.Any(n => n.numberOfLinks > 2))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingIllegalLinkSelectionForSubRingTopology));
                return;
            }

            List<INode> interConnectionNodes = master.GetInterConnectionNodes(nodeList);

            // An interconnection node may touch only one selected LSP, so interconnection nodes
            // can only sit at the ends of the chain.
            if(countOfLsPsForNode.Any(n => interConnectionNodes.Contains(n.node) && n.numberOfLinks > 1))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingIllegalLinkSelectionForSubRingTopology));
                return;
            }

            var nodesOfMasterAndSubRings = master.GetAllNodesForMasterAndSubRings();

            // Intersect already yields distinct nodes; more than two selected nodes that already
            // belong to the master or its sub-rings is rejected.
            int numberOfNodesUsedAgain = nodes.Intersect(nodesOfMasterAndSubRings).Distinct().ToList().Count();

            if (numberOfNodesUsedAgain > 2)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingIllegalLinkSelectionForSubRingTopology));
        }

        public void VerifyNodeSelection(ICollection<INode> nodeList, IRingXtranConnection master,
            ref MethodResult result)
        {
            // Each check here adds its own error, so one call can report several at once; the
            // limits come from the MaxNodesRing and SubringMaxLevelsDeep settings and are passed
            // along with the error codes.
            if (nodeList.Count < 3)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingMinimumAmountOfNodesForSubRing, 3));

            if (nodeList.Count > NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNodesRing"))
                result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfNodesPerLogicalRingReached,
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNodesRing")));

            List<INode> interConnectionNodeList = master.GetInterConnectionNodes(nodeList);

            // A null list counts as an invalid interconnection, like a wrong count.
            if (interConnectionNodeList == null || interConnectionNodeList.Count != 2)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingContainsInvalidNumberOfInterConnectedNodes, 2));

            // The depth check runs only once no earlier error exists, so it always gets exactly
            // two interconnection nodes.
            if (result.Success && IoContainer.Container.GetInstanceOf<ISubRingLevelCalculator>().CalculateSubRingLevel(true, master, interConnectionNodeList) > NetworkConfigurator.NC.AppSettings.GetSetting<int>("SubringMaxLevelsDeep"))
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingMaxLevelDeepForSubRingsReached, NetworkConfigurator.NC.AppSettings.GetSetting<int>("SubringMaxLevelsDeep")));
        }

        /// <summary>
        /// True only when the walk returns to the first LSP's source, uses every LSP, meets as many
        /// distinct nodes as nodeList holds, and every node stepped onto is in nodeList; fewer than
        /// two LSPs returns false. Example: A-B, B-C, C-A with nodes {A,B,C} walks A, B, C, back to
        /// A, counts three nodes, and returns true.
        /// </summary>
        private static bool IsLogicalRing(ICollection<ILSP> lsps, ICollection<INode> nodeList)
        {
            bool foundIllegalConnection = false;
            List<ILSP> lspList = new List<ILSP>(lsps);
            List<INode> nodeCheckList = new List<INode>();

            if (lsps.Count < 2)
                // Early exit:
                return false;

            ILSP currentLsp = lspList[0];
            INode startNode = currentLsp.SourceNode;
            INode currentNode = currentLsp.DestinationNode;
            nodeCheckList.Add(startNode);

            lspList.RemoveAt(0);

            // Stops when all LSPs are used, when the chain breaks because no LSP touches the
            // current node, or when the walk is back at the start node.
            while (lspList.Count > 0 && currentLsp != null && currentNode != startNode)
            {
                if (!nodeCheckList.Contains(currentNode))
                    nodeCheckList.Add(currentNode);
                if (!nodeList.Contains(currentNode))
                    foundIllegalConnection = true;

                currentLsp = FindLSPForNode(lspList, currentNode);

                if (currentLsp != null)
                {
                    lspList.Remove(currentLsp);
                    
                    // An LSP may be stored either way round, so step to whichever end is not the
                    // current node.
                    if (currentLsp.SourceNode == currentNode)
                        currentNode = currentLsp.DestinationNode;
                    else
                        currentNode = currentLsp.SourceNode;
                }
            }

            // A broken chain, or a count of visited nodes that differs from nodeList, is not a
            // ring.
            if (currentLsp == null || nodeCheckList.Count != nodeList.Count)
                foundIllegalConnection = true;

            // The last LSP used must touch the start node to close the loop; e.g. A-B, B-C ends at
            // C, B-C does not touch A, so the result is false.
            if (currentLsp != null && currentLsp.DestinationNode != startNode && currentLsp.SourceNode != startNode)
                foundIllegalConnection = true;

            // LSPs left over lie off the walked cycle, such as a spur or a second loop.
            if (lspList.Count > 0)
                foundIllegalConnection = true;

            return !foundIllegalConnection;
        }

        /// <summary>
        /// Returns the first LSP in list order that has the node at either end, or null when none
        /// does.
        /// </summary>
        private static ILSP FindLSPForNode(IEnumerable<ILSP> lspList, INode currentNode)
        {
            ILSP retVal = null;

            foreach (ILSP lsp in lspList)
                if (lsp.SourceNode == currentNode || lsp.DestinationNode == currentNode)
                {
                    retVal = lsp;
                    break;
                }

            return retVal;
        }
    }
}
