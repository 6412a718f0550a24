// Stand-in for the geometry helpers of DevExpress.Diagram.Core that 023/024 use but do not hold:
// MathHelper (points, sizes, rectangles, rotated rectangles, bias removal), the orientation helpers,
// ThicknessInfo and Rect_Angle. The arithmetic is done for real; angles are in degrees, a rotated
// rectangle turns about its centre.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Diagram.Core {
    // Four edge widths, as WPF's Thickness.
    public struct ThicknessInfo : IEquatable<ThicknessInfo> {
        public readonly double Left, Top, Right, Bottom;

        public ThicknessInfo(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public ThicknessInfo(double left, double top, double right, double bottom) {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
        public bool Equals(ThicknessInfo other) {
            return Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;
        }
        public override bool Equals(object obj) { return obj is ThicknessInfo && Equals((ThicknessInfo)obj); }
        public override int GetHashCode() { return Left.GetHashCode() ^ Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode(); }
        public static bool operator ==(ThicknessInfo a, ThicknessInfo b) { return a.Equals(b); }
        public static bool operator !=(ThicknessInfo a, ThicknessInfo b) { return !a.Equals(b); }
        public override string ToString() { return Left + "," + Top + "," + Right + "," + Bottom; }
    }
    // A rectangle turned by Angle degrees about its centre.
    public struct Rect_Angle {
        public readonly Rect Rect;
        public readonly double Angle;

        public Rect_Angle(Rect rect, double angle) {
            Rect = rect;
            Angle = angle;
        }
        public override string ToString() { return Rect + " /" + Angle; }
    }
}
namespace DevExpress.Diagram.Core.Native {
    public static class MathHelper {
        public static readonly Rect InfiniteRect = new Rect(-1e7, -1e7, 2e7, 2e7);
        const double Epsilon = 1e-10;

        public static bool AreEqual(double a, double b, double epsilon) { return Math.Abs(a - b) <= epsilon; }
        public static bool AreEqual(Size a, Size b, double epsilon) { return AreEqual(a.Width, b.Width, epsilon) && AreEqual(a.Height, b.Height, epsilon); }
        public static bool IsGreaterThan(double a, double b) { return a - b > Epsilon; }
        public static bool IsLessThan(double a, double b) { return b - a > Epsilon; }
        public static int Mod(int value, int divisor) { return (value % divisor + divisor) % divisor; }
        public static double ValidateValue(double value, double min, double max) { return Math.Max(min, Math.Min(max, value)); }

        public static bool IsNotaPoint(this Point point) { return double.IsNaN(point.X) || double.IsNaN(point.Y); }
        public static bool IsNotaSize(this Size size) { return !size.IsEmpty && (double.IsNaN(size.Width) || double.IsNaN(size.Height)); }
        public static bool IsNotaRect(this Rect rect) { return !rect.IsEmpty && (IsNotaPoint(rect.Location) || IsNotaSize(rect.Size)); }

        public static double Distance(this Point a, Point b) { return (b - a).Length; }
        public static Point GetOffset(this Point from, Point to) { return new Point(to.X - from.X, to.Y - from.Y); }
        public static Point OffsetPoint(this Point point, Point offset) { return new Point(point.X + offset.X, point.Y + offset.Y); }
        public static Point InvertPoint(this Point point) { return new Point(-point.X, -point.Y); }
        public static Point SetX(this Point point, double x) { return new Point(x, point.Y); }
        public static Point OffsetX(this Point point, double offset) { return new Point(point.X + offset, point.Y); }
        public static Point ToPoint(this Size size) { return new Point(size.Width, size.Height); }
        // Whether the point lies on the segment from start to end.
        public static bool IsLinePoint(this Point point, Point start, Point end) {
            return Math.Abs(Vector.CrossProduct(end - start, point - start)) <= Epsilon && Vector.Multiply(point - start, point - end) <= Epsilon;
        }
        public static Rect Intersection(this Rect rect, Rect other) { return Rect.Intersect(rect, other); }
        public static Point SetY(this Point point, double y) { return new Point(point.X, y); }
        public static Point Rotate(this Point point, double angle) {
            double rad = angle * Math.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
            return new Point(point.X * cos - point.Y * sin, point.X * sin + point.Y * cos);
        }
        public static Point Rotate(this Point point, double angle, Point center) {
            return Rotate(GetOffset(center, point), angle).OffsetPoint(center);
        }
        // The angle in degrees from the direction start->p0 to the direction p0->p1.
        public static double GetAngle(Point start, Point p0, Point p1) { return Vector.AngleBetween(p0 - start, p1 - p0); }
        public static double GetAngleRad(Point end, Point start) { return Math.Atan2(end.Y - start.Y, end.X - start.X); }
        public static double GetRotationAngle(Point center, Point point) { return GetAngleRad(point, center) * 180 / Math.PI; }
        // A corner is a point where the path from prev through point to next turns.
        public static bool IsCorner(this Point point, Point prev, Point next) { return Math.Abs(Vector.CrossProduct(point - prev, next - point)) > Epsilon; }
        public static Point? GetIntersectionPoint(Point a1, Point a2, Point b1, Point b2) {
            Vector r = a2 - a1, s = b2 - b1;
            double d = Vector.CrossProduct(r, s);
            if(Math.Abs(d) < Epsilon)
                return null;
            double t = Vector.CrossProduct(b1 - a1, s) / d, u = Vector.CrossProduct(b1 - a1, r) / d;
            if(t < 0 || t > 1 || u < 0 || u > 1)
                return null;
            return a1 + t * r;
        }

        public static Size ScaleSize(Size size, double factor) { return new Size(size.Width * factor, size.Height * factor); }
        public static Size CoerceMinSize(this Size size, Size minSize) { return new Size(Math.Max(size.Width, minSize.Width), Math.Max(size.Height, minSize.Height)); }

        public static Point GetCenter(this Rect rect) { return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2); }
        public static Rect GetCenteredRect(this Point center, Size size) { return new Rect(new Point(center.X - size.Width / 2, center.Y - size.Height / 2), size); }
        public static Rect OffsetRect(this Rect rect, Point offset) { return new Rect(rect.Location.OffsetPoint(offset), rect.Size); }
        public static Rect SetLocation(this Rect rect, Point location) { return new Rect(location, rect.Size); }
        public static Rect SetSize(this Rect rect, Size size) { return new Rect(rect.Location, size); }
        public static Rect SetLeft(this Rect rect, double value) { return FromSides(value, rect.Top, rect.Right, rect.Bottom); }
        public static Rect SetTop(this Rect rect, double value) { return FromSides(rect.Left, value, rect.Right, rect.Bottom); }
        public static Rect SetRight(this Rect rect, double value) { return FromSides(rect.Left, rect.Top, value, rect.Bottom); }
        public static Rect SetBottom(this Rect rect, double value) { return FromSides(rect.Left, rect.Top, rect.Right, value); }
        static Rect FromSides(double left, double top, double right, double bottom) {
            return new Rect(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
        }
        public static Rect ScaleRect(this Rect rect, double factor) { return new Rect(rect.X * factor, rect.Y * factor, rect.Width * factor, rect.Height * factor); }
        public static Rect ChangeRectSize(this Rect rect, Point delta) { return new Rect(rect.Location, new Size(Math.Max(0, rect.Width + delta.X), Math.Max(0, rect.Height + delta.Y))); }
        public static Rect InflateRect(this Rect rect, double value) { return InflateRect(rect, new ThicknessInfo(value)); }
        public static Rect InflateRect(this Rect rect, ThicknessInfo thickness) {
            return FromSides(rect.Left - thickness.Left, rect.Top - thickness.Top, rect.Right + thickness.Right, rect.Bottom + thickness.Bottom);
        }
        public static Rect_Angle InflateRect(this Rect_Angle rect, ThicknessInfo thickness) { return new Rect_Angle(rect.Rect.InflateRect(thickness), rect.Angle); }
        public static ThicknessInfo Invert(this ThicknessInfo thickness) { return new ThicknessInfo(-thickness.Left, -thickness.Top, -thickness.Right, -thickness.Bottom); }
        public static ThicknessInfo Scale(this ThicknessInfo t, double factor) { return new ThicknessInfo(t.Left * factor, t.Top * factor, t.Right * factor, t.Bottom * factor); }
        // The room the thickness takes across and down.
        public static Size ToSize(this ThicknessInfo t) { return new Size(Math.Max(0, t.Left + t.Right), Math.Max(0, t.Top + t.Bottom)); }
        // The shift of the inner top left corner.
        public static Point GetOffset(this ThicknessInfo t) { return new Point(t.Left, t.Top); }
        public static Size InflateSize(this Size size, ThicknessInfo t) {
            return new Size(Math.Max(0, size.Width + t.Left + t.Right), Math.Max(0, size.Height + t.Top + t.Bottom));
        }
        // The smallest rectangle made of whole cells of the grid (cells of cell's size, starting at its
        // location) that holds rect.
        public static Rect ProportionalRect(this Rect cell, Rect rect) {
            if(cell.Width <= 0 || cell.Height <= 0 || rect.IsEmpty)
                return rect;
            double left = cell.X + Math.Floor((rect.Left - cell.X) / cell.Width) * cell.Width;
            double top = cell.Y + Math.Floor((rect.Top - cell.Y) / cell.Height) * cell.Height;
            double right = cell.X + Math.Ceiling((rect.Right - cell.X) / cell.Width) * cell.Width;
            double bottom = cell.Y + Math.Ceiling((rect.Bottom - cell.Y) / cell.Height) * cell.Height;
            return FromSides(left, top, right, bottom);
        }
        public static ThicknessInfo SetLeft(this ThicknessInfo t, double value) { return new ThicknessInfo(value, t.Top, t.Right, t.Bottom); }
        public static ThicknessInfo SetTop(this ThicknessInfo t, double value) { return new ThicknessInfo(t.Left, value, t.Right, t.Bottom); }
        public static ThicknessInfo SetRight(this ThicknessInfo t, double value) { return new ThicknessInfo(t.Left, t.Top, value, t.Bottom); }
        public static ThicknessInfo SetBottom(this ThicknessInfo t, double value) { return new ThicknessInfo(t.Left, t.Top, t.Right, value); }
        public static Point GetAlignmentPoint(this Rect rect, HorizontalAlignmentKind? horizontal, VerticalAlignmentKind? vertical) {
            double x = horizontal == HorizontalAlignmentKind.Left ? rect.Left : horizontal == HorizontalAlignmentKind.Right ? rect.Right : rect.X + rect.Width / 2;
            double y = vertical == VerticalAlignmentKind.Top ? rect.Top : vertical == VerticalAlignmentKind.Bottom ? rect.Bottom : rect.Y + rect.Height / 2;
            return new Point(x, y);
        }
        // The axis-aligned rectangle that holds the rotated one.
        public static Rect BoundedRect(this Rect_Angle rect) {
            if(rect.Angle == 0 || rect.Rect.IsEmpty)
                return rect.Rect;
            Point center = rect.Rect.GetCenter();
            var corners = new[] { rect.Rect.TopLeft, rect.Rect.TopRight, rect.Rect.BottomRight, rect.Rect.BottomLeft }.Select(p => p.Rotate(rect.Angle, center)).ToArray();
            return new Rect(new Point(corners.Min(p => p.X), corners.Min(p => p.Y)), new Point(corners.Max(p => p.X), corners.Max(p => p.Y)));
        }
        public static Rect GetContainingRect(this IEnumerable<Rect> rects) {
            Rect result = Rect.Empty;
            foreach(Rect rect in rects)
                result.Union(rect);
            return result;
        }
        public static Rect GetContainingRect(this IEnumerable<Rect_Angle> rects) { return rects.Select(x => x.BoundedRect()).GetContainingRect(); }

        // A value within the tolerance of the reference becomes the reference itself.
        public static double RemoveBias(double value, double reference, double epsilon) { return Math.Abs(value - reference) <= epsilon ? reference : value; }
        public static double RemoveBias(this double value, double reference) { return RemoveBias(value, reference, Epsilon); }
        public static Point RemoveBias(this Point value, Point reference) { return new Point(value.X.RemoveBias(reference.X), value.Y.RemoveBias(reference.Y)); }
        public static Size RemoveBias(this Size value, Size reference) { return new Size(value.Width.RemoveBias(reference.Width), value.Height.RemoveBias(reference.Height)); }
        public static Rect RemoveBias(this Rect value, Rect reference) { return new Rect(value.Location.RemoveBias(reference.Location), value.Size.RemoveBias(reference.Size)); }
        public static ThicknessInfo RemoveBias(this ThicknessInfo value, ThicknessInfo reference) {
            return new ThicknessInfo(value.Left.RemoveBias(reference.Left), value.Top.RemoveBias(reference.Top), value.Right.RemoveBias(reference.Right), value.Bottom.RemoveBias(reference.Bottom));
        }
        // Snaps each side of result that lies within the tolerance of target onto it and tells the
        // sides that still differ.
        public static Sides RemoveBiasAndGetChangedSides(ref Rect result, Rect target, double epsilon) {
            double left = RemoveBias(result.Left, target.Left, epsilon), top = RemoveBias(result.Top, target.Top, epsilon);
            double right = RemoveBias(result.Right, target.Right, epsilon), bottom = RemoveBias(result.Bottom, target.Bottom, epsilon);
            result = FromSides(left, top, right, bottom);
            Sides changed = Sides.None;
            if(left != target.Left) changed |= Sides.Left;
            if(top != target.Top) changed |= Sides.Top;
            if(right != target.Right) changed |= Sides.Right;
            if(bottom != target.Bottom) changed |= Sides.Bottom;
            return changed;
        }
        // The resize handle that lies where mode lies once the item is turned by angle degrees.
        public static ResizeMode Rotate(ResizeMode mode, double angle) {
            var modes = new[] { ResizeMode.Top, ResizeMode.TopRight, ResizeMode.Right, ResizeMode.BottomRight, ResizeMode.Bottom, ResizeMode.BottomLeft, ResizeMode.Left, ResizeMode.TopLeft };
            int steps = (int)Math.Round(angle / 45);
            return modes[Mod(Array.IndexOf(modes, mode) + steps, modes.Length)];
        }
    }
    // Reads and builds points, sizes and rectangles along one axis.
    public static class OrientationExtensions {
        public static Sides GetSides(this OrientationKind orientation) { return orientation == OrientationKind.Horizontal ? Sides.Left | Sides.Right : Sides.Top | Sides.Bottom; }
        // Moves the near or far side of the rectangle along the orientation to the value.
        public static Rect SetSide(this OrientationKind orientation, Rect rect, Alignment alignment, double value) {
            return (alignment == Alignment.Far ? orientation.GetFarSide() : orientation.GetNearSide()).SetSide(rect, value);
        }
        public static OrientationKind Rotate(this OrientationKind orientation) { return orientation == OrientationKind.Horizontal ? OrientationKind.Vertical : OrientationKind.Horizontal; }
        public static Side GetNearSide(this OrientationKind orientation) { return orientation == OrientationKind.Horizontal ? Side.Left : Side.Top; }
        public static Side GetFarSide(this OrientationKind orientation) { return orientation == OrientationKind.Horizontal ? Side.Right : Side.Bottom; }
        public static double GetSize(this OrientationKind orientation, Size size) { return orientation == OrientationKind.Horizontal ? size.Width : size.Height; }
        public static double GetSize(this OrientationKind orientation, Rect rect) { return orientation == OrientationKind.Horizontal ? rect.Width : rect.Height; }
        public static double GetSize(this OrientationKind orientation, ThicknessInfo thickness) { return orientation == OrientationKind.Horizontal ? thickness.Left + thickness.Right : thickness.Top + thickness.Bottom; }
        public static double GetPoint(this OrientationKind orientation, Point point) { return orientation == OrientationKind.Horizontal ? point.X : point.Y; }
        public static double GetLocation(this OrientationKind orientation, Rect rect) { return orientation == OrientationKind.Horizontal ? rect.X : rect.Y; }
        public static Point MakePoint(this OrientationKind orientation, double primary, double secondary) { return orientation == OrientationKind.Horizontal ? new Point(primary, secondary) : new Point(secondary, primary); }
        public static Size MakeSize(this OrientationKind orientation, double primary, double secondary) { return orientation == OrientationKind.Horizontal ? new Size(primary, secondary) : new Size(secondary, primary); }
        public static Point SetPoint(this OrientationKind orientation, Point point, double value) { return orientation == OrientationKind.Horizontal ? new Point(value, point.Y) : new Point(point.X, value); }
        public static Point OffsetPoint(this OrientationKind orientation, Point point, double offset) { return orientation.SetPoint(point, orientation.GetPoint(point) + offset); }
        public static Rect OffsetRect(this OrientationKind orientation, Rect rect, double offset) { return new Rect(orientation.OffsetPoint(rect.Location, offset), rect.Size); }
    }
}
namespace DevExpress.Diagram.Core.Native {
    // A horizontal or vertical line: where it starts and how long it runs.
    public struct AxisLine {
        public AxisLine(Point start, double length, OrientationKind orientation) {
            Start = start;
            Length = length;
            Orientation = orientation;
        }
        public Point Start { get; }
        public double Length { get; }
        public OrientationKind Orientation { get; }
        public Point End { get { return Orientation == OrientationKind.Horizontal ? new Point(Start.X + Length, Start.Y) : new Point(Start.X, Start.Y + Length); } }
    }
}
