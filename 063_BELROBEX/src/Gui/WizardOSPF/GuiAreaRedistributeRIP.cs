/*
 * A checkbox field for RIP redistribution, initialised from the given boolean's string form.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaRedistributeRIP : GuiBaseContent {
		public GuiAreaRedistributeRIP(bool enabled) {
			this.VisibleInfoValue = enabled.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
		}
	}
}
