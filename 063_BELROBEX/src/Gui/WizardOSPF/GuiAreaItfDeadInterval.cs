/*
 * A numeric textbox for the interface dead interval, limited to 1–65535 and starting from the
 * given value as text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfDeadInterval : GuiBaseContent {
		public GuiAreaItfDeadInterval(int interval) {
			SetMinValue(1);
			SetMaxValue(65535);
			this.VisibleInfoValue = interval.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
		}
	}
}
