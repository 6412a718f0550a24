/*
 * Data-contract types that carry VRRP monitoring data. VRRPMonitoringData holds a list of
 * per-interface entries. Each VRRPInterfaceMonitoringData names an element, VRF and interface by
 * Address, together with the virtual IP and group id. It also holds FullPropertyIdentifier
 * references for the VRRP state and counters. Only [DataMember] properties are serialized, under
 * the "BELROBEX" contract namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class VRRPMonitoringData : MonitoringData
    {
        public VRRPMonitoringData()
        {
            // New instances start with an empty list so entries can be added at once;
            // DataContractSerializer does not run constructors, so after deserialization the list
            // comes from the serialized data.
            Interfaces = new List<VRRPInterfaceMonitoringData>();
        }

        [DataMember]
        public List<VRRPInterfaceMonitoringData> Interfaces { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class VRRPInterfaceMonitoringData
    {
        [DataMember]
        public Address ElementAddress { get; set; }

        [DataMember]
        public Address VRFAddress { get; set; }

        [DataMember]
        public Address InterfaceAddress { get; set; }

        /// <summary>
        /// The virtual IP is kept as a plain string, not as an Address.
        /// </summary>
        [DataMember]
        public string VirtualIPAddress { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Each *Prop member names a property to read for this interface; one that was never
        /// assigned stays null.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier VrfIPProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier VrrpIPProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier StateProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier PriorityProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier BecomeMasterProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier AdvertiseRcvdProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier AdvertiseIntervalErrorsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier AuthFailuresProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier IpTtlErrorsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier PriorityZeroPktsRcvdProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier PriorityZeroPktsSentProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier AddressListErrorsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier InvalidAuthTypeProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier AuthTypeMismatchProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier PacketLengthErrorsProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier InvalidTypePktsRcvdProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier VirtualMacAddressProp { get; set; }

        /// <summary>
        /// Sets seven of the seventeen property identifiers (state, become-master, advertisements
        /// received, advertise interval errors, auth failures, auth type mismatch, virtual MAC).
        /// VrfIPProp, VrrpIPProp, PriorityProp and the other seven stay null unless they are
        /// assigned afterwards.
        /// </summary>
        public VRRPInterfaceMonitoringData(Address elementAddress, Address vrfAddress, Address interfaceAddress, string virtualIPAddress, int groupId,
            FullPropertyIdentifier propState, FullPropertyIdentifier propBecomeMaster, FullPropertyIdentifier propAdvertiseRcvd, FullPropertyIdentifier propAdvertiseIntervalErrors,
            FullPropertyIdentifier propAuthFailures, FullPropertyIdentifier propAuthTypeMismatch, FullPropertyIdentifier propVirtualMacAddress)
        {
            ElementAddress = elementAddress;
            VRFAddress = vrfAddress;
            InterfaceAddress = interfaceAddress;
            VirtualIPAddress = virtualIPAddress;
            GroupId = groupId;
            StateProp = propState;
            BecomeMasterProp = propBecomeMaster;
            AdvertiseRcvdProp = propAdvertiseRcvd;
            AdvertiseIntervalErrorsProp = propAdvertiseIntervalErrors;
            AuthFailuresProp = propAuthFailures;
            AuthTypeMismatchProp = propAuthTypeMismatch;
            VirtualMacAddressProp = propVirtualMacAddress;
        }
    }
}
