/*
 * Service contract for one SNMP table row found by table, ID column and row index, with write-only
 * name and alarm state.
 */
using BELROBEX.Common;

namespace BELROBEX.SNMPNorthbound
{
    public interface IService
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
