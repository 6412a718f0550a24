using BELROBEX.Common;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.WizardIgmp
{
    public class GuiIgmpVersion : GuiBaseContent
    {
        public GuiIgmpVersion(int version)
        {
            this.GuiLabel = GuiTranslation.Translate("IgmpVersion");
            this.VisibleInfoValue = version.ToString();
            this.GuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
            this.VisibleInfoValues.Add(GuiTranslation.Translate("V1"));
            this.VisibleInfoValues.Add(GuiTranslation.Translate("V2"));

            // Translation between GUI values and real values
            // first index 0 --> enum value for IGMP Version 1
            // second index 1 --> enum value for IGMP Version 2
            AddToEnumTranslation(0, 1);
            AddToEnumTranslation(1, 2);

            // The GUI index is one below the stored version. For example, version 2 maps to index
            // 1 and selects "V2".
            this.SelectedVisibleItemsIndex = TranslateEnumValueToIndex(version);
        }
    }
}
