/*
 * An IP address field for a range entry, starting from the given text. Input is checked through
 * OSPFDataHandler.CheckNetworkAddress.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaVRFRange : GuiBaseContent {
		public GuiAreaVRFRange(string entry) {
			SetCheckDelegate(OSPFDataHandler.CheckNetworkAddress);
			this.VisibleInfoValue = entry;
			this.GuiType = IPropertyImplementationGUI.EGuiType.IpAddress;
		}
	}
}
