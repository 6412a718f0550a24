// Stand-in for yWorks yFiles for WPF geometry (yWorks.Canvas.Geometry.Structs, yWorks.Canvas.Geometry):
// points, sizes, rectangles and insets with plain, correct arithmetic.
using System;
using System.Windows;

namespace yWorks.Canvas.Geometry.Structs
{
    /// <summary>A read-only point.</summary>
    public interface IPoint
    {
        double X { get; }
        double Y { get; }
    }

    /// <summary>A read-only size.</summary>
    public interface ISize
    {
        double Width { get; }
        double Height { get; }
    }

    /// <summary>A read-only axis-parallel rectangle.</summary>
    public interface IRectangle : IPoint, ISize
    {
    }

    /// <summary>An immutable point.</summary>
    public struct PointD : IPoint, IEquatable<PointD>
    {
        public static readonly PointD Origin = new PointD(0, 0);

        private double x;
        private double y;

        public PointD(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public PointD(IPoint p) : this(p.X, p.Y)
        {
        }

        public PointD(Point p) : this(p.X, p.Y)
        {
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }

        public double VectorLength { get { return Math.Sqrt(x * x + y * y); } }

        public double DistanceTo(PointD other)
        {
            return (other - this).VectorLength;
        }

        public bool EqualsEps(PointD other, double eps)
        {
            return Math.Abs(x - other.x) <= eps && Math.Abs(y - other.y) <= eps;
        }

        public Point ToPoint()
        {
            return new Point(x, y);
        }

        /// <summary>Whether the point lies within eps of the segment from p1 to p2.</summary>
        public bool HitsLineSegment(PointD p1, PointD p2, double eps)
        {
            var d = p2 - p1;
            double len2 = d.X * d.X + d.Y * d.Y;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - p1.X) * d.X + (y - p1.Y) * d.Y) / len2));
            return (p1 + d * t).DistanceTo(this) <= eps;
        }

        /// <summary>The point moved into the rectangle.</summary>
        public PointD GetConstrained(RectD rectangle)
        {
            return new PointD(Math.Max(rectangle.MinX, Math.Min(rectangle.MaxX, x)), Math.Max(rectangle.MinY, Math.Min(rectangle.MaxY, y)));
        }

        public static PointD operator +(PointD a, PointD b) { return new PointD(a.x + b.x, a.y + b.y); }
        public static PointD operator -(PointD a, PointD b) { return new PointD(a.x - b.x, a.y - b.y); }
        public static PointD operator *(PointD a, double f) { return new PointD(a.x * f, a.y * f); }
        public static PointD operator *(double f, PointD a) { return new PointD(a.x * f, a.y * f); }
        public static PointD operator /(PointD a, double f) { return new PointD(a.x / f, a.y / f); }
        public static PointD operator -(PointD a) { return new PointD(-a.x, -a.y); }
        public static bool operator ==(PointD a, PointD b) { return a.Equals(b); }
        public static bool operator !=(PointD a, PointD b) { return !a.Equals(b); }
        public static implicit operator Point(PointD p) { return new Point(p.x, p.y); }
        public static implicit operator PointD(Point p) { return new PointD(p.X, p.Y); }

        public bool Equals(PointD other) { return x.Equals(other.x) && y.Equals(other.y); }
        public override bool Equals(object obj) { return obj is PointD && Equals((PointD)obj); }
        public override int GetHashCode() { return x.GetHashCode() * 397 ^ y.GetHashCode(); }
        public override string ToString() { return string.Format("{0},{1}", x, y); }
    }

    /// <summary>An immutable size.</summary>
    public struct SizeD : ISize, IEquatable<SizeD>
    {
        public static readonly SizeD Empty = new SizeD(-1, -1);
        public static readonly SizeD Zero = new SizeD(0, 0);
        public static readonly SizeD Infinite = new SizeD(double.PositiveInfinity, double.PositiveInfinity);

        private double width;
        private double height;

        public SizeD(double width, double height)
        {
            this.width = width;
            this.height = height;
        }

        public SizeD(ISize size) : this(size.Width, size.Height)
        {
        }

        public double Width { get { return width; } set { width = value; } }
        public double Height { get { return height; } set { height = value; } }
        public bool IsEmpty { get { return width < 0 || height < 0; } }

        public Size ToSize()
        {
            return new Size(Math.Max(0, width), Math.Max(0, height));
        }

        public static SizeD operator *(SizeD s, double f) { return new SizeD(s.width * f, s.height * f); }
        public static SizeD operator *(double f, SizeD s) { return new SizeD(s.width * f, s.height * f); }
        public static bool operator ==(SizeD a, SizeD b) { return a.Equals(b); }
        public static bool operator !=(SizeD a, SizeD b) { return !a.Equals(b); }
        public static implicit operator Size(SizeD s) { return s.ToSize(); }
        public static implicit operator SizeD(Size s) { return new SizeD(s.Width, s.Height); }

        public bool Equals(SizeD other) { return width.Equals(other.width) && height.Equals(other.height); }
        public override bool Equals(object obj) { return obj is SizeD && Equals((SizeD)obj); }
        public override int GetHashCode() { return width.GetHashCode() * 397 ^ height.GetHashCode(); }
        public override string ToString() { return string.Format("{0},{1}", width, height); }
    }

    /// <summary>Insets (distances from each side).</summary>
    public struct InsetsD : IEquatable<InsetsD>
    {
        public static readonly InsetsD Empty = new InsetsD(0);

        private readonly double left, top, right, bottom;

        public InsetsD(double all) : this(all, all, all, all)
        {
        }

        public InsetsD(double left, double top, double right, double bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        public double Left { get { return left; } }
        public double Top { get { return top; } }
        public double Right { get { return right; } }
        public double Bottom { get { return bottom; } }
        public double HorizontalInsets { get { return left + right; } }
        public double VerticalInsets { get { return top + bottom; } }

        public static implicit operator Thickness(InsetsD insets) { return new Thickness(insets.left, insets.top, insets.right, insets.bottom); }
        public static implicit operator InsetsD(Thickness t) { return new InsetsD(t.Left, t.Top, t.Right, t.Bottom); }

        public bool Equals(InsetsD o) { return left == o.left && top == o.top && right == o.right && bottom == o.bottom; }
        public override bool Equals(object obj) { return obj is InsetsD && Equals((InsetsD)obj); }
        public override int GetHashCode() { return left.GetHashCode() ^ top.GetHashCode() ^ right.GetHashCode() ^ bottom.GetHashCode(); }
    }

    /// <summary>An immutable axis-parallel rectangle; a negative width or height makes it empty.</summary>
    public struct RectD : IRectangle, IEquatable<RectD>
    {
        public static readonly RectD Empty = new RectD(0, 0, -1, -1);
        public static readonly RectD Infinite = new RectD(double.NegativeInfinity, double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);

        private double x, y, width, height;

        public RectD(double x, double y, double width, double height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public RectD(PointD location, SizeD size) : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public RectD(PointD p1, PointD p2)
            : this(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y))
        {
        }

        public RectD(IRectangle r) : this(r.X, r.Y, r.Width, r.Height)
        {
        }

        public static RectD FromCenter(PointD center, SizeD size)
        {
            return new RectD(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height);
        }

        public static RectD FromRect(Rect rect)
        {
            return rect.IsEmpty ? Empty : new RectD(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static RectD Add(RectD a, RectD b)
        {
            if (a.IsEmpty) return b;
            if (b.IsEmpty) return a;
            double x1 = Math.Min(a.x, b.x), y1 = Math.Min(a.y, b.y);
            return new RectD(x1, y1, Math.Max(a.MaxX, b.MaxX) - x1, Math.Max(a.MaxY, b.MaxY) - y1);
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Width { get { return width; } set { width = value; } }
        public double Height { get { return height; } set { height = value; } }
        public double MinX { get { return x; } }
        public double MinY { get { return y; } }
        public double MaxX { get { return x + width; } set { width = value - x; } }
        public double MaxY { get { return y + height; } set { height = value - y; } }
        public double CenterX { get { return x + width / 2; } }
        public double CenterY { get { return y + height / 2; } }
        public PointD Center { get { return new PointD(CenterX, CenterY); } }
        public PointD TopLeft { get { return new PointD(x, y); } }
        public PointD TopRight { get { return new PointD(MaxX, y); } }
        public PointD BottomLeft { get { return new PointD(x, MaxY); } }
        public PointD BottomRight { get { return new PointD(MaxX, MaxY); } }
        public PointD Location { get { return TopLeft; } }
        public SizeD Size { get { return new SizeD(width, height); } }
        public bool IsEmpty { get { return width < 0 || height < 0; } }

        public bool Contains(PointD p)
        {
            return !IsEmpty && p.X >= x && p.Y >= y && p.X <= MaxX && p.Y <= MaxY;
        }

        public bool Contains(PointD p, double eps)
        {
            return GetEnlarged(eps).Contains(p);
        }

        public bool IntersectsWith(RectD other)
        {
            return !IsEmpty && !other.IsEmpty && other.x <= MaxX && other.MaxX >= x && other.y <= MaxY && other.MaxY >= y;
        }

        /// <summary>Whether the segment from p1 to p2 meets the rectangle.</summary>
        public bool IntersectsLine(PointD p1, PointD p2)
        {
            if (IsEmpty) return false;
            if (Contains(p1) || Contains(p2)) return true;
            var c = new[] { TopLeft, TopRight, BottomRight, BottomLeft };
            for (int i = 0; i < 4; i++)
                if (SegmentsCross(p1, p2, c[i], c[(i + 1) % 4])) return true;
            return false;
        }

        private static bool SegmentsCross(PointD a, PointD b, PointD c, PointD d)
        {
            double d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return ((d1 > 0) != (d2 > 0) || d1 == 0 || d2 == 0) && ((d3 > 0) != (d4 > 0) || d3 == 0 || d4 == 0);
        }

        private static double Cross(PointD o, PointD a, PointD b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        public yWorks.Canvas.Geometry.MutableRectangle ToRectangle()
        {
            return new yWorks.Canvas.Geometry.MutableRectangle(this);
        }

        public RectD GetEnlarged(double size)
        {
            return IsEmpty ? this : new RectD(x - size, y - size, width + 2 * size, height + 2 * size);
        }

        public RectD GetEnlarged(InsetsD insets)
        {
            return IsEmpty ? this : new RectD(x - insets.Left, y - insets.Top, width + insets.HorizontalInsets, height + insets.VerticalInsets);
        }

        public Rect ToRect()
        {
            return IsEmpty ? Rect.Empty : new Rect(x, y, width, height);
        }

        public static RectD operator +(RectD a, RectD b) { return Add(a, b); }
        public static bool operator ==(RectD a, RectD b) { return a.Equals(b); }
        public static bool operator !=(RectD a, RectD b) { return !a.Equals(b); }
        public static implicit operator Rect(RectD r) { return r.ToRect(); }
        public static implicit operator RectD(Rect r) { return FromRect(r); }

        public bool Equals(RectD o) { return x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height); }
        public override bool Equals(object obj) { return obj is RectD && Equals((RectD)obj); }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() * 3 ^ width.GetHashCode() * 7 ^ height.GetHashCode() * 11; }
        public override string ToString() { return string.Format("{0},{1},{2},{3}", x, y, width, height); }
    }
}

namespace yWorks.Canvas.Geometry
{
    using yWorks.Canvas.Geometry.Structs;

    /// <summary>A rectangle that can be moved and resized.</summary>
    public interface IMutableRectangle : IRectangle
    {
        new double X { get; set; }
        new double Y { get; set; }
        new double Width { get; set; }
        new double Height { get; set; }
    }

    /// <summary>A rectangle rotated about its anchor (the lower left corner), given by its up vector.</summary>
    public interface IOrientedRectangle : ISize
    {
        double AnchorX { get; }
        double AnchorY { get; }
        double UpX { get; }
        double UpY { get; }
    }

    /// <summary>An immutable point.</summary>
    public sealed class ImmutablePoint : IPoint
    {
        public static readonly ImmutablePoint Origin = new ImmutablePoint(0, 0);

        public ImmutablePoint(double x, double y) { X = x; Y = y; }

        public double X { get; private set; }
        public double Y { get; private set; }

        public static implicit operator PointD(ImmutablePoint p) { return new PointD(p.X, p.Y); }
    }

    /// <summary>An immutable size.</summary>
    public sealed class ImmutableSize : ISize
    {
        public ImmutableSize(double width, double height) { Width = width; Height = height; }

        public double Width { get; private set; }
        public double Height { get; private set; }

        public static implicit operator SizeD(ImmutableSize s) { return new SizeD(s.Width, s.Height); }
    }

    /// <summary>A plain mutable rectangle.</summary>
    public class MutableRectangle : IMutableRectangle
    {
        public MutableRectangle() { }
        public MutableRectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public MutableRectangle(PointD location, SizeD size) : this(location.X, location.Y, size.Width, size.Height) { }
        public MutableRectangle(RectD r) : this(r.X, r.Y, r.Width, r.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>A plain oriented rectangle.</summary>
    public class OrientedRectangle : IOrientedRectangle
    {
        public OrientedRectangle() { UpY = -1; }

        public OrientedRectangle(double anchorX, double anchorY, double width, double height, double upX, double upY)
        {
            AnchorX = anchorX; AnchorY = anchorY; Width = width; Height = height; UpX = upX; UpY = upY;
        }

        /// <summary>An upright oriented rectangle with the anchor (lower left corner) at the given point.</summary>
        public OrientedRectangle(double anchorX, double anchorY, double width, double height) : this(anchorX, anchorY, width, height, 0, -1)
        {
        }

        /// <summary>An upright oriented rectangle covering the given rectangle.</summary>
        public OrientedRectangle(IRectangle r) : this(r.X, r.Y + r.Height, r.Width, r.Height, 0, -1)
        {
        }

        public double AnchorX { get; set; }
        public double AnchorY { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double UpX { get; set; }
        public double UpY { get; set; }
    }
}
