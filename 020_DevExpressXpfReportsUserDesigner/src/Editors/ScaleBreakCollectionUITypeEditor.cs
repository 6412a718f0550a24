/*
 * Collection editor for chart scale breaks. CreateItem finds the chart diagram item that owns the
 * edited value's main component, then has that item's factory wrap a new ScaleBreak whose name
 * comes from GetDisplayPropertyName with the prefix "Scale Break ".
 */
using DevExpress.Diagram.Core;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class ScaleBreakCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<ChartScaleBreakDiagramItem> {
		static ScaleBreakCollectionUITypeEditor() {
			DependencyPropertyRegistrator<ScaleBreakCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		public override object CreateItem() {
			var provider = this.GetOwnerByType<XRChartDiagramItem>(DiagramItemPropertiesProviderHelper<IDiagramItem>.GetMainComponent(EditValue));
			return provider.ItemFactory(new ScaleBreak() { Name = GetDisplayPropertyName("Scale Break ") });
		}
	}
}
