/*
 * XR diagram item whose control name can be both read and written.
 */
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Reports.UserDesigner.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public interface IXRComponentDiagramItem : IXRDiagramItem {
		string ControlName { get; set; }
	}
}
