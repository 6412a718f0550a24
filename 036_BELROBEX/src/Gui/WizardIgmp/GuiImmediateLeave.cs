/*
 * Builds a checkbox field for the immediate-leave flag and shows the passed boolean as its text
 * value, with no range limits.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardIgmp
{
    public class GuiImmediateLeave : GuiBaseContent
    {
        public GuiImmediateLeave(bool immediate)
        {
            this.GuiLabel = GuiTranslation.Translate("Immediate-leave");
            this.VisibleInfoValue = immediate.ToString();
            this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
        }
    }
}
