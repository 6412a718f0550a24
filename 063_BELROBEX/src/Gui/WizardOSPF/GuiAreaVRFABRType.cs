using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaVRFABRType : GuiBaseContent {
		public GuiAreaVRFABRType(ABRType type) {
			this.GuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
			// The order of these entries must match the enum translation below, which maps the
			// combo indices 0, 1 and 2 to the enum values.
			this.VisibleInfoValues.Add(GuiTranslation.Translate("OspfStandard"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("OspfCISCO"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("OspfIBM"));
			AddToEnumTranslation(0, (int)ABRType.Standard);
			AddToEnumTranslation(1, (int)ABRType.Cisco);
			AddToEnumTranslation(2, (int)ABRType.IBM);
			// Picks the combo entry for the given enum through the translation table.
			SelectedVisibleItemsIndex = TranslateEnumValueToIndex((int)type);
		}
	}
}
