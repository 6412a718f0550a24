/*
 * Gives read and write access to the layout state that a measuring pass keeps for each item. That
 * state includes desired owner, nested items, attached connectors, bounds, padding and measure
 * info. Each accessor casts the measured diagram to DesiredDiagram and asks it for the item's
 * DesiredDiagramItem, so any other IMeasuredDiagram implementation throws an InvalidCastException.
 * SetMeasureInfo writes the values the getters later read. The parent, root and child helpers walk
 * the desired owner and nesting links, not the items' current ones.
 */
using System.Linq;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	public static class DiagramItemExtensions {
		public static System.Collections.Generic.IEnumerable<IDiagramConnector> DesiredAttachedConnectors(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetDesiredDiagramItem(item, measuredDiagram).DesiredAttachedConnectors;
		}
		public static IDiagramItem DesiredOwner(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetDesiredDiagramItem(item, measuredDiagram).DesiredOwner;
		}
		public static System.Collections.Generic.IList<IDiagramItem> DesiredNestedItems(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetDesiredDiagramItem(item, measuredDiagram).DesiredNestedItems;
		}
		public static System.Collections.Generic.IEnumerable<IDiagramItem> GetDesiredParentsIncludingSelf(this IDiagramItem owner, IMeasuredDiagram measuredDiagram) {
			// Yields the item itself, then its desired owner, then that owner's desired owner,
			// stopping once an owner is null.
			return owner.Unfold(x => DesiredOwner(x, measuredDiagram), x => x == null);
		}
		public static System.Collections.Generic.IEnumerable<IDiagramItem> GetDesiredParents(this IDiagramItem owner, IMeasuredDiagram measuredDiagram) {
			return GetDesiredParentsIncludingSelf(owner, measuredDiagram).Skip(1);
		}
		public static IDiagramControl GetDesiredRootDiagram(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			// Only when the last item in the desired owner chain is an IDiagramRoot does this
			// return its Diagram; otherwise the result is null.
			return DevExpress.Internal.MayBe.With(GetDesiredParentsIncludingSelf(item, measuredDiagram).Last() as IDiagramRoot, x => x.Diagram);
		}
		public static bool DesiredIsInDiagram(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetDesiredRootDiagram(item, measuredDiagram) != null;
		}
		public static System.Collections.Generic.IEnumerable<IDiagramItem> GetSelfAndDesiredChildren(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			// Yields the item followed by every item nested under it, found recursively through
			// the desired nested items.
			return item.Yield().Flatten(x => DesiredNestedItems(x, measuredDiagram));
		}
		public static ItemBoundsInfo DesiredBoundsInfo(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetDesiredDiagramItem(item, measuredDiagram).DesiredBoundsInfo;
		}
		public static IActualPaddingInfo DesiredActualPaddingInfo(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetDesiredDiagramItem(item, measuredDiagram).DesiredActualPaddingInfo;
		}
		public static ThicknessInfo DesiredActualPadding(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			// Falls back to the item's current ActualPadding when no desired padding info has been
			// recorded.
			return GetDesiredDiagramItem(item, measuredDiagram).DesiredActualPaddingInfo.Return(
				x => x.ActualPadding,
				() => item.ActualPadding);
		}
		public static IMeasureInfo DesiredMeasureInfo(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetDesiredDiagramItem(item, measuredDiagram).DesiredMeasureInfo;
		}
		internal static void SetMeasureInfo(this IDiagramItem item, IDesiredDiagram desiredDiagram, ItemBoundsInfo boundsInfo, IActualPaddingInfo desiredActualPaddingInfo, IMeasureInfo measureInfo) {
			var desiredItem = GetDesiredDiagramItem(item, desiredDiagram);
			// All three values are replaced together, so passing null for any of them clears what
			// an earlier measure stored.
			desiredItem.DesiredBoundsInfo = boundsInfo;
			desiredItem.DesiredMeasureInfo = measureInfo;
			desiredItem.DesiredActualPaddingInfo = desiredActualPaddingInfo;
		}
		static DesiredDiagram GetInternalDesiredDiagram(IMeasuredDiagram measuredDiagram) {
			return (DesiredDiagram)measuredDiagram;
		}
		static DesiredDiagramItem GetDesiredDiagramItem(IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return GetInternalDesiredDiagram(measuredDiagram).GetDesiredItem(item);
		}
	}
}
