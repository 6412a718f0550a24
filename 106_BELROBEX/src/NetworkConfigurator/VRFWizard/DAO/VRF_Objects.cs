/*
 * Defines the data-contract types the VRF wizard exchanges. They cover router ports and VLANs with
 * their IP addresses, L3 interfaces with destination keys, and an L3 VRF that gathers its
 * interfaces. Two plain holder classes describe available nodes and router ports, and an enum
 * classifies L3 interfaces.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.VRFWizard.DAO
{
	[DataContract]
	public class VRFPort
	{
		/// <summary>
		/// Chaining to the full constructor leaves both addresses null and IPAddress as an empty
		/// string rather than null.
		/// </summary>
		public VRFPort() : this(null, string.Empty, null)
		{
		}

		public VRFPort(Address portAddress, string iPAddress, Address externalLanAddress)
		{
			this.PortAddress = portAddress;
			this.IPAddress = iPAddress;
			this.ExternalLanAddress = externalLanAddress;
		}

		[DataMember]
		public Address PortAddress { get; set; }
		[DataMember]
		public string IPAddress { get; set; }
		[DataMember]
		public Address ExternalLanAddress { get; set; }
	}

	[DataContract]
	public class VRFVirtualLan
	{
        /// <summary>
        /// Chaining gives a null address, an empty IP string and IsSelectable true.
        /// </summary>
        public VRFVirtualLan() : this(null, string.Empty)
		{
		}

		public VRFVirtualLan(Address virtualLanAddress, string iPAddress)
		{
			this.VirtualLanAddress = virtualLanAddress;
			this.IPAddress = iPAddress;
            // VLANs are selectable by default; only the three-argument constructor can turn this
            // off.
            this.IsSelectable = true;
		}

        /// <summary>
        /// The two-argument constructor runs first and sets IsSelectable to true, and then this
        /// body overwrites it with the given value.
        /// </summary>
        public VRFVirtualLan(Address virtualLanAddress, string ipAddress, bool isSelectable)
            : this(virtualLanAddress, ipAddress)
        {
            this.IsSelectable = isSelectable;
        }

		[DataMember]
		public Address VirtualLanAddress { get; set; }
		[DataMember]
		public string IPAddress { get; set; }
        [DataMember]
        public bool IsSelectable { get;set; }
	}

	/// <summary>
	/// Has no constructor, so DestinationAddresses and every address property stay null until
	/// assigned.
	/// </summary>
	[DataContract]
	public class L3Interface
    {
		[DataMember]
		public L3InterfaceType InterfaceType { get; set; }
		[DataMember]
		public Address Address { get; set; }
		[DataMember]
        public string IPAddress { get; set; }

        //destination ports and interfaces
        [DataMember]
        public List<ProtocolAndInterfaceAddressKey> DestinationAddresses { get; set; }

        [DataMember]
        public Address CloudAddress { get; set; }
    }

	[DataContract]
    public class L3Vrf
    {
		[DataMember]
		public Address Address { get; set; }
        [DataMember]
        public Address LoadOwner { get; set; }
        [DataMember]
        public string Name{ get; set; }
		[DataMember]
		public List<L3Interface> L3Interfaces { get; set; }

        public L3Vrf()
            : base()
        {
            // A new instance therefore starts with an empty list, so AddInterface works at once;
            // SerializableList must be assignable to List<L3Interface>.
            this.L3Interfaces = new SerializableList<L3Interface>();
        }

        /// <summary>
        /// Appends the interface as given, with no null or duplicate check.
        /// </summary>
        public void AddInterface(L3Interface l3Interface)
        {
            this.L3Interfaces.Add(l3Interface);
        }
    }

    /// <summary>
    /// Unlike the types above, this class and the next carry no DataContract attribute.
    /// </summary>
    public class AvailableVRFNode
    {
        public AvailableVRFNode() : this(null)
        {
        }

        public AvailableVRFNode(Address nodeAddress)
        {
            this.NodeAddress = nodeAddress;
        }

        public Address NodeAddress { get; set; }
    }

    /// <summary>
    /// Mirrors VRFPort without an IP address and has no serialization attributes.
    /// </summary>
    public class AvailableVrfRouterPort
    {
        public AvailableVrfRouterPort() : this(null, null)
        {
        }

        public AvailableVrfRouterPort(Address portAddress, Address externalLanAddress)
        {
            this.PortAddress = portAddress;
            this.ExternalLanAddress = externalLanAddress;
        }

        public Address PortAddress { get; set; }
        public Address ExternalLanAddress { get; set; }
    }
}

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
	/// <summary>
	/// No explicit values are given, so the members take 0 to 3 in declaration order.
	/// </summary>
	[DataContract]
	public enum L3InterfaceType
    {
		[EnumMember]
		PortInElan,
		[EnumMember]
		SLAN,
		[EnumMember]
		VLAN,
		[EnumMember]
		VirtualPort
    }
}
