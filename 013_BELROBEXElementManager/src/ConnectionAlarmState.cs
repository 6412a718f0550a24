/*
 * Connection alarm for an element. Elements with a CardAddress get the card connection code and
 * Major severity; all others get the general connection code and the base severity, which is
 * Critical. Raising and clearing come from NodeAlarmStateBase.
 */
using System;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public class ConnectionAlarmState : NodeAlarmStateBase
    {
        public ConnectionAlarmState(IElement element) : base(element) { }

        public override AlarmType Type { get { return AlarmType.Connection; } }

        public override AlarmCodes Code
        {
            get { return Element.AddressType.Equals(AddressType.CardAddress) ? AlarmCodes.CardConnectionAlarm : AlarmCodes.ConnectionAlarm; }
        }

        public override string AlarmTypeName { get { return "connection"; } }

        public override AlarmSeverity Severity
        {
            get { return Element.AddressType.Equals(AddressType.CardAddress) ? AlarmSeverity.Major : base.Severity; }
        }
    }
}
