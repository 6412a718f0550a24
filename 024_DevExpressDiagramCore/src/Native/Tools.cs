/*
 * Mouse input on a diagram, split by what lies under the pointer: the multi-selection adorner, a
 * single item or its selection adorner, or the root area (page or empty space). For each, the code
 * picks the hit info to report, whether item tools or free connectors apply, and how a drag
 * starts. A started drag returns IDragDropData, which DragDropState passes to diagram.DragDrop on
 * every move, modifier change, drop or cancel. ItemMoveDragDropData is that data when items are
 * moved or copied. It builds preview adorners, a shadow and snap lines when the drag enters,
 * rebuilds them when the effect or drop check changes, destroys them on leave, and moves or copies
 * the items to the snapped point on drop.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Diagram.Core.Layout;
using DevExpress.Diagram.Core.Themes;
using DevExpress.Internal;
using Rect = System.Windows.Rect;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace DevExpress.Diagram.Core.Native {
	/// <summary>
	/// Input element for the frame drawn around a multiple selection, so a press there acts on the
	/// whole selection rather than on one item.
	/// </summary>
	public sealed class MultipleSelectionAdornerInputElement : DefaultInputElement {
		readonly IDiagramControl diagram;
		public MultipleSelectionAdornerInputElement(IDiagramControl diagram) {
			this.diagram = diagram;
		}
		/// <summary>
		/// Effects come from the whole selection; the point is ignored.
		/// </summary>
		protected override AllowedMoveEffects GetAllowedEffects(Point diagramPoint) {
			return diagram.GetSelectedItemsAllowedEffects();
		}
		/// <summary>
		/// The item tool gets the press only when the current modifiers give no move effect; if a
		/// move effect exists, the press becomes a drag of the selection.
		/// </summary>
		protected override bool CanUseItemTool(Point startPosition, IMouseArgs mouse) {
			var allowedEffects = GetAllowedEffects(startPosition);
			return !allowedEffects.GetMoveEffect(mouse).HasValue;
		}
		/// <summary>
		/// Drags all selected items, with the primary selection as the lead item.
		/// </summary>
		protected override IDragDropData StartDrag(IDiagramControl diagram, IMouseArgs mouse, Point startPosition, ref AllowedMoveEffects allowedEffects) {
			return diagram.Controller.DragStart(diagram.PrimarySelection, diagram.SelectedItems, mouse, startPosition, ref allowedEffects);
		}
		protected override MouseUpHandler GetMouseUpHandler(IMouseButtonArgs buttonArgs) {
			return MouseUpHandler;
		}
		/// <summary>
		/// Runs on mouse up when no drag happened: a modifier click may unselect (no single item is
		/// passed), then a right click opens the popup menu.
		/// </summary>
		static void MouseUpHandler(IDiagramControl diagram, IMouseButtonArgs mouseArgs) {
			diagram.UnselectItemWithModifier(mouseArgs, null);
			diagram.ShowPopupMenuIfRightButton(mouseArgs);
		}
		/// <summary>
		/// Free connectors are never drawn starting from this adorner.
		/// </summary>
		protected override bool CanDrawFreeConnector(Point startPosition, IMouseArgs mouse) {
			return false;
		}
		protected override System.Action<HitInfoCallbacks> GetHitInfo(Point rootItemPoint) {
			return x => x.MultipleSelectionAdorner();
		}
	}
}
namespace DevExpress.Diagram.Core.Native {
	public class DiagramItemInputElement : DiagramItemInputElementBase {
		/// <summary>
		/// Chooses whether hit info reports the item itself or its selection adorner.
		/// </summary>
		readonly ItemInputElementKind kind;
		public DiagramItemInputElement(Func<IDiagramItem> getItem, ItemInputElementKind kind)
			: base(getItem) {
			this.kind = kind;
		}
		protected override System.Action<HitInfoCallbacks> GetHitInfo(Point rootItemPoint) {
			if(kind == ItemInputElementKind.Item)
				return x => x.Item(Item);
			return x => x.SelectionAdorner(Item);
		}
		protected override IDragDropData StartDrag(IDiagramControl diagram, IMouseArgs mouse, Point startPosition, ref AllowedMoveEffects allowedEffects) {
			var allAllowedEffects = allowedEffects;
			// Tries the item first, then each parent outward, as the drag source; the first one
			// whose controller DragStart returns data wins. For example, if an item refuses to
			// drag but its container accepts, the container is dragged.
			var optData = Item.GetParentsIncludingSelf().Select(
				startDragItem => {
					// Dragged set: a selected candidate takes the whole selection; a selectable
					// one with the add-to-selection modifier takes the selection plus itself; any
					// other takes only itself.
					IEnumerable<IDiagramItem> items =
						startDragItem.IsSelected ?
						diagram.SelectedItems :
						startDragItem.Controller.ActualCanSelect ?
							mouse.GetModifySelectionMode() == ModifySelectionMode.AddToSelection ?
							diagram.SelectedItems.Concat(startDragItem.Yield()) :
							startDragItem.Yield() :
						startDragItem.Yield();
					// Each candidate gets a fresh copy of the effects, because DragStart changes
					// them by ref and a refused candidate must not change what the next one sees.
					var effects = allAllowedEffects;
					var data = diagram.Controller.DragStart(startDragItem, items, mouse, startPosition, ref effects);
					return data == null ? null : new { item = startDragItem, data = data, allowedEffects = effects };
				}
				).FirstOrDefault(x => x != null);
			if(optData == null)
				return null;
			// An unselected winner is selected, with the mouse modifiers applied, once its drag
			// has started.
			if(!optData.item.IsSelected)
				diagram.SelectItemWithModifier(optData.item, mouse);
			// Only the winning candidate's effects are passed back to the caller.
			allowedEffects = optData.allowedEffects;
			return optData.data;
		}
	}
}
namespace DevExpress.Diagram.Core.Native {
	public sealed class RootItemInputElement : DiagramItemInputElementBase {
		readonly IDiagramControl diagram;
		/// <summary>
		/// The root area has no move effects and always allows item tools and free connectors, so a
		/// press on empty space goes to the active tool.
		/// </summary>
		protected override AllowedMoveEffects GetAllowedEffects(Point diagramPoint) {
			return AllowedMoveEffects.None;
		}
		protected override bool CanUseItemTool(Point startPosition, IMouseArgs mouse) {
			return true;
		}
		protected override bool CanDrawFreeConnector(Point startPosition, IMouseArgs mouse) {
			return true;
		}
		protected override System.Action<HitInfoCallbacks> GetHitInfo(Point rootItemPoint) {
			// Points inside the page bounds report the document; points outside report empty area.
			if(diagram.Controller.ActualPageBounds.Contains(rootItemPoint))
				return x => x.Document();
			return x => x.EmptyArea();
		}
		/// <summary>
		/// The root area never starts a drag.
		/// </summary>
		protected override IDragDropData StartDrag(IDiagramControl diagram, IMouseArgs mouse, Point startPosition, ref AllowedMoveEffects allowedEffects) {
			return null;
		}
	}
}
namespace DevExpress.Diagram.Core.Native {
	/// <summary>
	/// Input state kept while a drag is active; it keeps the current drop target and cursor and
	/// replaces itself when either one changes.
	/// </summary>
	public sealed class DragDropState : MouseActiveInputState {
		readonly AllowedMoveEffects allowedEffects;
		readonly DragDropTarget target;
		readonly IDragDropData data;
		/// <summary>
		/// The first Drag call has no previous target; it finds the starting target and cursor
		/// before the state exists.
		/// </summary>
		public static InputState Create(IDiagramControl diagram, AllowedMoveEffects allowedEffects, IMouseArgs mouse, IDragDropData data, MouseButtonKind button) {
			var target = diagram.DragDrop(allowedEffects, mouse, data, DragDropOperation.Drag, null);
			return new DragDropState(diagram, allowedEffects, mouse, data, target, button);
		}
		/// <summary>
		/// The combined result carries both the target and the cursor; the cursor goes to the base
		/// state.
		/// </summary>
		DragDropState(IDiagramControl diagram, AllowedMoveEffects allowedEffects, IMouseArgs mouse, IDragDropData data,
			DragDropTarget_Cursor target, MouseButtonKind button)
				: base(diagram, target.Cursor, button) {
			this.allowedEffects = allowedEffects;
			this.target = target.Target;
			this.data = data;
		}
		/// <summary>
		/// Drops on the last known target, raises the finish event, then leaves through
		/// base.Escape, which skips this class's cancel logic.
		/// </summary>
		protected override InputState MouseUp(IMouseButtonArgs mouse) {
			diagram.DragDrop(allowedEffects, mouse, data, DragDropOperation.Drop, target);
			diagram.RaiseItemDragFinish(data);
			return base.Escape(mouse);
		}
		/// <summary>
		/// Cancels on the last known target and raises the finish event just as a drop does.
		/// </summary>
		protected override InputState Escape(IMouseArgs mouse) {
			diagram.DragDrop(allowedEffects, mouse, data, DragDropOperation.Cancel, target);
			diagram.RaiseItemDragFinish(data);
			return base.Escape(mouse);
		}
		protected override InputState MouseMove(IMouseArgs mouse) {
			return Drag(mouse, x => base.MouseMove(x));
		}
		protected override InputState ModifiersChanged(IMouseArgs mouse) {
			return Drag(mouse, x => base.ModifiersChanged(x));
		}
		/// <summary>
		/// Each move or modifier change asks DragDrop again with the current target. Both fields
		/// are readonly, so a changed target or cursor yields a new state; otherwise the base
		/// handling runs.
		/// </summary>
		InputState Drag(IMouseArgs mouse, Func<IMouseArgs, InputState> baseDrag) {
			var newTarget = diagram.DragDrop(allowedEffects, mouse, data, DragDropOperation.Drag, target);
			if(newTarget.Target != target || newTarget.Cursor != Cursor)
				return new DragDropState(diagram, allowedEffects, mouse, data, newTarget, button);
			return baseDrag(mouse);
		}
	}
}
namespace DevExpress.Diagram.Core.Native {
	/// <summary>
	/// Drag data for moving or copying diagram items inside the diagram, with preview adorners and
	/// snapping.
	/// </summary>
	sealed class ItemMoveDragDropData : IDefaultDragDropDataInternal, IDefaultDragDropData, IDragDropData {
		class Item_Adorner {
			public readonly IDiagramItem Item;
			public readonly IAdorner Adorner;
			public Item_Adorner(IDiagramItem item, IAdorner adorner) {
				this.Item = item;
				this.Adorner = adorner;
			}
		}
		readonly IDiagramItem primaryItem;
		readonly Point startPosition;
		/// <summary>
		/// Top-level items plus all their descendants, so ContainsItem is also true for children
		/// inside a dragged container.
		/// </summary>
		readonly HashSet<IDiagramItem> allMovingItems;
		readonly IDiagramItem[] items;
		/// <summary>
		/// When true, the last check failed and adorners, shadow and snap presenter were not
		/// created.
		/// </summary>
		bool noAction;
		MoveEffect? effect;
		Item_Adorner[] adorners;
		IAdorner shadow;
		SnapLinesPresenter snapLinesPresenter;
		public ItemMoveDragDropData(IEnumerable<IDiagramItem> items, IDiagramItem primaryItem, Point startPosition) {
			this.items = items.ToArray();
			this.allMovingItems = new HashSet<IDiagramItem>(this.items.GetParentsOnly().SelectMany(x => x.GetSelfAndChildren()));
			this.primaryItem = primaryItem;
			this.startPosition = startPosition;
		}
		ReadOnlyCollection<object> IDefaultDragDropData.Items { get { return new ReadOnlyCollection<object>(items); } }
		bool IDragDropData.ContainsItem(IDiagramItem item) { return allMovingItems.Contains(item); }
		DiagramCursor IDragDropData.GetNoActionCursor(MoveEffect? moveEffect, IMouseArgs mouse) {
			return DiagramCursor.No;
		}
		DiagramCursor IDragDropData.GetDefaultCursor(MoveEffect? moveEffect, IMouseArgs mouse) {
			return moveEffect.GetCursor();
		}
		/// <summary>
		/// One preview adorner per top-level item only; children are covered by their parent's
		/// adorner.
		/// </summary>
		static Item_Adorner[] GetAdorners(IDiagramControl diagram, MoveEffect moveEffect, IEnumerable<IDiagramItem> items) {
			return items.GetParentsOnly().Select(item => {
				var dragAdorner = item.Controller.CreateDragPreviewAdorner(diagram);
				return new Item_Adorner(item, dragAdorner);
			}).ToArray();
		}
		/// <summary>
		/// When noAction is false the effect has a value, because Check fails whenever it is
		/// missing, so effect.Value here cannot throw.
		/// </summary>
		void Init(IDiagramControl diagram, IMouseArgs mouse, bool noAction, MoveEffect? effect) {
			this.noAction = noAction;
			this.effect = effect;
			if(noAction)
				return;
			// Move uses the movable items; any other effect uses the copyable items.
			var effectableItems = effect == MoveEffect.Move ? DiagramControlActions.GetMovableItems(items) : DiagramControlActions.GetCopyableItems(items);
			this.adorners = GetAdorners(diagram, effect.Value, effectableItems);
			this.shadow = diagram.CreateShadow();
			this.snapLinesPresenter = new SnapLinesPresenter();
			UpdateAdorners(diagram, mouse);
		}
		/// <summary>
		/// Destroys visuals only when Init created them, so repeated or no-action clears do
		/// nothing.
		/// </summary>
		void Clear() {
			if(!noAction) {
				adorners.ForEach(x => x.Adorner.Destroy());
				adorners = null;
				snapLinesPresenter.DestroySnapLineAdorners();
				snapLinesPresenter = null;
				shadow.Destroy();
				shadow = null;
			}
		}
		/// <summary>
		/// Returns true on failure, when there is no effect or the diagram rejects the items at the
		/// mouse position, and sets the cursor to No.
		/// </summary>
		bool Check(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? effect, ref DiagramCursor cursor) {
			bool checkFail = !effect.HasValue || !diagram.CanMoveItemsTo(effect == MoveEffect.Move ?
				DiagramControlActions.GetMovableItems(items) : DiagramControlActions.GetCopyableItems(items), mouse.Position);
			if(checkFail)
				cursor = DiagramCursor.No;
			return checkFail;
		}
		void UpdateAdorners(IDiagramControl diagram, IMouseArgs mouseArgs) {
			// Only called when noAction is false, so effect and adorners are set.
			var currentItemPoint = SnapTargetPosition(diagram, mouseArgs, effect.Value, adorners.Select(x => x.Item));
			UpdateDragAdorners(startPosition, currentItemPoint);
		}
		/// <summary>
		/// Snaps the primary item's rotated bounding rectangle, shifted by the start-to-mouse
		/// offset, and adds the resulting offset to the raw mouse position. For example, start
		/// (100,100), mouse (150,120) and a snap offset of (2,-1) give (152,119).
		/// </summary>
		Point SnapTargetPosition(IDiagramControl diagram, IMouseArgs mouseArgs, MoveEffect effect, IEnumerable<IDiagramItem> items) {
			var snapInfo = diagram.GetSnapInfo(
				items, mouseArgs.Position, mouseArgs.IsSnappingEnabled(), true);
			var draggedRect = MathHelper.BoundedRect(primaryItem.RotatedDiagramBounds());
			var snapOffsetResult = snapInfo.GetRectSnapOffset(MathHelper.GetOffset(startPosition, mouseArgs.Position), draggedRect);
			// Snap lines are recreated from each snap result.
			this.snapLinesPresenter.Do(x => x.RecreateSnapLineAdorners(diagram, snapOffsetResult.SnapLines));
			return MathHelper.OffsetPoint(mouseArgs.Position, snapOffsetResult.Offset);
		}
		/// <summary>
		/// Each adorner shows its item's rotated bounds, grown by the stroke thickness, shifted by
		/// the drag offset; the shadow covers the union of the un-grown bounds.
		/// </summary>
		void UpdateDragAdorners(Point from, Point to) {
			var offset = MathHelper.GetOffset(from, to);
			adorners.ForEach(x => x.Adorner.Bounds = MathHelper.OffsetRect(MathHelper.BoundedRect(
				MathHelper.InflateRect(x.Item.RotatedDiagramBounds(), new ThicknessInfo(x.Item.StrokeThickness))), offset));
			shadow.Bounds = MathHelper.OffsetRect(MathHelper.GetContainingRect(adorners.Select(x => x.Item.RotatedDiagramBounds())), offset);
		}
		/// <summary>
		/// Drop is allowed if at least one item can be moved or copied.
		/// </summary>
		bool IDefaultDragDropDataInternal.AllowDrop(IDiagramControl diagram) {
			return DiagramControlActions.GetMovableItems(items).Any() ||
				DiagramControlActions.GetCopyableItems(items).Any();
		}
		void IDefaultDragDropDataInternal.DragEntered(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? effect, ref DiagramCursor cursor) {
			var noAction = Check(diagram, mouse, effect, ref cursor);
			Init(diagram, mouse, noAction, effect);
		}
		void IDefaultDragDropDataInternal.DragOver(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? effect, ref DiagramCursor cursor) {
			var noAction = Check(diagram, mouse, effect, ref cursor);
			// When both checks pass and the effect is unchanged, only the adorners are moved.
			// Otherwise everything is rebuilt, since switching between move and copy can change
			// the item set. Short-circuiting keeps this.effect.Value from being read after a
			// failed check.
			if(!this.noAction && !noAction && this.effect.Value == effect.Value)
				UpdateAdorners(diagram, mouse);
			else {
				Clear();
				Init(diagram, mouse, noAction, effect);
			}
		}
		void IDefaultDragDropDataInternal.DragLeave(IDiagramControl diagram, IMouseArgs mouse) {
			Clear();
		}
		/// <summary>
		/// Drop checks the effect and the position again instead of relying on the last drag-over.
		/// </summary>
		void IDefaultDragDropDataInternal.Drop(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? effect) {
			if(!effect.HasValue) return;
			var effectableItems = effect == MoveEffect.Move ? DiagramControlActions.GetMovableItems(items) : DiagramControlActions.GetCopyableItems(items);
			if(!diagram.CanMoveItemsTo(effectableItems, mouse.Position)) return;
			Point currentItemPoint = SnapTargetPosition(diagram, mouse, effect.Value, effectableItems);
			// The clone modifier chooses copy or move; both use the items that got adorners in the
			// last Init.
			if(mouse.IsCloneSelectionModifierPressed()) 
				diagram.CopyItems(adorners.Select(x => x.Item), startPosition, currentItemPoint);
			else
				diagram.MoveItems(adorners.Select(x => x.Item), startPosition, currentItemPoint);
		}
	}
}
