/*
 * Reuses the base load page, passing its title key and a false flag.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardGlueLink
{
    public class WizardLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
