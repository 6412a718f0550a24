/*
 * Numeric text box for a priority, limited to 0 through 255, that starts with the given value as
 * text.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiBsPrioriry : GuiBaseContent
    {
        public GuiBsPrioriry(int priority)
        {
            SetMinValue(0);
            SetMaxValue(255);
            VisibleInfoValue = priority.ToString();
            GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
