/*
 * Load page for the virtual LAN wizard, reusing the XTran load page with the TitleWizardLoadPage
 * title key.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;


namespace BELROBEX.Gui.WizardVirtualLan
{
    public class WizardVlanLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardVlanLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false) { }
    }
}
