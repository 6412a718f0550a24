/*
 * Property alarm of type Mismatch, logged as "mismatch"; raising and clearing come from
 * PropertyAlarmStateBase.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class MismatchAlarmState : PropertyAlarmStateBase
    {

        public MismatchAlarmState(IPropertyEM property) : base(property)
        { }

        public override AlarmType Type { get { return AlarmType.Mismatch; } }

        public override string AlarmTypeName { get { return "mismatch"; } }
    }
}
