/*
 * Info page of the MRP wizard. It is the shared ring-protection info page with its text taken from
 * the MRP info translation key.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    public class WizardMRPInfoPageVM : WizardRingProtectionInfoPageVM
    {
        public WizardMRPInfoPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override string InfoPageText
        {
            get { return GuiTranslation.Translate("MRPWizardInfoPageText", ModuleType.Wizard); }
        }
    }
}
