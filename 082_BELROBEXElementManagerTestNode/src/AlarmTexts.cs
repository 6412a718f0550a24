using BELROBEX.GuiRD;

namespace BELROBEX.ElementManager.TestNode
{
    /// <summary>
    /// The message, text and help of the test node's alarms, under the keys
    /// Alarm_999_&lt;code&gt;_msg, _txt and _hlp (999 is the test node's module id).
    /// </summary>
    public static class AlarmTexts
    {
        public static string GetMessage(AlarmCodes code)
        {
            return GuiTranslation.TranslateOrNull(string.Format("Alarm_{0}_{1}_msg", (int)ModuleId.TestNode, (int)code), ModuleType.ElementManager);
        }

        public static string GetText(AlarmCodes code)
        {
            return GuiTranslation.TranslateOrNull(string.Format("Alarm_{0}_{1}_txt", (int)ModuleId.TestNode, (int)code), ModuleType.ElementManager);
        }

        public static string GetHelp(AlarmCodes code)
        {
            return GuiTranslation.TranslateOrNull(string.Format("Alarm_{0}_{1}_hlp", (int)ModuleId.TestNode, (int)code), ModuleType.ElementManager);
        }
    }
}
