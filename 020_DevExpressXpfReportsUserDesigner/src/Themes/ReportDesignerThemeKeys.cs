/*
 * Enumerates the theme resource keys for the report designer's templates and styles. They cover
 * the ribbon, documents, preview, script editor, field list context menus and dialogs.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Themes {
	public enum ReportDesignerThemeKeys {
		RibbonTemplate,
		RibbonStatusBarTemplate,
		FieldListNodeTemplate,
		DocumentTemplate,
		PreviewTemplate,
		DesignerPaneTemplate,
		ScriptEditorTemplate,
		DataSourceWizardDialogStyle,
		DefaultFieldContextMenuTemplate,
		DefaultCalculatedFieldContextMenuTemplate,
		DefaultParameterFieldContextMenuTemplate,
		ParameterEditorViewTemplate,
		FieldListViewStyle,
		ChartDesignerDialogViewStyle,
	}
}
