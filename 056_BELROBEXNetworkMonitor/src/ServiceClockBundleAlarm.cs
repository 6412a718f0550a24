/*
 * Declares two service alarms, one for clock bundle and one for serial service polling. They
 * differ only in code and otherwise inherit Minor severity, Quality type and the "service" log
 * label.
 */
namespace BELROBEX.NetworkMonitor
{
    public class ServiceClockBundleAlarm : ServiceAlarmState
    {
        public ServiceClockBundleAlarm(IMonitoredElement monitoredElement) : base(monitoredElement) { }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ServiceClockBundleAlarm; }
        }
    }

    public class SerialServicePollingAlarm : ServiceAlarmState
    {
        public SerialServicePollingAlarm(IMonitoredElement monitoredElement)
            : base(monitoredElement) { }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.SerialServicePollingAlarm; }
        }
    }
}
