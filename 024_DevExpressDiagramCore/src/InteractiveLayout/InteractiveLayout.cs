/*
 * Stacks nested diagram items as a vertical column of rectangles and defines the UI actions, each
 * tagged with its anchor sides. ConvertToBounds is the stacking step StackLayoutBehavior uses, and
 * UIAction's private constructor limits actions to the five static instances.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Diagram.Core.InteractiveLayout {
    static class StackLayoutBehaviorHelper {
        public static IEnumerable<Item_Bounds> ConvertToBounds(this IEnumerable<Item_Height> nestedItemsInfo, IDiagramItem item, double width, Point position, IMeasuredDiagram measuredDiagram) {
            // Each rectangle starts where the previous one ended, even after a null entry:
            // position.Y 10 with heights 20 and 30 gives tops 10 and 30.
            var offset = position.Y;
            foreach (var nestedItemInfo in nestedItemsInfo) {
                var newBounds = new Item_Bounds(nestedItemInfo.Action, nestedItemInfo.Item, new Rect(new Point(position.X, offset), new Size(width, nestedItemInfo.Height)));
                // With a measured diagram, a rectangle equal to the current bounds of an item that
                // is not invalidated yields null, so callers must filter out nulls.
                if (measuredDiagram != null && !newBounds.Item.IsInvalidated(measuredDiagram) && newBounds.Bounds == newBounds.Item.ActualDiagramBounds())
                    newBounds = null;
                yield return newBounds;
                offset += nestedItemInfo.Height;
            }
        }
    }
    public sealed class UIAction {
        readonly Sides anchors;
        private UIAction(Sides anchors) {
            this.anchors = anchors;
        }
        public Sides Anchors { get { return anchors; } }
        public static readonly UIAction Move = new UIAction(Sides.All);
        public static readonly UIAction Delete = new UIAction(Sides.All);
        public static readonly UIAction Resize = new UIAction(Sides.None);
        public static readonly UIAction ChangeActualPadding = new UIAction(Sides.None);
        public static readonly UIAction Rotate = new UIAction(Sides.None);
    }
}
