/*
 * Code-behind for a wizard page bound to a WizardBasePageViewModel: construction themes and
 * initializes the view, and the Loaded handler forwards to the view model's PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for WizardTypeSelectionPage.xaml
    /// </summary>
    public partial class WizardTypeSelectionPage : UserControl
    {
        public WizardTypeSelectionPage()
        {
            ThemeManager.SetTheme(this, new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2") { AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2" });
            InitializeComponent();
        }

        /// <summary>
        /// PageLoaded runs on each Loaded event, which WPF can raise more than once if the page
        /// re-enters the visual tree.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (
                DataContext as WizardBasePageViewModel
                ).PageLoaded();
        }
    }
}
