// Stand-in for DevExpress.Xpf.Core Theme and ThemeManager: a theme is named, registered and set on an element (and
// inherited by its children); no theme resources are loaded (WPF does not run here).
using System;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        public Theme(string name, string fullName = null, string category = null, Uri smallGlyph = null, Uri largeGlyph = null)
        {
            Name = name;
            FullName = fullName;
            Category = category;
        }

        public string Name { get; }
        public string FullName { get; }
        public string Category { get; }
        public string AssemblyName { get; set; }

        /// <summary>Makes the theme known by its name; here there are no theme resources to load.</summary>
        public static void RegisterTheme(Theme theme)
        {
        }
    }

    public static class ThemeManager
    {
        static readonly DependencyProperty ThemeNameProperty =
            DependencyProperty.RegisterAttached("ThemeName", typeof(string), typeof(ThemeManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetTheme(DependencyObject d, Theme theme) => d.SetValue(ThemeNameProperty, theme?.Name);
    }
}
