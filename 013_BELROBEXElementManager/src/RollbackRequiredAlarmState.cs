/*
 * Rollback-required alarm for an element. Elements with a CardAddress use the card variant of the
 * code, and other elements use the general one. Severity is Critical from the base class.
 */
using System;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public class RollbackRequiredAlarmState : NodeAlarmStateBase
    {
        public RollbackRequiredAlarmState(IElement element) : base(element) { }

        public override AlarmType Type { get { return AlarmType.RollbackRequired; } }

        public override AlarmCodes Code
        {
            get { return Element.AddressType.Equals(AddressType.CardAddress) ? AlarmCodes.CardRollbackRequiredAlarm : AlarmCodes.RollbackRequiredAlarm; }
        }

        public override string AlarmTypeName { get { return "rollback required"; } }
    }
}
