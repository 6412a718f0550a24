/*
 * An abstract diagram item that only forwards the in-place editing flag to its base constructor.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public abstract class SimpleXRControlDiagramItem : SimpleXRControlDiagramItemBase {
        public SimpleXRControlDiagramItem(bool supportInplaceEditing) : base(supportInplaceEditing)
        {
        }
    }
}
