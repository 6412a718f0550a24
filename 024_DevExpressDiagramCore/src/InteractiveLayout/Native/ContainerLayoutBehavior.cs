/*
 * Sets the layout rules for container items. A container grows to take in its invalidated nested
 * items on sides set to auto-adjust, and on sides that disable out-of-bounds placement it limits
 * where children may go. Both measure steps turn each child's bounds into the container's
 * unrotated frame and then widen the container one side at a time. When arranging, each nested
 * item takes its own desired bounds or is anchored to the container's new bounds.
 */
namespace DevExpress.Diagram.Core.InteractiveLayout.Native {
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DevExpress.Diagram.Core;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public sealed class ContainerLayoutBehavior : ILayoutBehavior<IDiagramContainerBase> {
        void ILayoutBehavior<IDiagramContainerBase>.UpdateLayout(IDiagramContainerBase item) {
        }
        Size? ILayoutBehavior<IDiagramContainerBase>.GetMinResizingSize(IDiagramContainerBase item, Sides sides,
            IMeasuredDiagram measuredDiagram) {
            return item.GetMinResizingSize(true, false, null, null, false, sides, measuredDiagram);
        }
        /// <summary>
        /// The client area is the desired or actual bounds shrunk by the padding. With
        /// DisableOutOfBounds, an infinite rectangle gets only the given side copied from that
        /// area, so the child is limited on that one side. AutoAdjust and any other value leave the
        /// child unbounded.
        /// </summary>
        Rect ILayoutBehavior<IDiagramContainerBase>.GetMaxChildBounds(IDiagramContainerBase item, IDiagramItem child,
            Side side, IMeasuredDiagram measuredDiagram) {
            var originalParentBounds =
                item.DesiredBounds(measuredDiagram).Return(x => x.Rect, () => item.ActualDiagramBounds())
                    .InflateRect(item.DesiredActualPadding(measuredDiagram).Invert());
            var behavior = item.Controller.GetAdjustBoundaryBehavior(side);
            switch(behavior) {
                case AdjustBoundaryBehavior.DisableOutOfBounds:
                    return side.CopySide(MathHelper.InfiniteRect, originalParentBounds);
                case AdjustBoundaryBehavior.AutoAdjust:
                default:
                    return MathHelper.InfiniteRect;
            }
        }
        /// <summary>
        /// Only invalidated nested items count, each by the bounded rectangle from its measure info
        /// or else by its desired bounds. The client bounds grow only on auto-adjust sides, then
        /// the padding is added back to give outer bounds. The action is always Resize.
        /// </summary>
        ItemBoundsInfo ILayoutBehavior<IDiagramContainerBase>.MeasureBounds(IDiagramContainerBase item,
            IDesiredDiagram desiredDiagram) {
            var nestedItems = item.DesiredNestedItems(desiredDiagram)
                .Where(x => x.IsInvalidated(desiredDiagram))
                .Select(x => ContainerLayoutBehaviorHelper.GetBoundedRect(x.DesiredMeasureInfo(desiredDiagram)) ?? x.DesiredBounds(desiredDiagram));

            var originalItemBounds = new Rect_Angle_Sides(item.RotatedClientDiagramBounds(), Sides.None);
            AffectNestedItems(nestedItems, side => item.Controller.GetAdjustBoundaryBehavior(side) == AdjustBoundaryBehavior.AutoAdjust, 
                ref originalItemBounds);

            var resultBounds =
                new Rect_Angle_Sides(originalItemBounds.Rect_Angle.InflateRect(item.DesiredActualPadding(desiredDiagram)), originalItemBounds.Sides);

            return new ItemBoundsInfo(UIAction.Resize, item, resultBounds);
        }
        /// <summary>
        /// Does the same enlargement as MeasureBounds but lets every side grow, and starts from the
        /// already measured bounds instead of the client bounds.
        /// </summary>
        IMeasureInfo ILayoutBehavior<IDiagramContainerBase>.MeasureInfo(IDiagramContainerBase item, ItemBoundsInfo info,
            IDesiredDiagram desiredDiagram) {
            var nestedItems = item.DesiredNestedItems(desiredDiagram)
                .Where(x => x.IsInvalidated(desiredDiagram))
                .Select(x => ContainerLayoutBehaviorHelper.GetBoundedRect(x.DesiredMeasureInfo(desiredDiagram)) ?? x.DesiredBounds(desiredDiagram));
            var resultBounds = info.DiagramBounds;
            AffectNestedItems(nestedItems, x => true, ref resultBounds);

            return new ContainerMeasureInfo(resultBounds);
        }
        /// <summary>
        /// Each child yields the container rectangle widened on its own affecting sides. The
        /// results are merged into their containing rectangle, and their sides are added to the
        /// existing ones. With no children the bounds stay unchanged.
        /// </summary>
        void AffectNestedItems(IEnumerable<Rect_Angle_Sides> children, System.Func<Side, bool> adjustParentSide, ref Rect_Angle_Sides itemBounds) {
            var originalBounds = itemBounds.Rect_Angle;
            var childrenBounds =
                children.Select(child => AffectNestedItem(originalBounds, child, adjustParentSide)).ToList();
            if(childrenBounds.Count == 0)
                return;
            var result = childrenBounds.Select(x=>x.Rect_Angle).GetContainingRect();
            var resultSides = childrenBounds.Select(x => x.Sides).Aggregate();
            itemBounds = new Rect_Angle_Sides(result, originalBounds.Angle, itemBounds.Sides | resultSides);
        }
        /// <summary>
        /// The child's center is rotated by the negative container angle around the container's
        /// center, with the child's size kept, and its angle is made relative. The child's changed
        /// sides are rotated by that relative angle into the container's terms and filtered by the
        /// predicate. Each remaining side then widens the container rectangle.
        /// </summary>
        Rect_Angle_Sides AffectNestedItem(Rect_Angle originalBounds, Rect_Angle_Sides childBounds, System.Func<Side, bool> adjustParentSide) {    
            Rect_Angle childRelativeBounds;
            {
                var childRect = childBounds.Rect_Angle.Rect;
                var parentRect = originalBounds.Rect;
                var toParentFrame = new System.Windows.Media.Matrix();
                toParentFrame.RotateAt(-originalBounds.Angle, parentRect.X + parentRect.Width / 2, parentRect.Y + parentRect.Height / 2);
                var childCenter = toParentFrame.Transform(new Point(childRect.X + childRect.Width / 2, childRect.Y + childRect.Height / 2));
                childRect = new Rect(childCenter.X - childRect.Width / 2, childCenter.Y - childRect.Height / 2, childRect.Width, childRect.Height);
                childRelativeBounds = new Rect_Angle(childRect, childBounds.Rect_Angle.Angle - originalBounds.Angle);    
            }
            var sidesAffectedParent =
                childBounds.Sides.Rotate(childRelativeBounds.Angle).Enumerate().Where(adjustParentSide);
            return new Rect_Angle_Sides(sidesAffectedParent.Aggregate(originalBounds.Rect,
                (result, side) => AffectNestedItemSide(result, childRelativeBounds, side)), originalBounds.Angle, sidesAffectedParent.GetSides());
        }
        /// <summary>
        /// Copies a single side from the union of the child's bounding rectangle and the current
        /// bounds. Example: a child reaching x = 120 inside bounds ending at 100 moves only the
        /// right side to 120. An invalid child rectangle leaves the bounds unchanged.
        /// </summary>
        Rect AffectNestedItemSide(Rect bounds, Rect_Angle childBounds, Side side) {
            if(childBounds.Rect.IsNotaRect())
                return bounds;
            var containingRect = new[] { childBounds.BoundedRect(), bounds }.GetContainingRect();
            return side.CopySide(bounds, containingRect);
        }
        /// <summary>
        /// Items that have no desired bounds info are placed from the container's new bounds and
        /// padding using their anchors. Items for which neither gives a result are dropped.
        /// </summary>
        ItemsAdjustment ILayoutBehavior<IDiagramContainerBase>.ArrangeNestedItems(IDiagramContainerBase item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
            return item.DesiredNestedItems(measuredDiagram)
                .Select(x => x.DesiredBoundsInfo(measuredDiagram) ?? item.CalculateNestedItemAdjustedBounds(info.BoundsInfo, item.DesiredActualPadding(measuredDiagram), x, x.Anchors, AnchorsHelper.AnchorBounds, true)).Where(x => x != null).Select(x => new ItemAdjustmentInfo(x, null)).ToAdjustment(measuredDiagram);
        }
    }
}
