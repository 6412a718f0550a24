/*
 * Interprets an item's desired layout state, turning its bounds into adjustments and working out
 * minimum resize sizes. An item counts as invalidated exactly when desired bounds info was
 * recorded for it. GetMinResizingSize hands AnchorsHelper callbacks that read the desired tree,
 * bounds and sides rather than current values.
 */
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	public static class ItemLayoutBehaviorHelper {
		public static bool IsInvalidated(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return item.DesiredBoundsInfo(measuredDiagram) != null;
		}
		public static Sides GetInvalidatedSides(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			// An item with no recorded bounds reports Sides.None, and DesiredBounds below returns
			// null for it.
			return item.DesiredBoundsInfo(measuredDiagram).Return(x => x.DiagramBounds.Sides, () => Sides.None);
		}
		public static Rect_Angle_Sides DesiredBounds(this IDiagramItem item, IMeasuredDiagram measuredDiagram) {
			return item.DesiredBoundsInfo(measuredDiagram).With(x => x.DiagramBounds);
		}
		public static IAdjustment ToAdjustment(this ItemBoundsInfo boundsInfo, IMeasuredDiagram measuredDiagram, IAdjustment additionalAdjustment = null) {
			var itemAdjustment = boundsInfo.Item.Controller.CreateLayoutAdjustment(boundsInfo.DiagramBounds, boundsInfo.Item.DesiredActualPaddingInfo(measuredDiagram), measuredDiagram);
			// When an extra adjustment is given, it is placed before the item's own adjustment in
			// the combined one.
			return additionalAdjustment != null ? new Native.CombinedAdjustment(new[] { additionalAdjustment, itemAdjustment }) : itemAdjustment;
		}
		public static Size? GetMinResizingSize(this IDiagramItem item, bool useMinSize, bool onlyAutoAdjustSides, Rect? itemBounds, IActualPaddingInfo itemActualPadding, bool containerMoved, Sides sides, IMeasuredDiagram measuredDiagram) {
			return AnchorsHelper.GetMinResizingSize(item,
				x => x.DesiredNestedItems(measuredDiagram),
				item_ => item_.RotatedDiagramBounds().BoundedRect(),
				item_ => item_ == item ? itemBounds : item_.DesiredBounds(measuredDiagram).Return(x => {
					var rect = x.Rect;
					return rect.Size.IsNotaSize() ? new Rect(x.Rect.Location, new Size()) : x.Rect_Angle.BoundedRect();
				}, () => default(Rect?)),
				child => child.DesiredBounds(measuredDiagram).Return(x => x.Sides, () => Sides.None),
				x => useMinSize ? x.Controller.ActualMinSize : new Size(),
				x => x.Anchors,
				(x, side) => onlyAutoAdjustSides ? x.Controller.GetAdjustBoundaryBehavior(side) == AdjustBoundaryBehavior.AutoAdjust : x.Controller.GetAdjustBoundaryBehavior(side) != AdjustBoundaryBehavior.None,
				(x, sides_) => x.Controller.Layout.GetMinResizingSize(sides_, measuredDiagram) ?? new Size(),
				containerMoved, sides, item.ActualPadding, itemActualPadding != null ? itemActualPadding.ActualPadding : item.DesiredActualPadding(measuredDiagram)
			);
		}
	}
}
