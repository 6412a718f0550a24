/*
 * Builds the page's XAML content and passes page loading on to its view model.
 */
using System.Windows;

namespace BELROBEX.Gui.WizardVirtualLan
{
    /// <summary>
    /// Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class WizardInfoPage
    {
        public WizardInfoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already hold a WizardBasePageViewModel, or the cast throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
