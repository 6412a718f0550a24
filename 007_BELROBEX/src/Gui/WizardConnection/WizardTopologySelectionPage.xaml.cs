/*
 * A WPF user control for the connection wizard's topology selection page that applies a DevExpress
 * theme before building its XAML content, then passes page loading on to the wizard page view
 * model held in its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardTopologySelectionPage.xaml
    /// </summary>
    public partial class WizardTopologySelectionPage : UserControl
    {
        public WizardTopologySelectionPage()
        {
            // Specify the theme
            DevExpress.Xpf.Core.Theme CallTheme = new DevExpress.Xpf.Core.Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2");
            CallTheme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this, CallTheme);

            this.InitializeComponent();
        }

        /// <summary>
        /// By load time the DataContext must be a WizardBasePageViewModel, or the cast throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
