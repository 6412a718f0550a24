/*
 * Builds alarm data for an alarm code. The numeric code is wrapped with the fixed first argument
 * 1, severity starts at Critical, and message, text and help come from AlarmTexts.
 * NodeAlarmStateBase.Raise then replaces the severity.
 */
using BELROBEX.Common;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public static class Extensions
    {
        public static AlarmData GetAlarmData(this AlarmCodes code)
        {
            var alarmCode = new AlarmCode(1, (int)code);
            var alarmSeverity = AlarmSeverity.Critical;
            var alarmMessage = AlarmTexts.GetMessage(code);
            var alarmText = AlarmTexts.GetText(code);
            var alarmHelp = AlarmTexts.GetHelp(code);
            var alarmData = new AlarmData(alarmCode, alarmSeverity, alarmMessage, alarmText, alarmHelp);
            return alarmData;
        }
    }
}
