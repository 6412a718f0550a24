/*
 * Declares an enumeration of eight names for diagram control backgrounds, templates and styles,
 * implicitly numbered 0 through 7 in listed order.
 */
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Diagram.Themes {
    public enum DiagramControlThemeKeys {
        DiagramControlBackground,
        BackgroundTemplate,
        PageBackground,
        PageBackgroundTemplate,
        PageSetupTemplate,
        PageSetupWindowStyle,
        PropertiesPanelContentTemplate,
        PropertyGridStyle,
    }
}
