// Stands in for the report object model of DevExpress XtraReports (DevExpress.XtraReports.UI): controls, bands,
// the report base, tables, charts, subreports and their option objects, as the report designer's own classes
// use them. Plain: properties keep their values and collections hold what is added; nothing is laid out,
// printed or rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        XRControlCollection controls;

        public string Name { get; set; }
        public string Text { get; set; }
        public float Dpi { get; set; } = 100f;
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; } = 1f;
        public Color BorderColor { get; set; }
        public BorderDashStyle BorderDashStyle { get; set; }
        public PointFloat LocationFloat { get; set; }
        public VerticalAnchorStyles AnchorVertical { get; set; }
        public HorizontalAnchorStyles AnchorHorizontal { get; set; }
        int layoutSuspended;
        /// <summary>Holds the control's own layout while several layout values change.</summary>
        public void SuspendLayout() { layoutSuspended++; }
        public void ResumeLayout() { if (layoutSuspended > 0) layoutSuspended--; }
        public float WidthF { get; set; }
        public float HeightF { get; set; }
        public SizeF SizeF
        {
            get { return new SizeF(WidthF, HeightF); }
            set { WidthF = value.Width; HeightF = value.Height; }
        }
        public XRControl Parent { get; internal set; }
        public XRControlCollection Controls { get { return controls ?? (controls = new XRControlCollection(this)); } }
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public FormattingRuleCollection FormattingRules { get; } = new FormattingRuleCollection();
        public XRControlStyles Styles { get; } = new XRControlStyles();
        public XRControlStyle InnerStyle { get; } = new XRControlStyle();
        /// <summary>The size a new control gets, in hundredths of an inch.</summary>
        public virtual double DefaultWidth { get { return 100; } }
        public virtual double DefaultHeight { get { return 25; } }

        /// <summary>The report this control belongs to: the nearest report base among its parents.</summary>
        public virtual XtraReportBase Report
        {
            get
            {
                for (XRControl parent = Parent; parent != null; parent = parent.Parent)
                {
                    XtraReportBase report = parent as XtraReportBase;
                    if (report != null)
                        return report;
                }
                return null;
            }
        }

        public void ResetFont() { InnerStyle.IsSetFont = false; }
        public void ResetForeColor() { InnerStyle.IsSetForeColor = false; }
        public void ResetTextAlignment() { InnerStyle.IsSetTextAlignment = false; }

        public void AssignStyle(XRControlStyle style)
        {
            InnerStyle.IsSetFont = style.IsSetFont;
            InnerStyle.IsSetForeColor = style.IsSetForeColor;
            InnerStyle.IsSetTextAlignment = style.IsSetTextAlignment;
        }
    }

    public class XRControlCollection : List<XRControl>
    {
        readonly XRControl owner;

        public XRControlCollection(XRControl owner) { this.owner = owner; }

        public new void Add(XRControl control)
        {
            control.Parent = owner;
            base.Add(control);
        }
    }

    public class XRControlStyles
    {
        public XRControlStyle Style { get; set; }
        public XRControlStyle EvenStyle { get; set; }
        public XRControlStyle OddStyle { get; set; }
    }

    public abstract class Band : XRControl
    {
        public abstract BandKind BandKind { get; }
        public SubBandCollection SubBands { get; } = new SubBandCollection();
    }

    public class XtraReportBase : Band, DevExpress.XtraReports.Native.IDataContainer
    {
        public object GetEffectiveDataSource() { return DevExpress.XtraReports.Native.ReportHelper.GetEffectiveDataSource(this); }
        /// <summary>The report's data: a list of row objects (or one object).</summary>
        public object DataSource { get; set; }
        public string DataMember { get; set; } = string.Empty;
        public BandCollection Bands { get { return bands ?? (bands = new BandCollection(this)); } }
        BandCollection bands;
        public override BandKind BandKind { get { return BandKind.DetailReport; } }
    }

    public partial class XtraReport : XtraReportBase
    {
        public static readonly Size DefaultPageSize = new Size(850, 1100);

        public static XtraReport GetDefaultReport() { return new XtraReport(); }

        public string DisplayName { get; set; } = string.Empty;
        public ReportUnit ReportUnit { get; set; }
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public bool Landscape { get; set; }
        public Size PageSize { get; set; } = DefaultPageSize;
        public int PageWidth { get { return PageSize.Width; } set { PageSize = new Size(value, PageSize.Height); } }
        public int PageHeight { get { return PageSize.Height; } set { PageSize = new Size(PageSize.Width, value); } }
        public string PrinterName { get; set; } = string.Empty;
        public string PaperName { get; set; } = string.Empty;
        public SnappingMode SnappingMode { get; set; } = SnappingMode.SnapLines;
        public float SnapGridSize { get; set; } = 12.5f;
        public ScriptLanguage ScriptLanguage { get; set; }
        public string ScriptsSource { get; set; } = string.Empty;
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public CalculatedFieldCollection CalculatedFields { get; } = new CalculatedFieldCollection();
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();
        public FormattingRuleSheet FormattingRuleSheet { get; } = new FormattingRuleSheet();
        public ComponentStorage ComponentStorage { get; } = new ComponentStorage();
        public XRCrossBandControlCollection CrossBandControls { get; } = new XRCrossBandControlCollection();
        public ReportPrintOptions ReportPrintOptions { get; } = new ReportPrintOptions();
        public DevExpress.XtraReports.Native.Parameters.ParametersDataSource ParametersDataSource { get { return parametersDataSource ?? (parametersDataSource = new DevExpress.XtraReports.Native.Parameters.ParametersDataSource(Parameters)); } }
        DevExpress.XtraReports.Native.Parameters.ParametersDataSource parametersDataSource;
        public PrintingSystemBase PrintingSystem { get { return printingSystem ?? (printingSystem = new PrintingSystemBase()); } }
        PrintingSystemBase printingSystem;

        /// <summary>Every control of the report, its bands' controls and theirs, of the given type.</summary>
        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            return Bands.Cast<XRControl>().SelectMany(Flatten).OfType<T>();
        }

        static IEnumerable<XRControl> Flatten(XRControl control)
        {
            yield return control;
            foreach (XRControl child in control.Controls.SelectMany(Flatten))
                yield return child;
        }

        public bool IsAttachedRule(FormattingRule rule)
        {
            return FormattingRules.Contains(rule) || AllControls<XRControl>().Any(x => x.FormattingRules.Contains(rule));
        }

        public bool IsAttachedStyle(XRControlStyle style)
        {
            return AllControls<XRControl>().Any(x => x.Styles.Style == style || x.Styles.EvenStyle == style || x.Styles.OddStyle == style);
        }
    }

    public enum ReportUnit
    {
        HundredthsOfAnInch,
        TenthsOfAMillimeter,
        Pixels,
    }

    public class BandCollection : List<Band>
    {
        readonly XtraReportBase owner;

        public BandCollection(XtraReportBase owner) { this.owner = owner; }

        /// <summary>The band of the given kind, or null.</summary>
        public Band this[BandKind kind] { get { return this.FirstOrDefault(x => x.BandKind == kind); } }

        public new void Add(Band band)
        {
            band.Parent = owner;
            base.Add(band);
        }
    }

    public class DetailReportBand : XtraReportBase { }
    public class TopMarginBand : Band { public override BandKind BandKind { get { return BandKind.TopMargin; } } }
    public class BottomMarginBand : Band { public override BandKind BandKind { get { return BandKind.BottomMargin; } } }
    public class DetailBand : Band { public override BandKind BandKind { get { return BandKind.Detail; } } }
    public class GroupHeaderBand : Band { public override BandKind BandKind { get { return BandKind.GroupHeader; } } }
    public class SubBand : Band { public override BandKind BandKind { get { return BandKind.SubBand; } } }
    public class SubBandCollection : List<SubBand> { }

    public enum BandKind
    {
        TopMargin,
        ReportHeader,
        PageHeader,
        GroupHeader,
        Detail,
        DetailReport,
        GroupFooter,
        ReportFooter,
        PageFooter,
        BottomMargin,
        SubBand,
    }

    public class XRLabel : XRControl
    {
        public TextEditOptions EditOptions { get; } = new TextEditOptions();
        public override double DefaultHeight { get { return 23; } }
    }

    public class XRCheckBox : XRControl
    {
        public CheckEditOptions EditOptions { get; } = new CheckEditOptions();
    }

    public class XRBarCode : XRControl
    {
        public BarCodeGeneratorBase Symbology { get; set; }
    }

    public class XRPanel : XRControl { }

    public class XRChart : XRControl, ISupportInitialize, DevExpress.XtraCharts.Native.IChartInteractionProvider, DevExpress.XtraCharts.Native.IChartDataContainer, DevExpress.XtraReports.Native.IDataContainer
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public object GetEffectiveDataSource() { return DataSource ?? DevExpress.XtraReports.Native.ReportHelper.GetEffectiveDataSource(Report); }
        public event HotTrackEventHandler ObjectHotTracked;
        public event HotTrackEventHandler ObjectSelected;
        public DevExpress.XtraCharts.Native.Chart Chart { get; } = new DevExpress.XtraCharts.Native.Chart();
        public SeriesCollection Series { get; } = new SeriesCollection();
        public SeriesBase SeriesTemplate { get; } = new SeriesBase();
        public string SeriesDataMember { get; set; }
        public Diagram Diagram { get; set; }
        public Legend Legend { get; } = new Legend();
        public LegendCollection Legends { get; } = new LegendCollection();
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public AnnotationCollection Annotations { get; } = new AnnotationCollection();
        public AnnotationRepository AnnotationRepository { get; } = new AnnotationRepository();
        public PaletteRepository PaletteRepository { get; } = new PaletteRepository();
        public PaletteRepository IndicatorsPaletteRepository { get; } = new PaletteRepository();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SubreportBase : XRControl
    {
        public XtraReport ReportSource { get; set; }
    }

    public class XRSubreport : SubreportBase
    {
        public ParameterBindingCollection ParameterBindings { get; } = new ParameterBindingCollection();

        /// <summary>The subreport, the report it shows, and whether that report was made here.</summary>
        public Tuple<XRSubreport, XtraReport, bool> CreateReportContainer()
        {
            return ReportSource != null ? Tuple.Create(this, ReportSource, false) : Tuple.Create(this, new XtraReport(), true);
        }
    }

    [Flags]
    public enum VerticalAnchorStyles { None = 0, Top = 1, Bottom = 2, Both = 3 }
    [Flags]
    public enum HorizontalAnchorStyles { None = 0, Left = 1, Right = 2, Both = 3 }
    public enum SnappingMode { None, SnapLines, SnapToGrid, SnapToGridAndSnapLines }

    public enum CellInsertPosition
    {
        Before,
        After,
    }

    public class XRTable : XRControl, IEnumerable
    {
        public XRTableRowCollection Rows { get { return rows ?? (rows = new XRTableRowCollection(this)); } }
        XRTableRowCollection rows;

        public XRTableRow CreateRow() { return new XRTableRow(); }

        /// <summary>The cells of every row that share the given cell's left edge.</summary>
        public IEnumerable<XRTableCell> GetAlignedCells(XRTableCell cell, CellInsertPosition position)
        {
            float edge = Left(cell, position);
            return Rows.SelectMany(row => row.Cells.Cast<XRTableCell>()).Where(x => Math.Abs(Left(x, position) - edge) < 0.01f).ToList();
        }

        static float Left(XRTableCell cell, CellInsertPosition position)
        {
            float left = cell.Row.Cells.Cast<XRTableCell>().TakeWhile(x => x != cell).Sum(x => x.WidthF);
            return position == CellInsertPosition.Before ? left : left + cell.WidthF;
        }

        public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
    }

    public class XRTableRowCollection : List<XRTableRow>
    {
        readonly XRTable table;

        public XRTableRowCollection(XRTable table) { this.table = table; }

        public new void Add(XRTableRow row)
        {
            row.Parent = table;
            base.Add(row);
        }
    }

    public class XRTableRow : XRControl
    {
        public double Weight { get; set; } = 1;
        public XRTable Table { get { return Parent as XRTable; } }
        public XRTableCellCollection Cells { get { return new XRTableCellCollection(Controls.OfType<XRTableCell>()); } }
        public XRTableCell CreateCell() { return new XRTableCell(); }

        public XRTableCell[] CloneCells()
        {
            return Cells.Select(x => new XRTableCell { Weight = x.Weight, WidthF = x.WidthF, HeightF = x.HeightF }).ToArray();
        }

        public void SetCellRange(XRTableCell[] cells)
        {
            Controls.Clear();
            foreach (XRTableCell cell in cells)
                Controls.Add(cell);
        }
    }

    public class XRTableCellCollection : List<XRTableCell>
    {
        public XRTableCellCollection(IEnumerable<XRTableCell> cells) : base(cells) { }
    }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; } = 1;
        public XRTableRow Row { get { return Parent as XRTableRow; } }
        public int Index { get { return Row == null ? -1 : Row.Cells.IndexOf(this); } }
    }

    public class XRCrossBandControl : XRControl
    {
        public Band StartBand { get; set; }
        public Band EndBand { get; set; }
        public PointFloat StartPointFloat { get; set; }
        public PointFloat EndPointFloat { get; set; }
    }

    public class XRCrossBandLine : XRCrossBandControl { }
    public class XRCrossBandControlCollection : List<XRCrossBandControl> { }

    public class XRControlStyle : Component
    {
        public string Name { get; set; }
        public bool IsSetFont { get; set; }
        public bool IsSetForeColor { get; set; }
        public bool IsSetTextAlignment { get; set; }
    }

    public class XRControlStyleSheet : List<XRControlStyle> { }

    public class FormattingRule : Component
    {
        public string Name { get; set; }
    }

    public class FormattingRuleCollection : List<FormattingRule> { }
    public class FormattingRuleSheet : List<FormattingRule> { }

    /// <summary>A component that has a data source and member of its own.</summary>
    public class DataContainerComponent : Component
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
    }

    public class CalculatedField : DataContainerComponent
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }

    public class CalculatedFieldCollection : List<CalculatedField> { }
    public class ComponentStorage : List<IComponent> { }

    public class GroupField
    {
        public GroupHeaderBand Band { get; set; }
    }

    public class XRGroupSortingSummary
    {
        public GroupHeaderBand Band { get; set; }
    }

    public class XRBindingCollection : List<XRBinding> { }
    public class XRBinding { }
    public class StylePriority { }
    public class MultiColumn { }

    public class ReportPrintOptions
    {
        public int DetailCountAtDesignTime { get; set; }
    }

    public class EditOptions
    {
        public bool Enabled { get; set; }
    }

    public class TextEditOptions : EditOptions { }
    public class CheckEditOptions : EditOptions { }
    public class SubreportBaseScripts { }

    public class GroupHeaderBandScripts
    {
        public string OnSortingSummaryGetResult { get; set; }
        public string OnSortingSummaryReset { get; set; }
        public string OnSortingSummaryRowChanged { get; set; }
    }

    public class ParameterBindingCollection : List<ParameterBinding> { }
    public class ParameterBinding
    {
        public string ParameterName { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
    }

    /// <summary>A pivot grid control, which can be a chart's data source.</summary>
    public class XRPivotGrid : XRControl, DevExpress.Data.ChartDataSources.IChartDataSource
    {
        public string SeriesDataMember { get { return "Series"; } }
        public string ArgumentDataMember { get { return "Arguments"; } }
        public string ValueDataMember { get { return "Values"; } }
    }
}
