/*
 * Carries one alarm change as a serializable pair of change type and alarm ID; the constructor
 * sets both once and read-only properties expose them.
 */
using System;
using System.Runtime.Serialization;

namespace BELROBEX.Alarms
{
    [DataContract]
    public class AlarmCallback
    {
        [DataMember]
        private AlarmChangeType changeType;

        [DataMember]
        private UInt64 alarmId;

        public AlarmCallback(AlarmChangeType changeType, UInt64 alarmId)
        {
            this.alarmId = alarmId;
            this.changeType = changeType;
        }

        public AlarmChangeType ChangeType
        {
            get { return changeType; }
        }

        public UInt64 AlarmID
        {
            get { return alarmId; }
        }
    }
}
