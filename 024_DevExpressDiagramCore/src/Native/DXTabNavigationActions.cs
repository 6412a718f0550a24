/*
 * Moves keyboard selection to the next or previous tab stop and scrolls it into view. The search
 * starts from the primary selection, or from the root when nothing is selected, and walks the tree
 * in tab order using each item's TabOrderProvider. It picks the first item that is a tab stop and
 * can be selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Native {
	public static class DXTabNavigationActions {
		public static void MoveSelection(this IDiagramControl diagram, LogicalDirectionKind direction, Func<IDiagramItem, LogicalDirectionKind, IDiagramItem> getNextItem = null) {
			// A custom getNextItem replaces the default search; when no item is found, the
			// selection is cleared instead.
			var nextItem = (getNextItem ?? FindNextItem)(diagram.PrimarySelection ?? diagram.RootItem(), direction);
			if(nextItem != null)
				diagram.SelectItem(nextItem);
			else
				diagram.ClearSelection();
			diagram.BringSelectionIntoView(BringIntoViewMode.AllowPartialVisibility);
		}

		static IDiagramItem FindNextItem(IDiagramItem item, LogicalDirectionKind direction) {
			var flattenFromWithin = direction == LogicalDirectionKind.Forward
				? new Func<IEnumerable<IDiagramItem>, Func<IDiagramItem, IList<IDiagramItem>>, Func<IList<IDiagramItem>, IDiagramItem, int>, IEnumerable<IDiagramItem>>(TreeExtensions.FlattenFromWithinForward<IDiagramItem>)
				: TreeExtensions.FlattenFromWithinBackward<IDiagramItem>;

			// Skip(1) drops the first element of the walk, and the starting item is appended last,
			// so it is chosen only when nothing else qualifies.
			return flattenFromWithin(item.GetParentsIncludingSelf(), (x => x.Controller.TabOrderProvider.GetChildren()),
							(list, x) => x.ParentItem().Controller.TabOrderProvider.IndexOf(x))
							.Skip(1).Concat(item.Yield())
							.Where(x => x.IsTabStop && x.Controller.ActualCanSelect).FirstOrDefault();
		}
	}
}
