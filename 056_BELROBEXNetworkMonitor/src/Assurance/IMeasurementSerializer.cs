/*
 * Contract for writing a measurement to storage within a transaction and rebuilding it from a
 * stored Belrobex_Measurement record, with each outcome reported through a ref MethodResult.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkMonitor.Assurance
{
    public interface IMeasurementSerializer
    {
        /// <summary>
        /// The returned long matches the type of IMeasurement.DatabaseId.
        /// </summary>
        long Serialize(IMeasurement measurement, int transactionId, ref MethodResult result);
        void Unserialize(IMeasurement measurement, int transactionId, ref MethodResult result);
        void Deserialize(INetworkMonitor networkMonitor, IMeasurement measurement,
                         Belrobex_Measurement dbMeasurement, ref MethodResult result);
        void SerializePersistentProperties(IMeasurement measurement, ref MethodResult result);
    }
}
