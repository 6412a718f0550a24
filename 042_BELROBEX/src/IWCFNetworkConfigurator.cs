/*
 * Declares the session-bound duplex service contract through which a client edits the network
 * model. It covers nodes, cards, ports, external and virtual LANs, services, protocols, links and
 * groups, and it also handles property reads and writes and scenario runs. Nearly every operation
 * takes a Cookie and reports its outcome through an out MethodResult, so callers must check that
 * result and not rely on the return value alone. The server pushes model changes and progress back
 * over the session's IWCFNetworkConfiguratorCallback channel. A scenario run is started one-way,
 * and its results are fetched later under the same Guid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Links;
using BELROBEX.UserFeedback;

namespace BELROBEX
{
    /// <summary>
    /// SessionMode.Required makes the host refuse any binding that cannot carry a session, and
    /// CallbackContract gives each session a channel back to the client. The callback interface
    /// extends IWCFPingCallback because WCF requires a derived contract's callback contract to
    /// derive from the callback contract of each base that declares one, such as IWCFPingable.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IWCFNetworkConfiguratorCallback))]
    public interface IWCFNetworkConfigurator : IWCFTracer, IWCFPingable, IWCFServer, ILongRunningWcf
    {
        /// <summary>
        /// Without OperationContract this member is not exposed on the wire; only in-process
        /// holders of the interface can call it.
        /// </summary>
        void Dispose();

        [OperationContract]
        void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        PropertyData GetPropertyValue(Address address, string name, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<PropertyData> GetPropertyValues(Address address, ICollection<string> propertyNames, Cookie cookie, out MethodResult result);

        /// <summary>
        /// WCF needs a unique operation name per contract, so this overload is published as
        /// GetPropertyValuesByIdentifier, and generated client proxies see that name instead of the
        /// overload.
        /// </summary>
        [OperationContract(Name = "GetPropertyValuesByIdentifier")]
        List<PropertyData> GetPropertyValues(Address address, ICollection<PropertyIdentifier> propertyIdentifiers, Cookie cookie, out MethodResult result);

        [OperationContract]
        void SetPropertyValue(Address address, List<PropertyData> data, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Renamed on the wire for the same reason; it sets a single property from plain strings
        /// instead of the typed PropertyData list of the overload above.
        /// </summary>
        [OperationContract(Name = "SetPropertyValueForScripting")]
        void SetPropertyValue(Address address, string propertyName, string propertyValue, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Also renamed on the wire; it is the string-valued counterpart of GetPropertyValue.
        /// </summary>
        [OperationContract(Name = "GetPropertyValueAsStringForScripting")]
        string GetPropertyValueAsString(Address networkAddress, string propertyName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns a raw Stream and has no out MethodResult, so a failure cannot be reported
        /// through an out result as it is for the other operations.
        /// </summary>
        [OperationContract]
        Stream LoadElements(bool saveSnmpAgent, Cookie cookie);

        /// <summary>
        /// Takes and returns scenario/result pairs as lists of KeyValuePair, and unlike most
        /// operations it takes no Cookie.
        /// </summary>
        [OperationContract]
        List<KeyValuePair<Scenario, MethodResult>> SetPersistStateForScenarios(List<KeyValuePair<Scenario, MethodResult>> loadScenarios, bool persistConfig, out MethodResult result);

        [OperationContract]
        List<Address> GetChildren(Address parentAddress, ICollection<AddressType> childTypes, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteNode(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteCard(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Besides the returned addresses, the names of affected protocols come back in a second
        /// out parameter in the same reply as result.
        /// </summary>
        [OperationContract]
        List<Address> DeletePort(Address address, Cookie cookie, out List<string> affectedProtocols, out MethodResult result);

        [OperationContract]
        ICollection<Address> SaveNodes(ICollection<Address> nodeAddresses, FeedbackData feedback, Cookie cookie, out MethodResult result);

        [OperationContract]
        Address CreateExternalLan(string cloudName, NCDefinitions.ConnectionTypes externallanType, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result);

        [OperationContract]
        bool CanDeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        Address ModifyExternalLan(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result);

        [OperationContract]
        bool CanModifyConnection(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<Address> DeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        ICollection<Address> GetAllConnections(Cookie cookie, out MethodResult result);

        /// <summary>
        /// This operation, GetConnectionBasicInfoByAddress and GetServiceBasicInfoByAddress take no
        /// Cookie, unlike their neighbours.
        /// </summary>
        [OperationContract]
        ICollection<ConnectionBasicInfo> GetAllConnectionBasicInfos(out MethodResult result);

        [OperationContract]
        ConnectionBasicInfo GetConnectionBasicInfoByAddress(Address address, out MethodResult result);

        [OperationContract]
        Address CreateVirtualLan(string serviceName, ICollection<Address> linkAggregations, ICollection<Address> connections, int vlanId, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<Address> DeleteVirtualLan(Address virtualLanAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<Address, List<Address>> GetAllServices(Cookie cookie, out MethodResult result);

        [OperationContract]
        ICollection<ServiceBasicInfo> GetAllServiceBasicInfos(Cookie cookie, out MethodResult result);

        [OperationContract]
        ServiceBasicInfo GetServiceBasicInfoByAddress(Address address, out MethodResult result);
        
        [OperationContract]
        List<string> GetPropertyWizards(Cookie cookie, out MethodResult result);
        
        [OperationContract]
        WCFWizardData TakeWizardStep(WCFWizardData wizardInput, Cookie cookie, out MethodResult result);
     
        [OperationContract]
        Dictionary<Address, WCFWizardData> GetServicesData(List<Address> serviceAddresses, Cookie cookie, out MethodResult result);
        
        /// <summary>
        /// IsOneWay means the client call returns once the message is sent and no reply comes back,
        /// so this operation can have no out MethodResult. The client-supplied communicationId is
        /// the key that GetRunScenariosResult later takes, and any progress can only reach the
        /// client through the one-way callbacks.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RunScenarios(IDictionary<Address, Guid> elementsToLoad, FeedbackData feedback, Cookie cookie, Guid communicationId);

        /// <summary>
        /// Looks up results by the Guid given to RunScenarios; the dictionary holds one
        /// MethodResult per address, separate from the out result of this call.
        /// </summary>
        [OperationContract]
        Dictionary<Address, MethodResult> GetRunScenariosResult(Guid communicationId, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<Address, List<Address>> GetAllProtocols(Cookie cookie, out MethodResult result);

        [OperationContract]
        WCFWizardData GetProtocolConfiguration(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<Address> DeleteProtocol(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<Address> DeleteProtocols(List<Address> addresses, Cookie cookie, out MethodResult result);

        [OperationContract]
        MonitoringData GetMonitoringProperties(Address elementAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<LinkData> GetAllConfiguredLinks(Cookie cookie, out MethodResult result);

        [OperationContract]
        LinkData CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        LinkData GetLink(Address linkAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<Address> DeleteService(Address serviceAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result);

        [OperationContract]
        GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result);

        [OperationContract]
        void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<SharedResource> GetSharedResources(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<string> GetUsedLabels(Cookie cookie, out MethodResult result);

        [OperationContract]
        bool IsValidEgressVlanId(int vlanId, Cookie cookie, out MethodResult result);

        [OperationContract]
        bool IsLoadBusy(Cookie cookie, out MethodResult result);
    }

    /// <summary>
    /// WCF reads this interface as the callback contract of IWCFNetworkConfigurator. Each member
    /// declared here is one-way, so the server's notifications return nothing and do not wait for
    /// the client to process them.
    /// </summary>
    public interface IWCFNetworkConfiguratorCallback : IWCFPingCallback
    {
        [OperationContract(IsOneWay = true)]
        void ElementAdded(Address address);

        [OperationContract(IsOneWay = true)]
        void ElementDeleted(Address address);

        /// <summary>
        /// Only one Address is sent, so the client receives no old address to match against.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ElementAddressChanged(Address address);

        /// <summary>
        /// Carries the element's whole new composition, whereas ElementChildAdded and
        /// ElementChildRemoved each name a single child.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ElementCompositionChanged(Address elementAddress, List<Address> newComposition);

        [OperationContract(IsOneWay = true)]
        void ElementChildRemoved(Address parent, Address removedChild);

        [OperationContract(IsOneWay = true)]
        void ElementChildAdded(Address parent, Address addedChild);

        [OperationContract(IsOneWay = true)]
        void ElementsAdded(NetworkElementData data);

        [OperationContract(IsOneWay = true)]
        void ElementsDeleted(NetworkElementData data);

        [OperationContract(IsOneWay = true)]
        void ElementPropertyChanged(Address address, PropertyData data);

        [OperationContract(IsOneWay = true)]
        void ProtocolUpdated(Address address);

        [OperationContract(IsOneWay = true)]
        void ConnectionUpdated(Address address);

        [OperationContract(IsOneWay = true)]
        void ServiceUpdated(Address address);

        [OperationContract(IsOneWay = true)]
        void SendFeedback(FeedbackData feedback);

        [OperationContract(IsOneWay = true)]
        void SendScenarioFeedback(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted);

        [OperationContract(IsOneWay = true)]
        void SendScenarioStepFeedback(FeedbackData feedback, Address nodeAddress, int numberOfStepsCompleted);

        [OperationContract(IsOneWay = true)]
        void LinkAdded(LinkData linkData);

        [OperationContract(IsOneWay = true)]
        void LinkDeleted(LinkAddress linkAddress);

        [OperationContract(IsOneWay = true)]
        void RunScenariosStarted(Cookie cookie);

        [OperationContract(IsOneWay = true)]
        void RunScenariosFinished(Cookie cookie);
    }
}
