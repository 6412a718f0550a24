/*
 * Declares seventeen names for print preview buttons, zoom selector parts, templates and styles,
 * implicitly numbered 0 to 16 by position. WindowTemplate, listed last without a trailing comma,
 * is 16.
 */
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Diagram.Themes {
    public enum PrintPreviewControlThemeKeys {
        PrintButtonStyle,
        QuickPrintButtonStyle,
        PageSetupButtonStyle,
        ZoomInButtonStyle,
        ZoomOutButtonStyle,
        ZoomButtonStyle,
        ZoomSelectorStyle,
        ZoomSelectorItemStyle,
        BestFitButtonStyle,
        CloseButtonStyle,
        RibbonTemplate,
        DocumentPresenterTemplate,
        DocumentPresenterControlStyle,
        ItemsControlTemplate,
        PageTemplate,
        PageControlItemTemplate,
        WindowTemplate
    }
}
