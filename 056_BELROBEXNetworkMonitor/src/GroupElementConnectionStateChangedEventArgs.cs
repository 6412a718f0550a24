/*
 * Carries the old and new connection state of a group element. Group raises it only when the value
 * differs, and its own handler ignores both values and recalculates from all members.
 */
using System;
using BELROBEX.ElementManager;

namespace BELROBEX.NetworkMonitor
{
    public class GroupElementConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionState.Values PreviousConnectionState { get; private set; }
        public ConnectionState.Values CurrentConnectionState { get; private set; }

        public GroupElementConnectionStateChangedEventArgs(ConnectionState.Values previousConnectionState, ConnectionState.Values currentConnectionState)
        {
            PreviousConnectionState = previousConnectionState;
            CurrentConnectionState = currentConnectionState;
        }
    }
}
