/*
 * Serializable enum naming the three ways an alarm can change: it is added, deleted or changed.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.Alarms
{
    [DataContract]
    public enum AlarmChangeType
    {
        [EnumMember]
        AlarmAdded,
        [EnumMember]
        AlarmDeleted,
        [EnumMember]
        AlarmChanged
    }
}
