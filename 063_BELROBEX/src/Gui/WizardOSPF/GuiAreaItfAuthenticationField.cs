/*
 * A textbox holding an authentication key, starting from the given text. Input is checked through
 * OSPFDataHandler.CheckAuthenticationKey.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfAuthenticationField : GuiBaseContent {
		public GuiAreaItfAuthenticationField(string key) {
			SetCheckDelegate(OSPFDataHandler.CheckAuthenticationKey);
			this.VisibleInfoValue = key;
			this.GuiType = IPropertyImplementationGUI.EGuiType.TextBox;
		}
	}
}
