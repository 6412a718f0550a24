using BELROBEX.GUIModel;
using BELROBEX.Common;
using System.Resources;

namespace BELROBEX.EvveLia.ResetWizard.ViewModel
{
    /// <summary>
    /// ViewModel for Reset wizard confirm base page.
    /// </summary>
    public class ResetWizardConfirmBasePageViewModel : WizardResetBasePageViewModel
    {
        /// <summary>
        /// ResetWizardConfirmBasePageViewModel constructor
        /// </summary>
        public ResetWizardConfirmBasePageViewModel(GuiRD.GuiWizard guiWizard) : base(guiWizard)
        {
        }

        /// <summary>
        /// Wizard title
        /// </summary>
        public override string DisplayName
        {
            // Only the title differs; validation and navigation come from the reset base page.
            get { return GuiRD.GuiTranslation.Translate("ResetWizardInfoDisplayName", GuiRD.ModuleType.Wizard); }
        }
    }
}
