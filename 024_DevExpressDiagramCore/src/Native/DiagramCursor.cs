/*
 * Names the mouse cursors a diagram can request, one for each pointer interaction such as drawing,
 * resizing, rotating, moving connector points or dragging previews.
 */
namespace DevExpress.Diagram.Core.Native {
	public enum DiagramCursor {
		Default,
		No,
		Add,
		Copy,
		Move,
		DrawSelection,
		DrawItem,
		/// <summary>
		/// The size and segment-point suffixes follow compass directions: WE is horizontal, NS is
		/// vertical, and NESW and NWSE are the two diagonals.
		/// </summary>
		SizeWE,
		SizeNS,
		SizeNESW,
		SizeNWSE,
		HoverParameter,
		ChangeParameter,
		HoverRotation,
		Rotation,
		HoverConnectorPoint,
		MoveConnectorPoint,
		HoverFreeConnectorSource,
		HoverConnectedConnectorSource,
		HoverSegmentPointNS,
		HoverSegmentPointWE,
		HoverSegmentPointNESW,
		HoverSegmentPointNWSE,
		ClickBindingEditor,
		HandPreview,
		HandDragPreview,
		DragRemove
	}
}
