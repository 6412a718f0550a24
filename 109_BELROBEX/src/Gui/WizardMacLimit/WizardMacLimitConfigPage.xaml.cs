/*
 * Code-behind for a wizard page control that tells its WizardBasePageViewModel data context when
 * the page has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardMacLimit
{
    /// <summary>
    /// Interaction logic for WizardMacLimitConfigPage.xaml
    /// </summary>
    public partial class WizardMacLimitConfigPage : UserControl
    {
        public WizardMacLimitConfigPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already be a WizardBasePageViewModel here, or the cast throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }

    }
}
