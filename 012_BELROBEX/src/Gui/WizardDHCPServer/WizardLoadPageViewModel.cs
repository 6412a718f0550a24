/*
 * Load page of the DHCP server wizard. All of its behavior comes from the base class, which
 * receives the title key and false.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPServer;

namespace BELROBEX.Gui.WizardDHCPServer
{
    public class WizardLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
