/*
 * Base for every network monitor alarm. Each instance tracks one alarm on one monitored element
 * and raises or clears it on the alarm server resolved from the IoC container. Subclasses supply
 * the severity, code, type and log label, which Raise turns into alarm data with translated texts.
 * After each successful raise or clear, the element is asked to update its alarm state.
 */
using System.Linq;

using BELROBEX.Common;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkMonitor
{
    public abstract class NetworkMonitorAlarmStateBase
    {
        private readonly IMonitoredElement monitoredElement;
        /// <summary>
        /// Holds the active and most recent alarm ids, severity and type, and also serves as the
        /// lock object for Raise and Clear.
        /// </summary>
        private readonly AlarmState state = new AlarmState();

        protected NetworkMonitorAlarmStateBase(IMonitoredElement monitoredElement)
        {
            this.monitoredElement = monitoredElement;
        }

        public AlarmState State
        {
            get { return state; }
        }

        private IWCFAlarmServer AlarmServer
        {
            // Resolved from the container on each access rather than cached.
            get { return IoContainer.Container.GetInstanceOf<IWCFAlarmServer>(); }
        }

        public abstract AlarmSeverity Severity { get; }
        public abstract AlarmCodes Code { get; }
        public abstract AlarmType Type { get; }
        public abstract string AlarmDescriptionForLogging { get; }

        public virtual void Raise()
        {
            lock (State)
            {
                // An alarm that is already active is not raised again, so repeated calls while the
                // condition holds do not add duplicates.
                if (!state.AlarmId.HasValue)
                {
                    MethodResult result;

                    var alarmData = new Alarms.AlarmData(new Alarms.AlarmCode(Alarms.AlarmCodeNamespaces.NetworkMonitorNameSpace, (int)Code),
                                                         Severity,
                                                         AlarmTexts.GetMessage(Code),
                                                         AlarmTexts.GetText(Code),
                                                         AlarmTexts.GetHelp(Code))
                                         {
                                             AlarmType       = Type,
                                             ElementAddress  = monitoredElement.ElementAddress,
                                             AlarmId         = state.RecentAlarmId.HasValue ? state.RecentAlarmId.Value : 0
                                         };

                    var alarmId = AlarmServer.AddAlarm(alarmData, new Cookie { IsAdmin = true, IsTrusted = true }, out result);

                    // On failure nothing is stored, so AlarmId stays empty and the next Raise
                    // tries again.
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "Raised {0} alarm {1} on {2}", AlarmDescriptionForLogging, alarmId, monitoredElement.ElementAddress);

                        state.AlarmId = alarmId;
                        state.RecentAlarmId = alarmId;
                        state.Severity = alarmData.Severity;
                        state.Type = alarmData.AlarmType;

                        monitoredElement.UpdateAlarmState();
                    }
                }
            }
        }


        public virtual void Clear()
        {
            lock (State)
            {
                if (state.AlarmId != null)
                {
                    MethodResult result;

                    AlarmServer.ClearAlarms(new[] { state.AlarmId.Value }, new Cookie { IsAdmin = true, IsTrusted = true }, out result);

                    // An alarmNotFound error is treated as cleared, so the local state is reset
                    // even when the server no longer has the alarm.
                    if (result.Success ||
                        result.Contains(ErrorCode.ErrorDomain.AlarmServer, (int)AlarmErrorCode.alarmNotFound))
                    {
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "Cleared {0} alarm {1} on {2}", AlarmDescriptionForLogging, state.AlarmId, monitoredElement.ElementAddress);

                        state.AlarmId = null;
                        // Severity and type fall back to their defaults. The default severity is
                        // also the starting value in FindHighestSeverity, so a cleared alarm never
                        // raises that result.
                        state.Severity = default(AlarmSeverity);
                        state.Type = default(AlarmType);
                        monitoredElement.UpdateAlarmState();
                    }
                }
            }
        }


        public void Trigger(bool raise)
        {
            if (raise)
            {
                Raise();
            }
            else
            {
                Clear();
            }
        }


        public static AlarmSeverity FindHighestSeverity(params NetworkMonitorAlarmStateBase[] states)
        {
            // Reads each state's stored severity, not the Severity property, so only raised alarms
            // contribute.
            return FindHighestSeverity(states.Select(s => s.State.Severity).ToArray());
        }

        public static AlarmSeverity FindHighestSeverity(params AlarmSeverity[] severities)
        {
            // An empty array returns default(AlarmSeverity); otherwise the largest value in enum
            // order wins.
            var highestSeverity = default(AlarmSeverity);

            foreach (var severity in severities)
            {
                if (severity > highestSeverity)
                {
                    highestSeverity = severity;
                }
            }

            return highestSeverity;
        }
    }
}
