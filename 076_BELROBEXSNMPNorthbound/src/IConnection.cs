/*
 * Connection contract for one SNMP table row, found by table, ID column and row index. Name and
 * alarm state can only be set.
 */
using BELROBEX.Common;

namespace BELROBEX.SNMPNorthbound
{
    public interface IConnection
    {
        string MibTableName { get; }
        string MibIdColumnName { get; }
        string RowIndex { get; set; }
        string Name { set; }
        Address Address { get; set; }
        AlarmSeverity AlarmState { set; }
        void InitInSnmp();
        void RemoveDataFromSnmpAgent();
    }
}
