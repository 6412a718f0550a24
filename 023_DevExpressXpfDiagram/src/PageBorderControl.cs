/*
 * Draws a diagram's page-break grid: a border plus vertical and horizontal lines spaced one zoomed
 * printable page apart. Every property is a dependency property that affects rendering, so any
 * change reruns OnRender. OnRender subtracts PageMargin from PageSize and scales by ZoomFactor to
 * get the spacing. It maps that grid onto the area set by Location and RenderSize, then strokes it
 * with Pen. Nothing is drawn unless ShowPageBreaks is true.
 */
using System;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Native;
using System.Windows.Media;
using System.Xaml;

namespace DevExpress.Xpf.Diagram {
    public class PageBorderControl : FrameworkElement {
        public static readonly DependencyProperty LocationProperty;
        public static readonly DependencyProperty PageMarginProperty;
        public static readonly DependencyProperty PageSizeProperty;
        public static readonly DependencyProperty PenProperty;
        public static readonly DependencyProperty ZoomFactorProperty;
        public static readonly DependencyProperty ShowPageBreaksProperty;
        /// <summary>
        /// PageMargin, Location and ShowPageBreaks reuse the property identifiers of DiagramControl
        /// and GridPainter through AddOwner, while the other three are new to this control.
        /// </summary>
        static PageBorderControl() {
            DependencyPropertyRegistrator<PageBorderControl>.New()
                .AddOwner(d => d.PageMargin, out PageMarginProperty, DiagramControl.PageMarginProperty, default(Thickness), FrameworkPropertyMetadataOptions.AffectsRender)
                .AddOwner(d => d.Location, out LocationProperty, GridPainter.LocationProperty, default(Point), FrameworkPropertyMetadataOptions.AffectsRender)
                .AddOwner(d => d.ShowPageBreaks, out ShowPageBreaksProperty, DiagramControl.ShowPageBreaksProperty, false, FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(d => d.PageSize, out PageSizeProperty, default(Size), FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(d => d.Pen, out PenProperty, default(Pen), FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(d => d.ZoomFactor, out ZoomFactorProperty, default(double), FrameworkPropertyMetadataOptions.AffectsRender)
            ;
        }

        public Point Location {
            get { return (Point)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        public Thickness PageMargin {
            get { return (Thickness)GetValue(PageMarginProperty); }
            set { SetValue(PageMarginProperty, value); }
        }

        public Size PageSize {
            get { return (Size)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        public double ZoomFactor {
            get { return (double)GetValue(ZoomFactorProperty); }
            set { SetValue(ZoomFactorProperty, value); }
        }

        public Pen Pen {
            get { return (Pen)GetValue(PenProperty); }
            set { SetValue(PenProperty, value); }
        }

        public bool ShowPageBreaks {
            get { return (bool)GetValue(ShowPageBreaksProperty); }
            set { SetValue(ShowPageBreaksProperty, value); }
        }

        /// <summary>
        /// Converts the WPF Thickness to the core type so that the Invert and Scale helpers used in
        /// OnRender apply.
        /// </summary>
        ThicknessInfo PageMarginInfo { get { return PageMargin.ToCoreThickness(); } }

        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);
            // Inflating a rect by the negated margin shrinks it by the margins.
            var pageMarginNegative = PageMarginInfo.Invert();
            var pageMarginCorners = PageMarginInfo.Scale(ZoomFactor).ToSize();
            // Drawing is skipped when the control is smaller than the zoomed margins, since no
            // room would remain between them.
            if(ShowPageBreaks && (RenderSize.Width >= pageMarginCorners.Width && RenderSize.Height >= pageMarginCorners.Height)) {
                // This rect's width and height are the printable part of one page at the current
                // zoom, and they become the spacing between break lines.
                var pageBreaks = new Rect(PageSize).InflateRect(pageMarginNegative).ScaleRect(ZoomFactor);
                var visibleRect = new Rect(Location, RenderSize.InflateSize(pageMarginNegative.Scale(ZoomFactor)));
                // Offsetting by the negated Location moves the area into the control's own
                // coordinates.
                var area = pageBreaks.ProportionalRect(visibleRect).OffsetRect(Location.InvertPoint());
                // Snaps the area outward to whole pixels, for example X 10.4 and Right 309.6
                // become 10 and 310.
                area = new Rect(new Point(Math.Floor(area.X), Math.Floor(area.Y)), new Point(Math.Ceiling(area.Right), Math.Ceiling(area.Bottom)));
                // The first line sits one page in from the left edge and lines stop before the
                // right edge, so with width 100 and an area from 0 to 350, lines fall at 100, 200
                // and 300; the edges come from the rectangle below.
                for(double x = area.X + pageBreaks.Width; x < area.Right; x += pageBreaks.Width) {
                    var line = new AxisLine(new Point(x, area.Y), area.Height, OrientationKind.Vertical);
                    drawingContext.DrawCorrectedLine(Pen, line);
                }
                for(double y = area.Y + pageBreaks.Height; y < area.Bottom; y += pageBreaks.Height) {
                    var line = new AxisLine(new Point(area.X, y), area.Width, OrientationKind.Horizontal);
                    drawingContext.DrawCorrectedLine(Pen, line);
                }
                // The half-pixel shift and one-pixel size change align the border with the
                // pixel-snapped area.
                var correction = new Point(-0.5, -0.5);
                drawingContext.DrawRectangle(null, Pen, area.OffsetRect(correction).ChangeRectSize(new Point(-1, -1)));
            }
        }
    }
}
