/*
 * Holds one service-wizard connection as a serializable record: its address, edge and switch
 * nodes, links, ports, LSPs, topology and protection settings. Instances are filled through the
 * properties or copied from another instance, and GetConnNodes derives the combined node list on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    /// <summary>
    /// KnownType lets the data contract serializer accept a RingConnectionInfo wherever a
    /// ConnectionInfo is declared.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(RingConnectionInfo))]
    public class ConnectionInfo
    {
        private List<Address> connNodes;

        public ConnectionInfo()
        {
        }

        /// <summary>
        /// Every property is copied, and each list becomes a new list holding the same elements; a
        /// null list in info makes ToList throw. The cached node list is not copied, so the copy
        /// builds its own.
        /// </summary>
        public ConnectionInfo(ConnectionInfo info)
        {
            ConnAddress = info.ConnAddress;
            ConnEdgeNodes = info.ConnEdgeNodes.ToList();
            ConnSwitchNodes = info.ConnSwitchNodes.ToList();
            ConnLinks = info.ConnLinks.ToList();
            ConnPorts = info.ConnPorts.ToList();
            LSPs = info.LSPs.ToList();
            TopologyType = info.TopologyType;
            WtrTime = info.WtrTime;
            IsAutoCreated = info.IsAutoCreated;
            UseHQos = info.UseHQos;
            HQosApplicationPriority = info.HQosApplicationPriority;
        }

        [SerializeInDataTable]
        [SerializeAsPrimaryKeyInDataTable]
        [DataMember]
        public Address ConnAddress { get; set; }

        public List<Address> GetConnNodes()
        {
            // Built once and then cached: Union drops addresses found in both lists, and later
            // changes to ConnEdgeNodes or ConnSwitchNodes do not reach the cached list.
            return connNodes ?? (connNodes = ConnEdgeNodes.Union(ConnSwitchNodes).ToList());
        }

        [SerializeInDataTable]
        [DataMember]
        public List<Address> ConnEdgeNodes { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<Address> ConnSwitchNodes { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<LinkAddress> ConnLinks { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<Address> ConnPorts { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<LSPInfo> LSPs { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public NCDefinitions.TopologyTypes TopologyType { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int WtrTime { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public bool IsAutoCreated { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public bool UseHQos { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int HQosApplicationPriority { get; set; }

    }
}
