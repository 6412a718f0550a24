using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiOspfAuthenticationType : GuiBaseContent {
		public GuiOspfAuthenticationType(int type) {
			this.GuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
			// The order of these entries must match the translation below, mapping the combo
			// indices 0, 1 and 2 to the enum values.
			this.VisibleInfoValues.Add(GuiTranslation.Translate("None"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("Auth Text"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("Message Digest"));
			AddToEnumTranslation(0, (int)AuthField.None);
			AddToEnumTranslation(1, (int)AuthField.AuthText);
			AddToEnumTranslation(2, (int)AuthField.MessageDigest);
			// The raw int is mapped to a combo index through the translation table.
			SelectedVisibleItemsIndex = TranslateEnumValueToIndex(type);
		}
	}
}
