/*
 * Lets the user drag one shape parameter with the mouse. Create supplies a hover cursor and a drag
 * factory, and on press CreateDragHandler opens a selection-restore helper whose transaction every
 * move reuses; the helper is committed when the drag finishes and rolled back when it is
 * cancelled.
 */
namespace DevExpress.Diagram.Core.Native {
	using System;
	using System.Windows;

	public static class ChangeParameterInputElement {
		public static IInputElement Create(IDiagramShape shape, ParameterDescription parameter) {
			return SimpleInputElement.CreateStandard(DiagramCursor.HoverParameter, shape,
				(diagram, mouseArgs, startPosition, changedButton) =>
					CreateDragHandler(DiagramCursor.ChangeParameter, startPosition, mouseArgs, changedButton, diagram, shape, parameter),
				x => x.ShapeParameter(shape, parameter)
			);
		}

		static InputState CreateDragHandler(DiagramCursor cursor, Point startPosition, IMouseArgs mouseArgs, MouseButtonKind button, IDiagramControl diagram, IDiagramShape shape, ParameterDescription parameter) {
			// Null is passed where ItemResizeInputElement passes the selected items, so no item
			// set is given to snapping and only the primary selection is.
			Func<IMouseArgs, SnapInfo> getSnapInfo = args => diagram.GetSnapInfo(null, diagram.PrimarySelection, args.IsSnappingEnabled());
			var selectionRestoreHelper = ExecuteWithSelectionRestoreHelper.Create(diagram, false, null, null);
			Point actualParameterPoint = shape.GetActualParameterPoint(parameter);
			// Each move applies this offset to the mouse position, so the parameter point stays at
			// the same distance from the cursor as at the press.
			Point startPositionDelta = MathHelper.GetOffset(startPosition, actualParameterPoint);
			return DragMouseActiveInputState.Create(diagram,
				cursor, button, mouseArgs,
				e => DiagramControlChangeParameterActions.ChangeParameter(diagram, shape, parameter, MathHelper.OffsetPoint(e.Position, startPositionDelta), getSnapInfo(e), selectionRestoreHelper.Transaction),
				e => selectionRestoreHelper.Commit(),
				() => selectionRestoreHelper.Rollback());
		}
	}
}
