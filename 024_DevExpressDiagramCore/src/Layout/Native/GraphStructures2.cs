/*
 * Plain carriers shared by the layout algorithms: a tree given as a root and a children function,
 * a tree plus leftover items, a node's incoming and outgoing edges, and the callback set that
 * configures RecursiveSearch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Diagram.Core.Layout.Native {
    public struct Tree<T> {
        public readonly T Root;
        public readonly Func<T, IEnumerable<T>> GetChildren;

        public Tree(T root, Func<T, IEnumerable<T>> getChildren) {
            Root = root;
            GetChildren = getChildren;
        }
    }

    /// <summary>
    /// Items holds the component nodes that the tree does not reach from its root.
    /// </summary>
    public struct TreeAndItems<T> {
        public readonly Tree<T> Tree;
        public readonly T[] Items;
        public TreeAndItems(Tree<T> tree, T[] items) {
            Tree = tree;
            Items = items;
        }
    }

    public struct AdjacentEdges<T> {
        public readonly List<Edge<T>> Incoming;
        public readonly List<Edge<T>> Outgoing;

        /// <summary>
        /// Counts both directions. Self-loops are never present when the value comes from
        /// GetAdjacentEdges.
        /// </summary>
        public int Degree { get { return Outgoing.Count + Incoming.Count; } }

        /// <summary>
        /// The constructor takes outgoing before incoming, which is the reverse of the field order.
        /// </summary>
        public AdjacentEdges(List<Edge<T>> outgoingEdges, List<Edge<T>> incomingEdges) {
            this.Incoming = incomingEdges;
            this.Outgoing = outgoingEdges;
        }
        public IEnumerable<Link<T>> GetLinks(UseConnectionsMode useConnectionsMode = UseConnectionsMode.OutgoingAndIncoming) {
            // Incoming edges are turned into links that point back to their source node and keep
            // the edge weight, so every link names the neighbour.
            return Outgoing.Select(edge => edge.Link).Concat(useConnectionsMode == UseConnectionsMode.OutgoingAndIncoming ? Incoming.Select(edge => new Link<T>(edge.From, edge.Weight)) : new List<Link<T>>());
        }
        public IEnumerable<Edge<T>> GetEdges() {
            return Outgoing.Concat(Incoming);
        }
        public IEnumerable<T> GetAdjacentNodes() {
            // A neighbour linked by several edges appears once per edge.
            return Outgoing.Select(edge => edge.To).Concat(Incoming.Select(edge => edge.From));
        }
    }

    /// <summary>
    /// Hooks for RecursiveSearch. NodeIsViewed and EdgeIsViewed decide pruning, and the remaining
    /// actions fire around each traversal step.
    /// </summary>
    struct RecursiveSearchActions<T> {
        public readonly Action<T> ViewNode;
        public readonly Func<T, bool> NodeIsViewed;
        public readonly Func<Edge<T>, bool> EdgeIsViewed;
        public readonly Action<Edge<T>> BeginOutAction;
        public readonly Action<Edge<T>> EndOutAction;
        public readonly Action<T> AllChildrenAreViewed;
        public readonly Action<Edge<T>> BeginIncomingAction;
        public readonly Action<Edge<T>> EndIncomingAction;
        public readonly Action<T> AllParentAreViewed;

        public RecursiveSearchActions(Action<T> viewNode, Func<T, bool> nodeIsViewed, Func<Edge<T>, bool> edgeIsViewed, Action<Edge<T>> beginOutAction, Action<Edge<T>> endOutAction, Action<T> allChildrenAreViewed, Action<Edge<T>> beginIncomingAction, Action<Edge<T>> endIncomingAction, Action<T> allParentAreViewed) {
            this.ViewNode = viewNode;
            this.NodeIsViewed = nodeIsViewed;
            this.EdgeIsViewed = edgeIsViewed;
            this.BeginOutAction = beginOutAction;
            this.EndOutAction = endOutAction;
            this.AllChildrenAreViewed = allChildrenAreViewed;
            this.BeginIncomingAction = beginIncomingAction;
            this.EndIncomingAction = endIncomingAction;
            this.AllParentAreViewed = allParentAreViewed;
        }
    }
}
