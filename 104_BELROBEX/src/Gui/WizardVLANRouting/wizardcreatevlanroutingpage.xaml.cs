/*
 * Code-behind for a wizard page that builds its XAML controls and passes the page's load event on
 * to its view model.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardVLANRouting
{
    /// <summary>
    /// Interaction logic for WizardCreateVlanRoutingPage.xaml
    /// </summary>
    public partial class WizardCreateVlanRoutingPage : UserControl
    {
        public WizardCreateVlanRoutingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already hold a WizardBasePageViewModel when this runs, or the cast
        /// throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
