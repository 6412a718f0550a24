/*
 * Wizard label that reports page errors, with its check delegated to OSPFDataHandler.CheckErrors.
 */
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    public class GuiErrorField : GuiBaseContent
    {
        public const string Label = "";

        public GuiErrorField(string error)
        {
            SetCheckDelegate(OSPFDataHandler.CheckErrors);
            // The error text itself is never shown: an empty value leaves the label blank, and any
            // other value shows the translated "ErrorOnPage" message.
            if (error == string.Empty)
                VisibleInfoValue = string.Empty;
            else
                VisibleInfoValue = GuiTranslation.Translate("ErrorOnPage");
            GuiType = Common.IPropertyImplementationGUI.EGuiType.Label;
        }
    }
}
