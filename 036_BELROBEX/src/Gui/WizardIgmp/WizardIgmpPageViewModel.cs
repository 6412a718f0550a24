/*
 * Base for the IGMP wizard pages. It gives them a data handler built either from a wizard type
 * name or from existing wizard data, and each call creates a new handler.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardIgmp
{
    public abstract class WizardIgmpPageViewModel : WizardBasePageViewModel
    {
        public WizardIgmpPageViewModel(GuiWizard gWiz) : base(gWiz)
        {

        }

        protected IIgmpDataHandler GetWizardDataHandler(string wizardType)
        {
            return new IgmpDataHandler(wizardType);
        }

        protected IIgmpDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // The direct cast throws InvalidCastException if the data is not IgmpWizardData.
            return new IgmpDataHandler((IgmpWizardData)wizardData);
        }
    }
}
