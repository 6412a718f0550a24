/*
 * Gives local code a client for a remote network configuration service over a WCF duplex channel.
 * Most operations follow one template: call Connect, forward the arguments to the service proxy in
 * Client, and on any exception call CloseConnection and add a generalNCException entry to the
 * MethodResult, returning a fallback value. The same object is the callback target of the channel:
 * notifications from the service come in through the IWCFNetworkConfiguratorCallback methods and
 * are raised again as .NET events for local subscribers. Callback exceptions are logged under the
 * WCF tracer and not passed back to the service. Of the forwarding methods, only RunScenarios
 * rethrows.
 */
namespace BELROBEX
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.ServiceModel;
	using System.ServiceModel.Channels;

	using static NCDefinitions;
	using BELROBEX.Common;
	using BELROBEX.Common.Model;

	using UserFeedback;
	using BELROBEX.Links;

	/// <summary>
	/// Under WCF's documented meaning, ConcurrencyMode.Multiple lets callbacks run at the same time
	/// on several threads, and UseSynchronizationContext = false stops WCF from sending them to a
	/// captured UI context. Event handlers must therefore handle locking themselves and marshal to
	/// a UI thread themselves.
	/// </summary>
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
	public class WCFNetworkConfiguratorClient : WCFLongRunningClient<IWCFNetworkConfigurator>, IWCFNetworkConfiguratorCallback, IWCFNetworkConfigurator
	{
		/// <summary>
		/// Each event below is raised only by the callback method of the same stem in the Callback
		/// functions region, for example ElementAdded raises ElementAddedEvent. A subscriber added
		/// here gets every matching notification the service sends on this channel.
		/// </summary>
		public event ElementAddedDelegate ElementAddedEvent;
		public event ElementDeletedDelegate ElementDeletedEvent;
		public event ElementsAddedDelegate ElementsAddedEvent;
		public event ElementsDeletedDelegate ElementsDeletedEvent;
		public event ElementAddressChangedDelegate ElementAddressChangedEvent;
		public event ElementCompositionChangedDelegate ElementCompositionChangedEvent;
		public event ElementPropertyChangedDelegate ElementPropertyChangedEvent;
		public event ProtocolUpdatedDelegate ProtocolUpdatedEvent;
		public event ServiceUpdatedDelegate ServiceUpdatedEvent;
		public event ConnectionUpdatedDelegate ConnectionUpdatedEvent;
		public event ElementChildAddedDelegate ElementChildAddedEvent;
		public event ElementChildRemovedDelegate ElementChildRemovedEvent;
		/// <summary>
		/// The three feedback events are raised by the Send* methods in the Feedback delegators
		/// region, not by the callback methods. The scenario variants also carry the node address
		/// and a running count.
		/// </summary>
		public event FeedbackReceivedDelegate FeedbackReceived;
		public event ScenarioFeedbackReceivedDelegate ScenarioFeedbackReceived;
		public event ScenarioStepFeedbackReceivedDelegate ScenarioStepFeedbackReceived;
		public event LinkAddedDelegate LinkAddedEvent;
		public event LinkDeletedDelegate LinkDeletedEvent;
		/// <summary>
		/// RunScenariosStartedEvent and RunScenariosFinishedEvent surround a run started through
		/// RunScenarios. Each receives the Cookie the service passes back, so a caller can match a
		/// notification to its own request.
		/// </summary>
		public event RunScenariosStartedDelegate RunScenariosStartedEvent;
		public event RunScenariosFinishedDelegate RunScenariosFinishedEvent;

		/// <summary>
		/// The constructor passes the endpoint configuration name and true to the base class, which
		/// builds the channel for IWCFNetworkConfigurator.
		/// </summary>
		public WCFNetworkConfiguratorClient(string endpointName)
			: base(endpointName, true)
		{ }

		/// <summary>
		/// Builds a new client from an existing one through the base class's copy constructor. It
		/// adds no state, because this class keeps nothing beyond its events.
		/// </summary>
		public WCFNetworkConfiguratorClient(WCFNetworkConfiguratorClient client)
			: base(client)
		{ }

		/// <summary>
		/// The finalizer calls Dispose(false). In the standard dispose pattern, false means only
		/// unmanaged cleanup runs, because managed objects may already have been finalized.
		/// </summary>
		~WCFNetworkConfiguratorClient()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Registers interest in notifications for an address under a profile. The service delivers
		/// the matching notifications through the callback methods below, so events stay silent for
		/// addresses no one has subscribed to.
		/// </summary>
		public void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
		{
			// result is set before the try so the out parameter has a value on every path, which
			// C# requires. The catch then adds its error to this value.
			result = MethodResult.OK;
			try
			{
				// Connect is called before every forwarded operation. CloseConnection in the catch
				// means the next call, to any method, starts again from Connect.
				this.Connect();
				this.Client.Subscribe(address, profile, cookie, out result);
			}
			catch (Exception e)
			{
				// The connection is closed before the error is recorded, so a channel that threw
				// is not used again. The exception text, stack included, goes into the error entry
				// with the operation name.
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "Subscribe", e.ToString()));
			}
		}

		/// <summary>
		/// Undoes a Subscribe for the same address, profile and cookie. It uses the same error
		/// handling, so a failure shows up only in result and does not throw.
		/// </summary>
		public void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.Unsubscribe(address, profile, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "Unsubscribe", e.ToString()));
			}
		}

		/// <summary>
		/// Reads one named property of an element. On failure it returns null with the error in
		/// result, so callers must check result or test for null before using the data.
		/// </summary>
		public PropertyData GetPropertyValue(Address address, string name, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetPropertyValue(address, name, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetPropertyValue", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Reads several properties named by string in one round trip. Returns null on failure; an
		/// empty list is never used as the failure value here.
		/// </summary>
		public List<PropertyData> GetPropertyValues(Address address, ICollection<string> propertyNames, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetPropertyValues(address, propertyNames, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetPropertyValues", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// This overload names properties by PropertyIdentifier instead of by string. Its failure
		/// behaviour matches the string overload: null return, error in result.
		/// </summary>
		public List<PropertyData> GetPropertyValues(Address address, ICollection<PropertyIdentifier> propertyIdentifiers, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetPropertyValues(address, propertyIdentifiers, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetPropertyValues", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Writes a batch of property values to one address. Since it returns nothing, result is
		/// the only way a caller learns of a channel failure.
		/// </summary>
		public void SetPropertyValue(Address address, List<PropertyData> data, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.SetPropertyValue(address, data, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "SetPropertyValue", e.ToString()));
			}
		}

		/// <summary>
		/// Sets a single property from its string form. The service decides how the string is
		/// converted; this wrapper passes it through unchanged.
		/// </summary>
		public void SetPropertyValue(Address address, string propertyName, string propertyValue, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.SetPropertyValue(address, propertyName, propertyValue, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "SetPropertyValue", e.ToString()));
			}
		}

		/// <summary>
		/// Returns the property as text. On failure it returns an empty string, which a caller
		/// cannot tell apart from a real empty value without checking result.
		/// </summary>
		public string GetPropertyValueAsString(Address networkAddress, string propertyName, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetPropertyValueAsString(networkAddress, propertyName, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "SetPropertyValue", e.ToString()));
				return "";
			}
		}

		/// <summary>
		/// Lists child addresses of the given types. On failure it returns an empty list, never
		/// null, so callers can iterate the result directly.
		/// </summary>
		public List<Address> GetChildren(Address parentAddress, ICollection<AddressType> childTypes, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetChildren(parentAddress, childTypes, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetChildren", e.ToString()));
				// For example, if the channel faults during GetChildren, the caller gets zero
				// children and result holds generalNCException tagged with the operation label and
				// the exception text.
				return new List<Address>();
			}
		}

		/// <summary>
		/// Removes a node on the service side. Clients that need to react to removals can also
		/// watch ElementDeletedEvent or ElementChildRemovedEvent, because this method returns
		/// nothing.
		/// </summary>
		public void DeleteNode(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.DeleteNode(address, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteNode", e.ToString()));
			}
		}

		public void DeleteCard(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.DeleteCard(address, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteCard", e.ToString()));
			}
		}

		/// <summary>
		/// Deletes a port and returns the addresses the service reports, plus the names of affected
		/// protocols through a second out parameter.
		/// </summary>
		public List<Address> DeletePort(Address address, Cookie cookie, out List<string> affectedProtocols, out MethodResult result)
		{
			result = MethodResult.OK;
			// affectedProtocols gets an empty list before the try so the out parameter is
			// definitely assigned, which C# needs for the catch path that returns without the
			// proxy call finishing.
			affectedProtocols = new List<string>();
			try
			{
				this.Connect();
				return Client.DeletePort(address, cookie, out affectedProtocols, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeletePort", e.ToString()));
				return new List<Address>();
			}
		}

		/// <summary>
		/// Asks the service for the element data as a Stream, with a flag that is passed through.
		/// There is no out result here, so a null return is the only sign of failure the caller
		/// sees.
		/// </summary>
		public Stream LoadElements(bool saveSnmpAgent, Cookie cookie)
		{
			var result = MethodResult.OK;
			try
			{
				Connect();
				return Client.LoadElements(saveSnmpAgent, cookie);
			}
			catch (Exception e)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "LoadNode", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Sends scenario and result pairs along with a persistence flag, and receives pairs back.
		/// On failure it returns null, not the input list.
		/// </summary>
		public List<KeyValuePair<Scenario, MethodResult>> SetPersistStateForScenarios(List<KeyValuePair<Scenario, MethodResult>> loadScenarios, bool persistConfig, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.SetPersistStateForScenarios(loadScenarios, persistConfig, out result);
			}
			catch (Exception e)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "SetPersistStateForScenarios", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Saves the given nodes. The FeedbackData goes to the service, and progress may come back
		/// through SendFeedback on this same channel while the call runs.
		/// </summary>
		public ICollection<Address> SaveNodes(ICollection<Address> nodeAddresses, FeedbackData feedback, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.SaveNodes(nodeAddresses, feedback, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "LoadNode", e.ToString()));
				return new List<Address>();
			}
		}

		/// <summary>
		/// Creates a virtual LAN from a service name, link aggregations, connections and a VLAN id.
		/// It returns the new address, or null with the error in result if the call throws.
		/// </summary>
		public Address CreateVirtualLan(string serviceName, ICollection<Address> linkAggregations, ICollection<Address> connections, int vlanId, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.CreateVirtualLan(serviceName, linkAggregations, connections, vlanId, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "CreateVirtualLan", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Deletes a virtual LAN and returns the list of addresses the service reports. Returns an
		/// empty list on failure.
		/// </summary>
		public List<Address> DeleteVirtualLan(Address virtualLanAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.DeleteVirtualLan(virtualLanAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteVirtualLan", e.ToString()));
				return new List<Address>();
			}
		}

		/// <summary>
		/// Returns a map from each service address to a list of addresses. On failure it returns an
		/// empty dictionary, so lookups simply find nothing.
		/// </summary>
		public Dictionary<Address, List<Address>> GetAllServices(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetAllServices(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllVirtualLans", e.ToString()));
				return new Dictionary<Address, List<Address>>();
			}
		}

		/// <summary>
		/// Fetches summary records for all services. The failure fallback is an empty List, which
		/// satisfies the ICollection return type.
		/// </summary>
		public ICollection<ServiceBasicInfo> GetAllServiceBasicInfos(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();

				return this.Client.GetAllServiceBasicInfos(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllServiceBasicInfos", e.ToString()));
				return new List<ServiceBasicInfo>();
			}
		}

		/// <summary>
		/// On failure this returns a freshly constructed ServiceBasicInfo, not null, so callers
		/// must rely on result to tell a default object from real data.
		/// </summary>
		public ServiceBasicInfo GetServiceBasicInfoByAddress(Address address, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();

				return this.Client.GetServiceBasicInfoByAddress(address, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllServiceBasicInfos", e.ToString()));
				return new ServiceBasicInfo();
			}
		}

		/// <summary>
		/// Creates an external LAN of the given connection type over the listed ports. It returns
		/// the new address, or null on failure.
		/// </summary>
		public Address CreateExternalLan(string cloudName, ConnectionTypes externallanType, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.CreateExternalLan(cloudName, externallanType, connectedPorts, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "CreateCloud", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Changes the name and connected ports of an existing external LAN. The service returns an
		/// address for the changed element; null means the call threw.
		/// </summary>
		public Address ModifyExternalLan(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.ModifyExternalLan(cloudAddress, cloudName, connectedPorts, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "ModifyExternalLan", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// A yes or no check run before a modification. Returning false on failure means a broken
		/// channel looks like a refusal unless result is checked.
		/// </summary>
		public bool CanModifyConnection(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.CanModifyConnection(cloudAddress, cloudName, connectedPorts, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "CanModifyConnection", e.ToString()));
				return false;
			}
		}

		/// <summary>
		/// Like CanModifyConnection, a channel error comes back as false with the error recorded in
		/// result.
		/// </summary>
		public bool CanDeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.CanDeleteConnection(cloudAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "CanDeleteConnection", e.ToString()));
				return false;
			}
		}

		/// <summary>
		/// Deletes a connection and returns the addresses the service reports for it, or an empty
		/// list if the call threw.
		/// </summary>
		public List<Address> DeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.DeleteConnection(cloudAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteConnection", e.ToString()));
				return new List<Address>();
			}
		}

		public ICollection<Address> GetAllConnections(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetAllConnections(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllConnections", e.ToString()));
				return new List<Address>();
			}
		}

		/// <summary>
		/// Unlike most operations, this one and GetConnectionBasicInfoByAddress take no Cookie and
		/// forward only the out result.
		/// </summary>
		public ICollection<ConnectionBasicInfo> GetAllConnectionBasicInfos(out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetAllConnectionBasicInfos(out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllConnectionBasicInfos", e.ToString()));
				return new List<ConnectionBasicInfo>();
			}
		}

		public ConnectionBasicInfo GetConnectionBasicInfoByAddress(Address address, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetConnectionBasicInfoByAddress(address, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetConnectionBasicInfoByAddress", e.ToString()));
				// The failure fallback is a default ConnectionBasicInfo instance, so a non-null
				// return does not by itself mean the lookup succeeded.
				return new ConnectionBasicInfo();
			}
		}

		/// <summary>
		/// Fetches link data by address. Returns null on failure; newly created and removed links
		/// also arrive as LinkAddedEvent and LinkDeletedEvent.
		/// </summary>
		public LinkData GetLink(Address linkAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetLink(linkAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetLink", e.ToString()));
				return null;
			}
		}

		public List<Address> DeleteService(Address serviceAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.DeleteService(serviceAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteService", e.ToString()));
				return new List<Address>();
			}
		}

		/// <summary>
		/// Returns all groups, or null on failure. This differs from the collection methods above,
		/// which fall back to empty collections.
		/// </summary>
		public List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetAllGroups(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllGroups", e.ToString()));
				return null;
			}
		}

		public GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetGroup(groupName, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetGroup", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Creates a named group under an owning group address with the given member elements. The
		/// only outcome reported is result.
		/// </summary>
		public void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.CreateGroup(groupName, owningGroupAddress, elements, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "CreateGroup", e.ToString()));
			}
		}

		/// <summary>
		/// Returns the shared resources at an address, or an empty list on failure.
		/// </summary>
		public List<SharedResource> GetSharedResources(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetSharedResources(address, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteService", e.ToString()));
				return new List<SharedResource>();
			}
		}

		public List<string> GetUsedLabels(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetUsedLabels(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetUsedLabels", e.ToString()));
				return new List<string>();
			}
		}

		/// <summary>
		/// Asks the service whether a VLAN id is acceptable for egress. Checking the range is left
		/// entirely to the service; a thrown call gives false.
		/// </summary>
		public bool IsValidEgressVlanId(int vlanId, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.IsValidEgressVlanId(vlanId, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "IsValidEgressVlanId", e.ToString()));
				return false;
			}
		}

		/// <summary>
		/// The catch here records generalNCException without an operation name or exception text,
		/// and returns false. A caller polling this flag sees "not busy" on a channel error unless
		/// it checks result.
		/// </summary>
		public bool IsLoadBusy(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;

			try
			{
				this.Connect();
				return this.Client.IsLoadBusy(cookie, out result);
			}
			catch (Exception)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException));
				return false;
			}
		}

		public List<string> GetPropertyWizards(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetPropertyWizards(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetPropertyWizards", e.ToString()));
				return new List<string>();
			}
		}

		/// <summary>
		/// Sends one wizard step and receives the next state. On failure it returns the same
		/// wizardInput object, so a caller that ignores result stays on the current step.
		/// </summary>
		public WCFWizardData TakeWizardStep(WCFWizardData wizardInput, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.TakeWizardStep(wizardInput, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "TakeWizardStep", e.ToString()));
				return wizardInput;
			}
		}

		/// <summary>
		/// Fetches wizard data for each listed service, keyed by address. Returns an empty
		/// dictionary on failure.
		/// </summary>
		public Dictionary<Address, WCFWizardData> GetServicesData(List<Address> serviceAddresses, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetServicesData(serviceAddresses, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "TakeWizardStep", e.ToString()));
				return new Dictionary<Address, WCFWizardData>();
			}
		}

		/// <summary>
		/// Starts scenario runs for the elements given, each paired with a Guid. Progress comes
		/// back through RunScenariosStarted, the scenario feedback methods and
		/// RunScenariosFinished.
		/// </summary>
		public void RunScenarios(IDictionary<Address, Guid> elementsToLoad, FeedbackData feedback, Cookie cookie, Guid communicationId)
		{
			try
			{
				this.Connect();
				this.Client.RunScenarios(elementsToLoad, feedback, cookie, communicationId);
			}
			catch
			{
				// Unlike the other operations, this one has no result to report into, so after
				// closing the connection the exception is rethrown unchanged to the caller.
				this.CloseConnection();
				throw;
			}
		}

		/// <summary>
		/// Collects per-address results of a run, using the communicationId that was passed to
		/// RunScenarios. Returns an empty dictionary if the call throws.
		/// </summary>
		public Dictionary<Address, MethodResult> GetRunScenariosResult(Guid communicationId, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetRunScenariosResult(communicationId, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetRunScenariosResult", e.ToString()));
				return new Dictionary<Address, MethodResult>();
			}
		}

		/// <summary>
		/// Returns a map from addresses to lists of protocol addresses, or an empty dictionary on
		/// failure.
		/// </summary>
		public Dictionary<Address, List<Address>> GetAllProtocols(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetAllProtocols(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllProtocols", e.ToString()));
				return new Dictionary<Address, List<Address>>();
			}
		}

		/// <summary>
		/// Returns the protocol's configuration in wizard form, or null if the call throws.
		/// </summary>
		public WCFWizardData GetProtocolConfiguration(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetProtocolConfiguration(address, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllProtocols", e.ToString()));
				return null;
			}
		}

		public List<Address> DeleteProtocol(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.DeleteProtocol(address, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteProtocol", e.ToString()));
				return new List<Address>();
			}
		}

		/// <summary>
		/// The batch form of DeleteProtocol: one round trip for several addresses, and one failure
		/// fallback, an empty list, covering all of them.
		/// </summary>
		public List<Address> DeleteProtocols(List<Address> addresses, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.DeleteProtocols(addresses, cookie, out result);
			}
			catch (Exception e)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteProtocols", e.ToString()));
				return new List<Address>();
			}
		}

		/// <summary>
		/// Returns monitoring data for an element, or null with the error in result.
		/// </summary>
		public MonitoringData GetMonitoringProperties(Address elementAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetMonitoringProperties(elementAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetMonitoringProperties", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Returns the full element data for one address, or null on failure. ElementsAddedEvent
		/// and ElementsDeletedEvent carry the same data type.
		/// </summary>
		public NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetNetworkElement(elementAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetNetworkElement", e.ToString()));
				return null;
			}
		}

		public List<LinkData> GetAllConfiguredLinks(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetAllConfiguredLinks(cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetAllConfiguredLinks", e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Creates a link of the named type at the given link address. Returns the service's
		/// LinkData, or null if the call throws.
		/// </summary>
		public LinkData CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.CreateLink(linkAddress, linkType, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "CreateLink", e.ToString()));
				return null;
			}
		}

		public void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.DeleteLink(linkAddress, cookie, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "DeleteLink", e.ToString()));
			}
		}

		/// <summary>
		/// Forwards Stop to the service with the same connect, close and record pattern; this does
		/// not dispose this client.
		/// </summary>
		public void Stop(out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.Stop(out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "Stop", e.ToString()));
			}
		}

		/// <summary>
		/// Writes a setting value by key on the service. Reading it back goes through
		/// GetComponentSetting.
		/// </summary>
		public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.UpdateComponentSetting(settingKey, value, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "UpdateComponentSetting", e.ToString()));
			}
		}

		/// <summary>
		/// Returns String.Empty on failure, so an empty value and a failed read look the same
		/// unless result is checked.
		/// </summary>
		public string GetComponentSetting(string settingKey, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				return this.Client.GetComponentSetting(settingKey, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "GetComponentSetting", e.ToString()));
				return String.Empty;
			}
		}

		/// <summary>
		/// Passes a component id, IP address and port to the service in one call. This client keeps
		/// using its own endpoint afterwards; no local connection state changes here.
		/// </summary>
		public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.SwitchServer(componentId, ipAddress, port, out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "SwitchServer", e.ToString()));
			}
		}

		/// <summary>
		/// Asks the service to check its WCF connections. A failure to even reach the service is
		/// recorded here as generalNCException.
		/// </summary>
		public void CheckWCFConnections(out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				this.Connect();
				this.Client.CheckWCFConnections(out result);
			}
			catch (Exception e)
			{
				this.CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNCException, "CheckWCFConnections", e.ToString()));
			}
		}

		/// <summary>
		/// Returns the service's trace output as text. On any exception it returns a fixed message
		/// instead, so callers can tell failure only by comparing against that text.
		/// </summary>
		public string Trace(string tracer, string parameters)
		{
			try
			{
				this.Connect();
				return this.Client.Trace(tracer, parameters);
			}
			catch (Exception)
			{
				this.CloseConnection();
				return "Exception while connecting to server!";
			}
		}

		#region Callback functions

		/// <summary>
		/// Each callback checks for subscribers, raises the event on the WCF callback thread, and
		/// logs any handler exception. This keeps a failing subscriber from sending a fault back to
		/// the service.
		/// </summary>
		public void ElementAdded(Address address)
		{
			try
			{
				// Without subscribers the event field is null, so the check skips the call instead
				// of throwing.
				if (this.ElementAddedEvent != null)
				{
					this.ElementAddedEvent(address);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void ElementDeleted(Address address)
		{
			try
			{
				if (this.ElementDeletedEvent != null)
				{
					this.ElementDeletedEvent(address);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Delivers a batch addition as a NetworkElementData payload, not one address per
		/// notification.
		/// </summary>
		public void ElementsAdded(NetworkElementData data)
		{
			try
			{
				if (this.ElementsAddedEvent != null)
				{
					this.ElementsAddedEvent(data);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void ElementsDeleted(NetworkElementData data)
		{
			try
			{
				if (this.ElementsDeletedEvent != null)
				{
					this.ElementsDeletedEvent(data);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void ElementAddressChanged(Address address)
		{
			try
			{
				if (this.ElementAddressChangedEvent != null)
				{
					this.ElementAddressChangedEvent(address);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Passes the element address together with its full new child list, so subscribers replace
		/// what they hold rather than apply a change.
		/// </summary>
		public void ElementCompositionChanged(Address elementAddress, List<Address> newComposition)
		{
			try
			{
				if (this.ElementCompositionChangedEvent != null)
				{
					this.ElementCompositionChangedEvent(elementAddress, newComposition);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Carries the changed property value along with the address, so subscribers need no
		/// GetPropertyValue round trip.
		/// </summary>
		public void ElementPropertyChanged(Address address, PropertyData data)
		{
			try
			{
				if (this.ElementPropertyChangedEvent != null)
				{
					this.ElementPropertyChangedEvent(address, data);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void ProtocolUpdated(Address address)
		{
			try
			{
				if (this.ProtocolUpdatedEvent != null)
				{
					this.ProtocolUpdatedEvent(address);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void ConnectionUpdated(Address address)
		{
			try
			{
				if (this.ConnectionUpdatedEvent != null)
				{
					this.ConnectionUpdatedEvent(address);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void ServiceUpdated(Address address)
		{
			try
			{
				if (this.ServiceUpdatedEvent != null)
				{
					this.ServiceUpdatedEvent(address);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		/// <summary>
		/// The parent and child addresses are passed in that order, matching the
		/// ElementChildRemovedDelegate parameters.
		/// </summary>
		public void ElementChildRemoved(Address parent, Address removedChild)
		{
			try
			{
				if (this.ElementChildRemovedEvent != null)
				{
					this.ElementChildRemovedEvent(parent, removedChild);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void ElementChildAdded(Address parent, Address addedChild)
		{
			try
			{
				if (this.ElementChildAddedEvent != null)
				{
					this.ElementChildAddedEvent(parent, addedChild);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void LinkAdded(LinkData linkData)
		{
			try
			{
				if (this.LinkAddedEvent != null)
				{
					this.LinkAddedEvent(linkData);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void LinkDeleted(LinkAddress linkAddress)
		{
			try
			{
				if (this.LinkDeletedEvent != null)
				{
					this.LinkDeletedEvent(linkAddress);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		/// <summary>
		/// The Cookie received here is the one the service attaches to the run, which lets a
		/// subscriber match it to its own RunScenarios request.
		/// </summary>
		public void RunScenariosStarted(Cookie cookie)
		{
			try
			{
				if (this.RunScenariosStartedEvent != null)
				{
					this.RunScenariosStartedEvent(cookie);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		public void RunScenariosFinished(Cookie cookie)
		{
			try
			{
				if (this.RunScenariosFinishedEvent != null)
				{
					this.RunScenariosFinishedEvent(cookie);
				}
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		#endregion

		#region Feedback delegators

		/// <summary>
		/// Feedback methods invoke their event without a null check; the surrounding try still
		/// stops any exception from reaching the service.
		/// </summary>
		public void SendFeedback(FeedbackData feedback)
		{
			try
			{
				this.FeedbackReceived(feedback);
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		/// <summary>
		/// subscenariosCompleted is passed as the service sends it, a count for nodeAddress that
		/// subscribers can use to show progress.
		/// </summary>
		public void SendScenarioFeedback(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted)
		{
			try
			{
				this.ScenarioFeedbackReceived(feedback, nodeAddress, subscenariosCompleted);
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Step-level feedback works like scenario feedback, but its count is of completed steps
		/// for the node.
		/// </summary>
		public void SendScenarioStepFeedback(FeedbackData feedback, Address nodeAddress, int stepsCompleted)
		{
			try
			{
				this.ScenarioStepFeedbackReceived(feedback, nodeAddress, stepsCompleted);
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// These delegates are nested in the client, so outside code names them as
		/// WCFNetworkConfiguratorClient.ElementAddedDelegate and so on. Each signature matches the
		/// callback that raises the event.
		/// </summary>
		public delegate void ElementAddedDelegate(Address address);

		public delegate void ElementDeletedDelegate(Address address);

		public delegate void ElementsAddedDelegate(NetworkElementData data);

		public delegate void ElementsDeletedDelegate(NetworkElementData data);

		public delegate void ElementAddressChangedDelegate(Address address);

		/// <summary>
		/// newComposition is the complete child list after the change, as passed through by
		/// ElementCompositionChanged.
		/// </summary>
		public delegate void ElementCompositionChangedDelegate(Address elementAddress, List<Address> newComposition);

		public delegate void ElementPropertyChangedDelegate(Address address, PropertyData data);

		public delegate void ProtocolUpdatedDelegate(Address address);

		public delegate void ServiceUpdatedDelegate(Address address);

		public delegate void ConnectionUpdatedDelegate(Address address);

		public delegate void ElementChildAddedDelegate(Address parentAddress, Address addedChildAddress);

		public delegate void ElementChildRemovedDelegate(Address parentAddress, Address removedChildAddress);

		public delegate void FeedbackReceivedDelegate(FeedbackData feedback);

		/// <summary>
		/// The int is a running count of completed subscenarios for nodeAddress, passed on from
		/// SendScenarioFeedback.
		/// </summary>
		public delegate void ScenarioFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted);

		public delegate void ScenarioStepFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int stepsCompleted);

		public delegate void LinkAddedDelegate(LinkData linkData);

		public delegate void LinkDeletedDelegate(LinkAddress linkAddress);

		/// <summary>
		/// Both run notification delegates take only the Cookie; results are fetched separately
		/// with GetRunScenariosResult.
		/// </summary>
		public delegate void RunScenariosStartedDelegate(Cookie cookie);

		public delegate void RunScenariosFinishedDelegate(Cookie cookie);

		#endregion Events
	}
}
