/*
 * Lays out a diagram list whose nested items are stacked along its Orientation. UpdateLayout
 * shares the list's size among nested items by their Weight. MeasureBounds and MeasureInfo let
 * nested items with invalidated sides push out the list's own sides: the first item sets the near
 * side, the last item sets the far side, and an item can also widen the cross-axis breadth.
 * ArrangeNestedItems then places nested items inside the new list bounds, either by redistributing
 * weights or by adjusting desired bounds, closing gaps and rescaling. GetMaxChildBounds and
 * GetMinResizingSize give resize limits taken from neighbours and nested minimum sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Themes;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	/// <summary>
	/// The class has no fields: every method works only from its arguments.
	/// </summary>
	public sealed class ListLayoutBehavior : ILayoutBehavior<IDiagramList> {
		/// <summary>
		/// Turns each nested item's Weight into a share of ActualSize along Orientation, laid out
		/// from the point (0,0), and writes each resulting rect back with SetBounds.
		/// </summary>
		void ILayoutBehavior<IDiagramList>.UpdateLayout(IDiagramList item) {
			foreach(var info in ListLayoutBehaviorHelper.ConvertToBounds(item.NestedItems.Select(x => Item_WeightOrSize.FromWeight(x, x.Weight)).ToList(),
					item.Orientation, new Point(), item.ActualSize, ListLayoutBehaviorHelper.GetListWidth(item)))
				info.Item.SetBounds(info.Bounds);
		}
		/// <summary>
		/// A list left with no desired nested items is deleted from the desired diagram and returns
		/// null. Otherwise measuring starts from its current rotated bounds with no sides marked.
		/// </summary>
		ItemBoundsInfo ILayoutBehavior<IDiagramList>.MeasureBounds(IDiagramList item, IDesiredDiagram desiredDiagram) {
			if(!item.DesiredNestedItems(desiredDiagram).Any()) {
				desiredDiagram.DeleteItem(item);
				return null;
			}
			var newListBounds = new Rect_Angle_Sides(item.RotatedDiagramBounds(), Sides.None);
			AffectBoundaryCells(item, desiredDiagram, ref newListBounds);
			AffectBreadth(item, desiredDiagram, ref newListBounds);
			return new ItemBoundsInfo(UIAction.Resize, item, newListBounds);
		}
		/// <summary>
		/// Example: if only the first item has its near side invalidated, the result holds just the
		/// near sides. A perpendicular nested list can add cross-axis sides.
		/// </summary>
		IMeasureInfo ILayoutBehavior<IDiagramList>.MeasureInfo(IDiagramList item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) {
			if(item.DesiredNestedItems(desiredDiagram).Count == 0)
				return new ListMeasureInfo(Sides.None);
			var sides = Sides.None;
			var near = item.Orientation.GetNearSide().GetSides();
			if((ItemLayoutBehaviorHelper.GetInvalidatedSides(item.DesiredNestedItems(desiredDiagram).First(), desiredDiagram) & near) != 0)
				sides |= near;
			var far = item.Orientation.GetFarSide().GetSides();
			if((ItemLayoutBehaviorHelper.GetInvalidatedSides(item.DesiredNestedItems(desiredDiagram).Last(), desiredDiagram) & far) != 0)
				sides |= far;
			// Only nested lists with a different orientation are consulted, and only the first one
			// whose measure info is a ListMeasureInfo counts.
			var nestedListMeasureInfo = item.DesiredNestedItems(desiredDiagram)
				.OfType<IDiagramList>()
				.Where(x => x.Orientation != item.Orientation)
				.Select(nestedItem => nestedItem.DesiredMeasureInfo(desiredDiagram) as ListMeasureInfo)
				.Where(x => x != null)
				.FirstOrDefault();
			if(nestedListMeasureInfo == null)
				return new ListMeasureInfo(sides);
			// The nested list's sides are masked to this list's breadth sides, so it cannot report
			// sides along this list's own axis.
			sides |= item.Orientation.Rotate().GetSides() & nestedListMeasureInfo.BoundedCellsInvalidatedSides;
			return new ListMeasureInfo(sides);
		}
		void AffectBoundaryCells(IDiagramList item, IMeasuredDiagram measuredDiagram, ref Rect_Angle_Sides itemBounds) {
			if(item.DesiredNestedItems(measuredDiagram).Count == 0)
				return;
			AffectBoundaryCell(item, item.Orientation.GetNearSide(), item.DesiredNestedItems(measuredDiagram).First(), measuredDiagram, ref itemBounds);
			AffectBoundaryCell(item, item.Orientation.GetFarSide(), item.DesiredNestedItems(measuredDiagram).Last(), measuredDiagram, ref itemBounds);
		}
		/// <summary>
		/// Copies only the one side into the list bounds, taken from the nested item's desired
		/// bounds, and only when the item invalidated that side.
		/// </summary>
		void AffectBoundaryCell(IDiagramList list, Side side, IDiagramItem item, IMeasuredDiagram measuredDiagram, ref Rect_Angle_Sides listBounds) {
			if((ItemLayoutBehaviorHelper.GetInvalidatedSides(item, measuredDiagram) & side.GetSides()) == 0)
				return;
			listBounds = side.CopySide(listBounds, ItemLayoutBehaviorHelper.DesiredBounds(item, measuredDiagram));
		}
		/// <summary>
		/// Only the first nested item with an invalidated breadth side is used. Each of its
		/// invalidated breadth sides is copied into the list bounds.
		/// </summary>
		void AffectBreadth(IDiagramList item, IMeasuredDiagram measuredDiagram, ref Rect_Angle_Sides newBounds) {
			var breadthSides = item.Orientation.Rotate().GetSides();
			var nestedItemWithInvalidatedBreadth = item.DesiredNestedItems(measuredDiagram)
				.Where(x => (ItemLayoutBehaviorHelper.GetInvalidatedSides(x, measuredDiagram) & breadthSides) != 0)
				.FirstOrDefault();
			if(nestedItemWithInvalidatedBreadth == null)
				return;
			foreach(var side in (breadthSides & ItemLayoutBehaviorHelper.GetInvalidatedSides(nestedItemWithInvalidatedBreadth, measuredDiagram)).Enumerate())
				newBounds = side.CopySide(newBounds, ItemLayoutBehaviorHelper.DesiredBounds(nestedItemWithInvalidatedBreadth, measuredDiagram));
		}
		ItemsAdjustment ILayoutBehavior<IDiagramList>.ArrangeNestedItems(IDiagramList item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
			// Without a ListArrangeHint, a hint is built from the list's own measure info, or from
			// Sides.None when that is absent.
			var arrangeHint = info.ArrangeHint as ListArrangeHint ??
				new ListArrangeHint(((ListMeasureInfo)item.DesiredMeasureInfo(measuredDiagram)).Return(x => x.BoundedCellsInvalidatedSides, () => Sides.None));
			List<ItemBoundsInfo> nestedItemBounds;
			// When all anchors are set, the nested items are re-proportioned by Weight across the
			// new list rect, with angle 0 and all sides marked.
			if(info.BoundsInfo.Action.Anchors == Sides.All) {
				nestedItemBounds = ListLayoutBehaviorHelper.ConvertToBounds(item.NestedItems.Select(x => Item_WeightOrSize.FromWeight(x, x.Weight)).ToList(),
					item.Orientation, info.BoundsInfo.DiagramBounds.Rect.Location, info.BoundsInfo.DiagramBounds.Rect.Size, ListLayoutBehaviorHelper.GetListWidth(item))
					.Select(x => new ItemBoundsInfo(info.BoundsInfo.Action, x.Item, new Rect_Angle_Sides(x.Bounds, 0, Sides.All)))
					.ToList();
			} else {
				var desiredNestedItems = item.DesiredNestedItems(measuredDiagram);
				// A nested item keeps its desired bounds if it has them. Otherwise it is adjusted
				// within the list bounds, less padding, using anchors derived from the hint's
				// invalidated sides.
				nestedItemBounds = desiredNestedItems.Select(nestedItem =>
					nestedItem.DesiredBoundsInfo(measuredDiagram) ??
					item.CalculateNestedItemAdjustedBounds(info.BoundsInfo, item.DesiredActualPadding(measuredDiagram), nestedItem, item.GetNestedItemAnchors(
										arrangeHint.BoundedCellsInvalidatedSides, nestedItem), AnchorsHelper.AdjustBounds, false)
				).ToList();
				// Order matters. Boundary ends are fixed first, then gaps between neighbours are
				// closed, so AffectScale reads final span ends and item lengths.
				AffectDeletedBoundaryCells(item, info.BoundsInfo, measuredDiagram, ref nestedItemBounds);
				AffectNeighbours(item, measuredDiagram, ref nestedItemBounds);
				AffectScale(item, info.BoundsInfo, measuredDiagram, ref nestedItemBounds);
			}
			return new ItemsAdjustment(
				nestedItemBounds.Select(x => item.ToAdjustmentInfo(arrangeHint, x)),
				item.CreateNestedItemsAdjustment(info.BoundsInfo, nestedItemBounds, measuredDiagram)
			);
		}
		/// <summary>
		/// If the first desired item is no longer the list's first nested item, its near side is
		/// stretched to the list's near side. The same applies to the last item and the far side.
		/// </summary>
		void AffectDeletedBoundaryCells(IDiagramList item, ItemBoundsInfo itemBounds, IMeasuredDiagram measuredDiagram, ref List<ItemBoundsInfo> nestedItemsBounds) {
			if(nestedItemsBounds.Count == 0)
				return;
			var firstInfo = nestedItemsBounds[0];
			if(firstInfo.Item != item.NestedItems.FirstOrDefault()) {
				var nearSide = item.Orientation.GetNearSide();
				nestedItemsBounds[0] = new ItemBoundsInfo(firstInfo.Action, firstInfo.Item, nearSide.CopySide(firstInfo.DiagramBounds, itemBounds.DiagramBounds));
			}
			var lastInfo = nestedItemsBounds[nestedItemsBounds.Count - 1];
			if(lastInfo.Item != item.NestedItems.LastOrDefault()) {
				var farSide = item.Orientation.GetFarSide();
				nestedItemsBounds[nestedItemsBounds.Count - 1] = new ItemBoundsInfo(lastInfo.Action, lastInfo.Item, farSide.CopySide(lastInfo.DiagramBounds, itemBounds.DiagramBounds));
			}
		}
		/// <summary>
		/// Walks adjacent pairs in order. Each corrected entry is read again as the previous item
		/// of the next pair.
		/// </summary>
		void AffectNeighbours(IDiagramList item, IMeasuredDiagram measuredDiagram, ref List<ItemBoundsInfo> nestedItemsBounds) {
			var near = item.Orientation.GetNearSide();
			var far = item.Orientation.GetFarSide();
			for(int i = 1; i < nestedItemsBounds.Count; i++) {
				var prevInfo = nestedItemsBounds[i - 1];
				var nextInfo = nestedItemsBounds[i];
				var nextInvalidated = (ItemLayoutBehaviorHelper.GetInvalidatedSides(nextInfo.Item, measuredDiagram) & near.GetSides()) != 0;
				var prevValue = far.GetSide(prevInfo.DiagramBounds.Rect);
				var nextValue = near.GetSide(nextInfo.DiagramBounds.Rect);
				// The side that was not invalidated gives way. Example: previous far edge 100,
				// next near edge 110, next near invalidated, so the previous far edge becomes 110.
				// If the next near side is not invalidated, the next near edge becomes 100
				// instead.
				if(nextValue != prevValue) {
					int i1;
					Side side;
					double value;
					if(nextInvalidated) {
						i1 = i - 1;
						side = far;
						value = nextValue;
					} else {
						i1 = i;
						side = near;
						value = prevValue;
					}
					var prevInfo1 = nestedItemsBounds[i1];
					// The moved side is added to the entry's Sides.
					var newBounds = new Rect_Angle_Sides(side.SetSide(prevInfo1.DiagramBounds.Rect, value), prevInfo1.DiagramBounds.Angle, prevInfo1.DiagramBounds.Sides | side.GetSides());
					nestedItemsBounds[i1] = new ItemBoundsInfo(prevInfo1.Action, prevInfo1.Item, newBounds);
				}
			}
		}
		void AffectScale(IDiagramList item, ItemBoundsInfo boundsInfo, IMeasuredDiagram measuredDiagram, ref List<ItemBoundsInfo> nestedItemsBounds) {
			// The span runs from the first item's near edge to the last item's far edge.
			var measuredLength = item.Orientation.GetFarSide().GetSide(nestedItemsBounds.Last().DiagramBounds.Rect) - item.Orientation.GetNearSide().GetSide(nestedItemsBounds.First().DiagramBounds.Rect);
			var boundsLength = item.Orientation.GetSize(boundsInfo.DiagramBounds.Rect);
			if(measuredLength == boundsLength)
				return;
			// Items with desired bounds keep their length as a fixed size. The others become
			// weights equal to their current length.
			var weights = nestedItemsBounds.Select(nestedItemInfo =>
				nestedItemInfo.Item.DesiredBoundsInfo(measuredDiagram).Return(x => Item_WeightOrSize.FromSize(x.Item, item.Orientation.GetSize(x.DiagramBounds.Rect)),
					() => Item_WeightOrSize.FromWeight(nestedItemInfo.Item, item.Orientation.GetSize(nestedItemInfo.DiagramBounds.Rect)))
			).ToList();
			var itemsWithLimitedSizeLengthSum = weights.Where(x => x.IsSize).Sum(x => x.Value);
			// Fixed lengths are removed from both totals. Example: span 250, list 300, fixed 50
			// gives 200 and 250, so the weighted items share 250. Each item keeps its own Angle.
			nestedItemsBounds = ListLayoutBehaviorHelper.ConvertToBounds(weights,
					item.Orientation, boundsInfo.DiagramBounds.Rect.Location, boundsInfo.DiagramBounds.Rect.Size, measuredLength - itemsWithLimitedSizeLengthSum, item.Orientation.GetSize(boundsInfo.DiagramBounds.Rect) - itemsWithLimitedSizeLengthSum)
				.Select(x => new ItemBoundsInfo(boundsInfo.Action, x.Item, new Rect_Angle_Sides(x.Bounds, x.Item.Angle, Sides.All)))
				.ToList();
		}
		/// <summary>
		/// Throws InvalidOperationException if child is not among the desired nested items.
		/// </summary>
		Rect ILayoutBehavior<IDiagramList>.GetMaxChildBounds(IDiagramList item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
			var desiredChilds = item.DesiredNestedItems(measuredDiagram);
			var childIndex = desiredChilds.IndexOf(child);
			if(childIndex < 0)
				throw new InvalidOperationException();
			var near = item.Orientation.GetNearSide();
			var far = item.Orientation.GetFarSide();
			// Starts from the list's desired rect, or its actual bounds, shrunk by its padding.
			Rect result = MathHelper.InflateRect(item.DesiredBounds(measuredDiagram).Return(x => x.Rect, () => item.ActualDiagramBounds()),
				MathHelper.Invert(item.DesiredActualPadding(measuredDiagram)));
			// Along the list's axis, an end is opened to a far-off coordinate unless its boundary
			// behavior is DisableOutOfBounds.
			if(item.Controller.GetAdjustBoundaryBehavior(near) != AdjustBoundaryBehavior.DisableOutOfBounds)
				result = near.SetSide(result, -1e6);
			if(item.Controller.GetAdjustBoundaryBehavior(far) != AdjustBoundaryBehavior.DisableOutOfBounds)
				result = far.SetSide(result, 2e6);
			// The cross-axis sides are always opened, so the child is limited only along the
			// list's axis.
			result = item.Orientation.Rotate().SetSide(result, Alignment.Near, -1e6);
			result = item.Orientation.Rotate().SetSide(result, Alignment.Far, 2e6);
			// The child's near side cannot pass the previous item's near edge plus that item's
			// minimum length. GetValueOrDefault makes a missing minimum zero.
			if(childIndex > 0) {
				var nearItem = desiredChilds[childIndex - 1];
				var nearBounds = nearItem.DesiredBounds(measuredDiagram).Return(x => x.Rect, () => nearItem.ActualDiagramBounds());
				var nearItemMinSize = item.Orientation.GetSize(nearItem.Controller.Layout.GetMinResizingSize(far.GetSides(), measuredDiagram).GetValueOrDefault());
				var nearMaxChildSide = near.GetSide(nearBounds) + nearItemMinSize;
				result = near.SetSide(result, nearMaxChildSide);
			}
			// The child's far side cannot pass the next item's far edge minus that item's minimum
			// length.
			if(childIndex < desiredChilds.Count - 1) {
				var farItem = desiredChilds[childIndex + 1];
				var farBounds = farItem.DesiredBounds(measuredDiagram).Return(x => x.Rect, () => farItem.ActualDiagramBounds());
				var farItemMinSize = item.Orientation.GetSize(farItem.Controller.Layout.GetMinResizingSize(far.GetSides(), measuredDiagram).GetValueOrDefault());
				var farMaxChildSide = far.GetSide(farBounds) - farItemMinSize;
				result = far.SetSide(result, farMaxChildSide);
			}
			return result;
		}
		Size? ILayoutBehavior<IDiagramList>.GetMinResizingSize(IDiagramList item, Sides sides, IMeasuredDiagram measuredDiagram) {
			// With no desired nested items, the controller's ActualMinSize is used.
			if(!item.DesiredNestedItems(measuredDiagram).Any())
				return item.Controller.ActualMinSize;
			var nestedMinSizes = item.DesiredNestedItems(measuredDiagram).Select(x => x.Controller.Layout.GetMinResizingSize(sides, measuredDiagram).GetValueOrDefault());
			// Lengths add up along the axis and the largest breadth is taken across it. Example:
			// minima with length 20 and breadth 10, and length 30 and breadth 40, give length 50
			// and breadth 40.
			return item.Orientation.MakeSize(
				nestedMinSizes.Sum(x => item.Orientation.GetSize(x)),
				nestedMinSizes.Max(x => item.Orientation.Rotate().GetSize(x))
			);
		}
	}
}
