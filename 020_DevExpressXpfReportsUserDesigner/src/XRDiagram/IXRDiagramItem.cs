/*
 * Base contract exposing the underlying report object, typed only as object.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public interface IXRDiagramItem {
		object XRObject { get; }
	}
}
