/*
 * Numeric text box for a query interval, limited to 0 through 65535, that starts with the given
 * value as text.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiQueryInterval : GuiBaseContent
    {
        public GuiQueryInterval(int interval)
        {
            SetMinValue(0);
            SetMaxValue(65535);
            VisibleInfoValue = interval.ToString();
            GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
