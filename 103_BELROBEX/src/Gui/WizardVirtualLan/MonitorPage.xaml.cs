/*
 * Code-behind whose constructor builds the page's XAML-declared content; its Loaded handler runs
 * no code.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardVirtualLan
{
    public partial class MonitorPage
    {
        public MonitorPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}
