/*
 * Supplies a wizard load page that reuses its base class, passing a translated title key.
 */
namespace BELROBEX.Gui.WizardVRRP
{
    using System.Windows;
    using EvveLia;
    using GuiRD;

    public class WizardAclLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardAclLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false) { }
    }
}
