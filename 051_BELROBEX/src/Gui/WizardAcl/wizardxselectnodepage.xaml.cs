/*
 * Node-selection wizard page whose code only tells the bound view model that the page has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    /// <summary>
    /// Interaction logic for WizardXSelectNodePage.xaml
    /// </summary>
    public partial class WizardXSelectNodePage : UserControl {
        public WizardXSelectNodePage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // Requires a WizardBasePageViewModel as DataContext; a null or other type makes this
            // throw.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
