// Stand-in for yWorks yFiles layout graph (yWorks.yFiles.Layout LayoutGraph, CopiedLayoutGraph, ILayouter,
// AbstractLayoutStage): a working graph with node and edge layouts that the callers' own layouters move,
// copied from and committed back to a graph model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Algorithms.Geometry;
using yWorks.yFiles.UI.Model;
using Rectangle = yWorks.yFiles.Util.Geom.Rectangle;

namespace yWorks.yFiles.Layout
{
    /// <summary>Computes a layout.</summary>
    public interface ILayouter
    {
        bool CanLayout(LayoutGraph graph);
        void DoLayout(LayoutGraph graph);
    }

    /// <summary>A layouter that wraps a core layouter.</summary>
    public interface ILayoutStage : ILayouter
    {
        ILayouter CoreLayouter { get; set; }
    }

    /// <summary>The layout of a node.</summary>
    public interface INodeLayout
    {
        double X { get; }
        double Y { get; }
        double Width { get; }
        double Height { get; }
        void SetLocation(double x, double y);
        void SetSize(double width, double height);
    }

    /// <summary>The layout of an edge: bends and the port offsets from the node centers.</summary>
    public interface IEdgeLayout
    {
        int PointCount();
        YPoint GetPoint(int index);
        void SetPoint(int index, double x, double y);
        void AddPoint(double x, double y);
        void ClearPoints();
        YPoint SourcePoint { get; set; }
        YPoint TargetPoint { get; set; }
    }

    internal class NodeLayout : INodeLayout
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public void SetLocation(double x, double y) { X = x; Y = y; }
        public void SetSize(double width, double height) { Width = width; Height = height; }
    }

    internal class EdgeLayout : IEdgeLayout
    {
        internal readonly List<YPoint> points = new List<YPoint>();

        public int PointCount() { return points.Count; }
        public YPoint GetPoint(int index) { return points[index]; }
        public void SetPoint(int index, double x, double y) { points[index] = new YPoint(x, y); }
        public void AddPoint(double x, double y) { points.Add(new YPoint(x, y)); }
        public void ClearPoints() { points.Clear(); }
        public YPoint SourcePoint { get; set; }
        public YPoint TargetPoint { get; set; }
    }

    /// <summary>A graph with node and edge layouts.</summary>
    public class LayoutGraph : yWorks.yFiles.Algorithms.Graph
    {
        private readonly Dictionary<Node, NodeLayout> nodeLayouts = new Dictionary<Node, NodeLayout>();
        private readonly Dictionary<Edge, EdgeLayout> edgeLayouts = new Dictionary<Edge, EdgeLayout>();

        public override Node CreateNode()
        {
            var node = base.CreateNode();
            nodeLayouts[node] = new NodeLayout { Width = 30, Height = 30 };
            return node;
        }

        public override Edge CreateEdge(Node source, Node target)
        {
            var edge = base.CreateEdge(source, target);
            edgeLayouts[edge] = new EdgeLayout();
            return edge;
        }

        public INodeLayout GetLayout(Node node) { return nodeLayouts[node]; }
        public IEdgeLayout GetLayout(Edge edge) { return edgeLayouts[edge]; }
        public IEdgeLayout GetEdgeLayout(Edge edge) { return edgeLayouts[edge]; }

        public double GetX(Node node) { return nodeLayouts[node].X; }
        public double GetY(Node node) { return nodeLayouts[node].Y; }
        public double GetWidth(Node node) { return nodeLayouts[node].Width; }
        public double GetHeight(Node node) { return nodeLayouts[node].Height; }
        public double GetCenterX(Node node) { var l = nodeLayouts[node]; return l.X + l.Width / 2; }
        public double GetCenterY(Node node) { var l = nodeLayouts[node]; return l.Y + l.Height / 2; }
        public YPoint GetCenter(Node node) { return new YPoint(GetCenterX(node), GetCenterY(node)); }
        public YPoint GetLocation(Node node) { var l = nodeLayouts[node]; return new YPoint(l.X, l.Y); }
        public YDimension GetSize(Node node) { var l = nodeLayouts[node]; return new YDimension(l.Width, l.Height); }

        public void SetLocation(Node node, double x, double y) { nodeLayouts[node].SetLocation(x, y); }
        public void SetLocation(Node node, YPoint location) { SetLocation(node, location.X, location.Y); }
        public void SetCenter(Node node, double x, double y) { var l = nodeLayouts[node]; l.SetLocation(x - l.Width / 2, y - l.Height / 2); }
        public void SetCenter(Node node, YPoint center) { SetCenter(node, center.X, center.Y); }
        public void SetSize(Node node, double width, double height) { nodeLayouts[node].SetSize(width, height); }
        public void SetSize(Node node, YDimension size) { SetSize(node, size.Width, size.Height); }

        public YPoint GetSourcePointRel(Edge edge) { return edgeLayouts[edge].SourcePoint; }
        public YPoint GetTargetPointRel(Edge edge) { return edgeLayouts[edge].TargetPoint; }
        public void SetSourcePointRel(Edge edge, YPoint point) { edgeLayouts[edge].SourcePoint = point; }
        public void SetTargetPointRel(Edge edge, YPoint point) { edgeLayouts[edge].TargetPoint = point; }
        public YPoint GetSourcePointAbs(Edge edge) { return YPoint.Add(GetCenter(edge.Source), edgeLayouts[edge].SourcePoint); }
        public YPoint GetTargetPointAbs(Edge edge) { return YPoint.Add(GetCenter(edge.Target), edgeLayouts[edge].TargetPoint); }
        public void SetSourcePointAbs(Edge edge, YPoint point) { edgeLayouts[edge].SourcePoint = YPoint.Subtract(point, GetCenter(edge.Source)); }
        public void SetTargetPointAbs(Edge edge, YPoint point) { edgeLayouts[edge].TargetPoint = YPoint.Subtract(point, GetCenter(edge.Target)); }

        /// <summary>The bends of the edge.</summary>
        public YList GetPoints(Edge edge) { return new YList(edgeLayouts[edge].points); }

        /// <summary>The source point, the bends and the target point of the edge.</summary>
        public YPointPath GetPath(Edge edge)
        {
            var points = new List<YPoint> { GetSourcePointAbs(edge) };
            points.AddRange(edgeLayouts[edge].points);
            points.Add(GetTargetPointAbs(edge));
            return new YPointPath(points);
        }

        public void SetPoints(Edge edge, IEnumerable points)
        {
            var layout = edgeLayouts[edge];
            layout.ClearPoints();
            foreach (YPoint p in points) layout.AddPoint(p.X, p.Y);
        }

        public void SetPath(Edge edge, YPointPath path)
        {
            var points = path.ToArray();
            if (points.Length < 2) return;
            SetSourcePointAbs(edge, points[0]);
            SetTargetPointAbs(edge, points[points.Length - 1]);
            SetPoints(edge, points.Skip(1).Take(points.Length - 2).ToList());
        }

        public virtual Rectangle GetBoundingBox()
        {
            if (NodeCount == 0) return new Rectangle();
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (var l in nodeLayouts.Values)
            {
                minX = Math.Min(minX, l.X); minY = Math.Min(minY, l.Y);
                maxX = Math.Max(maxX, l.X + l.Width); maxY = Math.Max(maxY, l.Y + l.Height);
            }
            foreach (var e in EdgeList)
            {
                foreach (var p in GetPath(e))
                {
                    minX = Math.Min(minX, p.X); minY = Math.Min(minY, p.Y);
                    maxX = Math.Max(maxX, p.X); maxY = Math.Max(maxY, p.Y);
                }
            }
            return new Rectangle { X = minX, Y = minY, Width = maxX - minX, Height = maxY - minY };
        }

        public override void RemoveNode(Node node)
        {
            base.RemoveNode(node);
            nodeLayouts.Remove(node);
        }

        public override void RemoveEdge(Edge edge)
        {
            base.RemoveEdge(edge);
            edgeLayouts.Remove(edge);
        }
    }

    /// <summary>A layout graph copied from another layout graph or from a graph model; the layout is
    /// written back by <see cref="CommitLayoutToOriginalGraph"/>. The originals' data providers (mappers) are
    /// read through the copy.</summary>
    public class CopiedLayoutGraph : LayoutGraph
    {
        private readonly Dictionary<Node, object> originals = new Dictionary<Node, object>();
        private readonly Dictionary<Edge, object> originalEdges = new Dictionary<Edge, object>();
        private readonly LayoutGraph originalLayoutGraph;
        private readonly IGraph originalGraph;

        public CopiedLayoutGraph(LayoutGraph original)
        {
            originalLayoutGraph = original;
            var copies = new Dictionary<Node, Node>();
            foreach (var node in original.Nodes)
            {
                var copy = CreateNode();
                copies[node] = copy;
                originals[copy] = node;
                SetSize(copy, original.GetSize(node));
                SetLocation(copy, original.GetLocation(node));
            }
            foreach (var edge in original.Edges)
            {
                var copy = CreateEdge(copies[edge.Source], copies[edge.Target]);
                originalEdges[copy] = edge;
                SetSourcePointRel(copy, original.GetSourcePointRel(edge));
                SetTargetPointRel(copy, original.GetTargetPointRel(edge));
                SetPoints(copy, original.GetPoints(edge));
            }
            foreach (var key in original.DataProviderKeys)
                AddDataProvider(key, Translate(original.GetDataProvider(key)));
        }

        public CopiedLayoutGraph(IGraph original)
        {
            originalGraph = original;
            var copies = new Dictionary<INode, Node>();
            foreach (var node in original.Nodes)
            {
                var copy = CreateNode();
                copies[node] = copy;
                originals[copy] = node;
                SetSize(copy, node.Layout.Width, node.Layout.Height);
                SetLocation(copy, node.Layout.X, node.Layout.Y);
            }
            foreach (var edge in original.Edges)
            {
                var source = edge.SourcePort.Owner as INode;
                var target = edge.TargetPort.Owner as INode;
                if (source == null || target == null || !copies.ContainsKey(source) || !copies.ContainsKey(target)) continue;
                var copy = CreateEdge(copies[source], copies[target]);
                originalEdges[copy] = edge;
                var sp = edge.SourcePort.Location;
                var tp = edge.TargetPort.Location;
                SetSourcePointAbs(copy, new YPoint(sp.X, sp.Y));
                SetTargetPointAbs(copy, new YPoint(tp.X, tp.Y));
                SetPoints(copy, edge.Bends.Select(b => new YPoint(b.Location.X, b.Location.Y)).ToList());
            }
            foreach (var key in original.MapperRegistry.RegisteredTags)
            {
                var mapper = original.MapperRegistry.GetMapper(key);
                var indexer = mapper.GetType().GetProperty("Item");
                if (indexer != null)
                    AddDataProvider(key, new DataProviderAdapter(holder =>
                    {
                        var item = OriginalOf(holder);
                        return item != null && indexer.GetIndexParameters()[0].ParameterType.IsInstanceOfType(item)
                            ? indexer.GetValue(mapper, new[] { item }) : null;
                    }));
            }
        }

        private object OriginalOf(object holder)
        {
            object original = null;
            var node = holder as Node;
            if (node != null) originals.TryGetValue(node, out original);
            var edge = holder as Edge;
            if (edge != null) originalEdges.TryGetValue(edge, out original);
            return original;
        }

        private IDataProvider Translate(IDataProvider provider)
        {
            return provider == null ? null : new DataProviderAdapter(holder => provider.Get(OriginalOf(holder) ?? holder));
        }

        /// <summary>The original node or edge (model item or layout graph element) of a copied one.</summary>

        /// <summary>Writes node bounds, edge end points and bends to the original graph.</summary>
        public void CommitLayoutToOriginalGraph()
        {
            foreach (var node in NodeList)
            {
                var original = originals[node];
                if (originalLayoutGraph != null)
                {
                    originalLayoutGraph.SetSize((Node)original, GetSize(node));
                    originalLayoutGraph.SetLocation((Node)original, GetLocation(node));
                }
                else
                {
                    originalGraph.SetBounds((INode)original, new RectD(GetX(node), GetY(node), GetWidth(node), GetHeight(node)));
                }
            }
            foreach (var edge in EdgeList)
            {
                var original = originalEdges[edge];
                if (originalLayoutGraph != null)
                {
                    var e = (Edge)original;
                    originalLayoutGraph.SetSourcePointRel(e, GetSourcePointRel(edge));
                    originalLayoutGraph.SetTargetPointRel(e, GetTargetPointRel(edge));
                    originalLayoutGraph.SetPoints(e, GetPoints(edge));
                }
                else
                {
                    var e = (IEdge)original;
                    foreach (var bend in e.Bends.ToList()) originalGraph.Remove(bend);
                    int i = 0;
                    foreach (YPoint p in GetPoints(edge)) originalGraph.AddBend(e, i++, new PointD(p.X, p.Y));
                }
            }
        }
    }

    /// <summary>A layout stage: runs its core layouter.</summary>
    public abstract class AbstractLayoutStage : ILayoutStage
    {
        protected AbstractLayoutStage() { }

        protected AbstractLayoutStage(ILayouter coreLayouter)
        {
            CoreLayouter = coreLayouter;
        }

        public ILayouter CoreLayouter { get; set; }

        public abstract bool CanLayout(LayoutGraph graph);
        public abstract void DoLayout(LayoutGraph graph);

        protected bool CanLayoutCore(LayoutGraph graph)
        {
            return CoreLayouter == null || CoreLayouter.CanLayout(graph);
        }

        protected void DoLayoutCore(LayoutGraph graph)
        {
            if (CoreLayouter != null) CoreLayouter.DoLayout(graph);
        }
    }

    /// <summary>Helpers that move and measure parts of a layout graph.</summary>
    public static class LayoutTool
    {
        /// <summary>The box around the nodes and the edges' points of the cursors.</summary>
        public static Rectangle GetBoundingBox(LayoutGraph graph, INodeCursor nodes, IEdgeCursor edges)
        {
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            for (nodes.ToFirst(); nodes.Ok; nodes.Next())
            {
                var l = graph.GetLayout(nodes.Node);
                minX = Math.Min(minX, l.X); minY = Math.Min(minY, l.Y);
                maxX = Math.Max(maxX, l.X + l.Width); maxY = Math.Max(maxY, l.Y + l.Height);
            }
            for (edges.ToFirst(); edges.Ok; edges.Next())
            {
                foreach (var p in graph.GetPath(edges.Edge))
                {
                    minX = Math.Min(minX, p.X); minY = Math.Min(minY, p.Y);
                    maxX = Math.Max(maxX, p.X); maxY = Math.Max(maxY, p.Y);
                }
            }
            return minX > maxX ? new Rectangle() : new Rectangle { X = minX, Y = minY, Width = maxX - minX, Height = maxY - minY };
        }

        /// <summary>Moves the nodes of a node cursor (with their edges' bends), or the bends of an edge cursor, by dx, dy.</summary>
        public static void MoveSubgraph(LayoutGraph graph, ICursor cursor, double dx, double dy)
        {
            var nodes = new HashSet<Node>();
            var edges = new HashSet<Edge>();
            for (cursor.ToFirst(); cursor.Ok; cursor.Next())
            {
                if (cursor.Current is Node) nodes.Add((Node)cursor.Current);
                if (cursor.Current is Edge) edges.Add((Edge)cursor.Current);
            }
            foreach (var node in nodes)
            {
                var location = graph.GetLocation(node);
                graph.SetLocation(node, location.X + dx, location.Y + dy);
            }
            foreach (var edge in graph.Edges.Where(e => nodes.Contains(e.Source) && nodes.Contains(e.Target))) edges.Add(edge);
            foreach (var edge in edges)
            {
                var layout = graph.GetEdgeLayout(edge);
                for (int i = 0; i < layout.PointCount(); i++)
                {
                    var p = layout.GetPoint(i);
                    layout.SetPoint(i, p.X + dx, p.Y + dy);
                }
            }
        }
    }
}
