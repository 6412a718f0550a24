/*
 * Builds the labelled numeric text box for the VRF ARP timeout. It shows the given value with a
 * translated seconds unit label and sets the allowed range to 30 through 86400.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Xml.Serialization;

namespace BELROBEX.Gui.WizardVRF
{
    public class GuiARPTimeout : GuiBaseContent
    {
        #region Constructor

        public GuiARPTimeout(int arpTimeout)
        {
            GuiLabel = GuiTranslation.Translate("VRFARPTimeout");
            VisibleInfoValue = arpTimeout.ToString();
            SetMinValue(30);
            SetMaxValue(86400);
            GuiUnitLabel = GuiTranslation.Translate("Sec");
            SetGuiType(IPropertyImplementationGUI.EGuiType.NumericTextbox);
        }

        #endregion
    }
}
