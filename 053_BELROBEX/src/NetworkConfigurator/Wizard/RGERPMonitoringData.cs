/*
 * Serializable data-contract types for RGERP ring monitoring. A container holds the involved nodes
 * and the protocol data, and a node type maps a positional list of property identifiers onto named
 * fields. Nodes starts as an empty list and Protocol starts as null; RGERPMonitoringDataHandler
 * fills both in.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class RGERPMonitoringData : ServiceMonitoringData
    {
        public RGERPMonitoringData()
        {
            this.Nodes = new List<RGERPNode>();
            // Protocol stays null until it is set separately, so readers of this data must handle
            // a missing protocol.
            this.Protocol = null;
        }

        [DataMember]
        public List<RGERPNode> Nodes { get; set; }

        [DataMember]
        public RGERPProtocolData Protocol { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class RGERPProtocolData : RingProtectionProtocolData
    {
        #region Constructors

        /// <summary>
        /// Adds no fields of its own; only the base address is set.
        /// </summary>
        public RGERPProtocolData(Address address)
            : base(address)
        {
        }

        #endregion
    }

    [DataContract(Namespace = "BELROBEX")]
    public class RGERPNode : RingProtectionNode
    {
        [DataMember]
        public FullPropertyIdentifier RingID { get; set; }

        [DataMember]
        public FullPropertyIdentifier DeviceRole { get; set; }

        [DataMember]
        public FullPropertyIdentifier RingPortList1 { get; set; }

        [DataMember]
        public FullPropertyIdentifier RingPortList2 { get; set; }

        [DataMember]
        public FullPropertyIdentifier RingStatus { get; set; }

        [DataMember]
        public FullPropertyIdentifier RmMac { get; set; }
        [DataMember]

        public FullPropertyIdentifier BlockedPort { get; set; }

        [DataMember]
        public FullPropertyIdentifier RoleTransitionCount { get; set; }

        [DataMember]
        public FullPropertyIdentifier RingStateTransitionCount { get; set; }

        /// <summary>
        /// Properties are mapped by position, from index 0 for RingID up to index 8 for
        /// RingStateTransitionCount. A shorter list leaves the remaining properties null: a list of
        /// 5 fills RingID through RingStatus. A null list leaves all nine null, and entries beyond
        /// index 8 are ignored.
        /// </summary>
        public RGERPNode(Address address, List<FullPropertyIdentifier> properties)
            : base(address)
        {
            if (properties != null)
            {
                RingID = properties.Count > 0 ? properties[0] : null;
                DeviceRole = properties.Count > 1 ? properties[1] : null;
                RingPortList1 = properties.Count > 2 ? properties[2] : null;
                RingPortList2 = properties.Count > 3 ? properties[3] : null;
                RingStatus = properties.Count > 4 ? properties[4] : null;
                RmMac = properties.Count > 5 ? properties[5] : null;
                BlockedPort = properties.Count > 6 ? properties[6] : null;
                RoleTransitionCount = properties.Count > 7 ? properties[7] : null;
                RingStateTransitionCount = properties.Count > 8 ? properties[8] : null;
            }
        }
    }
}
