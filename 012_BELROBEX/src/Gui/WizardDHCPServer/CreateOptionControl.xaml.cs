/*
 * Code-behind for the option-creation control. It applies a DevExpress theme before the XAML
 * content is built. On load it clears the wait cursor and tells its view model that the form is
 * ready.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardDHCPServer
{
    public partial class CreateOptionControl : UserControl
    {
        public CreateOptionControl()
        {
            DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // Clears any wait cursor left by a page change. DataContext must be a
            // CreateOptionControlViewModel, or the FormLoaded call fails with a null reference.
            Mouse.OverrideCursor = null;
            (DataContext as CreateOptionControlViewModel).FormLoaded();
        }
    }
}
