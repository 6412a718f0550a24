/*
 * WPF code-behind that builds the control's markup and passes its load event to the page view
 * model held in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardStickyMac
{
    /// <summary>
    /// Interaction logic for WizardStickyMacConfigPage.xaml
    /// </summary>
    public partial class WizardStickyMacConfigPage : UserControl
    {
        public WizardStickyMacConfigPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already hold a WizardBasePageViewModel here, or the cast or call
        /// throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
