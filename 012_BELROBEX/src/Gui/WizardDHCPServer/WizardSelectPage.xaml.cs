/*
 * Code-behind for a wizard page that tells its view model the page has loaded, so the model can
 * react.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// Interaction logic for WizardSelectPage.xaml
    /// </summary>
    public partial class WizardSelectPage : UserControl
    {
        public WizardSelectPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The DataContext must be a WizardBasePageViewModel: any other type throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
