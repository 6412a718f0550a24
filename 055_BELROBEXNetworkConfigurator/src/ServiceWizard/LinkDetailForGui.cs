/*
 * Serializable summary of one link for display: two capacity figures, reserved bandwidth, and
 * total forward and reverse bandwidth profiles, the same kinds of values LinkUsage computes.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    [DataContract]
    public class LinkDetailForGui
    {
        [DataMember]
        public long LinkCapacityL1 { get; set; }

        [DataMember]
        public long LinkCapacityL2 { get; set; }

        [DataMember]
        public long LinkReservedBandwidths { get; set; }

        [DataMember]
        public BandwidthProfile TotalForwardBandwidthProfile { get; set; }

        [DataMember]
        public BandwidthProfile TotalReverseBandwidthProfile { get; set; }
    }
}
