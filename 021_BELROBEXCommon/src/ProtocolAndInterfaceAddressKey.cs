using System.Runtime.Serialization;

namespace BELROBEX.Common
{
    /// <summary>
    /// Names one interface (a VLAN or a router port) of one layer 3 protocol instance (a virtual router):
    /// the key of the per-interface settings that the routing protocols keep and send to the client.
    /// Two keys are equal when both addresses are.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ProtocolAndInterfaceAddressKey
    {
        public ProtocolAndInterfaceAddressKey()
        {
        }

        public ProtocolAndInterfaceAddressKey(Address vrfAddress, Address interfaceAddress)
        {
            VRFAddress = vrfAddress;
            InterfaceAddress = interfaceAddress;
        }

        [DataMember]
        public Address VRFAddress { get; set; }

        [DataMember]
        public Address InterfaceAddress { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as ProtocolAndInterfaceAddressKey;
            return other != null && Equals(VRFAddress, other.VRFAddress) && Equals(InterfaceAddress, other.InterfaceAddress);
        }

        public override int GetHashCode()
        {
            return (VRFAddress == null ? 0 : VRFAddress.GetHashCode()) * 31 + (InterfaceAddress == null ? 0 : InterfaceAddress.GetHashCode());
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", VRFAddress, InterfaceAddress);
        }
    }
}
