/*
 * Represents a directed, weighted graph as a list of nodes and a list of edges. Each Edge pairs a
 * source node with a Link, and the Link holds the target and the weight. Both are immutable value
 * types whose equality and hash cover every field, so equal edges or links behave alike as
 * dictionary keys or set members.
 */
namespace DevExpress.Diagram.Core.Layout {
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public class Graph<T> {
        public readonly IEnumerable<T> Nodes;
        public readonly IEnumerable<Edge<T>> Edges;
        /// <summary>
        /// ToList snapshots both sequences, so later changes to the sequences passed in don't alter
        /// the graph.
        /// </summary>
        public Graph(IEnumerable<T> nodes, IEnumerable<Edge<T>> edges) {
            Nodes = nodes.ToList();
            Edges = edges.ToList();
        }
        /// <summary>
        /// Builds an empty graph: no nodes and an empty edge list.
        /// </summary>
        public Graph() {
            Nodes = EmptyArray<T>.Instance;
            Edges = new List<Edge<T>>();
        }
    }
    public struct Edge<T> {
        public readonly Link<T> Link;
        public readonly T From;
        public static bool operator ==(Edge<T> left, Edge<T> right) {
            // Source nodes are compared with object.Equals, so two null sources count as equal;
            // the Link comparison covers the target and the weight.
            return object.Equals(left.From, right.From) && left.Link == right.Link;
        } 
        public static bool operator !=(Edge<T> left, Edge<T> right) {
            return !(left == right);
        }
        public double Weight {
            get { return Link.Weight; }
        }
        public T To {
            get { return Link.To; }
        }
        public Edge(T from, Link<T> link) {
            From = from;
            Link = link;
        }
        /// <summary>
        /// Weight defaults to 1.0, so every edge built without a weight has weight 1.0.
        /// </summary>
        public Edge(T from, T to, double weight = 1.0) : this(from, new Link<T>(to, weight)) {
        }
        public override bool Equals(object obj) {
            if (!(obj is Edge<T>))
                return false;
            return this == (Edge<T>)obj;
        }
        public override int GetHashCode() {
            // XOR of the parts' hashes agrees with ==, because equal edges have an equal From and
            // an equal Link.
            return From.GetHashCode() ^ Link.GetHashCode();
        }
        public override string ToString() {
            return string.Format("{0} - {1}, {2}", From, To, Weight);
        }
        /// <summary>
        /// Returns a new edge and leaves the readonly original unchanged; for example,
        /// SetWeight(3.0) on an A to B edge of weight 1.0 gives an A to B edge of weight 3.0.
        /// </summary>
        public Edge<T> SetWeight(double value) {
            return new Edge<T>(From, To, value);
        }
    }
    public struct Link<T> {
        public readonly T To;
        public readonly double Weight;
        public static bool operator ==(Link<T> left, Link<T> right) {
            // Weights are compared through object.Equals on boxed doubles, so two NaN weights
            // count as equal here, unlike with the double == operator.
            return object.Equals(left.To, right.To) && object.Equals(left.Weight, right.Weight);
        }
        public static bool operator !=(Link<T> left, Link<T> right) {
            return !(left == right);
        }
        public Link(T to, double weight) {
            To = to;
            Weight = weight;
        }
        public override bool Equals(object obj) {
            if (!(obj is Link<T>))
                return false;
            return this == (Link<T>)obj;
        }
        public override int GetHashCode() {
            return To.GetHashCode() ^ Weight.GetHashCode();
        }
        public override string ToString() {
            return string.Format("{0}, {1}", To, Weight);
        }
        public Link<T> SetWeight(double value) {
            return new Link<T>(To, value);
        }
    }
}
