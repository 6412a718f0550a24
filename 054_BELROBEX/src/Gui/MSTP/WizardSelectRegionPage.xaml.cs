/*
 * Code-behind for a wizard page whose only logic is to call PageLoaded on its
 * WizardBasePageViewModel data context when the page loads.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    ///     Interaction logic for WizardSelectRegionPage.xaml
    /// </summary>
    public partial class WizardSelectRegionPage : UserControl
    {
        public WizardSelectRegionPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
