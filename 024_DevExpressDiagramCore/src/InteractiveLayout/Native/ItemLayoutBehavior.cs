/*
 * Default layout behavior for items without a specialized layout. Updating does nothing, and no
 * measure info or nested arrangement is produced. The minimum resize size applies the controller
 * minimum size, counts every side whose boundary behavior is not None, and passes no bounds or
 * padding overrides. Children may extend to the item's client bounds.
 */
using System.Windows;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core.InteractiveLayout.Native {
	public sealed class ItemLayoutBehavior : ILayoutBehavior<IDiagramItem> {
		void ILayoutBehavior<IDiagramItem>.UpdateLayout(IDiagramItem item) {
		}
		Size? ILayoutBehavior<IDiagramItem>.GetMinResizingSize(IDiagramItem item, Sides sides, IMeasuredDiagram measuredDiagram) {
			return item.GetMinResizingSize(true, false, null, null, false, sides, measuredDiagram);
		}
		Rect ILayoutBehavior<IDiagramItem>.GetMaxChildBounds(IDiagramItem item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
			return item.ClientDiagramBounds();
		}
		ItemBoundsInfo ILayoutBehavior<IDiagramItem>.MeasureBounds(IDiagramItem item, IDesiredDiagram desiredDiagram) {
			// Measuring yields the item's current rotated bounds, tagged as a resize, with no
			// invalidated sides.
			return new ItemBoundsInfo(UIAction.Resize, item, new Rect_Angle_Sides(item.RotatedDiagramBounds(), Sides.None));
		}
		IMeasureInfo ILayoutBehavior<IDiagramItem>.MeasureInfo(IDiagramItem item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) {
			return null;
		}
		ItemsAdjustment ILayoutBehavior<IDiagramItem>.ArrangeNestedItems(IDiagramItem item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
			return null;
		}
	}
}
