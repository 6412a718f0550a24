/*
 * Helpers for splitting a graph into trees and for page arithmetic. SplitToForest combines the
 * extension methods: adjacency, connected components, root choice and an outgoing-only spanning
 * tree per component. RecursiveSearch is the shared depth-first walker that the graph extensions
 * drive through callbacks.
 */
using System;
using System.Windows;
using Size = System.Windows.Size;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Diagram.Core.Layout.Native {
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public static class GraphOperationsCore {

        /// <summary>
        /// Single-node components are dropped unless the mode is AllConnectedComponents. Nodes of a
        /// component that the directed spanning tree cannot reach from the chosen root are returned
        /// separately as Items.
        /// </summary>
        public static TreeAndItems<T>[] SplitToForest<T>(this Graph<T> graph, SplitToConnectedComponentsMode splitMode) {
            var itemToLinksMap = graph.GetAdjacentEdges();
            var connectedGraphs = graph.GetConnectedComponents();
            return
                connectedGraphs
                    .Where(x => splitMode == SplitToConnectedComponentsMode.AllConnectedComponents || x.Nodes.Count() > 1)
                    .Select(component => {
                        var root = ChooseRoot(component.Nodes, itemToLinksMap);
                        var spanningTree = component.GetSpanningTree(root, UseConnectionsMode.OutgoingOnly);

                        // important: collect all nodes from spanning tree with DFS
                        var nodesTreeContains = spanningTree.Root.Yield().Flatten(spanningTree.GetChildren).ToArray();
                        var restNode = component.Nodes.Except(nodesTreeContains).ToArray();
                        return new TreeAndItems<T>(spanningTree, restNode);
                    })
                    .ToArray();
        }

        /// <summary>
        /// Any node with no incoming edges scores int.MaxValue plus its outgoing count, so a source
        /// always beats a non-source. Other nodes score outgoing minus incoming. For example, a
        /// source with 2 outgoing edges scores 2147483649, while a node with 3 outgoing and 1
        /// incoming scores 2. The long type avoids overflow of the addition.
        /// </summary>
        internal static T ChooseRoot<T>(IEnumerable<T> items, Func<T, AdjacentEdges<T>> itemToLinksMap) {
            return items.MaxBy(x => {
                var x2 = itemToLinksMap(x);
                if (x2.Incoming.Count == 0)
                    return  (long)int.MaxValue + x2.Outgoing.Count;
                return (long)(x2.Outgoing.Count - x2.Incoming.Count);
            });
        }

        /// <summary>
        /// Callback order per node: ViewNode, then for each outgoing edge BeginOutAction, recursion
        /// into To and EndOutAction, then AllChildrenAreViewed. The same pattern follows for
        /// incoming edges, with recursion into From, and ends with AllParentAreViewed.
        /// </summary>
        internal static void RecursiveSearch<T>(T currentNode, Func<T, AdjacentEdges<T>> getAdjacentEdges, RecursiveSearchActions<T> recursiveSearchActions) {
            if(recursiveSearchActions.NodeIsViewed(currentNode)) {
                return;
            }
            recursiveSearchActions.ViewNode(currentNode);

            // The Where filter is evaluated as the sequence is enumerated, so edges marked viewed
            // during an earlier recursive call are skipped by later iterations.
            getAdjacentEdges(currentNode).Outgoing
                .Where(edge => !recursiveSearchActions.EdgeIsViewed(edge))
                .ForEach(edge => {
                    recursiveSearchActions.BeginOutAction(edge);
                    RecursiveSearch(edge.To, getAdjacentEdges, recursiveSearchActions);
                    recursiveSearchActions.EndOutAction(edge);
                });
            recursiveSearchActions.AllChildrenAreViewed(currentNode);

            getAdjacentEdges(currentNode).Incoming
                .Where(edge => !recursiveSearchActions.EdgeIsViewed(edge))
                .ForEach(edge => {
                    recursiveSearchActions.BeginIncomingAction(edge);
                    RecursiveSearch(edge.From, getAdjacentEdges, recursiveSearchActions);
                    recursiveSearchActions.EndIncomingAction(edge);
                });
            recursiveSearchActions.AllParentAreViewed(currentNode);
        }

        /// <summary>
        /// Centres a span inside a larger one. For example, location 10, totalBreadth 100 and
        /// breadth 60 gives 10 + 20 = 30.
        /// </summary>
        internal static double GetPageOffset(double location, double totalBreadth, double breadth, ThicknessInfo margin = default(ThicknessInfo)) {
            var emptySpace = (totalBreadth - breadth) / 2;
            return location + emptySpace;
        }
        /// <summary>
        /// The number of whole pages is truncated and then one more page is added. For example,
        /// page 100 and total 250 gives 2 + 1 pages, which is 300.
        /// </summary>
        internal static double GetPagesBreadth(double pageSize, double totalBreadth, ThicknessInfo margin = default(ThicknessInfo)) {
            var pageNumbers = (int)(totalBreadth / pageSize);
            return pageSize * pageNumbers + pageSize;
        }

        /// <summary>
        /// Wraps a size provider so that any NaN-like size fails with InvalidOperationException at
        /// the call that produced it.
        /// </summary>
        internal static Func<T, Size> CheckNotASize<T>(this Func<T, Size> getSize) {
            var originalGetSize = getSize;
            getSize = x => {
                var size = originalGetSize(x);
                if(MathHelper.IsNotaSize(size))
                    throw new InvalidOperationException();
                return size;
            };
            return getSize;
        }
    }
}
