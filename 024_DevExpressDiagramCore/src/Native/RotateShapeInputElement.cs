/*
 * Rotates the selected rotatable items by dragging the rotation grip around the selection
 * adorner's rotation center. Each move snaps an angle and rotates the items inside the shared
 * restore transaction, and then the adorner is turned to match. Releasing the mouse commits the
 * helper, and cancelling rolls it back.
 */
namespace DevExpress.Diagram.Core.Native {
	using System.Windows;

	public static class RotateShapeInputElement {
		public static IInputElement Create(DefaultSelectionLayerHandler selectionHandler) {
			return SimpleInputElement.CreateStandard(DiagramCursor.HoverRotation, selectionHandler.Diagram.PrimarySelection,
				(diagram, mouseArgs, startPosition, changedButton) =>
					CreateDragHandler(DiagramCursor.Rotation, startPosition, mouseArgs, changedButton, selectionHandler),
				x => x.RotationGrip()
			);
		}

		static InputState CreateDragHandler(DiagramCursor cursor,Point startPosition, IMouseArgs mouseArgs, MouseButtonKind button, DefaultSelectionLayerHandler selectionHandler) {
			IDiagramControl diagram = selectionHandler.Diagram;
			var selectionRestoreHelper = ExecuteWithSelectionRestoreHelper.Create(diagram, false, null, null);
			double startAngle = selectionHandler.SelectionAdornerAngle;
			Point rotationCenter = selectionHandler.SelectionAdornerRotationCenter;
			// Worked example: if the adorner is at 30 and the press lies at 120 around the center,
			// the delta is 90. A later mouse angle of 150 then gives 60 before snapping.
			double startAngleDelta = MathHelper.GetRotationAngle(rotationCenter, startPosition) - startAngle;
			// The rotatable items are gathered once at press, so every move works on the same set.
			Item_Angle[] rotateableItems = diagram.SelectedItems.GetRotatableItems();
			return DragMouseActiveInputState.Create(diagram,
				cursor, button, mouseArgs,
				e => {
					StopwatchHelper.Start();
					diagram.ExecuteWithDisabledLiveLayoutAndBeginEndUpdate(t => {
						double newAngle = diagram.SnapRotationAngle(MathHelper.GetRotationAngle(rotationCenter, e.Position) - startAngleDelta, e.IsSnappingEnabled());
						// The items turn by the total change from the starting angle, not by the
						// step since the last move; in the example that is 60 - 30 = 30.
						diagram.RotateItems(t, rotateableItems, newAngle - startAngle, rotationCenter);
						selectionHandler.SetMultipleSelectionAdornerAngle(t, newAngle);
					}, true, selectionRestoreHelper.Transaction);
					StopwatchHelper.Stop("Rotate");
				},
				e => selectionRestoreHelper.Commit(),
				() => selectionRestoreHelper.Rollback());
		}
	}
}
