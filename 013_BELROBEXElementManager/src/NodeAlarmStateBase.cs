/*
 * Base for alarms that apply to a whole element. Subclasses supply the type, code and log name,
 * and may override the severity. This class raises and clears one such alarm on the element
 * manager's alarm server. The AlarmState holds the live alarm id, the most recent id, the severity
 * and the type. Raise and Clear both lock on it and do nothing when the alarm is already in the
 * requested state. After each successful change, the element's UpdateAlarmState is called. Trigger
 * maps a boolean onto Raise or Clear.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public abstract class NodeAlarmStateBase
    {
        public readonly IElement Element;

        public abstract AlarmType Type { get; }

        public abstract AlarmCodes Code { get; }

        public abstract string AlarmTypeName { get; }

        public AlarmState State { get { return state; } }

        private readonly AlarmState state = new AlarmState();

        protected NodeAlarmStateBase(IElement node)
        {
            Element = node;
        }

        public virtual AlarmSeverity Severity
        {
            get { return AlarmSeverity.Critical; }
        }

        public void Raise()
        {
            lock (State)
            {
                // An alarm that is already live is never added a second time.
                if (!state.AlarmId.HasValue)
                {
                    MethodResult result;

                    var alarmData = Code.GetAlarmData();
                    alarmData.Severity = Severity;
                    alarmData.AlarmType = Type;
                    alarmData.ElementAddress = Element.GetElementAddress();
                    // Sends the id of the last alarm raised here, or 0 if there was none.
                    alarmData.AlarmId = state.RecentAlarmId.HasValue ? (ulong)state.RecentAlarmId : 0;

                    var alarmId = Element.EM.AlarmServer.AddAlarm(alarmData, Element.EM.TrustedCookie, out result);

                    // On failure the state stays unchanged, so a later Raise tries again.
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.ElementManager, TracingLevel.Information,
                            "Raised {0} alarm {1} on {2}", AlarmTypeName, alarmId, Element.GetElementAddress());
                        state.AlarmId = alarmId;
                        // RecentAlarmId is kept after Clear, so a re-raise can pass it back to the
                        // server.
                        state.RecentAlarmId = alarmId;
                        state.Severity = alarmData.Severity;
                        state.Type = alarmData.AlarmType;
                        Element.UpdateAlarmState();
                    }
                }
            }
        }

        public void Clear()
        {
            lock (State)
            {
                if (state.AlarmId.HasValue)
                {
                    MethodResult result;

                    var alarmIds = new List<ulong>() { (ulong)state.AlarmId };
                    Element.EM.AlarmServer.ClearAlarms(alarmIds, Element.EM.TrustedCookie, out result);

                    // alarmNotFound counts as cleared, so the local state still resets when the
                    // server no longer holds the alarm.
                    if (result.Success || result.Contains(ErrorCode.ErrorDomain.AlarmServer, (int)AlarmErrorCode.alarmNotFound))
                    {
                        Logging.Write(KnownTracer.ElementManager, TracingLevel.Information,
                            "Cleared {0} alarm {1} on {2}", AlarmTypeName, State.AlarmId, Element.GetElementAddress());
                        state.AlarmId = null;
                        state.Severity = AlarmSeverity.None;
                        state.Type = AlarmType.None;
                        Element.UpdateAlarmState();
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
    }
}
