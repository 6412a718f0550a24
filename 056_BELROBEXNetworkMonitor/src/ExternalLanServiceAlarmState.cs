/*
 * Service alarm for the external LAN that keeps the Quality type from ServiceAlarmState. Its Minor
 * severity restates the inherited value, and its own log label replaces "service" in the raise and
 * clear log entries.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class ExternalLanServiceAlarmState : ServiceAlarmState
    {
        public ExternalLanServiceAlarmState(IMonitoredElement monitoredElement) : base(monitoredElement) { }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ExternalLanServiceAlarm; }
        }

        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Minor; }
        }

        public override string AlarmDescriptionForLogging
        {
            get { return "External LAN service"; }
        }

    }
}
