// Stand-in for the DevExpress.Xpf.Diagram item classes that 023 derives from or uses but does not
// hold (DiagramItem, the container bases, DiagramShape, DiagramConnector): WPF controls that carry
// the item properties for the core (IDiagramItem and its kinds). Plain: values are kept in fields,
// nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram.Native;

namespace DevExpress.Xpf.Diagram {
    public partial class DiagramItem : Control, IDiagramItem {
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(DiagramItem), new PropertyMetadata(0d));
        public static readonly DependencyProperty CanEditProperty = DependencyProperty.Register("CanEdit", typeof(bool?), typeof(DiagramItem), new PropertyMetadata(null));
        public static readonly DependencyProperty CanRotateProperty = DependencyProperty.Register("CanRotate", typeof(bool?), typeof(DiagramItem), new PropertyMetadata(null));
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(DiagramItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(DiagramItem), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register("StrokeDashArray", typeof(DoubleCollection), typeof(DiagramItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(DiagramItem), new PropertyMetadata(TextAlignment.Center));
        public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(DiagramItem), new PropertyMetadata(null));
        // The wide transparent outline that makes a thin item easy to hit.
        internal static readonly Pen selectionAreaPen = CreateSelectionAreaPen();
        static Pen CreateSelectionAreaPen() {
            var pen = new Pen(Brushes.Transparent, 7) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round };
            pen.Freeze();
            return pen;
        }
        DiagramItemController controller;
        readonly ObservableCollection<IDiagramItem> nestedItems = new ObservableCollection<IDiagramItem>();

        protected internal DiagramItemController Controller { get { return controller ?? (controller = CreateItemController()); } }
        protected virtual DiagramItemController CreateItemController() { return new DiagramItemController(this); }
        internal virtual Thickness ContentPadding { get { return Padding; } }
        internal virtual IEnumerable<string> GetHiddenProperties() { return Enumerable.Empty<string>(); }
        // The diagram control the item is shown in: the nearest one up the element tree.
        internal DiagramControl GetDiagram() {
            for(DependencyObject current = this; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null)) {
                var diagram = current as DiagramControl;
                if(diagram != null)
                    return diagram;
            }
            return null;
        }
        // The text the in-place editor edits: the value of the controller's text property.
        internal string GetTextPropertyValue() {
            var property = Controller.GetTextProperty();
            return property == null ? null : Convert.ToString(property.GetValue(this));
        }
        internal void NotifyLayoutChanged() { }
        internal void NotifyInteractionChanged() { }
        internal void NotifyInteractionAndSelectionCommandsChanged() { }

        public Point Position { get; set; }
        public double Angle { get { return (double)GetValue(AngleProperty); } set { SetValue(AngleProperty, value); } }
        public double Weight { get; set; }
        public Sides Anchors { get; set; }
        public bool IsSelected { get; internal set; }
        public bool AffectedByLayoutAlgorithms { get; set; } = true;
        public bool CanCopy { get; set; } = true;
        public bool CanDelete { get; set; } = true;
        public bool? CanAttachConnectorBeginPoint { get; set; }
        public bool? CanAttachConnectorEndPoint { get; set; }
        public bool? CanChangeParent { get; set; }
        public bool? CanCopyWithoutParent { get; set; }
        public bool? CanDeleteWithoutParent { get; set; }
        public bool? CanEdit { get { return (bool?)GetValue(CanEditProperty); } set { SetValue(CanEditProperty, value); } }
        public bool? CanMove { get; set; }
        public bool? CanResize { get; set; }
        public bool? CanRotate { get { return (bool?)GetValue(CanRotateProperty); } set { SetValue(CanRotateProperty, value); } }
        public bool? CanSelect { get; set; }
        public bool? CanSnapToOtherItems { get; set; }
        public bool? CanSnapToThisItem { get; set; }
        public PointCollection ConnectionPoints { get; set; }
        public ISelectionLayer SelectionLayer { get; set; }
        public Brush Stroke { get { return (Brush)GetValue(StrokeProperty); } set { SetValue(StrokeProperty, value); } }
        public double StrokeThickness { get { return (double)GetValue(StrokeThicknessProperty); } set { SetValue(StrokeThicknessProperty, value); } }
        public DoubleCollection StrokeDashArray { get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); } set { SetValue(StrokeDashArrayProperty, value); } }
        public TextAlignment TextAlignment { get { return (TextAlignment)GetValue(TextAlignmentProperty); } set { SetValue(TextAlignmentProperty, value); } }
        public TextDecorationCollection TextDecorations { get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); } set { SetValue(TextDecorationsProperty, value); } }
        public DiagramItemStyleId ThemeStyleId { get; set; }
        public object CustomStyleId { get; set; }
        public DiagramThemeColorId? ForegroundId { get; set; }
        public DiagramThemeColorId? BackgroundId { get; set; }
        public DiagramThemeColorId? StrokeId { get; set; }
        public string TemplateName { get; set; }

        DiagramItemController IDiagramItem.Controller { get { return Controller; } }
        Size IDiagramItem.ActualSize { get { return new Size(ActualWidth, ActualHeight); } }
        IList<IDiagramItem> IDiagramItem.NestedItems { get { return nestedItems; } }
        Size IDiagramItem.Size { get { return new Size(Width, Height); } set { Width = value.Width; Height = value.Height; } }
        Size IDiagramItem.MinSize { get { return new Size(MinWidth, MinHeight); } set { MinWidth = value.Width; MinHeight = value.Height; } }
        ThicknessInfo IDiagramItem.Padding { get { return Padding.ToCoreThickness(); } set { Padding = value.ToPlatformThickness(); } }
        ThicknessInfo IDiagramItem.ActualPadding { get; set; }
        DiagramPointCollection IDiagramItem.ConnectionPoints {
            get { return ConnectionPoints == null ? null : new DiagramPointCollection(ConnectionPoints); }
            set { ConnectionPoints = value == null ? null : new PointCollection(value); }
        }
        BrushInfo IDiagramItem.Stroke { get { return Stroke.ToCoreBrush(); } set { Stroke = value.ToPlatformBrush(); } }
        DiagramDoubleCollection IDiagramItem.StrokeDashArray {
            get { return StrokeDashArray == null ? null : new DiagramDoubleCollection(StrokeDashArray); }
            set { StrokeDashArray = value == null ? null : new DoubleCollection(value); }
        }
    }
    public abstract class BaseDiagramContainer : DiagramItem {
        // The nested items as WPF items.
        internal IList<DiagramItem> InternalItems { get { return ((IDiagramItem)this).NestedItems.ToPlatformItemsList(); } }
    }
    public class DiagramContainerBase : BaseDiagramContainer, IDiagramContainerBase {
        public bool IsSnapScope { get; set; }
        public AdjustBoundaryBehavior AdjustBoundsBehavior { get; set; } = AdjustBoundaryBehavior.AutoAdjust;
    }
    public class DiagramShape : DiagramItem, IDiagramShape {
        public ShapeDescription Shape { get; set; }
        public string Content { get; set; }
        public Brush ContentBackground { get; set; }
        public DiagramDoubleCollection Parameters { get; set; }
        public bool CanChangeParameter { get; set; } = true;
        public ShapeGeometry ShapeGeometry { get; private set; }
        public Rect EditorBounds { get; private set; }
        string IDiagramShapeBase.ContentBase { get { return Content; } }
        ShapeDescriptionBase IDiagramShapeBase.ShapeBase { get { return Shape; } }
        ShapeGeometry IDiagramShapeBase.ShapeGeometry { get { return ShapeGeometry; } set { ShapeGeometry = value; } }
        Rect IDiagramShapeBase.EditorBounds { get { return EditorBounds; } set { EditorBounds = value; } }
        BrushInfo IDiagramShape.ContentBackground { get { return ContentBackground.ToCoreBrush(); } set { ContentBackground = value.ToPlatformBrush(); } }
    }
    public class DiagramConnector : DiagramItem, IDiagramConnector {
        public static readonly Size DefaultArrowSize = new Size(7, 7);
        public ArrowDescription BeginArrow { get; set; }
        public ArrowDescription EndArrow { get; set; }
        public Size BeginArrowSize { get; set; } = DefaultArrowSize;
        public Size EndArrowSize { get; set; } = DefaultArrowSize;
        public int BeginItemPointIndex { get; set; } = -1;
        public int EndItemPointIndex { get; set; } = -1;
        public Point BeginPoint { get; set; }
        public Point EndPoint { get; set; }
        public PointCollection Points { get; set; }
        public bool CanDragBeginPoint { get; set; } = true;
        public bool CanDragEndPoint { get; set; } = true;
        public bool CanChangeRoute { get; set; } = true;
        public ConnectorPointRestrictions BeginPointRestrictions { get; set; }
        public ConnectorPointRestrictions EndPointRestrictions { get; set; }
        public ConnectorType Type { get; set; } = ConnectorType.RightAngle;
        public string Content { get; set; }
        public Brush ContentBackground { get; set; }
        public DiagramItem BeginItem { get; set; }
        public DiagramItem EndItem { get; set; }
        protected override DiagramItemController CreateItemController() { return new DiagramConnectorController(this); }
        DiagramPointCollection IDiagramConnector.Points {
            get { return Points == null ? null : new DiagramPointCollection(Points); }
            set { Points = value == null ? null : new PointCollection(value); }
        }
        BrushInfo IDiagramConnector.ContentBackground { get { return ContentBackground.ToCoreBrush(); } set { ContentBackground = value.ToPlatformBrush(); } }
        IDiagramItem IDiagramConnector.BeginItem { get { return BeginItem; } set { BeginItem = (DiagramItem)value; } }
        IDiagramItem IDiagramConnector.EndItem { get { return EndItem; } set { EndItem = (DiagramItem)value; } }
        void IDiagramConnector.InvalidateAppearance() { }
        void IDiagramConnector.UpdateRoute() { }
        Rect IDiagramConnector.GetContentBounds() { return Rect.Empty; }
    }
}
namespace DevExpress.Xpf.Diagram.Native {
    // Converts the core's values to WPF values and back.
    public static class PlatformConversions {
        public static ThicknessInfo ToCoreThickness(this Thickness value) { return new ThicknessInfo(value.Left, value.Top, value.Right, value.Bottom); }
        public static Thickness ToPlatformThickness(this ThicknessInfo value) { return new Thickness(value.Left, value.Top, value.Right, value.Bottom); }
        public static System.Drawing.Color ToCoreColor(this Color value) { return System.Drawing.Color.FromArgb(value.A, value.R, value.G, value.B); }
        public static Color ToPlatformColor(this System.Drawing.Color value) { return Color.FromArgb(value.A, value.R, value.G, value.B); }
        public static Color? ToPlatformColor(this System.Drawing.Color? value) { return value.HasValue ? value.Value.ToPlatformColor() : (Color?)null; }
        public static BrushInfo ToCoreBrush(this Brush value) {
            var solid = value as SolidColorBrush;
            return solid == null ? null : new SolidColorBrushInfo(solid.Color.ToCoreColor());
        }
        public static Brush ToPlatformBrush(this BrushInfo value) {
            var solid = value as SolidColorBrushInfo;
            return solid == null ? null : new SolidColorBrush(solid.Color.ToPlatformColor());
        }
        public static OrientationKind ToCoreOrientation(this Orientation value) { return value == Orientation.Horizontal ? OrientationKind.Horizontal : OrientationKind.Vertical; }
        public static Orientation ToPlatformOrientation(this OrientationKind value) { return value == OrientationKind.Horizontal ? Orientation.Horizontal : Orientation.Vertical; }
    }
}
