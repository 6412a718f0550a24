/*
 * Alarm contract pairing alarm data with an SNMP row index, initialisation and removal.
 */
using BELROBEX.Alarms;

namespace BELROBEX.SNMPNorthbound
{
    public interface IAlarm
    {
        AlarmData AlarmData { get; set; }
        string RowIndex { get; set; }
        void InitInSnmp();
        void RemoveDataFromSnmpAgent();
    }
}
