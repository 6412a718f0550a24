/*
 * Handles dragging one tool item over the diagram and dropping it. Check asks the diagram whether
 * the item may be moved to the pointer position and stores the answer in noAction. When the move
 * is not allowed, it also sets the cursor to No. DragEntered and DragOver use that state to
 * create, refresh or remove the preview adorner and the snap lines. Each refresh, and the drop
 * itself, computes a snapped rectangle from the pointer position and the item's size. Drop draws
 * the item there only if the position is allowed at that moment.
 */
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Native {
	/// <summary>
	/// Drag data for dropping one tool item. The preview adorner and snap lines exist exactly while
	/// the pointer is over a spot where the item may be placed (noAction is false), until the drop.
	/// </summary>
	sealed class ItemToolDragDropData : IDefaultDragDropDataInternal, IItemToolDragDropData {
		readonly ItemTool tool;
		readonly IDiagramItem item;
		bool noAction;
		IAdorner preview;
		SnapLinesPresenter snapLinesPresenter;
		public ItemToolDragDropData(ItemTool tool, IDiagramItem item) {
			this.tool = tool;
			this.item = item;
		}
		ItemTool IItemToolDragDropData.Tool { get { return tool; } }
		/// <summary>
		/// Builds a new one-element read-only collection on every access.
		/// </summary>
		System.Collections.ObjectModel.ReadOnlyCollection<object> IDefaultDragDropData.Items { get { return new System.Collections.ObjectModel.ReadOnlyCollection<object>(new object[] { item }); } }
		bool IDragDropData.ContainsItem(IDiagramItem item) {
			// Matches by identity, so only the exact instance given to the constructor counts.
			return ReferenceEquals(item, this.item);
		}
		DiagramCursor IDragDropData.GetNoActionCursor(MoveEffect? moveEffect, IMouseArgs mouse) {
			return DiagramCursor.No;
		}
		DiagramCursor IDragDropData.GetDefaultCursor(MoveEffect? moveEffect, IMouseArgs mouse) {
			return DiagramCursor.Add;
		}
		/// <summary>
		/// When the position is allowed, the cursor passed in by the caller is left unchanged.
		/// </summary>
		void Check(IDiagramControl diagram, IMouseArgs mouse, ref DiagramCursor cursor) {
			noAction = !diagram.CanMoveItemsTo(new[] { item }, mouse.Position);
			if(noAction) cursor = DiagramCursor.No;
		}
		bool IDefaultDragDropDataInternal.AllowDrop(IDiagramControl diagram) {
			// Always accepts the drag; Check judges each position instead.
			return true;
		}
		void IDefaultDragDropDataInternal.DragEntered(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? moveEffect, ref DiagramCursor cursor) {
			Check(diagram, mouse, ref cursor);
			// If the entry position is not allowed, nothing is created here; DragOver creates the
			// adorners once the pointer reaches an allowed spot.
			if(!noAction) CreateAdorners(diagram, mouse);
		}
		void IDefaultDragDropDataInternal.DragOver(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? moveEffect, ref DiagramCursor cursor) {
			var wasNoAction = noAction;
			Check(diagram, mouse, ref cursor);
			// Four cases, by previous and current state: allowed to allowed refreshes the preview,
			// allowed to blocked destroys the adorners, blocked to allowed creates them, and
			// blocked to blocked does nothing.
			if(!noAction && !wasNoAction)
				UpdatePreview(diagram, mouse);
			else if(noAction && !wasNoAction)
				DestroyAdorners();
			else if(!noAction)
				if(wasNoAction)
					CreateAdorners(diagram, mouse);
		}
		void IDefaultDragDropDataInternal.Drop(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? moveEffect) {
			// Checked again at drop time instead of relying on the stored noAction.
			if(diagram.CanMoveItemsTo(new[] { item }, mouse.Position))
				diagram.DrawItemAtPoint(item, mouse.Position, GetSnapResult(diagram, mouse).Result);
			if(preview != null) DestroyAdorners();
		}
		void IDefaultDragDropDataInternal.DragLeave(IDiagramControl diagram, IMouseArgs mouse) {
			// DestroyAdorners dereferences preview, so it runs only when adorners exist; a drop
			// has already destroyed them.
			if(preview != null) DestroyAdorners();
		}
		void CreateAdorners(IDiagramControl diagram, IMouseArgs mouse) {
			snapLinesPresenter = new SnapLinesPresenter();
			preview = item.Controller.CreateDragPreviewAdorner(diagram).AddShadow(diagram);
			UpdatePreview(diagram, mouse);
		}
		void DestroyAdorners() {
			preview.Destroy();
			preview = null;
			snapLinesPresenter.DestroySnapLineAdorners();
			snapLinesPresenter = null;
		}
		SnapResult<System.Windows.Rect> GetSnapResult(IDiagramControl diagram, IMouseArgs args) {
			var info = diagram.GetSnapInfo(new[] { item }, args.Position, args.IsSnappingEnabled(), true);
			// Snaps the rectangle that GetCenteredRect builds from the pointer and the item's
			// size, passing a default (0, 0) Point as the second argument.
			var result = info.SnapRectLocation(args.Position.GetCenteredRect(item.Size), new System.Windows.Point());
			return result;
		}
		void UpdatePreview(IDiagramControl diagram, IMouseArgs args) {
			var result = GetSnapResult(diagram, args);
			// The adorner bounds follow the snapped rectangle, and the snap lines are rebuilt from
			// the same result.
			preview.Bounds = result.Result;
			snapLinesPresenter.RecreateSnapLineAdorners(diagram, result.SnapLines);
		}
	}
}
