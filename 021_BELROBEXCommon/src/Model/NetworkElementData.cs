/*
 * Serializable description of one network element and its subtree: an Address, a type name used to
 * pick the class to build, a database id and child descriptions. Name, Number, Id and AddressType
 * are read through ElementAddress rather than stored. IsReference = true makes the data contract
 * serializer preserve shared references within the graph.
 */
using BELROBEX.Common.Property;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.Common.Model
{
    [DataContract(IsReference = true)]
    public class NetworkElementData
    {
        private Address address;
        private string type = "";

        public NetworkElementData()
        {
        }

        public NetworkElementData(Address address)
        {
            this.address = address;
            this.type = "";
        }

        public NetworkElementData(Address address, String type)
        {
            this.address = address;
            this.type = type;
        }

        [DataMember]
        public Address ElementAddress
        {
            get { return address; }
            set { address = value; }
        }

        /// <summary>
        /// These read-only views are not DataMembers; after deserialization they come from the
        /// restored ElementAddress.
        /// </summary>
        public string Name { get { return ElementAddress.Name; } }

        public int Number { get { return ElementAddress.Number; } }

        public int Id { get { return ElementAddress.Id; } }

        [DataMember]
        public int DatabaseId
        {
            get { return databaseId; }
            set { databaseId = value; }
        }

        [DataMember]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public AddressType AddressType { get { return ElementAddress.AddressType; } }

        [DataMember]
        public List<NetworkElementData> Children
        {
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// Adds a unique new child.
        /// </summary>
        /// <param name="newChild"></param>
        /// <param name="result"></param>
        public void AddChild(NetworkElementData newChild, ref MethodResult result)
        {
            // foundDuplicate stays true when no child has an equal ElementAddress, so true here
            // means the new child is unique. Only direct children are compared.
            bool foundDuplicate = true;
            foreach (NetworkElementData elementData in Children)
            {
                if (newChild.ElementAddress.Equals(elementData.ElementAddress))
                {
                    // On a duplicate, result gets addElementDataFailedNotUnique and Children stays
                    // unchanged. For example, with children A and B, adding a child addressed B
                    // does this.
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.addElementDataFailedNotUnique));
                    foundDuplicate = false;
                    break;
                }
            }

            if (foundDuplicate)
            {
                Children.Add(newChild);
            }
        }

        public override string ToString ()
        {
            return string.Format ("[{0};{1}]", ElementAddress, Type);
        }
	
        /// <summary>
        /// The values -1 and the empty list hold for constructed objects only.
        /// DataContractSerializer does not run field initializers, so deserialized values come only
        /// from the stream.
        /// </summary>
        private int databaseId = -1;
        private List<NetworkElementData> children = new List<NetworkElementData> ();
    }
}
