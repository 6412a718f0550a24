/*
 * Code-behind for the wizard's info page, binding the built view to a WizardInfoPageViewModel over
 * the given wizard.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;


namespace BELROBEX.Gui.WizardRouting
{
    /// <summary>
    /// Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class WizardInfoPage : Page
    {
        public WizardInfoPage(GuiWizard gWiz)
        {
            InitializeComponent();

            this.DataContext = new WizardInfoPageViewModel(gWiz);
        }
    }

}
