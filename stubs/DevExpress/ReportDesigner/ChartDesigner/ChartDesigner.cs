// Stand-in for the chart designer of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.ChartDesigner) and the chart item helpers the part uses: the designer window
// and its view model, the designer's tree nodes, the series item of the designer, the diagram freezer of a chart
// item, the pressed state of a chart, the visibility of an axis in a pane, and the chart and metadata helpers of
// the report items. Plain: the designer window shows nothing and a press on a chart starts no state of its own.
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;
using Point = System.Windows.Point;

namespace DevExpress.Xpf.Reports.UserDesigner.ChartDesigner
{
    /// <summary>The chart designer window's content: it edits a copy of a report's chart item.</summary>
    public class ChartDesigner : Control
    {
        public static readonly DependencyProperty EditorProperty = DependencyProperty.RegisterAttached("Editor", typeof(ChartDesigner), typeof(ChartDesigner),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public XRChartDiagramItem XRChartDiagramItem { get; set; }

        /// <summary>The designer the element is shown in.</summary>
        public static ChartDesigner GetEditor(DependencyObject d) { return (ChartDesigner)d.GetValue(EditorProperty); }
        public static void SetEditor(DependencyObject d, ChartDesigner value) { d.SetValue(EditorProperty, value); }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native
{
    /// <summary>What the chart designer dialog shows: the report and the chart item it edits.</summary>
    public class ChartDesignerWindowViewModel
    {
        public ChartDesignerWindowViewModel(XtraReportDiagramItem report, XRChartDiagramItem chart)
        {
            Report = report;
            Chart = chart;
        }

        public XtraReportDiagramItem Report { get; private set; }
        public XRChartDiagramItem Chart { get; private set; }
    }

    /// <summary>A node of the chart designer's tree of chart elements.</summary>
    public abstract class ChartElementNodeBase
    {
        readonly DiagramItem item;

        protected ChartElementNodeBase(ChartElementNodeBase parent, DiagramItem item)
        {
            Parent = parent;
            this.item = item;
        }

        public ChartElementNodeBase Parent { get; private set; }
        /// <summary>The chart item's item of the node's element.</summary>
        public virtual DiagramItem GetDiagramItem(XRChartDiagramItem chart) { return item; }
    }

    /// <summary>The node of a series' points.</summary>
    public class SeriesPointsNode : ChartElementNodeBase
    {
        public SeriesPointsNode(ChartElementNodeBase parent, Series series) : base(parent, null) { Component = new SeriesPointsComponent(series); }
        public SeriesPointsComponent Component { get; private set; }
    }

    public class SeriesPointsComponent
    {
        public SeriesPointsComponent(Series owner) { Owner = owner; }
        public Series Owner { get; private set; }
        public SeriesPointCollection Points { get { return Owner.Points; } }
    }

    /// <summary>The item of a series in the chart designer.</summary>
    public class ChartDesignerSeriesDiagramItem : ChartSeriesDiagramItem
    {
    }

    /// <summary>Marks the input element of a chart: presses go to the chart's parts.</summary>
    public interface IChartInputElement
    {
    }

    /// <summary>The state a press on a chart starts: plain, none, so the diagram stays idle.</summary>
    public static class ChartMousePressedActiveInputState
    {
        public static InputState Create(IDiagramControl diagram, Func<Point, IMouseArgs, DiagramCursor> getDragCursor, IMouseButtonArgs mouseArgs, MouseUpHandler mouseUp,
            Func<IDiagramControl, IMouseArgs, Point, IDragDropData> startDrag, XRChartDiagramItem item)
        {
            return null;
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
    /// <summary>The chart's diagram as the chart item shows it: kept while frozen, none while a fake one is used.</summary>
    public class ChartDiagramFreezer
    {
        readonly XRChart chart;
        DevExpress.XtraCharts.Diagram frozen;

        public ChartDiagramFreezer(XRChart chart) { this.chart = chart; }

        public bool UseFakeDiagram { get; set; }
        public DevExpress.XtraCharts.Diagram Diagram
        {
            get { return UseFakeDiagram ? null : frozen ?? chart.Diagram; }
            set { chart.Diagram = value; }
        }
        public void Freeze() { frozen = chart.Diagram; }
        public void Unfreeze() { frozen = null; }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Editors.Native
{
    /// <summary>Whether an axis shows in a pane (found again through its item's finder).</summary>
    public class PaneVisibleItem
    {
        readonly DiagramItemFinder finder;

        public PaneVisibleItem(DiagramItemFinder finder) { this.finder = finder; }

        public bool Visible { get; set; }
        public XYDiagramPaneBase Pane { get { return (XYDiagramPaneBase)((IXRDiagramItem)finder.FindItem()).XRObject; } }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    public static class XRDiagramItemExtensions
    {
        /// <summary>The report object of an item of the report designer.</summary>
        public static T GetXRObject<T>(this IDiagramItem item) where T : class { return (item as IXRDiagramItem)?.XRObject as T; }
    }

    public static class PropertyGridKeyMetadataExtensions
    {
        /// <summary>Where the chart designer's property grids hide the property.</summary>
        public static TBuilder PropertyGridKey<TBuilder>(this IAttributeBuilderInternal<TBuilder> builder, PropertyGridKey key)
        {
            return builder.AddOrReplaceAttribute(new PropertyGridKeyAttribute(key));
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native
{
    public static class ChangeSeriesViewExtensions
    {
        /// <summary>Changes the series' view type as an undo step of the transaction.</summary>
        public static void ChangeSeriesView(this ITransaction transaction, ChartSeriesBaseDiagramItem item, System.ComponentModel.PropertyDescriptor property, ViewType viewType)
        {
            transaction.SetItemProperty(item, viewType, property);
        }
    }
}
