// Stand-in for yWorks yFiles algorithms graph (yWorks.yFiles.Algorithms, yWorks.yFiles.Algorithms.Geometry,
// yWorks.yFiles.Util.Geom): a plain working graph of nodes and edges with data providers, and its geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace yWorks.yFiles.Algorithms
{
    /// <summary>A node of a <see cref="Graph"/>.</summary>
    public class Node
    {
        internal Node(Graph graph, int index)
        {
            Graph = graph;
            Index = index;
        }

        public Graph Graph { get; internal set; }
        public int Index { get; internal set; }

        public IEnumerable<Edge> Edges { get { return Graph.EdgeList.Where(e => e.Source == this || e.Target == this).ToList(); } }
        public IEnumerable<Edge> OutEdges { get { return Graph.EdgeList.Where(e => e.Source == this).ToList(); } }
        public IEnumerable<Edge> InEdges { get { return Graph.EdgeList.Where(e => e.Target == this).ToList(); } }
        public IEnumerable<Node> Neighbors { get { return Edges.Select(e => e.Opposite(this)).ToList(); } }
        public IEnumerable<Node> Successors { get { return OutEdges.Select(e => e.Target).ToList(); } }

        /// <summary>An edge between this node and the other, in either direction, or null.</summary>
        public Edge GetEdge(Node opposite)
        {
            return Edges.FirstOrDefault(e => e.Opposite(this) == opposite);
        }

        public override string ToString() { return "node " + Index; }
    }

    /// <summary>An edge of a <see cref="Graph"/>.</summary>
    public class Edge
    {
        internal Edge(Graph graph, int index, Node source, Node target)
        {
            Graph = graph;
            Index = index;
            Source = source;
            Target = target;
        }

        public Graph Graph { get; internal set; }
        public int Index { get; internal set; }
        public Node Source { get; internal set; }
        public Node Target { get; internal set; }

        public Node Opposite(Node node)
        {
            return node == Source ? Target : Source;
        }

        public override string ToString() { return "edge " + Index; }
    }

    /// <summary>Data attached to graph elements, read by key.</summary>
    public interface IDataProvider
    {
        object Get(object dataHolder);
        int GetInt(object dataHolder);
        double GetDouble(object dataHolder);
        bool GetBool(object dataHolder);
    }

    /// <summary>A data provider that reads a function.</summary>
    public class DataProviderAdapter : IDataProvider
    {
        private readonly Func<object, object> get;

        public DataProviderAdapter(Func<object, object> get)
        {
            this.get = get;
        }

        public object Get(object dataHolder) { return get(dataHolder); }
        public int GetInt(object dataHolder) { var v = Get(dataHolder); return v == null ? 0 : Convert.ToInt32(v); }
        public double GetDouble(object dataHolder) { var v = Get(dataHolder); return v == null ? 0 : Convert.ToDouble(v); }
        public bool GetBool(object dataHolder) { var v = Get(dataHolder); return v != null && Convert.ToBoolean(v); }
    }

    /// <summary>A cursor over a list.</summary>
    public interface ICursor
    {
        bool Ok { get; }
        void Next();
        void Prev();
        void ToFirst();
        void ToLast();
        object Current { get; }
        int Size { get; }
    }

    public interface INodeCursor : ICursor { Node Node { get; } }
    public interface IEdgeCursor : ICursor { Edge Edge { get; } }

    /// <summary>A list with cursors.</summary>
    public class YList : List<object>
    {
        public YList() { }
        public YList(IEnumerable items) : base(items.Cast<object>()) { }

        public ICursor Cursor() { return new ListCursor<object>(this); }
        public object First() { return Count > 0 ? this[0] : null; }
        public object Last() { return Count > 0 ? this[Count - 1] : null; }
    }

    internal class ListCursor<T> : INodeCursor, IEdgeCursor
    {
        private readonly IList<T> list;
        private int index;

        public ListCursor(IList<T> list) { this.list = list; }

        public bool Ok { get { return index >= 0 && index < list.Count; } }
        public void Next() { index++; }
        public void Prev() { index--; }
        public void ToFirst() { index = 0; }
        public void ToLast() { index = list.Count - 1; }
        public object Current { get { return Ok ? (object)list[index] : null; } }
        public int Size { get { return list.Count; } }
        public Node Node { get { return Current as Node; } }
        public Edge Edge { get { return Current as Edge; } }
    }

    /// <summary>A list of nodes.</summary>
    public class NodeList : List<Node>
    {
        public NodeList() { }
        public NodeList(IEnumerable<Node> nodes) : base(nodes) { }
        public NodeList(Node node) { Add(node); }

        public INodeCursor Nodes() { return new ListCursor<Node>(this); }
    }

    /// <summary>A directed graph of nodes and edges with data providers registered by key.</summary>
    public class Graph
    {
        internal readonly List<Node> NodeList = new List<Node>();
        internal readonly List<Edge> EdgeList = new List<Edge>();
        private readonly Dictionary<object, IDataProvider> dataProviders = new Dictionary<object, IDataProvider>();

        public IEnumerable<Node> Nodes { get { return NodeList.ToList(); } }
        public IEnumerable<Edge> Edges { get { return EdgeList.ToList(); } }
        public int NodeCount { get { return NodeList.Count; } }
        public bool Empty { get { return NodeList.Count == 0; } }

        public virtual Node CreateNode()
        {
            var node = new Node(this, NodeList.Count);
            NodeList.Add(node);
            return node;
        }

        public virtual Edge CreateEdge(Node source, Node target)
        {
            var edge = new Edge(this, EdgeList.Count, source, target);
            EdgeList.Add(edge);
            return edge;
        }

        public virtual void RemoveNode(Node node)
        {
            foreach (var edge in node.Edges) RemoveEdge(edge);
            NodeList.Remove(node);
            Reindex();
        }

        public virtual void RemoveEdge(Edge edge)
        {
            EdgeList.Remove(edge);
            Reindex();
        }

        private void Reindex()
        {
            for (int i = 0; i < NodeList.Count; i++) NodeList[i].Index = i;
            for (int i = 0; i < EdgeList.Count; i++) EdgeList[i].Index = i;
        }

        public bool Contains(Node node) { return NodeList.Contains(node); }
        public bool Contains(Edge edge) { return EdgeList.Contains(edge); }

        public INodeCursor GetNodeCursor() { return new ListCursor<Node>(NodeList.ToList()); }
        public IEdgeCursor GetEdgeCursor() { return new ListCursor<Edge>(EdgeList.ToList()); }

        public Edge GetEdge(Node source, Node target)
        {
            return EdgeList.FirstOrDefault(e => e.Source == source && e.Target == target);
        }

        public void AddDataProvider(object providerKey, IDataProvider dataProvider)
        {
            dataProviders[providerKey] = dataProvider;
        }

        public IDataProvider GetDataProvider(object providerKey)
        {
            IDataProvider provider;
            return providerKey != null && dataProviders.TryGetValue(providerKey, out provider) ? provider : null;
        }

        public void RemoveDataProvider(object providerKey)
        {
            if (providerKey != null) dataProviders.Remove(providerKey);
        }

        public IEnumerable<object> DataProviderKeys { get { return dataProviders.Keys; } }

    }

    /// <summary>Two values kept together.</summary>
    public class Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; private set; }
        public TSecond Second { get; private set; }
    }
}

namespace yWorks.yFiles.Algorithms.Geometry
{
    /// <summary>An immutable point of the layout graph.</summary>
    public class YPoint : IEquatable<YPoint>
    {
        public static readonly YPoint Origin = new YPoint(0, 0);

        private readonly double x;
        private readonly double y;

        public YPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }

        public double DistanceTo(YPoint other) { return Distance(this, other); }
        public static double Distance(YPoint a, YPoint b) { return Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
        public static YPoint Add(YPoint a, YPoint b) { return new YPoint(a.x + b.x, a.y + b.y); }
        public static YPoint Subtract(YPoint a, YPoint b) { return new YPoint(a.x - b.x, a.y - b.y); }

        public static bool operator ==(YPoint a, YPoint b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
        public static bool operator !=(YPoint a, YPoint b) { return !(a == b); }

        public bool Equals(YPoint other) { return !ReferenceEquals(other, null) && x.Equals(other.x) && y.Equals(other.y); }
        public override bool Equals(object obj) { return Equals(obj as YPoint); }
        public override int GetHashCode() { return x.GetHashCode() * 397 ^ y.GetHashCode(); }
        public override string ToString() { return string.Format("{0},{1}", x, y); }
    }

    /// <summary>An immutable size of the layout graph.</summary>
    public struct YDimension
    {
        public YDimension(double width, double height) : this()
        {
            Width = width;
            Height = height;
        }

        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    /// <summary>A line segment between two points.</summary>
    public class LineSegment
    {
        public LineSegment(YPoint firstEndPoint, YPoint secondEndPoint)
        {
            FirstEndPoint = firstEndPoint;
            SecondEndPoint = secondEndPoint;
        }

        public YPoint FirstEndPoint { get; private set; }
        public YPoint SecondEndPoint { get; private set; }
        public double Length { get { return YPoint.Distance(FirstEndPoint, SecondEndPoint); } }

        /// <summary>The point where the two segments cross, or null.</summary>
        public static YPoint GetIntersection(LineSegment s1, LineSegment s2)
        {
            double x1 = s1.FirstEndPoint.X, y1 = s1.FirstEndPoint.Y, x2 = s1.SecondEndPoint.X, y2 = s1.SecondEndPoint.Y;
            double x3 = s2.FirstEndPoint.X, y3 = s2.FirstEndPoint.Y, x4 = s2.SecondEndPoint.X, y4 = s2.SecondEndPoint.Y;
            double d = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);
            if (d == 0) return null;
            double t = ((x1 - x3) * (y3 - y4) - (y1 - y3) * (x3 - x4)) / d;
            double u = ((x1 - x3) * (y1 - y2) - (y1 - y3) * (x1 - x2)) / d;
            if (t < 0 || t > 1 || u < 0 || u > 1) return null;
            return new YPoint(x1 + t * (x2 - x1), y1 + t * (y2 - y1));
        }
    }

    /// <summary>A path of points.</summary>
    public class YPointPath : IEnumerable<YPoint>
    {
        public static readonly YPointPath EmptyPath = new YPointPath();

        private readonly List<YPoint> points;

        public YPointPath() { points = new List<YPoint>(); }
        public YPointPath(IEnumerable<YPoint> points) { this.points = points.ToList(); }

        public int Length { get { return points.Count; } }
        public int LineSegmentCount { get { return Math.Max(0, points.Count - 1); } }
        public LineSegment GetLineSegment(int index) { return new LineSegment(points[index], points[index + 1]); }
        public YPoint First() { return points[0]; }
        public YPoint Last() { return points[points.Count - 1]; }
        public YPoint[] ToArray() { return points.ToArray(); }
        public IEnumerator<YPoint> GetEnumerator() { return points.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return points.GetEnumerator(); }
    }
}

namespace yWorks.yFiles.Util.Geom
{
    /// <summary>A rectangle with integer corners (as bounding boxes of the layout graph are given).</summary>
    public class Rectangle
    {
        public Rectangle() { }

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double MinX { get { return X; } }
        public double MinY { get { return Y; } }
        public double MaxX { get { return X + Width; } }
        public double MaxY { get { return Y + Height; } }
        public double CenterX { get { return X + Width / 2; } }
        public double CenterY { get { return Y + Height / 2; } }

        public bool Contains(double x, double y) { return x >= X && y >= Y && x <= MaxX && y <= MaxY; }
    }
}
