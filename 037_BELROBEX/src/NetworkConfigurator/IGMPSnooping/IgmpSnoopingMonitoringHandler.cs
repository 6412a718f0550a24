/*
 * Data contracts, all in the BELROBEX contract namespace, carry IGMP snooping monitoring state
 * through WCF serialization. IgmpSnoopingMonitoringData gathers a forward mode, one VLAN service
 * address and three lists: ports, modules and multicast forwarding entries. Each module entry
 * holds FullPropertyIdentifier references for its counters and port lists rather than the values
 * themselves, so a reader resolves them separately. None of the types compute anything; they only
 * hold and carry values.
 */
namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Common;

    [DataContract(Namespace = "BELROBEX")]
    public class IgmpSnoopingMonitoringData : MonitoringData
    {
        /// <summary>
        /// The lists start empty so code that builds the object can Add without null checks.
        /// DataContractSerializer does not run constructors when deserializing, so on the receiving
        /// side a list is null if the payload omits it.
        /// </summary>
        public IgmpSnoopingMonitoringData()
        {
            this.Ports = new List<IgmpSnoopingMonitoringDataPort>();
            this.Modules = new List<IgmpSnoopingMonitoringDataModule>();
            this.MulticastForwardEntries = new List<IgmpSnoopingMonitoringMulticastData>();
        }

        [DataMember]
        public int ForwardMode { get; set; }

        [DataMember]
        public Address VlanServiceAddress { get; set; }

        [DataMember]
        public List<IgmpSnoopingMonitoringDataPort> Ports { get; set; }

        [DataMember]
        public List<IgmpSnoopingMonitoringDataModule> Modules { get; set; }

        [DataMember]
        public List<IgmpSnoopingMonitoringMulticastData> MulticastForwardEntries { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class IgmpSnoopingMonitoringDataPort
    {
        /// <summary>
        /// There is no parameterless constructor; DataContractSerializer can still create the
        /// object because it does not call constructors.
        /// </summary>
        public IgmpSnoopingMonitoringDataPort(Address portAddress, int portHardwareNumber, bool isStaticRouterPort)
        {
            this.PortAddress = portAddress;
            this.PortHardwareNumber = portHardwareNumber;
            this.IsStaticRouterPort = isStaticRouterPort;
        }

        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public int PortHardwareNumber { get; set; }

        [DataMember]
        public bool IsStaticRouterPort { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class IgmpSnoopingMonitoringDataModule
    {
        /// <summary>
        /// All twenty identifiers after the card address share one type, so arguments are matched
        /// only by position; swapping two still compiles and silently attaches a counter to the
        /// wrong member.
        /// </summary>
        public IgmpSnoopingMonitoringDataModule(
            Address cardAddress,
            FullPropertyIdentifier rxGenQryProp,
            FullPropertyIdentifier rxGrpQryProp,
            FullPropertyIdentifier rxGrpSrcQryProp,
            FullPropertyIdentifier rxAsmRepsProp,
            FullPropertyIdentifier rxSsmRepProp,
            FullPropertyIdentifier rxSsmAllowMsgsProp,
            FullPropertyIdentifier rxSsmBlockMsgsProp,
            FullPropertyIdentifier rxAsmLeavesProp,
            FullPropertyIdentifier txGenQryProp,
            FullPropertyIdentifier txGrpQryProp,
            FullPropertyIdentifier txGrpSrcQryProp,
            FullPropertyIdentifier txAsmRepProp,
            FullPropertyIdentifier txSsmRepsProp,
            FullPropertyIdentifier txAsmLeavesProp,
            FullPropertyIdentifier unsuccessJoinsProp,
            FullPropertyIdentifier activeJoinsProp,
            FullPropertyIdentifier activeGroupsProp,
            FullPropertyIdentifier droppedPkgsProp,
            FullPropertyIdentifier routerPortListProp,
            FullPropertyIdentifier blockedPortListProp)
        {
            this.CardAddress = cardAddress;
            this.RxGenQryProp = rxGenQryProp;
            this.RxGrpQryProp = rxGrpQryProp;
            this.RxGrpSrcQryProp = rxGrpSrcQryProp;
            this.RxAsmRepsProp = rxAsmRepsProp;
            this.RxSsmRepProp = rxSsmRepProp;
            this.RxSsmAllowMsgsProp = rxSsmAllowMsgsProp;
            this.RxSsmBlockMsgsProp = rxSsmBlockMsgsProp;
            this.RxAsmLeavesProp = rxAsmLeavesProp;
            this.TxGenQryProp = txGenQryProp;
            this.TxGrpQryProp = txGrpQryProp;
            this.TxGrpSrcQryProp = txGrpSrcQryProp;
            this.TxAsmRepProp = txAsmRepProp;
            this.TxSsmRepsProp = txSsmRepsProp;
            this.TxAsmLeavesProp = txAsmLeavesProp;
            this.UnsuccessJoinsProp = unsuccessJoinsProp;
            this.ActiveJoinsProp = activeJoinsProp;
            this.ActiveGroupsProp = activeGroupsProp;
            this.DroppedPkgsProp = droppedPkgsProp;
            this.RouterPortListProp = routerPortListProp;
            this.BlockedPortListProp = blockedPortListProp;
        }

        [DataMember]
        public Address CardAddress { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxGenQryProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxGrpQryProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxGrpSrcQryProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxAsmRepsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxSsmRepProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxSsmAllowMsgsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxSsmBlockMsgsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxAsmLeavesProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxGenQryProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxGrpQryProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxGrpSrcQryProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxAsmRepProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxSsmRepsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxAsmLeavesProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier UnsuccessJoinsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier ActiveJoinsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier ActiveGroupsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier DroppedPkgsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RouterPortListProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier BlockedPortListProp { get; set; }
    }

    /// <summary>
    /// One multicast forwarding entry: a port address, a VLAN id, and the source and group
    /// addresses kept as text.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class IgmpSnoopingMonitoringMulticastData
    {
        /// <summary>
        /// SourceAddress and GroupAddress are both strings, so a caller that swaps them gets no
        /// compile error.
        /// </summary>
        public IgmpSnoopingMonitoringMulticastData(
            Address portAddress,
            int vlanId,
            string sourceAddress,
            string groupAddress)
        {
            PortAddress = portAddress;
            VlanId = vlanId;
            SourceAddress = sourceAddress;
            GroupAddress = groupAddress;
        }

        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public int VlanId { get; set; }

        [DataMember]
        public string SourceAddress { get; set; }

        [DataMember]
        public string GroupAddress { get; set; }
    }
}
