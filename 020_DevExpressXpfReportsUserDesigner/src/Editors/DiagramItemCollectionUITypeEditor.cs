/*
 * Generic base for report designer collection editors whose entries wrap diagram items of type T.
 * Entries are filtered by the type of their underlying item. The class also supplies helpers to
 * find a typed ancestor and to generate unique names.
 */
using System;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using System.Linq;
using DevExpress.Xpf.Diagram;
using System.Windows;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public abstract class DiagramItemCollectionUITypeEditor<T> : ReportDesignerSingleSelectionCollectionEditor where T : DiagramItem {
		/// <summary>
		/// An entry counts only when its underlying diagram item is a T; subclasses of T also pass.
		/// </summary>
		public override System.Predicate<IMultiModel> IsEditorItem { get { return item => SelectionModelHelper<IDiagramItem, DiagramItem>.GetUnderlyingItem(item) is T; } }
		protected TOwner GetOwnerByType<TOwner>(IDiagramItem diagramItem) where TOwner : DiagramItem {
			// Checks the item itself first, then recurses through ParentItem until an item of type
			// TOwner is found.
			TOwner result = diagramItem as TOwner;
			if (result == null) {
				result = GetOwnerByType<TOwner>(diagramItem.ParentItem());
			}
			return result;
		}
		protected string GetDisplayPropertyName(string baseName) {
			// Numbering starts at 1 and rises until no DiagramItem in the collection has that
			// name; for example, with Box1 present the base "Box" yields Box2.
			int count = 0;
			string name = baseName + (++count);
			while (controller.GetCollectionEditorItems().Cast<SelectionModel<DiagramItem>>().Any(x => x.GetPropertyValueEx(y => y.Name) == name))
				name = baseName + (++count);
			return name;
		}
	}
}
