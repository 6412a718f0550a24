/*
 * Extends the diagram-only menu data with the field list node the menu targets. The node is kept
 * in a readonly field that only the constructor sets.
 */
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.Xpf.Reports.UserDesigner.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.FieldList.Native {
    public class FieldListContextMenuItemsData : XRDiagramContextMenuItemsData {
        readonly FieldListNodeBase node;
        public FieldListContextMenuItemsData(XRDiagramControl diagram, FieldListNodeBase node) : base(diagram) {
            this.node = node;
        }
        public FieldListNodeBase Node { get { return node; } }
    }
}
