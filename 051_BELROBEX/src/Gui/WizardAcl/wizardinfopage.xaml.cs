/*
 * Wizard page whose only logic passes its load event on to the bound page view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
   
    public partial class WizardInfoPage : UserControl {
        public WizardInfoPage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // Direct cast: DataContext must already be a WizardBasePageViewModel, or this line
            // throws.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
