/*
 * Code-behind for a page that builds its XAML-defined content; its load handler has an empty body.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardStp {

    public partial class MonitorPage {
        public MonitorPage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
        }
    }

}
