/*
 * Base class for a protocol type element that stands for every protocol of one type name in a
 * network element container. Protocols are found by filtering the container's protocol list, and
 * that same list drives child lookup, involved-node collection for scenario loading, name-clash
 * checks and tracing. Saving inserts a database row only while DatabaseId is -1 and then hands off
 * to the base; loading first looks the row up by type name. Subclasses supply default protocols,
 * wizard data, element loading and MIB property names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using static BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Protocol {
	public abstract class ProtocolType : ElementNc, IProtocolType {

		private INetworkElementContainer nc;
		private string typeName;

		public ProtocolType(INetworkElementContainer nc, string protocolType) : base(PropertyHandlerType.ProtocolTypePropertyHandler, useDelayedPropertyObjectInit: true) {
			this.nc = nc;
			this.typeName = protocolType;
		}

		public INetworkElementContainer NetworkConfigurator => this.nc;

		public string ProtocolTypeName => this.typeName;

		public abstract List<INCProtocol> GetDefaultProtocol(IElementNc newElement);

		public abstract WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result);

		public abstract Scenario LoadElement(ILoadableElementNC node);

		public abstract List<string> GetSpecificDDMibPropertyNames();

		public virtual bool AllowMultipleProtocolsForElement => false;

		protected void RegisterProtocolWithNetworkConfigurator(INCProtocol protocol, ref MethodResult result) {
			NetworkConfigurator.AddElement(protocol, ref result);
		}

		/// <summary>
		/// Matching uses string equality on ProtocolType, so it is case-sensitive.
		/// </summary>
		public List<T> FindProtocols<T>(string protocolType) where T : class, INCProtocol {
			return FindProtocols<T>().Where(p => p.ProtocolType == protocolType).ToList();
		}

		public IEnumerable<T> FindProtocols<T>() where T : INCProtocol {
			return NetworkConfigurator.ProtocolList.OfType<T>();
		}

		/// <summary>
		/// Adds at most one protocolAlreadyExists error, tagged with the checked protocol's
		/// address. The reference check skips the protocol itself when it is already in the
		/// container. Name comparison is case-sensitive.
		/// </summary>
		public void CheckProtocolName(INCProtocol protocol, ref MethodResult result) {
			foreach (INCProtocol existingProtocol in FindProtocols<INCProtocol>(ProtocolTypeName)) {
				if (protocol != existingProtocol && protocol.Name.Equals(existingProtocol.Name)) {
					result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolAlreadyExists, protocol.Address));
					break;
				}
			}
		}

		public virtual INCProtocol GetExistingProtocolForSavedProtocol(INCProtocol savedProtocol) {
			return null;
		}

		#region ElementNC
		public override Address Address => Address.CreateProtocolTypeAddress(ProtocolTypeName, DatabaseId);
		public override string ElementName => ProtocolTypeName;

		/// <summary>
		/// Returns items only when ProtocolAddress is among the requested types. Protocols are
		/// matched by handler identity, not by type name, so protocols owned by another handler
		/// instance with the same name are left out. Addresses that are not a T are skipped.
		/// </summary>
		public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes) {
			List<T> children = new List<T>();

			if (addressTypes.Contains(AddressType.ProtocolAddress)) {
				foreach (NCProtocol protocol in NetworkConfigurator.ProtocolList) {
					if (protocol.ProtocolTypeHandler == this) {
						if (protocol.Address is T) {
							children.Add(protocol.Address as T);
						}
					}
				}
			}

			return children;
		}

		public override List<Address> GetUserManagementComponents() {
			List<Address> components = new List<Address>();

			//User assignments are only depending on the nodes.
			foreach (INode node in NetworkConfigurator.GetElements<INode>()) {
				components.AddRange(node.GetUserManagementComponents());
			}

			return components;
		}

		#endregion ElementNC

		#region Scenario Management

		public override List<INode> GetInvolvedNodesToLoad() {
			List<INode> nodes = new List<INode>();

			// Nodes shared by several protocols are added once, kept in first-seen order.
			foreach (NCProtocol protocol in FindProtocols<NCProtocol>(ProtocolTypeName)) {
				foreach (INode node in protocol.GetAllInvolvedNodes()) {
					if (!nodes.Contains(node)) {
						nodes.Add(node);
					}
				}
			}
			return nodes;
		}

		public override Scenario SpecificLoadForNode(INode node) {
			// The cast needs the concrete Node type; any other INode implementation throws
			// InvalidCastException.
			return LoadElement((Node)node);
		}

		public override bool IsRelatedToNode(Address nodeAddress) {
			// The node list is rebuilt on every call.
			foreach (INode node in GetInvolvedNodesToLoad()) {
				if (node.Address.Equals(nodeAddress)) {
					return true;
				}
			}
			return false;
		}

		public override bool SetPropertyData(List<PropertyData> propertyData, ref MethodResult result) {
			bool changed = base.SetPropertyData(propertyData, ref result);
			// The warning is only considered when the base reports a change. One involved node in
			// the Online state is enough to add it. The warning names only the first property in
			// the list.
			if (changed) {
				bool isNodeDownExisted = false;
				foreach (INode node in GetInvolvedNodesToLoad()) {
					//Only check the highest level of the node: CCU
					if (node.LineState == LineState.Values.Online) {
						isNodeDownExisted = true;
						break;
					}
				}
				if (isNodeDownExisted) {
					result.AddErrorCode(new NCMethodResult(NCErrorCode.warningSetPropertySucceededLoadNeeded, propertyData[0].PropertyName));
				}
			}
			return changed;
		}
		#endregion Scenario Management

		#region Scenario Management (derive in real protocol for control)
		//Should be derive in real protocol for control of load/save
		public virtual Scenario GetPreLoadScenario(ILoadableElementNC element, IMeasuredModel measuredModel) { return null; } //Derive in real protocol for control.

		public virtual Scenario GetPostLoadScenario(ILoadableElementNC element, IMeasuredModel measuredModel) { return null; } //Derive in real protocol for control.
		#endregion

		public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo) {
			// A DatabaseId of -1 marks a type not yet stored. A Guid passed as the first
			// serialization argument becomes the row's timestamp text.
			if (DatabaseId == -1) {
				Belrobex_Protocol_Type protocolTypeEntry = new Belrobex_Protocol_Type();
				if (serializationInfo.Length > 0 && serializationInfo[0].GetType() == typeof(Guid)) {
					protocolTypeEntry.Protocol_Type_TimeStamp = ((Guid)serializationInfo[0]).ToString();
				}
				protocolTypeEntry.Protocol_Type_Description = ProtocolTypeName;
				DatabaseId = database.InsertProtocolType(transactionId, protocolTypeEntry, ref result);
			}
			// The base step runs only if the insert succeeded, or, when the row already existed,
			// if the incoming result was already successful.
			if (result.Success) {
				base.Serialize(database, transactionId, ref result, serializationInfo);
			}
		}

		public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo) {
			// The result is cleared again before the base step, so a failed lookup does not block
			// it when DatabaseId was already known. If no row is found and the id is still -1, the
			// base step is skipped and the result keeps the lookup outcome.
			result.Clear();
			//Search for database entry:
			Belrobex_Protocol_Type protocolTypeEntry = database.GetProtocolTypeByName(-1, ProtocolTypeName, ref result);
			if (result.Success && protocolTypeEntry != null) {
				DatabaseId = protocolTypeEntry.Protocol_Type_Id;
			}
			if (DatabaseId != -1) {
				result.Clear();
				base.Deserialize(database, ref result, deserializationInfo);
			}
		}

		public override void Trace(StringBuilder output) {
			base.Trace(output);
			output.AppendLine("-----------------------------------------");
			output.AppendLine(string.Format("ProtocolType: {0}", Address));
			output.AppendLine("-----------------------------------------");
			// Lists each protocol of this type name, one address per line, between separator
			// lines.
			foreach (INCProtocol protocol in FindProtocols<INCProtocol>(ProtocolTypeName)) {
				output.AppendLine(string.Format(" - {0}", protocol.Address));
			}
			output.AppendLine("-----------------------------------------");
		}

		public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer) {
			// An existing copy in the measured model, found by address, is reused so each type is
			// copied only once.
			IElementNc measuredProtocolType = neContainer.FindNetworkElement<ProtocolType>(element.Address);
			if (measuredProtocolType == null) {
				// Builds the same runtime type through a constructor that takes a single
				// INetworkElementContainer. A subclass without one makes GetConstructor return
				// null, and the Invoke call then throws.
				measuredProtocolType = this.GetType().GetConstructor(new Type[] { typeof(INetworkElementContainer) }).Invoke(new object[] { neContainer }) as IElementNc;
				CopyToMeasuredElement(measuredProtocolType, element, neContainer);
				neContainer.AddMeasuredElement(measuredProtocolType);
			}

			return measuredProtocolType;
		}
	}
}
