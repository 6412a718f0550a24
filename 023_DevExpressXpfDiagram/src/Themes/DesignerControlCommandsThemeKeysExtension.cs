/*
 * Three theme key extension classes, each closing the generic ThemeKeyExtensionBase over one key
 * enum and adding no members of their own.
 */
namespace DevExpress.Xpf.Diagram.Themes {
	public class DesignerControlCommandsThemeKeysExtension : DevExpress.Xpf.Utils.Themes.ThemeKeyExtensionBase<DesignerControlCommandsThemeKeys> { }
	public class DesignerControlSourceItemsThemeKeysExtension : DevExpress.Xpf.Utils.Themes.ThemeKeyExtensionBase<DesignerControlSourceItemsThemeKeys> { }
	public class DesignerControlPageCategoriesThemeKeysExtension : DevExpress.Xpf.Utils.Themes.ThemeKeyExtensionBase<DesignerControlPageCategoriesThemeKeys> { }
}
