/*
 * Graph algorithms built on one adjacency lookup and the callback-driven RecursiveSearch.
 * GetAdjacentEdges indexes the edges once and returns a closure that later searches call per node.
 * IsAcyclic and FindConnectedComponent express colour-marking and component collection purely as
 * RecursiveSearchActions callbacks. GetSpanningGraph grows a minimum-weight tree in the style of
 * Prim's algorithm. GetSpanningTree turns that result into a root-plus-children Tree.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Diagram.Core.Layout.Native {
    using System.Windows;
    
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;
    
    static class GraphExtensions {
        /// <summary>
        /// The edges are grouped once here, so repeated lookups are dictionary hits. Edges with a
        /// null end and self-loops are excluded. A node without edges gets the same shared empty
        /// list, so callers must not modify the lists returned.
        /// </summary>
        internal static Func<T, AdjacentEdges<T>> GetAdjacentEdges<T>(this Graph<T> graph, UseConnectionsMode useConnectionsMode = UseConnectionsMode.OutgoingAndIncoming) {
            var linksGroupedByOutgoingKey = graph.Edges.Where(x => x.From != null && x.To != null && !Equals(x.From, x.To)).GroupBy(x => x.From).ToDictionary(x => x.Key, x => x.ToList());
            var linksGroupedByIncomingKey = graph.Edges.Where(x => x.From != null && x.To != null && !Equals(x.From, x.To)).GroupBy(x => x.To).ToDictionary(x => x.Key, x => x.ToList());
            var emptyEdges = new List<Edge<T>>();
            // In OutgoingOnly mode, Incoming is always the empty list, so searches never walk
            // edges backwards.
            return node => new AdjacentEdges<T>(linksGroupedByOutgoingKey.GetValueOrDefault(node, emptyEdges), useConnectionsMode == UseConnectionsMode.OutgoingAndIncoming ? linksGroupedByIncomingKey.GetValueOrDefault(node, emptyEdges): emptyEdges );
        }
        /// <summary>
        /// Depth-first colouring that follows outgoing edges only. Gray marks nodes on the current
        /// path, and black marks finished ones. Reaching a gray node again means a cycle. For
        /// example, with A→B and B→A, A and B turn gray and then the edge B→A reaches gray A.
        /// </summary>
        internal static bool IsAcyclic<T>(this Graph<T> graph) {
            if(!graph.Nodes.Any())
                return true;

            var getAdjacentEdges = graph.GetAdjacentEdges(UseConnectionsMode.OutgoingOnly);
            // Both sets are shared across all start nodes, so a node finished from one root is
            // skipped when later roots reach it.
            var blackNodes = new HashSet<T> { };
            var grayNodes = new HashSet<T> { };
            return graph.Nodes.All(node => {
                var isAcyclic = true;
                GraphOperationsCore.RecursiveSearch(node, getAdjacentEdges, new RecursiveSearchActions<T>(
                    currentNode => grayNodes.Add(currentNode),
                    currentNode => {
                        if(grayNodes.Contains(currentNode))
                            isAcyclic = false;
                        // Reporting the node as viewed stops the descent, whether it is on the
                        // path (cycle found) or already finished.
                        return !isAcyclic || grayNodes.Contains(currentNode) || blackNodes.Contains(currentNode);
                    },
                    edge => !isAcyclic,
                    edge => { }, edge => { },
                    currentItem => { blackNodes.Add(currentItem); grayNodes.Remove(currentItem); },
                    // important: incoming actions 
                    edge => { }, edge => { },
                    currentItem => { }));
                // All stops at the first start node that finds a cycle.
                return isAcyclic;
            });
        }
        /// <summary>
        /// Repeatedly takes an unvisited node, collects everything reachable from it through edges
        /// in either direction, and removes those nodes from the pending set. An isolated node
        /// becomes a one-node component with no edges.
        /// </summary>
        internal static List<Graph<T>> GetConnectedComponents<T>(this Graph<T> graph) {
            if(!graph.Nodes.Any())
                return new List<Graph<T>>();

            var getAdjacentEdges = graph.GetAdjacentEdges(UseConnectionsMode.OutgoingAndIncoming);
            
            var notViewedNodes = new HashSet<T>(graph.Nodes.Where(x => x != null));
            var notViewedEdges = new HashSet<Edge<T>>(graph.Edges.Where(x => x.From != null && x.To != null && !Equals(x.From, x.To)));
            var connectedComponents = new List<Graph<T>>();
            while(notViewedNodes.Any()) {
                var component = FindConnectedComponent(notViewedNodes.First(), getAdjacentEdges);
                notViewedNodes.ExceptWith(component.Nodes);
                notViewedEdges.ExceptWith(component.Edges);
                connectedComponents.Add(component);
            }
            return connectedComponents;
        }
        /// <summary>
        /// The edge check keeps each edge from being walked twice, once from each end. Collecting
        /// edges in both directions means every edge of the component ends up in the result.
        /// </summary>
        static Graph<T> FindConnectedComponent<T>(T root, Func<T, AdjacentEdges<T>> getAdjacentEdges) {
            var viewedNodes = new HashSet<T>();
            var viewedEdges = new HashSet<Edge<T>>();
            GraphOperationsCore.RecursiveSearch(root, getAdjacentEdges, new RecursiveSearchActions<T>(
                currentNode => viewedNodes.Add(currentNode), viewedNodes.Contains,
                edge => viewedEdges.Contains(edge),
                outgoingEdge => viewedEdges.Add(outgoingEdge), _ => { }, _ => { },
                incomingEdge => viewedEdges.Add(incomingEdge), _ => { }, _ => { }));
            return new Graph<T>(viewedNodes, viewedEdges);
        }
        /// <summary>
        /// Prim-style growth: start from root, or from the first node when root equals default(T).
        /// Repeatedly take the cheapest queued edge that still reaches a new node. For example,
        /// with A–B weight 1, B–C weight 2 and A–C weight 3, starting at A picks A–B and then B–C.
        /// </summary>
        internal static Graph<T> GetSpanningGraph<T>(this Graph<T> connectedGraph, T root = default(T), UseConnectionsMode connectionMode = UseConnectionsMode.OutgoingAndIncoming, Func<Edge<T>, double> edgeWeightFunc = null) {
            if(!connectedGraph.Nodes.Any())
                return new Graph<T>();

            var spanningTreeNodes = new HashSet<T>();
            var spanningTreeEdges = new HashSet<Edge<T>>();

            var getAdjacentEdges = connectedGraph.GetAdjacentEdges(connectionMode);
            // Candidate edges are kept ordered by weight, from edgeWeightFunc when given and
            // Edge.Weight otherwise.
            var sortedAdjacentEdges = new SortedDictionaryOfList<double, Edge<T>>(edgeWeightFunc ?? (x => x.Weight));
            Action<T> addAdjacentEdges = node => {
                // An edge can be queued once from each of its ends. The duplicate is purged by
                // updateAdjacentEdges once both ends are in the tree.
                var someOutgoingEdges = getAdjacentEdges(node).Outgoing.Where(edge => !spanningTreeEdges.Contains(edge));
                var someIncomingEdges = getAdjacentEdges(node).Incoming.Where(edge => !spanningTreeEdges.Contains(edge));
                someOutgoingEdges.ForEach(edge => sortedAdjacentEdges.Add(edge));
                someIncomingEdges.ForEach(edge => sortedAdjacentEdges.Add(edge));
            };
            // Edges with both ends already in the tree would close a cycle, so they are removed
            // before the minimum is taken.
            Action updateAdjacentEdges = () => { sortedAdjacentEdges.RemoveWhere(edge => spanningTreeNodes.Contains(edge.From) && spanningTreeNodes.Contains(edge.To)); };
            Func<Edge<T>> getEdgeWithMinWeight = () => {
                var edgeWithMinWeight = sortedAdjacentEdges.GetFirstMin();
                sortedAdjacentEdges.RemoveFirstMin();
                return edgeWithMinWeight;
            };
            Action<T> addNode = node => { spanningTreeNodes.Add(node); addAdjacentEdges(node); };
            Action<Edge<T>> addEdge = edge => {
                spanningTreeEdges.Add(edge);
                // Whichever end is not yet in the tree is the newly reached node.
                if(spanningTreeNodes.Contains(edge.From))
                    addNode(edge.To);
                else
                    addNode(edge.From);
            };

            addNode(Equals(root, default(T)) ? connectedGraph.Nodes.First() : root);


            // The loop stops when every node is included or no candidates remain. The second case
            // happens with OutgoingOnly when some nodes are unreachable along edge direction,
            // leaving a partial tree.
            while(sortedAdjacentEdges.Any() && spanningTreeNodes.Count != connectedGraph.Nodes.Count()) {
                updateAdjacentEdges();
                if(!sortedAdjacentEdges.Any())
                    break;
                addEdge(getEdgeWithMinWeight());

            }
            return new Graph<T>(spanningTreeNodes, spanningTreeEdges);
        }

        /// <summary>
        /// Returns default(Tree&lt;T&gt;), with null GetChildren, for an empty graph.
        /// </summary>
        internal static Tree<T> GetSpanningTree<T>(this Graph<T> connectedGraph, T root = default(T), UseConnectionsMode connectionMode = UseConnectionsMode.OutgoingAndIncoming, Func<Edge<T>, double> edgeWeightFunc = null) {
            if(!connectedGraph.Nodes.Any())
                return default(Tree<T>);

            var spanningGraph = connectedGraph.GetSpanningGraph(root, connectionMode, edgeWeightFunc);
            var getAdjacentEdges = spanningGraph.GetAdjacentEdges(UseConnectionsMode.OutgoingAndIncoming);

            // A node's children are the targets of its outgoing spanning edges. The dictionary is
            // built eagerly so the returned closure does only lookups.
            var spanningTree = spanningGraph.Nodes.ToDictionary(node => node, node => getAdjacentEdges(node).Outgoing.Select(edge => edge.To).ToList());


            return new Tree<T>(spanningGraph.Nodes.First(), node => spanningTree[node]);


        }
    }
}
