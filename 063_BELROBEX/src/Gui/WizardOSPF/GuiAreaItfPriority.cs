/*
 * A numeric textbox for the interface priority, limited to 1–255. The passed value is shown as its
 * starting text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfPriority : GuiBaseContent {
		public GuiAreaItfPriority(int prio) {
			SetMinValue(1);
			SetMaxValue(255);
			this.VisibleInfoValue = prio.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
		}
	}
}
