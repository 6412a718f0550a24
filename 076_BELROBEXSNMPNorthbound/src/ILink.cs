/*
 * Link contract for an SNMP table row built on link data and a network monitor. Its alarm state
 * can only be set, while Name can also be read.
 */
using BELROBEX.ElementManager;
using BELROBEX.Links;

namespace BELROBEX.SNMPNorthbound
{
    public interface ILink
    {
        string MibTableName { get; }
        string MibIdColumnName { get; }
        string RowIndex { get; set; }
        IWCFNetworkMonitor NetworkMonitor { get; set; }
        LinkData LinkData { get; }
        AlarmStateProperty.Values AlarmState { set; }
        string Name { get; set; }
        void InitInSnmp();
        void RemoveDataFromSnmpAgent();
    }
}
