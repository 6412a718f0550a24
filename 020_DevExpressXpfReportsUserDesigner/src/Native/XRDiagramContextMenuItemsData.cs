/*
 * Base context-menu data that holds the diagram control in a readonly field set by the
 * constructor. Derived data adds the menu's target.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class XRDiagramContextMenuItemsData : ImmutableObject {
        readonly XRDiagramControl diagram;
        public XRDiagramContextMenuItemsData(XRDiagramControl diagram) {
            this.diagram = diagram;
        }
        public XRDiagramControl Diagram { get { return diagram; } }
    }
}
