using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// One loop between nodes, kept as alternating LAN and node hops and named by a signature that
    /// is the same whichever way the loop was found.
    /// </summary>
    public class NodeLoop
    {
        private readonly ReadOnlyCollection<LanNode> lanNodes;
        private readonly string signature;

        private NodeLoop(ReadOnlyCollection<LanNode> lanNodes, string signature)
        {
            this.lanNodes = lanNodes;
            this.signature = signature;
        }

        public IList<LanNode> LanNodes
        { 
            get { return lanNodes; }
        }

        public string Signature
        {  
            get { return signature; }
        }

        public static NodeLoop Create(LanNode detectedLanNode, Stack<LanNode> visitedLanNodes, IList<LanNode> allLanNodes)
        {
            // The stack enumerates most recent first. So this is the path from the newest link
            // back to the repeated link, not counting the repeated link.
            var loopLanNodes = visitedLanNodes.TakeWhile(lanNode => lanNode != detectedLanNode)
                                              .ToList();

            //// Seal the loop (if it is not already sealed):
            if (loopLanNodes.Count % 2 == 1) // Odd number of lan nodes?
                loopLanNodes.Add(detectedLanNode); // Then add detected Lan to seal the loop.

            // lastIndex is fixed here and used for the signature length later, even after entries
            // are removed and put back.
            var lastIndex = loopLanNodes.Count-1;
            var lastLanNode = loopLanNodes[lastIndex]; // Remember the detected lan node (seal).

            /// Remove the part of the loop that does not belong to the loop:
            if (lastIndex > 2)
            {
                // The link that comes earliest in the full input order anchors the loop. Links
                // missing from that list are left out of the choice.
                var netExitInfo = loopLanNodes.Select((lanNode, index) => new
                {
                    LanNode = lanNode,
                    Position = allLanNodes.IndexOf(lanNode),
                    Index = index
                })
                .Where(info => info.Position != -1)
                .OrderBy(info => info.Position)
                .First();



                var netExitLanNodeIndex = netExitInfo.Index;
                var netExitLanNode = netExitInfo.LanNode;

                // If the anchor sits inside the list, rotate so the list starts just after it and
                // leave the anchor out. Example: [a,X,b,c] with X as anchor becomes [b,c,a].
                if (netExitLanNodeIndex > 0 && netExitLanNodeIndex < lastIndex)
                {
                    var fromHeadToExit = new LanNode[netExitLanNodeIndex];

                    loopLanNodes.CopyTo(0, fromHeadToExit, 0, netExitLanNodeIndex);

                    loopLanNodes.RemoveRange(0, netExitLanNodeIndex+1); // +1 to skip the netExit.
                    loopLanNodes.AddRange(fromHeadToExit);
                }
                else
                {
                    // Remove the first part of the loopback to the net where it's detected:
                    loopLanNodes.RemoveAt(netExitLanNodeIndex);
                }

                // This is to make all loops ordered the same:
                var firstLanOrdinalPosition = allLanNodes.IndexOf(loopLanNodes[0]);
                var lastLanOrdinalPosition = allLanNodes.IndexOf(loopLanNodes[lastIndex - 1]);
                
                // Pick a direction by input order so that paths found clockwise and anticlockwise
                // give the same list.
                if (firstLanOrdinalPosition > lastLanOrdinalPosition)
                    loopLanNodes.Reverse();


                // Seal the loop (again):
                if (loopLanNodes[0].Lan == netExitLanNode.Lan)
                    loopLanNodes.Insert(0, netExitLanNode); // Insert at beginning.
                else
                    loopLanNodes.Add(netExitLanNode); // Insert at end.
            }
            else
            {
                return null;
            }

            /// Calculate a loop signature:
            var signature = new StringBuilder(loopLanNodes[0].Node);
            
            for (int i = 0; i <= lastIndex; i++)
            {
                signature.Append(">");
                signature.Append(i%2 == 0 ? loopLanNodes[i].Lan : loopLanNodes[i].Node);
            }

            var tailLanNodeIndex = loopLanNodes.IndexOf(lastLanNode);

            // Rotate so the remembered seal link leads the stored list. An odd index is bumped up
            // one so the list still starts on a LAN hop.
            if (tailLanNodeIndex > 0 && tailLanNodeIndex < lastIndex)
            {
                if (tailLanNodeIndex % 2 == 1)
                    tailLanNodeIndex++;

                var fromHeadToExit = new LanNode[tailLanNodeIndex];

                loopLanNodes.CopyTo(0, fromHeadToExit, 0, tailLanNodeIndex);

                loopLanNodes.RemoveRange(0, tailLanNodeIndex);
                loopLanNodes.AddRange(fromHeadToExit);
            }
            
            return new NodeLoop(loopLanNodes.AsReadOnly(), signature.ToString());
        }
    }
}
