/*
 * Holds the settings of an LSP trace measurement: the same connection, node, LSP, tunnel and probe
 * fields as LspPingParameters, plus Interval, with trace-specific names for the two time-unit
 * codes. The addresses are data members only; every other property is also stored to the database
 * as an int, or as a string for TunnelIndex.
 */
using BELROBEX.NetworkMonitor;
using BELROBEX.Common;
using System.Runtime.Serialization;

namespace BELROBEX.LspPingAndTrace
{
    [DataContract]
    public class LspTraceParameters : MeasurementParameters
    {
        [DataMember]
        public Address ConnectionAddress { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int Interval { get; set; }

        [DataMember]
        public Address SourceNode { get; set; }

        [DataMember]
        public Address DestinationNode { get; set; }

        /// <summary>
        /// CheckPreconditions in LspPingMeasurement compares LspId only for measurements with
        /// LspPingParameters, so this LspId never makes a ping refuse to start.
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

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int NumberOfEchoRequests { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int PacketSize { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int ReceiveTimeout { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int SendInterval { get; set; }

        /// <summary>
        /// Named differently from the ping's LspPingReceiveTimeOutTimeUnit and
        /// LspPingSendIntervalTimeUnit, so code reading the ping's unit properties does not apply
        /// here.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LspTraceReceiveTimeOutTimeUnit { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LspTraceSendIntervalTimeUnit { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int TrafficClassField { get; set; }
    }
}
