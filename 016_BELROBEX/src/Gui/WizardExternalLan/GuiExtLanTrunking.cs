/*
 * Builds a combo-box property for an external LAN's trunking mode: three translated choices are
 * listed, each is tied to an integer enum value, and the entry for the given mode is preselected.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.Gui.WizardExternalLan
{
	public class GuiExtLanTrunking : GuiBaseContent
	{
		public GuiExtLanTrunking(ExternalLan.TrunkingMode value)
		{
			GuiLabel = GuiTranslation.Translate("Trunking");
			SetGuiType(IPropertyImplementationGUI.EGuiType.ComboBox);
			VisibleInfoValues.Add(GuiTranslation.Translate("TrunkingModeAll"));
			VisibleInfoValues.Add(GuiTranslation.Translate("TrunkingModeTagged"));
			VisibleInfoValues.Add(GuiTranslation.Translate("TrunkingModeUntaggedAndPriorityTagged"));
			// Pairs the list positions 0 to 2 with the integers 1 to 3, in the order the entries
			// were added.
			AddToEnumTranslation(0, 1);
			AddToEnumTranslation(1, 2);
			AddToEnumTranslation(2, 3);
			SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int) value));
		}
	}
}
