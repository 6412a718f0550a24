/*
 * Check box for the preempt flag; the bool is stored as the text "True" or "False".
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardVRRP
{
    public class GuiVRRPPreempt : GuiBaseContent 
    {
        public GuiVRRPPreempt(bool preempt)
        {
            this.VisibleInfoValue = preempt.ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.CheckBox);
        }
    }
}
