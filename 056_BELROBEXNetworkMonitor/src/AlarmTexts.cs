/*
 * Builds translation keys of the form Alarm_{namespace}_{number}_{suffix} and translates them for
 * the network monitor module, giving the message, text and help strings attached to an alarm.
 */
namespace BELROBEX.NetworkMonitor
{
    public static class AlarmTexts
    {
        public static string GetMessage(AlarmCodes code)
        {
            // The enum is cast to int, so the key holds the code's number rather than its name;
            // the suffixes msg, txt and hlp select the three strings.
            return GuiRD.GuiTranslation.Translate(string.Format(@"Alarm_{0}_{1}_msg", Alarms.AlarmCodeNamespaces.NetworkMonitorNameSpace, (int)code),
                                                  GuiRD.ModuleType.NetworkMonitor);
        }


        public static string GetText(AlarmCodes code)
        {
            return GuiRD.GuiTranslation.Translate(string.Format(@"Alarm_{0}_{1}_txt", Alarms.AlarmCodeNamespaces.NetworkMonitorNameSpace, (int)code),
                                                  GuiRD.ModuleType.NetworkMonitor);
        }


        public static string GetHelp(AlarmCodes code)
        {
            return GuiRD.GuiTranslation.Translate(string.Format(@"Alarm_{0}_{1}_hlp", Alarms.AlarmCodeNamespaces.NetworkMonitorNameSpace, (int)code),
                                                  GuiRD.ModuleType.NetworkMonitor);
        }
    }
}
