/*
 * Pairs a diagram item with the bounds it should take under a UI action, and renders the pair as a
 * debug string that compares the item's current bounds with the desired ones.
 */
namespace DevExpress.Diagram.Core.InteractiveLayout {
    using System;
    using System.Windows;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public sealed class ItemBoundsInfo {
        public readonly IDiagramItem Item;
        public readonly UIAction Action;
        public readonly Rect_Angle_Sides DiagramBounds;
        public ItemBoundsInfo(UIAction action, IDiagramItem item, Rect_Angle_Sides diagramBounds) {
            Action = action;
            Item = item;
            DiagramBounds = diagramBounds;
        }
        public override string ToString() {
            var itemType = Item.GetType().Name;
            var itemString = Item.GetType().GetProperty("Name").With(x => x.GetValue(Item, null) as string);
            var itemName = String.IsNullOrEmpty(itemString) ? itemType : itemType + "(" + itemString + ")";
            var originalBounds = Item.ActualDiagramBounds();
            var diff = Math.Abs(originalBounds.Height - DiagramBounds.Rect.Height);
            var bigDiff = diff == 0;
            var mediumDiff = diff > 0 && diff < 1e-10;
            // The prefix compares heights only: "Z " when the current and desired heights are
            // exactly equal, "E " when they differ by a positive amount below 1e-10, and nothing
            // otherwise.
            return (bigDiff ? "Z " : mediumDiff ? "E " : "") + itemName + " " + originalBounds + " -> " + DiagramBounds;
        }
    }
}
