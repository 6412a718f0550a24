/*
 * Free text field holding range entries, whose check delegate CheckRanges adds an error when the
 * text is empty.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiRpRangeConfig : GuiBaseContent
    {
        public GuiRpRangeConfig(string entry)
        {
            SetCheckDelegate(CheckRanges);
            VisibleInfoValue = entry;
            GuiType = IPropertyImplementationGUI.EGuiType.TextBox;
        }

        public static void CheckRanges(string ranges, ref MethodResult result)
        {
            // Only the exact empty string fails; null or whitespace adds no error code, and
            // otherwise result is left untouched.
            if (ranges == string.Empty)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNoRangesEntered, new object[] { "" }));
            }
        }
    }
}
