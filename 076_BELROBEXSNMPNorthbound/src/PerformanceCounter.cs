/*
 * Publishes one performance counter as a row of the SNMP performance table and stores its
 * definition in the configuration database. DatabaseId is set by Serialize from the inserted
 * record, or through its public setter. InitInSnmp, UpdateValue and RemoveDataFromSnmpAgent all
 * use it as the row index, so it has to be set before them.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.SNMPNorthbound
{
    public class PerformanceCounter : IPerformanceCounter
    {
        private static string xtranPerformanceTable = "xtranPerformanceTable";
        private static string currentValueKey = "xtranPerformanceCurrentValue";
        private static string timestampKey = "xtranPerformanceCurrentTimestamp";
        private static string previousValueKey = "xtranPerformancePreviousValue";

        public PerformanceCounter(
            IElement owner,
            PropertyIdentifier property,
            string description)
        {
            Owner = owner;
            Property = property;
            Description = description;
        }

        private IElement Owner { get; set; }

        private PropertyIdentifier Property { get; set; }

        public int DatabaseId { get; set; }

        public string Description { get; private set; }

        private string previousValue;

        /// <summary>
        /// Resolved from the container on every access rather than held.
        /// </summary>
        public ISNMPNorthbound SNMPNorthbound => IoContainer.Container.GetInstanceOf<ISNMPNorthbound>();

        /// <summary>
        /// Writes the new value, the value from the previous call and the counter timestamp, then
        /// remembers the new value. Example: calls with "10" then "12" first write current 10 with
        /// no previous value, then current 12 with previous 10.
        /// </summary>
        public void UpdateValue(string value)
        {
            SNMPNorthbound.ChangeValueInSNMPTable(currentValueKey, DatabaseId.ToString(), value);
            SNMPNorthbound.ChangeValueInSNMPTable(previousValueKey, DatabaseId.ToString(), previousValue);
            SNMPNorthbound.ChangeValueInSNMPTable(timestampKey, DatabaseId.ToString(), SNMPNorthbound.CounterTimeStamp.ToString());
            previousValue = value;
        }

        public void InitInSnmp()
        {
            // The last three cells start empty; UpdateValue later writes the current value,
            // previous value and timestamp cells by key.
            var row = new[]
                      {
                          DatabaseId.ToString(),
                          Owner.GetElementAddress().ToString(),
                          Property.PropertyName,
                          Description,
                          "",
                          "",
                          ""
                      };
            SNMPNorthbound.AddRowToSNMPTable(xtranPerformanceTable, DatabaseId.ToString(), row);
        }

        public void RemoveDataFromSnmpAgent()
        {
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranPerformanceTable, DatabaseId.ToString());
        }

        public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // Keeps the property's name, table and row so it can be found again, and links the
            // counter to its owner's database id.
            var performanceCounter = new Belrobex_Northbound_Counter
                                     {
                                         Northbound_Counter_Descr = Description,
                                         Northbound_Counter_Prop_Name = Property.PropertyName,
                                         Northbound_Counter_Table_Name = Property.TableName,
                                         Northbound_Counter_Row_Id = Property.RowIndex,
                                         Lnk_Belrobex_NetworkElements = Owner.DatabaseId
                                     };
            // The id returned by the insert becomes the SNMP row index; errors come back through
            // result.
            DatabaseId = database.InsertNorthboundCounter(transactionId, performanceCounter, ref result);
        }

        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // Deletes only the database record; the SNMP row is removed separately by
            // RemoveDataFromSnmpAgent.
            database.DeleteNorthBoundCounter(transactionId, DatabaseId, ref result);
        }

        public CounterData GetCounterData(FullPropertyIdentifier fullPropertyIdentifier)
        {
            return new CounterData(
                DatabaseId,
                fullPropertyIdentifier,
                Description);
        }
    }
}
