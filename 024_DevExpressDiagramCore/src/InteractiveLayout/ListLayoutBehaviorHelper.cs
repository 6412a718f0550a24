/*
 * Helpers for lists that lay out nested items along one orientation axis, where each item's share
 * of the list length comes from its weight. CreateNestedItemsAdjustment turns measured item
 * lengths back into weights scaled by GetListWidth. ConvertToBounds goes the other way, turning
 * weights or fixed sizes into rectangles placed one after another. GetNestedItemAnchors and
 * ToAdjustmentInfo decide, for each nested item, which sides stay anchored and whether an arrange
 * hint is passed down.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.InteractiveLayout.Native;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	static class ListLayoutBehaviorHelper {
		/// <summary>
		/// Every item is anchored on its cross-axis sides. Only the first item may also anchor its
		/// near side, and only the last its far side, each only when that side is in
		/// boundedCellsInvalidatedSides. A single item can get both.
		/// </summary>
		public static Sides GetNestedItemAnchors(this IDiagramList list, Sides boundedCellsInvalidatedSides, IDiagramItem item) {
			var result = list.Orientation.Rotate().GetSides();

			if(item == list.NestedItems.First())
				result |= list.Orientation.GetNearSide().GetSides() & boundedCellsInvalidatedSides;

			if(item == list.NestedItems.Last())
				result |= list.Orientation.GetFarSide().GetSides() & boundedCellsInvalidatedSides;

			return result;
		}

		public static IAdjustment CreateNestedItemsAdjustment(this IDiagramList list, ItemBoundsInfo listBounds, IEnumerable<ItemBoundsInfo> nestedItemsBounds, IMeasuredDiagram measuredDiagram) {
			var listWeight = list.GetListWidth();
			var listSize = list.Orientation.GetSize(listBounds.DiagramBounds.Rect);

			// A zero list length would divide by zero below, so 1 is used to keep the weights
			// finite.
			if(listSize == 0d)
				listSize = 1d;

			// The new weight is the item's share of the list length times the total weight. For
			// example, an item 50 long in a 200-long list with total weight 4 gets weight 1.
			var nestedItemsData = nestedItemsBounds.Select(x => new ItemBoundsInfo_Weight(x, list.Orientation.GetSize(x.DiagramBounds.Rect) * listWeight / listSize)).ToList();

			return new CombinedAdjustment(nestedItemsData.Select(x => ItemLayoutBehaviorHelper.ToAdjustment(x.BoundsInfo, measuredDiagram,
				new DoubleAdjustment(x.BoundsInfo.Item, DiagramItemProperties.WeightProperty, () => x.Weight))));
		}

		public static IEnumerable<Item_Bounds> ConvertToBounds(this IEnumerable<Item_WeightOrSize> nestedItemsInfo, OrientationKind listOrientation, Point listOffset, Size listSize, double listWeight, double? listNewSize = null) {
			var listSizeValue = listNewSize ?? listOrientation.GetSize(listSize);
			var breadth = listOrientation.Rotate().GetSize(listSize);
			var offset = listOrientation.GetPoint(listOffset);
			var anotherOffset = listOrientation.Rotate().GetPoint(listOffset);

			foreach(var nestedItemInfo in nestedItemsInfo) {
				// Size entries are used as given, while weight entries are scaled to a length. For
				// example, weight 1 out of a total of 4 in a 200-long list gives a length of 50.
				var nestedItemSize = nestedItemInfo.IsSize ? nestedItemInfo.Value : nestedItemInfo.Value * listSizeValue / listWeight;
				yield return new Item_Bounds(
						null, nestedItemInfo.Item,
						new Rect(listOrientation.MakePoint(offset, anotherOffset), listOrientation.MakeSize(nestedItemSize, breadth))
					);

				// Items are placed end to end along the list axis, each starting where the
				// previous one ended, while breadth and cross-axis offset stay fixed.
				offset += nestedItemSize;
			}
		}

		public static double GetListWidth(this IDiagramList list) {
			var listWidth = list.NestedItems.Sum(x => x.Weight);
			// An empty list or all-zero weights returns 1, so callers that divide by this value
			// never divide by zero.
			if(listWidth != 0d)
				return listWidth;
			else
				return 1d;
		}

		public static ItemAdjustmentInfo ToAdjustmentInfo(this IDiagramList list, ListArrangeHint arrangeHint, ItemBoundsInfo info) {
			var innerList = info.Item as IDiagramList;

			// The arrange hint goes only to nested lists whose orientation differs from this list;
			// all other items get null.
			return new ItemAdjustmentInfo(info, innerList == null || innerList.Orientation == list.Orientation ? null : arrangeHint);
		}
	}
}
