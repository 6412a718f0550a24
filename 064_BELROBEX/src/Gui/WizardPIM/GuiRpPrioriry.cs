/*
 * Numeric text box for a priority limited to 1 through 255, so unlike GuiBsPrioriry it does not
 * accept zero.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiRpPrioriry : GuiBaseContent
    {
        public GuiRpPrioriry(int priority)
        {
            SetMinValue(1);
            SetMaxValue(255);
            VisibleInfoValue = priority.ToString();
            GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
