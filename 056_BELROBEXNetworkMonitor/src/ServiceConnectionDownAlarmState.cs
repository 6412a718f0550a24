using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Indicates that one or more of the connections for a service has gone down.
    /// </summary>
    public class ServiceConnectionDownAlarmState : ConnectionAlarmState
    {
        /// <summary>
        /// Ranks major critical, above the minor critical service alarms.
        /// </summary>
        public ServiceConnectionDownAlarmState(IMonitoredElement monitoredElement)
            : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ServiceConnectionDownAlarmState; }
        }

        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Major; }
        }
    }
}
