/*
 * A checkbox field whose initial state is the given flag, stored as its string form.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaCompRFC : GuiBaseContent {
		public GuiAreaCompRFC(bool enabled) {
			this.VisibleInfoValue = enabled.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
		}
	}
}
