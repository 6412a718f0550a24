// Stand-in for the diagram item classes of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.XRDiagram) that the part's own items derive from or use: the common item
// base with its attached properties (resolution, borders, binding marker, layout properties, attach callbacks),
// the report root, the item of a report object, containers, lists and logic roots, bands, table rows and cells,
// chart elements and the remaining report component items. Plain: values are kept and initialization follows the
// part's own overrides; nothing is laid out or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm;
using DevExpress.Xpf.Diagram;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    /// <summary>The base of the report designer's diagram items and root, with their attached properties.</summary>
    public abstract class XRDiagramItemBase : DiagramContainerBase
    {
        public static readonly DependencyProperty DpiProperty = DependencyProperty.RegisterAttached("Dpi", typeof(float), typeof(XRDiagramItemBase), new FrameworkPropertyMetadata(100f, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty ShowBordersProperty = DependencyProperty.RegisterAttached("ShowBorders", typeof(bool), typeof(XRDiagramItemBase), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowBindingIconProperty = DependencyProperty.RegisterAttached("ShowBindingIcon", typeof(bool), typeof(XRDiagramItemBase), new PropertyMetadata(false));
        public static readonly DependencyProperty LayoutPropertiesProperty = DependencyProperty.RegisterAttached("LayoutProperties", typeof(ILayoutProperties), typeof(XRDiagramItemBase), new PropertyMetadata(null));
        public static readonly DependencyProperty OnAttachItemCallbackProperty = DependencyProperty.RegisterAttached("OnAttachItemCallback", typeof(Action), typeof(XRDiagramItemBase), new PropertyMetadata(null));
        public static readonly DependencyProperty OnDetachItemCallbackProperty = DependencyProperty.RegisterAttached("OnDetachItemCallback", typeof(Action), typeof(XRDiagramItemBase), new PropertyMetadata(null));

        protected XRDiagramItemBase()
        {
            Items = new DiagramItemCollection();
            Items.CollectionChanged += (s, e) => SyncNestedItems();
        }

        /// <summary>The items held by this one; the diagram's nested items follow them.</summary>
        public DiagramItemCollection Items { get; private set; }

        void SyncNestedItems()
        {
            IList<IDiagramItem> nested = ((IDiagramItem)this).NestedItems;
            nested.Clear();
            foreach (DiagramItem item in Items)
                nested.Add(item);
        }

        public static float GetDpi(DependencyObject d) { return (float)d.GetValue(DpiProperty); }
        public static void SetDpi(DependencyObject d, float value) { d.SetValue(DpiProperty, value); }
        public static bool GetShowBorders(DependencyObject d) { return (bool)d.GetValue(ShowBordersProperty); }
        public static void SetShowBorders(DependencyObject d, bool value) { d.SetValue(ShowBordersProperty, value); }
        public static bool GetShowBindingIcon(DependencyObject d) { return (bool)d.GetValue(ShowBindingIconProperty); }
        public static void SetShowBindingIcon(DependencyObject d, bool value) { d.SetValue(ShowBindingIconProperty, value); }
        public static ILayoutProperties GetLayoutProperties(DependencyObject d) { return (ILayoutProperties)d.GetValue(LayoutPropertiesProperty); }
        public static void SetLayoutProperties(DependencyObject d, ILayoutProperties value) { d.SetValue(LayoutPropertiesProperty, value); }
        public static void SetOnAttachItemCallback(DependencyObject d, Action value) { d.SetValue(OnAttachItemCallbackProperty, value); }
        public static void SetOnDetachItemCallback(DependencyObject d, Action value) { d.SetValue(OnDetachItemCallbackProperty, value); }

        /// <summary>The report designer's diagram the item is shown in.</summary>
        public static XRDiagramControl GetDiagram(DependencyObject d)
        {
            var item = d as DiagramItem;
            return item == null ? null : item.GetDiagram() as XRDiagramControl;
        }

        /// <summary>The properties the property grid shows for the item.</summary>
        protected virtual IEnumerable<PropertyDescriptor> GetEditableProperties() { return Enumerable.Empty<PropertyDescriptor>(); }

        /// <summary>The key the editable properties are cached under: by default the item's type.</summary>
        protected virtual object EditablePropertiesCacheKey { get { return GetType(); } }
    }

    /// <summary>The root item of a report designer's diagram.</summary>
    public abstract class XRDiagramRoot : XRDiagramItemBase
    {
        public static readonly DependencyProperty ReportUnitProperty = DependencyProperty.Register("ReportUnit", typeof(ReportUnit), typeof(XRDiagramRoot), new PropertyMetadata(default(ReportUnit)));

        protected XRDiagramRoot(XRDiagramControl diagram)
        {
            Diagram = diagram;
            LayoutProperties = new RootLayoutProperties(this);
            SetLayoutProperties(this, LayoutProperties);
        }

        public XRDiagramControl Diagram { get; private set; }
        /// <summary>The page and margins of the report, in its units and on screen.</summary>
        public RootLayoutProperties LayoutProperties { get; private set; }
        public ReportUnit ReportUnit
        {
            get { return (ReportUnit)GetValue(ReportUnitProperty); }
            set { SetValue(ReportUnitProperty, value); }
        }
    }

    /// <summary>An item a model factory makes.</summary>
    public abstract class XRDiagramItem : XRDiagramItemBase
    {
    }

    /// <summary>The item of a report object (a control, component or chart element).</summary>
    public abstract class XRObjectDiagramItem : XRDiagramItem, INotifyPropertyChanged
    {
        public object XRObject { get; private set; }
        /// <summary>What made the item: the report's item, or the chart's item for a chart element.</summary>
        public object ModelOwner { get; private set; }

        /// <summary>Shows the report object: it is stored, initialized when new, then the item's bindings are made.</summary>
        protected internal void Initialize(object xrObject, object modelOwner)
        {
            XRObject = xrObject;
            ModelOwner = modelOwner;
            InitializeXRObjectIfNeeded();
            InitializeCore();
        }

        protected virtual void InitializeXRObjectIfNeeded() { }
        protected virtual void InitializeCore() { }
        protected virtual void OnAttachItem() { }
        protected virtual void OnDetachItem() { }

        protected virtual XRDiagramItemControllerBase CreateXRItemController() { return new XRDiagramItemControllerBase(this); }
        protected sealed override DiagramItemController CreateItemController() { return CreateXRItemController(); }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(BindableBase.GetPropertyName(expression)));
        }

        /// <summary>Runs the update now; the report object's property is read to know what it depends on.</summary>
        protected void BindDiagramItemToXRObject<T>(Action update, Expression<Func<T>> xrProperty) { update(); }

        /// <summary>Binds a property of the item to a property of a source (by default the item itself).</summary>
        protected void BindDiagramItem<T>(DependencyProperty property, Expression<Func<T>> sourceProperty, object source = null, BindingMode mode = BindingMode.OneWay)
        {
            SetBinding(property, new Binding(BindableBase.GetPropertyName(sourceProperty)) { Source = source ?? this, Mode = mode });
        }

        /// <summary>Keeps the items in step with the elements' diagram items.</summary>
        public static void BindDiagramItems<T>(ObservableCollection<T> elements, DiagramItemCollection items, bool reverse, bool skipFirst) where T : DiagramItem
        {
            Action sync = () =>
            {
                items.Clear();
                foreach (T element in reverse ? elements.Reverse() : elements)
                    items.Add(element);
            };
            elements.CollectionChanged += (s, e) => sync();
            sync();
        }
    }

    /// <summary>The controller of a report designer item.</summary>
    public class XRDiagramItemControllerBase : DiagramItemController
    {
        public XRDiagramItemControllerBase(IDiagramItem item) : base(item) { }

        protected new XRDiagramControl Diagram { get { return XRDiagramItemBase.GetDiagram((DependencyObject)Item); } }
        protected internal override FontTraits GetFontTraits() { return new FontTraits(Item); }
    }

    public abstract class XRComponentDiagramItem : XRComponentDiagramItemBase { }
    public abstract class SimpleXRComponentDiagramItem : XRComponentDiagramItem { }

    public abstract class SimpleXRControlDiagramItemBase : XRControlDiagramItem
    {
        protected SimpleXRControlDiagramItemBase(bool supportInplaceEditing) : base(supportInplaceEditing) { }
    }

    public abstract class XRControlDiagramContainer : XRControlDiagramItem
    {
        protected XRControlDiagramContainer(bool supportInplaceEditing) : base(supportInplaceEditing) { }

        protected virtual bool ReverseItemsOrder { get { return false; } }
        protected internal virtual bool CanAddItem(DiagramItem item) { return true; }
        protected override XRDiagramItemControllerBase CreateXRItemController() { return new XRControlDiagramContainerController(this); }
    }

    public class XRControlDiagramContainerController : XRDiagramItemControllerBase
    {
        public XRControlDiagramContainerController(XRControlDiagramContainer item) : base(item) { }
    }

    public abstract class XRDiagramList : XRControlDiagramItem
    {
        protected XRDiagramList() : base(false) { }

        protected virtual bool ReverseItemsOrder { get { return false; } }
        protected virtual void OnComponentsCollectionChanged(NotifyCollectionChangedEventArgs e) { }
        protected override XRDiagramItemControllerBase CreateXRItemController() { return new XRDiagramListController(this); }
    }

    public class XRDiagramListController : XRDiagramItemControllerBase
    {
        public XRDiagramListController(XRDiagramList item) : base(item) { }
    }

    public abstract class XRDiagramLogicRootItem : XRControlDiagramItem
    {
        protected XRDiagramLogicRootItem() : base(false) { }

        /// <summary>The item of the part of the root at a point (a click selects it).</summary>
        public Func<Point, DiagramItem> SelectItemAtCallback { get; set; }
        /// <summary>The cursor over the part of the root at a point, if it has its own.</summary>
        public Func<Point, DevExpress.Diagram.Core.Native.DiagramCursor?> HighlightItemAtCallback { get; set; }

        protected override XRDiagramItemControllerBase CreateXRItemController() { return new XRDiagramLogicRootItemController(this); }
    }

    public class XRDiagramLogicRootItemController : XRDiagramItemControllerBase
    {
        public XRDiagramLogicRootItemController(XRDiagramLogicRootItem item) : base(item) { }
    }

    public abstract class BandDiagramItemBase : XRControlDiagramItem
    {
        protected BandDiagramItemBase() : base(false) { }

        public new Band XRObject { get { return (Band)base.XRObject; } }
        public BandKind BandKind { get { return XRObject == null ? BandKind.Detail : XRObject.BandKind; } }
    }

    public class BandDiagramItem : BandDiagramItemBase, IDiagramStack
    {
        public ObservableCollection<XRComponentDiagramItemBase> Components { get; } = new ObservableCollection<XRComponentDiagramItemBase>();
    }

    public class SubBandDiagramItem : BandDiagramItem { }
    public class BandControlsContainerDiagramItem : SubBandDiagramItem { }

    public class XRTableRowDiagramItem : XRDiagramList
    {
        public new XRTableRow XRObject { get { return (XRTableRow)base.XRObject; } }
    }

    public class XRTableCellDiagramItem : XRControlDiagramItem
    {
        public XRTableCellDiagramItem() : base(true) { }
        public new XRTableCell XRObject { get { return (XRTableCell)base.XRObject; } }
    }

    public class XRCellularLabelDiagramItem : XRControlDiagramItem
    {
        public XRCellularLabelDiagramItem() : base(true) { }
    }

    public class XRSubreportDiagramItem : XRControlDiagramItem
    {
        public XRSubreportDiagramItem() : base(false) { }
        public new XRSubreport XRObject { get { return (XRSubreport)base.XRObject; } }
    }

    public class XRTableOfContentsDiagramItem : XRControlDiagramItem
    {
        public XRTableOfContentsDiagramItem() : base(false) { }
    }

    public class XRPageBreakDiagramItem : XRControlDiagramItem
    {
        public XRPageBreakDiagramItem() : base(false) { }
    }

    public class XRControlStyleDiagramItem : XRComponentDiagramItem
    {
        public new XRControlStyle XRObject { get { return (XRControlStyle)base.XRObject; } }
    }

    public class FormattingRuleDiagramItem : XRComponentDiagramItem
    {
        public new FormattingRule XRObject { get { return (FormattingRule)base.XRObject; } }
    }

    public class ParameterDiagramItem : XRComponentDiagramItem
    {
        public new Parameter XRObject { get { return (Parameter)base.XRObject; } }
    }

    /// <summary>The item of a chart element, inside its chart's item.</summary>
    public class XRChartElementDiagramItem : XRObjectDiagramItem
    {
        public new ChartElement XRObject { get { return (ChartElement)base.XRObject; } }
        public XRChartDiagramItem Chart { get { return ModelOwner as XRChartDiagramItem; } }
    }

    /// <summary>The item of a chart element that holds further elements.</summary>
    public class XRChartElementDiagramContainer : XRChartElementDiagramItem
    {
        internal virtual IList<ChartElement> CreateElements() { return new List<ChartElement>(); }
    }

    public class ChartSeriesBaseDiagramItem : XRChartElementDiagramContainer
    {
        public new SeriesBase XRObject { get { return (SeriesBase)base.XRObject; } }
    }

    public class ChartSeriesDiagramItem : ChartSeriesBaseDiagramItem
    {
        public new Series XRObject { get { return (Series)base.XRObject; } }
    }

    public class ChartConstantLineDiagramItem : XRChartElementDiagramItem { }
    public class ChartStripDiagramItem : XRChartElementDiagramItem { }
    public class ChartScaleBreakDiagramItem : XRChartElementDiagramItem { }
    public class ChartChartTitleDiagramItem : XRChartElementDiagramItem { }

    public class AnnotationDiagramItem : XRChartElementDiagramItem
    {
        public new Annotation XRObject { get { return (Annotation)base.XRObject; } }
    }

    public class IndicatorDiagramItem : XRChartElementDiagramItem
    {
        public new Indicator XRObject { get { return (Indicator)base.XRObject; } }
    }
}
