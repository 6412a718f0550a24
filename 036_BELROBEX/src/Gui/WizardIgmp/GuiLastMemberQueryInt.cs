/*
 * Builds a numeric textbox field for the last-member query interval in seconds. The input is
 * limited to 1 through 255 and starts with the passed value as text.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.WizardIgmp
{
    public class GuiLastMemberQueryInt : GuiBaseContent
    {
        public GuiLastMemberQueryInt(int interval)
        {
            this.GuiLabel = GuiTranslation.Translate("LastMemberQueryInterval");
            this.GuiUnitLabel = GuiTranslation.Translate("Sec");
            SetMinValue(1);
            SetMaxValue(255);
            this.VisibleInfoValue = interval.ToString();
            this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
        }
    }
}
