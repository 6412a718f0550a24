/*
 * A checkbox field for the interface authentication flag, initialised from the given boolean's
 * string form.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfAuthentication : GuiBaseContent {
		public GuiAreaItfAuthentication(bool auth) {
			this.VisibleInfoValue = auth.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
		}
	}
}
