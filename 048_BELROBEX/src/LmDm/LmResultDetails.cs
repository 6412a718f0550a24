/*
 * Holds the LM counters read from the source node: messages sent and received, and the minimum,
 * maximum and average near-end and far-end loss. Each counter is marked for data-contract and
 * database serialization. LmMeasurement fills these values after each successful result read and
 * writes them out in its CSV export.
 */
#region Usings

using System.Runtime.Serialization;

using BELROBEX.NetworkMonitor;

#endregion

namespace BELROBEX.LmDm
{
    public class LmResultDetails : ResultDetails
    {
        [DataMember, SerializeToDatabase]
        public int LmMessagesOut { get; set; }
        [DataMember, SerializeToDatabase]
        public int LmMessagesIn { get; set; }
        [DataMember, SerializeToDatabase]
        public int LmNearEndLossAverage { get; set; }
        [DataMember, SerializeToDatabase]
        public int LmNearEndLossMinimum { get; set; }
        [DataMember, SerializeToDatabase]
        public int LmNearEndLossMaximum { get; set; }
        [DataMember, SerializeToDatabase]
        public int LmFarEndLossAverage { get; set; }
        [DataMember, SerializeToDatabase]
        public int LmFarEndLossMinimum { get; set; }
        [DataMember, SerializeToDatabase]
        public int LmFarEndLossMaximum { get; set; }

        public LmResultDetails()
        {
            
        }

        
    }
}
