/*
 * Immutable records that describe interactive layout changes. ItemMoveInfo captures a delete,
 * move, resize, rotate or padding change for one item and converts it to bounds info or add info.
 * ItemsAdjustment pairs adjusted item infos with their combined adjustment, and Item_Bounds pairs
 * an action and an item with a plain rectangle.
 */
using System;
using DevExpress.Diagram.Core.Native;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace DevExpress.Diagram.Core.InteractiveLayout {
	public sealed class ItemMoveInfo {
		public readonly IDiagramItem Item; 
		public readonly UIAction Action;
		public readonly Sides Sides;
		public readonly Rect_Angle? DiagramBounds;
		public readonly int? Index;
		public readonly IDiagramItem Owner;
		public readonly IActualPaddingInfo ActualPadding;
		public static ItemMoveInfo Delete(IDiagramItem item) {
			// Delete gets no owner and a default Rect_Angle, so DiagramBounds still has a value
			// and BoundsInfo is not null.
			return new ItemMoveInfo(UIAction.Delete, item, null, new Rect_Angle(), Sides.All, null);
		}
		/// <summary>
		/// Move is the only factory that can carry an insertion index; Resize and Rotate always
		/// leave it null.
		/// </summary>
		public static ItemMoveInfo Move(IDiagramItem item, IDiagramItem owner, Rect_Angle diagramBounds, Sides sides, int? index = null) {
			return new ItemMoveInfo(UIAction.Move, item, owner, diagramBounds, sides, index);
		}
		public static ItemMoveInfo Resize(IDiagramItem item, IDiagramItem owner, Rect_Angle diagramBounds, Sides sides) {
			return new ItemMoveInfo(UIAction.Resize, item, owner, diagramBounds, sides, null);
		}
		public static ItemMoveInfo Rotate(IDiagramItem item, IDiagramItem owner, Rect_Angle diagramBounds) {
			return new ItemMoveInfo(UIAction.Rotate, item, owner, diagramBounds, Sides.All, null);
		}
		public static ItemMoveInfo ChangeActualPadding(IDiagramItem item, IActualPaddingInfo actualPadding) {
			return new ItemMoveInfo(UIAction.ChangeActualPadding, item, actualPadding);
		}
		ItemMoveInfo(UIAction action, IDiagramItem item, IDiagramItem owner, Rect_Angle diagramBounds, Sides sides, int? index) {
			Action = action;
			Sides = sides;
			Item = item;
			DiagramBounds = diagramBounds;
			Owner = owner;
			Index = index;
		}
		/// <summary>
		/// This constructor leaves DiagramBounds and Index null, so BoundsInfo returns null for a
		/// padding change; the owner is taken from the item's current parent.
		/// </summary>
		ItemMoveInfo(UIAction action, IDiagramItem item, IActualPaddingInfo actualPadding) {
			Action = action;
			Item = item;
			ActualPadding = actualPadding;
			Sides = Sides.All;
			Owner = item.ParentItem();
		}
		/// <summary>
		/// A new object is built on every read, and AddInfo below does the same.
		/// </summary>
		public ItemBoundsInfo BoundsInfo { get { return DiagramBounds.HasValue ? new ItemBoundsInfo(Action, Item, new Rect_Angle_Sides(DiagramBounds.Value, Sides)) : null; } }
		public ItemAddInfo AddInfo { get { return new ItemAddInfo(Item, Owner, Index); } }
	}
	public class ItemsAdjustment {
		public readonly System.Collections.Generic.IEnumerable<ItemAdjustmentInfo> BoundsInfo;
		public readonly IAdjustment Adjustment;
		public ItemsAdjustment(System.Collections.Generic.IEnumerable<ItemAdjustmentInfo> boundsInfo, IAdjustment adjustment) {
			BoundsInfo = boundsInfo;
			Adjustment = adjustment;
		}
	}
	sealed class Item_Bounds {
		public readonly UIAction Action;
		public readonly IDiagramItem Item;
		public readonly System.Windows.Rect Bounds;
		public Item_Bounds(UIAction action, IDiagramItem item, System.Windows.Rect bounds) {
			Item = item;
			Action = action;
			Bounds = bounds;
		}
	}
}
