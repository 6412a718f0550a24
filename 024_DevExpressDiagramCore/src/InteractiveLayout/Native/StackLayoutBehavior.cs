/*
 * Stacks a stack item's nested items top to bottom at the stack's inner width and makes the stack
 * as tall as their heights plus its top and bottom padding. The constructor's predicate drops
 * items from layout, measure and arrange, but not from the minimum-size sum. UpdateLayout applies
 * positions from current sizes at once. MeasureBounds and ArrangeNestedItems use desired sizes
 * from the diagram: the first resizes the stack, and the second returns moves and resizes for
 * children whose bounds change.
 */
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using System;
using System.Linq;
using System.Windows;


namespace DevExpress.Diagram.Core.InteractiveLayout.Native {
    public sealed class StackLayoutBehavior : ILayoutBehavior<IDiagramStack> {
        readonly Func<IDiagramItem, bool> skipNestedItem;

        public StackLayoutBehavior(Func<IDiagramItem, bool> skipNestedItem) {
            this.skipNestedItem = skipNestedItem;
        }

        void ILayoutBehavior<IDiagramStack>.UpdateLayout(IDiagramStack item) {
            var itemBounds = item.ActualDiagramBounds();
            // Bounds width 100 with left and right padding 5 gives width 90; items placed from
            // (0,0) with heights 20 and 30 get tops 0 and 20, and the stack becomes 60 tall with
            // its width kept.
            double width = itemBounds.Width - item.ActualPadding.Left - item.ActualPadding.Right;
            double totalHeight = 0;
            foreach (var itemBound in item.NestedItems.Where(x=> !skipNestedItem(x))
                .Select(x => new Item_Height(null, x, x.ActualDiagramBounds().Height))
                .ConvertToBounds(item, width, default(Point), null)
                .ToList()) {
                itemBound.Item.SetBounds(itemBound.Bounds);
                totalHeight += itemBound.Bounds.Height;
            }
            item.Size = new Size(item.Size.Width, totalHeight + item.ActualPadding.Top + item.ActualPadding.Bottom);
        }
        ItemBoundsInfo ILayoutBehavior<IDiagramStack>.MeasureBounds(IDiagramStack item, IDesiredDiagram desiredDiagram) {
            double totalHeight = item.DesiredNestedItems(desiredDiagram).Where(x=> !skipNestedItem(x))
                .Select(nestedItem => nestedItem.DesiredBounds(desiredDiagram).Return(x => x.Rect.Height, () => nestedItem.ActualDiagramBounds().Height))
                .Sum();
            // Only the bottom side moves; the height is the sum plus top and bottom padding.
            var newBounds = new Rect_Angle_Sides(new Rect(item.ActualDiagramBounds().X, item.ActualDiagramBounds().Y, item.ActualDiagramBounds().Width, totalHeight + item.ActualPadding.Top + item.ActualPadding.Bottom), 0, Sides.Bottom);

            return new ItemBoundsInfo(UIAction.Resize, item, newBounds);
        }
        IMeasureInfo ILayoutBehavior<IDiagramStack>.MeasureInfo(IDiagramStack item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) {
            return null;
        }
        ItemsAdjustment ILayoutBehavior<IDiagramStack>.ArrangeNestedItems(IDiagramStack item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
            // Children go inside the stack's desired bounds shrunk by its desired padding.
            var rect = info.BoundsInfo.DiagramBounds.Rect.InflateRect(item.DesiredActualPadding(measuredDiagram).Invert());
            return item.DesiredNestedItems(measuredDiagram).Where(x=> !skipNestedItem(x))
                .Select(nestedItem => nestedItem.DesiredBoundsInfo(measuredDiagram)
                    .Return(x => new Item_Height(UIAction.Resize, x.Item, x.DiagramBounds.Rect.Height), () => new Item_Height(UIAction.Move, nestedItem, nestedItem.ActualDiagramBounds().Height)))
                .ConvertToBounds(item, rect.Width, rect.Location, measuredDiagram)
                .Where(x => x != null)
                .Select(x => new ItemAdjustmentInfo(new ItemBoundsInfo(x.Action, x.Item, new Rect_Angle_Sides(x.Bounds, 0, Sides.All)), null))
                .ToAdjustment(measuredDiagram);
        }
        Rect ILayoutBehavior<IDiagramStack>.GetMaxChildBounds(IDiagramStack item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
            // Children get no upper limit on their bounds.
            return MathHelper.InfiniteRect;
        }
        Size? ILayoutBehavior<IDiagramStack>.GetMinResizingSize(IDiagramStack item, Sides sides, IMeasuredDiagram measuredDiagram) {
            // A child with no minimum counts as zero size; the result is the widest minimum width
            // and the summed minimum heights, and 0 wide when there are no children.
            var sizes = item.DesiredNestedItems(measuredDiagram).Select(x => x.Controller.Layout.GetMinResizingSize(sides, measuredDiagram) ?? default(Size));
            return new Size(sizes.Select(x => OrientationKind.Horizontal.GetSize(x)).DefaultIfEmpty().Max(), sizes.Sum(x => OrientationKind.Vertical.GetSize(x)));
        }
    }
}
