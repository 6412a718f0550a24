using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiOspfAuthenticationType : GuiBaseContent {
		public GuiOspfAuthenticationType(int type) {
			this.GuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
			// The order of these entries must match the translation below, mapping enum values to
			// keys 0, 1 and 2.
			this.VisibleInfoValues.Add(GuiTranslation.Translate("None"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("Auth Text"));
			this.VisibleInfoValues.Add(GuiTranslation.Translate("Message Digest"));
			AddToEnumTranslation((int)AuthField.None, 0);
			AddToEnumTranslation((int)AuthField.AuthText, 1);
			AddToEnumTranslation((int)AuthField.MessageDigest, 2);
			// The raw int is mapped to a combo index through the translation table.
			SelectedVisibleItemsIndex = TranslateEnumValueToIndex(type);
		}
	}
}
