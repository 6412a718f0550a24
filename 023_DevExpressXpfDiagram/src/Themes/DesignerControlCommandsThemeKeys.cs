/*
 * Lists theme resource keys for the designer's command items, one pair per command: a Style key
 * and a matching StyleBase key. The commands cover clipboard, file, print and export, undo and
 * redo, font and alignment, z-order, zoom fitting, image editing, tool selection and automatic
 * layouts. Names run in alphabetical order. Members take implicit values from their position, so
 * inserting one shifts the numeric value of every member after it.
 */
using DevExpress.Xpf.Utils.Themes;
namespace DevExpress.Xpf.Diagram.Themes {
	/// <summary>
	/// Resources reach these keys through DesignerControlCommandsThemeKeysExtension, which closes
	/// ThemeKeyExtensionBase over this enum.
	/// </summary>
	public enum DesignerControlCommandsThemeKeys {
		BringForwardCommandItemStyle,
		BringForwardCommandItemStyleBase,
		BringToFrontCommandItemStyle,
		BringToFrontCommandItemStyleBase,
		/// <summary>
		/// Circular layout has a single pair, while the directional layouts further down have one
		/// pair per direction.
		/// </summary>
		CircularLayoutCommandItemStyle,
		CircularLayoutCommandItemStyleBase,
		CopyCommandItemStyle,
		CopyCommandItemStyleBase,
		CutCommandItemStyle,
		CutCommandItemStyleBase,
		DecreaseFontSizeCommandItemStyle,
		DecreaseFontSizeCommandItemStyleBase,
		/// <summary>
		/// Each export format has its own pair, so adding a format means adding two members in
		/// alphabetical position.
		/// </summary>
		ExportDiagram_BMPCommandItemStyle,
		ExportDiagram_BMPCommandItemStyleBase,
		ExportDiagram_GIFCommandItemStyle,
		ExportDiagram_GIFCommandItemStyleBase,
		ExportDiagram_JPEGCommandItemStyle,
		ExportDiagram_JPEGCommandItemStyleBase,
		ExportDiagram_PNGCommandItemStyle,
		ExportDiagram_PNGCommandItemStyleBase,
		FitToDrawingCommandItemStyle,
		FitToDrawingCommandItemStyleBase,
		FitToPageCommandItemStyle,
		FitToPageCommandItemStyleBase,
		FitToWidthCommandItemStyle,
		FitToWidthCommandItemStyleBase,
		/// <summary>
		/// Variant commands such as flip, rotate, export, alignment, tool and layout separate the
		/// command from its variant with an underscore.
		/// </summary>
		FlipImage_HorizontalCommandItemStyle,
		FlipImage_HorizontalCommandItemStyleBase,
		FlipImage_VerticalCommandItemStyle,
		FlipImage_VerticalCommandItemStyleBase,
		IncreaseFontSizeCommandItemStyle,
		IncreaseFontSizeCommandItemStyleBase,
		InsertImageCommandItemStyle,
		InsertImageCommandItemStyleBase,
		LoadImageCommandItemStyle,
		LoadImageCommandItemStyleBase,
		NewFileCommandItemStyle,
		NewFileCommandItemStyleBase,
		OpenFileCommandItemStyle,
		OpenFileCommandItemStyleBase,
		PasteCommandItemStyle,
		PasteCommandItemStyleBase,
		PrintCommandItemStyle,
		PrintCommandItemStyleBase,
		QuickPrintCommandItemStyle,
		QuickPrintCommandItemStyleBase,
		RedoCommandItemStyle,
		RedoCommandItemStyleBase,
		ResetSelectedImagesCommandItemStyle,
		ResetSelectedImagesCommandItemStyleBase,
		Rotate_Left90CommandItemStyle,
		Rotate_Left90CommandItemStyleBase,
		Rotate_Right90CommandItemStyle,
		Rotate_Right90CommandItemStyleBase,
		SaveFileAsCommandItemStyle,
		SaveFileAsCommandItemStyleBase,
		SaveFileCommandItemStyle,
		SaveFileCommandItemStyleBase,
		/// <summary>
		/// Tool selection pairs: pointer, connector and four shape tools.
		/// </summary>
		SelectTool_ConnectorToolCommandItemStyle,
		SelectTool_ConnectorToolCommandItemStyleBase,
		SelectTool_EllipseToolCommandItemStyle,
		SelectTool_EllipseToolCommandItemStyleBase,
		SelectTool_HexagonToolCommandItemStyle,
		SelectTool_HexagonToolCommandItemStyleBase,
		SelectTool_PointerToolCommandItemStyle,
		SelectTool_PointerToolCommandItemStyleBase,
		SelectTool_RectangleToolCommandItemStyle,
		SelectTool_RectangleToolCommandItemStyleBase,
		SelectTool_RightTriangleToolCommandItemStyle,
		SelectTool_RightTriangleToolCommandItemStyleBase,
		SendBackwardCommandItemStyle,
		SendBackwardCommandItemStyleBase,
		SendToBackCommandItemStyle,
		SendToBackCommandItemStyleBase,
		/// <summary>
		/// Alignment pairs: four horizontal values here and three vertical ones further down.
		/// </summary>
		SetHorizontalAlignment_CenterCommandItemStyle,
		SetHorizontalAlignment_CenterCommandItemStyleBase,
		SetHorizontalAlignment_JustifyCommandItemStyle,
		SetHorizontalAlignment_JustifyCommandItemStyleBase,
		SetHorizontalAlignment_LeftCommandItemStyle,
		SetHorizontalAlignment_LeftCommandItemStyleBase,
		SetHorizontalAlignment_RightCommandItemStyle,
		SetHorizontalAlignment_RightCommandItemStyleBase,
		SetPageParameters_PageSizeCommandItemStyle,
		SetPageParameters_PageSizeCommandItemStyleBase,
		/// <summary>
		/// One pair for each of the three image stretch modes.
		/// </summary>
		SetSelectedImagesStretchMode_StretchCommandItemStyle,
		SetSelectedImagesStretchMode_StretchCommandItemStyleBase,
		SetSelectedImagesStretchMode_UniformCommandItemStyle,
		SetSelectedImagesStretchMode_UniformCommandItemStyleBase,
		SetSelectedImagesStretchMode_UniformToFillCommandItemStyle,
		SetSelectedImagesStretchMode_UniformToFillCommandItemStyleBase,
		SetVerticalAlignment_BottomCommandItemStyle,
		SetVerticalAlignment_BottomCommandItemStyleBase,
		SetVerticalAlignment_CenterCommandItemStyle,
		SetVerticalAlignment_CenterCommandItemStyleBase,
		SetVerticalAlignment_TopCommandItemStyle,
		SetVerticalAlignment_TopCommandItemStyleBase,
		ShowPrintPreviewCommandItemStyle,
		ShowPrintPreviewCommandItemStyleBase,
		/// <summary>
		/// Sugiyama and tree layouts have four direction pairs each, and tip-over tree layout has
		/// two.
		/// </summary>
		SugiyamaLayout_DownCommandItemStyle,
		SugiyamaLayout_DownCommandItemStyleBase,
		SugiyamaLayout_LeftCommandItemStyle,
		SugiyamaLayout_LeftCommandItemStyleBase,
		SugiyamaLayout_RightCommandItemStyle,
		SugiyamaLayout_RightCommandItemStyleBase,
		SugiyamaLayout_UpCommandItemStyle,
		SugiyamaLayout_UpCommandItemStyleBase,
		TipOverTreeLayout_LeftToRightCommandItemStyle,
		TipOverTreeLayout_LeftToRightCommandItemStyleBase,
		TipOverTreeLayout_RightToLeftCommandItemStyle,
		TipOverTreeLayout_RightToLeftCommandItemStyleBase,
		ToggleFontBoldCommandItemStyle,
		ToggleFontBoldCommandItemStyleBase,
		ToggleFontItalicCommandItemStyle,
		ToggleFontItalicCommandItemStyleBase,
		ToggleFontStrikethroughCommandItemStyle,
		ToggleFontStrikethroughCommandItemStyleBase,
		ToggleFontUnderlineCommandItemStyle,
		ToggleFontUnderlineCommandItemStyleBase,
		TreeLayout_DownCommandItemStyle,
		TreeLayout_DownCommandItemStyleBase,
		TreeLayout_LeftCommandItemStyle,
		TreeLayout_LeftCommandItemStyleBase,
		TreeLayout_RightCommandItemStyle,
		TreeLayout_RightCommandItemStyleBase,
		TreeLayout_UpCommandItemStyle,
		TreeLayout_UpCommandItemStyleBase,
		UndoCommandItemStyle,
		/// <summary>
		/// The last member ends with a trailing comma, which C# allows, so a new member can follow
		/// without editing this line.
		/// </summary>
		UndoCommandItemStyleBase,
	}
}
