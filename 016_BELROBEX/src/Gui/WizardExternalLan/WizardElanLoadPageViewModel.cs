/*
 * Reuses the shared load-page view model, passing this wizard's page-title key and false.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardExternalLan
{
	public class WizardElanLoadPageViewModel : WizardXtranLoadPageViewModel
	{
		public WizardElanLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
		{
		}
	}
}
