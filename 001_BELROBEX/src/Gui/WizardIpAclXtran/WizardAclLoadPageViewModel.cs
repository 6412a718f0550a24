/*
 * Load page for the IP ACL wizard: the shared load page with title key TitleWizardLoadPage and a
 * false flag.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    public class WizardAclLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardAclLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false) { }
    }
}
