/*
 * Adapts the generic diagram layout engine to report bands and sub-bands. A band hands arrangement
 * and child limits to a stack layout, and it computes its own minimum height from its components.
 * A sub-band hands measuring and limits to a container layout, but it gives table-of-contents and
 * page-break items special treatment. It widens them across its width, minus the diagram's right
 * padding, both when arranging nested items and when updating its own layout. The remaining band
 * calls throw, so layout for bands has to run through the arrange and resize calls.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout {
    using System.Linq;
    using System.Windows;
    using DevExpress.Diagram.Core;
    using DevExpress.Diagram.Core.InteractiveLayout;
    using DevExpress.Diagram.Core.InteractiveLayout.Native;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;
    using DevExpress.Xpf.Reports.UserDesigner.Native;
    sealed class BandLayoutBehavior : ILayoutBehavior<BandDiagramItem> {
        /// <summary>
        /// Arranging and child-bound queries go to this stack behavior. It is built with a
        /// predicate that returns false for every item it is asked about.
        /// </summary>
        readonly ILayoutBehavior<IDiagramStack> stackBehavior = new StackLayoutBehavior(item => false);
        ItemsAdjustment ILayoutBehavior<BandDiagramItem>.ArrangeNestedItems(BandDiagramItem item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
            return stackBehavior.ArrangeNestedItems(item, info, measuredDiagram);
        }
        Rect ILayoutBehavior<BandDiagramItem>.GetMaxChildBounds(BandDiagramItem item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
            return stackBehavior.GetMaxChildBounds(item, child, side, measuredDiagram);
        }
        /// <summary>
        /// The first component supplies its own bottom-resizing minimum. Each further component
        /// adds its full height, because those components cannot shrink. Width is reported as 0, so
        /// it puts no horizontal limit. Example: a first-component minimum of 30 and further
        /// components of 20 and 25 give (0, 75). The first component must return a size here,
        /// because its Value is read directly.
        /// </summary>
        Size? ILayoutBehavior<BandDiagramItem>.GetMinResizingSize(BandDiagramItem item, Sides sides, IMeasuredDiagram measuredDiagram) {
            var minSize = item.Components.First().Controller.Layout.GetMinResizingSize(sides, measuredDiagram);
            var size = new Size(item.Width, item.Components.Skip(1).Select(x => x.Height).Sum());
            return new Size(0, minSize.Value.Height + size.Height);
        }
        /// <summary>
        /// This call and the two after it throw NotSupportedException. Measuring and direct layout
        /// updates are not supported for bands.
        /// </summary>
        ItemBoundsInfo ILayoutBehavior<BandDiagramItem>.MeasureBounds(BandDiagramItem item, IDesiredDiagram desiredDiagram) {
            throw new System.NotSupportedException();
        }
        IMeasureInfo ILayoutBehavior<BandDiagramItem>.MeasureInfo(BandDiagramItem item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) {
            throw new System.NotSupportedException();
        }
        void ILayoutBehavior<BandDiagramItem>.UpdateLayout(BandDiagramItem item) {
            throw new System.NotSupportedException();
        }
    }
    sealed class SubBandLayoutBehavior : ILayoutBehavior<SubBandDiagramItem> {
        /// <summary>
        /// One shared stateless instance serves every sub-band for measuring, child bounds and
        /// minimum sizes.
        /// </summary>
        static readonly ILayoutBehavior<IDiagramContainerBase> containerLayoutBehavior = new ContainerLayoutBehavior();
        /// <summary>
        /// This runs only when the item is attached to a diagram. Each table-of-contents or
        /// page-break child moves to x = 0 in the sub-band's local coordinates. Its top and height
        /// stay the same, and its width becomes the sub-band width minus the diagram's right
        /// padding. Example: a width of 650 with padding 50 gives a child width of 600. If the
        /// result is not positive, the child keeps its current width.
        /// </summary>
        void ILayoutBehavior<SubBandDiagramItem>.UpdateLayout(SubBandDiagramItem item) {
            var control = XRDiagramItemBase.GetDiagram(item);
            if(control != null) {
                var tocItems = item.NestedItems.Where(x => x is XRTableOfContentsDiagramItem || x is XRPageBreakDiagramItem);
                foreach(var nestedItem in tocItems) {
                    var itemBounds = item.ActualBounds();
                    var tocItemBounds = nestedItem.ActualBounds();
                    var right = itemBounds.Width - XRDiagramItemBase.GetDiagram(item).RightPadding;
                    var newTocItemBounds = new Rect(0, tocItemBounds.Top, right > 0 ? right : tocItemBounds.Width, tocItemBounds.Height);
                    nestedItem.SetBounds(newTocItemBounds);
                }
            }
        }
        ItemBoundsInfo ILayoutBehavior<SubBandDiagramItem>.MeasureBounds(SubBandDiagramItem item, IDesiredDiagram desiredDiagram) {
            return containerLayoutBehavior.MeasureBounds(item, desiredDiagram);
        }
        IMeasureInfo ILayoutBehavior<SubBandDiagramItem>.MeasureInfo(SubBandDiagramItem item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) {
            return containerLayoutBehavior.MeasureInfo(item, info, desiredDiagram);
        }
        /// <summary>
        /// For each desired nested item, this takes its desired bounds and passes them through
        /// CoerceBoundsInfo. If an item yields no desired bounds, it falls back to the container's
        /// anchor-based calculation against the parent's new bounds and padding. Null results are
        /// dropped. The cast requires measuredDiagram to be a DesiredDiagram whose diagram is an
        /// XRDiagramControl.
        /// </summary>
        ItemsAdjustment ILayoutBehavior<SubBandDiagramItem>.ArrangeNestedItems(SubBandDiagramItem item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
            return item
                .DesiredNestedItems(measuredDiagram)
                .Select(x => x.DesiredBoundsInfo(measuredDiagram).With(boundsInfo => CoerceBoundsInfo((XRDiagramControl)((DesiredDiagram)measuredDiagram).diagram, info, boundsInfo))
                            ??
                             ContainerLayoutBehaviorHelper.CalculateNestedItemAdjustedBounds(
                                 item, info.BoundsInfo, item.DesiredActualPadding(measuredDiagram), x, x.Anchors, AnchorsHelper.AnchorBounds, true))
                .Where(x => x != null)
                .Select(x => new ItemAdjustmentInfo(x, null))
                .ToAdjustment(measuredDiagram);
        }
        /// <summary>
        /// Only table-of-contents and page-break items change, and the result works in diagram
        /// coordinates. X and width come from the parent's new bounds, width minus the right
        /// padding, while top, height and sides are kept and the angle is reset to 0. Example: a
        /// parent at X = 20 with width 650 and padding 50 gives Rect(20, top, 600, height). Other
        /// items pass through unchanged.
        /// </summary>
        ItemBoundsInfo CoerceBoundsInfo(XRDiagramControl control, ItemAdjustmentInfo parentAdjustmentInfo, ItemBoundsInfo boundsInfo) {
            if(boundsInfo.Item is XRTableOfContentsDiagramItem || boundsInfo.Item is XRPageBreakDiagramItem) {
                var itemBoundsRect = parentAdjustmentInfo.BoundsInfo.DiagramBounds.Rect;
                var tocItemBoundsRect = boundsInfo.DiagramBounds.Rect;
                var bounds = new Rect(itemBoundsRect.X, tocItemBoundsRect.Top, itemBoundsRect.Width - control.RightPadding, tocItemBoundsRect.Height);
                return new ItemBoundsInfo(boundsInfo.Action, boundsInfo.Item, new Rect_Angle_Sides(bounds, 0, boundsInfo.DiagramBounds.Sides));
            }
            return boundsInfo;
        }
        Rect ILayoutBehavior<SubBandDiagramItem>.GetMaxChildBounds(SubBandDiagramItem item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
            return containerLayoutBehavior.GetMaxChildBounds(item, child, side, measuredDiagram);
        }
        Size? ILayoutBehavior<SubBandDiagramItem>.GetMinResizingSize(SubBandDiagramItem item, Sides sides, IMeasuredDiagram measuredDiagram) {
            return containerLayoutBehavior.GetMinResizingSize(item, sides, measuredDiagram);
        }
    }
}
