/*
 * Flat serializable record of one link's use by one tunnel and service: link capacities at two
 * layers, reserved bandwidth, the tunnel and service addresses, and forward and reverse bandwidth
 * profiles. LinkUsage both reads and produces these records.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    public class LinkUsageDAO
    {
        [DataMember]
        public LinkAddress LinkAddress { get; set; }

        [DataMember]
        public long LinkCapacityL1 { get; set; }

        [DataMember]
        public long LinkCapacityL2 { get; set; }

        [DataMember]
        public long LinkReservedBandwidth { get; set; }

        /// <summary>
        /// When null, LinkUsage.AddLinkUsage takes only the link-level capacity figures from the
        /// record and stores nothing per tunnel.
        /// </summary>
        [DataMember]
        public Address TunnelAddress { get; set; }

        [DataMember]
        public Address ServiceAddress { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public BandwidthProfile ForwardBandwidthProfile { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public BandwidthProfile ReverseBandwidthProfile { get; set; }
    }
}
