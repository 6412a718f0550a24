using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAreaVRFABRType : GuiBaseContent {
		public GuiAreaVRFABRType(ABRType type) {
			this.GuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
			// The order of these entries must match the enum translation below, which maps enum
			// values to stored keys 1, 2 and 3.
			this.VisibleInfoValues.Add(GuiTranslation.Translate("OspfStandard"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("OspfCISCO"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("OspfIBM"));
			AddToEnumTranslation((int)ABRType.Standard, 1);
			AddToEnumTranslation((int)ABRType.Cisco, 2);
			AddToEnumTranslation((int)ABRType.IBM, 3);
			// Picks the combo entry for the given enum through the translation table.
			SelectedVisibleItemsIndex = TranslateEnumValueToIndex((int)type);
		}
	}
}
