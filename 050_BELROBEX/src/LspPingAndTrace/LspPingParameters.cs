using System.Runtime.Serialization;
using BELROBEX.NetworkMonitor;
using BELROBEX.Common;

namespace BELROBEX.LspPingAndTrace
{
    /// <summary>
    /// The three addresses are data members but carry no SerializeToDatabase attribute, unlike the
    /// numeric settings.
    /// </summary>
    [DataContract]
    public class LspPingParameters : MeasurementParameters
    {
        [DataMember]
        public Address ConnectionAddress { get; set; }

        [DataMember]
        public Address SourceNode { get; set; }

        [DataMember]
        public Address DestinationNode { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int LspId { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int TunnelIdentifier { get; set; }

        /// <summary>
        /// Unlike the other settings, TunnelIndex is stored only for patches and descendants.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.PatchesAndDescendants)]
        public string TunnelIndex { get; set; }

        /// <summary>
        /// Unit codes are compared with LspPingGuiAssurance.LspPingAndTraceTimeUnit values on
        /// export, and a value of 1 tightens the send-interval minimum.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int LspPingReceiveTimeOutTimeUnit { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int LspPingSendIntervalTimeUnit { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int NumberOfEchoRequests { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int PacketSize { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int TtlValue { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int ReceiveTimeout { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int SendInterval { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.Always)]
        public int TrafficClassField { get; set; }
    }
}
