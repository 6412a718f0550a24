/*
 * Property alarm of type Invalid, logged as "invalid"; raising and clearing come from
 * PropertyAlarmStateBase.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class InvalidAlarmState : PropertyAlarmStateBase
    {

        public InvalidAlarmState(IPropertyEM property) : base(property)
        { }

        public override AlarmType Type { get { return AlarmType.Invalid; } }

        public override string AlarmTypeName { get { return "invalid"; } }
    }
}
