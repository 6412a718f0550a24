/*
 * Node-selection wizard page whose load handler only notifies the bound WizardBasePageViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    public partial class WizardSelectNodePage : UserControl {
        public WizardSelectNodePage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // The cast requires DataContext to be set to a WizardBasePageViewModel before the page
            // loads.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
