/*
 * Adds monitoring entries to a VirtualLanMonitoringData. Nodes and Ports hand back the wrapped
 * object's own lists, so AddNode and AddPort write straight into the data passed to the
 * constructor, and whoever holds that data sees the entries with no copy step.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    public class VirtualLanMonitoringDataHandler : MonitoringDataHandler<VirtualLanMonitoringData>
    {
        public VirtualLanMonitoringDataHandler(VirtualLanMonitoringData data) : base(data)
        {
        }

        public List<VirtualLanMonitoringNode> Nodes
        {
            get { return Data.Nodes; }
        }


        /// <summary>
        /// Appends without checking for an existing entry with the same address, so calling it
        /// twice with one address gives two nodes.
        /// </summary>
        public void AddNode(Address nodeAddress, FullPropertyIdentifier vlanIdProp, FullPropertyIdentifier ipAddressProp,
            FullPropertyIdentifier ipRoutingProp)
        {
            var node = new VirtualLanMonitoringNode(nodeAddress, vlanIdProp, ipAddressProp, ipRoutingProp);
            Nodes.Add(node);
        }


        public List<VirtualLanMonitoringPort> Ports
        {
            get { return Data.Ports; }
        }

        public void AddPort(Address portAddress, FullPropertyIdentifier portTypeProp,
            FullPropertyIdentifier acceptedFramesProp, FullPropertyIdentifier pVidProp)
        {
            Ports.Add(new VirtualLanMonitoringPort(portAddress, portTypeProp, acceptedFramesProp, pVidProp));
        }
    }
}
