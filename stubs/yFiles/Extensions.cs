// Stand-in for yWorks yFiles for WPF extension methods (yWorks.Support, yWorks.Support.Extensions,
// yWorks.Support.Windows, yWorks.yFiles.UI.Model GraphExtensions/GroupedGraphExtensions): lookup,
// geometry conversions, render data caches and the graph's convenience overloads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace yWorks.Support.Extensions
{
    /// <summary>Typed lookup.</summary>
    public static class LookupExtensions
    {
        public static T Get<T>(this ILookup lookup) where T : class
        {
            return lookup == null ? null : lookup.Lookup(typeof(T)) as T;
        }

        public static T SafeGet<T>(this ILookup lookup) where T : class
        {
            return Get<T>(lookup);
        }
    }
}

namespace yWorks.Support.Extensions
{
    /// <summary>Conversions and corners of points and rectangles.</summary>
    public static class GeometryExtensions
    {
        public static Point ToPoint(this IPoint point) { return new Point(point.X, point.Y); }
        public static RectD ToRectD(this IRectangle rectangle) { return new RectD(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height); }
        public static Rect ToRect(this IRectangle rectangle) { return ToRectD(rectangle).ToRect(); }
        public static PointD GetCenter(this IRectangle rectangle) { return ToRectD(rectangle).Center; }
        public static PointD GetTopLeft(this IRectangle rectangle) { return ToRectD(rectangle).TopLeft; }
        public static PointD GetTopRight(this IRectangle rectangle) { return ToRectD(rectangle).TopRight; }
        public static PointD GetBottomLeft(this IRectangle rectangle) { return ToRectD(rectangle).BottomLeft; }
        public static PointD GetBottomRight(this IRectangle rectangle) { return ToRectD(rectangle).BottomRight; }
        public static SizeD GetSize(this IRectangle rectangle) { return new SizeD(rectangle.Width, rectangle.Height); }

        /// <summary>The axis-parallel bounds of an oriented rectangle.</summary>
        public static RectD GetBounds(this IOrientedRectangle rectangle)
        {
            var anchor = new PointD(rectangle.AnchorX, rectangle.AnchorY);
            var up = new PointD(rectangle.UpX, rectangle.UpY);
            var right = new PointD(-rectangle.UpY, rectangle.UpX);
            var corners = new[] { anchor, anchor + up * rectangle.Height, anchor + right * rectangle.Width, anchor + up * rectangle.Height + right * rectangle.Width };
            double minX = corners.Min(c => c.X), minY = corners.Min(c => c.Y);
            return new RectD(minX, minY, corners.Max(c => c.X) - minX, corners.Max(c => c.Y) - minY);
        }

        public static PointD GetCenter(this IOrientedRectangle rectangle) { return GetBounds(rectangle).Center; }
    }
}

namespace yWorks.Support.Windows
{
    /// <summary>Render data kept with a visual, and its place on the canvas.</summary>
    public static class UIElementExtensions
    {
        private static readonly DependencyProperty RenderDataCacheProperty =
            DependencyProperty.RegisterAttached("RenderDataCache", typeof(object), typeof(UIElementExtensions));

        public static T GetRenderDataCache<T>(this DependencyObject element)
        {
            var cache = element.GetValue(RenderDataCacheProperty);
            return cache is T ? (T)cache : default(T);
        }

        public static void SetRenderDataCache(this DependencyObject element, object cache)
        {
            element.SetValue(RenderDataCacheProperty, cache);
        }

        public static void SetCanvasArrangeRect(this UIElement element, Rect rect)
        {
            element.SetValue(yWorks.Canvas.CanvasControl.CanvasControlArrangeRectProperty, rect);
        }

        /// <summary>Strokes the shape with the pen's brush, thickness, dashes and caps.</summary>
        public static void SetPen(this System.Windows.Shapes.Shape shape, System.Windows.Media.Pen pen)
        {
            if (pen == null)
            {
                shape.Stroke = null;
                return;
            }
            shape.Stroke = pen.Brush;
            shape.StrokeThickness = pen.Thickness;
            shape.StrokeStartLineCap = pen.StartLineCap;
            shape.StrokeEndLineCap = pen.EndLineCap;
            shape.StrokeLineJoin = pen.LineJoin;
            if (pen.DashStyle != null)
            {
                shape.StrokeDashArray = pen.DashStyle.Dashes;
                shape.StrokeDashOffset = pen.DashStyle.Offset;
            }
        }
    }
}

namespace yWorks.yFiles.UI.Model
{
    /// <summary>Convenience overloads of <see cref="IGraph"/> that fill in the defaults.</summary>
    public static class GraphExtensions
    {
        public static INode CreateNode(this IGraph graph)
        {
            return graph.CreateNode(new RectD(PointD.Origin, graph.NodeDefaults.Size), graph.NodeDefaults.Style, null);
        }

        public static INode CreateNode(this IGraph graph, RectD layout)
        {
            return graph.CreateNode(layout, graph.NodeDefaults.Style, null);
        }

        public static INode CreateNode(this IGraph graph, RectD layout, INodeStyle style)
        {
            return graph.CreateNode(layout, style, null);
        }

        public static INode CreateNode(this IGraph graph, PointD center)
        {
            return graph.CreateNode(RectD.FromCenter(center, graph.NodeDefaults.Size), graph.NodeDefaults.Style, null);
        }

        public static INode CreateNode(this IGraph graph, PointD center, INodeStyle style, object tag)
        {
            return graph.CreateNode(RectD.FromCenter(center, graph.NodeDefaults.Size), style, tag);
        }

        public static IEdge CreateEdge(this IGraph graph, INode source, INode target)
        {
            return graph.CreateEdge(source, target, graph.EdgeDefaults.Style, null);
        }

        public static IEdge CreateEdge(this IGraph graph, INode source, INode target, IEdgeStyle style)
        {
            return graph.CreateEdge(source, target, style, null);
        }

        public static IEdge CreateEdge(this IGraph graph, IPort sourcePort, IPort targetPort)
        {
            return graph.CreateEdge(sourcePort, targetPort, graph.EdgeDefaults.Style, null);
        }

        public static IEdge CreateEdge(this IGraph graph, IPort sourcePort, IPort targetPort, IEdgeStyle style)
        {
            return graph.CreateEdge(sourcePort, targetPort, style, null);
        }

        public static IPort AddPort(this IGraph graph, IPortOwner owner, IPortLocationModelParameter locationParameter)
        {
            return graph.AddPort(owner, locationParameter, PortDefaults(graph, owner).Style, null);
        }

        public static IPort AddPort(this IGraph graph, IPortOwner owner, IPortLocationModelParameter locationParameter, IPortStyle style)
        {
            return graph.AddPort(owner, locationParameter, style, null);
        }

        private static IPortDefaults PortDefaults(IGraph graph, IPortOwner owner)
        {
            return owner is IEdge ? graph.EdgeDefaults.Ports : graph.NodeDefaults.Ports;
        }

        private static ILabelDefaults LabelDefaults(IGraph graph, ILabeledItem owner)
        {
            return owner is IEdge ? graph.EdgeDefaults.Labels : graph.NodeDefaults.Labels;
        }

        public static ILabel AddLabel(this IGraph graph, ILabeledItem item, string text)
        {
            var defaults = LabelDefaults(graph, item);
            return graph.AddLabel(item, defaults.LabelModelParameter, defaults.Style, text, SizeD.Zero, null);
        }

        public static ILabel AddLabel(this IGraph graph, ILabeledItem item, ILabelModelParameter newLabelModel, string labelContents)
        {
            return graph.AddLabel(item, newLabelModel, LabelDefaults(graph, item).Style, labelContents, SizeD.Zero, null);
        }

        public static ILabel AddLabel(this IGraph graph, ILabeledItem item, ILabelModelParameter labelModelParameter, ILabelStyle style, string text)
        {
            return graph.AddLabel(item, labelModelParameter, style, text, SizeD.Zero, null);
        }

        public static ILabel AddLabel(this IGraph graph, ILabeledItem item, ILabelModelParameter labelModelParameter, ILabelStyle style, string text, object tag)
        {
            return graph.AddLabel(item, labelModelParameter, style, text, SizeD.Zero, tag);
        }

        public static ILabel AddLabel(this IGraph graph, ILabeledItem item, ILabelModelParameter labelModelParameter, ILabelStyle style, string text, SizeD preferredSize)
        {
            return graph.AddLabel(item, labelModelParameter, style, text, preferredSize, null);
        }

        public static void SetCenter(this IGraph graph, INode node, PointD center)
        {
            graph.SetBounds(node, RectD.FromCenter(center, new SizeD(node.Layout.Width, node.Layout.Height)));
        }

        /// <summary>Moves the port to the location (a new parameter of its location model).</summary>
        public static void SetLocation(this IGraph graph, IPort port, PointD location)
        {
            var model = port.LocationModelParameter != null ? port.LocationModelParameter.Model : null;
            if (model != null) graph.SetLocationModelParameter(port, model.CreateParameter(port.Owner, location));
        }

        public static INode GetSourceNode(this IEdge edge) { return edge.SourcePort.Owner as INode; }
        public static INode GetTargetNode(this IEdge edge) { return edge.TargetPort.Owner as INode; }

        /// <summary>The folded view of the graph, if it is one (folding is not reproduced: none is).</summary>
        public static IFoldedGraph GetFoldedGraph(this IGraph graph) { return graph.Lookup(typeof(IFoldedGraph)) as IFoldedGraph; }

        public static IListEnumerable<IEdge> EdgesAt(this IGraph graph, IPortOwner owner) { return graph.EdgesAt(owner, AdjacencyTypes.All); }
        public static IListEnumerable<IEdge> EdgesAt(this IGraph graph, IPort port) { return graph.EdgesAt(port, AdjacencyTypes.All); }
        public static IListEnumerable<IEdge> InEdgesAt(this IGraph graph, IPortOwner owner) { return graph.EdgesAt(owner, AdjacencyTypes.Incoming); }
        public static IListEnumerable<IEdge> OutEdgesAt(this IGraph graph, IPortOwner owner) { return graph.EdgesAt(owner, AdjacencyTypes.Outgoing); }
        public static IListEnumerable<IEdge> InEdgesAt(this IGraph graph, IPort port) { return graph.EdgesAt(port, AdjacencyTypes.Incoming); }
        public static IListEnumerable<IEdge> OutEdgesAt(this IGraph graph, IPort port) { return graph.EdgesAt(port, AdjacencyTypes.Outgoing); }

        /// <summary>The first edge from source to target, or null.</summary>
        public static IEdge GetEdge(this IGraph graph, IPortOwner source, IPortOwner target)
        {
            foreach (IEdge edge in graph.EdgesAt(source, AdjacencyTypes.Outgoing))
            {
                if (edge.TargetPort.Owner == target)
                {
                    return edge;
                }
            }
            return null;
        }

        /// <summary>Removes every item of the graph.</summary>
        public static void Clear(this IGraph graph)
        {
            foreach (var edge in graph.Edges.ToList()) graph.Remove(edge);
            foreach (var node in graph.Nodes.ToList()) graph.Remove(node);
        }
    }

    /// <summary>The grouping of a graph found through a lookup.</summary>
    public static class GroupedGraphExtensions
    {
        public static IGroupedGraph GetGroupedGraph(this yWorks.Support.ILookup lookup)
        {
            return lookup == null ? null : lookup.Lookup(typeof(IGroupedGraph)) as IGroupedGraph;
        }

        public static IGraph GetGraph(this IInputModeContext context)
        {
            return context == null ? null : context.Lookup(typeof(IGraph)) as IGraph;
        }

        /// <summary>A group node at the top level, with the default bounds and group style.</summary>
        public static INode CreateGroupNode(this IGroupedGraph groupedGraph)
        {
            return groupedGraph.CreateGroupNode(null, new yWorks.Canvas.Geometry.Structs.RectD(0, 0, 30, 30), null, null);
        }
    }
}
