/*
 * Edits a report's calculated fields: each new item wraps a CalculatedField named by the designer
 * host's CreateValidName for that type, built through the report diagram's item factory.
 */
using DevExpress.Diagram.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class CalculatedFieldCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<CalculatedFieldDiagramItem> {
		static CalculatedFieldCollectionUITypeEditor() {
			DependencyPropertyRegistrator<CalculatedFieldCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		public override object CreateItem() {
			var designerHost = (Reports.UserDesigner.Native.ReportExtensions.DesignSite.DesignerHost)ReportModel.DesignerHost;
			// CreateValidName receives the CalculatedField type, so a new field never reuses an
			// existing name.
			return (CalculatedFieldDiagramItem)ReportModel.Diagram.ItemFactory(new CalculatedField { Name = designerHost.CreateValidName(typeof(CalculatedField)) });
		}
	}
}
