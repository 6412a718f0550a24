/*
 * Three stateless address kinds, each handing its own AddressType to the Address base and keeping
 * no fields of its own. Instances of one kind are interchangeable: equality checks only whether
 * the other object is of that class, and the string form is just the base's Prefix.
 */
using System.Runtime.Serialization;

namespace BELROBEX.Common
{
    [DataContract]
    public class AllGroupsAddress : Address
    {
        public AllGroupsAddress() : base(AddressType.AllGroupsAddress)
        {
        }

        /// <summary>
        /// Gives a fresh instance on each call; since equality ignores identity, every instance
        /// names the same target.
        /// </summary>
        public static AllGroupsAddress CreateAllGroupsAddress()
        {
            return new AllGroupsAddress();
        }

        public override string ToString()
        {
            return Prefix;
        }

        public override bool Equals(object obj)
        {
            // Any two instances of this class compare equal because there is no per-instance data;
            // null gives false since the is test fails on null.
            return obj is AllGroupsAddress;
        }

        public override int GetHashCode()
        {
            // Equal instances must hash alike to work as dictionary or set keys; the value comes
            // from the base implementation.
            return base.GetHashCode();
        }
    }

    [DataContract]
    public class AllLinksAddress : Address
    {
        public AllLinksAddress() : base(AddressType.AllLinksAddress)
        {
        }

        public static AllLinksAddress CreateAllLinksAddress()
        {
            return new AllLinksAddress();
        }

        public override string ToString()
        {
            return Prefix;
        }

        public override bool Equals(object obj)
        {
            return obj is AllLinksAddress;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [DataContract]
    public class AllNodesAddress : Address
    {
        public AllNodesAddress() : base(AddressType.AllNodesAddress)
        {
        }

        public static AllNodesAddress CreateAllNodesAddress()
        {
            return new AllNodesAddress();
        }

        public override string ToString()
        {
            return Prefix;
        }

        public override bool Equals(object obj)
        {
            return obj is AllNodesAddress;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
