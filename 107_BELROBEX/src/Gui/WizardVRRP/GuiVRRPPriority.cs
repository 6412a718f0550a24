/*
 * Numeric text box for the VRRP priority, bounded to 1 through 254 and filled with the given value
 * as text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardVRRP
{
    public class GuiVRRPPriority : GuiBaseContent 
    {
        public GuiVRRPPriority(int priority)
        {
            base.SetMinValue(1);
            base.SetMaxValue(254);
            this.VisibleInfoValue = priority.ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.NumericTextbox);
        }
    }
}
