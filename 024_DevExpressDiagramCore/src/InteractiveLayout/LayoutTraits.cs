/*
 * Hides a diagram item and its typed layout behavior behind one non-generic type, so callers can
 * measure, arrange and update any item through the same members. Measure takes the desired bounds,
 * either passed in or asked of the behavior, and grows them until the item's minimum size fits
 * inside its padding. It then clamps them to every ancestor's allowed child area and stores the
 * result on the item. ArrangeChildren takes the behavior's nested-item adjustments, recurses into
 * each child's own traits, and merges everything into one adjustment. The other members pass
 * straight through to the behavior.
 */
namespace DevExpress.Diagram.Core.InteractiveLayout {
    using System;
    using System.Linq;
    using System.Windows;
    using DevExpress.Diagram.Core;
    using DevExpress.Diagram.Core.InteractiveLayout.Native;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public abstract class LayoutTraits {
        /// <summary>
        /// Closes over one item and its behavior; every override passes this item as the first
        /// argument of the behavior call.
        /// </summary>
        sealed class LayoutTraitsImpl<TDiagramItem> : LayoutTraits where TDiagramItem : IDiagramItem {
            readonly TDiagramItem item;
            readonly ILayoutBehavior<TDiagramItem> behavior;
            public LayoutTraitsImpl(TDiagramItem item, ILayoutBehavior<TDiagramItem> behavior) {
                this.item = item;
                this.behavior = behavior;
            }
            protected internal override void Measure(bool cutOutOfBounds, ItemBoundsInfo desiredBounds,
                IActualPaddingInfo desiredActualPadding, IDesiredDiagram desiredDiagram) {
                // At most one of the supplied bounds and the supplied padding may be non-null.
                DebugAssertHelper.MustBeTrue(desiredBounds == null || desiredActualPadding == null);
                if(desiredBounds == null)
                    desiredBounds = behavior.MeasureBounds(item, desiredDiagram);
                // A null result here means neither the caller nor the behavior asked for a change,
                // so the item keeps its rotated bounds with no changed sides and the padding stays
                // as passed in.
                if(desiredBounds == null) {
                    desiredBounds = new ItemBoundsInfo(UIAction.Resize, item, new Rect_Angle_Sides(item.RotatedDiagramBounds(), Sides.None));
                } else {
                    // The padding is recalculated for the desired size, and an action anchored on
                    // all sides is treated as the container having moved when the minimum sizes
                    // are computed.
                    desiredActualPadding = item.Controller.CalculateActualPadding(desiredBounds.DiagramBounds.Rect.Size);
                    desiredBounds = new ItemBoundsInfo(desiredBounds.Action, item, AffectActualPaddingChange(item, desiredActualPadding,
                        desiredDiagram, desiredBounds.DiagramBounds, desiredBounds.Action.Anchors == Sides.All));
                }

                // Clamping runs after the padding growth, so where the two conflict the ancestors'
                // limits decide the final rectangle.
                desiredBounds = CoerceBoundsInfo(cutOutOfBounds, desiredBounds, desiredDiagram);
                item.SetMeasureInfo(desiredDiagram, desiredBounds, desiredActualPadding, behavior.MeasureInfo(item, desiredBounds, desiredDiagram));
            }
            /// <summary>
            /// For each side, the side is pushed outward until the distance from the opposite side
            /// covers the item's minimum size for that side. Example: a rectangle spanning 0..50
            /// whose far side needs a minimum of 80 gives 0 + 80 = 80, and Math.Max(80, 50) moves
            /// that side to 80. Sides only move outward, so the rectangle never shrinks. Any side
            /// moved by more than 1e-10 is added to the changed sides.
            /// </summary>
            static Rect_Angle_Sides AffectActualPaddingChange(IDiagramItem item, IActualPaddingInfo actualPaddingInfo,
                IDesiredDiagram desiredDiagram, Rect_Angle_Sides desiredBounds, bool containerMoved) {
                // An invalid size has no sides to adjust, so the bounds come back unchanged.
                if(desiredBounds.Rect.Size.IsNotaSize())
                    return desiredBounds;
                var desiredActualPadding = actualPaddingInfo.ActualPadding;

                var result = desiredBounds.Rect;

                foreach(var side in SideExtensions.AllSides.Reverse()) {
                    var oppositeSideValue = side.Opposite().GetSide(result);
                    var orientation = side.GetOrientation();
                    // A null minimum counts as an empty size, which places the side on its
                    // opposite side, so the Max/Min below keeps its current position.
                    var clientSize = item.GetMinResizingSize(false, true, desiredBounds.Rect, actualPaddingInfo, containerMoved, side.GetSides(),
                        desiredDiagram) ?? new Size();
                    var sideSize = orientation.GetSize(clientSize);
                    var sideValue = side.IsFar() ? oppositeSideValue + sideSize : oppositeSideValue - sideSize;
                    var currentSideValue = side.GetSide(result);
                    var toSet = side.IsFar() ? Math.Max(sideValue, currentSideValue) : Math.Min(sideValue, currentSideValue);
                    result = side.SetSide(result, toSet);
                }
                var totalChangedSides = MathHelper.RemoveBiasAndGetChangedSides(ref result, desiredBounds.Rect, 1e-10);
                return new Rect_Angle_Sides(result, desiredBounds.Angle, desiredBounds.Sides | totalChangedSides);
            }
            /// <summary>
            /// Walks up the ancestors. After each parent, that parent becomes the child when the
            /// next parent is queried, so each level's limit applies in turn. Only the sides
            /// recorded as changed are clamped. The angle and the changed sides of the input are
            /// kept.
            /// </summary>
            static ItemBoundsInfo CoerceBoundsInfo(bool cutOutOfBounds, ItemBoundsInfo moveInfo, IMeasuredDiagram measuredDiagram) {
                var resultBounds = moveInfo.DiagramBounds.Rect_Angle;
                // An invalid rectangle is returned as is, without clamping.
                if(resultBounds.Rect.IsNotaRect())
                    return moveInfo;
                var child = moveInfo.Item;
                foreach(var parent in moveInfo.Item.GetDesiredParents(measuredDiagram)) {
                    foreach(var side in moveInfo.DiagramBounds.Sides.Enumerate()) {
                        var parentMaxChildBounds = parent.Controller.Layout.GetMaxChildBounds(child, side, measuredDiagram);
                        var intersects = parentMaxChildBounds.Intersection(resultBounds.BoundedRect());
                        Rect newRect;
                        // With no overlap at all, the rectangle is replaced by the part of the
                        // allowed area that lies inside the parent's client rectangle: its desired
                        // or actual bounds shrunk by its padding.
                        if(intersects.IsEmpty) {
                            newRect = parentMaxChildBounds.Intersection(
                                parent.DesiredBounds(measuredDiagram).Return(x => x.Rect,
                                    () => parent.ActualDiagramBounds()).InflateRect(parent.DesiredActualPadding(measuredDiagram).Invert()));
                        } else {
                            // Example: a bounded right edge at 120 against an allowed right edge
                            // at 100 gives an offset of -20. When cutting, only the right side
                            // moves to 100. Otherwise the whole rectangle shifts left by 20 and
                            // keeps its size.
                            var offset = side.GetSide(intersects) - side.GetSide(resultBounds.BoundedRect());
                            newRect = cutOutOfBounds ? side.OffsetSide(resultBounds.Rect, offset) : side.GetOrientation().OffsetRect(resultBounds.Rect, offset);
                        }
                        resultBounds = new Rect_Angle(newRect, resultBounds.Angle);
                    }
                    child = parent;
                }
                return new ItemBoundsInfo(moveInfo.Action, moveInfo.Item, new Rect_Angle_Sides(resultBounds, moveInfo.DiagramBounds.Sides));
            }
            /// <summary>
            /// Returns null when the item has no nested items or the behavior gives no adjustment.
            /// Otherwise each child is arranged recursively, depth first, through its own traits.
            /// </summary>
            protected internal override IAdjustment ArrangeChildren(ItemAdjustmentInfo moveInfo, IMeasuredDiagram measuredDiagram) {
                if(!item.DesiredNestedItems(measuredDiagram).Any())
                    return null;
                var adjustment = behavior.ArrangeNestedItems(item, moveInfo, measuredDiagram);
                if(adjustment == null)
                    return null;
                // ToList runs the recursive arrangement of every child at this point, before the
                // combined adjustment is built.
                var childAdjustment = adjustment.BoundsInfo.Select(childInfo => childInfo.BoundsInfo.Item.Controller.Layout.ArrangeChildren(childInfo, measuredDiagram)).ToList();
                // The item's own adjustment comes first, when there is one, followed by the
                // children's results.
                return new CombinedAdjustment(adjustment.Adjustment.YieldIfNotNull().Concat(childAdjustment));
            }
            protected internal override void UpdateLayout() {
                behavior.UpdateLayout(item);
            }
            protected internal override Rect GetMaxChildBounds(IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
                return behavior.GetMaxChildBounds(item, child, side, measuredDiagram);
            }
            protected internal override Size? GetMinResizingSize(Sides sides, IMeasuredDiagram measuredDiagram) {
                return behavior.GetMinResizingSize(item, sides, measuredDiagram);
            }
        }
        protected internal abstract void UpdateLayout();
        protected internal abstract void Measure(bool cutOutOfBounds, ItemBoundsInfo desiredBounds, IActualPaddingInfo desiredActualPadding, IDesiredDiagram desiredDiagram);
        protected internal abstract IAdjustment ArrangeChildren(ItemAdjustmentInfo moveInfo, IMeasuredDiagram measuredDiagram);
        protected internal abstract Rect GetMaxChildBounds(IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram);
        protected internal abstract Size? GetMinResizingSize(Sides sides, IMeasuredDiagram measuredDiagram);
        /// <summary>
        /// The only way shown to obtain traits; it pins the behavior's item type to the item passed
        /// in.
        /// </summary>
        public static LayoutTraits Create<TDiagramItem>(TDiagramItem item, ILayoutBehavior<TDiagramItem> behavior)
            where TDiagramItem : IDiagramItem {
            return new LayoutTraitsImpl<TDiagramItem>(item, behavior);
        }
    }
}
