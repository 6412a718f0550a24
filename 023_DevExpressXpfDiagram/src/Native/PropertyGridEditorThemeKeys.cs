/*
 * Theme resource keys for the property grid's custom editors, such as arrows, connector type,
 * angle, line jumps, color selectors, padding and dash type.
 */
using DevExpress.Xpf.Utils.Themes;
using System.Windows.Controls;
namespace DevExpress.Xpf.Diagram.Native {
	public enum PropertyGridEditorThemeKeys {
		BeginArrow,
		EndArrow,
		ConnectorType,
		ItemAngle,
		LineJumpPlacement,
		LineJumpStyle,
		CanvasSizeMode,
		ThemeSelector,
		ForegroundColorSelector,
		BackgroundColorSelector,
		StrokeColorSelector,
		SelectedStencils,
		Padding,
		BrushEditor,
		Anchors,
		HeaderPadding,
		DashType
	}
}
