using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Represents the LoadPage.
    /// See the base class WizardBasePageViewModel for documentation
    /// </summary>
    public class WizardVoiceProtocolAppLoadPageVM : WizardXtranLoadPageViewModel
    {
        public WizardVoiceProtocolAppLoadPageVM(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }
}
