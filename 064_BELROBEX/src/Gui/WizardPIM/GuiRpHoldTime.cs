/*
 * Numeric text box for a hold time in seconds, limited to 65 through 255 and shown with the
 * translated "Sec" unit label.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiRpHoldTime : GuiBaseContent
    {
        public GuiRpHoldTime(int time)
        {
            SetMinValue(65);
            SetMaxValue(255);
            GuiUnitLabel = GuiTranslation.Translate("Sec");
            VisibleInfoValue = time.ToString();
            GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
