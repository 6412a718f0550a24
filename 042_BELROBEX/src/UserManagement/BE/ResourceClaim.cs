/*
 * A claim on the resource at an Address, with a Children flag alongside it; both fields are
 * serialized under fixed DataMember names.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.UserManagement.BE
{
    [DataContract]
   public class ResourceClaim : Claim
    {
        [DataMember(Name = "Address")]
        private Address address;

        [DataMember(Name = "Children")]
        private bool children;

        public Address Address
        {
            set { address = value; }
            get { return address; }
        }

        public bool Children
        {
            set { children = value; }
            get { return children; }
        }
    }
}
