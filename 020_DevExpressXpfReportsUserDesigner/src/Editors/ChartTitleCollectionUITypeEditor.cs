/*
 * Edits chart titles: it resolves the component being edited and its owning XRChartDiagramItem,
 * whose item factory wraps each new ChartTitle.
 */
using DevExpress.Diagram.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class ChartTitleCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<XRDiagram.ChartChartTitleDiagramItem> {
		static ChartTitleCollectionUITypeEditor() {
			DependencyPropertyRegistrator<ChartTitleCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		public override object CreateItem() {
			// GetMainComponent resolves the component from EditValue, and GetOwnerByType then
			// finds the XRChartDiagramItem that owns it.
			XRDiagram.XRChartDiagramItem chartDiagramItem = GetOwnerByType<XRDiagram.XRChartDiagramItem>(DiagramItemPropertiesProviderHelper<IDiagramItem>.GetMainComponent(EditValue));
			return (XRDiagram.ChartChartTitleDiagramItem)chartDiagramItem.ItemFactory(new ChartTitle());
		}
	}
}
