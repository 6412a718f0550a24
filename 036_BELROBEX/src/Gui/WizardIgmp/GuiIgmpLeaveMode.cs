using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    public class GuiIgmpLeaveMode : GuiBaseContent
    {
        public GuiIgmpLeaveMode(bool value)
        {
            // The flag maps to a stored value: true is 1 (Fast) and false is 0 (Normal), as in the
            // translation pairs below.
            int enumValue = (value) ? 1 : 0;

            this.GuiLabel = GuiTranslation.Translate("IGMPLeaveMode");
            this.GuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
            this.VisibleInfoValues.Add(GuiTranslation.Translate("Normal"));
            this.VisibleInfoValues.Add(GuiTranslation.Translate("Fast"));

            // Translation between GUI values and real values
            // first index 0 --> enum value for LeaveMode Normal
            // second index 1 --> enum value for LeaveMode Fast
            AddToEnumTranslation(0, 0);
            AddToEnumTranslation(1, 1);
            // The translation pairs must be registered before this lookup.
            this.SelectedVisibleItemsIndex = TranslateEnumValueToIndex(enumValue);
        }
    }
}
