/*
 * A numeric textbox for the transmit delay, limited to 0–3600 and starting from the given value as
 * text.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaItfTransmitDelay : GuiBaseContent {
		public GuiAreaItfTransmitDelay(int delay) {
			SetMinValue(0);
			SetMaxValue(3600);
			this.VisibleInfoValue = delay.ToString();
			this.GuiType = IPropertyImplementationGUI.EGuiType.NumericTextbox;
		}
	}
}
