/*
 * Builds a numeric textbox field for the query interval in seconds. The input is bounded to 11
 * through 65535, and its text starts as the passed interval.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.WizardIgmp
{
    public class GuiQueryInt : GuiBaseContent
    {
        public GuiQueryInt(int interval)
        {
            SetMinValue(11);
            SetMaxValue(65535);
            this.GuiLabel = GuiTranslation.Translate("QueryInterval");
            this.GuiUnitLabel = GuiTranslation.Translate("Sec");
            this.VisibleInfoValue = interval.ToString();
            this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
