/*
 * Edits a chart's constant lines: each new ConstantLine is named by
 * GetDisplayPropertyName("ConstantLine") and wrapped by the item factory of the owning
 * XRChartDiagramItem.
 */
using DevExpress.Diagram.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class ConstantLineCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<ChartConstantLineDiagramItem> {
		static ConstantLineCollectionUITypeEditor() {
			DependencyPropertyRegistrator<ConstantLineCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		public override object CreateItem() {
			// The chart is found from the edited component's owner of type XRChartDiagramItem, not
			// from EditValue directly.
			XRChartDiagramItem chartDiagramItem = GetOwnerByType<XRChartDiagramItem>(DiagramItemPropertiesProviderHelper<IDiagramItem>.GetMainComponent(EditValue));
			return (ChartConstantLineDiagramItem)chartDiagramItem.ItemFactory(new ConstantLine { Name = GetDisplayPropertyName("ConstantLine") });
		}
	}
}
