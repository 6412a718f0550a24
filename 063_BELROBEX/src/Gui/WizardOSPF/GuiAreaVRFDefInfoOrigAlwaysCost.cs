/*
 * A numeric textbox for the cost used with always-originate-default, limited to 0–254 and starting
 * from the passed value.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaVRFDefInfoOrigAlwaysCost : GuiBaseContent {
		public GuiAreaVRFDefInfoOrigAlwaysCost(int cost) {
			SetMinValue(0);
			SetMaxValue(254);
			this.VisibleInfoValue = cost.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
		}
	}
}
