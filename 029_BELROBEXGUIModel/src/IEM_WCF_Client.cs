/*
 * Declares what a client of the WCF element-manager service offers the GUI model: reading and
 * writing property values and property tables, creating and deleting nodes, cards, virtual ports
 * and Lags, running scenarios, handling notification subscriptions and managing its channel. Most
 * operations take a Cookie and report their outcome through an out MethodResult. A second group
 * takes incoming model data, such as property changes, element additions and deletions or
 * feedback, and some of those names match the events declared first.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using System.Collections.Generic;
using System.Data;

namespace BELROBEX.GUIModel
{
    public interface IEM_WCF_Client
    {
        event WCFElementManagerClient.ConfiguredPropertyChangeDelegate ConfiguredPropertyChangeEvent;
        event WCFElementManagerClient.MeasuredPropertyChangeDelegate MeasuredPropertyChangeEvent;
        event WCFElementManagerClient.FeedbackReceivedDelegate FeedbackReceived;
        event WCFElementManagerClient.ScenarioFeedbackReceivedDelegate ScenarioFeedbackReceived;
        event WCFElementManagerClient.ScenarioStepFeedbackReceivedDelegate ScenarioStepFeedbackReceived;
        /// <summary>
        /// Exposes the IWCFElementManager proxy; because it has a setter, the proxy can be replaced
        /// from outside the implementing class.
        /// </summary>
        IWCFElementManager Client { get; set; }

        void Dispose();
        /// <summary>
        /// Takes result by ref rather than out, so the caller must assign it before the call and an
        /// implementation may leave it unchanged.
        /// </summary>
        void ChangeEndpointAddress(string ipAddress, int port, ref MethodResult result);
        void InitializeModelCallback(INetworkElement root, NetworkElementFactory factory);
        void InitializeSynchronousModelCallback(INetworkElement root, NetworkElementFactory factory);
        /// <summary>
        /// The four getters cover four request shapes: one property of one element, several
        /// properties of one element, explicit address-and-property pairs, and several addresses
        /// crossed with several properties.
        /// </summary>
        PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result);
        List<PropertyData> GetPropertyValues(Address address, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Returns a list of pairs rather than a dictionary, so the same Address may appear more
        /// than once.
        /// </summary>
        List<KeyValuePair<Address, PropertyData>> GetPropertyValues(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);
        Dictionary<Address, List<PropertyData>> GetPropertyValues(List<Address> addresses, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Fills two separate out lists, one of configured values and one of measured values, for
        /// the same list of identifiers in one call.
        /// </summary>
        void GetBothPropertyValues(Address address, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);
        void SetPropertyValue(Address address, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result);
        void SetPropertyValue(Address address, string propertyName, string propertyValue, SetTo setTo, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Each dictionary entry pairs a PropertyData with its own SetTo, so one call can carry
        /// different SetTo values per property, and the results come back as a list rather than a
        /// single MethodResult.
        /// </summary>
        void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, bool saveSNMPAgent, Cookie cookie, out List<MethodResult> result);
        /// <summary>
        /// Takes the same dictionary shape as SetPropertyValues but has no saveSNMPAgent flag and
        /// returns one MethodResult for the whole batch.
        /// </summary>
        void TrySetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out MethodResult result);
        string GetPropertyValueAsString(Address address, PropertyIdentifier propertyIdentifier, Selection select, Cookie cookie, out MethodResult result);
        void SetTablePropertyValue(Address address, string tableName, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result);
        List<string> GetPropertyTableNames(Address address, Cookie cookie, out MethodResult result);
        /// <summary>
        /// dataTable is passed by ref, so an implementation may fill the caller's table or replace
        /// it with a new instance; the caller sees whichever it ends with.
        /// </summary>
        void GetPropertyTable(Address address, string tableName, ref DataTable dataTable, Selection select, Cookie cookie, out MethodResult result);
        void CreatePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result);
        void DeletePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Returns an int, while the other node operations in this interface identify nodes by
        /// Address.
        /// </summary>
        int CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result);
        void DeleteNode(Address address, Cookie cookie, out MethodResult result);
        List<int> GetNodeIds(Cookie cookie, out MethodResult result);
        List<string> GetNodeNames(Cookie cookie, out MethodResult result);
        void ClearNode(List<Address> nodeAddresses, Cookie cookie, bool clearDcn, out MethodResult result);
        void RebootNode(Address address, Cookie cookie, out MethodResult result);
        /// <summary>
        /// rebootType maps an Address to a list of RebootType values, so one node can carry several
        /// reboot types in a single call.
        /// </summary>
        void RebootNodeWithType(List<Address> address, Dictionary<Address, List<RebootType>> rebootType, Cookie cookie, out MethodResult result);
        void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);
        void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);
        void RollbackNode(Address address, Cookie cookie, out MethodResult result);
        void SaveSNMPAgent(Address address, Cookie cookie, out MethodResult result);
        void SetSaveSnmpAgentRequired(Address address, Cookie cookie, out MethodResult result);
        void RunScenario(Scenario scenario, UserFeedback.FeedbackData feedback, string fromSyncStep, string toSyncStep, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Works on a list of node addresses rather than a Scenario object, has no out
        /// MethodResult, and takes a Guid of the same type that GetRunningState accepts.
        /// </summary>
        void RunScenarios(List<Address> nodes, string fromSyncStep, string toSyncStep, UserFeedback.FeedbackData feedback, Cookie cookie, System.Guid communicationId);
        /// <summary>
        /// Returns a LongRunningWcfState for the given communication id and hands back
        /// MethodResults as an out list.
        /// </summary>
        LongRunningWcfState GetRunningState(System.Guid communicationId, out List<MethodResult> results);
        /// <summary>
        /// applyToChildren is a per-call flag; the property-level variants below take the same
        /// profile, flag and cookie plus a list of identifiers.
        /// </summary>
        void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);
        void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);
        void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);
        void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);
        /// <summary>
        /// openMelremex is passed straight through with the command; the output comes back as a list of
        /// lines.
        /// </summary>
        List<string> GetCliOutput(Address nodeAddress, string command, bool openMelremex, Cookie cookie, out MethodResult result);
        void PreLoadNetworkElement(Address address, Cookie cookie, out MethodResult result);
        void LoadNetworkElement(Address address, Cookie cookie, out MethodResult result);
        void CommitNetworkElement(Address address, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Returns a bool and, through the out parameter, a count of properties to load; it takes
        /// no Cookie.
        /// </summary>
        bool NeedsToLoad(Address address, out int nbrOfPropertiesToLoad, out MethodResult result);
        bool NeedsToSaveSnmpAgent(Address address, out MethodResult result);
        void SaveNetworkElement(Address address, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Each of the four Lag operations returns a list of CallbackDataNC through an out
        /// parameter next to the MethodResult; CreateLag also returns a NetworkElementData.
        /// </summary>
        NetworkElementData CreateLag(Address address, int portNumber, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);
        void DeleteLag(Address address, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);
        void AddPortsToLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);
        void RemovePortsFromLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);
        Address CreateCard(Address nodeAddress, string slotName, string cardType, Cookie cookie, out MethodResult result);
        void DeleteCard(Address address, Cookie cookie, out MethodResult result);
        List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result);
        /// <summary>
        /// loopbackNumber is optional and defaults to 0, which is why it can follow the out
        /// parameter; callers that omit it pass 0.
        /// </summary>
        Address CreateVirtualPort(Address cardAddress, Cookie cookie, out MethodResult result, int loopbackNumber = 0);
        void DeleteVirtualPort(Address address, Cookie cookie, out MethodResult result);
        void SetNetworkSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result);
        void Stop(out MethodResult result);
        void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        string GetComponentSetting(string settingKey, out MethodResult result);
        void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
        void CheckWCFConnections(out MethodResult result);
        string Trace(string tracer, string parameters);
        /// <summary>
        /// These members take model data in and return nothing, with no Cookie and no MethodResult.
        /// </summary>
        void ConfiguredPropertyChange(Address address, PropertyData data);
        void MeasuredPropertyChange(Address address, PropertyData data);
        void ElementsAdded(DataModelSynchronisationElementsAdded data);
        void ElementsDeleted(DataModelSynchronisationElementsDeleted data);
        void ElementNameChanged(DataModelSynchronisationElementNameChanged data);
        void ElementNumberChanged(DataModelSynchronisationElementNumberChanged data);
        void SendFeedback(UserFeedback.FeedbackData feedback);
        void SendScenarioFeedback(UserFeedback.FeedbackData feedback, Address nodeAddress, int subscenariosCompleted);
        List<System.Tuple<int, string, AddressType>> GetUnknownDatabaseElements(out MethodResult result);
        /// <summary>
        /// Apart from Ping, the channel and connection members take no arguments and report no
        /// MethodResult.
        /// </summary>
        void UpdateEndpoint();
        void CloseConnection();
        void CloseChannel();
        void CreateChannel();
        void Ping(System.Guid guid, out MethodResult result);
        void Connect();
        void PingCallback();
    }
}
