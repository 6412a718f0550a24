/*
 * Wizard page that adds nothing to its base page except a display name translated from the Wizard
 * module's translations.
 */
namespace BELROBEX.EvveLia.CommitWizard.ViewModel
{
    using GuiRD;

    public class CommitWizardConfirmBasePageViewModel : WizardCommitBasePageViewModel
    {
        public CommitWizardConfirmBasePageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("CommitWizardInfoDisplayName", ModuleType.Wizard); }
        }
    }
}
