/*
 * Builds shape geometry, connection points and text-editor bounds from a template of path segments
 * and expressions, all evaluated against a requested size and parameter array. Each public query
 * first builds a fresh evaluation context through the virtual CreateContext or CreateShapeContext,
 * so subclasses change how expressions resolve by overriding those. GetShape walks the segment
 * list backwards on two stacks, so a new-shape Start closes the segments listed after it into one
 * path. Expression-valued and grid properties are held as typed values, and the XmlSerializer
 * reads and writes them through string proxy properties.
 */
using DevExpress.Data.Filtering;
using DevExpress.Diagram.Core.Shapes.Native;
using DevExpress.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Serialization;
namespace DevExpress.Diagram.Core.Shapes
{
	/// <summary>
	/// XAML child content of the template goes into Segments.
	/// </summary>
	[ContentProperty("Segments")]
	public abstract class BaseShapeTemplate : ShapeTemplateBase
	{
		readonly List<Segment> segmentsCore;
		readonly List<ShapePoint> connectionPointsCore;
		UnitCollection rowsCore;
		UnitCollection columnsCore;
		/// <summary>
		/// Child elements named Start, Arc or Line are deserialized into those segment types, in
		/// document order.
		/// </summary>
		[XmlElement(Type = typeof(Start)), XmlElement(Type = typeof(Arc)), XmlElement(Type = typeof(Line))]
		public List<Segment> Segments { get { return segmentsCore; } }
		public List<ShapePoint> ConnectionPoints { get { return connectionPointsCore; } }
		[XmlIgnore, TypeConverter(typeof(DevExpress.Diagram.Core.TypeConverters.CriteriaOperatorConverter))]
		public CriteriaOperator EditorBounds { get; set; }
		[XmlIgnore]
		public DiagramItemStyleId Style { get; set; }
		/// <summary>
		/// An unset or null-assigned value reads back as UnitCollection.Default, so layout always
		/// gets a grid.
		/// </summary>
		[XmlIgnore]
		public UnitCollection Rows { get { return rowsCore ?? UnitCollection.Default; } set { rowsCore = value; } }
		[XmlIgnore]
		public UnitCollection Columns { get { return columnsCore ?? UnitCollection.Default; } set { columnsCore = value; } }
		/// <summary>
		/// The typed properties are XmlIgnore, so these string proxies carry them as attributes;
		/// XmlSerializer omits an attribute whose string equals the DefaultValue, "" here and "*"
		/// for Rows and Columns.
		/// </summary>
		[DefaultValue(""), XmlAttribute(AttributeName = "EditorBounds"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___EditorBounds { get { return XmlConversions.CriteriaOperatorToString(EditorBounds); } set { EditorBounds = XmlConversions.CriteriaOperatorFromString(value); } }
		[DefaultValue(""), XmlAttribute(AttributeName = "Style"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Style { get { return XmlConversions.DiagramItemStyleIdToString(Style); } set { Style = XmlConversions.DiagramItemStyleIdFromString(value); } }
		[DefaultValue("*"), XmlAttribute(AttributeName = "Rows"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Rows { get { return XmlConversions.UnitCollectionToString(Rows); } set { Rows = XmlConversions.UnitCollectionFromString(value); } }
		[DefaultValue("*"), XmlAttribute(AttributeName = "Columns"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Columns { get { return XmlConversions.UnitCollectionToString(Columns); } set { Columns = XmlConversions.UnitCollectionFromString(value); } }
		public BaseShapeTemplate()
		{
			this.segmentsCore = new List<Segment>();
			this.connectionPointsCore = new List<ShapePoint>();
		}
		internal abstract ShapeDescriptionBase CreateDescription(Func<string, string> getShapeName);
		/// <summary>
		/// Walks segments from last to first so each Stack.ToArray, which lists newest first, comes
		/// out in original order. For [Start A (new), Line B, Line C, Start D (new), Arc E] the
		/// walk yields path D with [E], then path A with [B, C], and the path stack gives [A, D].
		/// Segments before the first new-shape Start stay on the stack and are not emitted.
		/// </summary>
		internal static ShapeElement CreateShape(IEnumerable<Segment> segments, ShapeLayoutCalculator context)
		{
			Stack<PathElement> paths = new Stack<PathElement>();
			Stack<ShapeSegment> shape = new Stack<ShapeSegment>();
			var matcher = GetMatcher(
				line => shape.Push(new LineSegment(context.GetPoint(line.X, line.Y))),
				arc => shape.Push(ArcToArcSegment(arc, context)),
				start => {
					// A new-shape Start closes the figure: its point, kind and style head the
					// path, and the stack is cleared for the preceding figure.
					if(start.IsNewShape) {
						var elementStyle = new PathElementStyle(start.FillBrightness, start.FillColor, start.StrokeColor, start.StrokeThickness, start.StrokeDashArray);
						paths.Push(PathElement.Create(context.GetPoint(start.X, start.Y), shape.ToArray(), start.Kind, start.IsSmoothJoin, elementStyle));
						shape.Clear();
					} else shape.Push(new MoveSegment(context.GetPoint(start.X, start.Y), start.Kind));
				});
			segments.Reverse().ForEach(segment => matcher(segment));
			return CreateGeometry(paths.ToArray());
		}
		/// <summary>
		/// No paths gives null, one path is returned as is, and several are wrapped in a group.
		/// </summary>
		internal static ShapeElement CreateGeometry(IList<PathElement> elements)
		{
			if(elements.Count == 0)
				return null;
			return elements.Count == 1 ? elements.First() : GroupElement.Create(elements.ToArray());
		}
		static Action<Segment> GetMatcher(Action<Line> line, Action<Arc> arc, Action<Start> start)
		{
			// Each type is tested separately, so a segment of any other type falls through and is
			// ignored.
			return elem =>
			{
				if(elem is Line)
					line((Line)elem);
				if(elem is Arc)
					arc((Arc)elem);
				if(elem is Start)
					start((Start)elem);
			};
		}
		static ArcSegment ArcToArcSegment(Arc arc, ShapeLayoutCalculator context)
		{
			// An arc without a Size expression passes null, leaving ArcSegment.Create to choose
			// the size; otherwise the expression is evaluated with a size-building function
			// available.
			Size? size = null;
			if(!ReferenceEquals(arc.Size, null))
				size = (Size)context.Evaluate(arc.Size, new List<ICustomFunctionOperator> { new CreateSizeFunction() });
			return ArcSegment.Create(context.GetPoint(arc.X, arc.Y), size, arc.Direction);
		}
		internal static IEnumerable<Point> GetConnectionPoints(List<ShapePoint> connectionPoints, ShapeLayoutCalculator context)
		{
			return connectionPoints.Select(x => x.GetPoint(context));
		}
		/// <summary>
		/// Adds the Rows and Columns grid around the plain shape context, so segment and
		/// connection-point coordinates resolve against that grid.
		/// </summary>
		internal virtual ShapeLayoutCalculator CreateContext(Size size, double[] parameters)
		{
			var context = CreateShapeContext(size, parameters);
			return new ShapeLayoutCalculator(Rows, Columns, size, context);
		}
		internal virtual ShapeContext CreateShapeContext(Size size, double[] parameters)
		{
			return new ShapeContext(size, parameters);
		}
		public ShapeGeometry GetShape(Size size, double[] parameters)
		{
			ShapeLayoutCalculator context = CreateContext(size, parameters);
			return (ShapeGeometry)CreateShape(Segments, context);
		}
		public IEnumerable<Point> GetConnectionPoints(Size size, double[] parameters)
		{
			return GetConnectionPoints(ConnectionPoints, CreateContext(size, parameters));
		}
		/// <summary>
		/// Uses the plain shape context without the grid; the expression may call a
		/// rectangle-building function and must evaluate to a Rect.
		/// </summary>
		public Rect GetEditorBounds(Size size, double[] parameters)
		{
			if(ReferenceEquals(EditorBounds, null))
				return GetDefaultEditorBounds(size, parameters);
			var context = CreateShapeContext(size, parameters);
			return (Rect)context.Evaluate(EditorBounds, new List<ICustomFunctionOperator> { new CreateRectFunction() });
		}
		/// <summary>
		/// Defaults to the whole shape, from the origin to the given size.
		/// </summary>
		internal virtual Rect GetDefaultEditorBounds(Size size, double[] parameters)
		{
			return new Rect(new Point(), size);
		}
	}
}
