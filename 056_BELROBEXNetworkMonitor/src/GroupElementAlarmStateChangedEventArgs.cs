/*
 * Carries the old and new alarm state of a group element. Group raises it only on an actual
 * change, and its own handler ignores the payload and recomputes the state.
 */
using System;
using BELROBEX.ElementManager;

namespace BELROBEX.NetworkMonitor
{
    public class GroupElementAlarmStateChangedEventArgs : EventArgs
    {
        public AlarmStateProperty.Values PreviousAlarmState { get; private set; }
        public AlarmStateProperty.Values CurrentAlarmState { get; private set; }

        public GroupElementAlarmStateChangedEventArgs(AlarmStateProperty.Values previousAlarmState, AlarmStateProperty.Values currentAlarmState)
        {
            PreviousAlarmState = previousAlarmState;
            CurrentAlarmState = currentAlarmState;
        }
    }
}
