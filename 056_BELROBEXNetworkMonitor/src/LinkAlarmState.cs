/*
 * Equipment alarm for a link, built directly on NetworkMonitorAlarmStateBase. It differs from
 * ExternalLinkAlarmState only in its code, its severity (Major rather than Minor) and its "link"
 * log label.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class LinkAlarmState : NetworkMonitorAlarmStateBase
    {
        public LinkAlarmState(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Major; }
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.LinkAlarm; }
        }

        public override AlarmType Type
        {
            get { return AlarmType.Equipment; }
        }

        public override string AlarmDescriptionForLogging
        {
            get { return "link"; }
        }
    }
}
