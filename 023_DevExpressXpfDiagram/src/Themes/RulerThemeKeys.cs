/*
 * Declares eight ruler appearance names, numbered by position from Shadow at 0 through Size at 7.
 */
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Diagram.Themes {
    public enum RulerThemeKeys {
        Shadow,
        Foreground,
        HorizontalBackground,
        VerticalBackground,
        BorderBrush,
        TickBrush,
        ScaleFontSize,
        Size,
    }
}
