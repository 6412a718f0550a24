using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardVRRP
{
    /// <summary>
    /// IP Address of the interface
    /// </summary>
    public class GuiVRRPIPaddress : GuiBaseContent
    {
        public GuiVRRPIPaddress(string address)
        {
            // Validate the IP address
            SetCheckDelegate(VRRPDataHandler.CheckIpAddressAndSubnetMask);

            this.VisibleInfoValue = address;
            SetGuiType(IPropertyImplementationGUI.EGuiType.IpAddress);
        }
    }
}
