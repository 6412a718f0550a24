/*
 * Contract for a receiver of alarm events: added, changed, deleted by numeric id, cleared for one
 * alarm server, then closed.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public interface ICaripImplementation
    {
        void AlarmAdded(AlarmDataWithAlarmServerId alarm);

        void AlarmChanged(AlarmDataWithAlarmServerId newAlarm);

        void AlarmDeleted(UInt64 alarmId);

        void ClearAlarms(Guid alarmServerId); 

        void Close();
    }
}
