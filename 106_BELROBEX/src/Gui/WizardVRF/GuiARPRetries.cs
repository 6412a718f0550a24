/*
 * Builds the labelled numeric text box for the VRF ARP retry count. It shows the given value and
 * sets the allowed range to 2 through 10.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Xml.Serialization;

namespace BELROBEX.Gui.WizardVRF
{
    public class GuiARPRetries : GuiBaseContent
    {
        #region Constructor

        public GuiARPRetries(int retries)
        {
            GuiLabel = GuiTranslation.Translate("VRFARPRetries");
            VisibleInfoValue = retries.ToString();
            SetMinValue(2);
            SetMaxValue(10);
            SetGuiType(IPropertyImplementationGUI.EGuiType.NumericTextbox);
        }

        #endregion
    }
}
