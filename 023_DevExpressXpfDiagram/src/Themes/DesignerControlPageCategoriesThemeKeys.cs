/*
 * Theme keys for the container tools and image tools page categories, each with a color, a style
 * and a base style key.
 */
using DevExpress.Xpf.Utils.Themes;
namespace DevExpress.Xpf.Diagram.Themes {
	public enum DesignerControlPageCategoriesThemeKeys {
		ContainerToolsPageCategoryColor,
		ContainerToolsPageCategoryStyle,
		ContainerToolsPageCategoryStyleBase,
		ImageToolsPageCategoryColor,
		ImageToolsPageCategoryStyle,
		ImageToolsPageCategoryStyleBase,
	}
}
