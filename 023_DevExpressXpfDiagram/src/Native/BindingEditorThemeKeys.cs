/*
 * Theme resource keys for the binding editor's template, dialog service and window style.
 */
namespace DevExpress.Xpf.Diagram.Native {
	public enum BindingEditorThemeKeys {
		EditorTemplate,
		DialogServiceTemplate,
		DialogWindowStyle
	}
}
