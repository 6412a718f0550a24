/*
 * Three read-only label entries for the VRF properties view, each showing a translated caption
 * next to a boolean setting rendered as text.
 */
using BELROBEX.Common;
using static BELROBEX.Common.IPropertyImplementationGUI;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardVRF
{
    public class GuiIPRedirects : GuiBaseContent
    {
        public GuiIPRedirects(bool ipRedirect)
        {
            GuiLabel = GuiTranslation.Translate("VRFIPRedirects");
            // bool.ToString gives "True" or "False", shown untranslated.
            VisibleInfoValue = ipRedirect.ToString();

            SetGuiType(EGuiType.Label);
        }
    }

    public class GuiIPUnreachables : GuiBaseContent
    {
        public GuiIPUnreachables(bool unreachable)
        {
            GuiLabel = GuiTranslation.Translate("VRFIPUnreachables");
            VisibleInfoValue = unreachable.ToString();

            SetGuiType(EGuiType.Label);
        }
    }

    public class GuiIPMaskReply : GuiBaseContent
    {
        public GuiIPMaskReply(bool maskreply)
        {
            GuiLabel = GuiTranslation.Translate("VRFIPMaskReply");
            VisibleInfoValue = maskreply.ToString();

            SetGuiType(EGuiType.Label);
        }
    }
}
