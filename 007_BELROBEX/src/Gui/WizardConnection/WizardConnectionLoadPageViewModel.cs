/*
 * Connection wizard's load page, reusing the shared load-page view model with its title key and
 * false.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection
{
    public class WizardConnectionLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardConnectionLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
