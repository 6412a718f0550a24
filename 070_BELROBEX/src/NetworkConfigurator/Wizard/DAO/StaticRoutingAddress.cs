/*
 * Data contract describing a routing address as a VRF instance address, an element address and an
 * IP string, with value equality and hashing over all three fields.
 */
using BELROBEX.Common;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Wizard.DAO
{
    [DataContract(Namespace= "BELROBEX")]
    public class StaticRoutingAddress
    {
        public StaticRoutingAddress() { }
        [DataMember]
        public Address VrfInstance { get; set; }
        [DataMember]
        public Address Address { get; set; }
        [DataMember]
        public string IpAddress { get; set; }

        public override bool Equals(object obj)
        {
            StaticRoutingAddress other = obj as StaticRoutingAddress;
            return other != null && Equals(other);
        }

        protected bool Equals(StaticRoutingAddress other)
        {
            // The static object.Equals and string.Equals calls treat two nulls as equal, so unset
            // fields compare without throwing.
            return Equals(VrfInstance, other.VrfInstance) && Equals(Address, other.Address) && string.Equals(IpAddress, other.IpAddress);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (VrfInstance != null ? VrfInstance.GetHashCode() : 0);
                // Multiplying by 397 before each XOR makes field order matter, and unchecked keeps
                // overflow wrapping even under a checked build setting.
                hashCode = (hashCode * 397) ^ (Address != null ? Address.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (IpAddress != null ? IpAddress.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
