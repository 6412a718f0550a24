/*
 * Load page of the link aggregation wizard, reusing the shared xTran load page with the
 * TitleWizardLoadPage title key.
 */
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;

namespace BELROBEX.Gui.WizardLinkAggregation
{
    public class WizardLagLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardLagLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
