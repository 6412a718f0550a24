/*
 * Wizard field that shows an OSPF area name in a plain text box.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    public class GuiAreaName : GuiBaseContent
    {
        public GuiAreaName(string name)
        {
            VisibleInfoValue = name;
            GuiType = Common.IPropertyImplementationGUI.EGuiType.TextBox;
        }
    }
}
