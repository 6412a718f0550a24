/*
 * Builds the page's XAML content and, like WizardInfoPage, relays page loading to its view model.
 */
using System.Windows;

namespace BELROBEX.Gui.WizardVirtualLan
{
    /// <summary>
    /// Interaction logic for WizardSelectPortsPage.xaml
    /// </summary>
    public partial class WizardSelectPortsPage
    {
        public WizardSelectPortsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws if DataContext is null or not a WizardBasePageViewModel when this runs.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
