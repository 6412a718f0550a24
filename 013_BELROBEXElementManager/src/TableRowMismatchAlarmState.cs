/*
 * Raises and clears one alarm for a single property table row, following the same pattern as the
 * alarm-state base classes without deriving from them. Raise starts from the row's AlarmData and
 * sets type Invalid, the address of the table's parent element, the table name as the only
 * parameter and the most recent alarm id. It then adds the alarm on the server, and Clear removes
 * it. Both lock on the AlarmState, act only when the alarm is in the opposite state, and call
 * UpdateAlarmState on the table's parent element after success.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public class TableRowMismatchAlarmState
    {
        public AlarmState State { get { return state; } }

        private readonly AlarmState state = new AlarmState();

        private readonly PropertyTableRow tableRow;

        public TableRowMismatchAlarmState(PropertyTableRow tableRow)
        {
            this.tableRow = tableRow;
        }

        public void Raise()
        {
            lock (State)
            {
                if (!state.AlarmId.HasValue)
                {
                    // The table name is the only alarm parameter.
                    var parameterValues = new List<string>() 
                        { 
                            tableRow.ParentTable.Name
                        };
                    var alarmData = tableRow.AlarmData;

                    // The type is always Invalid; the severity stays whatever the row's alarm data
                    // holds.
                    alarmData.AlarmType = AlarmType.Invalid;
                    alarmData.ElementAddress = ((IAddressedElement)tableRow.ParentTable.ParentElement).GetElementAddress();
                    alarmData.ParameterValues = parameterValues;
                    // Sends the id of the last alarm raised for this row, or 0 if there was none.
                    alarmData.AlarmId = state.RecentAlarmId.HasValue ? (ulong)state.RecentAlarmId : 0;

                    MethodResult result;
                    var alarmId = tableRow.ParentTable.ParentElement.EM.AlarmServer.AddAlarm(alarmData, tableRow.ParentTable.ParentElement.EM.TrustedCookie, out result);

                    // On failure the state stays unchanged, so a later Raise tries again.
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.ElementManager, TracingLevel.Information,
                            "Raised table row mismatch alarm {0} on {1}, property table {2}", alarmId, 
                            ((IAddressedElement)tableRow.ParentTable.ParentElement).GetElementAddress(), 
                            tableRow.ParentTable.Name);
                        state.AlarmId = alarmId;
                        state.RecentAlarmId = alarmId;
                        state.Severity = alarmData.Severity;
                        state.Type = alarmData.AlarmType;
                        tableRow.ParentTable.ParentElement.UpdateAlarmState();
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
                    tableRow.ParentTable.ParentElement.EM.AlarmServer.ClearAlarms(alarmIds, tableRow.ParentTable.ParentElement.EM.TrustedCookie, out result);

                    // alarmNotFound counts as cleared, so the local state still resets when the
                    // server no longer holds the alarm.
                    if (result.Success || result.Contains(ErrorCode.ErrorDomain.AlarmServer, (int)AlarmErrorCode.alarmNotFound))
                    {
                        Logging.Write(KnownTracer.ElementManager, TracingLevel.Information,
                            "Cleared table row mismatch alarm {0} on {1}, property table {2}", state.AlarmId,
                            ((IAddressedElement)tableRow.ParentTable.ParentElement).GetElementAddress(), tableRow.ParentTable.Name);
                        state.AlarmId = null;
                        state.Severity = AlarmSeverity.None;
                        state.Type = AlarmType.None;
                        tableRow.ParentTable.ParentElement.UpdateAlarmState();
                    }
                }
            }
        }
    }
}
