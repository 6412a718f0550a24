/*
 * XRChartDiagramItem presents an XRChart report control as a diagram item in the report designer
 * and turns the chart's parts into child diagram items. During initialization it chains the
 * chart's annotations, legends, series, titles, series template, legend and diagram into one
 * adapter list. A factory maps that list into Elements, which is then bound to the diagram's
 * Items. Pointer hit-testing goes to the chart itself: the select and highlight callbacks briefly
 * subscribe to the chart's interaction events to learn which object was hit. Ctrl+wheel zooms the
 * chart, mouse moves switch the annotation tooltip, and a nested controller covers deletion,
 * copying, serialization and chart-specific pointer input.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Charts.Native;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Localization;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Diagram;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class XRChartDiagramItem : XRDiagramLogicRootItem, IAnnotatedComponent, IMappedContainer {
        #region Dependency properties

        public static readonly DependencyProperty ChartDesignerDialogServiceTemplateProperty;

        /// <summary>
        /// Registers the dialog service template property, overrides the default style key, and
        /// fills chartDesignerDialogServiceAccessor through the out parameter, so the accessor
        /// exists before any instance calls DoWithChartDesignerDialogService.
        /// </summary>
        static XRChartDiagramItem() {
            var dProperty = DependencyPropertyRegistrator<XRChartDiagramItem>.New();
            
            dProperty.RegisterServiceTemplateProperty(d => d.ChartDesignerDialogServiceTemplate,
                out ChartDesignerDialogServiceTemplateProperty, out chartDesignerDialogServiceAccessor)
                .OverrideDefaultStyleKey();
        }

        /// <summary>
        /// Set only by the static constructor; it runs the given action against the dialog service
        /// built from ChartDesignerDialogServiceTemplate for the given item.
        /// </summary>
        static readonly Action<XRChartDiagramItem, Action<IDialogService>> chartDesignerDialogServiceAccessor;

        #endregion

        XRChartElementModelFactory factory;
        /// <summary>
        /// Created on first read and then reused, so InitializeCore, ItemFactory and SelectObjectAt
        /// all work through the same factory instance.
        /// </summary>
        public XRChartElementModelFactory Factory {
            get {
                if (factory == null) {
                    factory = new XRChartElementModelFactory(this);
                }
                return factory;
            }
        }
        
        public override ImageSource Icon {
            get { return ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/XRChart"); }
        }
        
        /// <summary>
        /// Holds the combined adapter list built in InitializeCore; IMappedContainer.MappedList
        /// exposes it when it implements IMappedList.
        /// </summary>
        internal IList<ChartElement> InnerElements;
        internal XRSeriesCollection SeriesCollection { get; private set; }
        internal XRAnnotationCollection<AnnotationRepository> AnnotationRepository { get; private set; }
        /// <summary>
        /// Created in InitializeCore; its Freeze and Unfreeze methods are handed to the series
        /// collection, and its Diagram backs the replaceable diagram slot in the element list.
        /// </summary>
        internal ChartDiagramFreezer DiagramFreezer { get; private set; }

        readonly ToolTip annotationToolTip;

        public XRChartDiagramItem() {
            annotationToolTip = new ToolTip {
                Content = ReportDesignerLocalizer.GetString(ReportDesignerStringId.ChartDesigner_AnnotationMove),
                Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse
            };
        }

        protected override void OnAttachItem() {
            base.OnAttachItem();
            // Opens the chart designer only for a newly created chart when a dialog template is
            // set; BeginInvoke defers the modal dialog until the current attach call has returned.
            if (Report.Factory.IsNew(XRObject) && ChartDesignerDialogServiceTemplate != null)
                Dispatcher.BeginInvoke(new Action(() =>
                    DoWithChartDesignerDialogService(dialog => dialog.ShowDialog(MessageButton.OKCancel, ReportDesignerLocalizer.GetString(ReportDesignerStringId.ChartDesigner_Dialog_Title), new ChartDesignerWindowViewModel(Report, this)))));
        }

        protected override void InitializeCore() {
            base.InitializeCore();
            // The view controller is updated and told loading has ended before the freezer and the
            // element adapters are created from the chart.
            XRObject.Chart.ViewController.Update();
            XRObject.Chart.ViewController.OnEndLoading();
            DiagramFreezer = new ChartDiagramFreezer(XRObject);
            // Each FromTwoLists call below takes the newly added list as its first argument and
            // everything built so far as its second. The single-legend and series-template slots
            // throw NotSupportedException on write, so they cannot be replaced, while the diagram
            // slot writes through DiagramFreezer.Diagram.
            IList<ChartElement> elements = ListAdapter<ChartElement>.FromTwoLists(
                ListAdapter<Legend>.FromObject(() => XRObject.Legend, _ => { throw new NotSupportedException(); }),
                ListAdapter<DevExpress.XtraCharts.Diagram>.FromObject(() => DiagramFreezer.Diagram, x => DiagramFreezer.Diagram = x));

            IList<SeriesBase> seriesTemplate = ListAdapter<SeriesBase>.FromObject(() => XRObject.SeriesTemplate, _ => { throw new NotSupportedException(); });

            elements = ListAdapter<ChartElement>.FromTwoLists(seriesTemplate, elements);
            elements = ListAdapter<ChartElement>.FromTwoLists(
                ListAdapter<ChartTitle>.FromObjectList(XRObject.Titles), elements);

            // The series collection receives the freezer's Freeze and Unfreeze callbacks, tying
            // series changes to the diagram freezer.
            elements = ListAdapter<ChartElement>.FromTwoLists(SeriesCollection = new XRSeriesCollection(XRObject, DiagramFreezer.Freeze, DiagramFreezer.Unfreeze), elements);
            elements = ListAdapter<ChartElement>.FromTwoLists(
                ListAdapter<Legend>.FromObjectList(XRObject.Legends), elements);
            elements = ListAdapter<ChartElement>.FromTwoLists(AnnotationRepository = new XRAnnotationCollection<AnnotationRepository>(XRObject.AnnotationRepository), elements);

            InnerElements = elements;


            // Child diagram models come from Factory for every element in the combined list;
            // BindDiagramItems below then connects this collection to Items.
            Elements = XRObjectModelCollection<XRChartElementDiagramItem>.Create(elements, Factory);

            var interactionProvider = (IChartInteractionProvider)XRObject;
            // Both hot-tracking and selection inside the chart only invalidate the designer's
            // render layer, so highlight and selection visuals get repainted.
            interactionProvider.ObjectHotTracked += OnChartObjectHotTrackedOrSelected;
            interactionProvider.ObjectSelected += OnChartObjectHotTrackedOrSelected;

            Palettes = new PaletteCollection(XRObject.PaletteRepository);
            IndicatorsPalettes = new PaletteCollection(XRObject.IndicatorsPaletteRepository);
            // Elements created through ItemFactory are first marked as new in the factory, then
            // their model is returned.
            ItemFactory = x => {
                Factory.MarkAsNew(x);
                return Factory.GetModel(x);
            };
            XRObjectDiagramItem.BindDiagramItems(Elements, Items, false, false);
            SelectItemAtCallback = SelectObjectAt;
            HighlightItemAtCallback = HighlightObjectAt;
        }

        void OnChartObjectHotTrackedOrSelected(object sender, HotTrackEventArgs e) {
            Report.Diagram.InvalidateRenderLayer();
        }

        public ObservableCollection<XRChartElementDiagramItem> Elements { get; private set; }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public PaletteCollection Palettes { get; private set; }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public PaletteCollection IndicatorsPalettes { get; private set; }
        AnnotationCollection IAnnotatedComponent.Annotations {
            get { return XRObject.Annotations; }
        }
        ILockableCollection IAnnotatedComponent.LockableCollection {
            get { return AnnotationRepository; }
        }
        protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
            // Adds Palettes and IndicatorsPalettes as proxy descriptors, then injects
            // effective-value BackColor and Padding plus the series data member and chart data
            // source properties.
            var propertyDescriptors = base.GetEditableProperties().Concat(ProxyPropertyDescriptor.Create(PropertyDescriptorHelper.GetPropertyDescriptor(this, x => x.Palettes), x => x).Yield())
                .Concat(ProxyPropertyDescriptor.Create(PropertyDescriptorHelper.GetPropertyDescriptor(this, x => x.IndicatorsPalettes), x => x).Yield());
            return propertyDescriptors
                .InjectProperty(EffectiveValuePropertyDescriptor<XRChart>.Create(x => x.BackColor, x => x.BackColor))
                .InjectProperty(EffectiveValuePropertyDescriptor<XRChart>.Create(x => x.Padding, x => x.Padding))
                .InjectProperty(XRDiagramItemProperties.SeriesDataMember)
                .InjectProperty(XRDiagramItemProperties.ChartDataSourceProperty);
        }

        /// <summary>
        /// The handler records the last hot-tracked object only while HighlightObjectsAt runs, and
        /// finally removes it even if the hit test throws. Coordinates are truncated, e.g. (10.7,
        /// 3.2) becomes (10, 3). The hand cursor is returned only when something other than the
        /// chart itself was hit; otherwise null.
        /// </summary>
        Nullable<DiagramCursor> HighlightObjectAt(Point point) {
            var interactionProvider = (IChartInteractionProvider)XRObject;
            object hotTrackedObject = null;
            HotTrackEventHandler handler = (sender, e) => hotTrackedObject = e.Object;
            interactionProvider.ObjectHotTracked += handler;
            try {
                XRObject.Chart.HighlightObjectsAt(new System.Drawing.Point((int)point.X, (int)point.Y));
            }
            finally {
                interactionProvider.ObjectHotTracked -= handler;
            }
            return IsChartElement(hotTrackedObject) ? DiagramCursor.HandPreview : (DiagramCursor?)null;
        }

        /// <summary>
        /// Works like HighlightObjectAt but listens for selection. A hit object that is not a
        /// ChartElement leaves the result null, so the chart item itself is returned instead of a
        /// child model.
        /// </summary>
        DiagramItem SelectObjectAt(Point point) {
            var interactionProvider = (IChartInteractionProvider)XRObject;
            ChartElement selectedObject = null;
            HotTrackEventHandler handler = (sender, e) => selectedObject = e.Object as ChartElement;
            interactionProvider.ObjectSelected += handler;
            try {
                XRObject.Chart.SelectObjectsAt(new System.Drawing.Point((int)point.X, (int)point.Y));
            }
            finally {
                interactionProvider.ObjectSelected -= handler;
            }
            return IsChartElement(selectedObject) ? (DiagramItem)Factory.GetModel(selectedObject) : this;
        }

        /// <summary>
        /// Treats any non-null object other than the XRChart itself as a chart element.
        /// </summary>
        bool IsChartElement(object obj) {
            return obj != null && obj != (object)XRObject;
        }

        /// <summary>
        /// Copies the diagram's primary selection into the chart. It goes ahead only when that
        /// selection is an XRChartElementDiagramItem whose Chart is this item; otherwise With
        /// yields null and Do skips the call.
        /// </summary>
        public void UpdateSelection() {
            ChartElement chartElement = XRDiagramItemBase.GetDiagram(this)
                .With(x => x.PrimarySelection as XRChartElementDiagramItem)
                .With(x => {
                    if (x.Chart != this) {
                        return null;
                    }
                    return x.XRObject;
                });
            chartElement.Do(XRObject.Chart.SelectHitTestable);
        }

        protected void DoWithChartDesignerDialogService(Action<IDialogService> action) {
            chartDesignerDialogServiceAccessor(this, action);
        }

        public Func<ChartElement, DiagramItem> ItemFactory { get; set; }

        public DataTemplate ChartDesignerDialogServiceTemplate
        {
            get { return (DataTemplate)GetValue(ChartDesignerDialogServiceTemplateProperty); }
            set { SetValue(ChartDesignerDialogServiceTemplateProperty, value); }
        }

        /// <summary>
        /// Exposes Elements and InnerElements for mapping; MappedList is null when the adapter list
        /// does not implement IMappedList.
        /// </summary>
        ICollectionWithStorage IMappedContainer.Collection {
            get { return (ICollectionWithStorage)Elements; }
        }
        IMappedList IMappedContainer.MappedList {
            get { return InnerElements as IMappedList; }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e) {
            // Ctrl+wheel zooms and marks the event handled only when the chart can zoom at the
            // pointer; base.OnMouseWheel is still called in every case.
            if ((ModifierKeysHelper.GetKeyboardModifiers() & ModifierKeys.Control) != 0) {
                if (XRObject.Chart.CanZoom(new System.Drawing.Point((int)e.GetPosition(this).X, (int)e.GetPosition(this).Y))) {
                    OnChartMouseWheel(e);
                    e.Handled = true;
                }
            }

            base.OnMouseWheel(e);
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            UpdateToolTip(e.GetPosition(this));
            base.OnMouseMove(e);
        }

        protected override XRDiagramItemControllerBase CreateXRItemController() {
            return new XRChartDiagramItemController(this);
        }

        void UpdateToolTip(Point p) {
            IAnnotationDragElement anotation = ChartNavigationHelper.GetFocusedChartElementByPoint(p, XRObject.Chart);
            // Over an annotation drag element with Ctrl released, the annotation tooltip opens and
            // the method stops. Otherwise the tooltip mode is chosen from the diagram type and the
            // annotation tooltip is closed.
            if (anotation != null && (ModifierKeysHelper.GetKeyboardModifiers() & ModifierKeys.Control) == 0) {
                ChartToolTipPropertiesExtensions.SetShowToolTips(this, ChartToolTip.Annotation);
                annotationToolTip.IsOpen = true;
                return;
            }

            if (XRObject.Chart.Diagram is Diagram3D)
                ChartToolTipPropertiesExtensions.SetShowToolTips(this, ChartToolTip.Diagram3D);
            else
                ChartToolTipPropertiesExtensions.SetShowToolTips(this, ChartToolTip.None);

            annotationToolTip.IsOpen = false;
        }

        void OnChartMouseWheel(MouseWheelEventArgs e) {
            // A zero delta or a running animation is ignored. Math.Sign reduces any delta to one
            // step, e.g. 120 gives 1 and -240 gives -1.
            if ((e.Delta == 0) || XRObject.Chart.AnimationInProgress)
                return;

            // The render layer is invalidated so the zoomed chart is redrawn in the designer.
            XRObject.Chart.Zoom(Math.Sign(e.Delta), ZoomingKind.Mouse, null);
            ((XRDiagramControl)GetDiagram()).InvalidateRenderLayer();
        }

        public XRChart XRObject { get { return (XRChart)base.XRObject; } }
        /// <summary>
        /// A newly created chart control starts with one bar series named "Series 1".
        /// </summary>
        protected override void InitializeNewXRControl() {
            base.InitializeNewXRControl();
            XRObject.Series.Add(new Series("Series 1", ViewType.Bar));
        }

        #region inner classes
        /// <summary>
        /// Delete and copy permission come straight from the item's CanDelete and CanCopy flags.
        /// </summary>
        protected class XRChartDiagramItemController : XRDiagramLogicRootItemController {
            public XRChartDiagramItemController(XRChartDiagramItem item)
                : base(item) {
            }
            public new XRChartDiagramItem Item {
                get { return (XRChartDiagramItem)base.Item; }
            }

            #region IDeletable members
            internal override bool CanDeleteCore() {
                return Item.CanDelete;
            }
            #endregion
            internal override bool CanCopyCore() {
                return Item.CanCopy;
            }
            protected internal override DevExpress.Diagram.Core.Native.IInputElement CreateInputElement(ItemInputElementKind kind) {
                return new ChartInputElement(() => Item, kind, Diagram);
            }
            /// <summary>
            /// Through the transaction, the first delegate stores the index map of the item the
            /// finder locates, and the second looks the item up again, restores that map on it and
            /// returns the finder.
            /// </summary>
            internal override void BeforeDelete(ITransaction transaction) {
                base.BeforeDelete(transaction);
                var finder = Item.GetFinder();
                transaction.Execute(finder, x => {
                    var map = DiagramItemIndicesHelper.Store(x.FindItem());
                    return new { ItemFinder = x, Map = map };
                }, x => {
                    DiagramItemIndicesHelper.Restore(x.ItemFinder.FindItem(), x.Map);
                    return x.ItemFinder;
                });
            }
            /// <summary>
            /// The index map and serialized content are captured when this is called. The returned
            /// function deserializes them, and Single throws unless exactly one item comes back;
            /// the indices are then restored on that item.
            /// </summary>
            internal override Func<IDiagramItem> StoreAsSerializable() {
                XRDiagramControl diagram = Diagram;

                var indexMap = DiagramItemIndicesHelper.Store(Item);
                string content = diagram.SerializeItems(Item.YieldToArray(), StoreRelationsMode.RelativeToSerializingItems);
                return
                    () => {
                        var item = diagram.DeserializeItems(content, StoreRelationsMode.RelativeToSerializingItems).Single();
                        DiagramItemIndicesHelper.Restore(item, indexMap);
                        return item;
                    };
            }

            /// <summary>
            /// Carries the diagram control for the chart input interface and swaps the pointer
            /// tool's pressed state for a chart-specific one.
            /// </summary>
            protected class ChartInputElement : LogicRootItemInputElement ,IChartInputElement{
                public ChartInputElement(Func<DiagramItem> getItem, ItemInputElementKind kind, IDiagramControl diagram)
                    : base(getItem, kind) {
                    this.diagram = diagram;
                }

                readonly IDiagramControl diagram;

                protected override InputState CreatePointerToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs) {
                    Func<Point, IMouseArgs, DiagramCursor> getDragCursor = (s, args) => GetPointerToolCursor(s, args);
                    // The chart pressed state gets the drag cursor, the mouse-up handler, the drag
                    // starter and the typed chart item.
                    return ChartMousePressedActiveInputState.Create(diagram, getDragCursor, mouseArgs, GetMouseUpHandler(mouseArgs), StartPointerDrag, Item);
                }
                protected XRChartDiagramItem Item {
                    get { return (XRChartDiagramItem)base.Item; }
                }
            }
        }
        #endregion
    }
}
