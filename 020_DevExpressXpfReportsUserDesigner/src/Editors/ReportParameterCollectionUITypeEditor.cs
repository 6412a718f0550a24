/*
 * Collection editor for report parameters whose new items are diagram items: the report diagram's
 * item factory wraps a fresh Parameter, and the result is cast to ParameterDiagramItem.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class ReportParameterCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<ParameterDiagramItem> {
		static ReportParameterCollectionUITypeEditor() {
			DependencyPropertyRegistrator<ReportParameterCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		public override object CreateItem() {
			return (ParameterDiagramItem)ReportModel.Diagram.ItemFactory(new Parameter());
		}
	}
}
