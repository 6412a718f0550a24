/*
 * A numeric textbox for an area cost, limited to 0–30, starting from the passed value as text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaCost : GuiBaseContent {
		public GuiAreaCost(int cost) {
			SetMinValue(0);
			SetMaxValue(30);
			this.VisibleInfoValue = cost.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
		}
	}
}
