/*
 * Shows the game in a window with a DevExpress theme, owned by the window passed in, and disposes
 * the hosted game element when the window unloads.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace BELROBEX.GUI.PacMan {
    public partial class GameWindow {
        public GameWindow(Window ownerWindow) {
            // The theme is set before InitializeComponent, so it is already in place when the XAML
            // content is created.
            ThemeManager.SetTheme(this, new Theme("PELLETORTheme1", "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2", "Standard Themes") { AssemblyName = "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2" });

            InitializeComponent();
            
            Owner = ownerWindow;
        }
        
        private void OnUnloaded(object sender, RoutedEventArgs e) {
            GameElement.Dispose();
        }
    }
}
