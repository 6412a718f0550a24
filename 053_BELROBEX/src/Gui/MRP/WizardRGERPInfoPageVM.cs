/*
 * Info page of the RGERP wizard. It is the shared ring-protection info page with its text taken
 * from the RGERP info translation key.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    public class WizardRGERPInfoPageVM : WizardRingProtectionInfoPageVM
    {
        public WizardRGERPInfoPageVM (GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override string InfoPageText
        {
            get { return GuiTranslation.Translate("RGERPWizardInfoPageText", ModuleType.Wizard); }
        }
    }
}
