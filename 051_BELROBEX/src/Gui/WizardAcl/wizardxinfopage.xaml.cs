/*
 * Info page code-behind for the wizard; its load handler only hands control to the bound page view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    /// <summary>
    /// Interaction logic for WizardXInfoPage.xaml
    /// </summary>
    public partial class WizardXInfoPage : UserControl {
        public WizardXInfoPage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // Direct cast, so a DataContext of another type throws instead of being skipped.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
