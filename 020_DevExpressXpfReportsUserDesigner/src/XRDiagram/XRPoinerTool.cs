/*
 * Pointer tool for the report diagram that keeps the diagram it was created for and exposes it,
 * and itself, through IXRTool; a null diagram is rejected.
 */
using DevExpress.Diagram.Core;
using DevExpress.Utils;
using DevExpress.Xpf.Reports.UserDesigner.Toolbox;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public class XRPoinerTool : PointerTool, IXRTool {
		readonly XRDiagramControl diagram;
		public XRPoinerTool(XRDiagramControl diagram) {
			Guard.ArgumentNotNull(diagram, "diagram");
			this.diagram = diagram;
		}
		XRDiagramControl IXRTool.Diagram { get { return diagram; } }
		DiagramTool IXRTool.Tool { get { return this; } }
	}
}
