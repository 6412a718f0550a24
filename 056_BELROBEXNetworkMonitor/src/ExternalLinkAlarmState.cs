/*
 * Equipment alarm for an external link. It derives directly from NetworkMonitorAlarmStateBase
 * rather than from the service or connection bases, so it sets all four properties itself: Minor
 * severity, its code, Equipment type and the "externallink" log label.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class ExternalLinkAlarmState : NetworkMonitorAlarmStateBase
    {
        public ExternalLinkAlarmState(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Minor; }
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ExternalLinkAlarm; }
        }

        public override AlarmType Type
        {
            get { return AlarmType.Equipment; }
        }

        public override string AlarmDescriptionForLogging
        {
            get { return "externallink"; }
        }
    }
}
