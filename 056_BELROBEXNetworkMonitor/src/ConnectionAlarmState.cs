/*
 * Defines connection alarms: an abstract base that fixes the alarm type to Communication and the
 * log label to "connection", plus three concrete alarms that each add only a code and a severity.
 * Raising and clearing come from NetworkMonitorAlarmStateBase, which reads these overrides to
 * build and log the alarm.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Subclasses must still supply Code and Severity. Type and AlarmDescriptionForLogging may be
    /// overridden again, as ExternalLanConnectionAlarmState does for its log label.
    /// </summary>
    public abstract class ConnectionAlarmState : NetworkMonitorAlarmStateBase
    {
        protected ConnectionAlarmState(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmType Type
        {
            get { return AlarmType.Communication; }
        }
        public override string AlarmDescriptionForLogging
        {
            get { return "connection"; }
        }
    }

    /// <summary>
    /// Minor counterpart of LSPMajorOperStateAlarmState. The two carry different codes, and each
    /// instance keeps its own AlarmState, so they are raised and cleared independently.
    /// </summary>
    public class LSPMinorOperStateAlarmState : ConnectionAlarmState
    {
        public LSPMinorOperStateAlarmState(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.LSPMinorOperStateAlarm; }
        }
        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Minor; }
        }
    }

    public class LSPMajorOperStateAlarmState : ConnectionAlarmState
    {
        public LSPMajorOperStateAlarmState(IMonitoredElement monitoredElement)
            : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.LSPMajorOperStateAlarm; }
        }
        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Major; }
        }
    }

    public class PseudowireOperStateAlarmState : ConnectionAlarmState
    {
        public PseudowireOperStateAlarmState(IMonitoredElement monitoredElement)
            : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.PseudowireOperStateAlarm; }
        }
        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Major; }
        }
    }
}
