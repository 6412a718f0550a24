/*
 * Builds a numeric textbox field for the query maximum response time, with the unit label taken
 * from the dSec key. The input is limited to 1 through 255 and starts with the given time.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.WizardIgmp
{
    public class GuiMaxRespTime : GuiBaseContent
    {
        public GuiMaxRespTime(int time)
        {
            SetMinValue(1);
            SetMaxValue(255);
            this.GuiLabel = GuiTranslation.Translate("QueryMaxResponseTime");
            this.GuiUnitLabel = GuiTranslation.Translate("dSec");
            this.VisibleInfoValue = time.ToString();
            this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
