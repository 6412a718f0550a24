using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    /// <summary>
    /// This class acts as the MonitoringDataHandler for the RSTP master node.
    /// </summary>
    public class RstpMonitoringDataHandler : MonitoringDataHandler<RstpMonitoringData>
    {
        #region Constructors

        /// <summary>
        /// The constructor of this class initializes all required variables.
        /// </summary>
        /// <param name="data">Monitoring data</param>
        public RstpMonitoringDataHandler(RstpMonitoringData data) : base(data)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of monitoring data nodes.
        /// </summary>
        public List<RstpMonitoringDataNode> Nodes
        {
            // This returns the live list held by Data, not a copy. Anything added through it
            // becomes part of the monitoring data that gets serialized.
            get { return Data.Nodes; }
        }

        /// <summary>
        /// This method adds a monitoring data node containing the given address and properties to the monitoring data nodes.
        /// The data are stored in the RstpMonitoringData structure and will be serialized by MonitoringDataReader/Writer to/from DD.
        /// </summary>
        /// <param name="nodeAddress">Given node address.</param>
        /// <param name="forwardTimeProp">Given full property identifier of the ForwardTime property.</param>
        /// <param name="maxAgingProp">Given full property identifier of the MaxAge property.</param>
        /// <param name="regionProp">Given full property identifier of the Region property.</param>
        /// <param name="revisionProp">Given full property identifier of the Revision property.</param>
        /// <param name="bridgeprioProp">Given full property identifier of the BridgePriority property.</param>
        /// <param name="macAddressProp">Given full property identifier of the MacAddress property.</param>
        /// <param name="bridgeRoleProp">Given full property identifier of the BridgeRole property.</param>
        public void AddNode(Address nodeAddress, FullPropertyIdentifier forwardTimeProp,
                            FullPropertyIdentifier maxAgingProp, FullPropertyIdentifier regionProp,
                            FullPropertyIdentifier revisionProp, FullPropertyIdentifier bridgeprioProp,
                            FullPropertyIdentifier macAddressProp, FullPropertyIdentifier bridgeRoleProp)
        {
            // Arguments are forwarded in the node constructor's exact order. There is no duplicate
            // check, so adding the same address twice gives two entries.
            Nodes.Add(new RstpMonitoringDataNode(nodeAddress, forwardTimeProp, maxAgingProp, regionProp, revisionProp,
                                               bridgeprioProp, macAddressProp, bridgeRoleProp));

        }

        /// <summary>
        /// Gets the list of monitoring data vlans.
        /// </summary>
        public List<RstpMonitoringDataVirtualLan> VirtualLans
        {
            // This is the live list, not a copy. Changes made through it are written with the
            // monitoring data.
            get { return Data.VirtualLans; }
        }

        /// <summary>
        /// This method adds a monitoring data vlan containing the given address.
        /// The data are stored in the RstpMonitoringData structure and will be serialized by MonitoringDataReader/Writer to/from DD.
        /// </summary>
        /// <param name="virtualLanAddress">Virtual lan address.</param>
        public void AddVlan(Address virtualLanAddress)
        {
            // Duplicates are not filtered, so each call adds one entry even for an address that is
            // already listed.
            VirtualLans.Add(new RstpMonitoringDataVirtualLan(virtualLanAddress));
        }

        /// <summary>
        /// Gets the monitoring data ports.
        /// </summary>
        public List<RstpMonitoringDataPort> Ports
        {
            // This is the live list, not a copy, like Nodes and VirtualLans.
            get { return Data.Ports; }
        }

        /// <summary>
        /// This method adds a monitoring data port containing the given address and properties to the monitoring data ports.
        /// The data are stored in the RstpMonitoringData structure and will be serialized by MonitoringDataReader/Writer to/from DD.
        /// </summary>
        /// <param name="portAddress">Given port address.</param>
        /// <param name="portStateProp">Given full property identifier of the PortState property.</param>
        /// <param name="portRoleProp">Given full property identifier of the PortRole property.</param>
        /// <param name="portPathCostProp">Given full property identifier of the PortPathCost property.</param>
        /// <param name="portPriorityProp">Given full property identifier of the PortPriority property.</param>
        /// <param name="portLinkypeProp">Given full property identifier of the PortLinktype property.</param>
        public void AddPort(Address portAddress, FullPropertyIdentifier portStateProp, FullPropertyIdentifier portRoleProp,
                            FullPropertyIdentifier portPathCostProp, FullPropertyIdentifier portPriorityProp,
                            FullPropertyIdentifier portLinkypeProp)
        {
            // The order must match the RstpMonitoringDataPort constructor. Swapping any two
            // identifiers compiles but stores them under the wrong properties. Each call appends,
            // even for an address that is already listed.
            Ports.Add(new RstpMonitoringDataPort(portAddress, portStateProp, portRoleProp, portPathCostProp, portPriorityProp,
                                               portLinkypeProp));
        }
        #endregion
    }
}
