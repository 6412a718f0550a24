/*
 * Wizard page code-behind; on load it just calls PageLoaded on its bound view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    public partial class WizardLoadPage : UserControl {
        public WizardLoadPage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // A null DataContext or one of another type makes this handler throw.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
