/*
 * Shows a themed wait window whose busy indicator displays text supplied by the caller. The
 * constructor stores the text, and the Loaded handler copies it into the indicator.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for WaitWindow.xaml
    /// </summary>
    public partial class WaitWindow : Window
    {
        /// <summary>
        /// Holds the constructor's message until the Loaded handler applies it.
        /// </summary>
        private readonly string text;
        public WaitWindow(string text)
        {
            var theme = new Theme("PELLETORTheme1", "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
            this.text = text;
        }

        private void WaitWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on load, after InitializeComponent has created BusyBar.
            this.BusyBar.BusyContent = this.text;
        }
    }
}
