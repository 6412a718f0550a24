/*
 * A checkbox field for the passive-interface flag, initialised from the given boolean's string
 * form.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfPassiveInterface : GuiBaseContent {
		public GuiAreaItfPassiveInterface(bool pass) {
			this.VisibleInfoValue = pass.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
		}
	}
}
