/*
 * A property container that binds protocol settings to one or more network elements and to the
 * protocols that own it, and stores itself in the configuration database. One constructor path
 * takes elements and properties directly and marks the object dirty so it gets written; the
 * database-id path leaves elements and properties to be filled by Deserialize. Successful property
 * changes notify every owning protocol not in the measured model, and marking the object dirty
 * registers it with the owner protocol. Owning protocols are re-sorted by a dependency comparer
 * before being read, and the first one is treated as the owner. Serialize inserts the record if
 * needed, syncs protocol joins for shared elements and then writes properties; Deserialize
 * resolves linked elements and has the owner protocol create property objects before their values
 * load.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.Protocol
{
	class ProtocolDependentElement : NCPropertyContainer, IProtocolDependentElement
	{
		private readonly INetworkElementContainer networkConfigurator;
		private readonly List<IElementNc> networkElements;

		/// <summary>
		/// Kept sorted on read so that index 0 is the owner; only a shared element may hold more
		/// than one entry (see AddProtocol).
		/// </summary>
		private readonly List<INCProtocol> owningProtocols = null;
		private bool shared = false;

		/// <summary>
		/// Single-element shortcut that wraps the element in a one-item list and delegates to the
		/// list constructor.
		/// </summary>
		public ProtocolDependentElement(INetworkElementContainer nc, INCProtocol protocol, IElementNc elementNc, IEnumerable<BELROBEX.Common.IProperty> properties, bool shared)
			: this(nc, protocol, new List<IElementNc>() { elementNc }, properties, shared)
		{

		}

		public ProtocolDependentElement(INetworkElementContainer nc, INCProtocol protocol, IEnumerable<IElementNc> networkElements
			, IEnumerable<BELROBEX.Common.IProperty> properties, bool shared)
			: base(ConfigDbAccess.PropertyHandlerType.ProtocolPropertyContainerPropertyHandler)
		{
			owningProtocols = new List<INCProtocol>() { protocol };
			// Copied so that later changes to the caller's collection do not alter this element's
			// list.
			this.networkElements = new List<IElementNc>(networkElements);
			this.networkConfigurator = nc;
			InsertPropertyList(properties);
			this.shared = shared;
			// Set last, after owningProtocols is filled, so the Dirty setter can register this
			// object with its owner protocol.
			Dirty = true;
		}

		/// <summary>
		/// Loading path: only the id, the owner and the container are set, the element list starts
		/// empty and no properties exist until Deserialize. Dirty is not set here.
		/// </summary>
		public ProtocolDependentElement(INetworkElementContainer nc, INCProtocol protocol, int databaseId)
			:base(ConfigDbAccess.PropertyHandlerType.ProtocolPropertyContainerPropertyHandler)
		{
			this.networkElements = new List<IElementNc>();
			owningProtocols = new List<INCProtocol>() { protocol };
			DatabaseId = databaseId;
			this.networkConfigurator = nc;
		}

		private void InsertPropertyList(IEnumerable<BELROBEX.Common.IProperty> properties)
		{
			// Every entry must be an INCProperty because the loop casts it; each property gets
			// this container as its parent before being added.
			foreach (BELROBEX.NetworkConfigurator.PropertyContainer.INCProperty p in properties)
			{
				p.SetParent(this);
				AddProperty(p);
			}
		}

		#region IProtocolDependentElement Members

		/// <summary>
		/// Notifications go out only when the base set succeeds; each owning protocol, in sorted
		/// order, is told through its address unless it is flagged as a measured model.
		/// </summary>
		public override bool SetPropertyValue<T>(string propertyName, T newValue, ref BELROBEX.Common.MethodResult result)
		{
			bool ret = base.SetPropertyValue(propertyName, newValue, ref result);
			if (ret)
			{
				foreach (INCProtocol p in ProtocolList)
				{
					if (!p.MeasuredModel)
					{
						p.NotificationHandlerProperties.ProtocolUpdated(p.Address);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Same notification rule as SetPropertyValue, applied to list-valued properties.
		/// </summary>
		public override bool SetPropertyValueList<T>(string propertyName, List<T> newValue, ref BELROBEX.Common.MethodResult result)
		{
			bool ret = base.SetPropertyValueList(propertyName, newValue, ref result);
			if (ret)
			{
				foreach (INCProtocol p in ProtocolList)
				{
					if (!p.MeasuredModel)
					{
						p.NotificationHandlerProperties.ProtocolUpdated(p.Address);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the first protocol after sorting, or null when no protocol owns this element.
		/// </summary>
		public INCProtocol OwnerProtocol
		{
			get
			{
				INCProtocol ret = null;
				if (owningProtocols.Count > 0)
				{
					SortOwningProtocols();

					ret = owningProtocols[0];
				}
				return ret;
			}
		}

		/// <summary>
		/// Sorts the list in place while holding a lock on the list itself.
		/// </summary>
		private void SortOwningProtocols()
		{
			lock (owningProtocols)
			{
				owningProtocols.Sort(new ProtocolDDMibAndReCreationDependencyComparer());
			}
		}

		/// <summary>
		/// Returns a sorted copy, so callers may iterate or change it without affecting ownership.
		/// </summary>
		public List<INCProtocol> ProtocolList
		{
			get
			{
				SortOwningProtocols();
				return new List<INCProtocol>(owningProtocols);
			}
		}

		/// <summary>
		/// Yields an element only when exactly one is linked; with zero or several elements it
		/// returns null.
		/// </summary>
		public IElementNc NcElement
		{
			get
			{
				IElementNc element = null;
				if (this.networkElements.Count == 1)
				{
					element = networkElements[0];
				}
				return element;
			}
		}

		public bool Shared
		{
			get
			{
				return this.shared;
			}
		}

		#endregion

		public override bool Dirty
		{
			get
			{
				return base.Dirty;
			}
			set
			{
				// The base flag is set first; only when the object is dirty and has an owner is
				// that owner told. Clearing the flag sends no notice.
				base.Dirty = value;
				if (Dirty && OwnerProtocol != null)
				{
					OwnerProtocol.SetPDEDirty(this, true);
				}
			}
		}

		public List<IElementNc> NetworkElements
		{
			get
			{
				// A copy, so callers cannot change the linked elements through it.
				return new List<IElementNc>(networkElements);
			}
		}

		/// <summary>
		/// Puts the replacement at the original's position to keep element order; if the original
		/// is absent nothing happens, and Dirty is not changed either way.
		/// </summary>
		public void ReplacePort(BELROBEX.NetworkConfigurator.Layer2.INCPort origial, BELROBEX.NetworkConfigurator.Layer2.INCPort replaced)
		{
			if (networkElements.Contains(origial))
			{
				int index = networkElements.IndexOf(origial);
				networkElements.Remove(origial);
				networkElements.Insert(index, replaced);
			}
		}

		/// <summary>
		/// True only if every linked element relates to the loadable element, so an empty element
		/// list yields true.
		/// </summary>
		public bool IsRelatedToLoadableElement(ILoadableElementNC loadableElement)
		{
			foreach (IElementNc element in networkElements)
			{
				if (!element.IsRelatedToLoadableElement(loadableElement))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Compares by count and containment of addresses, not as a multiset: own elements [A, B]
		/// against [B, A] gives true, and own [A, A] against [A, B] also gives true.
		/// </summary>
		public bool IsDependentElementFor(List<BELROBEX.Common.Address> dependentElements)
		{
			bool ret = false;
			if (this.networkElements.Count == dependentElements.Count)
			{
				ret = true;
				foreach (IElementNc element in this.networkElements)
				{
					if (!dependentElements.Contains(element.Address))
					{
						ret = false;
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Converts the elements to their addresses and reuses the address-based comparison.
		/// </summary>
		public bool IsDependentElementFor(ICollection<IElementNc> dependentElements)
		{
			List<BELROBEX.Common.Address> deAdresses = new List<BELROBEX.Common.Address>();
			foreach (var e in dependentElements)
			{
				deAdresses.Add(e.Address);
			}
			return IsDependentElementFor(deAdresses);
		}

		/// <summary>
		/// Compares interface references, so a different object with the same address does not
		/// match.
		/// </summary>
		public bool IsDependentOnNetworkElement(IElementNc element)
		{
			bool ret = false;
			foreach (IElementNc networkElement in this.NetworkElements)
			{
				if (networkElement == element)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Checks by reference identity whether the protocol is among the owners, without sorting
		/// the list.
		/// </summary>
		public bool IsDependentOn(INCProtocol protocol)
		{
			bool ret = false;
			foreach (INCProtocol p in this.owningProtocols)
			{
				if (p == protocol)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		public override BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess.PropertyHandlerType GetDatabasePropertyHandlerId()
		{
			return ConfigDbAccess.PropertyHandlerType.ProtocolPropertyContainerPropertyHandler;
		}

		/// <summary>
		/// A protocol is accepted only when this element is shared or has no owner yet; a protocol
		/// already present is ignored without error. A refused add leaves the list unchanged and
		/// records an error in result.
		/// </summary>
		public void AddProtocol(INCProtocol protocol, ref MethodResult result)
		{
			if (Shared || this.owningProtocols.Count==0)
			{
				if (!owningProtocols.Contains(protocol))
				{
					this.owningProtocols.Add(protocol);
					SortOwningProtocols();
					// Marks the object dirty, which also notifies whichever protocol is now first
					// after sorting.
					Dirty = true;
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.dependentElementNeedsToBeSharedToAddProtocol, new object[] { this }));
			}
		}

		/// <summary>
		/// Does nothing when the protocol is not an owner; otherwise it marks the object dirty,
		/// which notifies the remaining owner rather than the removed one.
		/// </summary>
		public void RemoveProtocol(INCProtocol protocol)
		{
			if (this.owningProtocols.Contains(protocol))
			{
				this.owningProtocols.Remove(protocol);
				foreach (BELROBEX.NetworkConfigurator.IElementNc networkElement in NetworkElements)
				{
					// The protocol is disabled on an element only when none of that protocol's
					// dependent elements still lists the element.
					if (!protocol.DependentElements.Any(pde => pde.NetworkElements.Contains(networkElement)))
					{
						networkElement.DisableProtocol(protocol);
					}
				}

				Dirty = true;
			}
		}

		/// <summary>
		/// Builds the database record from the shared flag and one link per element kind; card,
		/// port and node addresses all go into the network-element link. If several elements share
		/// a kind, the last one wins, and other address types are ignored. Each element must also
		/// be an INCPropertyContainer for the cast to work.
		/// </summary>
		internal Belrobex_Protocol_Property_Container GetDatabaseComponent()
		{
			Belrobex_Protocol_Property_Container propertyContainer = new Belrobex_Protocol_Property_Container();
			propertyContainer.ProtProp_Shared = Shared;
			foreach (var v in this.NetworkElements)
			{
				switch (v.AddressType)
				{
					case BELROBEX.Common.AddressType.CardAddress:
					case BELROBEX.Common.AddressType.PortAddress:
					case BELROBEX.Common.AddressType.NodeAddress:
						{
							propertyContainer.Lnk_Belrobex_NetworkElements = ((INCPropertyContainer)v).DatabaseId;
							break;
						}
					case BELROBEX.Common.AddressType.ServiceAddress:
						{
							propertyContainer.Lnk_Belrobex_Services = ((INCPropertyContainer)v).DatabaseId;
							break;
						}
					case BELROBEX.Common.AddressType.ExternalLanAddress:
						{
							propertyContainer.Lnk_Belrobex_Connections = ((INCPropertyContainer)v).DatabaseId;
							break;
						}
					case BELROBEX.Common.AddressType.ProtocolAddress:
						{
							propertyContainer.Lnk_Belrobex_Protocols = ((INCPropertyContainer)v).DatabaseId;
							break;
						}
				}
			}
			return propertyContainer;
		}

		public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
		{
			bool exisitingProtocolsHeaveChanged = false;
			// Nothing is written unless the object is dirty.
			if (this.Dirty)
			{
				// A DatabaseId of -1 means no record exists yet, so one is inserted and its id
				// stored before the joins below need it.
				if (DatabaseId == -1)
				{
					Belrobex_Protocol_Property_Container propContainer = GetDatabaseComponent();
					DatabaseId = database.InsertProtPropContainer(transactionId, propContainer, ref result);
				}

				// Join rows are synced only for shared elements: each serialized owning protocol
				// is joined, and existing joins not listed in newProtocols are removed. The loop
				// casts every owner to NCProtocol.
				if (result.Success && this.Shared)
				{
					List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> exisitingProtocols = database.GetJoinedProtocolsForProtocolPropertyContainer(transactionId, DatabaseId, ref result);
					List<int> newProtocols = new List<int>();
					foreach (NCProtocol p in this.ProtocolList)
					{
						if (p.IsSerialized)
						{
							database.JoinProtocolAndProtocolPropertyContainer(transactionId, this.DatabaseId, p.DatabaseId, true, ref result);
							newProtocols.Add(p.ProtocolID);
						}
						else
						{
							// An owner that has no database row yet cannot be joined, so this flag
							// keeps the element dirty for a later pass.
							exisitingProtocolsHeaveChanged = true;
						}
					}
					foreach (Belrobex_Lt_Protocol_Prop_Containers_Protocol jtAP in exisitingProtocols)
					{
						if (!newProtocols.Contains(jtAP.Lnk_Belrobex_Protocols))
						{
							database.UnJoinProtocolAndProtocolPropertyContainer(transactionId, this.DatabaseId, jtAP.Lnk_Belrobex_Protocols, ref result);
						}
					}
				}

				if (result.Success)
				{
					// Properties are written only after the record and joins succeeded.
					base.Serialize(database, transactionId, ref result);
				}
			}
			// The object stays dirty only if some owning protocol was not yet serialized;
			// otherwise the flag is cleared, whatever the result.
			Dirty = exisitingProtocolsHeaveChanged;
		}

		/// <summary>
		/// deserializationInfo is positional: [0] the container record, [1] a map from id to
		/// network element record, [2] a map from that record to its address type name. Missing
		/// entries fall back to database reads.
		/// </summary>
		public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
		{
			// Deserialize Protocol data
			if (DatabaseId != -1)
			{
				Dictionary<int, Belrobex_Networkelement> nodeDictionary = deserializationInfo != null && deserializationInfo.Length > 1
					? deserializationInfo[1] as Dictionary<int, Belrobex_Networkelement> : null;
				Dictionary<Belrobex_Networkelement, string> nodeTypeDictionary = deserializationInfo != null && deserializationInfo.Length > 2
					? deserializationInfo[2] as Dictionary<Belrobex_Networkelement, string> : null;

				Belrobex_Protocol_Property_Container propertyContainer = null;

				if (deserializationInfo != null && deserializationInfo.Length > 0)
				{
					propertyContainer = deserializationInfo[0] as Belrobex_Protocol_Property_Container;
				}
				else
				{
					//NetworkElement has generated the PDEs and the protocol will deserialize them, so dictionary is not used.
					result.Clear();
					// The record is read from the database by DatabaseId, after clearing any
					// earlier errors.
					propertyContainer = database.GetProtPropContainer(BELROBEX.Common.Constants.ENTITY_ID_UNDEF, DatabaseId, ref result);
				}
				if (result.Success)
				{
					// The shared flag is restored before anything else, since it later shapes the
					// properties the owner creates.
					this.shared = propertyContainer.ProtProp_Shared;

					// Two lists: elements resolved directly by database id, and addresses still to
					// be resolved through the container.
					List<BELROBEX.Common.Address> tempToAdd = new List<BELROBEX.Common.Address>();
					List<IElementNc> tempNeToAdd = new List<IElementNc>();
					if (propertyContainer.Lnk_Belrobex_NetworkElements != null)
					{
						result.Clear();
						int? parentId = Constants.ENTITY_ID_UNDEF;
						int? neDatabaseNumber = Constants.ENTITY_ID_UNDEF;
						string neName = string.Empty;
						string neType = string.Empty;
						string addressType = string.Empty;

						// Uses the cached maps when both were supplied and hold the linked id;
						// otherwise the database fills the ref values.
						if (nodeDictionary != null && nodeTypeDictionary != null &&
							nodeDictionary.ContainsKey(propertyContainer.Lnk_Belrobex_NetworkElements.Value))
						{
							Belrobex_Networkelement n = nodeDictionary[propertyContainer.Lnk_Belrobex_NetworkElements.Value];
							addressType = nodeTypeDictionary[n];
							parentId = n.Lnk_Belrobex_NetworkElements;
							neDatabaseNumber = n.NetworkElement_Number;
							neName = n.NetworkElement_Name;
						}
						else
						{
							database.GetNetworkElementData(BELROBEX.Common.Constants.ENTITY_ID_UNDEF, propertyContainer.Lnk_Belrobex_NetworkElements.Value,
												ref parentId, ref neDatabaseNumber, ref neName, ref neType, ref addressType, ref result);
						}

						if (result != null)
						{
							// Card, port and node links are resolved by the linked record's
							// database id, with deserializationInfo passed along for lookups.
							if (addressType == BELROBEX.Common.AddressType.PortAddress.ToString() || addressType == BELROBEX.Common.AddressType.CardAddress.ToString() || addressType == BELROBEX.Common.AddressType.NodeAddress.ToString())
							{
								IElementNc newElement = this.networkConfigurator.FindElementByDatabaseId<IElementNc>(propertyContainer.Belrobex_Networkelement,
																		deserializationInfo, database);
								// A missing element is logged and recorded as an error, but
								// deserializing continues with the other links.
								if (newElement == null)
								{
									Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Error while deserializing service {0}: Can't find network element (id={1})", this, propertyContainer.Lnk_Belrobex_NetworkElements);
									result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, propertyContainer.Lnk_Belrobex_NetworkElements));
								}
								else
								{
									tempNeToAdd.Add(newElement);
								}
							}
							else if (addressType == BELROBEX.Common.AddressType.NodeAddress.ToString())
							{
								tempToAdd.Add(BELROBEX.Common.Address.CreateNodeAddress(propertyContainer.Lnk_Belrobex_NetworkElements.Value));
							}
						}
					}

					// Service, connection and protocol links are turned into addresses, which are
					// resolved below.
					if (propertyContainer.Lnk_Belrobex_Services != null)
					{
						tempToAdd.Add(BELROBEX.Common.Address.CreateServiceAddress(propertyContainer.Belrobex_Service.Lnk_Belrobex_Service_Types, propertyContainer.Lnk_Belrobex_Services.Value));
					}

					if (propertyContainer.Lnk_Belrobex_Connections != null)
					{
						tempToAdd.Add(BELROBEX.Common.Address.CreateExternalLanAddress(propertyContainer.Lnk_Belrobex_Connections.Value));
					}

					if (propertyContainer.Lnk_Belrobex_Protocols != null)
					{
						tempToAdd.Add(BELROBEX.Common.Address.CreateProtocolAddress(propertyContainer.Lnk_Belrobex_Protocols.Value));
					}

					// Elements found by id are added first, then those found by address, which
					// fixes their order in networkElements.
					foreach (var newElement in tempNeToAdd)
					{
						this.networkElements.Add(newElement);
					}

					foreach (var addr in tempToAdd)
					{
						IElementNc newElement = this.networkConfigurator.FindElement<IElementNc>(addr);

						if (newElement != null)
						{
							this.networkElements.Add(newElement);
						}
						else
						{
							// An address that cannot be resolved is recorded as an error; the
							// elements that were found are still added.
							result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, addr.ToString()));
						}
					}
				}
			}
			else
			{
				// A DatabaseId of -1 means there is no record to read.
				result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, "Invalid database ID while deserializing"));
			}

			if (result.Success)
			{
				// Only after success does the owner protocol create property objects matching the
				// resolved elements and the shared flag; base.Deserialize then loads their values.
				var newProperties = this.OwnerProtocol.CreatePropertiesForDependentElement(this.NetworkElements, this.Shared);
				this.InsertPropertyList(newProperties);
				base.Deserialize(database, ref result);
			}
		}

		public override string ToString()
		{
			// Formats as "PDE (owner -> elements)", listing the elements comma-separated.
			return string.Format("PDE ({0} -> {1})", OwnerProtocol, NetworkElements.ToCommaSeparatedString());
		}

		#region Logic functions
		/// <summary>
		/// Reads a string property as a table: rows split by firstDelimiter, blank rows skipped,
		/// and each row's columnNumber field, split by secondDelimiter, converted to T. Example:
		/// "1;a|2;b" with '|' and ';' and column 0 gives [1, 2] for int. If the read fails an empty
		/// list is returned; a row with too few fields throws IndexOutOfRangeException.
		/// </summary>
		public List<T> GetListFromStringTable<T>(string tableName, char firstDelimiter, char secondDelimiter, int columnNumber, ref MethodResult result)
			where T : new()
		{
			List<T> retList = new List<T>();
			String strtable = "";

			strtable = GetPropertyValue<String>(tableName, ref result);
			if (result.Success)
			{
				String[] TableLines = strtable.Split(firstDelimiter);
				foreach (String sLine in TableLines)
				{
					if (sLine.Trim().Length > 0)
					{
						String id = sLine.Split(secondDelimiter)[columnNumber];
						retList.Add(id.ToType<T>());
					}
				}
			}

			return retList;
		}

		#endregion
		/// <summary>
		/// Returns the first linked element of type T, in list order, or default(T) when none
		/// matches.
		/// </summary>
		public T GetNetWorkElement<T>() where T: IElementNc
		{
			T iElem = default(T);
			foreach (var element in this.NetworkElements)
			{
				if (element is T)
				{
					iElem = (T)element;
					break;
				}
			}
			return iElem;
		}
	}
}
