/*
 * Service alarm that adds only its code; its severity, type and log label come from the defaults
 * in ServiceAlarmState.
 */
namespace BELROBEX.NetworkMonitor
{
    public class VoiceProtocolAppRegistrationAlarm : ServiceAlarmState
    {
        public VoiceProtocolAppRegistrationAlarm(IMonitoredElement monitoredElement) : base(monitoredElement) { }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.VoiceProtocolAppRegistrationAlarm; }
        }
    }
}
