/*
 * Service-selection wizard page; the load handler passes control to the bound
 * WizardBasePageViewModel and nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    /// <summary>
    /// Interaction logic for WizardXSelectServicePage.xaml
    /// </summary>
    public partial class WizardXSelectServicePage : UserControl {
        public WizardXSelectServicePage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // The cast throws if DataContext is missing or is not a WizardBasePageViewModel when
            // the page loads.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
