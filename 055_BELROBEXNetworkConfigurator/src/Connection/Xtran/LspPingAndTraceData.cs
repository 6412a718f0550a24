/*
 * Holds settings and result values for an LSP ping or trace run and for a loss and delay
 * measurement, with no logic apart from the three read-only properties of LmDmData. Those
 * properties pick one of two stored values depending on MepId1IsSource. Callers therefore store
 * both MEP IDs and both pseudowire IDs, and they set one flag rather than swapping fields.
 */
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class LspPingAndTraceData
    {
        public int LspId { get; set; }
        public string TunnelIndex { get; set; }
        public int TunnelIdentifier { get; set; }
        public bool DestinationNodeIsLSR { get; set; }
        public int NumberOfEchoRequests { get; set; }
        public int PacketSize { get; set; }
        public int TtlValue { get; set; }
        public int ReceiveTimeout { get; set; }
        public int ReceiveTimeoutTimeUnit { get; set; }
        public int SendIntervalTimeUnit { get; set; }
        public int SendInterval { get; set; }
        public int MaintenanceDomainIdOffset { get; set; }
        public int L2CpRowId { get; set; }
        public int TrafficClassField { get; set; }
        public bool MeasurementInProgress { get; set; }
        public int LsppStatus { get; set; }
        public int LsppMaxRtt { get; set; }
        public int LsppMinRtt { get; set; }
        public int LsppAverageRtt { get; set; }
        public int LsppPktsTx { get; set; }
        public int LsppPktsRx { get; set; }
        public int LsppPktsUnSent { get; set; }
        public int LsppActualHopCount { get; set; }
        /// <summary>
        /// This starts as null because no initializer creates the dictionary.
        /// </summary>
        public Dictionary<int, int> TraceHopNodeDict { get; set; }
    }

    public class LmDmData
    {
        public bool ErpsPresent { get; set; }

        public bool MepId1IsSource { get; set; }
        public uint MepId1 { get; set; }
        public uint MepId2 { get; set; }
        /// <summary>
        /// Example: MepId1 = 10, MepId2 = 20 and MepId1IsSource = false give SourceMepId 20 and
        /// DestinationMepId 10. Setting the flag to true swaps them.
        /// </summary>
        public uint SourceMepId { get { return MepId1IsSource ? MepId1 : MepId2; } }
        public uint DestinationMepId { get { return MepId1IsSource ? MepId2 : MepId1; } }

        public int SourceNodePseudowireId { get; set; }
        public int DestinationNodePseudowireId { get; set; }
        /// <summary>
        /// The same flag decides here: true selects SourceNodePseudowireId and false selects
        /// DestinationNodePseudowireId.
        /// </summary>
        public int PseudowireId { get { return MepId1IsSource ? SourceNodePseudowireId : DestinationNodePseudowireId; } }

        public int Priority { get; set; }
        public int Interval { get; set; }
        public uint MaximumTime { get; set; }
        public int NumberOfMessages { get; set; }

        public int MaintenanceDomainIdOffset { get; set; }
        public int L2CpRowId { get; set; }
        public bool MeasurementInProgress { get; set; }
        public int LmMessagesOut { get; set; }
        public int LmMessagesIn { get; set; }
        public int LmNearEndLossAverage { get; set; }
        public int LmNearEndLossMinimum { get; set; }
        public int LmNearEndLossMaximum { get; set; }
        public int LmFarEndLossAverage { get; set; }
        public int LmFarEndLossMinimum { get; set; }
        public int LmFarEndLossMaximum { get; set; }

        public int DmMessagesOut { get; set; }
        public int DmMessagesIn { get; set; }
        /// <summary>
        /// The delay results are strings, while the loss results above are ints.
        /// </summary>
        public string DmDelayAverage { get; set; }
        public string DmDelayMinimum { get; set; }
        public string DmDelayMaximum { get; set; }
        public string DmFrameDelayVariationAverage { get; set; }
        public string DmInterFrameDelayVariationAverage { get; set; }
    }
}
