// Stand-in for yWorks yFiles for WPF canvas and drawing (yWorks.Canvas, yWorks.Canvas.Drawing):
// the canvas control, canvas objects and render contexts. Rendering is a plain stand-in: nothing is
// drawn, visuals are created by the callers' own code and kept.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support;

namespace yWorks.Canvas
{
    /// <summary>The context of a canvas query (zoom, hit test radius).</summary>
    public interface ICanvasContext : ILookup
    {
        CanvasControl Canvas { get; }
        double Zoom { get; }
        double HitTestRadius { get; }
    }

    /// <summary>Plain canvas context of a control.</summary>
    public class CanvasContext : ICanvasContext
    {
        public CanvasContext(CanvasControl canvas)
        {
            Canvas = canvas;
        }

        public CanvasControl Canvas { get; private set; }
        public double Zoom { get { return Canvas != null ? Canvas.Zoom : 1; } }
        public double HitTestRadius { get { return Canvas != null ? Canvas.HitTestRadius : 3; } }
        public object Lookup(Type type) { return Canvas != null ? Canvas.Lookup(type) : null; }
    }

    /// <summary>An object in the canvas's scene tree.</summary>
    public interface ICanvasObject
    {
        object UserObject { get; set; }
        ICanvasObjectDescriptor Descriptor { get; set; }
        ICanvasObjectGroup Group { get; }
        bool Visible { get; set; }
        void Remove();
        void ToFront();
        void ToBack();
        void Raise();
        void Lower();
    }

    /// <summary>A group of canvas objects.</summary>
    public interface ICanvasObjectGroup : ICanvasObject, IEnumerable<ICanvasObject>
    {
        int Count { get; }
    }

    /// <summary>Tells how the user object of a canvas object is drawn.</summary>
    public interface ICanvasObjectDescriptor
    {
        IVisualCreator GetVisualCreator(object forUserObject);
        bool IsDirty(ICanvasObject canvasObject, ICanvasContext context);
        IBoundsProvider GetBoundsProvider(object forUserObject);
        IVisibilityTest GetVisibilityTest(object forUserObject);
        IHitTestable GetHitTestable(object forUserObject);
    }

    /// <summary>Plain canvas object: kept in its group's list.</summary>
    public class CanvasObject : ICanvasObject
    {
        internal CanvasObjectGroup group;

        public object UserObject { get; set; }
        public ICanvasObjectDescriptor Descriptor { get; set; }
        public ICanvasObjectGroup Group { get { return group; } }
        public bool Visible { get; set; }

        public CanvasObject()
        {
            Visible = true;
        }

        public void Remove()
        {
            if (group != null) group.children.Remove(this);
            group = null;
        }

        public void ToFront() { Move(int.MaxValue); }
        public void ToBack() { Move(0); }
        public void Raise() { Move(Index + 1); }
        public void Lower() { Move(Math.Max(0, Index - 1)); }

        private int Index { get { return group != null ? group.children.IndexOf(this) : 0; } }

        private void Move(int index)
        {
            if (group == null) return;
            group.children.Remove(this);
            group.children.Insert(Math.Min(index, group.children.Count), this);
        }
    }

    /// <summary>Plain canvas object group.</summary>
    public class CanvasObjectGroup : CanvasObject, ICanvasObjectGroup
    {
        internal readonly List<CanvasObject> children = new List<CanvasObject>();

        public ICanvasObject AddChild(object userObject, ICanvasObjectDescriptor descriptor)
        {
            var child = new CanvasObject { UserObject = userObject, Descriptor = descriptor, group = this };
            children.Add(child);
            return child;
        }

        public ICanvasObjectGroup AddGroup()
        {
            var child = new CanvasObjectGroup { group = this };
            children.Add(child);
            return child;
        }

        public int Count { get { return children.Count; } }

        public IEnumerator<ICanvasObject> GetEnumerator() { return children.ConvertAll(c => (ICanvasObject)c).GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Descriptors that the canvas knows.</summary>
    public static class CanvasObjectDescriptor
    {
        public static readonly ICanvasObjectDescriptor Instance = new PlainDescriptor();
        public static readonly ICanvasObjectDescriptor Visual = new PlainDescriptor();

        private class PlainDescriptor : ICanvasObjectDescriptor
        {
            public IVisualCreator GetVisualCreator(object forUserObject) { return forUserObject as IVisualCreator; }
            public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context) { return true; }
            public IBoundsProvider GetBoundsProvider(object forUserObject) { return forUserObject as IBoundsProvider; }
            public IVisibilityTest GetVisibilityTest(object forUserObject) { return forUserObject as IVisibilityTest; }
            public IHitTestable GetHitTestable(object forUserObject) { return forUserObject as IHitTestable; }
        }
    }

    /// <summary>A visual that holds other visuals (the visuals styles create).</summary>
    public class CanvasContainer : FrameworkElement
    {
        private readonly VisualCollection children;

        public CanvasContainer()
        {
            children = new VisualCollection(this);
        }

        public VisualCollection Children { get { return children; } }

        public void Add(Visual visual)
        {
            children.Add(visual);
        }

        public void Remove(Visual visual)
        {
            children.Remove(visual);
        }

        protected override int VisualChildrenCount { get { return children.Count; } }

        protected override Visual GetVisualChild(int index)
        {
            return children[index];
        }
    }

    /// <summary>The canvas control: a scene of canvas objects, zoom and view point. Nothing is drawn.</summary>
    public class CanvasControl : Control, ILookup
    {
        /// <summary>Where a visual is placed on the canvas.</summary>
        public static readonly DependencyProperty CanvasControlArrangeRectProperty =
            DependencyProperty.RegisterAttached("CanvasControlArrangeRect", typeof(Rect), typeof(CanvasControl), new PropertyMetadata(Rect.Empty));

        private readonly CanvasObjectGroup root = new CanvasObjectGroup();

        public CanvasControl()
        {
            Zoom = 1;
            HitTestRadius = 3;
            BackgroundGroup = root.AddGroup();
            ContentGroup = root.AddGroup();
            HighlightGroup = root.AddGroup();
            SelectionGroup = root.AddGroup();
            FocusGroup = root.AddGroup();
            InputModeGroup = root.AddGroup();
            InputModes = new System.Collections.ObjectModel.ObservableCollection<Input.IInputMode>();
        }

        public System.Collections.ObjectModel.ObservableCollection<Input.IInputMode> InputModes { get; private set; }

        public ICanvasObjectGroup RootGroup { get { return root; } }
        public ICanvasObjectGroup BackgroundGroup { get; private set; }
        public ICanvasObjectGroup ContentGroup { get; private set; }
        public ICanvasObjectGroup HighlightGroup { get; private set; }
        public ICanvasObjectGroup SelectionGroup { get; private set; }
        public ICanvasObjectGroup FocusGroup { get; private set; }
        public ICanvasObjectGroup InputModeGroup { get; private set; }

        public double Zoom { get; set; }
        public double HitTestRadius { get; set; }
        public ICanvasContext Context { get { return new CanvasContext(this); } }

        public ICanvasObject Add(object userObject, ICanvasObjectDescriptor descriptor, ICanvasObjectGroup group)
        {
            return ((CanvasObjectGroup)(group ?? ContentGroup)).AddChild(userObject, descriptor);
        }

        public ICanvasObjectGroup AddGroup(ICanvasObjectGroup parent)
        {
            return ((CanvasObjectGroup)(parent ?? RootGroup)).AddGroup();
        }

        public virtual object Lookup(Type type)
        {
            return type.IsInstanceOfType(this) ? this : null;
        }

        public event RoutedEventHandler UpdatedVisual;

        /// <summary>Updates the visual at once (nothing is drawn here) and tells the listeners.</summary>
        public void UpdateVisual()
        {
            var handler = UpdatedVisual;
            if (handler != null) handler(this, new RoutedEventArgs());
        }

        public virtual void Invalidate() { }
        public virtual void UpdateContentRect() { }
        public virtual void FitContent() { }
    }
}

namespace yWorks.Canvas.Drawing
{
    /// <summary>The context of a rendering.</summary>
    public interface IRenderContext : ICanvasContext
    {
        RectD Clip { get; }
        Transform WorldTransform { get; }
    }

    /// <summary>Creates and updates the visual of an item.</summary>
    public interface IVisualCreator
    {
        Visual CreateVisual(IRenderContext context);
        Visual UpdateVisual(IRenderContext context, Visual oldVisual);
    }

    /// <summary>Gives the bounds of an item.</summary>
    public interface IBoundsProvider
    {
        RectD GetBounds(ICanvasContext context);
    }

    /// <summary>Tells whether an item is visible in a clip.</summary>
    public interface IVisibilityTest
    {
        bool IsVisible(ICanvasContext context, RectD rectangle);
    }

    /// <summary>Tells whether a point hits an item.</summary>
    public interface IHitTestable
    {
        bool IsHit(PointD location, ICanvasContext context);
    }

    /// <summary>Enumerates the items hit at a point.</summary>
    public interface IHitTestEnumerator<T>
    {
        IEnumerable<T> EnumerateHits(PointD location);
    }

    /// <summary>Visibility tests of the usual kinds.</summary>
    public static class VisibilityTest
    {
        public static readonly IVisibilityTest Always = new Test(true);
        public static readonly IVisibilityTest Never = new Test(false);

        private class Test : IVisibilityTest
        {
            private readonly bool visible;
            public Test(bool visible) { this.visible = visible; }
            public bool IsVisible(ICanvasContext context, RectD rectangle) { return visible; }
        }
    }

    /// <summary>Bounds providers of the usual kinds.</summary>
    public static class BoundsProvider
    {
        public static readonly IBoundsProvider Unbound = new Provider(RectD.Infinite);
        public static readonly IBoundsProvider Empty = new Provider(RectD.Empty);

        private class Provider : IBoundsProvider
        {
            private readonly RectD bounds;
            public Provider(RectD bounds) { this.bounds = bounds; }
            public RectD GetBounds(ICanvasContext context) { return bounds; }
        }
    }

    /// <summary>Hit tests of the usual kinds.</summary>
    public static class HitTestable
    {
        public static readonly IHitTestable Always = new Test(true);
        public static readonly IHitTestable Never = new Test(false);

        private class Test : IHitTestable
        {
            private readonly bool hit;
            public Test(bool hit) { this.hit = hit; }
            public bool IsHit(PointD location, ICanvasContext context) { return hit; }
        }
    }

    /// <summary>Pens of the usual kinds.</summary>
    public static class Pens
    {
        public static readonly Pen Black = Freeze(new Pen(Brushes.Black, 1));
        public static readonly Pen Transparent = Freeze(new Pen(Brushes.Transparent, 1));
        public static readonly Pen White = Freeze(new Pen(Brushes.White, 1));

        private static Pen Freeze(Pen pen) { pen.Freeze(); return pen; }
    }

    /// <summary>A visual creator that creates nothing.</summary>
    public sealed class VoidVisualCreator : IVisualCreator
    {
        public static readonly IVisualCreator Instance = new VoidVisualCreator();
        public Visual CreateVisual(IRenderContext context) { return null; }
        public Visual UpdateVisual(IRenderContext context, Visual oldVisual) { return oldVisual; }
    }
}

namespace yWorks.Canvas.Drawing
{
    /// <summary>Whether the figures of a path are filled.</summary>
    public enum FillMode
    {
        Always,
        Never,
        FillClosedFigures,
    }

    /// <summary>A path of straight segments (curves are kept by their end points).</summary>
    public class GeneralPath : IEquatable<GeneralPath>
    {
        /// <summary>Kinds of path operations.</summary>
        public enum PathType
        {
            MoveTo,
            LineTo,
            Close,
        }

        private readonly List<PathType> types = new List<PathType>();
        private readonly List<PointD> points = new List<PointD>();

        public GeneralPath() { }

        public int Size { get { return types.Count; } }
        public bool IsEmpty { get { return types.Count == 0; } }

        public void MoveTo(PointD p) { types.Add(PathType.MoveTo); points.Add(p); }
        public void MoveTo(IPoint p) { MoveTo(new PointD(p.X, p.Y)); }
        public void MoveTo(double x, double y) { MoveTo(new PointD(x, y)); }
        public void LineTo(PointD p) { if (IsEmpty) MoveTo(p); else { types.Add(PathType.LineTo); points.Add(p); } }
        public void LineTo(IPoint p) { LineTo(new PointD(p.X, p.Y)); }
        public void LineTo(double x, double y) { LineTo(new PointD(x, y)); }

        public void Close()
        {
            if (IsEmpty) return;
            int start = types.LastIndexOf(PathType.MoveTo);
            types.Add(PathType.Close);
            points.Add(points[Math.Max(0, start)]);
        }

        public void Clear() { types.Clear(); points.Clear(); }

        public void AppendRectangle(IRectangle rectangle, bool connect)
        {
            var r = new RectD(rectangle);
            if (connect) LineTo(r.TopLeft); else MoveTo(r.TopLeft);
            LineTo(r.TopRight);
            LineTo(r.BottomRight);
            LineTo(r.BottomLeft);
            Close();
        }

        public RectD GetBounds()
        {
            var bounds = RectD.Empty;
            foreach (var p in points) bounds = RectD.Add(bounds, new RectD(p.X, p.Y, 0, 0));
            return bounds;
        }

        /// <summary>Whether the point lies within the distance of a segment.</summary>
        public bool PathContains(PointD p, double eps)
        {
            for (int i = 1; i < points.Count; i++)
            {
                if (types[i] == PathType.MoveTo) continue;
                if (SegmentDistance(points[i - 1], points[i], p) <= eps) return true;
            }
            return points.Count == 1 && points[0].DistanceTo(p) <= eps;
        }

        private static double SegmentDistance(PointD a, PointD b, PointD p)
        {
            var ab = b - a;
            double len2 = ab.X * ab.X + ab.Y * ab.Y;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * ab.X + (p.Y - a.Y) * ab.Y) / len2));
            return (a + ab * t).DistanceTo(p);
        }

        public PathCursor CreateCursor() { return new PathCursor(this); }

        /// <summary>The path as a WPF geometry.</summary>
        public System.Windows.Media.Geometry CreateGeometry(Transform transform, FillMode fillMode)
        {
            var geometry = new PathGeometry();
            PathFigure figure = null;
            for (int i = 0; i < types.Count; i++)
            {
                if (types[i] == PathType.MoveTo)
                {
                    figure = new PathFigure { StartPoint = points[i], IsFilled = fillMode != FillMode.Never };
                    geometry.Figures.Add(figure);
                }
                else if (types[i] == PathType.LineTo && figure != null)
                {
                    figure.Segments.Add(new LineSegment(points[i], true));
                }
                else if (figure != null)
                {
                    figure.IsClosed = true;
                }
            }
            if (transform != null) geometry.Transform = transform;
            return geometry;
        }

        /// <summary>The path as a WPF shape.</summary>
        public System.Windows.Shapes.Path CreatePath(Brush fill, Pen pen, Transform transform, FillMode fillMode)
        {
            var path = new System.Windows.Shapes.Path { Data = CreateGeometry(transform, fillMode), Fill = fill };
            if (pen != null)
            {
                path.Stroke = pen.Brush;
                path.StrokeThickness = pen.Thickness;
            }
            return path;
        }

        public GeneralPath Clone()
        {
            var copy = new GeneralPath();
            copy.types.AddRange(types);
            copy.points.AddRange(points);
            return copy;
        }

        public bool Equals(GeneralPath other)
        {
            if (other == null || other.types.Count != types.Count) return false;
            for (int i = 0; i < types.Count; i++)
                if (types[i] != other.types[i] || points[i] != other.points[i]) return false;
            return true;
        }

        public override bool Equals(object obj) { return Equals(obj as GeneralPath); }

        public override int GetHashCode()
        {
            int hash = types.Count;
            foreach (var p in points) hash = hash * 31 + p.GetHashCode();
            return hash;
        }

        /// <summary>Walks the operations of a path.</summary>
        public class PathCursor
        {
            private readonly GeneralPath path;
            private int index = -1;

            internal PathCursor(GeneralPath path) { this.path = path; }

            public bool MoveNext() { return ++index < path.types.Count; }
            public bool ToFirst() { index = 0; return path.types.Count > 0; }
            public bool ToLast() { index = path.types.Count - 1; return index >= 0; }
            public PathType PathType { get { return path.types[index]; } }
            public PointD CurrentEndPoint { get { return path.points[index]; } }
        }
    }
}

namespace yWorks.Canvas.Drawing
{
    /// <summary>Draws a grid (not drawn here).</summary>
    public class GridVisualCreator : IVisualCreator
    {
        public GridVisualCreator(yWorks.yFiles.UI.Input.GridInfo gridInfo)
        {
            GridInfo = gridInfo;
        }

        public yWorks.yFiles.UI.Input.GridInfo GridInfo { get; private set; }
        public bool Visible { get; set; }
        public Visual CreateVisual(IRenderContext context) { return new DrawingVisual(); }
        public Visual UpdateVisual(IRenderContext context, Visual oldVisual) { return oldVisual; }
    }
}
