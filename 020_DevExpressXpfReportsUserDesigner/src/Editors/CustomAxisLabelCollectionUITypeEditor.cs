/*
 * Edits custom axis labels as a single-selection collection; unlike the diagram-item editors,
 * CreateItem returns a plain CustomAxisLabel that is always named "Label", with no factory or
 * unique naming.
 */
using DevExpress.Diagram.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class CustomAxisLabelCollectionUITypeEditor : SingleSelectionCollectionEditor {
		static CustomAxisLabelCollectionUITypeEditor() {
			DependencyPropertyRegistrator<CustomAxisLabelCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		public override object CreateItem() {
			return new CustomAxisLabel { Name = "Label" };
		}
	}
}
