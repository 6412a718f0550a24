/*
 * Defines service alarms: an abstract base that gives every service alarm Minor severity, Quality
 * type and the "service" log label, plus four concrete alarms that each supply only a code. A
 * subclass may override any of these defaults and keep the rest.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Only Code is left abstract, so a new service alarm needs nothing more than a constructor and
    /// a code.
    /// </summary>
    public abstract class ServiceAlarmState : NetworkMonitorAlarmStateBase
    {
        protected ServiceAlarmState(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Minor; }
        }

        public override AlarmType Type
        {
            get { return AlarmType.Quality; }
        }

        public override string AlarmDescriptionForLogging
        {
            get { return "service"; }
        }
    }

    /// <summary>
    /// The four alarms below differ only in their code. Each keeps its own AlarmState, so they can
    /// be active at the same time.
    /// </summary>
    public class ServiceAisAlarm : ServiceAlarmState
    {
        public ServiceAisAlarm(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ServiceAisAlarm; }
        }
    }

    public class ServiceRaiAlarm : ServiceAlarmState
    {
        public ServiceRaiAlarm(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ServiceRaiAlarm; }
        }
    }

    public class ServiceRbitAlarm : ServiceAlarmState
    {
        public ServiceRbitAlarm(IMonitoredElement monitoredElement) : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ServiceRbitAlarm; }
        }
    }

    public class ServiceLossOfEthernetPacketsAlarm : ServiceAlarmState
    {
        public ServiceLossOfEthernetPacketsAlarm(IMonitoredElement monitoredElement)
            : base(monitoredElement)
        {
        }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.ServiceLossOfEthernetPacketsAlarm; }
        }
    }
}
