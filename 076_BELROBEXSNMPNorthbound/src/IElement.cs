/*
 * Network element that is also an SNMP table row with an element manager. Its alarm state can only
 * be pushed in and cannot be read back.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;

namespace BELROBEX.SNMPNorthbound
{
    public interface IElement : INetworkElement
    {
        string MibTableName { get; }
        string MibIdColumnName { get; }
        string RowIndex { get; set; }
        IWCFElementManager ElementManager { get; set; }
        AlarmStateProperty.Values AlarmState { set; }
        void InitInSnmp();
        void RemoveDataFromSnmpAgent();
    }
}
