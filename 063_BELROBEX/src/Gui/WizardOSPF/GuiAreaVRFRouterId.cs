/*
 * An IP address field for the router id, starting from the given text. Input is checked through
 * OSPFDataHandler.CheckIpAddressAndSubnetMaskAddress.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaVRFRouterId : GuiBaseContent {
		public GuiAreaVRFRouterId(string id) {
			SetCheckDelegate(OSPFDataHandler.CheckIpAddressAndSubnetMaskAddress);
			this.VisibleInfoValue = id;
			this.GuiType = IPropertyImplementationGUI.EGuiType.IpAddress;
		}
	}
}
