/*
 * Builds the labelled check box for the VRF echo reply setting. The boolean reaches the box as its
 * string form, "True" or "False", through bool.ToString.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Xml.Serialization;

namespace BELROBEX.Gui.WizardVRF
{
    public class GuiIPEchoReply : GuiBaseContent
    {
        #region Constructor

        public GuiIPEchoReply(Boolean echoreply)
        {
            GuiLabel = GuiTranslation.Translate("VRFEchoReply");
            VisibleInfoValue = echoreply.ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.CheckBox);
        }

        #endregion
    }
}
