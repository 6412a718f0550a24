/*
 * Diagram item for a report panel container that keeps a read-only PanelText property showing a
 * localized placeholder while the panel holds no child items. The constructor attaches its layout
 * properties and listens to Items changes, so the text is recomputed whenever children are added
 * or removed. InitializeCore later binds those layout properties to the report control. The nested
 * controller supplies adorners, layout adjustment and layout updating by wrapping the base
 * container behaviour with shared report element helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;
using DevExpress.XtraReports.Localization;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class XRPanelDiagramItem : XRControlDiagramContainer, IReportElementDiagramItem {
        static XRPanelDiagramItem() {
            // Registers PanelText with the placeholder as its default, so a new, empty panel shows
            // it before any collection change fires.
            DependencyPropertyRegistrator<XRPanelDiagramItem>.New()
                .RegisterReadOnly(d => d.PanelText, out PanelTextPropertyKey, out PanelTextProperty, EmptyPanelText)
                .OverrideDefaultStyleKey();
        }
        static readonly DependencyPropertyKey PanelTextPropertyKey;
        public static readonly DependencyProperty PanelTextProperty;
        public readonly ReportElementLayoutProperties LayoutProperties;
        public XRPanelDiagramItem() : base(false) {
            LayoutProperties = new ReportElementLayoutProperties(this);
            SetLayoutProperties(this, LayoutProperties);
            // Each add, remove or reset of children recomputes the text; for example, removing the
            // last child sets it back to the placeholder.
            Items.CollectionChanged += (s, e) => {
                UpdateText();
            };
        }
        ReportElementLayoutProperties IReportElementDiagramItem.LayoutProperties {
            get { return LayoutProperties; }
        }
        static string EmptyPanelText {
            get { return ReportStringId.UD_XRDD_PanelEmpty.GetString(); }
        }
        public string PanelText {
            get { return (string)GetValue(PanelTextProperty); }
            private set { SetValue(PanelTextPropertyKey, value); }
        }
        void UpdateText() {
            // Null hides the text while the panel has at least one child.
            PanelText = Items.Count == 0 ? EmptyPanelText : null;
        }
        public override ImageSource Icon {
            get { return ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/XRPanel"); }
        }
        protected internal override bool CanAddItem(DiagramItem item) {
            // Table of contents items may not be dropped into a panel; every other item is
            // accepted here.
            return !(item is XRTableOfContentsDiagramItem);
        }
        protected override XRDiagramItemControllerBase CreateXRItemController() {
            return new XRPanelDiagramItemController(this);
        }
        protected override bool ReverseItemsOrder { get { return true; } }
        protected override void InitializeCore() {
            base.InitializeCore();
            // The binding comes after base initialization so the layout properties follow the
            // report control this item represents.
            ReportElementLayoutPropertiesBinder.Bind(LayoutProperties, XRObject);
        }
        protected class XRPanelDiagramItemController : XRControlDiagramContainerController {
            public XRPanelDiagramItemController(XRPanelDiagramItem item) : base(item) { }
            protected XRPanelDiagramItem Item { get { return (XRPanelDiagramItem)base.Item; } }
            protected internal override IEnumerable<IAdorner> CreateAdorners() {
                return base.CreateAdorners().Concat(new[] { Diagram.CreateAdorner(new XRAdorner(Item)), });
            }
            internal override IAdjustment CreateLayoutAdjustment(Rect_Angle_Sides diagramBounds, IActualPaddingInfo actualPadding, IMeasuredDiagram measuredDiagram) {
                return ReportElementDiagramItemHelper.CreateControlAdjustment(Item, diagramBounds,
                    base.CreateLayoutAdjustment(diagramBounds, actualPadding, measuredDiagram));
            }
            protected override void UpdateLayout() {
                // The report element layout is updated before the base container layout runs.
                ReportElementDiagramItemHelper.UpdateControlLayout(Item);
                base.UpdateLayout();
            }
        }
    }
}
