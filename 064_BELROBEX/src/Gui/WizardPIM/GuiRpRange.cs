/*
 * IP address field with a mask for one range entry, checked by CheckIpAddressAndSubnetMask
 * imported from PIMDataHandler.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using static BELROBEX.NetworkConfigurator.Wizard.PIMDataHandler;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiRpRange : GuiBaseContent
    {
        public GuiRpRange(string entry)
        {
            SetCheckDelegate(CheckIpAddressAndSubnetMask);
            VisibleInfoValue = entry;
            GuiType = IPropertyImplementationGUI.EGuiType.IpAddress;
        }
    }
}
