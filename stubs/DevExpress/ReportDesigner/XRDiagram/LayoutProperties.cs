// Stand-in for the layout properties of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout) that the part's items use: those of the report root (page
// and margins), of a report control (location and size) and of a cross-band control (start and end bands and
// points, width), the binders that tie them to the report objects, and the helpers that lay items out from them.
// Report values are in the report's units; the screen values follow them at the item's resolution.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.XtraReports.UI;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout
{
    public sealed class ReportElementLayoutProperties : LayoutProperties<XRControlDiagramItem>
    {
        public static readonly DependencyProperty LocationFProperty = DependencyProperty.Register("LocationF", typeof(PointFloat), typeof(ReportElementLayoutProperties));
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(Point), typeof(ReportElementLayoutProperties));
        public static readonly DependencyProperty SizeFProperty = DependencyProperty.Register("SizeF", typeof(SizeF), typeof(ReportElementLayoutProperties));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(Size), typeof(ReportElementLayoutProperties));

        public ReportElementLayoutProperties(XRControlDiagramItem item) : base(item) { }

        public PointFloat LocationF { get { return (PointFloat)GetValue(LocationFProperty); } set { SetValue(LocationFProperty, value); } }
        public Point Location { get { return (Point)GetValue(LocationProperty); } set { SetValue(LocationProperty, value); } }
        public SizeF SizeF { get { return (SizeF)GetValue(SizeFProperty); } set { SetValue(SizeFProperty, value); } }
        public Size Size { get { return (Size)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }

        protected override void UpdateDpi(float oldDpi, float newDpi)
        {
            DpiBinder.BindPoint(this, LocationProperty, LocationFProperty, newDpi);
            DpiBinder.BindSize(this, SizeProperty, SizeFProperty, newDpi);
        }
    }

    public static class ReportElementLayoutPropertiesBinder
    {
        public static void Bind(ReportElementLayoutProperties properties, XRControl control)
        {
            BindingOperations.SetBinding(properties, ReportElementLayoutProperties.LocationFProperty, new Binding("LocationFloat") { Source = control, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(properties, ReportElementLayoutProperties.SizeFProperty, new Binding("SizeF") { Source = control, Mode = BindingMode.TwoWay });
            DpiBinder.BindPoint(properties, ReportElementLayoutProperties.LocationProperty, ReportElementLayoutProperties.LocationFProperty, control.Dpi);
            DpiBinder.BindSize(properties, ReportElementLayoutProperties.SizeProperty, ReportElementLayoutProperties.SizeFProperty, control.Dpi);
        }
    }

    public sealed class CrossBandControlLayoutProperties : LayoutProperties<XRCrossBandControlDiagramItem>
    {
        public static readonly DependencyProperty StartBandProperty = DependencyProperty.Register("StartBand", typeof(Band), typeof(CrossBandControlLayoutProperties));
        public static readonly DependencyProperty EndBandProperty = DependencyProperty.Register("EndBand", typeof(Band), typeof(CrossBandControlLayoutProperties));
        public static readonly DependencyProperty StartPointFProperty = DependencyProperty.Register("StartPointF", typeof(PointFloat), typeof(CrossBandControlLayoutProperties));
        public static readonly DependencyProperty StartPointProperty = DependencyProperty.Register("StartPoint", typeof(Point), typeof(CrossBandControlLayoutProperties));
        public static readonly DependencyProperty EndPointFProperty = DependencyProperty.Register("EndPointF", typeof(PointFloat), typeof(CrossBandControlLayoutProperties));
        public static readonly DependencyProperty EndPointProperty = DependencyProperty.Register("EndPoint", typeof(Point), typeof(CrossBandControlLayoutProperties));
        public static readonly DependencyProperty WidthFProperty = DependencyProperty.Register("WidthF", typeof(float), typeof(CrossBandControlLayoutProperties));
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(CrossBandControlLayoutProperties));

        public CrossBandControlLayoutProperties(XRCrossBandControlDiagramItem item) : base(item) { }

        public Band StartBand { get { return (Band)GetValue(StartBandProperty); } set { SetValue(StartBandProperty, value); } }
        public Band EndBand { get { return (Band)GetValue(EndBandProperty); } set { SetValue(EndBandProperty, value); } }
        public Point StartPoint { get { return (Point)GetValue(StartPointProperty); } set { SetValue(StartPointProperty, value); } }
        public Point EndPoint { get { return (Point)GetValue(EndPointProperty); } set { SetValue(EndPointProperty, value); } }
        public double Width { get { return (double)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }

        protected override void UpdateDpi(float oldDpi, float newDpi)
        {
            DpiBinder.BindPoint(this, StartPointProperty, StartPointFProperty, newDpi);
            DpiBinder.BindPoint(this, EndPointProperty, EndPointFProperty, newDpi);
            DpiBinder.BindFloat(this, WidthProperty, WidthFProperty, newDpi);
        }
    }

    public static class CrossBandControlLayoutPropertiesBinder
    {
        public static void Bind(CrossBandControlLayoutProperties properties, XRCrossBandControl control)
        {
            BindingOperations.SetBinding(properties, CrossBandControlLayoutProperties.StartBandProperty, new Binding("StartBand") { Source = control, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(properties, CrossBandControlLayoutProperties.EndBandProperty, new Binding("EndBand") { Source = control, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(properties, CrossBandControlLayoutProperties.StartPointFProperty, new Binding("StartPointFloat") { Source = control, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(properties, CrossBandControlLayoutProperties.EndPointFProperty, new Binding("EndPointFloat") { Source = control, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(properties, CrossBandControlLayoutProperties.WidthFProperty, new Binding("WidthF") { Source = control, Mode = BindingMode.TwoWay });
            ((ILayoutProperties)properties).UpdateDpi(control.Dpi, control.Dpi);
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;

    public sealed class RootLayoutProperties : LayoutProperties<XRDiagramRoot>
    {
        public static readonly DependencyProperty PageMarginProperty = DependencyProperty.Register("PageMargin", typeof(Thickness), typeof(RootLayoutProperties));
        public static readonly DependencyProperty PageMarginFProperty = DependencyProperty.Register("PageMarginF", typeof(Margins), typeof(RootLayoutProperties), new PropertyMetadata(new Margins(0, 0, 0, 0)));
        public static readonly DependencyProperty PageProperty = DependencyProperty.Register("Page", typeof(Page), typeof(RootLayoutProperties), new PropertyMetadata(Page.Default));

        public RootLayoutProperties(XRDiagramRoot item) : base(item) { }

        public Thickness PageMargin { get { return (Thickness)GetValue(PageMarginProperty); } set { SetValue(PageMarginProperty, value); } }
        public Margins PageMarginF { get { return (Margins)GetValue(PageMarginFProperty); } set { SetValue(PageMarginFProperty, value); } }
        public Page Page { get { return (Page)GetValue(PageProperty); } set { SetValue(PageProperty, value); } }

        protected override void UpdateDpi(float oldDpi, float newDpi) { DpiBinder.BindMargins(this, PageMarginProperty, PageMarginFProperty, newDpi); }
    }

    public static class RootLayoutPropertiesBinder
    {
        /// <summary>The margins follow the report's both ways; the page is read from the report and written back to it.</summary>
        public static void Bind(RootLayoutProperties properties, XtraReport report)
        {
            BindingOperations.SetBinding(properties, RootLayoutProperties.PageMarginFProperty, new Binding("Margins") { Source = report, Mode = BindingMode.TwoWay });
            DpiBinder.BindMargins(properties, RootLayoutProperties.PageMarginProperty, RootLayoutProperties.PageMarginFProperty, report.Dpi);
            properties.Page = new Page(report.PageSize, report.PaperKind, report.PaperName, report.PrinterName, report.Landscape, report.Dpi);
            DependencyPropertyDescriptor.FromProperty(RootLayoutProperties.PageProperty, typeof(RootLayoutProperties)).AddValueChanged(properties, (s, e) =>
            {
                Page page = properties.Page;
                report.PaperKind = page.PaperKind;
                report.PaperName = page.PaperName;
                report.Landscape = page.Landscape;
                report.PageSize = page.PageSize;
            });
        }
    }

    public static class ReportElementDiagramItemHelper
    {
        /// <summary>How the item is moved or sized by the layout: as the diagram does it (the report control follows through its layout properties).</summary>
        public static IAdjustment CreateControlAdjustment(XRControlDiagramItem item, Rect_Angle_Sides bounds, IAdjustment baseAdjustment) { return baseAdjustment; }

        /// <summary>Places the item where its layout properties say.</summary>
        public static void UpdateControlLayout(XRControlDiagramItem item)
        {
            var properties = XRDiagramItemBase.GetLayoutProperties(item) as ReportElementLayoutProperties;
            if (properties == null)
                return;
            item.Position = properties.Location;
            item.Width = properties.Size.Width;
            item.Height = properties.Size.Height;
        }
    }

    public static class CrossBandControlHelper
    {
        /// <summary>The item of the band among the root's items and theirs.</summary>
        public static BandDiagramItem FindBandDiagramItemByBand(XRDiagramRoot root, Band band)
        {
            if (root == null || band == null)
                return null;
            return ((IDiagramItem)root).GetSelfAndChildren().OfType<BandDiagramItem>().FirstOrDefault(x => ReferenceEquals(x.XRObject, band));
        }
    }
}
