/*
 * Service alarm that supplies only its code and inherits Minor severity, Quality type and the
 * "service" log label.
 */
namespace BELROBEX.NetworkMonitor
{
    public class BundleStatusAlarm : ServiceAlarmState
    {
        public BundleStatusAlarm(IMonitoredElement monitoredElement) : base(monitoredElement) { }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.BundleStatusAlarm; }
        }
    }
}
