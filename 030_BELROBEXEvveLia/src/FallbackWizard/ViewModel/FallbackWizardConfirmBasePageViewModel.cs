/*
 * Supplies the translated title of the fallback wizard's first page; all page behaviour comes from
 * the shared fallback base page.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.FallbackWizard.ViewModel
{
    public class FallbackWizardConfirmBasePageViewModel : WizardFallbackBasePageViewModel
    {
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("FallbackWizardInfoDisplayName", ModuleType.Wizard);
            }
        }

        public FallbackWizardConfirmBasePageViewModel(GuiWizard guiWizard) : base(guiWizard)
        {
        }
    }
}
