/*
 * Service alarm that carries only its own code, with severity, type and log label inherited from
 * ServiceAlarmState.
 */
namespace BELROBEX.NetworkMonitor
{
    public class VoiceServiceIpAlarm : ServiceAlarmState
    {
        public VoiceServiceIpAlarm(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.VoiceServiceIpAlarm; }
        }
    }
}
