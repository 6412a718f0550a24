/*
 * A numeric textbox for the retransmit interval, limited to 0–3600 and starting from the given
 * value as text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfRetransmitInterval : GuiBaseContent {
		public GuiAreaItfRetransmitInterval(int interval) {
			SetMinValue(0);
			SetMaxValue(3600);
			this.VisibleInfoValue = interval.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
		}
	}
}
