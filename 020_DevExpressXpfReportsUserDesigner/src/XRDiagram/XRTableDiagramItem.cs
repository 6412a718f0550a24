/*
 * Diagram item for a report table whose items stay in forward order, unlike the panel. It exposes
 * location, size and anchor properties for editing, gives a freshly created table a default row of
 * three cells, and resets all row and cell weights to equal values. Whenever the component
 * collection changes, it re-arranges the rows through TableHelper. Its controller adds the
 * selection adorners, wraps layout adjustment and updating with shared report element helpers, and
 * decides whether the whole table can be copied.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class XRTableDiagramItem : XRDiagramList, IReportElementDiagramItem {
        static XRTableDiagramItem() {
            DependencyPropertyRegistrator<XRTableDiagramItem>.New()
                .OverrideDefaultStyleKey();
        }
        public XRTableDiagramItem() {
            LayoutProperties = new ReportElementLayoutProperties(this);
            SetLayoutProperties(this, LayoutProperties);
        }
        public readonly ReportElementLayoutProperties LayoutProperties;
        ReportElementLayoutProperties IReportElementDiagramItem.LayoutProperties {
            get { return LayoutProperties; }
        }
        protected override XRDiagramItemControllerBase CreateXRItemController() {
            return new XRTableDiagramItemController(this);
        }
        public override ImageSource Icon {
            get { return ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/XRTable"); }
        }
        protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
            // Maps the location, size and anchor diagram properties onto the matching XRControl
            // property names, so the editor shows them for the table.
            return base.GetEditableProperties()
                .InjectProperty(XRDiagramItemProperties.ControlLocationFProperty, ExpressionHelper.GetPropertyName((XRControl x) => x.LocationFloat))
                .InjectProperty(XRDiagramItemProperties.ControlSizeFProperty, ExpressionHelper.GetPropertyName((XRControl x) => x.SizeF))
                .InjectProperty(XRDiagramItemProperties.AnchorVerticalProperty, ExpressionHelper.GetPropertyName((XRControl x) => x.AnchorVertical))
                .InjectProperty(XRDiagramItemProperties.AnchorHorizontalProperty, ExpressionHelper.GetPropertyName((XRControl x) => x.AnchorHorizontal));
        }
        public new XRTable XRObject {
            get { return (XRTable)base.XRObject; }
        }
        protected override void InitializeCore() {
            base.InitializeCore();
            ReportElementLayoutPropertiesBinder.Bind(LayoutProperties, XRObject);
        }
        protected override void OnComponentsCollectionChanged(NotifyCollectionChangedEventArgs e) {
            base.OnComponentsCollectionChanged(e);
            // Rows are re-arranged only after the base handler has applied the collection change.
            TableHelper.ArrangeRows(XRObject);
        }
        protected override bool ReverseItemsOrder { get { return false; } }
        protected override void InitializeNewXRControl() {
            base.InitializeNewXRControl();
            // Only a table with no rows gets the default row; a table that already has rows keeps
            // them.
            if (XRObject.Rows.Count == 0) {
                var row = new XRTableRow();
                // Each new row and cell is marked as new through the report factory before it is
                // added.
                Report.Factory.MarkAsNew(row);
                XRObject.Rows.Add(row);
                AddNewCell(row);
                AddNewCell(row);
                AddNewCell(row);
            }
            // Every row and cell, including ones that already existed, is reset to weight 1; the
            // three default cells, for example, end up with equal weights.
            foreach (XRTableRow row in XRObject) {
                row.Weight = 1f;
                foreach (XRTableCell cell in row.Cells) {
                    cell.Weight = 1f;
                }
            }
        }
        void AddNewCell(XRTableRow row) {
            var cell = new XRTableCell();
            Report.Factory.MarkAsNew(cell);
            row.Controls.Add(cell);
        }
        protected class XRTableDiagramItemController : XRDiagramListController {
            public XRTableDiagramItemController(XRTableDiagramItem item) : base(item) { }
            protected XRTableDiagramItem Item { get { return (XRTableDiagramItem)base.Item; } }
            protected internal override IEnumerable<IAdorner> CreateAdorners() {
                var adorners = base.CreateAdorners()
                    .Concat(new[] { Diagram.CreateAdorner(new XRAdorner(Item)), });
                // The table selection adorner is made topmost so it draws above the other
                // adorners.
                adorners = adorners
                    .Concat(Diagram.CreateAdorner(new TableSelectionAdorner(Item)).MakeTopmostEx().Yield());
                return adorners;
            }
            internal override IAdjustment CreateLayoutAdjustment(Rect_Angle_Sides diagramBounds, IActualPaddingInfo actualPadding, IMeasuredDiagram measuredDiagram) {
                return ReportElementDiagramItemHelper.CreateControlAdjustment(Item, diagramBounds,
                    base.CreateLayoutAdjustment(diagramBounds, actualPadding, measuredDiagram));
            }
            protected override void UpdateLayout() {
                ReportElementDiagramItemHelper.UpdateControlLayout(Item);
                base.UpdateLayout();
            }
            internal override bool CanCopyCore() {
                // Copy permission is checked over the whole nested item tree, not just the table
                // itself.
                return CanCopyTableItem(Item);
            }
            bool CanCopyTableItem(IDiagramItem diagramItem) {
                // A cell's own CanCopy is ignored and only its nested items count; a cell with no
                // nested items passes, because All on an empty sequence is true.
                if (diagramItem is XRTableCellDiagramItem)
                    return diagramItem.NestedItems.All(x => CanCopyTableItem(x));
                // Any other item needs its own CanCopy and every nested item to pass.
                return diagramItem.CanCopy && diagramItem.NestedItems.All(x => CanCopyTableItem(x));
            }
        }
        protected internal class TableDiagramItemInputElement : DiagramItemInputElement {
            readonly XRTableDiagramItem item;
            /// <summary>
            /// The base receives a lambda that returns the item, and the item is also kept in a
            /// field.
            /// </summary>
            public TableDiagramItemInputElement(XRTableDiagramItem item, ItemInputElementKind kind) : base(() => item, kind) {
                this.item = item;
            }
        }
    }
}
