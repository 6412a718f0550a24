/*
 * Reuses the base load page view model, passing the load page title key and a false flag.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;

namespace BELROBEX.Gui.WizardDHCPRelay
{
    public class WizardLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
