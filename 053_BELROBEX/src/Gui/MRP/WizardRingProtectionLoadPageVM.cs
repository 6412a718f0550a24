/*
 * Load page for ring-protection wizards, passing the title key "TitleWizardLoadPage" and a false
 * flag to the shared load page.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public class WizardRingProtectionLoadPageVM : WizardXtranLoadPageViewModel
    {
        public WizardRingProtectionLoadPageVM(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
