/*
 * Groups LanNode pairs into connected nets and finds loops in the graph of lans and nodes. Create
 * removes duplicates from the input and indexes it twice, by Lan and by Node. Analyser then walks
 * depth-first, alternating between entries that share a Lan and entries that share a Node. Each
 * entry not yet reached starts a new numbered net. The current path is kept on a stack, so
 * reaching an entry already on it marks a loop, which is built by NodeLoop.Create and kept once
 * per signature.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELROBEX.NetworkConfigurator
{
    public class NetTopology
    {
        /// <summary>
        /// The collections are exposed as IList but stay read-only, so Add or Remove throws
        /// NotSupportedException.
        /// </summary>
        private readonly ReadOnlyCollection<LanNet> nets;
        private readonly ReadOnlyCollection<NodeLoop> loops;

        private NetTopology(ReadOnlyCollection<LanNet> nets, ReadOnlyCollection<NodeLoop> loops)
        {
            this.nets = nets;
            this.loops = loops;
        }

        public IList<LanNet> Nets
        { 
            get { return nets; }
        }

        public IList<NodeLoop> Loops
        {  
            get { return loops; }
        }

        /// <summary>
        /// Example: (L1,N1), (L1,N2), (L2,N2) are linked through L1 and N2, so they yield one net.
        /// </summary>
        public static NetTopology Create(IEnumerable<LanNode> lanNodes)
        {
            return NetTopology.Analyser.Create(lanNodes).CalculateTopology();
        }

        // This class is used when calculation topology. 
        // It has some state that should not be accessible by the topology.
        private class Analyser
        {
            /// <summary>
            /// Groups entries by Lan; nodeLanLookup below groups them by Node.
            /// </summary>
            private ILookup<string, LanNode> lanNodeLookup;
            private ILookup<string, LanNode> nodeLanLookup;
            private List<NodeLoop> lanNodeLoops;
            private LanNode[] lanNodes;
            private HashSet<string> loopSignatures;
            private HashSet<LanNode> netLanNodes;
            /// <summary>
            /// touchedLanNodes holds every entry reached in the whole run. visitedLanNodes holds
            /// only the current depth-first path.
            /// </summary>
            private HashSet<LanNode> touchedLanNodes;
            private Stack<LanNode> visitedLanNodes;

            private Analyser(LanNode[] lanNodes, ILookup<string, LanNode> lanNodeLookup, ILookup<string, LanNode> nodeLanLookup)
            {
                this.lanNodes = lanNodes;
                this.lanNodeLookup = lanNodeLookup;
                this.nodeLanLookup = nodeLanLookup;
            }

            public static Analyser Create(IEnumerable<LanNode> lanNodeSource)
            {
                // Distinct relies on LanNode equality. The array order sets net numbering and
                // serves as the ordering reference passed to LanNet and NodeLoop.
                var lanNodes = lanNodeSource.Distinct().ToArray();

                var lanNodeLookup = lanNodes.ToLookup(lanNode => lanNode.Lan);
                var nodeLanLookup = lanNodes.ToLookup(lanNode => lanNode.Node);

                return new Analyser(lanNodes, lanNodeLookup, nodeLanLookup);
            }

            public NetTopology CalculateTopology()
            {
                int netCounter = 0;
                var resultNets = new List<LanNet>();

                touchedLanNodes = new HashSet<LanNode>(); 
                visitedLanNodes = new Stack<LanNode>();
                lanNodeLoops = new List<NodeLoop>(); 
                loopSignatures = new HashSet<string>();

                foreach (var lanNode in lanNodes)
                {
                    // An entry already touched belongs to an earlier net.
                    if (!touchedLanNodes.Contains(lanNode))
                    {
                        netCounter++;

                        // A fresh set for each net, filled by VisitLanNode.
                        netLanNodes = new HashSet<LanNode>();

                        // The first hop follows the Lan key; the recursion then swaps to the Node
                        // key and back at each level.
                        VisitLanNode(lanNode, lanNodeLookup, lanNode => lanNode.Lan, nodeLanLookup, lanNode => lanNode.Node);

                        // Net numbers start at 1, in order of discovery.
                        resultNets.Add(LanNet.Create(netCounter, netLanNodes, lanNodes));
                    }
                }

                return new NetTopology(resultNets.AsReadOnly(), lanNodeLoops.AsReadOnly());
            }

            private void VisitLanNode(LanNode rootLanNode, ILookup<string, LanNode> currentLookup, Func<LanNode, string> getCurrentKey, ILookup<string, LanNode> nextLookup, Func<LanNode, string> getNextKey)
            {
                // Only an entry on the current path closes a loop. An entry touched through
                // another branch is walked again.
                if (visitedLanNodes.Contains(rootLanNode))
                {
                    // Found a loop!!
                    var detectedLanNode = rootLanNode;

                    var loop = NodeLoop.Create(detectedLanNode, visitedLanNodes, lanNodes);

                    // NodeLoop.Create returns null for paths too short to form a loop. A loop
                    // whose signature is already recorded is skipped.
                    if (loop != null && !loopSignatures.Contains(loop.Signature))
                    {
                        loopSignatures.Add(loop.Signature);
                        lanNodeLoops.Add(loop);
                    }
                }
                else
                {
                    // Recursion swaps the lookup and key pair, so each level alternates between
                    // following Lan and following Node.
                    var currentKey = getCurrentKey(rootLanNode);

                    touchedLanNodes.Add(rootLanNode);
                    netLanNodes.Add(rootLanNode);
                    visitedLanNodes.Push(rootLanNode);

                    foreach (var connectedLanNode in currentLookup[currentKey])
                    {
                        {
                            // The lookup group includes the root itself, which is skipped here.
                            if (connectedLanNode != rootLanNode)
                                VisitLanNode(connectedLanNode, nextLookup, getNextKey, currentLookup, getCurrentKey);
                        }
                    }

                    // Backtrack when there are no more unvisited lan nodes: 
                    visitedLanNodes.Pop();
                }
            }
        }
    }
}
