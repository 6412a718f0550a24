/*
 * Label field that shows the translated "ErrorOnPage" text for any error string other than the
 * empty string, including null, and stays blank for an empty one. Its check delegate is
 * CheckErrors from PIMDataHandler.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using static BELROBEX.NetworkConfigurator.Wizard.PIMDataHandler;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiErrorField : GuiBaseContent
    {
        public const string Label = "";

        public GuiErrorField(string error)
        {
            SetCheckDelegate(CheckErrors);
            if (error == string.Empty)
            {
                VisibleInfoValue = string.Empty;
            }
            else
            {
                VisibleInfoValue = GuiTranslation.Translate("ErrorOnPage");
            }
            GuiType = IPropertyImplementationGUI.EGuiType.Label;
        }
    }
}
