/*
 * Holds the serializable state of the MSTP wizard: candidate services with their elements, VLAN
 * services, regions, instance ids, per-address port properties and bridge priorities, and the
 * addresses picked from them. The default constructor and ClearAllData give MstpWizardData fresh
 * empty collections, while the copy constructor takes over the source's collection references.
 * Most of the smaller classes act as value records, whose Equals compares their settings and whose
 * GetHashCode is taken from ToString so that equal objects hash alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Data Classes MSTP Wizard Data

    /// <summary>
    /// The contract namespace becomes part of the serialized names, so both ends of the exchange
    /// must use the same value; the other classes here use the default namespace.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class MstpWizardData : WCFWizardData
    {
        public MstpWizardData() : base(typeof(MstpWizard).Name)
        {
            this.InitLists();
        }
        /// <summary>
        /// The copy shares the source's lists and dictionaries rather than duplicating them, so
        /// adding to Services or PortProperties on one instance shows up on the other until either
        /// replaces its collections.
        /// </summary>
        public MstpWizardData(MstpWizardData sourceData) : base(sourceData)
        {
            this.InitLists(sourceData);
        }

        /// <summary>
        /// With no argument every collection is a new empty one; with a source each property
        /// receives the source's reference. AffectedProtocols and MaxAvailableInstanceIds are not
        /// set here.
        /// </summary>
        private void InitLists(MstpWizardData data = null)
        {
            this.AvailableInstanceIds = (data != null) ? data.AvailableInstanceIds : new List<int>();
            this.Services = (data != null) ? data.Services : new List<MstpService>();
            this.Regions = (data != null) ? data.Regions : new List<MstpRegion>();
            this.VlanServices = (data != null) ? data.VlanServices : new List<MstpVlanService>();
            this.PortProperties = (data != null) ? data.PortProperties : new Dictionary<Address, MstpPortProperties>();
            this.BridgePriorities = (data != null) ? data.BridgePriorities : new Dictionary<Address, int>();
            this.SelectedServices = (data != null) ? data.SelectedServices : new List<Address>();
            this.SelectedVlanServices = (data != null) ? data.SelectedVlanServices : new List<Address>();
            this.SelectedInterfaceModules = (data != null) ? data.SelectedInterfaceModules : new List<Address>();
            this.SelectedL2CPPorts = (data != null) ? data.SelectedL2CPPorts : new List<Address>();
            this.SelectedL2CPBePorts = (data != null) ? data.SelectedL2CPBePorts : new List<Address>();
        }

        /// <summary>
        /// The base reset runs first, then new empty collections are swapped in; because the old
        /// ones are replaced rather than cleared, a copy that shared them keeps its contents.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();

            this.InitLists();
        }

        [DataMember]
        public List<MstpService> Services { get; set; }

        [DataMember]
        public List<Address> SelectedServices { get; set; }

        [DataMember]
        public List<Address> SelectedVlanServices { get; set; }

        [DataMember]
        public List<Address> SelectedInterfaceModules { get; set; }

        [DataMember]
        public List<Address> SelectedL2CPPorts { get; set; }

        [DataMember]
        public List<Address> SelectedL2CPBePorts { get; set; }

        [DataMember]
        public List<int> AvailableInstanceIds { get; set; }

        [DataMember]
        public int MaxAvailableInstanceIds { get; set; }

        [DataMember]
        public List<MstpRegion> Regions { get; set; }

        [DataMember]
        public List<MstpVlanService> VlanServices { get; set; }

        [DataMember]
        public Dictionary<Address, MstpPortProperties> PortProperties { get; set; }

        [DataMember]
        public Dictionary<Address, int> BridgePriorities { get; set; }

        [DataMember]
        public List<Address> AffectedProtocols { get; set; }
    }

    /// <summary>
    /// Equals is not overridden, so two MstpService objects with the same Address are still
    /// distinct when searched for in a list.
    /// </summary>
    [Serializable]
    [DataContract]
    [DebuggerDisplay("{Address}")]
    public class MstpService
    {
        /// <summary>
        /// Elements starts empty only for objects built in code; deserialization skips this
        /// constructor and takes Elements from the payload.
        /// </summary>
        public MstpService(Address address)
        {
            this.Address = address;
            this.Elements = new List<MstpServiceElement>();
        }

        [DataMember]
        public Address Address { get; set; }

        [DataMember]
        public List<MstpServiceElement> Elements { get; set; }


    }

    [Serializable]
    [DataContract]
    [DebuggerDisplay("{Address} - {Available}")]
    public class MstpServiceElement
    {
        public MstpServiceElement(Address address, bool available, RingProtectionProtocolType type)
        {
            this.Address = address;
            this.Available = available;
            this.ProtectionType = type;
        }

        [DataMember]
        public Address Address { get; set; }

        [DataMember]
        public bool Available { get; set; }

        /// <summary>
        /// ProtectionTypeValue is the serialized form; ProtectionType casts to and from it, and any
        /// int casts without error, even one with no matching enum member.
        /// </summary>
        [DataMember]
        public int ProtectionTypeValue { get; set; }

        public RingProtectionProtocolType ProtectionType
        {
            get { return (RingProtectionProtocolType)ProtectionTypeValue; }
            set { ProtectionTypeValue = (int)value; }
        }

        /// <summary>
        /// Equal only when another MstpServiceElement matches on Address, ProtectionTypeValue and
        /// Available; a null or other-typed argument gives false. Address.Equals is called on this
        /// instance's Address, which therefore must not be null.
        /// </summary>
        public override bool Equals(object obj)
        {
            MstpServiceElement elem = obj as MstpServiceElement;

            if (elem != null)
                if (this.Address.Equals(elem.Address))
                    if (this.ProtectionTypeValue == elem.ProtectionTypeValue)
                        if (this.Available == elem.Available)
                            return true;

            return false;
        }

        /// <summary>
        /// This class has no ToString override, so the hash comes from the default ToString and
        /// every instance gets the same value, which stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
    }

    [Serializable]
    [DataContract]
    public class MstpVlanService
    {
        public MstpVlanService(Address address, int vlanId, bool available)
        {
            this.Address = address;
            this.VlanId = vlanId;
            this.Available = available;
        }

        [DataMember]
        public Address Address { get; set; }

        [DataMember]
        public int VlanId { get; set; }

        [DataMember]
        public bool Available { get; set; }

        /// <summary>
        /// Matches on Address, VlanId and Available; a null or other-typed argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            MstpVlanService service = obj as MstpVlanService;

            if (service != null)
                if (this.Address.Equals(service.Address))
                    if (this.VlanId == service.VlanId)
                        if (this.Available == service.Available)
                            return true;

            return false;
        }

        /// <summary>
        /// ToString leaves out VlanId, so two services with equal Address and Available but
        /// different VLAN ids share a hash while Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("{0} - Available: {1}", this.Address, this.Available);
        }
    }

    [Serializable]
    [DataContract]
    [DebuggerDisplay("{Name} {Revision}")]
    public class MstpRegion
    {
        public MstpRegion(string name, int revision)
        {
            this.Name = name;
            this.Revision = revision;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Revision { get; set; }

        public override bool Equals(object obj)
        {
            MstpRegion region = obj as MstpRegion;

            if (region != null)
                if (this.Name.EqualsIgnoreCase(region.Name))
                    if (this.Revision == region.Revision)
                        return true;

            return false;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Example: name "Ring" with revision 3 gives "Ring-3", which GetHashCode also uses.
        /// </summary>
        public override string ToString()
        {
            return (this.Name + "-" + this.Revision);
        }
    }

    [Serializable]
    [DataContract]
    public class MstpPortProperties
    {
        /// <summary>
        /// These defaults apply only to objects built in code; a deserialized instance skips the
        /// constructor and takes every value from the payload.
        /// </summary>
        public MstpPortProperties()
        {
            this.PortPriority = 128;
            this.LinkTypeValue = (int)MstpLinkType.PointToPoint;
            this.PortFast = true;
            this.RootGuard = false;
            this.BpduGuard = true;
            this.BpduTransmit = true;
            this.BpduReceive = true;
            this.HelloTime = 200;
            this.PathCost = 20000;
            this.AllowEditing = true;
            this.CoveredByOtherRingProtectionProtocol = false;
        }

        [DataMember]
        public int PortPriority { get; set; }

        /// <summary>
        /// LinkTypeValue is what gets serialized; LinkType is an unserialized enum view over it.
        /// </summary>
        [DataMember]
        public int LinkTypeValue { get; set; }

        public MstpLinkType LinkType
        {
            get { return (MstpLinkType)LinkTypeValue; }
            set { LinkTypeValue = (int)value; }
        }

        [DataMember]
        public bool PortFast { get; set; }

        [DataMember]
        public int HelloTime { get; set; }

        [DataMember]
        public bool RootGuard { get; set; }

        [DataMember]
        public bool BpduGuard { get; set; }

        [DataMember]
        public bool BpduTransmit { get; set; }

        [DataMember]
        public bool BpduReceive { get; set; }

        [DataMember]
        public bool AllowEditing { get; set; }

        [DataMember]
        public bool CoveredByOtherRingProtectionProtocol { get; set; }

        [DataMember]
        public int PathCost { get; set; }

        /// <summary>
        /// Nine settings are compared, but not AllowEditing or
        /// CoveredByOtherRingProtectionProtocol, so a default object equals a copy of it whose
        /// AllowEditing is set to false.
        /// </summary>
        public override bool Equals(object obj)
        {
            MstpPortProperties property = obj as MstpPortProperties;

            if (property != null)
                if (this.PortPriority    .Equals(property.PortPriority) &&
                    this.LinkTypeValue   .Equals(property.LinkTypeValue) &&
                    this.PortFast        .Equals(property.PortFast) &&
                    this.RootGuard       .Equals(property.RootGuard) &&
                    this.BpduGuard       .Equals(property.BpduGuard) &&
                    this.BpduTransmit   .Equals(property.BpduTransmit) &&
                    this.BpduReceive    .Equals(property.BpduReceive) &&
                    this.HelloTime       .Equals(property.HelloTime) &&
                    this.PathCost        .Equals(property.PathCost))
                    return true;

            return false;
        }

        /// <summary>
        /// ToString lists the same nine settings that Equals compares, so equal objects produce
        /// equal strings and equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Unlike Equals, this copies all eleven settings, including AllowEditing and the coverage
        /// flag, and gives an independent object that can change without touching the original.
        /// </summary>
        public MstpPortProperties GetCopy()
        {
            return new MstpPortProperties
            {
                PortPriority = this.PortPriority,
                LinkTypeValue = this.LinkTypeValue,
                PortFast = this.PortFast,
                RootGuard = this.RootGuard,
                BpduGuard = this.BpduGuard,
                BpduTransmit = this.BpduTransmit,
                BpduReceive = this.BpduReceive,
                HelloTime = this.HelloTime,
                PathCost = this.PathCost,
                AllowEditing = this.AllowEditing,
                CoveredByOtherRingProtectionProtocol = this.CoveredByOtherRingProtectionProtocol,
            };
        }

        /// <summary>
        /// For a default object this yields "Priority: 128 - Link Type: PointToPoint - PortFast:
        /// True - Root Guard: False - BPDU Guard: True - BPDU Transmit: True - BPDU Receive: True -
        /// Hello Time: 200 - Path Cost: 20000".
        /// </summary>
        public override string ToString()
        {
            return String.Format("Priority: {0} - Link Type: {1} - PortFast: {2} - Root Guard: {3} - BPDU Guard: {4} - BPDU Transmit: {5} - BPDU Receive: {6} - Hello Time: {7} - Path Cost: {8}",
                                 PortPriority, LinkType, PortFast, RootGuard, BpduGuard, BpduTransmit, BpduReceive, HelloTime, PathCost);
        }
    }
    #endregion
}
