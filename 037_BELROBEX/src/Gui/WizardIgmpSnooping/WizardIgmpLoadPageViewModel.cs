/*
 * Supplies this wizard's load page by reusing the shared load-page view model with its own title
 * key.
 */
namespace BELROBEX.Gui.WizardIgmpSnooping
{
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;

    public class WizardIgmpLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardIgmpLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {

        }
    }
}
