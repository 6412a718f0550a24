/*
 * Draws small preview glyphs across the control's render size: a line with a jump, a line ending
 * in an arrow, or a plain or dashed line. ShapeGeometryPresenter.OnRender asks the subclass for a
 * ShapeGeometry fitted to RenderSize, then draws it twice, first with a wide transparent pen and
 * then with the Stroke brush and a pen built from StrokeThickness and the protected dashArray.
 * Changing any registered property calls OnParameterChanged, which invalidates the visual so the
 * geometry is rebuilt on the next render. When a subclass returns null geometry, nothing is drawn.
 */
using System.Collections.Generic;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using LineSegment = DevExpress.Diagram.Core.LineSegment;

namespace DevExpress.Xpf.Diagram.Native {
    public abstract class ShapeGeometryPresenter : Control {
        /// <summary>
        /// Shared by all instances: a transparent pen 7 units wide with round caps, drawn under the
        /// visible stroke so that a band around a thin line is also painted.
        /// </summary>
        static readonly Pen selectionAreaPen = DiagramThemeHelper.GetPen(selectionAreaPen, Brushes.Transparent, 7, null, PenLineCap.Round);
        public static readonly DependencyProperty StrokeProperty =
            DependencyPropertyRegistrator<ShapeGeometryPresenter>.New()
            .Register(x => x.Stroke, out StrokeProperty, (Brush)Brushes.Black, (d, e) => d.OnParameterChanged());
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyPropertyRegistrator<ShapeGeometryPresenter>.New()
            .Register(x => x.StrokeThickness, out StrokeThicknessProperty, 1d, (d, e) => d.OnParameterChanged());
        /// <summary>
        /// Cached pen, handed back to GetPen on each render together with the current Stroke,
        /// StrokeThickness and dashArray.
        /// </summary>
        Pen pen;
        /// <summary>
        /// Null unless a subclass sets it; in this code only DashTypePresenter does.
        /// </summary>
        protected DiagramDoubleCollection dashArray;
        public Brush Stroke {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }
        public double StrokeThickness {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
        /// <summary>
        /// The transparent band is drawn before the visible stroke so the stroke stays on top;
        /// base.OnRender also runs only when a geometry exists.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext) {
            var geometry = CreateGeometry(RenderSize);
            if (geometry != null) {
                pen = DiagramThemeHelper.GetPen(pen, Stroke, StrokeThickness, dashArray, PenLineCap.Round);
                DiagramShapeFactory.Draw(geometry, drawingContext, Brushes.Transparent, selectionAreaPen);
                DiagramShapeFactory.Draw(geometry, drawingContext, Stroke, pen);
                base.OnRender(drawingContext);
            }
        }
        protected virtual void OnParameterChanged() {
            InvalidateVisual();
        }
        protected abstract ShapeGeometry CreateGeometry(Size size);
    }
    public class LineJumpPresenter : ShapeGeometryPresenter {
        public static readonly DependencyProperty LineJumpStyleProperty =
            DependencyPropertyRegistrator<LineJumpPresenter>.New()
            .Register(x => x.LineJumpStyle, out LineJumpStyleProperty, LineJumpDescriptions.Bow, (d, e) => d.OnParameterChanged());
        public object LineJumpStyle {
            get { return GetValue(LineJumpStyleProperty); }
            set { SetValue(LineJumpStyleProperty, value); }
        }
        /// <summary>
        /// The jump is 10 wide and 5 high, so the control must be wider than 13 (10 * 1.3) and
        /// taller than 3. For example, at 40x10 the line runs from (0,5) to (40,5) with a single
        /// jump centred at (20,5).
        /// </summary>
        protected override ShapeGeometry CreateGeometry(Size size) {
            const double lineJumpWidth = 10;
            const double lineJumpHeight = 5;
            var lineJumpDescription = LineJumpStyle as LineJumpDescription;
            if (size.Width > lineJumpWidth * 1.3 && size.Height > 3 && lineJumpDescription != null) {
                var linePoint = new Point(0, size.Height / 2);
                // A connector segment spanning the full width is paired with its single junction
                // point, the centre, so GetConnectorShapeWithLineJumps places exactly one jump.
                var junctionPoints = new Dictionary<ConnectorSegment, IEnumerable<Point>>() { { new ConnectorSegment(new DiagramConnector(), linePoint, linePoint.OffsetX(size.Width), 0), new Point[] { new Point(size.Width / 2, size.Height / 2) } } };
                return PathElement.Create(linePoint, new ShapeSegmentCollection(new ShapeSegment[] { LineSegment.Create(size.Width, size.Height / 2) }))
                       .GetConnectorShapeWithLineJumps(junctionPoints, new Size(lineJumpWidth, lineJumpHeight), lineJumpDescription);
            }
            return null;
        }
    }
    public class ConnectorArrowPresenter : ShapeGeometryPresenter {
        public static readonly DependencyProperty ArrowStyleProperty =
            DependencyPropertyRegistrator<ConnectorArrowPresenter>.New()
            .Register(x => x.ArrowStyle, out ArrowStyleProperty, null, (d, e) => d.OnParameterChanged());
        public object ArrowStyle {
            get { return GetValue(ArrowStyleProperty); }
            set { SetValue(ArrowStyleProperty, value); }
        }
        public bool IsRotatedArrow { get; set; }
        /// <summary>
        /// The arrow is 10x10 and its tip sits at the right end of the centre line. It uses the
        /// same minimum size check as the line jump.
        /// </summary>
        protected override ShapeGeometry CreateGeometry(Size size) {
            const double arrowWidth = 10;
            const double arrowHeight = 10;
            var arrowDescription = ArrowStyle as ArrowDescription;
            if (size.Width > arrowWidth * 1.3 && size.Height > 3 && arrowDescription != null) {
                // The line stops at the connection point that the arrow description reports for
                // that tip, not at the tip itself.
                var lineElement = PathElement.Create(new Point(0, size.Height / 2), null).WithSegments(new LineSegment(arrowDescription.GetConnectionPoint(new Size(arrowWidth, arrowHeight), new Point(size.Width, size.Height / 2), 0)));                
                var arrowElements = arrowDescription.GetShapePoints(new Size(arrowWidth, arrowHeight), new Point(size.Width, size.Height / 2), 0);
                var geometry = new ShapeGeometry(DevExpress.Diagram.Core.GroupElement.Create(new ShapeElement[] { lineElement, arrowElements.Root }));
                // This matrix maps (x, y) to (W - x, H - y), a 180 degree turn about the centre.
                // At 40x10, the tip (40,5) moves to (0,5), so the arrow points left.
                var matrix = (IsRotatedArrow) ?
                    new Matrix(-1, 0, 0, -1, size.Width, size.Height) : Matrix.Identity;
                return geometry.Transform(matrix);
            }
            return null;
        }
    }
    public class DashTypePresenter : ShapeGeometryPresenter {
        public static readonly DependencyProperty DashTypeProperty =
            DependencyPropertyRegistrator<DashTypePresenter>.New()
            .Register(x => x.DashType, out DashTypeProperty, null, (d, e) => d.OnParameterChanged());
        public object DashType {
            get { return GetValue(DashTypeProperty); }
            set { SetValue(DashTypeProperty, value); }
        }
        /// <summary>
        /// A non-null DashType that is not a DashTypeDescription still yields a line, drawn solid
        /// because dashArray stays null.
        /// </summary>
        protected override ShapeGeometry CreateGeometry(Size size) {
            if(DashType == null)
                return null;
            return new ShapeGeometry(DevExpress.Diagram.Core.GroupElement.Create(new PathElement[] { 
                   PathElement.Create(new Point(0, size.Height / 2),  new ShapeSegmentCollection(new LineSegment[] { new LineSegment(new Point(size.Width, size.Height / 2)) })) }));
        }
        protected override void OnParameterChanged() {
            // dashArray is set before base invalidates the visual, so the next render builds its
            // pen with the new dashes.
            dashArray = DashType is DashTypeDescription ? ((DashTypeDescription)DashType).DashArray : null;
            base.OnParameterChanged();
        }
    }
}
