// Stands in for the chart object model of DevExpress XtraCharts (DevExpress.XtraCharts, DevExpress.Charts.Core):
// chart elements, series and points, diagrams, panes, axes, annotations, palettes and their collections, as the
// report designer's own chart items use them. Plain: properties keep their values and collections hold what is
// added; nothing is calculated, hit-tested or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Charts.Native;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts
{
    public abstract class ChartElement : ICloneable, IOwnedElement
    {
        public ChartElement Owner { get; set; }
        object IOwnedElement.Owner { get { return Owner; } }

        public virtual object Clone() { return MemberwiseClone(); }

        /// <summary>Takes the values of another element of the same kind.</summary>
        public virtual void Assign(ChartElement element)
        {
            if (element == null || element.GetType() != GetType())
                return;
            foreach (var property in GetType().GetProperties().Where(x => x.CanRead && x.CanWrite && x.GetIndexParameters().Length == 0))
                property.SetValue(this, property.GetValue(element, null), null);
        }
    }

    public abstract class ChartElementNamed : ChartElement, INamedElement
    {
        public string Name { get; set; }
        string INamedElement.NamePrefix { get { return GetType().Name; } }
    }

    public class SeriesBase : ChartElementNamed
    {
        public string ArgumentDataMember { get; set; }
        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();
        public string ColorDataMember { get; set; }
        public string ToolTipHintDataMember { get; set; }
        public ScaleType ValueScaleType { get; set; } = ScaleType.Numerical;
        public bool Visible { get; set; } = true;
    }

    public class ValueDataMemberCollection : List<string>
    {
        public ValueDataMemberCollection() { Add(string.Empty); }
    }

    public class Series : SeriesBase, ISeries
    {
        public Series() { }
        public Series(string name, ViewType viewType) { Name = name; ViewType = viewType; }

        public ViewType ViewType { get; set; }
        public bool IsAutoCreated { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
    }

    public enum ViewType
    {
        Bar,
        Line,
        Pie,
        Area,
        Point,
    }

    public class SeriesPoint : ChartElement, ISeriesPoint
    {
        public string Argument { get; set; }
        public double[] Values { get; set; } = new double[1];
        public DateTime[] DateTimeValues { get; set; } = new DateTime[1];
        public Color Color { get; set; }
        public bool IsEmpty { get; set; }
        public AnnotationCollection Annotations { get; } = new AnnotationCollection();
    }

    public class SeriesPointCollection : BindingList<SeriesPoint>, IList<ISeriesPoint>
    {
        ISeriesPoint IList<ISeriesPoint>.this[int index] { get { return this[index]; } set { this[index] = (SeriesPoint)value; } }
        bool ICollection<ISeriesPoint>.IsReadOnly { get { return false; } }
        int IList<ISeriesPoint>.IndexOf(ISeriesPoint item) { return IndexOf(item as SeriesPoint); }
        void IList<ISeriesPoint>.Insert(int index, ISeriesPoint item) { Insert(index, (SeriesPoint)item); }
        void ICollection<ISeriesPoint>.Add(ISeriesPoint item) { Add((SeriesPoint)item); }
        bool ICollection<ISeriesPoint>.Contains(ISeriesPoint item) { return Contains(item as SeriesPoint); }
        void ICollection<ISeriesPoint>.CopyTo(ISeriesPoint[] array, int arrayIndex) { foreach (SeriesPoint point in this) array[arrayIndex++] = point; }
        bool ICollection<ISeriesPoint>.Remove(ISeriesPoint item) { return Remove(item as SeriesPoint); }
        IEnumerator<ISeriesPoint> IEnumerable<ISeriesPoint>.GetEnumerator() { return this.Cast<ISeriesPoint>().GetEnumerator(); }
    }
    public class SeriesCollection : List<Series> { }
    public class SeriesTitle : ChartElement { }
    public class SeriesTitleCollection : List<SeriesTitle> { }
    public abstract class SeriesViewBase : ChartElement { }

    public abstract class SimpleDiagramSeriesViewBase : SeriesViewBase
    {
        public SeriesTitleCollection Titles { get; } = new SeriesTitleCollection();
    }

    public abstract class Diagram : ChartElement { }
    public abstract class Diagram3D : Diagram { }

    public class XYDiagram2D : Diagram
    {
        public XYDiagramDefaultPane DefaultPane { get; } = new XYDiagramDefaultPane();
        public XYDiagramPaneCollection Panes { get; } = new XYDiagramPaneCollection();
    }

    public class XYDiagram : XYDiagram2D { }

    public class SwiftPlotDiagram : XYDiagram2D
    {
        public SwiftPlotDiagramAxisX AxisX { get; } = new SwiftPlotDiagramAxisX();
        public SwiftPlotDiagramAxisY AxisY { get; } = new SwiftPlotDiagramAxisY();
        public List<SwiftPlotDiagramSecondaryAxisX> SecondaryAxesX { get; } = new List<SwiftPlotDiagramSecondaryAxisX>();
        public List<SwiftPlotDiagramSecondaryAxisY> SecondaryAxesY { get; } = new List<SwiftPlotDiagramSecondaryAxisY>();
    }

    public class XYDiagram3D : Diagram3D
    {
        public AxisX3D AxisX { get; } = new AxisX3D();
        public AxisY3D AxisY { get; } = new AxisY3D();
    }

    public abstract class XYDiagramPaneBase : ChartElementNamed
    {
        public AnnotationCollection Annotations { get; } = new AnnotationCollection();
    }

    public class XYDiagramPane : XYDiagramPaneBase { }
    public class XYDiagramDefaultPane : XYDiagramPaneBase { }
    public class XYDiagramPaneCollection : List<XYDiagramPane> { }

    public abstract class AxisBase : ChartElementNamed { }

    public abstract class Axis2D : AxisBase
    {
        public List<ConstantLine> ConstantLines { get; } = new List<ConstantLine>();
        public List<Strip> Strips { get; } = new List<Strip>();
        /// <summary>For each pane the axis has been set for, whether it is shown there.</summary>
        public Hashtable VisibilityInPanes { get; } = new Hashtable();
        public void SetVisibilityInPane(bool visible, XYDiagramPaneBase pane) { VisibilityInPanes[pane] = visible; }
    }

    public abstract class Axis : Axis2D
    {
        public List<ScaleBreak> ScaleBreaks { get; } = new List<ScaleBreak>();
    }

    public class AxisX : Axis { }
    public class AxisY : Axis { }
    public class SecondaryAxisX : AxisX { }
    public class SecondaryAxisY : AxisY { }
    public abstract class Axis3D : AxisBase { }
    public class AxisX3D : Axis3D { }
    public class AxisY3D : Axis3D { }
    public abstract class SwiftPlotDiagramAxis : Axis2D { }
    public class SwiftPlotDiagramAxisX : SwiftPlotDiagramAxis { }
    public class SwiftPlotDiagramAxisY : SwiftPlotDiagramAxis { }
    public class SwiftPlotDiagramSecondaryAxisX : SwiftPlotDiagramAxisX { }
    public class SwiftPlotDiagramSecondaryAxisY : SwiftPlotDiagramAxisY { }
    public class ConstantLine : ChartElementNamed { }
    public class Strip : ChartElementNamed { }
    public class ScaleBreak : ChartElementNamed { }
    public class CustomAxisLabel : ChartElementNamed { }

    public class CustomLegendItem : ChartElementNamed
    {
        public CustomLegendItem() { }
        public CustomLegendItem(string name) { Name = name; }
    }

    public class Indicator : ChartElementNamed { }

    public abstract class Annotation : ChartElementNamed
    {
        public AnnotationAnchorPoint AnchorPoint { get; set; } = new ChartAnchorPoint();
        public AnnotationShapePosition ShapePosition { get; set; } = new RelativePosition();
        public RectangularBorder Border { get; } = new RectangularBorder();
        public FillStyle2D FillStyle { get; } = new FillStyle2D();
        public Shadow Shadow { get; } = new Shadow();
        public RectangleIndents Padding { get; } = new RectangleIndents();
        public int ShapeFillet { get; set; }
        public int ZOrder { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class TextAnnotation : Annotation
    {
        public Font Font { get; set; }
        public bool AutoSize { get; set; } = true;
        public string[] Lines { get; set; } = new string[0];
    }

    public class ImageAnnotation : Annotation
    {
        public Image Image { get; set; }
    }

    public abstract class AnnotationAnchorPoint : ChartElement { }
    public class ChartAnchorPoint : AnnotationAnchorPoint { }

    public class PaneAnchorPoint : AnnotationAnchorPoint
    {
        public XYDiagramPaneBase Pane { get; set; }
    }

    public class SeriesPointAnchorPoint : AnnotationAnchorPoint
    {
        public SeriesPoint SeriesPoint { get; set; }
    }

    public abstract class AnnotationShapePosition : ChartElement { }
    public class FreePosition : AnnotationShapePosition { }
    public class RelativePosition : AnnotationShapePosition { }

    /// <summary>Annotations of one owner (a chart, pane or series point).</summary>
    public abstract class AnnotationCollectionBase : ChartCollectionBase, IAnnotationCollection
    {
        public object Owner { get; set; }
        public Annotation this[int index] { get { return (Annotation)List[index]; } }
        public int IndexOf(Annotation annotation) { return List.IndexOf(annotation); }
        public bool Contains(Annotation annotation) { return List.Contains(annotation); }
        public void Add(Annotation annotation) { List.Add(annotation); }
        public void Insert(int index, Annotation annotation) { List.Insert(index, annotation); }
        public void Remove(Annotation annotation) { List.Remove(annotation); }

        /// <summary>The prefix followed by the first number that no annotation's name uses yet.</summary>
        public string GenerateName(string prefix)
        {
            for (int i = 1; ; i++)
            {
                string name = prefix + i;
                if (!List.Cast<Annotation>().Any(x => x.Name == name))
                    return name;
            }
        }
    }

    public class AnnotationCollection : AnnotationCollectionBase { }
    public class AnnotationRepository : AnnotationCollectionBase { }

    public class Legend : ChartElementNamed { }
    public class LegendCollection : List<Legend> { }
    public class ChartTitle : ChartElement { }
    public class ChartTitleCollection : List<ChartTitle> { }

    public class RectangularBorder : ChartElement
    {
        public Color Color { get; set; }
        public int Thickness { get; set; } = 1;
        public DevExpress.Utils.DefaultBoolean Visibility { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
    }

    public class FillStyle2D : ChartElement { }
    public class Shadow : ChartElement { }
    public class RectangleIndents : ChartElement { }
    public class ChartOptionsPrint : ChartElement { }

    public class PaletteEntry : ChartElement
    {
        public PaletteEntry(Color color) { Color = color; Color2 = color; }
        public Color Color { get; set; }
        public Color Color2 { get; set; }
    }

    /// <summary>A named list of colours that series take in turn.</summary>
    public class Palette : CollectionBase, ICloneable, IPalette
    {
        public static PaletteEntry EmptyPaletteColor { get { return new PaletteEntry(Color.Empty); } }

        public Palette(string name) { Name = name; DisplayName = name; }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public bool Predefined { get; set; }
        public bool IsEmpty { get { return Count == 0; } }
        public PaletteEntry this[int index] { get { return (PaletteEntry)List[index]; } }
        public void Add(PaletteEntry entry) { List.Add(entry); }

        public object Clone()
        {
            var palette = new Palette(Name) { Predefined = false };
            foreach (PaletteEntry entry in List)
                palette.Add(new PaletteEntry(entry.Color) { Color2 = entry.Color2 });
            return palette;
        }

        void IPalette.SetName(string name) { Name = name; }
        void IPalette.SetDisplayName(string name) { DisplayName = name; }
        void IPalette.AddDefaultColorIfEmpty() { if (IsEmpty) Add(new PaletteEntry(Color.Gray)); }
    }

    /// <summary>The predefined palettes followed by the user's, each name once.</summary>
    public class PaletteRepository : List<Palette>, IPaletteRepository
    {
        public string[] PaletteNames { get { return this.Select(x => x.Name).ToArray(); } }
        public int PredefinedCount { get { return this.Count(x => x.Predefined); } }

        void IPaletteRepository.ReRegisterPalette(Palette palette)
        {
            if (this.Any(x => x != palette && x.Name == palette.Name))
                throw new ArgumentException("A palette with this name already exists.");
        }
    }

    public enum ScaleType
    {
        Qualitative,
        Numerical,
        DateTime,
        Auto,
    }

    public enum ZoomingKind
    {
        Mouse,
        Keyboard,
    }

    public class HotTrackEventArgs : EventArgs
    {
        public HotTrackEventArgs(object obj) { Object = obj; }
        public object Object { get; private set; }
    }

    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);
}

namespace DevExpress.XtraCharts.Native
{
    /// <summary>The chart behind a chart control: its view, diagram and the calls the designer makes at a point.</summary>
    public class Chart
    {
        public ChartViewController ViewController { get; } = new ChartViewController();
        public ChartHitTestController HitTestController { get; } = new ChartHitTestController();
        public Diagram Diagram { get; set; }
        public RectangularBorder Border { get; } = new RectangularBorder();
        public ChartOptionsPrint OptionsPrint { get; } = new ChartOptionsPrint();
        public bool AnimationInProgress { get { return false; } }
        public void HighlightObjectsAt(Point point) { }
        public void SelectObjectsAt(Point point) { }
        public void SelectHitTestable(ChartElement element) { }
        public bool CanZoom(Point point) { return false; }
        public void Zoom(int delta, ZoomingKind kind, object center) { }
    }

    public class ChartViewController
    {
        public void Update() { }
        public void OnEndLoading() { }
    }

    public class ChartHitTestController
    {
        /// <summary>The chart area under the point that shows a special cursor; none, as nothing is drawn.</summary>
        public ChartFocusedArea FindSpecificCursorArea(Point point) { return null; }
    }

    public class ChartFocusedArea
    {
        public object Element { get; set; }
    }

    public interface IChartInteractionProvider
    {
        event HotTrackEventHandler ObjectHotTracked;
        event HotTrackEventHandler ObjectSelected;
    }

    public abstract class ChartCollectionBase : CollectionBase { }

    public interface IAnnotationCollection
    {
        object Owner { get; }
        Annotation this[int index] { get; }
        int IndexOf(Annotation annotation);
        bool Contains(Annotation annotation);
        void Remove(Annotation annotation);
    }

    public interface IOwnedElement
    {
        object Owner { get; }
    }

    public interface IAnnotationDragElement { }

    public interface INamedElement
    {
        string NamePrefix { get; }
    }

    public interface IPalette
    {
        void SetName(string name);
        void SetDisplayName(string name);
        void AddDefaultColorIfEmpty();
    }

    public interface IPaletteRepository
    {
        int PredefinedCount { get; }
        void ReRegisterPalette(Palette palette);
    }

    public static class CommonUtils
    {
        /// <summary>The chart an element belongs to, by its owners.</summary>
        public static Chart FindOwnerChart(ChartElement element)
        {
            return FindChartContainer(element) as Chart;
        }

        /// <summary>The outermost owner of an element: the chart or chart control that holds it.</summary>
        public static object FindChartContainer(ChartElement element)
        {
            object current = element;
            while (current is IOwnedElement && ((IOwnedElement)current).Owner != null)
                current = ((IOwnedElement)current).Owner;
            return current;
        }
    }

    public static class AnnotationHelper
    {
        public static ChartAnchorPoint CreateChartAnchorPoint(Annotation annotation, Chart chart) { return new ChartAnchorPoint { Owner = annotation }; }
        public static PaneAnchorPoint CreatePaneAnchorPoint(Annotation annotation, Chart chart) { return new PaneAnchorPoint { Owner = annotation }; }
        public static FreePosition CreateFreePosition(Annotation annotation, Chart chart) { return new FreePosition { Owner = annotation }; }
        public static RelativePosition CreateRelativePosition(Annotation annotation) { return new RelativePosition { Owner = annotation }; }

        /// <summary>A pane anchor needs a chart with an XY diagram.</summary>
        public static bool IsPaneAnchorPointSupported(Annotation annotation)
        {
            return FindChartDiagram(annotation) is XYDiagram2D;
        }

        /// <summary>A series point anchor needs a chart with a diagram.</summary>
        public static bool IsSeriesPointAnchorPointSupported(Annotation annotation)
        {
            return FindChartDiagram(annotation) != null;
        }

        static Diagram FindChartDiagram(Annotation annotation)
        {
            Chart chart = CommonUtils.FindOwnerChart(annotation);
            return chart == null ? null : chart.Diagram;
        }
    }

    public static class StringResourcesUtils
    {
        /// <summary>The name an anchor point or shape position is shown with: its kind.</summary>
        public static string GetStringId(object element)
        {
            return element == null ? string.Empty : element.GetType().Name;
        }
    }

    public static class ImageResourcesUtils
    {
        /// <summary>The picture of an anchor point or shape position kind; a blank 16x16 picture.</summary>
        public static Image GetImageFromResources(object element) { return new Bitmap(16, 16); }
    }

    public static class NameGenerator
    {
        /// <summary>The base name, or the base name followed by the first number that makes it unused.</summary>
        public static string UniqueName(string baseName, IEnumerable<string> usedNames)
        {
            var used = new HashSet<string>(usedNames);
            if (!used.Contains(baseName))
                return baseName;
            for (int i = 1; ; i++)
                if (!used.Contains(baseName + " " + i))
                    return baseName + " " + i;
        }
    }

    /// <summary>Writes a palette as lines: its name, then one ARGB value a colour; reads the same.</summary>
    public static class PaletteSerializer
    {
        public static Palette LoadFromStream(object owner, System.IO.Stream stream)
        {
            var reader = new System.IO.StreamReader(stream);
            string name = reader.ReadLine();
            if (name == null)
                return null;
            var palette = new Palette(name);
            string line;
            while ((line = reader.ReadLine()) != null)
                if (line.Length > 0)
                    palette.Add(new PaletteEntry(Color.FromArgb(int.Parse(line, System.Globalization.NumberStyles.HexNumber))));
            return palette;
        }

        public static void SaveToStream(Palette palette, System.IO.Stream stream)
        {
            var writer = new System.IO.StreamWriter(stream);
            writer.WriteLine(palette.Name);
            foreach (PaletteEntry entry in palette)
                writer.WriteLine(entry.Color.ToArgb().ToString("X8"));
            writer.Flush();
        }

        public static void SetPaletteName(Palette palette, string name)
        {
            IPalette p = palette;
            p.SetName(name);
            p.SetDisplayName(name);
        }
    }

    public static class SeriesViewFactory
    {
        public static ViewType DefaultViewType { get { return ViewType.Bar; } }
    }

    public static class SeriesDataBindingUtils
    {
        /// <summary>The data source a series takes its points from: the chart control's, found through the owners.</summary>
        public static object GetDataSource(SeriesBase series)
        {
            var chart = CommonUtils.FindChartContainer(series) as IChartDataContainer;
            return chart == null ? null : chart.DataSource;
        }

        public static string GetDataMember(SeriesBase series)
        {
            var chart = CommonUtils.FindChartContainer(series) as IChartDataContainer;
            return chart == null ? null : chart.SeriesDataMember;
        }
    }

    /// <summary>A chart control's data binding, as its series see it.</summary>
    public interface IChartDataContainer
    {
        object DataSource { get; }
        string SeriesDataMember { get; }
    }
}

namespace DevExpress.XtraCharts.Localization
{
    public enum ChartStringId
    {
        ChartAnchorPaneWarning,
        ChartAnchorPointWarning,
        MsgNewName,
        PaletteName,
    }

    public static class ChartLocalizer
    {
        static readonly Dictionary<ChartStringId, string> texts = new Dictionary<ChartStringId, string>
        {
            { ChartStringId.ChartAnchorPaneWarning, "A pane anchor point needs a chart with an XY diagram." },
            { ChartStringId.ChartAnchorPointWarning, "A series point anchor point needs a chart with a diagram." },
            { ChartStringId.MsgNewName, "New Item" },
            { ChartStringId.PaletteName, "Palette" },
        };

        public static string GetString(ChartStringId id) { return texts[id]; }
    }
}

namespace DevExpress.XtraCharts.Design
{
    public static class ChartDesignHelper
    {
        /// <summary>Gives a new series the value scale its view needs by default; every view here takes the series' own.</summary>
        public static void InitializeDefaultGanttScaleType(Series series) { }
    }
}

namespace DevExpress.Charts.Native
{
    public interface ISeries
    {
        bool Visible { get; }
    }

    public interface ISeriesPoint { }
}
