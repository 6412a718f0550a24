/*
 * Holds one delay measurement result: the message counts in and out as integers and the delay
 * figures as strings, as copied from LmDmData by DmMeasurement.UpdateResultDetails. Every property
 * is marked for data contract serialization and for database storage with its type.
 */
using System.Runtime.Serialization;
using BELROBEX.NetworkMonitor;

namespace BELROBEX.LmDm
{
    public class DmResultDetails : ResultDetails
    {
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int DmMessagesOut { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int DmMessagesIn { get; set; }

        /// <summary>
        /// Delay values are kept as text, so ExportResults writes them to CSV without conversion.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.StringProp)]
        public string DmDelayAverage { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.StringProp)]
        public string DmDelayMinimum { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.StringProp)]
        public string DmDelayMaximum { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.StringProp)]
        public string DmFrameDelayVariationAverage { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.StringProp)]
        public string DmInterFrameDelayVariationAverage { get; set; }
    }
}
