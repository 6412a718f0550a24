/*
 * Looks up translated alarm texts by building keys from the alarm code's integer value, with
 * suffix _msg, _txt or _hlp. For example, a code with value 5 gives Alarm_22_5_msg.
 * LicenseAlarmState uses all three keys in CreateAlarmData.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.LicenseManager
{
    public static class AlarmTexts
    {
        public static string GetMessage(AlarmCodes code)
        {
            return GuiTranslation.Translate($"Alarm_{22}_{(int)code}_msg", ModuleType.LicenseManager);
        }

        public static string GetText(AlarmCodes code)
        {
            return GuiTranslation.Translate($"Alarm_{22}_{(int)code}_txt", ModuleType.LicenseManager);
        }

        public static string GetHelp(AlarmCodes code)
        {
            return GuiTranslation.Translate($"Alarm_{22}_{(int)code}_hlp", ModuleType.LicenseManager);
        }
    }
}
