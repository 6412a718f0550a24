// Stand-in for helpers of DevExpress.Xpf.Diagram.Native that 023 uses but does not hold: pens and colour
// palettes of the theme (DiagramThemeHelper), page settings of the print preview (PrintPreviewHelper),
// drawing of shapes and grid lines (StreamGeometryParser, GridPainter, DrawCorrectedLine), the binding
// indicator of the template designer, the tool of a bar item, the input element of an adorner, and
// Thickness arithmetic. Shapes and lines are drawn for real; the print preview asks nothing when it closes.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Themes;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Bars;
using CoreArcSegment = DevExpress.Diagram.Core.ArcSegment;
using IInputElement = DevExpress.Diagram.Core.Native.IInputElement;

namespace DevExpress.Xpf.Diagram.Native {
    public static class DiagramThemeHelper {
        // A frozen pen of the values; the previous pen is kept when nothing has changed.
        public static Pen GetPen(Pen previous, Brush brush, double thickness, IEnumerable<double> dashArray, PenLineCap lineCap = PenLineCap.Flat) {
            var dashes = dashArray == null ? null : new DoubleCollection(dashArray);
            if(previous != null && previous.Brush == brush && previous.Thickness == thickness && previous.StartLineCap == lineCap
                && SameDashes(previous.DashStyle, dashes))
                return previous;
            var pen = new Pen(brush, thickness) { StartLineCap = lineCap, EndLineCap = lineCap, DashCap = lineCap };
            if(dashes != null && dashes.Count > 0)
                pen.DashStyle = new DashStyle(dashes, 0);
            if(pen.CanFreeze)
                pen.Freeze();
            return pen;
        }
        static bool SameDashes(DashStyle style, DoubleCollection dashes) {
            bool solid = style == null || style.Dashes == null || style.Dashes.Count == 0;
            if(dashes == null || dashes.Count == 0)
                return solid;
            return !solid && style.Dashes.SequenceEqual(dashes);
        }
        // The theme colours the colour editor offers.
        public static IList<Color> GetColorEditPalette(ColorPalette palette) {
            if(palette == null)
                return new Color[0];
            return new[] { palette.Dark, palette.Light, palette.Accent1, palette.Accent2, palette.Accent3, palette.Accent4, palette.Accent5, palette.Accent6 }
                .Select(x => x.ToPlatformColor()).ToArray();
        }
    }
    // Page size and margins between the preview (1/96 inch) and WinForms page settings (1/100 inch).
    public static class PrintPreviewHelper {
        const double HundredthsPerPixel = 100d / 96d;

        public static PageSettings GetPageSettingForDialog(Size pageSize, ThicknessInfo pageMargin) {
            var settings = new PageSettings();
            settings.PaperSize = new PaperSize("Custom", ToHundredths(pageSize.Width), ToHundredths(pageSize.Height));
            settings.Margins = new Margins(ToHundredths(pageMargin.Left), ToHundredths(pageMargin.Right), ToHundredths(pageMargin.Top), ToHundredths(pageMargin.Bottom));
            return settings;
        }
        public static void SetParametersFromDialog(PageSettings settings, out Size pageSize, out ThicknessInfo pageMargin) {
            double width = settings.PaperSize.Width / HundredthsPerPixel, height = settings.PaperSize.Height / HundredthsPerPixel;
            pageSize = settings.Landscape ? new Size(height, width) : new Size(width, height);
            Margins margins = settings.Margins;
            pageMargin = new ThicknessInfo(margins.Left / HundredthsPerPixel, margins.Top / HundredthsPerPixel, margins.Right / HundredthsPerPixel, margins.Bottom / HundredthsPerPixel);
        }
        // Takes the page size and margins of the diagram when none are set.
        public static void CoercePageParametersIfNeeded(DiagramControl diagram, out Size pageSize, out ThicknessInfo pageMargin) {
            pageSize = diagram.PageSize;
            pageMargin = diagram.PageMargin.ToCoreThickness();
        }
        // Closes the preview; the page settings chosen in it are not offered to the diagram.
        public static void TryClosePreview(DiagramControl diagram, Size pageSize, ThicknessInfo pageMargin, bool isPageSettingsUpdatedByUser, Action cancelClose, Action close) {
            close();
        }
        static int ToHundredths(double pixels) { return (int)Math.Round(pixels * HundredthsPerPixel); }
    }
    // Turns a shape into WPF geometries, one a path element, each with its brush and pen.
    static class StreamGeometryParser {
        public static IEnumerable<GeometrySegment> Parse(ShapeGeometry shape, Brush brush, Pen pen) {
            if(shape == null || shape.Root == null)
                return Enumerable.Empty<GeometrySegment>();
            return GetPaths(shape.Root).Select(x => new GeometrySegment(CreateGeometry(x), brush, pen)).ToList();
        }
        static IEnumerable<PathElement> GetPaths(ShapeElement element) {
            var path = element as PathElement;
            if(path != null)
                return new[] { path };
            var group = element as GroupElement;
            if(group != null)
                return group.Elements.Where(x => x != null).SelectMany(GetPaths);
            return Enumerable.Empty<PathElement>();
        }
        static Geometry CreateGeometry(PathElement path) {
            var geometry = new StreamGeometry();
            using(StreamGeometryContext context = geometry.Open()) {
                bool filled = (path.Kind & GeometryKind.Filled) != 0, closed = (path.Kind & GeometryKind.Closed) != 0;
                context.BeginFigure(path.Start, filled, closed);
                foreach(ShapeSegment segment in path.Segments) {
                    var move = segment as MoveSegment;
                    var arc = segment as CoreArcSegment;
                    if(move != null)
                        context.BeginFigure(move.Point, (move.Kind & GeometryKind.Filled) != 0, (move.Kind & GeometryKind.Closed) != 0);
                    else if(arc != null)
                        context.ArcTo(arc.Point, arc.Size ?? new Size(), 0, false, arc.Direction == SweepDirectionKind.Clockwise ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, path.IsSmoothJoin);
                    else
                        context.LineTo(segment.Point, true, path.IsSmoothJoin);
                }
            }
            geometry.Freeze();
            return geometry;
        }
    }
    // Paints the background grid; Location is the diagram point shown at the top left.
    public class GridPainter : FrameworkElement {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(Point), typeof(GridPainter),
            new FrameworkPropertyMetadata(default(Point), FrameworkPropertyMetadataOptions.AffectsRender));
        public Point Location {
            get { return (Point)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
    }
    public static class DrawingContextExtensions {
        // Draws the line on whole pixels: a pen of odd width is moved half a pixel across the line.
        public static void DrawCorrectedLine(this DrawingContext context, Pen pen, AxisLine line) {
            if(pen == null)
                return;
            double shift = Math.Round(pen.Thickness) % 2 == 1 ? 0.5 : 0;
            Vector offset = line.Orientation == OrientationKind.Horizontal ? new Vector(0, shift) : new Vector(shift, 0);
            context.DrawLine(pen, line.Start + offset, line.End + offset);
        }
    }
    // The mark on an item of the template designer that shows whether the item is bound.
    public class BindingIndicatorAdorner : Control, IBindingIndicatorAdorner {
        bool isMouseOver;

        public BindingIndicatorAdorner(DiagramItem item) {
            Item = item;
        }
        public DiagramItem Item { get; }
        public BindingIndicatorState State { get; private set; }
        bool IBindingIndicatorAdorner.IsMouseOver { get { return isMouseOver; } set { isMouseOver = value; } }
        public void Update(BindingIndicatorState state) {
            State = state;
        }
    }
    // The diagram tool a bar item selects.
    public class BarItemToolBehavior : Behavior<BarItem> {
        public static readonly DependencyProperty ToolProperty = DependencyProperty.Register("Tool", typeof(DiagramTool), typeof(BarItemToolBehavior));
        public DiagramTool Tool {
            get { return (DiagramTool)GetValue(ToolProperty); }
            set { SetValue(ToolProperty, value); }
        }
    }
    public static class ThicknessExtensions {
        public static Thickness Scale(this Thickness value, double factor) {
            return new Thickness(value.Left * factor, value.Top * factor, value.Right * factor, value.Bottom * factor);
        }
        public static Thickness Add(this Thickness value, Thickness other) {
            return new Thickness(value.Left + other.Left, value.Top + other.Top, value.Right + other.Right, value.Bottom + other.Bottom);
        }
    }
}
namespace DevExpress.Xpf.Diagram {
    // What a press on an element starts in the diagram: the element's input element factory.
    public sealed class DiagramInputInfo {
        public Func<IInputElement> InputElementFactory { get; private set; }
        public void SetInputElementFactory(Func<IInputElement> factory) {
            InputElementFactory = factory;
        }
    }
    public static class DiagramInputExtensions {
        static readonly DependencyProperty DiagramInputProperty = DependencyProperty.RegisterAttached("DiagramInput", typeof(DiagramInputInfo), typeof(DiagramInputExtensions));
        public static DiagramInputInfo DiagramInput(this DependencyObject element) {
            var info = (DiagramInputInfo)element.GetValue(DiagramInputProperty);
            if(info == null) {
                info = new DiagramInputInfo();
                element.SetValue(DiagramInputProperty, info);
            }
            return info;
        }
    }
}
