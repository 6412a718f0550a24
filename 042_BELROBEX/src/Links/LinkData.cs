using BELROBEX.Common;
using System;
using System.Runtime.Serialization;

namespace BELROBEX.Links
{
   /// <summary>
   /// Sent to clients in bulk for links; equality covers the address, the name and the type.
   /// </summary>
   [DataContract]
    public class LinkData
    {
        //Deze class wordt gebruikt om ervoor te zorgen dat het sturen van bulk info over de links
        //naar de client vlotter verloopt
        [DataMember]
        public LinkAddress LinkAddress { get; set; }
        [DataMember]
        public String LinkType { get; set; }
        [DataMember]
        public String LinkName { get; set; }

        public override bool Equals(object obj)
        {
            LinkData linkData = obj as LinkData;
            if (linkData != null)
            {
                return Equals(linkData);
            }

            return false;
        }

        protected bool Equals(LinkData other)
        {
            // Throws if any of the three properties is null on the other object.
            return other.LinkAddress.Equals(LinkAddress) && other.LinkName.Equals(LinkName) && other.LinkType.Equals(LinkType);
        }
    
        public override int GetHashCode()
        {
            // The anonymous-type hash combines the same three fields as Equals, which keeps the
            // two consistent; null members are allowed here.
            return new { LinkAddress, LinkName, LinkType }.GetHashCode();
        }
    }
}
