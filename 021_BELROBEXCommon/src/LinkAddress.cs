using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace BELROBEX.Common
{
    /// <summary>
    /// Address of a link, either between two end points (ports) or by the link's name. A link
    /// between two end points prints as "first - second", which Address.FromString reads back.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class LinkAddress : Address
    {
        public static readonly string ENDPOINTSEPARATOR = " - ";

        public LinkAddress()
            : base(AddressType.LinkAddress)
        {
        }

        public LinkAddress(Address firstEndPoint, Address secondEndPoint)
            : base(AddressType.LinkAddress)
        {
            FirstEndPoint = firstEndPoint;
            SecondEndPoint = secondEndPoint;
        }

        /// <summary>
        /// A stored link between two end points, with its name and database id.
        /// </summary>
        public LinkAddress(Address firstEndPoint, Address secondEndPoint, string linkName, int id)
            : base(null, -1, linkName, id, AddressType.LinkAddress, AddressSubtypes.Unknown)
        {
            FirstEndPoint = firstEndPoint;
            SecondEndPoint = secondEndPoint;
        }

        /// <summary>
        /// A stored link between two end points: id is its database id, componentId (the Number)
        /// the component that owns it.
        /// </summary>
        public LinkAddress(Address firstEndPoint, Address secondEndPoint, int id, int componentId)
            : base(null, id, null, componentId, AddressType.LinkAddress, AddressSubtypes.Unknown)
        {
            FirstEndPoint = firstEndPoint;
            SecondEndPoint = secondEndPoint;
        }

        public LinkAddress(string linkName)
            : base(null, -1, linkName, -1, AddressType.LinkAddress, AddressSubtypes.Unknown)
        {
        }

        [DataMember]
        [ProtoMember(1)]
        public Address FirstEndPoint { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public Address SecondEndPoint { get; set; }

        public bool HasEndPoints => FirstEndPoint != null && SecondEndPoint != null;

        /// <summary>
        /// The addresses of the nodes of the two end points; none for a link known by name.
        /// </summary>
        public IEnumerable<Address> Nodes => HasEndPoints ? new[] { FirstEndPoint.NodeAddress, SecondEndPoint.NodeAddress } : new Address[0];

        public override string ToString()
        {
            return HasEndPoints ? FirstEndPoint + ENDPOINTSEPARATOR + SecondEndPoint : base.ToString();
        }

        /// <summary>
        /// Links between end points are equal when both end points are equal in the same order;
        /// links known by name compare as addresses.
        /// </summary>
        public override bool Equals(object obj)
        {
            LinkAddress other = obj as LinkAddress;
            if (other == null)
            {
                return false;
            }
            if (HasEndPoints && other.HasEndPoints)
            {
                return FirstEndPoint.Equals(other.FirstEndPoint) && SecondEndPoint.Equals(other.SecondEndPoint);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
