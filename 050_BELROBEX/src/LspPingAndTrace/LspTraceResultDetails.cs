/*
 * Holds the figures of one LSP trace result, which UpdateResultDetails fills and ExportResults
 * writes out. These are the status, maximum, minimum and average RTT, the packet counts, the hop
 * count, and two parallel lists of hop node ids and RTTs. Every property is a data contract member
 * and is stored through SerializeToDatabase as an int or an int list. The constructor sets the
 * status to notStarted and creates empty hop lists, so a result that was never updated exports an
 * empty hop column.
 */
using BELROBEX.NetworkMonitor;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELREMEX = BELROBEX.ElementManager.MELREMEX;

namespace BELROBEX.LspPingAndTrace
{
    public class LspTraceResultDetails : ResultDetails
    {
        public LspTraceResultDetails()
        {
            LsppStatus = (int)MELREMEX.FsLsppStatus.Values.notStarted;
            HopNodeRtts = new List<int>();
            HopNodeIds = new List<int>();
        }
        #region Measurement properties

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppStatus { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppMaxRtt { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppMinRtt { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppAverageRtt { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppPktsTx { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppPktsRx { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppPktsUnSent { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppActualHopCount { get; set; }

        /// <summary>
        /// Index i pairs with index i of HopNodeRtts.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntListProp)]
        public List<int> HopNodeIds { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntListProp)]
        public List<int> HopNodeRtts { get; set; }

        #endregion
    }
}
