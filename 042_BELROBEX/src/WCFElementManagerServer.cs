/*
 * Declares an abstract WCF service that combines several service contracts and leaves each
 * operation abstract for a derived class to implement. The ServiceBehavior attribute fixes how the
 * host runs that implementation. Most operations take a Cookie and hand their status back in an
 * out MethodResult beside any returned data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.UserFeedback;

namespace BELROBEX
{
    /// <summary>
    /// Single makes one object serve every client, and Multiple lets their calls run on it at the
    /// same time, so a derived class must guard shared state itself. With UseSynchronizationContext
    /// false, calls are not marshaled to the thread that opened the host.
    /// IncludeExceptionDetailInFaults false sends clients a generic fault, without exception
    /// details, when an operation throws.
    /// </summary>
    [ServiceBehavior
        (
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = false)]
    public abstract class WCFElementManagerServer : WCFLongRunningServer, IWCFElementManager, IWCFModelChanges, IWCFTracer, IWCFPingable, IWCFServer, ILongRunningWcf
    {
        /// <summary>
        /// Abstract, so each derived server decides what disposing releases.
        /// </summary>
        public abstract void Dispose();

        #region IWCFConfigurator Members

        /// <summary>
        /// Single-property read. The GetPropertyValues overloads below batch the same kind of read
        /// in different shapes.
        /// </summary>
        public abstract PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select,
                                                      Cookie cookie, out MethodResult result);

        /// <summary>
        /// Several properties of one address, returned as one list.
        /// </summary>
        public abstract List<PropertyData> GetPropertyValues(Address address, List<PropertyIdentifier> properties,
                                                             Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Values come back paired with an Address in a list of pairs rather than a dictionary, so
        /// one address can appear more than once.
        /// </summary>
        public abstract List<KeyValuePair<Address, PropertyData>> GetPropertyValues(
            List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The same identifier list is read at each address. Values come back grouped in a
        /// dictionary keyed by address.
        /// </summary>
        public abstract Dictionary<Address, List<PropertyData>> GetPropertyValues(List<Address> addresses,
                                                                                  List<PropertyIdentifier> properties,
                                                                                  Selection select, Cookie cookie,
                                                                                  out MethodResult result);

        /// <summary>
        /// Like the FullPropertyIdentifier overload of GetPropertyValues, but each value comes back
        /// as a string keyed by its identifier.
        /// </summary>
        public abstract List<KeyValuePair<FullPropertyIdentifier, string>> GetPropertyValuesAsString(
            List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns two lists for the same properties through separate out parameters,
        /// configuredValues and measuredValues.
        /// </summary>
        public abstract void GetBothPropertyValues(Address address, List<PropertyIdentifier> properties,
                                                   out List<PropertyData> configuredValues,
                                                   out List<PropertyData> measuredValues, Cookie cookie,
                                                   out MethodResult result);

        /// <summary>
        /// Name and value are plain strings here. The overload further down takes a PropertyData
        /// instead.
        /// </summary>
        public abstract void SetPropertyValue(Address address, string propertyName, string propertyValue, SetTo setTo,
                                              Cookie cookie, out MethodResult result);

        /// <summary>
        /// Reports a list of MethodResult rather than a single one.
        /// </summary>
        public abstract void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data,
                                               bool saveSNMPAgent, Cookie cookie, out List<MethodResult> result);

        /// <summary>
        /// Same input as SetPropertyValues but without saveSNMPAgent, and it reports one
        /// MethodResult.
        /// </summary>
        public abstract void TrySetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie,
                                                  out MethodResult result);

        public abstract string GetPropertyValueAsString(Address address, PropertyIdentifier propertyIdentifier,
                                                        Selection select, Cookie cookie, out MethodResult result);

        public abstract void SetPropertyValue(Address address, PropertyData data, SetTo setTo, Cookie cookie,
                                              out MethodResult result);

        public abstract void SetTablePropertyValue(Address address, string tableName, PropertyData data, SetTo setTo,
                                                   Cookie cookie, out MethodResult result);

        public abstract List<string> GetPropertyTableNames(Address address, Cookie cookie, out MethodResult result);

        public abstract List<Common.Property.ExpertPropertyDescription> GetExpertPropertyNames(Category category,
                                                                                        Cookie cookie,
                                                                                        out MethodResult result);

        /// <summary>
        /// dataTable is passed by ref, so the implementation can fill the caller's table or hand
        /// back a different one.
        /// </summary>
        public abstract void GetPropertyTable(Address address, string tableName, ref DataTable dataTable,
                                              Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Rows are named by a string rowIndex inside tableName, the same way as in
        /// DeletePropertyTableRow.
        /// </summary>
        public abstract void CreatePropertyTableRow(Address address, string tableName, string rowIndex, Selection select,
                                                    Cookie cookie, out MethodResult result);

        public abstract void DeletePropertyTableRow(Address address, string tableName, string rowIndex, Selection select,
                                                    Cookie cookie, out MethodResult result);

        /// <summary>
        /// Reads the scenario from a Stream and, unlike most operations here, takes no Cookie.
        /// </summary>
        public abstract void LoadScenario(Stream stream, out MethodResult result);

        public abstract void PrepareLoadScenario(out MethodResult result);

        /// <summary>
        /// Returns an int for the new node, whereas CreateCard and CreateVirtualPort return an
        /// Address.
        /// </summary>
        public abstract int CreateNode(Address parentAddress, string type, string name, string ipAddress, int number,
                                       Cookie cookie, out MethodResult result
            );

        public abstract void DeleteNode(Address address, Cookie cookie, out MethodResult result);
        public abstract List<int> GetNodeIds(Cookie cookie, out MethodResult result);

        public abstract List<string> GetNodeNames(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Acts on a list of node addresses in one call.
        /// </summary>
        public abstract void ClearNode(List<Address> nodeAddresses, Cookie cookie, bool clearDcn, out MethodResult result);

        public abstract void RebootNode(Address address, Cookie cookie, out MethodResult result);
        /// <summary>
        /// rebootType maps each address to a list of RebootType values, so one node can be given
        /// several.
        /// </summary>
        public abstract void RebootNodeWithType(List<Address> address, Dictionary<Address, List<RebootType>> rebootType, Cookie cookie, out MethodResult result);
        public abstract void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        public abstract void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);
        public abstract void RollbackNode(Address address, Cookie cookie, out MethodResult result);

        public abstract void SaveSNMPAgent(Address address, Cookie cookie, out MethodResult result);

        public abstract void SaveConfiguration(Address address, Cookie cookie, out MethodResult result);

        public abstract void SwitchOver(Address address, Cookie cookie, out MethodResult result);

        public abstract bool CanSwitchOver(Address address, Cookie cookie, out MethodResult result);

        public abstract void SetSaveSnmpAgentRequired(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes the Scenario to run, a FeedbackData, and the names of two sync steps.
        /// </summary>
        public abstract void RunScenario(Scenario scenario, FeedbackData feedback, string fromSyncStep,
                                         string toSyncStep, Cookie cookie, out MethodResult result);

        #region IWCFModelChanges Members

        /// <summary>
        /// Unlike RunScenario there is no out MethodResult; a Guid communicationId is passed
        /// instead, so no outcome comes back from this call.
        /// </summary>
        public abstract void RunScenarios(List<Address> nodes, string fromSyncStep, string toSyncStep,
                                          FeedbackData feedback, Cookie cookie, Guid communicationId);

        /// <summary>
        /// Subscribe and Unsubscribe take the same arguments. SubscribeProperties and
        /// UnsubscribeProperties add a list of properties in front of them.
        /// </summary>
        public abstract void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie,
                                       out MethodResult result);

        public abstract void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren,
                                         Cookie cookie, out MethodResult result);

        public abstract void SubscribeProperties(List<PropertyIdentifier> properties, Address address,
                                                 NotificationProfile profile, bool applyToChildren, Cookie cookie,
                                                 out MethodResult result);

        public abstract void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address,
                                                   NotificationProfile profile, bool applyToChildren, Cookie cookie,
                                                   out MethodResult result);

        /// <summary>
        /// Returns the command output as a list of strings.
        /// </summary>
        public abstract List<string> GetCliOutput(Address nodeAddress, string command, bool openMelremex, Cookie cookie,
                                                  out MethodResult result);
        /// <summary>
        /// Four separate operations on one network element, each reporting its own MethodResult.
        /// </summary>
        public abstract void PreLoadNetworkElement(Address address, Cookie cookie, out MethodResult result);
        public abstract void LoadNetworkElement(Address address, Cookie cookie, out MethodResult result);
        public abstract void CommitNetworkElement(Address address, Cookie cookie, out MethodResult result);
        public abstract void PostLoadNetworkElement(Address address, Cookie cookie, out MethodResult result);

        public abstract void SaveNetworkElement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns the new element's data and, through callbackData, a list of CallbackDataNC.
        /// DeleteLag, AddPortsToLag and RemovePortsFromLag hand back callbackData the same way.
        /// </summary>
        public abstract BELROBEX.Common.Model.NetworkElementData CreateLag(Address address, int portNumber,
                                                                       out List<CallbackDataNC> callbackData,
                                                                       Cookie cookie, out MethodResult result);

        public abstract void DeleteLag(Address address, out List<CallbackDataNC> callbackData, Cookie cookie,
                                       out MethodResult result);

        public abstract void AddPortsToLag(Address lagAddress, List<Address> portAddresses,
                                           out List<CallbackDataNC> callbackData, Cookie cookie,
                                           out MethodResult result);

        public abstract void RemovePortsFromLag(Address lagAddress, List<Address> portAddresses,
                                                out List<CallbackDataNC> callbackData, Cookie cookie,
                                                out MethodResult result);
        public abstract Address CreateCard(Address nodeAddress, string slotName, string cardType, Cookie cookie,
                                           out MethodResult result);

        public abstract void DeleteCard(Address address, Cookie cookie, out MethodResult result);
        #endregion
        public abstract List<BELROBEX.Common.Model.NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie,
                                                        out MethodResult result);

        #endregion

        #region IWCFElementManager Members

        public abstract DataTable GetMeasuredPropertyTableOfMibTable(Address address, string name, Cookie cookie,
                                                                     out MethodResult result);

        /// <summary>
        /// Besides the bool, nbrOfPropertiesToLoad comes back as an out count.
        /// </summary>
        public abstract bool NeedsToLoad(Address address, out int nbrOfPropertiesToLoad, out MethodResult result);

        public abstract bool NeedsToSaveSnmpAgent(Address address, out MethodResult result);

        /// <summary>
        /// loopbackNumber is optional: callers of this class that leave it out pass 0.
        /// </summary>
        public abstract Address CreateVirtualPort(Address address, Cookie cookie, out MethodResult result,
                                                  int loopbackNumber = 0);

        public abstract void DeleteVirtualPort(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The SNMP community and the user, authentication and privacy passwords are passed as
        /// plain strings in one call, next to the useSNMPv2 flag.
        /// </summary>
        public abstract void SetNetworkSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser,
                                                          string snmpAuthPassword, string snmpPrivPassword,
                                                          Cookie cookie, out MethodResult result);

        public abstract void AssuranceNodeChecks(Address nodeAddress, Cookie cookie, out MethodResult result);

        public abstract bool IsOmsProxy(out MethodResult result);

        /// <summary>
        /// Each entry is an int, a string and an AddressType.
        /// </summary>
        public abstract List<Tuple<int, string, AddressType>> GetUnknownDatabaseElements(out MethodResult result);

        public abstract void Stop(out MethodResult result);

        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// Takes a component id together with an IP address and port.
        /// </summary>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        public abstract void CheckWCFConnections(out MethodResult result);

        #endregion

        #region IWCFTracer Members

        /// <summary>
        /// Takes a tracer name and a parameter string and returns a string, with no MethodResult.
        /// </summary>
        public abstract string Trace(string tracer, string parameters);

        #endregion
    }
}
