/*
 * Collection editor for custom legend items. Each new item gets a localized base name followed by
 * the first number not already used as a name in the collection.
 */
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class CustomLegendItemCollectionUITypeEditor : SingleSelectionCollectionEditor {
		public override object CreateItem() {
			return new CustomLegendItem(GetDisplayPropertyName(ChartLocalizer.GetString(ChartStringId.MsgNewName)));
		}
		string GetDisplayPropertyName(string baseName) {
			// Counting starts at 1. For a base "Item" with Item1 and Item2 present, the loop tries
			// Item1, then Item2, and returns Item3.
			int count = 0;
			string name = baseName + (++count);
			while (controller.GetCollectionEditorItems().Cast<SelectionModel<CustomLegendItem>>().Any(x => x.GetPropertyValueEx(y => y.Name) == name))
				name = baseName + (++count);
			return name;
		}   
	}
}
