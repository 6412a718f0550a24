// Stand-in for DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XRDiagramItemProperties (DevExpress.Xpf.ReportDesigner):
// the properties of the report designer's items that undo steps, layout adjustments and the property grid set by
// descriptor. A report-side property is read and written on the item's report object by name; a WPF-side one is
// the item's dependency property; layout ones go through the item's layout properties.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Point = System.Windows.Point;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    public static class XRDiagramItemProperties
    {
        public static readonly PropertyDescriptor ControlSizeFProperty = XR("SizeF", typeof(SizeF));
        public static readonly PropertyDescriptor ControlLocationFProperty = XR("LocationFloat", typeof(PointFloat));
        public static readonly PropertyDescriptor AnchorVerticalProperty = XR("AnchorVertical", typeof(VerticalAnchorStyles));
        public static readonly PropertyDescriptor AnchorHorizontalProperty = XR("AnchorHorizontal", typeof(HorizontalAnchorStyles));
        public static readonly PropertyDescriptor BackColorProperty = XR("BackColor", typeof(System.Drawing.Color));
        public static readonly PropertyDescriptor BorderColorProperty = XR("BorderColor", typeof(System.Drawing.Color));
        public static readonly PropertyDescriptor BorderDashStyleProperty = XR("BorderDashStyle", typeof(BorderDashStyle));
        public static readonly PropertyDescriptor BorderWidthProperty = XR("BorderWidth", typeof(float));
        public static readonly PropertyDescriptor BordersProperty = XR("Borders", typeof(BorderSide));
        public static readonly PropertyDescriptor PaddingProperty = XR("Padding", typeof(PaddingInfo));
        public static readonly PropertyDescriptor WeightProperty = XR("Weight", typeof(double));
        public static readonly PropertyDescriptor AngleProperty = XR("Angle", typeof(int));
        public static readonly PropertyDescriptor StartPointFProperty = XR("StartPointFloat", typeof(PointFloat));
        public static readonly PropertyDescriptor EndPointFProperty = XR("EndPointFloat", typeof(PointFloat));
        public static readonly PropertyDescriptor WidthFProperty = XR("WidthF", typeof(float));
        public static readonly PropertyDescriptor ChartDataSourceProperty = XR("DataSource", typeof(object));
        public static readonly PropertyDescriptor PaperKindProperty = XR("PaperKind", typeof(System.Drawing.Printing.PaperKind));
        public static readonly PropertyDescriptor PageMarginsFProperty = XR("Margins", typeof(System.Drawing.Printing.Margins));
        public static readonly PropertyDescriptor LandscapeProperty = XR("Landscape", typeof(bool));
        public static readonly PropertyDescriptor SnappingModeProperty = XR("SnappingMode", typeof(SnappingMode));
        public static readonly PropertyDescriptor SnapGridSizeProperty = XR("SnapGridSize", typeof(float));
        public static readonly PropertyDescriptor ReportUnitProperty = XR("ReportUnit", typeof(ReportUnit));
        public static readonly PropertyDescriptor PageWidthProperty = XR("PageWidth", typeof(int));
        public static readonly PropertyDescriptor PageHeightProperty = XR("PageHeight", typeof(int));
        public static readonly PropertyDescriptor DisplayNameProperty = XR("DisplayName", typeof(string));

        public static readonly PropertyDescriptor ForegroundProperty = Wpf(Control.ForegroundProperty);
        public static readonly PropertyDescriptor FontFamilyProperty = Wpf(Control.FontFamilyProperty);
        public static readonly PropertyDescriptor FontStyleProperty = Wpf(Control.FontStyleProperty);
        public static readonly PropertyDescriptor FontWeightProperty = Wpf(Control.FontWeightProperty);
        public static readonly PropertyDescriptor FontSizeProperty = Wpf(Control.FontSizeProperty);
        public static readonly PropertyDescriptor TextDecorationsProperty = Wpf(DiagramItem.TextDecorationsProperty);
        public static readonly PropertyDescriptor VerticalContentAlignmentProperty = Wpf(Control.VerticalContentAlignmentProperty);
        public static readonly PropertyDescriptor TextHorizontalAlignmentProperty = new CallbacksPropertyDescriptor<DiagramItem, System.Windows.TextAlignment>("TextHorizontalAlignment", null,
            x => (System.Windows.TextAlignment)x.GetValue(DiagramItem.TextAlignmentProperty), (x, value) => x.SetValue(DiagramItem.TextAlignmentProperty, value), x => false, new Attribute[0]);
        public static readonly PropertyDescriptor FontProperty = Item<XRControlDiagramItem, Font>("Font", x => x.Font, (x, value) => x.Font = value);
        public static readonly PropertyDescriptor ForeColorProperty = Item<XRControlDiagramItem, System.Windows.Media.Color>("ForeColor", x => x.ForeColor, (x, value) => x.ForeColor = value);
        public static readonly PropertyDescriptor TextAlignmentProperty = Item<XRControlDiagramItem, DevExpress.XtraPrinting.TextAlignment>("TextAlignment", x => x.XRTextAlignment, (x, value) => x.XRTextAlignment = value);

        public static readonly PropertyDescriptor SeriesDataMember = Item<XRChartDiagramItem, BindingData>("SeriesDataMember",
            x => new BindingData(x.XRObject.DataSource, x.XRObject.SeriesDataMember),
            (x, value) => { x.XRObject.DataSource = value.Source; x.XRObject.SeriesDataMember = value.Member; });
        public static readonly PropertyDescriptor PageProperty = Item<XtraReportDiagramItem, Layout.Page>("Page", x => x.LayoutProperties.Page, (x, value) => x.LayoutProperties.Page = value);

        public static readonly PropertyDescriptor StartBandProperty = Item<XRCrossBandControlDiagramItem, Band>("StartBand", x => x.LayoutProperties.StartBand, (x, value) => x.LayoutProperties.StartBand = value);
        public static readonly PropertyDescriptor EndBandProperty = Item<XRCrossBandControlDiagramItem, Band>("EndBand", x => x.LayoutProperties.EndBand, (x, value) => x.LayoutProperties.EndBand = value);
        public static readonly PropertyDescriptor StartPointProperty = Item<XRCrossBandControlDiagramItem, Point>("StartPoint", x => x.LayoutProperties.StartPoint, (x, value) => x.LayoutProperties.StartPoint = value);
        public static readonly PropertyDescriptor EndPointProperty = Item<XRCrossBandControlDiagramItem, Point>("EndPoint", x => x.LayoutProperties.EndPoint, (x, value) => x.LayoutProperties.EndPoint = value);
        public static readonly PropertyDescriptor WidthProperty = Item<XRCrossBandControlDiagramItem, double>("Width", x => x.LayoutProperties.Width, (x, value) => x.LayoutProperties.Width = value);

        static PropertyDescriptor XR(string name, Type type) { return new XRObjectPropertyDescriptor(name, type); }
        static PropertyDescriptor Wpf(DependencyProperty property) { return DependencyPropertyDescriptor.FromProperty(property, typeof(DiagramItem)); }
        static PropertyDescriptor Item<TItem, TValue>(string name, Func<TItem, TValue> getter, Action<TItem, TValue> setter)
        {
            return new CallbacksPropertyDescriptor<TItem, TValue>(name, null, getter, setter, x => false, new Attribute[0]);
        }

        /// <summary>A property of the item's report object, found by name on the object itself.</summary>
        sealed class XRObjectPropertyDescriptor : PropertyDescriptor
        {
            readonly Type propertyType;

            public XRObjectPropertyDescriptor(string name, Type propertyType) : base(name, new Attribute[0]) { this.propertyType = propertyType; }

            static object Target(object component) { var item = component as IXRDiagramItem; return item == null ? component : item.XRObject; }
            PropertyDescriptor Property(object component) { object target = Target(component); return target == null ? null : TypeDescriptor.GetProperties(target)[Name]; }

            public override Type ComponentType { get { return typeof(IXRDiagramItem); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return propertyType; } }
            public override bool CanResetValue(object component) { PropertyDescriptor property = Property(component); return property != null && property.CanResetValue(Target(component)); }
            public override object GetValue(object component) { PropertyDescriptor property = Property(component); return property == null ? null : property.GetValue(Target(component)); }
            public override void ResetValue(object component) { Property(component)?.ResetValue(Target(component)); }
            public override void SetValue(object component, object value) { Property(component)?.SetValue(Target(component), value); }
            public override bool ShouldSerializeValue(object component) { PropertyDescriptor property = Property(component); return property != null && property.ShouldSerializeValue(Target(component)); }
        }
    }
}
