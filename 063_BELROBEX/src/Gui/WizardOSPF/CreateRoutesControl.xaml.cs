/*
 * Code-behind for a WPF user control that applies a DevExpress theme to itself, builds its XAML
 * content, and on load clears any global cursor override and calls FormLoaded on the
 * CreateRoutesControlViewModel in its DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using BELROBEX.Gui;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for CreateRoutesControl.xaml
    /// </summary>
    public partial class CreateRoutesControl : UserControl
    {
        public CreateRoutesControl()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;

            (DataContext as CreateRoutesControlViewModel).FormLoaded();
            
        }
    }
}
