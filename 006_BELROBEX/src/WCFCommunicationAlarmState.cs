/*
 * Keeps at most one WCF communication alarm raised on the alarm server. Raise adds a Major
 * Communication alarm for all nodes, but only while no alarm ID is held. Clear clears the held ID
 * and forgets it. Both methods lock the shared AlarmState, so calls from several threads cannot
 * raise twice.
 */
using System;
using BELROBEX.Common;
using BELROBEX.Alarms;

namespace BELROBEX
{
    public class WCFCommunicationAlarmState
    {
        private IWCFAlarmServer alarmServer;

        private AlarmState state = new AlarmState();
        public AlarmState State
        {
            get
            {
                return state;
            }
        }

        public WCFCommunicationAlarmState(IWCFAlarmServer alarmServer)
        {
            this.alarmServer = alarmServer;
        }

        public void Raise()
        {
            lock (State)
            {
                if (!state.AlarmId.HasValue)
                {
                    MethodResult methodResult;
                    ulong headAlarmId;
                    AlarmCodes alarmCode = AlarmCodes.WCFCommunication;
                    AlarmData newAlarm = new AlarmData(new AlarmCode(2, (int)alarmCode), AlarmSeverity.Major,
                        AlarmTexts.GetMessage(alarmCode), AlarmTexts.GetText(alarmCode), AlarmTexts.GetHelp(alarmCode));
                    newAlarm.AlarmType = AlarmType.Communication;
                    newAlarm.ElementAddress = AllNodesAddress.CreateAllNodesAddress();
                    // Reuses the last raised ID, or 0 if none was raised yet.
                    newAlarm.AlarmId = state.RecentAlarmId.HasValue ? state.RecentAlarmId.Value : 0;

                    if (alarmServer != null)
                    {
                        Cookie cookie = new Cookie();
                        cookie.IsTrusted = true;
                        headAlarmId = alarmServer.AddAlarm(newAlarm, cookie, out methodResult);
                        // State changes only on success; on failure AlarmId stays null, so the
                        // next Raise tries again.
                        if (methodResult.Success)
                        {
                            Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "Raised WCF communication alarm {0}", headAlarmId);
                            state.AlarmId = headAlarmId;
                            // RecentAlarmId outlives Clear, so the next Raise sends this ID again.
                            state.RecentAlarmId = headAlarmId;
                            state.Severity = AlarmSeverity.Major;
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "Raising WCF communication alarm failed, no alarm server.");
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
                    MethodResult methodResult;
                    var alarmIdList = new System.Collections.Generic.List<ulong>() { state.AlarmId.Value };
                    Cookie cookie = new Cookie();
                    cookie.IsTrusted = true;
                    // alarmServer is not null here: AlarmId only gets a value after a call through
                    // it, and only the constructor sets the field.
                    alarmServer.ClearAlarms(alarmIdList, cookie, out methodResult);
                    // Code 3 is accepted as well as success; any other failure keeps AlarmId, so
                    // the next Clear retries.
                    if (methodResult.Success || methodResult.Contains(3))
                    {
                        Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "Cleared WCF communication alarm {0}", state.AlarmId);
                        state.AlarmId = null;
                        state.Severity = AlarmSeverity.None;
                    }
                }
            }
        }
    }
}
