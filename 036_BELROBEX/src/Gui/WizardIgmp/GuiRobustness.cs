/*
 * Builds a numeric textbox field for the robustness value. It has no unit label, is limited to 1
 * through 255 and starts with the given number.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    public class GuiRobustness : GuiBaseContent
    {
        public GuiRobustness(int value)
        {
            SetMinValue(1);
            SetMaxValue(255);
            this.GuiLabel = GuiTranslation.Translate("Robustness"); 
            this.VisibleInfoValue = value.ToString();
            this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
