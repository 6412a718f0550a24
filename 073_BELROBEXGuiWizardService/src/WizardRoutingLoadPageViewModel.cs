/*
 * Routing load page that only passes the title key "TitleWizardLoadPage" and false to the Xtran
 * load page base constructor.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    public class WizardRoutingLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="gWiz"></param>
        public WizardRoutingLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
