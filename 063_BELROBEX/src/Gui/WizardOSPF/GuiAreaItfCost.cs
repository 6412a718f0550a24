/*
 * A numeric textbox for an interface cost in the range 1–65535, initialised from the given value
 * as text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfCost : GuiBaseContent {
		public GuiAreaItfCost(int cost) {
			SetMinValue(1);
			SetMaxValue(65535);
			this.VisibleInfoValue = cost.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
		}
	}
}
