/*
 * Code-behind for the routing rule page: after building the XAML view, it binds the view to a
 * WizardCreateRoutingPageViewModel over the given wizard.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardRouting
{
    /// <summary>
    /// Interaction logic for WizardCreateRoutingPage.xaml
    /// </summary>
    public partial class WizardCreateRoutingPage : Page
    {
        public WizardCreateRoutingPage(GuiWizard gWiz)
        {
            InitializeComponent();

            this.DataContext = new WizardCreateRoutingPageViewModel(gWiz);
        }
    }
}
