/*
 * Holds the settings of an LSP ping measurement as a data contract; the three addresses are data
 * members only, while every other property is also stored to the database as an int, or as a
 * string for TunnelIndex.
 */
using System.Runtime.Serialization;
using BELROBEX.NetworkMonitor;
using BELROBEX.Common;

namespace BELROBEX.LspPingAndTrace
{
    [DataContract]
    public class LspPingParameters : MeasurementParameters
    {
        /// <summary>
        /// The connection and node addresses are resolved by InitMonitoredElements, and
        /// AddAddressesToParameters fills any left null.
        /// </summary>
        [DataMember]
        public Address ConnectionAddress { get; set; }

        [DataMember]
        public Address SourceNode { get; set; }

        [DataMember]
        public Address DestinationNode { get; set; }

        /// <summary>
        /// Matched against each LSP's LspId to pick the WAN ports and to detect another ping
        /// already running on the same LSP.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LspId { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int TunnelIdentifier { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.StringProp)]
        public string TunnelIndex { get; set; }

        /// <summary>
        /// The unit codes appear in exports as the matching LspPingAndTraceTimeUnit key; a
        /// send-interval unit of 1 raises the minimum send interval to 10.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LspPingReceiveTimeOutTimeUnit { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LspPingSendIntervalTimeUnit { get; set; }

        /// <summary>
        /// CheckCreationParameters bounds these inclusively: echo requests 1 to 500, packet size
        /// 100 to 1450, TTL 1 to 255, receive timeout and send interval up to 1000, traffic class 0
        /// to 5.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int NumberOfEchoRequests { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int PacketSize { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int TtlValue { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int ReceiveTimeout { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int SendInterval { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int TrafficClassField { get; set; }
    }
}
