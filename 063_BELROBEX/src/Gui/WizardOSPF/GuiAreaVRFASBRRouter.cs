/*
 * A checkbox field for the ASBR router option, initialised from the given boolean's string form.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaVRFASBRRouter : GuiBaseContent {
		public GuiAreaVRFASBRRouter(bool enabled) {
			this.VisibleInfoValue = enabled.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
		}
	}
}
