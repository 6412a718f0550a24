/*
 * Load page of the routing wizard, reusing WizardXtranLoadPageViewModel with the
 * TitleWizardLoadPage title key and false.
 */
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;

namespace BELROBEX.Gui.WizardRouting
{
    public class WizardRoutingLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        #region Constructor

        public WizardRoutingLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false) { }
        #endregion
    }
}
