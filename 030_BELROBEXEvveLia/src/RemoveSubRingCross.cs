/*
 * Uses the circular custom group ids to find, for each group, the two edges that leave it towards
 * groups with lower ids. When the first segments of those two edges intersect, it swaps the
 * centers of their endpoints in that group. It then keeps walking outward through same-group
 * neighbors, swapping pairs. The steps run in order: nodes are bucketed by group id, inter-group
 * edges are keyed by their larger id, edges that share a node with one already kept for that id
 * are dropped, and the swap runs only where exactly two edges remain. A ParallelEdgeLayouter
 * always runs at the end.
 */
namespace BELROBEX.EvveLia
{
    using System.Collections.Generic;
    using System.Linq;


    using yWorks.yFiles.Algorithms;
    using yWorks.yFiles.Algorithms.Geometry;
    using yWorks.yFiles.Layout;
    using yWorks.yFiles.Layout.Circular;

    public class RemoveSubRingCross : AbstractLayoutStage
    {
        public RemoveSubRingCross()
        {
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public override void DoLayout(LayoutGraph graph)
        {
            var customGroupDP =
                (graph as Graph).GetDataProvider(CircularLayouter.CircularCustomGroupsDpKey);
            if (customGroupDP != null)
            {
                // Maps each group id to its nodes; used below to keep the neighbor walk inside one
                // group.
                var dpValueToListNodes = new Dictionary<int, List<Node>>();
                foreach (var node in graph.Nodes)
                {
                    var groupVal = customGroupDP.GetInt(node);
                    if (!dpValueToListNodes.ContainsKey(groupVal))
                    {
                        dpValueToListNodes.Add(groupVal, new List<Node> { });
                    }
                    dpValueToListNodes[groupVal].Add(node);
                }

                var edgeToSrcTgtDPValues = new Dictionary<Edge, Pair<int, int>>();
                foreach (var edge in graph.Edges)
                {
                    var sourceDPValue = customGroupDP.GetInt(edge.Source);
                    var targetDpValue = customGroupDP.GetInt(edge.Target);
                    // Edges inside one group are skipped; only edges crossing between groups can
                    // trigger a swap.
                    if (sourceDPValue != targetDpValue)
                    {
                        var isMax = sourceDPValue > targetDpValue;

                        var endGroup = sourceDPValue > targetDpValue ? sourceDPValue : targetDpValue;
                        var startGroup = isMax ? targetDpValue : sourceDPValue;

                        // First holds the larger group id and Second the smaller. For example, an
                        // edge from group 3 to group 1 gives (3,1), so it is listed under group 3.
                        var groupDpCouple = new Pair<int, int>(endGroup, startGroup);
                        edgeToSrcTgtDPValues.Add(edge, groupDpCouple);
                    }
                }

                var dpValueToListEdges = new Dictionary<int, List<Edge>>();
                var dpValueToListNodeHandled = new Dictionary<int, List<Node>>();
                foreach (var edgeToSrcTgtDPValue in edgeToSrcTgtDPValues)
                {
                    if (!dpValueToListEdges.ContainsKey(edgeToSrcTgtDPValue.Value.First))
                    {
                        dpValueToListEdges.Add(edgeToSrcTgtDPValue.Value.First, new List<Edge>());
                    }

                    if (!dpValueToListNodeHandled.ContainsKey(edgeToSrcTgtDPValue.Value.First))
                    {
                        dpValueToListNodeHandled.Add(edgeToSrcTgtDPValue.Value.First, new List<Node>());
                    }

                    // An edge is kept for its group only if neither endpoint was seen on an
                    // earlier edge of that group. Both endpoints are marked either way, so edges
                    // touching a node already seen are dropped.
                    if (
                        !dpValueToListNodeHandled[edgeToSrcTgtDPValue.Value.First].Contains(
                            edgeToSrcTgtDPValue.Key.Source)
                        && !dpValueToListNodeHandled[edgeToSrcTgtDPValue.Value.First].Contains(
                            edgeToSrcTgtDPValue.Key.Target))
                    {
                        dpValueToListEdges[edgeToSrcTgtDPValue.Value.First].Add(edgeToSrcTgtDPValue.Key);
                    }

                    if (!dpValueToListNodeHandled[edgeToSrcTgtDPValue.Value.First].Contains(edgeToSrcTgtDPValue.Key.Source))
                    {
                        dpValueToListNodeHandled[edgeToSrcTgtDPValue.Value.First].Add(edgeToSrcTgtDPValue.Key.Source);
                    }
                    if (!dpValueToListNodeHandled[edgeToSrcTgtDPValue.Value.First].Contains(edgeToSrcTgtDPValue.Key.Target))
                    {
                        dpValueToListNodeHandled[edgeToSrcTgtDPValue.Value.First].Add(edgeToSrcTgtDPValue.Key.Target);
                    }
                }

                foreach (var dpValueToListEdge in dpValueToListEdges)
                {
                    // Only a group with exactly two disjoint crossing edges is handled; one, three
                    // or more leave that group unchanged.
                    if (dpValueToListEdge.Value.Count == 2)
                    {
                        // there is one node on each edge to manage
                        var ypointpath0 = graph.GetPath(dpValueToListEdge.Value[0]);
                        var ypointpath1 = graph.GetPath(dpValueToListEdge.Value[1]);

                        // Only the first segment of each path is tested, and a null result means
                        // they don't meet, so nothing in the group moves.
                        var central =
                            LineSegment.GetIntersection(ypointpath0.GetLineSegment(0), ypointpath1.GetLineSegment(0));
                        var listNodeAlreadyModified = new List<Node>();
                        if (central != null)
                        {
                            var nodesDone = new Dictionary<Node, YPoint>();
                            foreach (var e in dpValueToListEdge.Value)
                            {
                                // Each kept edge joins two different groups, and the key is the
                                // larger id, so exactly one of its endpoints matches here. The two
                                // kept edges share no node, so nodesDone starts with two entries.
                                if (customGroupDP.GetInt(e.Source) == dpValueToListEdge.Key)
                                {
                                    // source is the node In the group
                                    nodesDone.Add(e.Source, graph.GetCenter(e.Source));
                                }

                                if (customGroupDP.GetInt(e.Target) == dpValueToListEdge.Key)
                                {
                                    // it's the target
                                    nodesDone.Add(e.Target, graph.GetCenter(e.Target));
                                }
                            }

                            var loopCounter = 0;
                            // The two stored centers were read before either move, so the pair
                            // truly trades places. The walk stops when a step finds other than two
                            // new nodes, or after 1000 steps.
                            while (nodesDone.Count == 2 && loopCounter < 1000)
                            {
                                graph.SetCenter(nodesDone.ElementAt(0).Key,nodesDone.ElementAt(1).Value);
                                graph.SetCenter(nodesDone.ElementAt(1).Key,nodesDone.ElementAt(0).Value);

                                if (!listNodeAlreadyModified.Contains(nodesDone.ElementAt(0).Key))
                                {
                                    listNodeAlreadyModified.Add(nodesDone.ElementAt(0).Key);
                                }

                                if (!listNodeAlreadyModified.Contains(nodesDone.ElementAt(1).Key))
                                {
                                    listNodeAlreadyModified.Add(nodesDone.ElementAt(1).Key);
                                }

                                var newNeighbours = new List<Node>();
                                // The first node's neighbors are taken unfiltered and the second
                                // node's are filtered by group; the filter below then keeps only
                                // same-group nodes not yet moved.
                                newNeighbours.AddRange(nodesDone.ElementAt(0).Key.Neighbors);
                                foreach (var newNeighbour in nodesDone.ElementAt(1).Key.Neighbors)
                                {
                                    if (dpValueToListNodes[dpValueToListEdge.Key].Contains(newNeighbour)
                                        && !newNeighbours.Contains(newNeighbour))
                                    {
                                        newNeighbours.Add(newNeighbour);
                                    }
                                }

                                nodesDone.Clear();
                                foreach (var n in newNeighbours)
                                {
                                    // A neighbor already moved is skipped, so the walk proceeds
                                    // outward from the swapped pair instead of swapping it back.
                                    if (dpValueToListNodes[dpValueToListEdge.Key].Contains(n) && !listNodeAlreadyModified.Contains(n) && !nodesDone.ContainsKey(n))
                                    {
                                        nodesDone.Add(n, graph.GetCenter(n));
                                    }
                                }

                                loopCounter++;
                            }
                        }
                    }
                }
            }

            // This runs even without a group provider, spreading parallel edges at a fixed
            // distance of 8 in directed mode.
            new ParallelEdgeLayouter { AdaptiveLineDistances = false, LineDistance = 8, DirectedMode = true}.DoLayout(graph);
        }
    }
}
