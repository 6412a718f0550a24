/*
 * Load page of the MAC ACL wizard, which reuses the inherited load page view model with the title
 * key "TitleWizardLoadPage" and false.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardAcl
{
    public class WizardAclLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardAclLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
