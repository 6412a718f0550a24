using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Connection.Xtran;


namespace BELROBEX.NetworkConfigurator.NetworkProtection.Erp
{
    /// Holds qos exetention method for ring
    public static class QosExtensionMethods
    {
        /// <summary>
        /// Check if a list of qos access port data hold the same policing paramters 
        /// as other qos access port data (based on comparison with first on in list)
        /// </summary>
        /// <param name="list">List of qos access port data</param>
        /// <param name="dataToCompare">Qos access port data to compare with the list</param>
        /// <returns>Comparison result</returns>
        public static bool IsEqualQosAccessPortData(this List<QosAccessPortData> list, QosAccessPortData dataToCompare)
        {
            // An empty list counts as equal to any data, so the first entry added to an empty list
            // always passes; only the first element is compared, so the list is assumed to already
            // agree within itself.
            return list.Count == 0 || list[0].HasEqualQosData(dataToCompare);
        }

        /// <summary>
        /// Get the qos access port data that has the lowest port number in the list
        /// </summary>
        /// <param name="list">List of qos access port data</param>
        public static QosAccessPortData LowestPortQosAccessData(this List<QosAccessPortData> list)
        {
            // Stays null only when the list is empty, so callers must handle a null result.
            QosAccessPortData dataFromLowestPort = null;
            foreach (var data in list)
            {
                // Strict greater-than keeps the earliest entry when port numbers tie; an empty
                // list returns null.
                if (dataFromLowestPort == null || dataFromLowestPort.Port.HardwarePortNumber > data.Port.HardwarePortNumber)
                {
                    dataFromLowestPort = data;
                }
            }
            return dataFromLowestPort;
        }
    }
}
