/*
 * Performance counter contract keyed by a database ID. It takes string value updates, adds or
 * removes itself in the SNMP agent, and saves or loads through a config database transaction,
 * reporting status in a ref MethodResult.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.SNMPNorthbound
{
    public interface IPerformanceCounter
    {
        /// <summary>
        /// Key the counter is stored under by Serialize and read back by Unserialize.
        /// </summary>
        int DatabaseId { get; set; }
        string Description { get; }

        void UpdateValue(string value);
        void InitInSnmp();
        void RemoveDataFromSnmpAgent();
        void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result);
        void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result);
        CounterData GetCounterData(FullPropertyIdentifier fullPropertyIdentifier);
    }
}
