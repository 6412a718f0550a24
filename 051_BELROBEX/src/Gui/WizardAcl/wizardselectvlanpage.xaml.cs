/*
 * VLAN-selection wizard page; loading it forwards to the bound view model's PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    public partial class WizardSelectVlanPage : UserControl {
        public WizardSelectVlanPage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // Throws if DataContext is not a WizardBasePageViewModel at load time.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
