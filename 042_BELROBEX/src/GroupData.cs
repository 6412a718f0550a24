/*
 * Describes a group of network elements for WCF transfer: the group is identified by an Address,
 * which also supplies its name and type, and it carries a database id, two integer state
 * properties and its member element addresses. IsReference on the contract makes the serializer
 * keep object identity, so a GroupData reached through several paths is sent once and restored as
 * one instance.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class GroupData
    {
        public GroupData(Address address)
        {
            this.GroupAddress = address;
        }

        public override string ToString()
        {
            return string.Format("[{0}]", this.GroupAddress);
        }

        [DataMember]
        public Address GroupAddress { get; set; }

        public string Name
        {
            // Name and AddressType read through GroupAddress, so both throw if the address is
            // null.
            get { return this.GroupAddress.Name; }
        }

        public AddressType AddressType
        {
            get { return this.GroupAddress.AddressType; }
        }

        [DataMember]
        public int DatabaseId
        {
            get { return this.databaseId; }
            set { this.databaseId = value; }
        }

        [DataMember]
        public GenericPropertyData<int> ConnectionState { get; set; }

        [DataMember]
        public GenericPropertyData<int> AlarmState { get; set; }

        [DataMember]
        public List<Address> ElementAddresses
        {
            get { return this.elementAddresses; }
            // The setter is private, so only deserialization replaces the list; other code can
            // change only its contents.
            private set { this.elementAddresses = value; }
        }

        /// <summary>
        /// Starts at -1 until a value is assigned or deserialized.
        /// </summary>
        private int databaseId = -1;
        private List<Address> elementAddresses = new List<Address>();
    }
}
