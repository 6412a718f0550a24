/*
 * Load page for this wizard. It reuses the shared load page with the TitleWizardLoadPage title key
 * and false as its flag.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.WizardIgmp
{
    public class WizardRoutingLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardRoutingLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {

        }
    }
}
