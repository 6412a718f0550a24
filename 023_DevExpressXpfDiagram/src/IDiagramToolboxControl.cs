/*
 * Declares the toolbox update call, which takes stencils, selected stencils and a nullable
 * quick-shapes flag, and declares the toolbox menu view modes.
 */
using DevExpress.Diagram.Core;
namespace DevExpress.Xpf.Diagram {
	interface IDiagramToolboxControl {
		void Update(DiagramStencilCollection stencils, StencilCollection selectedStencils, bool? showQuickShapes);
	}
	public enum ToolboxMenuViewMode { ViewSelector, ViewAndOrderSelector, StencilsSelector, StencilsCompactSelector }
}
