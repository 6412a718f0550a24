/*
 * Defines the VRRP protocol type, whose overrides supply no default protocols, no wizard data and
 * no specific MIB property names, and which loads an element as a scenario built from the node's
 * address. Also defines SelectedInterface, a serializable pairing of a protocol address, an
 * interface address and a group id, whose equality and hashing compare the addresses by their
 * text.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.VRRP {
	/// <summary>
	/// NC type for VRRP
	/// </summary>
	public class VRRPType : ProtocolType {
		/// <summary> Constructor for NC VRRP type</summary> 
		public VRRPType(INetworkElementContainer owner)
			: base(owner, VRRP.ProtocolTypeName) {
		}
		/// <summary> Constructor for NC VRRP type and inheritance</summary>
		public VRRPType(INetworkElementContainer nc, [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "System.UInt16.#Equals(System.Object)")] string protocolType)
			: base(nc, protocolType) { }

		/// <summary> Returns the defaults for creating a new VRRP Protocol</summary> 
		public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement) {
			// Hands back null rather than an empty list, so callers must check for null.
			return null;
		}

		/// <summary> Returns the data to assign a new protocol</summary> 
		public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result) {
			// The result is reported as OK even though no wizard data is produced.
			result = MethodResult.OK;
			return null;
		}

		/// <summary> Loads the VRRP element</summary> 
		public override Scenario LoadElement(ILoadableElementNC node) {
			// The cast throws InvalidCastException when the node does not implement IAddressable.
			return new Scenario(((IAddressable)node).Address, true);

		}

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // A new empty list is built on each call, so callers may change it freely.
            return new List<string>();
        }
    }

    [DataContract]
    public class SelectedInterface
    {
        [DataMember]
        public Address InterfaceAddress { get; set; }

        [DataMember]
        public Address ProtocolAddress { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        public SelectedInterface() { }

        public SelectedInterface(Address nodeAddress, Address interfaceAddress) : this(nodeAddress, interfaceAddress, 0) { }

        /// <summary>
        /// The first argument becomes ProtocolAddress and the second becomes InterfaceAddress; the
        /// two-argument overload passes group 0.
        /// </summary>
        public SelectedInterface(Address nodeAddress, Address interfaceAddress, int groupId)
        {
            InterfaceAddress = interfaceAddress;
            ProtocolAddress = nodeAddress;
            GroupId = groupId;
        }

        public override int GetHashCode()
        {
            // Uses the same address texts and group as Equals, so equal objects hash alike; a null
            // address, as the parameterless constructor leaves, throws here and in Equals.
            return InterfaceAddress.ToString().GetHashCode() + ProtocolAddress.ToString().GetHashCode() + GroupId;
        }

        public override bool Equals(object obj)
        {
            var other = obj as SelectedInterface;
            if (other == null)
            {
                return false;
            }
            if (!InterfaceAddress.ToString().Equals(other.InterfaceAddress.ToString()))
            {
                return false;
            }
            if (!ProtocolAddress.ToString().Equals(other.ProtocolAddress.ToString()))
            {
                return false;
            }
            return GroupId.Equals(other.GroupId);
        }

        public override string ToString()
        {
            // The group id is left out, so objects differing only by group print the same.
            return InterfaceAddress + "," + ProtocolAddress;
        }
    }
}
