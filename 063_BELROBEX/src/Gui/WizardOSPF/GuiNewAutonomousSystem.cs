/*
 * A plain textbox for entering a new autonomous system, starting from the given text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiNewAutonomousSystem : GuiBaseContent {
		public GuiNewAutonomousSystem(string entry) {
			this.VisibleInfoValue = entry;
			this.GuiType = IPropertyImplementationGUI.EGuiType.TextBox;
		}
	}
}
