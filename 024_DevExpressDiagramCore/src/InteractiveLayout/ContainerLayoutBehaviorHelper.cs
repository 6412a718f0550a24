/*
 * Helpers for container layout. One maps a container's new bounds onto a nested item through a
 * caller-supplied adjust function. One merges per-item adjustment infos into a single combined
 * adjustment, and one reads the bounded rect from container measure info. Two small records pair
 * an item with a weight or a size.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.InteractiveLayout.Native;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Utils;
namespace DevExpress.Diagram.Core.InteractiveLayout {
	class ItemBoundsInfo_Weight {
		public readonly ItemBoundsInfo BoundsInfo;
		public readonly double Weight;
		public ItemBoundsInfo_Weight(ItemBoundsInfo boundsInfo, double weight) {
			BoundsInfo = boundsInfo;
			Weight = weight;
		}
	}
	/// <summary>
	/// IsSize says whether Value is a size (true) or a weight (false); the private constructor
	/// makes FromWeight and FromSize the only way to build one, so the flag always matches the
	/// factory.
	/// </summary>
	sealed class Item_WeightOrSize {
		public readonly IDiagramItem Item;
		public readonly bool IsSize;
		public readonly double Value;
		public static Item_WeightOrSize FromWeight(IDiagramItem item, double weight) {
			return new Item_WeightOrSize(item, false, weight);
		}
		public static Item_WeightOrSize FromSize(IDiagramItem item, double size) {
			return new Item_WeightOrSize(item, true, size);
		}
		Item_WeightOrSize(IDiagramItem item, bool isSize, double weightOrSize) {
			Item = item;
			IsSize = isSize;
			Value = weightOrSize;
		}
	}
	public static class ContainerLayoutBehaviorHelper {
		public static ItemBoundsInfo CalculateNestedItemAdjustedBounds(this IDiagramItem item, ItemBoundsInfo info, ThicknessInfo itemPadding, IDiagramItem nestedItem, Sides anchors, Func<Sides, Rect, Point, Point, Rect> adjustFunc, bool nullIfUnchanged) {
			// Both rects are inner areas: the current and proposed bounds are each inflated by
			// their inverted padding, so the corner offsets are measured between content areas.
			var containerRect = item.ActualDiagramBounds().InflateRect(item.ActualPadding.Invert());
			var boundsInfo = info.DiagramBounds.Rect.InflateRect(itemPadding.Invert());
			if(nullIfUnchanged && boundsInfo == containerRect)
				return null;
			var topOffset = containerRect.TopLeft.GetOffset(boundsInfo.TopLeft);
			var bottomOffset = containerRect.BottomRight.GetOffset(boundsInfo.BottomRight);
			var nestedItemBounds = nestedItem.ActualBounds();
			// adjustFunc receives the action's anchors ORed with the caller's, the nested item's
			// current bounds and both corner shifts; its result is relative to the inner area,
			// hence the offset by that area's top-left below.
			var adjustedDescendantItemBounds = adjustFunc(info.Action.Anchors | anchors,
															nestedItemBounds, topOffset, bottomOffset);
			var newAbsoluteBounds = adjustedDescendantItemBounds.OffsetRect(new Point(boundsInfo.X, boundsInfo.Y));
			return new ItemBoundsInfo(info.Action, nestedItem,new Rect_Angle_Sides(newAbsoluteBounds, 
																						nestedItem.RotatedDiagramBounds().Angle,
																					Sides.All));        
		}
		public static ItemsAdjustment ToAdjustment(this System.Collections.Generic.IEnumerable<ItemAdjustmentInfo> info, IMeasuredDiagram measuredDiagram) {
			// ToList runs each conversion once, so the infos and adjustments below come from the
			// same list in the same order.
			var adjustments = info.Select(itemInfo => new ItemAdjustment(itemInfo, ItemLayoutBehaviorHelper.ToAdjustment(itemInfo.BoundsInfo, measuredDiagram, null))).ToList();
			return new ItemsAdjustment( adjustments.Select(x=>x.Info), new CombinedAdjustment(adjustments.Select(x=>x.Adjustment)));
		}
		 
		public static Rect_Angle_Sides GetBoundedRect(this IMeasureInfo info) {
			// Only ContainerMeasureInfo carries a bounded rect; for any other info type the as
			// cast yields null.
			return (info as ContainerMeasureInfo).With(x => x.BoundedRect);
		}
	}    
}
