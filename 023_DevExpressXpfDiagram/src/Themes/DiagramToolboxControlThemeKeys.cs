/*
 * Declares six names for toolbox backgrounds, margin, sizes, width and foreground, numbered 0
 * through 5 in listed order.
 */
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Diagram.Themes {
    public enum DiagramToolboxControlThemeKeys {
        Background,
        StencilGroupMargin,
        ShapePresenterSize,
        ShapeDescriptionWidth,
        ToolsAreaBackground,
        StencilsSelectorForeground,
    }
}
