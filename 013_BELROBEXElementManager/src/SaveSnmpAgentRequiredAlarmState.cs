/*
 * Persist-configuration-required alarm, created only for nodes. It uses the same code whatever the
 * address type, and its severity is Critical from the base class.
 */
using System;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public class SaveSnmpAgentRequiredAlarmState : NodeAlarmStateBase
    {
        public SaveSnmpAgentRequiredAlarmState(INode node) : base(node) { }

        public override AlarmType Type { get { return AlarmType.PersistConfigurationRequired; } }

        public override AlarmCodes Code { get { return AlarmCodes.PersistConfigurationRequiredAlarm; } }

        public override string AlarmTypeName { get { return "persist configuration required"; } }
    }
}
