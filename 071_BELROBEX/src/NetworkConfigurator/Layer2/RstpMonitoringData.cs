using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    /// <summary>
    /// This class contains the RSTP 802.1D data that a RSTP monitoring device should provide.
    /// RSTP 802.1D only specifies this for the main ports.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class RstpMonitoringData : MonitoringData
    {
        #region Constructors

        /// <summary>
        /// The constructor of this class creates all nodes, ports and known VLANs lists.
        /// </summary>
        public RstpMonitoringData()
        {
            // Every list is created here, so a newly constructed instance never has a null
            // collection, and the handler's Add methods can append without a check. If a
            // DataContractSerializer creates the object, this constructor does not run, and the
            // lists come only from the serialized members.
            Nodes       = new List<RstpMonitoringDataNode>();
            Ports       = new List<RstpMonitoringDataPort>();
            VirtualLans = new List<RstpMonitoringDataVirtualLan>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the RSTP/STP Bridge member nodes data.
        /// </summary>
        [DataMember]
        public List<RstpMonitoringDataNode> Nodes { get; set; }

        /// <summary>
        /// Gets or sets the RSTP/STP Bridge member ports data.
        /// </summary>
        [DataMember]
        public List<RstpMonitoringDataPort> Ports { get; set; }

        /// <summary>
        /// Gets or sets the RSTP/STP Bridge managed VLANs.
        /// </summary>
        [DataMember]
        public List<RstpMonitoringDataVirtualLan> VirtualLans { get; set; }

        #endregion
    }

    /// <summary>
    /// This class contains the monitoring data for an RSTP Virtual LAN.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class RstpMonitoringDataVirtualLan
    {
        #region Constructors

        /// <summary>
        /// The constructor of this class sets the address of the virtual lan.
        /// </summary>
        /// <param name="virtualLanAddress">Given address of the virtual lan.</param>
        public RstpMonitoringDataVirtualLan(Address virtualLanAddress)
        {
            // The address is stored as given, without a null check.
            VirtualLanAddress = virtualLanAddress;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets virtual lan address.
        /// </summary>
        [DataMember]
        public Address VirtualLanAddress { get; set; }

        #endregion
    }

    /// <summary>
    /// This class contains the monitoring data for an RSTP node.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class RstpMonitoringDataNode
    {
        #region Constructors

        /// <summary>
        /// The constructor of this class sets the node address and all required properties.
        /// </summary>
        /// <param name="nodeAddress">Given node address.</param>
        /// <param name="forwardTimeProp">Given full property identifier of the ForwardTime property.</param>
        /// <param name="maxAgingProp">Given full property identifier of the MaxAge property.</param>
        /// <param name="regionProp">Given full property identifier of the Region property.</param>
        /// <param name="revisionProp">Given full property identifier of the Revision property.</param>
        /// <param name="bridgeprioProp">Given full property identifier of the BridgePriority property.</param>
        /// <param name="macAddressProp">Given full property identifier of the MacAddress property.</param>
        /// <param name="bridgeRoleProp">Given full property identifier of the BridgeRole property.</param>
        public RstpMonitoringDataNode(Address nodeAddress, FullPropertyIdentifier forwardTimeProp,
                                      FullPropertyIdentifier maxAgingProp, FullPropertyIdentifier regionProp,
                                      FullPropertyIdentifier revisionProp, FullPropertyIdentifier bridgeprioProp,
                                      FullPropertyIdentifier macAddressProp, FullPropertyIdentifier bridgeRoleProp)
        {
            // All seven identifiers have the same type, so the compiler cannot catch two arguments
            // given in the wrong order. Callers must follow the parameter order exactly. Nothing
            // here checks for null.
            NodeAddress      = nodeAddress;
            ForwardTimeProp  = forwardTimeProp;
            MaxAgingProp     = maxAgingProp;
            RegionProp       = regionProp;
            RevisionProp     = revisionProp;
            BridgePrioProp   = bridgeprioProp;
            MacAddressProp   = macAddressProp;
            BridgeRoleProp   = bridgeRoleProp;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the address of the node.
        /// </summary>
        [DataMember]
        public Address NodeAddress { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the ForwardTime property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier ForwardTimeProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the MaxAge property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier MaxAgingProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the Region property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier RegionProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the Revision property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier RevisionProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the BridgePriority property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier BridgePrioProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the MacAddress property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier MacAddressProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the BridgeRole property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier BridgeRoleProp { get; set; }

        #endregion
    }

    /// <summary>
    /// This class contains the monitoring data for an RSTP port.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class RstpMonitoringDataPort
    {
        #region Constructors

        /// <summary>
        /// The constructor of this class sets the port address and all required properties.
        /// </summary>
        /// <param name="portAddress">Given port address.</param>
        /// <param name="portStateProp">Given full property identifier of the StateProperty property.</param>
        /// <param name="portRoleProp">Given full property identifier of the PortRole property.</param>
        /// <param name="portPathCostProp">Given full property identifier of the PathCost property.</param>
        /// <param name="portPriorityProp">Given full property identifier of the Priority property.</param>
        /// <param name="portLinkTypeProp">Given full property identifier of the LinkType property.</param>
        public RstpMonitoringDataPort(Address portAddress, FullPropertyIdentifier portStateProp,
                                      FullPropertyIdentifier portRoleProp, FullPropertyIdentifier portPathCostProp,
                                      FullPropertyIdentifier portPriorityProp, FullPropertyIdentifier portLinkTypeProp)
        {
            // As with the node data, the five identifiers share one type, so swapped arguments
            // still compile. The order is state, role, path cost, priority, then link type. Values
            // are stored without any check.
            PortAddress      = portAddress;
            PortStateProp    = portStateProp;
            PortRoleProp     = portRoleProp;
            PortPathCostProp = portPathCostProp;
            PortPriorityProp = portPriorityProp;
            PortLinkTypeProp = portLinkTypeProp;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the address of the port.
        /// </summary>
        [DataMember]
        public Address PortAddress { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the ForwardingState property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier PortStateProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the PortRole property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier PortRoleProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the Pathcost property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier PortPathCostProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the Priority property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier PortPriorityProp { get; set; }

        /// <summary>
        /// Gets or sets the full property identifier of the LinkType property.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier PortLinkTypeProp { get; set; }

        #endregion
    }
}
