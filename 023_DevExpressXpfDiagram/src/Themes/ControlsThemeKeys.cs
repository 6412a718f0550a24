/*
 * Theme resource keys for the page border, grid lines, background, selection preview, arrow size
 * and drag preview opacity.
 */
using DevExpress.Xpf.Utils.Themes;
namespace DevExpress.Xpf.Diagram.Themes {
	public enum ControlsThemeKeys {
		PageBorderBrush,
		GridLineBrush,
		DiagramControlBackground,
		SelectionPreviewBackground,
		SelectionPreviewBorderBrush,
		PageBorderThickness,
		DiagramConnectorArrowSize,
		DragPreviewOpacity
	}
}
