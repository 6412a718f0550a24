/*
 * Builds the page from its XAML, then passes the Loaded event to its view model's PageLoaded
 * method.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardVirtualLan
{
    public partial class WizardSelectElansPage
    {
        public WizardSelectElansPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Relies on DataContext already holding a WizardBasePageViewModel or subclass, otherwise
        /// the cast throws.
        /// </summary>
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
