/*
 * Builds the labelled numeric text box for the VRF default IP TTL. It shows the given value with
 * the translated "Sec" unit label and sets the allowed range to 1 through 255.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Xml.Serialization;

namespace BELROBEX.Gui.WizardVRF
{
    public class GuiIPDefaultTTL : GuiBaseContent
    {
        #region Constructor

        public GuiIPDefaultTTL(int defaultTTL)
        {
            GuiLabel = GuiTranslation.Translate("VRFIPDefaultTTL");
            VisibleInfoValue = defaultTTL.ToString();
            SetMinValue(1);
            SetMaxValue(255);
            GuiUnitLabel = GuiTranslation.Translate("Sec");
            SetGuiType(IPropertyImplementationGUI.EGuiType.NumericTextbox);
        }

        #endregion
    }
}
