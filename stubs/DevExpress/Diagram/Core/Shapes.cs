// Stand-in for the DevExpress.Diagram.Core shape model that 023/024 use but do not hold: shape,
// container, image, arrow and line jump descriptions, the shape geometry (path and group elements,
// line, arc and move segments) and the shape template helpers. Plain: geometry is kept as built,
// segments move and turn for real; no shape is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Data.Filtering;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Shapes;

namespace DevExpress.Diagram.Core {
    public abstract class ShapeDescriptionBase {
        protected ShapeDescriptionBase(string id, Func<string> getName, Size defaultSize) {
            Id = id;
            GetName = getName;
            DefaultSize = defaultSize;
        }
        public string Id { get; }
        public Func<string> GetName { get; }
        public Size DefaultSize { get; }
        public override string ToString() { return GetName == null ? Id : GetName(); }
    }
    public class ShapeDescription : ShapeDescriptionBase {
        public ShapeDescription(string id, Func<string> getName, Size defaultSize) : base(id, getName, defaultSize) { }
        public bool IsQuick { get; set; }
    }
    public class ContainerShapeDescription : ShapeDescriptionBase {
        readonly ContainerShapeTemplate template;

        ContainerShapeDescription(string id, Func<string> getName, ContainerShapeTemplate template) : base(id, getName, new Size(300, 300)) {
            this.template = template;
        }
        public static ContainerShapeDescription CreateTemplateShape(string id, string name, ContainerShapeTemplate template) {
            return new ContainerShapeDescription(id, () => name, template);
        }
        // The parameters of a container shape: header height, then the header padding and the
        // padding, each left, top, right, bottom.
        public static IEnumerable<double> GetContainerParameters(double headerHeight, ThicknessInfo headerPadding, ThicknessInfo padding) {
            return new[] { headerHeight, headerPadding.Left, headerPadding.Top, headerPadding.Right, headerPadding.Bottom, padding.Left, padding.Top, padding.Right, padding.Bottom };
        }
        // The header band across the top, as high as the header.
        public static Rect GetDefaultEditorBounds(double width, double height, double[] parameters) {
            return new Rect(0, 0, width, Math.Min(height, parameters.Length > 0 ? parameters[0] : 0));
        }
        public static ThicknessInfo GetDefaultActualPadding(double width, double height, double headerHeight, ThicknessInfo headerPadding, ThicknessInfo padding) {
            return new ThicknessInfo(padding.Left, padding.Top + headerHeight, padding.Right, padding.Bottom);
        }
        public Rect GetEditorBounds(Size size, IEnumerable<double> parameters) {
            return template == null ? GetDefaultEditorBounds(size.Width, size.Height, parameters.ToArray()) : template.GetEditorBounds(size, parameters.ToArray());
        }
        public ThicknessInfo GetActualPadding(Size size, double headerHeight, ThicknessInfo headerPadding, ThicknessInfo padding) {
            return template == null ? GetDefaultActualPadding(size.Width, size.Height, headerHeight, headerPadding, padding) : template.GetActualPadding(size, headerHeight, headerPadding, padding);
        }
    }
    public class ImageDescription {
        ImageDescription(ShapeGeometry geometry) {
            Geometry = geometry;
        }
        public ShapeGeometry Geometry { get; }
        public ShapeGeometry GetPlaceholderGeometry(Size size) { return Geometry; }
        public IEnumerable<Point> GetConnectionPoints(Size size) { return new[] { new Point(size.Width / 2, 0), new Point(size.Width, size.Height / 2), new Point(size.Width / 2, size.Height), new Point(0, size.Height / 2) }; }
        // The placeholder picture is an SVG drawing; its outline is not read here.
        public static ImageDescription CreateFromSvgStream(Stream stream) {
            return new ImageDescription(ShapeGeometry.Empty);
        }
    }
    public class ParameterDescription {
    }
    public class ArrowDescription {
        public string Id { get; set; }
        public Point GetConnectionPoint(Size size, Point position, double angle) { return position; }
        public ShapeGeometry GetShapePoints(Size size, Point position, double angle) { return ShapeGeometry.Empty; }
    }
    public class LineJumpDescription {
        readonly Func<Size, Point, double, ShapeSegmentCollection> getSegments;

        LineJumpDescription(string id, Func<string> getName, Func<Size, Point, double, ShapeSegmentCollection> getSegments) {
            Id = id;
            GetName = getName;
            this.getSegments = getSegments;
        }
        public string Id { get; }
        public Func<string> GetName { get; }
        [Obsolete]
        public static LineJumpDescription Create(string id, Func<string> getName, Func<Size, Point, double, ShapeSegmentCollection> getSegments) {
            return new LineJumpDescription(id, getName, getSegments);
        }
        public ShapeSegmentCollection GetSegments(Size size, Point position, double angle) { return getSegments(size, position, angle); }
        public override string ToString() { return GetName == null ? Id : GetName(); }
    }

    // A shape's outline: one path or a group of them.
    public class ShapeGeometry {
        public static readonly ShapeGeometry Empty = new ShapeGeometry(null);

        public ShapeGeometry(ShapeElement root) {
            Root = root;
        }
        public ShapeElement Root { get; }
        public static ShapeGeometry Create(Point point) { return new ShapeGeometry(PathElement.Create(point, (ShapeSegmentCollection)null)); }
        public ShapeGeometry Transform(Matrix matrix) { return new ShapeGeometry(Root == null ? null : Root.Transform(matrix)); }
        public ShapeGeometry Scale(Size factor) { return Transform(new Matrix(factor.Width, 0, 0, factor.Height, 0, 0)); }
        public static explicit operator ShapeGeometry(ShapeElement root) { return root == null ? null : new ShapeGeometry(root); }
    }
    public abstract class ShapeElement {
        public abstract ShapeElement Transform(Matrix matrix);
    }
    public sealed class PathElementStyle {
        public PathElementStyle(double? fillBrightness, Color? fillColor, Color? strokeColor, double? strokeThickness, DiagramDoubleCollection strokeDashArray) {
            FillBrightness = fillBrightness;
            FillColor = fillColor;
            StrokeColor = strokeColor;
            StrokeThickness = strokeThickness;
            StrokeDashArray = strokeDashArray;
        }
        public double? FillBrightness { get; }
        public Color? FillColor { get; }
        public Color? StrokeColor { get; }
        public double? StrokeThickness { get; }
        public DiagramDoubleCollection StrokeDashArray { get; }
    }
    public class PathElement : ShapeElement {
        PathElement(Point start, ShapeSegmentCollection segments, GeometryKind kind, bool isSmoothJoin, PathElementStyle style) {
            Start = start;
            Segments = segments ?? new ShapeSegmentCollection(Enumerable.Empty<ShapeSegment>());
            Kind = kind;
            IsSmoothJoin = isSmoothJoin;
            Style = style;
        }
        public Point Start { get; }
        public ShapeSegmentCollection Segments { get; }
        public GeometryKind Kind { get; }
        public bool IsSmoothJoin { get; }
        public PathElementStyle Style { get; }
        public static PathElement Create(Point start, ShapeSegmentCollection segments) { return new PathElement(start, segments, GeometryKind.None, false, null); }
        public static PathElement Create(Point start, IEnumerable<ShapeSegment> segments, GeometryKind kind, bool isSmoothJoin, PathElementStyle style) {
            return new PathElement(start, new ShapeSegmentCollection(segments), kind, isSmoothJoin, style);
        }
        public PathElement WithSegments(params ShapeSegment[] segments) { return new PathElement(Start, new ShapeSegmentCollection(segments), Kind, IsSmoothJoin, Style); }
        public override ShapeElement Transform(Matrix matrix) {
            return new PathElement(matrix.Transform(Start), new ShapeSegmentCollection(Segments.Select(x => x.Transform(matrix))), Kind, IsSmoothJoin, Style);
        }
    }
    public class GroupElement : ShapeElement {
        GroupElement(ShapeElement[] elements) {
            Elements = new ReadOnlyCollection<ShapeElement>(elements);
        }
        public ReadOnlyCollection<ShapeElement> Elements { get; }
        public static GroupElement Create(ShapeElement[] elements) { return new GroupElement(elements); }
        public override ShapeElement Transform(Matrix matrix) { return new GroupElement(Elements.Select(x => x == null ? null : x.Transform(matrix)).ToArray()); }
    }
    public abstract class ShapeSegment {
        protected ShapeSegment(Point point) {
            Point = point;
        }
        public Point Point { get; }
        protected abstract ShapeSegment WithPoint(Point point);
        public ShapeSegment Rotate(double angle) { return WithPoint(Point.Rotate(angle)); }
        public ShapeSegment Offset(Point offset) { return WithPoint(Point.OffsetPoint(offset)); }
        public ShapeSegment Transform(Matrix matrix) { return WithPoint(matrix.Transform(Point)); }
    }
    public class LineSegment : ShapeSegment {
        public LineSegment(Point point) : base(point) { }
        public static LineSegment Create(Point point) { return new LineSegment(point); }
        public static LineSegment Create(double x, double y) { return new LineSegment(new Point(x, y)); }
        protected override ShapeSegment WithPoint(Point point) { return new LineSegment(point); }
    }
    public class ArcSegment : ShapeSegment {
        ArcSegment(Point point, Size? size, SweepDirectionKind direction) : base(point) {
            Size = size;
            Direction = direction;
        }
        public Size? Size { get; }
        public SweepDirectionKind Direction { get; }
        public static ArcSegment Create(Point point, Size? size, SweepDirectionKind direction) { return new ArcSegment(point, size, direction); }
        public static ArcSegment Create(double x, double y, Size size, SweepDirectionKind direction) { return new ArcSegment(new Point(x, y), size, direction); }
        protected override ShapeSegment WithPoint(Point point) { return new ArcSegment(point, Size, Direction); }
    }
    public class MoveSegment : ShapeSegment {
        public MoveSegment(Point point, GeometryKind kind) : base(point) {
            Kind = kind;
        }
        public GeometryKind Kind { get; }
        public static MoveSegment Create(Point point, GeometryKind kind) { return new MoveSegment(point, kind); }
        protected override ShapeSegment WithPoint(Point point) { return new MoveSegment(point, Kind); }
    }
    public class ShapeSegmentCollection : ReadOnlyCollection<ShapeSegment> {
        public ShapeSegmentCollection(IEnumerable<ShapeSegment> segments) : base(segments.ToList()) { }
        public static explicit operator ShapeSegmentCollection(ShapeSegment[] segments) { return new ShapeSegmentCollection(segments); }
    }
    public class BrokenLineSegment {
    }
}
namespace DevExpress.Diagram.Core.Shapes {
    public class Start : Segment {
        public bool IsNewShape { get; set; }
        public GeometryKind Kind { get; set; }
        public bool IsSmoothJoin { get; set; }
        public double? FillBrightness { get; set; }
        public Color? FillColor { get; set; }
        public Color? StrokeColor { get; set; }
        public double? StrokeThickness { get; set; }
        public DiagramDoubleCollection StrokeDashArray { get; set; }
    }
    public class Line : Segment {
    }
    public class ShapePoint : Segment {
        public Point GetPoint(Native.ShapeLayoutCalculator context) { return context.GetPoint(X, Y); }
    }
    public class UnitCollection : List<double> {
        public static readonly UnitCollection Default = new UnitCollection();
    }
}
namespace DevExpress.Diagram.Core.Shapes.Native {
    // Works out shape template expressions for one shape size and parameter set.
    public class ShapeContext {
        public ShapeContext(Size size, double[] parameters) {
            Size = size;
            Parameters = parameters;
        }
        public Size Size { get; }
        public double[] Parameters { get; }
        // There is no criteria engine here to evaluate template expressions.
        public object Evaluate(CriteriaOperator expression, List<ICustomFunctionOperator> functions) { throw new NotSupportedException("Shape template expressions are not evaluated by the stand-in."); }
    }
    public class ContainerShapeContext : ShapeContext {
        public ContainerShapeContext(Size size, double[] parameters) : base(size, parameters) { }
        public static ICustomFunctionOperator CreateToAbsoluteFunction(Size size) { return new SizeFunction("ToAbsolute"); }
        public static ICustomFunctionOperator CreateToRatioFunction(Size size) { return new SizeFunction("ToRatio"); }
        sealed class SizeFunction : ICustomFunctionOperator {
            public SizeFunction(string name) { Name = name; }
            public string Name { get; }
        }
    }
    public class ShapeLayoutCalculator : ShapeContext {
        public ShapeLayoutCalculator(UnitCollection rows, UnitCollection columns, Size size, ShapeContext context) : base(size, context.Parameters) { }
        public Point GetPoint(CriteriaOperator x, CriteriaOperator y) { return new Point(); }
    }
    public sealed class CreateSizeFunction : ICustomFunctionOperator { public string Name { get { return "CreateSize"; } } }
    public sealed class CreateRectFunction : ICustomFunctionOperator { public string Name { get { return "CreateRect"; } } }
    public sealed class CreatePaddingFunction : ICustomFunctionOperator { public string Name { get { return "CreatePadding"; } } }
}
namespace DevExpress.Diagram.Core.Native {
    public static class LineJumpExtensions {
        // The path with a jump of the style at each junction: where a line piece of the path is one of
        // the connector segments, the jumps (jumpSize long, centred on the junction points) are put in
        // from the piece's start onwards; everything else is kept.
        public static ShapeGeometry GetConnectorShapeWithLineJumps(this PathElement path, IDictionary<ConnectorSegment, IEnumerable<Point>> junctions, Size jumpSize, LineJumpDescription style) {
            var segments = new List<ShapeSegment>();
            Point current = path.Start;
            foreach(ShapeSegment segment in path.Segments) {
                if(segment is LineSegment) {
                    var pair = junctions.FirstOrDefault(x => x.Key.Start == current && x.Key.End == segment.Point);
                    if(pair.Key != null) {
                        Vector direction = segment.Point - current;
                        direction.Normalize();
                        double angle = Math.Atan2(direction.Y, direction.X) * 180 / Math.PI;
                        foreach(Point junction in pair.Value.OrderBy(x => (x - current).Length)) {
                            Point jumpStart = junction - direction * jumpSize.Width / 2;
                            segments.Add(LineSegment.Create(jumpStart));
                            segments.AddRange(style.GetSegments(jumpSize, jumpStart, angle));
                        }
                    }
                }
                segments.Add(segment);
                current = segment.Point;
            }
            return new ShapeGeometry(PathElement.Create(path.Start, segments, path.Kind, path.IsSmoothJoin, path.Style));
        }
    }
}
