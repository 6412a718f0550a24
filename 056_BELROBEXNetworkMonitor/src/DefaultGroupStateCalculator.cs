/*
 * Derives one group-wide connection state and one alarm state from the group's members by taking
 * the most severe member value. Each method ranks the possible values by their position in a local
 * list. It keeps the highest-ranked value seen, starting from the first list entry.
 */
using System.Collections.Generic;
using BELROBEX.ElementManager;
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    //IGroupStateCalculator
    internal class DefaultGroupStateCalculator : IGroupStateCalculator
    {
        public ConnectionState.Values CalculateConnectionState(IGroup group)
        {
            var elements = group.GetElements();
            // An empty group counts as unreachable rather than defaulting to the lowest-ranked
            // Reachable.
            if (elements.Count == 0)
            {
                return ConnectionState.Values.Unreachable;
            }
            // List position is severity: Measuring outranks Unreachable and Error is worst, so
            // members Reachable, Warning and Error give Error.
            List<ConnectionState.Values> connectionStates = new List<ConnectionState.Values>
            {
                ConnectionState.Values.Reachable,
                ConnectionState.Values.Warning,
                ConnectionState.Values.Unreachable,
                ConnectionState.Values.Measuring,
                ConnectionState.Values.Error
            };
            ConnectionState.Values resultingState = connectionStates[0];
            int resultingStateIndex = 0;
            foreach (IGroupElement element in elements)
            {
                ConnectionState.Values currentState = element.GetConnectionState();

                // A state missing from the list gives -1, which never beats the running index, so
                // such members are ignored; if every member is Reachable the result stays
                // Reachable.
                int currentStateIndex = connectionStates.IndexOf(currentState);

                if (currentStateIndex > resultingStateIndex)
                {
                    resultingState = currentState;
                    resultingStateIndex = currentStateIndex;
                }
            }

            return resultingState;
        }

        public AlarmStateProperty.Values CalculateAlarmState(IGroup group)
        {
            var elements = group.GetElements();
            // An empty group reports Alarms, the highest rank, instead of InService.
            if (elements.Count == 0)
            {
                return AlarmStateProperty.Values.Alarms;
            }
            // Ranking is by list position, so Alarms ranks highest and AcknowledgedWarnings just
            // above Ok; e.g. members Alarms and Warnings give Alarms.
            List<AlarmStateProperty.Values> alarmStates = new List<AlarmStateProperty.Values>
            {
                AlarmStateProperty.Values.InService,
                AlarmStateProperty.Values.AcknowledgedWarnings,
                AlarmStateProperty.Values.Warnings,
                AlarmStateProperty.Values.AcknowledgedAlarms,
                AlarmStateProperty.Values.Alarms
            };
            AlarmStateProperty.Values resultingAlarmState = alarmStates[0];
            int resultingAlarmStateIndex = 0;
            foreach (IMonitoredElement element in elements)
            {
                AlarmStateProperty.Values currentAlarmState = element.GetAlarmState();

                // As above, values not in the list give -1 and never change the result; the strict
                // comparison keeps the first element that reaches a given rank.
                int currentAlarmStateIndex = alarmStates.IndexOf(currentAlarmState);

                if (currentAlarmStateIndex > resultingAlarmStateIndex)
                {
                    resultingAlarmState = currentAlarmState;
                    resultingAlarmStateIndex = currentAlarmStateIndex;
                }
            }

            return resultingAlarmState;
        }
    }
}
