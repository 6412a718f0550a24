/*
 * Wizard field that shows an area number as an IP address without a mask, checked by
 * OSPFDataHandler.CheckAreaNumber.
 */
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    public class GuiAreaNumber : GuiBaseContent
    {
        public GuiAreaNumber(string address)
        {
            SetCheckDelegate(OSPFDataHandler.CheckAreaNumber);
            VisibleInfoValue = address;
            GuiType = Common.IPropertyImplementationGUI.EGuiType.IpAddressNoMask;
        }
    }
}
