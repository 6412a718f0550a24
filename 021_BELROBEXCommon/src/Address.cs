using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Runtime.Serialization;
using ProtoBuf;

namespace BELROBEX.Common
{
	/// <summary>
	/// This class represents the address of adressable elements
	/// It is a composition of a child address element and a parent address element.
	/// Each of which is an address
	/// </summary>
	[DataContract]
	[ProtoContract]
	[ProtoInclude(3200, typeof(AllNodesAddress))]
	[ProtoInclude(3201, typeof(AllGroupsAddress))]
	[KnownType(typeof(AllNodesAddress))]
	[ProtoInclude(3202, typeof(AllLinksAddress))]
	[KnownType(typeof(AllGroupsAddress))]
	[ProtoInclude(3300, typeof(LinkAddress))]
	[KnownType(typeof(AllLinksAddress))]
	[KnownType(typeof(LinkAddress))]
	public class Address : System.IComparable<Address>
	{
		public static readonly string PREFIXSEPARATOR = "://";
        /// <summary>
        /// Maps each type to the prefix written by Prefix when no subtype is set. Types missing
        /// here, such as RightAddress and OmsAddress, print as "???://" and cannot be parsed back.
        /// </summary>
        private static Dictionary<AddressType, string> prefixToString = new Dictionary<AddressType, string>
        {
            {AddressType.AllNodesAddress, "ALL_NODES"},
            {AddressType.NodeAddress, "NODE"},
            {AddressType.CardAddress, "MODULE"},
            {AddressType.PortAddress, "PORT"},
            {AddressType.ExternalLanAddress, "ELAN"},
            {AddressType.ServiceAddress, "SERVICE"},
            {AddressType.ProtocolAddress, "PROTOCOL"},
            {AddressType.NetworkAddress, "NETWORK"},
            {AddressType.LinkAddress, "LINK"},
            {AddressType.AllLinksAddress, "ALL_LINKS"},
            {AddressType.GenericAddress, "GENERIC"},
            {AddressType.RootAddress, "ROOT"},
            {AddressType.MeasurementAddress, "MEASUREMENT"},
            {AddressType.ResultAddress, "RESULT"},
            {AddressType.AllGroupsAddress, "ALL_GROUPS"},
            {AddressType.GroupAddress, "GROUP"}
		};
		/// <summary>
		/// Parsing table. Several prefixes map to one type, such as PORT and LAG, or VLAN, CHANNEL
		/// and SERVICE. The prefix text is then reparsed as an AddressSubtypes name, so each alias
		/// must match an enum member exactly to keep its subtype.
		/// </summary>
		protected static readonly Dictionary<string, AddressType> StringToPrefix = new Dictionary<string, AddressType>
		{
			{"ALL_NODES", AddressType.AllNodesAddress},
			{"NODE", AddressType.NodeAddress},
			{"MODULE", AddressType.CardAddress},
			{"PORT", AddressType.PortAddress},
			{"LAG", AddressType.PortAddress},
			{"ELAN", AddressType.ExternalLanAddress},
			{"SLAN", AddressType.ExternalLanAddress},
			{"TUNNEL",AddressType.ExternalLanAddress},
			{"VLAN", AddressType.ServiceAddress},
			{"CHANNEL",AddressType.ServiceAddress},
			{"SERVICE", AddressType.ServiceAddress},
			{"PROTOCOL", AddressType.ProtocolAddress},
		    {"APPLICATION", AddressType.ProtocolAddress},
			{"NETWORK", AddressType.NetworkAddress},
			{"LINK", AddressType.LinkAddress},
			{"ALL_LINKS", AddressType.AllLinksAddress},
			{"GENERIC", AddressType.GenericAddress},
			{"ROOT", AddressType.RootAddress},
			{"MEASUREMENT", AddressType.MeasurementAddress},
			{"RESULT", AddressType.ResultAddress},
			{"ALL_GROUPS", AddressType.AllGroupsAddress},
			{"GROUP",AddressType.GroupAddress}
		};
		private Address parentAddress;
		private string name;
		/// <summary>
		/// Holds Prefix + FullName once ToString has run. Setting Name, Id, Number or ParentAddress
		/// does not clear it, so an address changed after ToString keeps printing, hashing and
		/// comparing by its old text.
		/// </summary>
		private string cachedTostring;
		private AddressType addressType = AddressType.Unknown;
		private AddressSubtypes addressSubtype =  BELROBEX.Common.AddressSubtypes.Unknown;
		/// <summary>
		/// -1 means "not set" for both id and number. HasId, HasNumber and Equals all test for this
		/// value.
		/// </summary>
		private int id = -1;
		private int number = -1;

		/// <summary>
		/// Constructor for unknown address type
		/// </summary>
		public Address()
		{
		}

		/// <summary>
		/// Constructor for specialized addresses without names and ids
		/// </summary>
		/// <param name="addressType"></param>
		protected Address(AddressType addressType)
		{
			this.addressType = addressType;
			this.addressSubtype =  BELROBEX.Common.AddressSubtypes.Unknown;
		}

        protected Address(AddressType addressType, AddressSubtypes addressSubtype)
		{
			this.addressType = addressType;
			this.addressSubtype = addressSubtype;
		}

		/// <summary>
		/// Constructor for generic addresses
		/// </summary>
		/// <param name="parentAddress"></param>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="number"></param>
		/// <param name="type"></param>
		/// <param name="subtype"></param>
		protected Address(
			Address parentAddress, 
			int		id, 
			string	name, 
			int		number,
            AddressType type,
			AddressSubtypes subtype)
		{
			this.parentAddress = parentAddress;
			this.id = id;
			this.name = name;
			this.number = number;
			this.addressType = type;
			this.addressSubtype = subtype;
		}

		/// <summary>
		/// Constructor for copy.
		/// </summary>
		/// <param name="address"></param>
		public Address(Address address)
		{
			// Copies the parent chain deeply so the copy can be changed without touching the
			// source. Name and the cached string are not carried over, so the copy rebuilds its
			// text on first use.
			this.parentAddress = address.ParentAddress != null ? new Address(address.ParentAddress) : null;
			this.id = address.Id;
			this.name = address.Name;
			this.number = address.Number;
			this.addressType = address.AddressType;
			this.addressSubtype = address.AddressSubtype;
		}

		/// <summary>
		/// Generic method of creating an address
		/// </summary>
		/// <param name="parentAddress"></param>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="number"></param>
		/// <returns></returns>
		public static Address CreateAddress(
			Address parentAddress, 
			int		id, 
			string	name, 
			int		number)
			=> new Address(
				parentAddress, 
				id,
				name,
				number,
				AddressType.GenericAddress,
				 BELROBEX.Common.AddressSubtypes.Unknown);

		/// <summary>
		/// Generic method of creating an address
		/// </summary>
		/// <param name="parentAddress"></param>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="number"></param>
		/// <returns></returns>
		public static Address CreateAddress(
			Address		parentAddress, 
			int			id, 
			string		name, 
			int			number,
            AddressType type)
			=> new Address(parentAddress,id,name,number,type,
				 BELROBEX.Common.AddressSubtypes.Unknown);

		/// <summary>
		/// Generic method of creating an address
		/// </summary>
		/// <param name="parentAddress"></param>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="number"></param>
		/// <param name="type"></param>
		/// <param name="subType"></param>
		/// <returns></returns>
		public static Address CreateAddress(
			Address		parentAddress, 
			int			id, 
			string		name, 
			int			number,
            AddressType type,
			 BELROBEX.Common.AddressSubtypes subType)
			=> new Address(parentAddress,id,name,number,type,subType);

		/// <summary>
        /// Generic method of creating an address
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static Address CreateAddress(AddressType type)
			=> new Address(type, AddressSubtypes.Unknown);

		public static Address CreateAddress(
			AddressType type, 
			AddressSubtypes addressSubtype)
			=> new Address(type, addressSubtype);

		/// <summary>
		/// Save an Address to an XML string.
		/// </summary>
		public string ToXmlString()
		{
			StringBuilder sw = new StringBuilder();
			using (StringWriter swt = new StringWriter(sw))
			using (var xmlWriter = new XmlTextWriter(swt))
			{
				// Uses the base type so the root element always carries the Address contract name.
				// FromXmlString reads derived addresses back through the KnownType list on Address.
				var serializer = new DataContractSerializer(typeof(Address));
				serializer.WriteObject(xmlWriter, this);						
			}

			return sw.ToString();
		}

		/// <summary>
		/// Restore an Address from an XML string.
		/// </summary>
		/// <param name="xmlString">Source of deserialization.</param>
		/// <returns>Restored Address.</returns>
		public static Address FromXmlString(string xmlString)
		{
			using (var text = new StringReader(xmlString))
			using (var xmlReader = new  XmlTextReader(text) { DtdProcessing = DtdProcessing.Prohibit })
			{
				var serializer = new DataContractSerializer (typeof(Address));
				// Returns null, not an exception, when the root object is not an Address.
				return serializer.ReadObject(xmlReader) as Address;
				
			}
		}


		/// <summary>
		/// Recursively determine if address is nested inside another address
		/// The child address <paramref name="address"/> can be nested inside
		/// an intermediate address.
		/// </summary>
		/// <param name="address">Parent Address</param>
		/// <param name="result">MethodResult</param>
		/// <returns>Address or null</returns>
		public Address GetChildOf(Address address, ref MethodResult result)
		{
			if (HasParentAddress)
			{
				if (address.Equals(ParentAddress))
					return this;

				return ParentAddress.GetChildOf(address, ref result);
			}

			return null;
		}

        /// <summary>
        /// Remove all names from the address and its
        /// parent addresses. Used for caching node
        /// and job addresses.
        /// </summary>
		public void RemoveAllNames()
		{
			// Root addresses are exempt because they carry neither id nor name. Any other level
			// without an id would be left with nothing to identify it once its name is removed.
			if( this.AddressType != AddressType.RootAddress && 
                !HasId)
				throw new System.Exception("Can't remove the name of an Address that has no id.");

			Name = null;
			// in case the old name was cached here
			cachedTostring=null; 
			if (ParentAddress != null)
				ParentAddress.RemoveAllNames();
		}

        [DataMember]
        [ProtoMember(1, IsRequired = true)]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public bool HasId => id != -1;

        [DataMember]
        [ProtoMember(2)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool HasName => !string.IsNullOrEmpty(name);

        /// <summary>
        /// Builds "parent/.../name/" from the root down. A level with no name uses
        /// "&lt;id&gt;(id)/", and a level with neither adds nothing. VLAN and CHANNEL services
        /// leave out their parent, so for example only "v10/" is shown.
        /// </summary>
        public string FullName
		{
			get
			{
				string fullName = "";
				if (HasParentAddress && !IsVirtualLanAddress )
				{
					fullName += ParentAddress.FullName;
				}
		        if (HasName)
		        {
		            fullName += Name + "/";
		        }
		        else
		        {
		            if (HasId)
		            {
		                fullName += Id + "(id)/";
		            }
		        }
				return fullName;
			}
		}

		/// <summary>
		/// Same as FullName, except a node with a Number prints that number in place of its name.
		/// </summary>
		public string FullNameForOms
		{
			get
			{
				string fullNameForOms = "";
				if (HasParentAddress && !IsVirtualLanAddress)
				{
					fullNameForOms += ParentAddress.FullNameForOms;
				}

				if (AddressType == AddressType.NodeAddress && HasNumber) 
				{
					fullNameForOms += Number + "/";
				}
				else if (HasName)
				{
					fullNameForOms += Name + "/";
				}
				else
				{
					if (HasId)
					{
						fullNameForOms += Id + "(id)/";
					}
				}
				return fullNameForOms;
			}
		}

        /// <summary>
        /// A node prints its id rather than its name when it has one. A link with neither name nor
        /// id embeds its whole ToString text, prefix included.
        /// </summary>
        public string FullNameWithoutNodeName
        {
            get
            {
                string fullName = "";
                if (HasParentAddress && !IsVirtualLanAddress)
                {
                    fullName += ParentAddress.FullNameWithoutNodeName;
                }
                if (AddressType == AddressType.NodeAddress && HasId)
                {
                    fullName += Id + "/";
                }
                else if (HasName)
                {
                    fullName += Name + "/";
                }
                else
                {
                    if (this.AddressType == AddressType.LinkAddress)
                    {
                        fullName += this.ToString();
                    }
                    else if (HasId)
                    {
                        fullName += Id + "(id)/";
                    }
                }
                return fullName;
            }
        }

		public Address NodeAddress
			=> GetParentAddress(BELROBEX.Common.AddressType.NodeAddress);

		[DataMember]
		[ProtoMember(3)]
		public Address ParentAddress
		{
			get { return parentAddress; }
			set { parentAddress = value; }
		}

		/// <summary>
		/// Returns the nearest address of the given type, starting with this address itself, or
		/// null when the chain holds none.
		/// </summary>
		public Address GetParentAddress(AddressType addressType)
		{
			Address parentAddr = null;
			Address curAddress = this;
			while (curAddress != null && parentAddr == null)
			{
				if (curAddress.AddressType == addressType)
				{
					parentAddr = curAddress;
				}
				curAddress = curAddress.ParentAddress;
			}
			return parentAddr;
		}

		public bool HasParentAddress => parentAddress!=null;

		[DataMember]
		[ProtoMember(4)]
		public int Number
		{
			get { return number; }
			set { number = value; }
		}

		public bool HasNumber => number!=-1;

		[DataMember]
		[ProtoMember(5)]
		public AddressType AddressType
		{
			get { return addressType; }
			set { addressType = value; }
		}

		[DataMember]
		[ProtoMember(6)]
		public AddressSubtypes AddressSubtype
		{
			get { return addressSubtype; }
			// Only the subtype setter clears the cached string, because the subtype decides the
			// prefix.
			set { addressSubtype = value; cachedTostring=null;}
		}

		/// <summary>
		/// Throws NullReferenceException when Name is null.
		/// </summary>
		public bool IsCsmAddress => Name.ToUpperInvariant().Contains("CSM");

        protected virtual string Prefix
		{
			get
			{
				string prefix = "";
                if (AddressSubtype != AddressSubtypes.Unknown)
				{
				    prefix += (AddressSubtype.ToString());
				}
				else if (prefixToString.ContainsKey(addressType))
				{
					prefix += prefixToString[addressType];
				}
				else
				{
					prefix += "???";
				}
				return prefix + PREFIXSEPARATOR;
			}
		}

		/// <summary>
		/// checks if a node has been identified with it's id.
		/// </summary>
		/// <param name="nodeName">the substring in whaich we want to find if node is identified with id</param>
		/// <param name="nodeId">id of the node</param>
		/// <returns></returns>
        private static bool IsNodeIdentifiedWithID(string nodeName,out int nodeId)
        {
            bool result = false;
            nodeId = -1;
            // Matches names like "12(id)", case-insensitively. The match gives 12; "abc(id)" fails
            // TryParse and leaves nodeId at 0.
            if( nodeName.ToLower().EndsWith("(id)"))
            {
                result = int.TryParse(nodeName.ToLower().Replace("(id)", ""), out nodeId);
            }
            return result;
        }

		/// <summary>
		/// function used to get the node address from a string
		/// The string can either have the node id with (id) appended or the node name
		/// We need to get the node address from either of the two.
		/// </summary>
		/// <param name="nodeName"></param>
		/// <returns></returns>
        private static Address GetNodeAddressFromString( string nodeName)
        {
             Address retAddress = null;
             int nodeId;
             if( IsNodeIdentifiedWithID( nodeName, out nodeId))
             {
                 retAddress = CreateNodeAddress(nodeId);
             }
             else
             {
                 retAddress = Address.CreateNodeAddress(nodeName);  
             }
             return retAddress;
        }

		/// <summary>
        /// Constructs an address object from its string representation.
		/// </summary>
		/// <param name="addressString"></param>
		/// <returns></returns>
		public static Address FromString(string addressString)
		{
			int indexPrefixSeparator = addressString.IndexOf(PREFIXSEPARATOR, StringComparison.OrdinalIgnoreCase);

            Address address = null;
			try
			{
				if (indexPrefixSeparator != -1)
				{
				    // A text of two port strings joined by " - " is read as a link between those
				    // two ports. Any other text falls through to the normal prefix parsing below.
				    if (addressString.Contains(" - "))
				    {
				        string[] splittedAddrString = Regex.Split(addressString, " - ");
				        if (splittedAddrString.Length == 2)
				        {
				            if (IsPortAddress(splittedAddrString[0]) && IsPortAddress(splittedAddrString[1]))
				                address = CreateLinkAddress(splittedAddrString[0], splittedAddrString[1]);
				        }
				    }
                    if (address == null)
                    {
                        string addressType = addressString.Substring(0, indexPrefixSeparator);
                        var addressStrings = addressString.Substring(indexPrefixSeparator + PREFIXSEPARATOR.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries); 

                        if (StringToPrefix.ContainsKey(addressType))
                        {
                            switch (StringToPrefix[addressType])
                            {
                                case AddressType.RootAddress:
                                    address = CreateAddress(AddressType.RootAddress);
                                    break;
                                case AddressType.AllNodesAddress:
                                    address = AllNodesAddress.CreateAllNodesAddress();
                                    break;
                                case AddressType.NodeAddress:
                                    address = GetNodeAddressFromString(addressStrings[0]);
                                    break;
                                case AddressType.CardAddress:
                                    address = CreateCardAddress(GetNodeAddressFromString(addressStrings[0]), addressStrings[1]);
                                    break;
                                case AddressType.PortAddress:
                                    // For a port prefix the subtype comes from the prefix text
                                    // itself, so "LAG" gives the LAG subtype and "PORT" gives
                                    // PORT.
                                    AddressSubtypes portAddressSubtype = GetAddressSubtypeFromString(addressType);
                                    if (addressStrings.Length == 2)
                                        address = CreatePortAddress(GetNodeAddressFromString(addressStrings[0]), -1, addressStrings[1], -1, portAddressSubtype);
                                    else if (addressStrings.Length == 3)
                                    {
                                        //1. This is a concrete path. For example: "PORT://4/2-2-LAG/2-2-1"
                                        //2. This is a concrete path. For example: "PORT://4/2-2/1-1-4-LAG/2-2-1-1"
                                        //3. This is a virtual path. For example: "PORT://4/2-2-LAG/2-2-1"
                                        //3. This is a virtual path. For example: "PORT://4/2-2/2-2-1"
                                        if (addressStrings[1].Contains("-")) // Case 1 or 3. No matter virtual or not.
                                        {
                                            Address containerAddress = CreateCardAddress(GetNodeAddressFromString(addressStrings[0]), addressStrings[1]);
                                            if (portAddressSubtype == AddressSubtypes.LAG)
                                                address = CreatePortAddress(containerAddress, -1, addressStrings[2], -1, AddressSubtypes.LAG);
                                            else
                                                address = CreatePortAddress(containerAddress, -1, addressStrings[2], -1);
                                        }
                                        else
                                            address = CreatePortAddress(CreatePortAddress(GetNodeAddressFromString(addressStrings[0]), -1, addressStrings[1], -1, AddressSubtypes.LAG), -1, addressStrings[2], -1);
                                    }
                                    else if (addressStrings.Length == 4)
                                        address = CreatePortAddress(CreatePortAddress(CreateCardAddress(GetNodeAddressFromString(addressStrings[0]), addressStrings[1]), -1, addressStrings[2], -1, AddressSubtypes.LAG), -1, addressStrings[3], -1);
                                    break;
                                case AddressType.LinkAddress:
                                    address = CreateLinkAddress(addressStrings[0]);
                                    break;
								case AddressType.AllLinksAddress:
									address = AllLinksAddress.CreateAllLinksAddress();
									break;
                                case AddressType.ServiceAddress:
                                    AddressSubtypes subType = GetAddressSubtypeFromString(addressType);

                                    if (addressStrings.Length == 1)
                                    {
                                        // A single segment only makes a VLAN or CHANNEL service,
                                        // under a parent named "VirtualLan". Any other one-segment
                                        // service prefix leaves the address null.
                                        if (subType == AddressSubtypes.VLAN || subType == AddressSubtypes.CHANNEL)
                                            address = CreateServiceAddress("VirtualLan", addressStrings[0], subType);
                                    }
                                    else address = CreateServiceAddress(addressStrings[0], addressStrings[1], subType);
                                    break;
                                case AddressType.ExternalLanAddress:
                                    address = CreateExternalLanAddress(GetAddressSubtypeFromString(addressType), addressStrings[0]);
                                    break;

                                case AddressType.ProtocolAddress:
                                    if (addressStrings.Length == 1)
                                        address = CreateProtocolTypeAddress(addressStrings[0]); //protocol addresses with no children (for ex. "line", "eth" etc.)				
                                    else
                                    {
                                        address = CreateProtocolAddress(addressStrings[0], addressStrings[1]);
                                        AddressSubtypes protocolSubType = GetAddressSubtypeFromString(addressType);
                                        if (protocolSubType == AddressSubtypes.APPLICATION)
                                            address = CreateApplicationAddress(address);
                                    }
                                    break;

                                case AddressType.MeasurementAddress:
                                    address = CreateMeasurementAddress(addressStrings[0]);
                                    break;

                                case AddressType.ResultAddress:
                                    // Throws FormatException for a non-numeric result id, which
                                    // the catch below turns into a null result.
                                    int resultId;
                                    if (!IsNodeIdentifiedWithID(addressStrings[1], out resultId))
                                        resultId = System.Convert.ToInt32(addressStrings[1]);
                                    address = CreateResultAddress(addressStrings[0], resultId);
                                    break;
							    case AddressType.AllGroupsAddress:
									address = AllGroupsAddress.CreateAllGroupsAddress();
									break;
							    case AddressType.GroupAddress:
									address = CreateGroupAddress(addressStrings[0]);
									break;
                            }
                        }
                    }
				}
			}
			catch (System.Exception )
			{
                return null;
			}
			return address;
		}

		public override string ToString()
		{
			//Return the cached string to improve performance
			if (string.IsNullOrEmpty(cachedTostring))
			{
				// An empty string counts as "not cached" too, so the text is rebuilt on every call
				// until it is non-empty.
				cachedTostring = Prefix + FullName;
			}
			return cachedTostring;
		}

		public virtual string ToStringWithoutNodeName()
		{
			return Prefix + FullNameWithoutNodeName;
		}

        internal static AddressSubtypes GetAddressSubtypeFromString(string prefix)
        {
            //Because of the complexity of the code, let's use a naming convention
            //and use enum.parse - much easier for maintenance
            AddressSubtypes result;
            // The parse is case-sensitive and matches enum names. Numeric text such as "3" also
            // succeeds, even when no member has that value.
            if (Enum.TryParse(prefix, out result))
                return result;
            else
                return BELROBEX.Common.AddressSubtypes.Unknown;
        }

        #region equals and hash code

        /// <summary>
        /// Two addresses are equal when they have the same type and equal parent chains, and then
        /// either the same id other than -1 or the same non-empty name. An address known by id and
        /// one known only by name never match. Subtype and Number are ignored, so any two roots are
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
			Address address =  obj as Address ;
            if (address != null && AddressType == address.AddressType)
            {
                if (AddressType ==  BELROBEX.Common.AddressType.RootAddress)
                    return true;
                //If parents are both null, or both non-null and equal
                else if ((ParentAddress == null && address.ParentAddress == null)
                    || (ParentAddress != null && ParentAddress.Equals(address.ParentAddress)))
                {
                    if (Id == address.Id && Id != -1)
                        return true;
                    else if (HasName && address.HasName
                             && Name.Equals(address.Name))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The hash is taken from ToString, which includes the subtype, the parent chain and names.
        /// Two addresses that Equals treats as the same, one by id and one by name, can therefore
        /// hash differently, which breaks lookups in dictionaries and hash sets.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Checks if a provided address is contained in this instance.
        /// For example port address contains NE address with its hierarchy. 
        /// Network element address contains physical link address.
        /// This method checks if the "childAddress" is a child for this instance. The input address
        /// could be in different forms (ex., with name, with id). it doesn't matter
        /// </summary>
        /// <param name="childAddress"></param>
        /// <returns></returns>
        public bool Contains(Address childAddress)
        {
            // Moves up from childAddress comparing each ancestor with this address, so an address
            // always contains itself.
            bool contains = Equals(childAddress);
            while (!contains && childAddress.HasParentAddress)
            {
                childAddress = childAddress.ParentAddress;
                contains = childAddress.Equals(this);
            }
            return contains;
        }

        #endregion

        #region Barrel methods
        #region Port creation

        /// <summary>
        /// Creates a generic PortAddress
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="cardId"></param>
        /// <param name="portId"></param>
        /// <returns></returns>
        public static Address CreatePortAddress(
            int nodeId, 
            int cardId,
            int portId)
        {
            return CreatePortAddress(nodeId, cardId, portId, AddressSubtypes.PORT);
        }

        /// <summary>
        /// Creates a generic PortAddress
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="cardId"></param>
        /// <param name="portId"></param>
		/// <param name="portType"></param>
		/// <returns></returns>
        public static Address CreatePortAddress(
            int nodeId, 
            int cardId,
            int portId,
            AddressSubtypes portType)
        {
            return new Address(AddressType.PortAddress)
            {
                ParentAddress = CreateCardAddress(nodeId,cardId),
                Id = portId,
                addressSubtype = portType
            };
        }

		/// <summary>
		/// Create Address for a Physical or Logical Port object.
		/// </summary>
		/// <param name="nodeId"></param>
		/// <param name="portId"></param>
		/// <returns></returns>
		public static Address CreatePortAddress(int nodeId, int portId)
			=> CreatePortAddress(nodeId, portId,
				 BELROBEX.Common.AddressSubtypes.PORT);

		public static Address CreatePortAddress(
			int nodeId,
            int portId,
            AddressSubtypes portType)
			=> new Address(AddressType.PortAddress)
			{
				ParentAddress = CreateNodeAddress(nodeId),
				Id = portId,
				addressSubtype = portType
			};
		
		/// <summary>
		/// Creates a child generic Port address given the port name
		/// </summary>
		/// <param name="nodeName"></param>
		/// <param name="portName"></param>
		/// <returns></returns>
		public static Address CreatePortAddress(string nodeName, string portName)
		{
			return CreatePortAddress(nodeName, portName, AddressSubtypes.PORT);
		}

		/// <summary>
		/// Creates a child generic Port address given the port name
		/// </summary>
		/// <param name="nodeName"></param>
		/// <param name="portName"></param>
		/// <param name="portType"></param>
		/// <returns></returns>
		public static Address CreatePortAddress(string nodeName, string portName, AddressSubtypes portType)
		{
			return new Address(BELROBEX.Common.AddressType.PortAddress)
			{
				ParentAddress = CreateNodeAddress(nodeName), 
				Name = portName,
				addressSubtype = portType
			};
		}

		/// <summary>
		/// Creates the port address.
		/// </summary>
		/// <param name="parentAddress">The parent address.</param>
		/// <param name="portId">The port id.</param>
		/// <param name="portName">Name of the port.</param>
		/// <param name="portNumber">The port number.</param>
		/// <returns></returns>
		public static Address CreatePortAddress(
			Address parentAddress, 
			int		portId, 
			string	portName, 
			int		portNumber)
			=> CreatePortAddress(parentAddress, portId, portName, portNumber,
				 BELROBEX.Common.AddressSubtypes.PORT);

		public static Address CreatePortAddress(
			Address parentAddress,
			string portName)
			=> CreatePortAddress(parentAddress, -1, portName, -1,
				 BELROBEX.Common.AddressSubtypes.PORT);

		/// <summary>
		/// Creates the port address.
		/// </summary>
		/// <param name="parentAddress">The parent address.</param>
		/// <param name="portId">The port id.</param>
		/// <param name="portName">Name of the port.</param>
		/// <param name="portNumber">The port number.</param>
        /// <param name="portType"></param>
		/// <returns></returns>
		public static Address CreatePortAddress(
			Address parentAddress,
			int portId, 
			string portName, 
			int portNumber,
            AddressSubtypes portType)
			=> new Address(AddressType.PortAddress)
			{
				ParentAddress = parentAddress,
				Id = portId,
				Name = portName,
				Number = portNumber,
				addressSubtype = portType
			};

		/// <summary>
		/// Used to get a copy of port address
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		public static Address CreatePortAddress(Address address)
		{
			return CreatePortAddress(address,AddressSubtypes.PORT);
		}

		/// <summary>
		/// Used to get a copy of port address including the port type
		/// </summary>
		/// <param name="address"></param>
		/// <param name="portType"></param>
		/// <returns></returns>
		public static Address CreatePortAddress(Address address,AddressSubtypes portType)
		{
            // This is a shallow copy. The parent is shared with the source address, not cloned.
            return new Address(AddressType.PortAddress)
            {
                ParentAddress = address.ParentAddress,
                Number = address.Number,
                Name = address.Name,
                Id = address.Id,
                addressSubtype = portType
            };
		}
		#endregion

		#region Node creation

		/// <summary>
		/// Method to create a node address
		/// </summary>
		/// <param name="nodeId"></param>
		/// <returns></returns>
		public static Address CreateNodeAddress(int nodeId)
		{
			return new Address(AddressType.NodeAddress)
			{
				ParentAddress = new Address(AddressType.RootAddress), 
				Id = nodeId
			};
		}

		public static Address CreateNodeAddress(string nodeName)
		{
			return new Address(BELROBEX.Common.AddressType.NodeAddress)
			{
				ParentAddress = new Address(AddressType.RootAddress), 
				Name = nodeName
			};
		}

		public static Address CreateNodeAddress(int nodeId, string nodeName)
		{
			return new Address(AddressType.NodeAddress)
			{
				ParentAddress = new Address(AddressType.RootAddress), 
				Id = nodeId, 
				Name = nodeName
			};
		}

		public static Address CreateNodeAddress(Address address)
		{
			return new Address(BELROBEX.Common.AddressType.NodeAddress)
			{
				ParentAddress = new Address(AddressType.RootAddress), 
				Id = address.Id, 
				Name = address.Name
			};
		}
		#endregion

		#region Card Creation
		public static Address CreateCardAddress(int nodeId, int cardId)
		{
			return new Address(AddressType.CardAddress)
			{
				ParentAddress = CreateNodeAddress(nodeId),
				Id = cardId
			};
		}

		public static Address CreateCardAddress(string nodeName, string cardName)
		{
			return new Address(AddressType.CardAddress)
			{
				ParentAddress = CreateNodeAddress(nodeName), 
				Name = cardName
			};
		}

		public static Address CreateCardAddress(Address nodeAddress, string cardName)
		{
			return new Address(AddressType.CardAddress)
			{
				ParentAddress = nodeAddress, 
				Name = cardName
			};
		}

		public static Address CreateCardAddress(Address nodeAddress, int cardId)
		{
			return new Address(AddressType.CardAddress)
			{
				ParentAddress = nodeAddress, 
				Id = cardId
			};
		}
		#endregion

		#region ELAN
		public static Address CreateExternalLanAddress(int externalLanId)
		{
			return new Address(AddressType.ExternalLanAddress)
			{
				Id = externalLanId,
				addressSubtype = AddressSubtypes.ELAN
			};
		}

		public static Address CreateExternalLanAddress(string externalLanName)
		{
			return new Address(AddressType.ExternalLanAddress)
			{
				Name = externalLanName,
				addressSubtype = AddressSubtypes.ELAN
			};
		}

		public static Address CreateExternalLanAddress(int externalLanId, string externalLanName)
		{
			return new Address(AddressType.ExternalLanAddress)
			{
				Id = externalLanId, 
				Name = externalLanName,
				addressSubtype = AddressSubtypes.ELAN
			};
		}

		public static Address CreateExternalLanAddress(AddressSubtypes elanType, int externalLanId)
		{
			return new Address(AddressType.ExternalLanAddress)
			{
				Id = externalLanId, 
				addressSubtype = elanType
			};
		}

		public static Address CreateExternalLanAddress(
			AddressSubtypes elanType, 
			string externalLanName)
		{
			return new Address(AddressType.ExternalLanAddress)
			{
				Name = externalLanName, 
				addressSubtype = elanType
			};
		}

		public static Address CreateExternalLanAddress(
			AddressSubtypes elanType, 
			int externalLanId, 
			string externalLanName)
		{
			return new Address(AddressType.ExternalLanAddress)
			{
				Id = externalLanId, 
				Name = externalLanName,
				addressSubtype = elanType
			};
		}
		#endregion

		#region Service

		public static Address CreateServiceAddress(
			int serviceId, 
			string serviceName, 
			AddressSubtypes subType)
		{
			Address address = new Address(AddressType.ServiceAddress);
			address.addressSubtype = subType;
			address.Id = serviceId;
			address.Name = serviceName;
			return address;
		}

		public static Address CreateServiceAddress(int serviceId, AddressSubtypes subType)
		{
			return CreateServiceAddress(serviceId, null, subType);
		}

		public static Address CreateServiceAddress(string serviceName, AddressSubtypes subType)
		{
			return CreateServiceAddress(-1, serviceName, subType);
		}

		public static Address CreateServiceAddress(
			int serviceId, 
			int serviceTypeId, 
			string serviceTypeName, 
			string serviceName, 
			AddressSubtypes subType)
		{
			return new Address(AddressType.ServiceAddress)
			{
				ParentAddress = CreateServiceTypeAddress(serviceTypeId, serviceTypeName),
				addressSubtype = subType,
				Id = serviceId,
				Name = serviceName
			};
		}

		/// <summary>
		/// Creates an address identified by ID only
        /// Id is the service id
		/// </summary>
		/// <param name="serviceId"></param>
		/// <returns></returns>
		public static Address CreateServiceAddress(int serviceId)
		{
			return CreateServiceAddress(serviceId, null, AddressSubtypes.Unknown);
		}
		
		/// <summary>
		/// Creates an address containing a typeId and Id only
		/// </summary>
		/// <param name="serviceTypeId"></param>
		/// <param name="serviceId"></param>
		/// <returns></returns>
		public static Address CreateServiceAddress(int serviceTypeId,int serviceId)
		{
			// The argument order swaps here: the type id comes first in this overload but second
			// in the one it calls.
			return CreateServiceAddress(serviceId,serviceTypeId, "", "",AddressSubtypes.Unknown);
		}

		public static Address CreateServiceAddress(
			int serviceId, 
			int serviceTypeId, 
			string serviceTypeName, 
			string serviceName)
		{
			return CreateServiceAddress(serviceId, serviceTypeId, serviceTypeName, serviceName, AddressSubtypes.Unknown);
		}

		public static Address CreateServiceAddress(int serviceId, string serviceTypeName, string serviceName, AddressSubtypes subType)
		{
			return new Address(AddressType.ServiceAddress)
			{
				ParentAddress = new Address(AddressType.ServiceAddress)
				{
					Name = serviceTypeName
				},
				addressSubtype = subType,
				Id = serviceId,
				Name = serviceName
			};
		}

		public static Address CreateServiceAddress(string serviceTypeName, string serviceName, AddressSubtypes subtype)
		{
			return CreateServiceAddress(-1, -1, serviceTypeName, serviceName,subtype);
		}

		public static Address CreateServiceTypeAddress(int serviceTypeId, string serviceTypeName)
		{
			return new Address(AddressType.ServiceAddress)
			{
				Id = serviceTypeId, 
				Name =  serviceTypeName
			};
		}
		#endregion

		#region Rights
		/// <summary>
		/// Create an address for a right.
		/// </summary>
		/// <param name="staticRightName">The static right name.</param>
		/// <returns>Address.</returns>
		public static Address CreateRightAddress(string staticRightName)
		{
			return new Address(AddressType.RightAddress)
			{
				Name = staticRightName // StaticRight Name
			};
		}			
		#endregion

		#region OMS element
		public static Address CreateOmsAddress(string omsNetworkElementName)
		{
			return new Address(AddressType.OmsAddress)
			{
				Name = omsNetworkElementName // NE Name
			};
		}
		#endregion

		#region Protocol
		public static Address CreateProtocolTypeAddress(string protocolType)
		{
			return new Address(AddressType.ProtocolAddress)
			{
				Name = protocolType
			};
		}

		public static Address CreateProtocolTypeAddress(string protocolType, int protocolTypeId)
		{
			return new Address(AddressType.ProtocolAddress)
			{
				Name = protocolType,
                Id = protocolTypeId
			};
		}

		public static Address CreateProtocolAddress(int protocolId)
		{
			return new Address(AddressType.ProtocolAddress)
			{
				Id = protocolId
			};
		}

		public static Address CreateProtocolAddress(string protocolType, string protocolName)
		{
			return new Address(AddressType.ProtocolAddress)
			{
				ParentAddress = new Address(AddressType.ProtocolAddress) 
				{
					Name = protocolType
				},
				Name = protocolName
			};
		}

		public static Address CreateProtocolAddress(Address protocolBaseAddress,AddressSubtypes subtype)
		{
			Address newAddress = new Address(protocolBaseAddress);
		    if (newAddress.ParentAddress != null)
		    {
		        // Sets the subtype on the cloned parent too, so a protocol and its type print the
		        // same prefix, such as APPLICATION.
		        newAddress.ParentAddress.AddressSubtype = subtype;
		    }
		    
			newAddress.AddressSubtype = subtype;
			return newAddress;
		}
		
		public static Address CreateApplicationAddress(Address protocolBaseAddress)
		{
			return CreateProtocolAddress(protocolBaseAddress,AddressSubtypes.APPLICATION);
		}

		public static Address CreateProtocolAddress(
            int protocolId, 
            int protocolTypeId,
            string protocolType, 
            string protocolName)
		{
			return new Address(AddressType.ProtocolAddress)
			{
				ParentAddress = new Address(AddressType.ProtocolAddress) 
				{
					Name = protocolType,
					Id = protocolTypeId
				},
				Name = protocolName,
				Id = protocolId
			};
		}

		/// <summary>
		/// A protocol type is a top-level protocol address with a name, the parent made by
		/// CreateProtocolAddress(type, name).
		/// </summary>
		public bool IsProtocolTypeAddress
			=> this.AddressType == AddressType.ProtocolAddress && !this.HasParentAddress && !string.IsNullOrEmpty(this.Name);

        public bool IsServiceTypeAddress
            => this.AddressType == AddressType.ServiceAddress && !this.HasParentAddress &&
                !string.IsNullOrEmpty(this.Name)
                && this.AddressSubtype != AddressSubtypes.VLAN &&
                this.AddressSubtype != AddressSubtypes.CHANNEL;

		public bool IsVirtualLanAddress
			=> this.AddressType == AddressType.ServiceAddress && (
				this.AddressSubtype == AddressSubtypes.VLAN || this.AddressSubtype == AddressSubtypes.CHANNEL);

		public string ProtocolType => addressType == AddressType.ProtocolAddress
				? (HasParentAddress ? ParentAddress : this).Name
				: "";
		#endregion

		#region Link

		public static LinkAddress CreateLinkAddress(Address firstEndPoint, Address secondEndPoint)
		{
			return new LinkAddress(firstEndPoint, secondEndPoint);
		}

		public static Address CreateLinkAddress(string firstEndPoint, string secondEndPoint)
		{
			// When either end fails to parse, FromString returns null and that end is passed on as
			// null.
			return new LinkAddress(FromString(firstEndPoint), FromString(secondEndPoint));
		}

		public static Address CreateLinkAddress(string linkName)
		{
			return new LinkAddress(linkName);
		}
		#endregion

		#region Port String

		public static bool IsPortAddress(string portAddress)
		{
			int indexPrefixSeparator = portAddress.IndexOf(PREFIXSEPARATOR);
			// Requires a non-empty prefix and a case-sensitive match on any alias of the port
			// type, such as PORT or LAG.
			if (indexPrefixSeparator > 0)
			{
				string addressType = portAddress.Substring(0, indexPrefixSeparator);
				if (StringToPrefix.ContainsKey(addressType) && StringToPrefix[addressType] == AddressType.PortAddress)
					return true;
			}
			return false;	//otherwise
		}
		#endregion

        #region Measurement
        /// <summary>
        /// Create an address to a measurement.
        /// </summary>
        /// <param name="measurementName">The measurement name.</param>
        /// <returns>Address.</returns>
        public static Address CreateMeasurementAddress(string measurementName)
        {
            return new Address(AddressType.MeasurementAddress) {
                Name = measurementName
            };
		}
        /// <summary>
        /// Create an address to a result.
        /// </summary>
        /// <param name="measurementName">The measurement name.</param>
        /// <param name="resultId">The result id.</param>
        /// <returns>Address.</returns>
		public static Address CreateResultAddress(string measurementName, int resultId)
		{
			return new Address(AddressType.ResultAddress)
			{
				ParentAddress = CreateMeasurementAddress(measurementName),
				Id = resultId
			};
		}

        /// <summary>
        /// Create a result address given the parentaddress and the resultid.
        /// </summary>
        /// <param name="parentAddress"></param>
        /// <param name="resultId"></param>
        /// <returns></returns>
        public static Address CreateResultAddress(Address parentAddress, int resultId)
        {
            return new Address(AddressType.ResultAddress)
            {
                ParentAddress = parentAddress,
                Id = resultId
            };
        }
        #endregion

		#region Group
		/// <summary>
		/// Create an address to a group.
		/// </summary>
		/// <param name="groupName">The group name.</param>
		/// <param name="groupId">The group id.</param>
		/// <param name="number">The group letter number (0 = A, 1 = B ...)</param>
		/// <returns>Address.</returns>
		public static Address CreateGroupAddress(string groupName, int groupId, int number)
		{
			return new Address(AddressType.GroupAddress)
			{
				Name = groupName,
				Id = groupId,
				Number = number
			};
		}
		/// <summary>
		/// create an addreess to a group
		/// </summary>
		/// <param name="groupName"></param>
		/// <param name="groupId"></param>
		/// <returns></returns>
		public static Address CreateGroupAddress(string groupName, int groupId)
		{
			return CreateGroupAddress(groupName, groupId, -1);
		}
		/// <summary>
		/// Create an address to a group.
		/// </summary>
		/// <param name="groupName">The group name.</param>
		/// <returns>Address.</returns>
		public static Address CreateGroupAddress(string groupName)
		{
			return CreateGroupAddress(groupName, -1, -1);
		}
		#endregion

		public virtual int CompareTo(Address other)
		{
			// Orders addresses by ordinal-insensitive culture comparison of their string forms.
			// Throws when other is null.
			return ToString().CompareTo(other.ToString());
		}

		#endregion
	}
}
