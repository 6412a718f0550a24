/*
 * Connection alarm for the external LAN with Minor severity. It keeps the Communication type from
 * ConnectionAlarmState but replaces the "connection" log label with "External LAN Connection",
 * which then appears in the raise and clear log lines.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class ExternalLanConnectionAlarmState : ConnectionAlarmState
    {
        public ExternalLanConnectionAlarmState(IMonitoredElement monitoredElement) : base(monitoredElement) { }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ExternalLanConnectionAlarm; }
        }

        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Minor; }
        }

        public override string AlarmDescriptionForLogging
        {
            get { return "External LAN Connection"; }
        }

    }
}
