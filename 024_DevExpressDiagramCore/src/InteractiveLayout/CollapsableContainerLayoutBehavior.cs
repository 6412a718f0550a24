/*
 * Lays out a collapsable container that wraps at most one nested child and keeps that child inset
 * from the container by its padding. Measuring works outward: it grows the child's minimum or
 * desired bounds by the padding. Arranging and UpdateLayout work inward: they shrink the
 * container's bounds by the padding to place the child.
 */
namespace DevExpress.Diagram.Core.InteractiveLayout {
    using System;
    using System.Windows;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public sealed class CollapsableContainerLayoutBehavior : ILayoutBehavior<ICollapsableContainer> {
        Size? ILayoutBehavior<ICollapsableContainer>.GetMinResizingSize(ICollapsableContainer item, Sides sides, IMeasuredDiagram measuredDiagram) {
            // If the child reports a null minimum, it is treated as an empty Size, so the result
            // is then just the padding itself.
            var childSize = item.Child().Controller.Layout.GetMinResizingSize(sides, measuredDiagram) ?? new Size();
            return new Rect(childSize).InflateRect(item.ActualPadding).Size;
        }
        Rect ILayoutBehavior<ICollapsableContainer>.GetMaxChildBounds(ICollapsableContainer item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
            return item.ClientDiagramBounds();
        }
        void ILayoutBehavior<ICollapsableContainer>.UpdateLayout(ICollapsableContainer item) {
            // The child is placed at the origin of the container's own coordinate space and sized
            // to the container's actual size minus its padding.
            item.Child().Do(x => x.SetBounds(new Rect(new Rect(item.ActualSize).InflateRect(item.ActualPadding.Invert()).Size)));
        }
        ItemBoundsInfo ILayoutBehavior<ICollapsableContainer>.MeasureBounds(ICollapsableContainer item, IDesiredDiagram desiredDiagram) {
            var childInfo = item.Child().DesiredBoundsInfo(desiredDiagram);
            // The child's action and sides are carried over and the angle is reset to 0; the
            // desired padding is used here, matching the deflation in ArrangeNestedItems.
            return new ItemBoundsInfo(childInfo.Action, item, new Rect_Angle_Sides(childInfo.DiagramBounds.Rect.InflateRect(item.DesiredActualPadding(desiredDiagram)), 0, childInfo.DiagramBounds.Sides));
        }
        /// <summary>
        /// Returns null, so this behavior supplies no extra measure info.
        /// </summary>
        IMeasureInfo ILayoutBehavior<ICollapsableContainer>.MeasureInfo(ICollapsableContainer item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) { return null; }
        ItemsAdjustment ILayoutBehavior<ICollapsableContainer>.ArrangeNestedItems(ICollapsableContainer item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
            var child = item.Child();
            // With no child there is nothing to arrange, so no adjustment is returned.
            if (child == null)
                return null;
            // Reverses MeasureBounds: the container's proposed bounds are shrunk by the same
            // desired padding to give the child's bounds.
            var bounds = new ItemBoundsInfo(info.BoundsInfo.Action, child, new Rect_Angle_Sides(info.BoundsInfo.DiagramBounds.Rect.InflateRect(item.DesiredActualPadding(measuredDiagram).Invert()), 0, info.BoundsInfo.DiagramBounds.Sides));
            return new ItemsAdjustment(new ItemAdjustmentInfo(bounds, null).Yield(), ItemLayoutBehaviorHelper.ToAdjustment(bounds, measuredDiagram, null));
        }
    }
}
