using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Property;
using BELROBEX.UserFeedback;

namespace BELROBEX
{
    /// <summary>
    /// Represents element manager service
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFElementManagerCallback))]
    public interface IWCFElementManager : IWCFModelChanges, IWCFTracer, IWCFPingable, IWCFServer, ILongRunningWcf
    {        
        #region Methods
        /// <summary>
        /// Disposes this instance. Also called by dispose in factory.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets property value from ElementManager
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="property">Property name and type</param>
        /// <param name="select">Configured/Measured</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        /// <returns>The property data</returns>
        [OperationContract]
        PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Read a list of properties from OMCore
        /// </summary>
        /// <param name="address">of node</param>
        /// <param name="properties">The variable IDs (PropertyData) of the property to read, IStatus is read the configured value</param>
        /// <param name="select">Indicate which value to return -configured, measured or both (when applicable)</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The method result with internal result and message</param>
        /// <returns>The values of the variables. If one or more properties were read out of a table, the PropertyIdentifier is filled with the rowIndex</returns>
        [OperationContract(Name = "GetPropertyValues1")]
        List<PropertyData> GetPropertyValues(Address address, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Read a list of properties from OMCore
        /// </summary>
        /// <param name="properties">The variable ids ((Address)) of the properties to read, IStatus is read the configured value</param>
        /// <param name="select">Indicate which value to return -configured, measured or both (when applicable)</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The method result with internal result and message</param>
        /// <returns>A list of addresses and the value</returns>
        [OperationContract(Name = "GetPropertyValues2")]
        List<KeyValuePair<Address, PropertyData>> GetPropertyValues(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Read a list of property of different addresses from OMCore
        /// </summary>
        /// <param name="addresses">List of addresses</param>
        /// <param name="properties">The variable IDs (PropertyData) of the property to read</param>
        /// <param name="select">Indicate which value to return -configured, measured or both (when applicable)</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The method result with internal result and message</param>
        /// <returns>A list of addresses and the values of the variables.</returns>
        [OperationContract(Name = "GetPropertyValues3")]
        Dictionary<Address, List<PropertyData>> GetPropertyValues(List<Address> addresses, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Read a list of properties from OMCore
        /// </summary>
        /// <param name="properties">The variable ids ((Address)) of the properties to read, IStatus is read the configured value</param>
        /// <param name="select">Indicate which value to return -configured, measured or both (when applicable)</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The method result with internal result and message</param>
        /// <returns>A list of values read</returns>
        [OperationContract]
        List<KeyValuePair<FullPropertyIdentifier, string>> GetPropertyValuesAsString(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets both configured and measured property value.
        /// If the property is an IStatus property the value is returned for both the 
        /// ControlTable and the StatusTable.
        /// If node/slot/port is administrative down configured values are read from DB and are delivered together with an adminitrative down message in the statustable
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="properties">The properties.</param>
        /// <param name="configuredValues">The configured value.</param>
        /// <param name="measuredValues">The measured value.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract]
        void GetBothPropertyValues(Address address, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Set property value in ElementManager
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="data">The value to set.</param>
        /// <param name="setTo">True to set to NE or False to disk</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract]
        void SetPropertyValue(Address address, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Set property value in ElementManager
        /// <para>Use this function for scripting ONLY: strings will be convented using valuespair.xml.
        /// If you want to use the normal function as it is in most other clients, then use the other overload of this function.</para>
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="propertyValue">The value as String.</param>
        /// <param name="setTo">True to set to NE or False to disk</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract(Name = "SetPropertyValueForScripting")]
        void SetPropertyValue(Address address, string propertyName, string propertyValue, SetTo setTo, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets the list of property values.
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="data">The PropertyData and SetTo in a Dictionary</param>
        /// <param name="saveSNMPAgent">True to do Save SNMP Agent after setting properties (only applicable to SNMP nodes)</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">List of method result, retunrs MRValue::OK / MRValue::ERRORS (one item only here)</param>
        [OperationContract]
        void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, bool saveSNMPAgent, Cookie cookie, out List<MethodResult> result);

        /// <summary>
        /// Tries to set the property values. If some of them fail, the others will be set!
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="data">The PropertyData and SetTo in a Dictionary</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result with the summary</param>
        [OperationContract]
        void TrySetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get property value from ElementManager as string. When apply to children is true, and multiple values are read from child nodes, the values will be delimired by a '+'. This is only applicable when the client doesn't come with its own parsers
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="propertyIdentifier">Peroperty name and type</param>
        /// <param name="select">Configured/Measured</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        /// <returns>string representation of value (also in enum cases)</returns>
        [OperationContract(Name="GetPropertyValueAsStringForScripting")]
        string GetPropertyValueAsString(Address address, PropertyIdentifier propertyIdentifier, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets the table property value.
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="data">The Property.</param>
        /// <param name="setTo">If true, set to database.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of the method.</param>
        [OperationContract]
        void SetTablePropertyValue(Address address, string tableName, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get a list of property tables names which are created and supported for the received address.
        /// </summary>                
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="result">Method result (also used for server notification)</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <returns>List of property tables names.</returns>
        [OperationContract]
        List<string> GetPropertyTableNames(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the expert property names.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result of the method.</param>
        /// <returns>List of the property names.</returns>
        [OperationContract]
        List<ExpertPropertyDescription> GetExpertPropertyNames(Category category, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get whole property table from ElementManager
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="dataTable">The filled datatable object.</param>
        /// <param name="select">Configured/Measured</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void GetPropertyTable(Address address, string tableName, ref DataTable dataTable, Selection select, Cookie cookie, out MethodResult result);
        
        /// <summary>
        /// Creates a new row in the table
        /// </summary>
        [OperationContract]
        void CreatePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Removes a row from a table
        /// </summary>
        [OperationContract]
        void DeletePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Runs the given scenario on the ElementManager
        /// </summary>
        /// <param name="scenario">The scenario to run</param>
        /// <param name="feedback">The userFeedback.</param>
        /// <param name="fromSyncStep">The beginning synchronisationstep.</param>
        /// <param name="toSyncStep">The ending synchronisationStep.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void RunScenario(Scenario scenario, FeedbackData feedback, string fromSyncStep, string toSyncStep, Cookie cookie, out MethodResult result);
        
        /// <summary>
        /// Executes all scenario's which have an enabled scheduler and where the nodes parent is part of the nodes parameter
        /// </summary>
        /// <param name="nodes">The nodes to execute the scenario's on</param>
        /// <param name="fromSyncStep">The syncstep to begin the scenario.</param>
        /// <param name="toSyncStep">The syncstep to finish the scenario.</param>
        /// <param name="feedback">The userFeedback.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="communicationId">Unique id to identify result in callback. communicationid belonging to this query</param>
        [OperationContract(IsOneWay = true)]
        void RunScenarios(List<Address> nodes, string fromSyncStep, string toSyncStep, FeedbackData feedback, Cookie cookie, Guid communicationId);

        /// <summary>
        /// Load scenario xml to memory
        /// </summary>
        /// <param name="stream">The scenario file as stream</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void LoadScenario(Stream stream, out MethodResult result);

        /// <summary>
        /// Preparatory step
        /// </summary>
        /// <param name="result">Method result</param>
        [OperationContract]
        void PrepareLoadScenario(out MethodResult result);

        /// <summary>
        /// Creates the node.
        /// </summary>
        /// <param name="parentAddress">ParentAddress is only used in case it concerns a CSM node.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="number">The number.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        /// <returns>The new nodes' Id</returns>
        [OperationContract]
        int CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes the node.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void DeleteNode(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the node ids.
        /// </summary>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        List<int> GetNodeIds(Cookie cookie, out MethodResult result);
        
        /// <summary>
        /// Gets the node names.
        /// </summary>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        /// <returns>The response list</returns>
        [OperationContract]
        List<string> GetNodeNames(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Clears the node.
        /// </summary>
        /// <param name="nodeAddresses">The node addresses.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="clearDcn">True to clear DCN settings</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void ClearNode(List<Address> nodeAddresses, Cookie cookie, bool clearDcn, out MethodResult result);

        /// <summary>
        /// Reboot node
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract]
        void RebootNode(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Reboot node
        /// </summary>
        /// <param name="address">A list of addresses of Nodes/Cards/Ports/Attributes</param>
        /// <param name="rebootType">Provide the address of a node and a list of types</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract]
        void RebootNodeWithType(List<Address> address, Dictionary<Address, List<RebootType>> rebootType, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Connects the nodes.
        /// </summary>
        /// <param name="addresses">The addresses.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Disconnects the nodes.
        /// </summary>
        /// <param name="addresses">The addresses.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Rollbacks the node.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract]
        void RollbackNode(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Save SNMP agent variables
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract]
        void SaveSNMPAgent(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Save the configuration on the NE to the flash memory.
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result of the method.</param>
        [OperationContract]
        void SaveConfiguration(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Switches over.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void SwitchOver(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Determines whether this instance can switch over the specified address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        /// <returns>
        ///   <c>true</c> if this instance can switch over the specified address; otherwise, <c>false</c>.
        /// </returns>
        [OperationContract]
        bool CanSwitchOver(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets the save snmp agent required.
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        [OperationContract]
        void SetSaveSnmpAgentRequired(Address address, Cookie cookie, out MethodResult result);
     
        /// <summary>
        /// Subscribe client on model headers synchronisation events (NOTE: Only OPTIX supports coloring GUI objects).
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="profile">The NotificationProfile with Alarm subscription</param>
        /// <param name="applyToChildren">True for applying to children</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unsubscribe client on model headers synchronisation events
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="profile">The NotificationProfile with Alarm subscription</param>
        /// <param name="applyToChildren">True for applying to children</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Subscribe specified properties to OMCore
        /// </summary>
        /// <param name="properties">List of property ids, as described in the PropertyIdentifer</param>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="profile">The NotificationProfile with Alarm subscription</param>
        /// <param name="applyToChildren">True for applying to children</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unsubscribe specified properties from OMCore
        /// </summary>
        /// <param name="properties">List of property ids, as described in the PropertyIdentifer</param>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="profile">The NotificationProfile with Alarm subscription</param>
        /// <param name="applyToChildren">True for applying to children</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Creates a lag.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="portNumber">The port number.</param>
        /// <param name="callbackData">The callback data to add ports to the aggregator</param>
        /// <param name="result">The result.</param>
        /// <returns>NetworkElementData</returns>
        [OperationContract]
        NetworkElementData CreateLag(Address address, int portNumber,  out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes a lag.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="callbackData">The callback data</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void DeleteLag(Address address, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Adds the ports to a lag.
        /// </summary>
        /// <param name="lagAddress">The lag address.</param>
        /// <param name="portAddresses">The port addresses.</param>
        /// <param name="callbackData">The callback Data</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void AddPortsToLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Removes the ports from lag.
        /// </summary>
        /// <param name="lagAddress">The lag address.</param>
        /// <param name="portAddresses">The port addresses.</param>
        /// <param name="callbackData">The callback data</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void RemovePortsFromLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Create new card in the given node on the specified slot with specified type
        /// </summary>
        /// <param name="nodeAddress">"Address of Node see" <see cref="Address"/></param>
        /// <param name="slotName">New card is placed in a slot with this name</param>
        /// <param name="cardType">The cardtype is specified trough string and will be converted to enum by server</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        /// <returns>Address of created card</returns>
        [OperationContract]
        Address CreateCard(Address nodeAddress, string slotName, string cardType, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete card
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void DeleteCard(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Create new virtual port in the given node
        /// </summary>
        /// <param name="nodeAddress">"Address of Node see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        /// <param name="loopbackNumber">Number of the loopback port.</param>
        /// <returns>Address of created virtual port</returns>
        [OperationContract]
        Address CreateVirtualPort(Address nodeAddress, Cookie cookie, out MethodResult result, int loopbackNumber = 0);

        /// <summary>
        /// Delete virtual port
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void DeleteVirtualPort(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get output from an Melremex
        /// </summary>
        /// <param name="nodeAddress">"Address of Node see" <see cref="Address"/></param>
        /// <param name="command">The command.</param>
        /// <param name="openMelremex">Open Melremex ALWAYS before issuing command and close at the end. Only use true if it is the first command to be sent.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        /// <returns>List of strings.</returns>
        [OperationContract]
        List<string> GetCliOutput(Address nodeAddress, string command, bool openMelremex, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get whole node from OMCore and fill OMSx
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void PreLoadNetworkElement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get whole node from OMCore and fill OMSx
        /// </summary>
        /// <param name="address">"Node Address see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void LoadNetworkElement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Set configured values on NE
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void CommitNetworkElement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Post load network element.
        /// </summary>
        /// <param name="address">The node address</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The method result</param>
        [OperationContract]
        void PostLoadNetworkElement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Save node configuration state.
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void SaveNetworkElement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get the child tree of multiple nodes at once
        /// </summary>
        /// <param name="addresses">The addresses of the nodes to get the tree from</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result</param>
        /// <returns>A list of network elements</returns>
        [OperationContract]
        List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get measured DataTable of MibTable specifically
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="name">The name.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Result of method</param>
        /// <returns>The measured datatable</returns>
        [OperationContract]
        DataTable GetMeasuredPropertyTableOfMibTable(Address address, string name, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check if the nodes configuration state is different than the result of a read from device 
        /// </summary>
        /// <param name="address">"Address of Node/Card/Port/Attribute see" <see cref="Address"/></param>
        /// <param name="nbrOfPropertiesToLoad">Output nbr of variables to fill</param>
        /// <param name="result">Method result</param>
        /// <returns>true if store time is different in OMSx and OMCore</returns>
        [OperationContract]
        bool NeedsToLoad(Address address, out int nbrOfPropertiesToLoad, out MethodResult result);

        /// <summary>
        /// Only supported if address is a node
        /// </summary>
        /// <param name="address">The node address</param>
        /// <param name="result">The method result</param>
        /// <returns>true if node needs to save SNMP agent, false if not</returns>
        [OperationContract]
        bool NeedsToSaveSnmpAgent(Address address, out MethodResult result);

        /// <summary>
        /// Set IP Addressing (v1 compatibility, communities for SNMPv1 & 2 or username, auth and priv password for SNMPv3)
        /// </summary>
        /// <param name="useSNMPv2">true to use snmpv2</param>
        /// <param name="snmpCommunity">community for snmpv1 and snmpv2</param>
        /// <param name="snmpUser">username for snmpv3</param>
        /// <param name="snmpAuthPassword">authPassword for snmpv3, must contain at least 8 characters</param>
        /// <param name="snmpPrivPassword">privPassword for snmpv3, must contain at least 8 chartacters</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void SetNetworkSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Execute some checks on newly created node
        /// </summary>
        /// <param name="nodeAddress">"Address of Node see" <see cref="Address"/></param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        void AssuranceNodeChecks(Address nodeAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check if files are proxied
        /// </summary>
        /// <param name="result">result of the method</param>
        /// <returns>true if files are proxied</returns>
        [OperationContract]
        bool IsOmsProxy(out MethodResult result);

        /// <summary>
        /// Return the unknown database items in the scenarion that are not present in the BelroBex database (for unknown node type, properties, cards..)
        /// </summary>
        /// <param name="result">the result</param>
        /// <returns>a list of unknown items : The number represents the bit, if value is 0, this bit has become unknown</returns>
        [OperationContract]
        List<Tuple<int, string, AddressType>> GetUnknownDatabaseElements(out MethodResult result);
        #endregion
    }

    /// <summary>
    /// Callback Contract used for updating GUI
    /// </summary>
    public interface IWCFElementManagerCallback : IWCFModelSynchronisationCallback, IWCFPingCallback
    {
        #region Methods

        
        /// <summary>
        /// Event handler for configured property change in ElementManager from network elements
        /// </summary>
        /// <param name="address">Address of object that is changed</param>
        /// <param name="data">Name and value of changed configured property</param>
        [OperationContract(IsOneWay = true)]
        void ConfiguredPropertyChange(Address address, PropertyData data);

        /// <summary>
        /// Event handler for measured property change in ElementManager from network elements or in-memory cache
        /// </summary>
        /// <param name="address">Address of object that is changed</param>
        /// <param name="data">Name and value of changed measured property</param>
        [OperationContract(IsOneWay = true)]
        void MeasuredPropertyChange(Address address, PropertyData data);

        /// <summary>
        /// Send feedback to client.
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        [OperationContract(IsOneWay = true)]
        void SendFeedback(FeedbackData feedback);

        /// <summary>
        /// Sends a scenario message to the client.
        /// <para>NOTE: In the casse of subscenarios, the <paramref name="subscenariosCompleted"/> indicates when
        /// a scenario(step) is finished (even if displayum is still true).</para>
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        /// <param name="nodeAddress">The node Address.</param>
        /// <param name="subscenariosCompleted">The number of subscenarios completed</param>
        [OperationContract(IsOneWay = true)]
        void SendScenarioFeedback(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted);

        /// <summary>
        /// Sends a scenario message to the client, triggered by completing a number of scenariosteps of a scenario whether or not
        /// it concerns a subscenario
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        /// <param name="nodeAddress">The node Address.</param>
        /// <param name="numberOfStepsCompleted">Number of scenariosteps completed until this update</param>
        [OperationContract(IsOneWay = true)]
        void SendScenarioStepFeedback(FeedbackData feedback, Address nodeAddress, int numberOfStepsCompleted);
        #endregion
    }
}
