/*
 * Code-behind for a wizard page that builds its XAML controls and passes the load event to its
 * view model.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;
using System.Windows;

namespace BELROBEX.Gui.WizardVLANRouting
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Depends on DataContext already holding a WizardBasePageViewModel; otherwise the cast
        /// throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
