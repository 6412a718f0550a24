/*
 * Code-behind that builds the page's XAML content and, in its load handler, calls PageLoaded on
 * the page's view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardStp {

    public partial class WizardCreateRstpPage2 {
        public WizardCreateRstpPage2() {
            this.InitializeComponent();
        }

        /// <summary>
        /// DataContext must already hold a WizardBasePageViewModel; null or another type throws
        /// here.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e) {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }

}
