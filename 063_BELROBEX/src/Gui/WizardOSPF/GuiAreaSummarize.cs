/*
 * A checkbox field for the summarize option, set from the given boolean's string form.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaSummarize : GuiBaseContent {
		public GuiAreaSummarize(bool enabled) {
			this.VisibleInfoValue = enabled.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
		}
	}
}
