/*
 * Builds the input element for one selection resize grip. Its cursor follows the grip's mode
 * rotated by the selection adorner's angle, and a press starts either a preview resize or a live
 * resize, depending on the diagram's resizing mode.
 */
namespace DevExpress.Diagram.Core.Native {
	using System;
	using System.Windows;

	public static class ItemResizeInputElement {
		public static IInputElement Create(ResizeMode mode, DefaultSelectionLayerHandler selectionHandler) {
			return SimpleInputElement.Create(
				() => ResizeModeExtensions.GetCursor(MathHelper.Rotate(mode, selectionHandler.SelectionAdornerAngle)),
				(diagram, mouseArgs) => {
					// Snap info is built again on every mouse event, because the snapping flag is
					// read from the current event arguments.
					Func<IMouseArgs, SnapInfo> getSnapInfo = args => diagram.GetSnapInfo(diagram.SelectedItems, diagram.PrimarySelection, args.IsSnappingEnabled());
					// Only preview mode gets the adorner size info and the multiple-selection
					// adorner update callback; live mode gets neither.
					if(diagram.ResizingMode == ResizingMode.Preview) {
						return ResizeState.CreateResizePreviewState(diagram, mode, mouseArgs,
							selectionHandler.GetAdornersSizeInfo(mode),
							diagram.GetResizableSelectedItems(),
							selectionHandler.UpdateMultipleSelectionAdorner,
							() => { },
							getSnapInfo,
							mouseArgs.ChangedButton,
							selectionHandler.SelectionAdornerAngle);
					} else {
						return ResizeState.CreateResizeLiveState(diagram, mode, mouseArgs,
							diagram.GetResizableSelectedItems(),
							getSnapInfo,
							mouseArgs.ChangedButton,
							selectionHandler.SelectionAdornerAngle);
					}
				},
				x => x.ResizeGrip(mode)
			);
		}
	}
}
