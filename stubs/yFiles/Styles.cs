// Stand-in for yWorks yFiles for WPF styles (yWorks.yFiles.UI.Drawing): node, edge, label and port
// styles, arrows and their renderers. The styles keep their settings; the simple abstract styles hand
// on to the callers' own CreateVisual/UpdateVisual; the library's own styles draw nothing.
using System;
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Model;

namespace yWorks.yFiles.UI.Drawing
{
    /// <summary>Gives the visual creator, bounds and hit test of an item drawn with a style.</summary>
    public interface IStyleRenderer<TItem, TStyle>
    {
        IVisualCreator GetVisualCreator(TItem item, TStyle style);
        IBoundsProvider GetBoundsProvider(TItem item, TStyle style);
        IHitTestable GetHitTestable(TItem item, TStyle style);
    }

    public interface INodeStyleRenderer : IStyleRenderer<INode, INodeStyle> { }
    public interface IEdgeStyleRenderer : IStyleRenderer<IEdge, IEdgeStyle> { }
    public interface ILabelStyleRenderer : IStyleRenderer<ILabel, ILabelStyle>
    {
        SizeD GetPreferredSize(ILabel label, ILabelStyle style);
    }
    public interface IPortStyleRenderer : IStyleRenderer<IPort, IPortStyle> { }

    public interface INodeStyle : ICloneable { INodeStyleRenderer Renderer { get; } }
    public interface IEdgeStyle : ICloneable { IEdgeStyleRenderer Renderer { get; } }
    public interface ILabelStyle : ICloneable { ILabelStyleRenderer Renderer { get; } }
    public interface IPortStyle : ICloneable { IPortStyleRenderer Renderer { get; } }

    /// <summary>A renderer that draws nothing and gives the item's own bounds.</summary>
    public class VoidStyleRenderer : INodeStyleRenderer, IEdgeStyleRenderer, ILabelStyleRenderer, IPortStyleRenderer
    {
        public static readonly VoidStyleRenderer Instance = new VoidStyleRenderer();

        public IVisualCreator GetVisualCreator(INode item, INodeStyle style) { return VoidVisualCreator.Instance; }
        public IBoundsProvider GetBoundsProvider(INode item, INodeStyle style) { return new Bounds(c => new RectD(item.Layout)); }
        public IHitTestable GetHitTestable(INode item, INodeStyle style) { return new Hit((p, c) => new RectD(item.Layout).Contains(p, c.HitTestRadius)); }
        public IVisualCreator GetVisualCreator(IEdge item, IEdgeStyle style) { return VoidVisualCreator.Instance; }
        public IBoundsProvider GetBoundsProvider(IEdge item, IEdgeStyle style) { return new Bounds(c => RectD.Empty); }
        public IHitTestable GetHitTestable(IEdge item, IEdgeStyle style) { return new Hit((p, c) => false); }
        public IVisualCreator GetVisualCreator(ILabel item, ILabelStyle style) { return VoidVisualCreator.Instance; }
        public IBoundsProvider GetBoundsProvider(ILabel item, ILabelStyle style) { return new Bounds(c => RectD.Empty); }
        public IHitTestable GetHitTestable(ILabel item, ILabelStyle style) { return new Hit((p, c) => false); }
        public SizeD GetPreferredSize(ILabel label, ILabelStyle style) { return label.PreferredSize; }
        public IVisualCreator GetVisualCreator(IPort item, IPortStyle style) { return VoidVisualCreator.Instance; }
        public IBoundsProvider GetBoundsProvider(IPort item, IPortStyle style) { return new Bounds(c => RectD.Empty); }
        public IHitTestable GetHitTestable(IPort item, IPortStyle style) { return new Hit((p, c) => false); }

        internal sealed class Bounds : IBoundsProvider
        {
            private readonly Func<ICanvasContext, RectD> bounds;
            public Bounds(Func<ICanvasContext, RectD> bounds) { this.bounds = bounds; }
            public RectD GetBounds(ICanvasContext context) { return bounds(context); }
        }

        internal sealed class Hit : IHitTestable
        {
            private readonly Func<PointD, ICanvasContext, bool> hit;
            public Hit(Func<PointD, ICanvasContext, bool> hit) { this.hit = hit; }
            public bool IsHit(PointD location, ICanvasContext context) { return hit(location, context); }
        }

        internal sealed class Creator : IVisualCreator
        {
            private readonly Func<IRenderContext, Visual> create;
            private readonly Func<IRenderContext, Visual, Visual> update;
            public Creator(Func<IRenderContext, Visual> create, Func<IRenderContext, Visual, Visual> update) { this.create = create; this.update = update; }
            public Visual CreateVisual(IRenderContext context) { return create(context); }
            public Visual UpdateVisual(IRenderContext context, Visual oldVisual) { return update(context, oldVisual); }
        }
    }

    /// <summary>Base of the library's own node styles: settings only, nothing drawn.</summary>
    public abstract class PlainNodeStyle : INodeStyle
    {
        public INodeStyleRenderer Renderer { get { return VoidStyleRenderer.Instance; } }
        public virtual object Clone() { return MemberwiseClone(); }
    }

    /// <summary>Base of the library's own edge styles: settings only, nothing drawn.</summary>
    public abstract class PlainEdgeStyle : IEdgeStyle
    {
        public IEdgeStyleRenderer Renderer { get { return VoidStyleRenderer.Instance; } }
        public virtual object Clone() { return MemberwiseClone(); }
    }

    /// <summary>Base of the library's own label styles: settings only, nothing drawn.</summary>
    public abstract class PlainLabelStyle : ILabelStyle
    {
        public ILabelStyleRenderer Renderer { get { return VoidStyleRenderer.Instance; } }
        public virtual object Clone() { return MemberwiseClone(); }
    }

    /// <summary>Base of the library's own port styles: settings only, nothing drawn.</summary>
    public abstract class PlainPortStyle : IPortStyle
    {
        public IPortStyleRenderer Renderer { get { return VoidStyleRenderer.Instance; } }
        public virtual object Clone() { return MemberwiseClone(); }
    }

    /// <summary>A node style whose drawing the subclass writes.</summary>
    public abstract class SimpleAbstractNodeStyle<TVisual> : INodeStyle, INodeStyleRenderer where TVisual : Visual
    {
        public INodeStyleRenderer Renderer { get { return this; } }
        public virtual object Clone() { return MemberwiseClone(); }

        protected abstract TVisual CreateVisual(INode node, IRenderContext renderContext);
        protected virtual TVisual UpdateVisual(INode node, IRenderContext renderContext, TVisual oldVisual) { return CreateVisual(node, renderContext); }
        protected virtual RectD GetBounds(INode node, ICanvasContext canvasContext) { return new RectD(node.Layout); }
        protected virtual bool IsVisible(INode node, RectD clip, ICanvasContext canvasContext) { return clip.IntersectsWith(GetBounds(node, canvasContext)); }
        protected virtual bool IsHit(INode node, PointD location, ICanvasContext canvasContext) { return new RectD(node.Layout).Contains(location, canvasContext.HitTestRadius); }
        protected virtual GeneralPath GetOutline(INode node) { var path = new GeneralPath(); path.AppendRectangle(new RectD(node.Layout), false); return path; }
        protected virtual object Lookup(INode node, Type type) { return type.IsInstanceOfType(this) ? this : null; }

        IVisualCreator IStyleRenderer<INode, INodeStyle>.GetVisualCreator(INode item, INodeStyle style)
        {
            return new VoidStyleRenderer.Creator(c => CreateVisual(item, c), (c, old) => UpdateVisual(item, c, old as TVisual));
        }

        IBoundsProvider IStyleRenderer<INode, INodeStyle>.GetBoundsProvider(INode item, INodeStyle style) { return new VoidStyleRenderer.Bounds(c => GetBounds(item, c)); }
        IHitTestable IStyleRenderer<INode, INodeStyle>.GetHitTestable(INode item, INodeStyle style) { return new VoidStyleRenderer.Hit((p, c) => IsHit(item, p, c)); }
    }

    /// <summary>An edge style whose drawing the subclass writes.</summary>
    public abstract class SimpleAbstractEdgeStyle<TVisual> : IEdgeStyle, IEdgeStyleRenderer where TVisual : Visual
    {
        public IEdgeStyleRenderer Renderer { get { return this; } }
        public virtual object Clone() { return MemberwiseClone(); }

        protected abstract TVisual CreateVisual(IEdge edge, IRenderContext renderContext);
        protected virtual TVisual UpdateVisual(IEdge edge, IRenderContext renderContext, TVisual oldVisual) { return CreateVisual(edge, renderContext); }
        protected abstract GeneralPath GetPath(IEdge edge);
        protected virtual RectD GetBounds(IEdge edge, ICanvasContext canvasContext) { var path = GetPath(edge); return path != null ? path.GetBounds() : RectD.Empty; }
        protected virtual bool IsVisible(IEdge edge, RectD clip, ICanvasContext canvasContext) { return clip.IntersectsWith(GetBounds(edge, canvasContext)); }
        protected virtual bool IsHit(IEdge edge, PointD location, ICanvasContext canvasContext) { var path = GetPath(edge); return path != null && path.PathContains(location, canvasContext.HitTestRadius); }
        protected virtual object Lookup(IEdge edge, Type type) { return type.IsInstanceOfType(this) ? this : null; }

        /// <summary>Crops the path at the nodes' outlines for the arrows (the outlines are not known here: the path stays).</summary>
        protected virtual void CropPath(IEdge edge, IArrow sourceArrow, IArrow targetArrow, ref GeneralPath path) { }

        /// <summary>Adds the arrow visuals (no arrows are drawn here).</summary>
        protected virtual void AddArrows(IRenderContext context, CanvasContainer group, IEdge edge, GeneralPath edgePath, IArrow sourceArrow, IArrow targetArrow) { }

        IVisualCreator IStyleRenderer<IEdge, IEdgeStyle>.GetVisualCreator(IEdge item, IEdgeStyle style)
        {
            return new VoidStyleRenderer.Creator(c => CreateVisual(item, c), (c, old) => UpdateVisual(item, c, old as TVisual));
        }

        IBoundsProvider IStyleRenderer<IEdge, IEdgeStyle>.GetBoundsProvider(IEdge item, IEdgeStyle style) { return new VoidStyleRenderer.Bounds(c => GetBounds(item, c)); }
        IHitTestable IStyleRenderer<IEdge, IEdgeStyle>.GetHitTestable(IEdge item, IEdgeStyle style) { return new VoidStyleRenderer.Hit((p, c) => IsHit(item, p, c)); }
    }

    /// <summary>A label style whose drawing the subclass writes.</summary>
    public abstract class SimpleAbstractLabelStyle<TVisual> : ILabelStyle, ILabelStyleRenderer where TVisual : Visual
    {
        public ILabelStyleRenderer Renderer { get { return this; } }
        public virtual object Clone() { return MemberwiseClone(); }

        protected abstract TVisual CreateVisual(ILabel label, IRenderContext renderContext);
        protected virtual TVisual UpdateVisual(ILabel label, IRenderContext renderContext, TVisual oldVisual) { return CreateVisual(label, renderContext); }
        protected abstract SizeD GetPreferredSize(ILabel label);
        protected virtual RectD GetBounds(ILabel label, ICanvasContext canvasContext) { return label.Layout.GetBounds(); }
        protected virtual bool IsVisible(ILabel label, RectD clip, ICanvasContext canvasContext) { return clip.IntersectsWith(GetBounds(label, canvasContext)); }
        protected virtual bool IsHit(ILabel label, PointD location, ICanvasContext canvasContext) { return GetBounds(label, canvasContext).Contains(location, canvasContext.HitTestRadius); }
        protected virtual object Lookup(ILabel label, Type type) { return type.IsInstanceOfType(this) ? this : null; }

        /// <summary>Places the visual at the upper left corner of the label's layout (no rotation or flipping is drawn).</summary>
        protected static void ArrangeByLayout(System.Windows.UIElement visual, IOrientedRectangle layout, bool autoFlip = false)
        {
            if (visual == null || layout == null) return;
            System.Windows.Controls.Canvas.SetLeft(visual, layout.AnchorX);
            System.Windows.Controls.Canvas.SetTop(visual, layout.AnchorY - layout.Height);
        }

        SizeD ILabelStyleRenderer.GetPreferredSize(ILabel label, ILabelStyle style) { return GetPreferredSize(label); }

        IVisualCreator IStyleRenderer<ILabel, ILabelStyle>.GetVisualCreator(ILabel item, ILabelStyle style)
        {
            return new VoidStyleRenderer.Creator(c => CreateVisual(item, c), (c, old) => UpdateVisual(item, c, old as TVisual));
        }

        IBoundsProvider IStyleRenderer<ILabel, ILabelStyle>.GetBoundsProvider(ILabel item, ILabelStyle style) { return new VoidStyleRenderer.Bounds(c => GetBounds(item, c)); }
        IHitTestable IStyleRenderer<ILabel, ILabelStyle>.GetHitTestable(ILabel item, ILabelStyle style) { return new VoidStyleRenderer.Hit((p, c) => IsHit(item, p, c)); }
    }

    /// <summary>A port style whose drawing the subclass writes.</summary>
    public abstract class SimpleAbstractPortStyle<TVisual> : IPortStyle, IPortStyleRenderer where TVisual : Visual
    {
        public IPortStyleRenderer Renderer { get { return this; } }
        public virtual object Clone() { return MemberwiseClone(); }

        protected abstract TVisual CreateVisual(IPort port, IRenderContext renderContext);
        protected virtual TVisual UpdateVisual(IPort port, IRenderContext renderContext, TVisual oldVisual) { return CreateVisual(port, renderContext); }
        protected virtual RectD GetBounds(IPort port, ICanvasContext canvasContext) { var p = port.Location; return new RectD(p.X - 3, p.Y - 3, 6, 6); }
        protected virtual bool IsVisible(IPort port, RectD clip, ICanvasContext canvasContext) { return clip.IntersectsWith(GetBounds(port, canvasContext)); }
        protected virtual bool IsHit(IPort port, PointD location, ICanvasContext canvasContext) { return GetBounds(port, canvasContext).Contains(location, canvasContext.HitTestRadius); }
        protected virtual object Lookup(IPort port, Type type) { return type.IsInstanceOfType(this) ? this : null; }

        IVisualCreator IStyleRenderer<IPort, IPortStyle>.GetVisualCreator(IPort item, IPortStyle style)
        {
            return new VoidStyleRenderer.Creator(c => CreateVisual(item, c), (c, old) => UpdateVisual(item, c, old as TVisual));
        }

        IBoundsProvider IStyleRenderer<IPort, IPortStyle>.GetBoundsProvider(IPort item, IPortStyle style) { return new VoidStyleRenderer.Bounds(c => GetBounds(item, c)); }
        IHitTestable IStyleRenderer<IPort, IPortStyle>.GetHitTestable(IPort item, IPortStyle style) { return new VoidStyleRenderer.Hit((p, c) => IsHit(item, p, c)); }
    }

    /// <summary>Shapes of <see cref="ShapeNodeStyle"/>.</summary>
    public enum ShapeNodeShape
    {
        Rectangle,
        RoundRectangle,
        Ellipse,
        Triangle,
        Diamond,
    }

    /// <summary>A node drawn as a shape (settings only).</summary>
    public class ShapeNodeStyle : PlainNodeStyle
    {
        public ShapeNodeStyle() { }

        public ShapeNodeStyle(ShapeNodeShape shape, Pen pen, Brush brush)
        {
            Shape = shape;
            Pen = pen;
            Brush = brush;
        }

        public ShapeNodeShape Shape { get; set; }
        public Pen Pen { get; set; }
        public Brush Brush { get; set; }
    }

    /// <summary>A node drawn as an image (settings only).</summary>
    public class ImageNodeStyle : PlainNodeStyle
    {
        public ImageNodeStyle() { }
        public ImageNodeStyle(ImageSource image) { Image = image; }
        public ImageNodeStyle(ImageSource image, ImageNodeStyleRenderer renderer) { Image = image; StyleRenderer = renderer; }
        public ImageSource Image { get; set; }
        public ImageNodeStyleRenderer StyleRenderer { get; private set; }
    }

    /// <summary>The renderer of an image node style: the image itself is not drawn here.</summary>
    public class ImageNodeStyleRenderer : IVisualCreator
    {
        public INode Item { get; set; }
        public ImageNodeStyle Style { get; set; }

        public virtual Visual CreateVisual(IRenderContext ctx) { return new DrawingVisual(); }
        public virtual Visual UpdateVisual(IRenderContext ctx, Visual oldVisual) { return oldVisual; }
    }

    /// <summary>A group node panel (settings only).</summary>
    public class PanelNodeStyle : PlainNodeStyle
    {
        public PanelNodeStyle() { }
        public PanelNodeStyle(Color color) { Color = color; }
        public Color Color { get; set; }
        public InsetsD Insets { get; set; }
        public Color LabelInsetsColor { get; set; }
    }

    /// <summary>A shiny plate node (settings only).</summary>
    public class ShinyPlateNodeStyle : PlainNodeStyle
    {
        public ShinyPlateNodeStyle() { }
        public ShinyPlateNodeStyle(Brush brush) { Brush = brush; }
        public Brush Brush { get; set; }
    }

    /// <summary>A node drawn by a WPF control template named by its resource key (settings only).</summary>
    public class NodeControlNodeStyle : PlainNodeStyle
    {
        public NodeControlNodeStyle() { }
        public NodeControlNodeStyle(object styleResourceKey) { StyleResourceKey = styleResourceKey; }
        public object StyleResourceKey { get; set; }
    }

    /// <summary>A label drawn by a WPF control template named by its resource key (settings only).</summary>
    public class LabelControlLabelStyle : PlainLabelStyle
    {
        public LabelControlLabelStyle() { }
        public LabelControlLabelStyle(object styleResourceKey) { StyleResourceKey = styleResourceKey; }
        public object StyleResourceKey { get; set; }
    }

    /// <summary>The font settings of a text.</summary>
    public class TypefaceFormat
    {
        public TypefaceFormat()
        {
            Typeface = new Typeface("Arial");
            Size = 12;
        }

        public Typeface Typeface { get; set; }
        public double Size { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public TextWrapping TextWrapping { get; set; }
    }

    /// <summary>A label drawn as text (settings only).</summary>
    public class SimpleLabelStyle : PlainLabelStyle
    {
        public SimpleLabelStyle()
        {
            TypefaceFormat = new TypefaceFormat();
            TextBrush = Brushes.Black;
        }

        public SimpleLabelStyle(Typeface typeface, double textSize, Brush textBrush) : this()
        {
            Typeface = typeface;
            TextSize = textSize;
            TextBrush = textBrush;
        }

        public TypefaceFormat TypefaceFormat { get; set; }
        public Typeface Typeface { get { return TypefaceFormat.Typeface; } set { TypefaceFormat.Typeface = value; } }
        public double TextSize { get { return TypefaceFormat.Size; } set { TypefaceFormat.Size = value; } }
        public Brush TextBrush { get; set; }
        public Brush BackgroundBrush { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public TextWrapping TextWrapping { get; set; }
    }

    /// <summary>A label drawn as a node style with a label style inside (settings only).</summary>
    public class NodeStyleLabelStyleAdapter : PlainLabelStyle
    {
        public NodeStyleLabelStyleAdapter() { }

        public NodeStyleLabelStyleAdapter(INodeStyle nodeStyle, ILabelStyle labelStyle)
        {
            NodeStyle = nodeStyle;
            LabelStyle = labelStyle;
        }

        public INodeStyle NodeStyle { get; set; }
        public ILabelStyle LabelStyle { get; set; }
        public InsetsD LabelStyleInsets { get; set; }
    }

    /// <summary>An edge drawn as a polyline (settings only).</summary>
    public class PolylineEdgeStyle : PlainEdgeStyle
    {
        public PolylineEdgeStyle()
        {
            Pen = new Pen(Brushes.Black, 1);
            SourceArrow = Arrow.None;
            TargetArrow = Arrow.None;
        }

        public PolylineEdgeStyle(Pen pen) : this()
        {
            Pen = pen;
        }

        public Pen Pen { get; set; }
        public IArrow SourceArrow { get; set; }
        public IArrow TargetArrow { get; set; }
        public double Smoothing { get; set; }
    }

    /// <summary>The arrow at an edge end.</summary>
    public interface IArrow
    {
        double Length { get; }
        double CropLength { get; }
    }

    /// <summary>Arrow shapes.</summary>
    public enum ArrowType
    {
        None,
        Default,
        Simple,
        Short,
        Diamond,
        Circle,
        Cross,
        Triangle,
        Standard,
        EllipseGeo,
    }

    /// <summary>An arrow (settings only).</summary>
    public class Arrow : IArrow
    {
        public static readonly IArrow None = new Arrow { Type = ArrowType.None };
        public static readonly IArrow Default = new Arrow { Type = ArrowType.Default };

        public Arrow()
        {
            Scale = 1;
        }

        public ArrowType Type { get; set; }
        public double Scale { get; set; }
        public Pen Pen { get; set; }
        public Brush Brush { get; set; }
        public double CropLength { get; set; }
        public double Length { get { return Type == ArrowType.None ? 0 : 10 * Scale; } }
    }

    /// <summary>Where an edge meets the outline of its node.</summary>
    public interface IEdgeIntersectionCalculator
    {
        void CropEdgePath(IEdge edge, bool atSource, IArrow arrow, ref GeneralPath path);
    }

    /// <summary>Crops nothing (the outline is not known here).</summary>
    public class DefaultEdgeIntersectionCalculator : IEdgeIntersectionCalculator
    {
        public virtual void CropEdgePath(IEdge edge, bool atSource, IArrow arrow, ref GeneralPath path) { }

        /// <summary>Crops a path at its source or target end for the arrow (the outline is not known here: the path stays).</summary>
        public virtual void CropEdgePath(ref GeneralPath path, bool atSource, IArrow arrow) { }
    }
}

namespace yWorks.yFiles.UI.Drawing
{
    using yWorks.Canvas.Input;
    using yWorks.Canvas.Model;

    /// <summary>Arrows of the default kinds.</summary>
    public class DefaultArrow : Arrow
    {
        public static new readonly IArrow None = new DefaultArrow { Type = ArrowType.None };
        public static new readonly IArrow Default = new DefaultArrow { Type = ArrowType.Default };
        public static readonly IArrow Short = new DefaultArrow { Type = ArrowType.Short };
        public static readonly IArrow Simple = new DefaultArrow { Type = ArrowType.Simple };
        public static readonly IArrow Circle = new DefaultArrow { Type = ArrowType.Circle };
        public static readonly IArrow Diamond = new DefaultArrow { Type = ArrowType.Diamond };

        public static IArrow Create(ArrowType type, Pen pen, Brush brush, double scale)
        {
            return new DefaultArrow { Type = type, Pen = pen, Brush = brush, Scale = scale };
        }
    }

    /// <summary>Draws the selection of an edge (not drawn here); the pen is the subclass's choice.</summary>
    public class EdgeSelectionRenderer : ISelectionInstaller, IHighlightInstaller
    {
        public virtual void Install(IInstallerContext context, object item) { }

        protected virtual Pen GetPen(IInstallerContext context, IEdge edge)
        {
            return new Pen(Brushes.Black, 1);
        }
    }

    /// <summary>Draws the highlight of an edge (not drawn here).</summary>
    public class EdgeHighlightRenderer : EdgeSelectionRenderer
    {
    }

    /// <summary>A panel showing one item, the source of drag and drop (nothing is shown here).</summary>
    public abstract class StylePanel<T> : System.Windows.Controls.UserControl where T : class
    {
        protected StylePanel()
        {
            PanelGraphControl = new GraphControl();
        }

        public GraphControl PanelGraphControl { get; private set; }

        private T item;

        public T Item
        {
            get { return item; }
            set { item = value; ApplyItem(value); }
        }

        protected abstract void ApplyItem(T item);
        protected abstract T PrepareForDrag(T item);
    }
}
