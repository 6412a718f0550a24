/*
 * Load page for this wizard; the base class does all the work, using this title key.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class WizardLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        { }
    }
}
