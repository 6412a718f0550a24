/*
 * Checks a user-chosen sequence of WAN links as a route for a new LSP, adding error codes to the
 * shared result and returning false on any failure. First it checks capacity on every node the
 * links touch, then it walks the links in order to confirm each one joins the last and no node
 * repeats. A reference-based equality comparer for property containers follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;




namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Class that validates selections of links made by the user.
    /// </summary>
    public class LinkListValidator : ILinkListValidator
    {
        /// <summary>
        /// Errors accumulate in result instead of stopping at the first one, so a caller can see
        /// every problem at once.
        /// </summary>
        public Boolean IsValidLinkList(IList<IWanLink> links, ref MethodResult result)
        {
            Boolean valid = true;

            if (links.Count < 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPNoLinksInserted));
                valid = false;
            }

            // check current LSPs count and label range
            var distinctConnectedNodes = links.SelectMany(link => link.Nodes).Distinct();

            // Each distinct endpoint is checked once, however many selected links share it.
            foreach (INode node in distinctConnectedNodes.ToList())
            {
                List<ILSP> connectedLsps = new List<ILSP>();
                foreach (var connectedLink in node.ConnectedWanLinks)
                {
                    foreach (ILSP lsp in connectedLink.LSPs)
                    {
                        // This keeps connectedLsps free of duplicates, so an LSP carried by
                        // several links of this node counts once.
                        if (connectedLsps.FirstOrDefault(connectedLsp => connectedLsp == lsp) == null)
                        {
                            connectedLsps.Add(lsp);
                        }
                    }
                }

                // The limit trips at 512 already present, because the new LSP would exceed it.
                if (connectedLsps.Count >= 512)
                {
                    valid = false;
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfLspsPerNodeReached, 512, node.Address));
                }
                if(ServiceNC.GetLabelCount(node) >= 2048)
                {
                    valid = false;
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfLabelsPerNodeReached, 2048, node.Address));
                }
            }

            // Returning here skips the path walk, which also keeps links[0] from being read when
            // the list is empty.
            if (!valid)
            {
                return false;
            }

            List<INode> nodesInCurrentPath = new List<INode>();
            INode nextFromNode = links[0].FromNode;
            // The path starts at whichever end of the first link the second link does not touch:
            // for B→A followed by B→C, the start is A, then B.
            if (links.Count > 1 && links[1].Nodes.Contains(nextFromNode))
            {
                nextFromNode = links[0].ToNode;
            }
            nodesInCurrentPath.Add(nextFromNode);
            if (links[0].FromNode == nextFromNode)
            {
                nextFromNode = links[0].ToNode;
            }
            else
            {
                nextFromNode = links[0].FromNode;
            }
            nodesInCurrentPath.Add(nextFromNode);

            // nextFromNode is always the current far end of the path, and each adjacent link moves
            // it to that link's other node.
            for (int i = 1; i < links.Count; i++) // skip first add from there
            {
                ILink previousLink = links[i-1];
                ILink currentLink = links[i];

                if (!previousLink.IsAdjacentTo(currentLink))
                {
                    valid = false;
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPNonAdjacentLinksInserted, previousLink, currentLink));
                    break;
                }
                else
                {
                   if (currentLink.FromNode == nextFromNode) 
                   {
                      nextFromNode = currentLink.ToNode;
                   }
                   else 
                   {
                      nextFromNode = currentLink.FromNode;
                   }
                }

                // Reaching a node already on the path means the route loops back, for example A-B,
                // B-C, C-A returning to A.
                if (nodesInCurrentPath.Contains(nextFromNode))
                {
                    valid = false;
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPCycleInRoute, nextFromNode));
                    break;
                }
                nodesInCurrentPath.Add(nextFromNode);
            }

            return valid;
        }
    }

    /// <summary>
    /// That just compares references, != Overload won't work
    /// </summary>
    public class NcElementReferenceComparer : IEqualityComparer<INCPropertyContainer>
    {
        /// <summary>
        /// The == on interface types compares references, so two distinct objects with the same
        /// data are unequal.
        /// </summary>
        public Boolean Equals(INCPropertyContainer x, INCPropertyContainer y)
        {
            return x == y;
        }

        public int GetHashCode(INCPropertyContainer obj)
        {
            // Equal references share the same DatabaseId, which keeps hashing consistent with
            // Equals.
            return obj.DatabaseId;
        }
    }
}
