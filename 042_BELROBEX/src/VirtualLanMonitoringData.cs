/*
 * Describes what to monitor for a virtual LAN as a data contract: a list of nodes and a list of
 * ports. Each entry is identified by its address plus the FullPropertyIdentifier of each property
 * to watch.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX
{
    [DataContractAttribute(Namespace = "BELROBEX")]
    public class VirtualLanMonitoringData : MonitoringData
    {
        /// <summary>
        /// Both lists start empty so handlers can add to them at once. DataContractSerializer does
        /// not run constructors, so a deserialized instance takes its lists from the stream
        /// instead.
        /// </summary>
        public VirtualLanMonitoringData()            
        {
            Nodes = new List<VirtualLanMonitoringNode>();
            Ports = new List<VirtualLanMonitoringPort>();
        }

        [DataMember] public List<VirtualLanMonitoringNode> Nodes { get; set; }
        [DataMember] public List<VirtualLanMonitoringPort> Ports { get; set; }
    }

    [DataContractAttribute(Namespace = "BELROBEX")]
    public class VirtualLanMonitoringNode
    {
        [DataMember] public FullPropertyIdentifier IpAddressProp { get; set; }
        [DataMember] public FullPropertyIdentifier IpRoutingProp { get; set; }
        [DataMember] public Address NodeAddress { get; set; }
        [DataMember] public FullPropertyIdentifier VlanIdProp { get; set; }

        /// <summary>
        /// No parameterless constructor is needed, as DataContractSerializer creates instances
        /// without calling one.
        /// </summary>
        public VirtualLanMonitoringNode(Address nodeAddress, FullPropertyIdentifier vlanIdProp,
            FullPropertyIdentifier ipAddressProp, FullPropertyIdentifier ipRoutingProp)
        {
            NodeAddress = nodeAddress;
            VlanIdProp = vlanIdProp;
            IpAddressProp = ipAddressProp;
            IpRoutingProp = ipRoutingProp;
        }
    }

    [DataContractAttribute(Namespace = "BELROBEX")]
    public class VirtualLanMonitoringPort
    {
        [DataMember] public FullPropertyIdentifier AcceptedFramesProp { get; set; }
        [DataMember] public Address PortAddress { get; set; }
        [DataMember] public FullPropertyIdentifier PortTypeProp { get; set; }
        [DataMember] public FullPropertyIdentifier PVidProp { get; set; }

        /// <summary>
        /// Arguments are stored as given, with no check for null.
        /// </summary>
        public VirtualLanMonitoringPort(Address portAddress, FullPropertyIdentifier portTypeProp,
            FullPropertyIdentifier acceptedFramesProp, FullPropertyIdentifier pVidProp)
        {
            PortAddress = portAddress;
            PortTypeProp = portTypeProp;
            AcceptedFramesProp = acceptedFramesProp;
            PVidProp = pVidProp;
        }
    }
}
