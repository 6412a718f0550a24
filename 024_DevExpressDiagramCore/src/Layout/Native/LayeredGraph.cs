/*
 * Mutable per-node and per-edge records for a layered layout. Each node carries a layer and a
 * position within it that later steps can reassign. Dummy nodes are marked so edges touching them
 * can be recognised.
 */
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Diagram.Core.Layout.Native {
    public class NodeInfo<T> {
        public int Layer { get; private set; }
        public int Position { get; private set; }
        public readonly T Node;
        public readonly bool IsDummy;
        public NodeInfo(T node, bool isDummy, int level, int position) {
            this.Node = node;
            this.IsDummy = isDummy;
            this.Layer = level;
            this.Position = position;
        }
        public void UpdatePosition(int position) { Position = position; }
        public void UpdateLayer(int level) { Layer = level; }
    }

    public class EdgeInfo<T> {
        public readonly NodeInfo<T> From;
        public readonly NodeInfo<T> To;
        /// <summary>
        /// An edge counts as dummy when either end is a dummy node.
        /// </summary>
        public bool IsDummy { get { return From.IsDummy || To.IsDummy; } }

        public EdgeInfo(NodeInfo<T> from, NodeInfo<T> to) {
            this.From = from;
            this.To = to;
        }
    }

    public class GraphInfo<T> {
        public readonly IEnumerable<NodeInfo<T>> NodesInfo;
        public readonly IEnumerable<EdgeInfo<T>> EdgesInfo;
        public GraphInfo(IEnumerable<NodeInfo<T>> nodesInfo, IEnumerable<EdgeInfo<T>> edgesInfo) {
            this.NodesInfo = nodesInfo;
            this.EdgesInfo = edgesInfo;
        }
        /// <summary>
        /// Uses shared empty arrays, so an empty GraphInfo allocates no collections.
        /// </summary>
        public GraphInfo() {
            this.NodesInfo = Internal.EmptyArray<NodeInfo<T>>.Instance;
            this.EdgesInfo = Internal.EmptyArray<EdgeInfo<T>>.Instance;
        }
    }

}
