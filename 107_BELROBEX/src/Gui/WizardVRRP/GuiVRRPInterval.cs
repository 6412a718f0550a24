/*
 * Numeric text box for the VRRP interval, limited to 100 through 10000 in steps of 100, e.g. 1000
 * is shown as "1000".
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardVRRP
{
    public class GuiVRRPInterval : GuiBaseContent 
    {
        public GuiVRRPInterval(int interval)
        {
            MinIntValue = 100;
            MaxIntValue = 10000;
            base.StepValue = 100;
            this.VisibleInfoValue = interval.ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.NumericTextbox);
        }
    }
}
