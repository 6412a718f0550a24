/*
 * Service alarm for clocking that adds only its code to the Minor, Quality and "service" defaults
 * of ServiceAlarmState.
 */
namespace BELROBEX.NetworkMonitor
{
    public class ServiceClockingAlarm : ServiceAlarmState
    {
        public ServiceClockingAlarm(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ServiceClockingAlarm; }
        }
    }
}
