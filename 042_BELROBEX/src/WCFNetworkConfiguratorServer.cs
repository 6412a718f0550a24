namespace BELROBEX
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;

    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.Links;
    using BELROBEX.UserFeedback;

    /// <summary>
    /// Server-based implementation of the IWCFNetworkConfigurator interface.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFNetworkConfiguratorServer : WCFLongRunningServer, IWCFNetworkConfigurator, IWCFTracer, IWCFPingable, IWCFServer, ILongRunningWcf
    {
        /// <summary>
        /// Releases the resources held by this server.
        /// </summary>
        public abstract void Dispose();

        #region IWCFNetworkConfigurator Members

        /// <summary>
        /// Subscribes a client to event notification based on the profile being subscribed to.
        /// </summary>
        /// <param name="address">The {@link Address}.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        public abstract void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unsubscribes a client from event notification based on the profile being unsubscribed from.
        /// </summary>
        /// <param name="address">The {@link Address}.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        public abstract void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets a network element property value using the network element address and the property name.
        /// </summary>
        /// <remarks>
        /// Please see and read GetPropertyValue(NetworkElementAddress networkElementAddress, string propertyName, bool filterProtocol)
        /// for a more detailed description on the difference between isProtocol==true or isProtocol==false.
        /// This method chooses isProtocol==false as its default value.
        /// </remarks>
        /// <param name="address">The network element address.</param>
        /// <param name="name">The property name</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        /// <returns> The property data. </returns>
        public abstract PropertyData GetPropertyValue(Address address, string name, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns a list of network element properties using the network element address and a list of property names.
        /// </summary>
        /// <remarks>
        /// Please see and read GetPropertyValues(NetworkElementAddress networkElementAddress, List{string} propertyNames, bool filterProtocol)
        /// for a more detailed description on the difference between isProtocol==true or isProtocol==false.
        /// This method chooses isProtocol==false as its default value.
        /// </remarks>
        /// <param name="address">The network element address.</param>
        /// <param name="propertyNames">The property names.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        /// <returns>A list of network element properties.</returns>
        public abstract List<PropertyData> GetPropertyValues(Address address, ICollection<string> propertyNames, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns a list of network element properties using the network element address and a list of property names.
        /// </summary>
        /// <remarks>
        /// Please see and read GetPropertyValues(NetworkElementAddress networkElementAddress, List{string} propertyNames, bool isProtocol)
        /// for a more detailed description on the difference between isProtocol==true or isProtocol==false.
        /// This method chooses isProtocol==false as its default value.
        /// </remarks>
        /// <param name="address">The network element address.</param>
        /// <param name="propertyIdentifiers">The property names.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        /// <returns>A list of network element properties.</returns>
        public abstract List<PropertyData> GetPropertyValues(Address address, ICollection<PropertyIdentifier> propertyIdentifiers, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets the specific network element based on the attribute name of a property/value pair.
        /// </summary>
        /// <remarks>
        /// Please see and read SetPropertyValue(NetworkElementAddress networkElementAddress, List{PropertyData} data, bool filterProtocol)
        /// for a more detailed description on the difference between isProtocol==true or isProtocol==false.
        /// This method chooses isProtocol==false as its default value.
        /// </remarks>
        /// <param name="address">Address of the NetworkElement</param>
        /// <param name="data">List of properties.</param>
        /// <param name="cookie">Value to test if a matching call was invoked.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        public abstract void SetPropertyValue(Address address, List<PropertyData> data, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets the property value as string.
        /// </summary>
        /// <param name="address">Address of the Network Element.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">Value of the property.</param>
        /// <param name="cookie">Value to test if a matching call was invoked.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        public abstract void SetPropertyValue(Address address, string propertyName, string propertyValue, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets a network element property value as string using the network element address and the property name.
        /// </summary>
        /// <remarks>
        /// Please see and read GetPropertyValue(NetworkElementAddress networkElementAddress, string propertyName, bool filterProtocol)
        /// for a more detailed description on the difference between isProtocol==true or isProtocol==false.
        /// </remarks>
        /// <param name="networkAddress">The network element address.</param>
        /// <param name="propertyName">The property name</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">Value indicating whether the method returned successfully.</param>
        /// <returns> The property value as string. </returns>
        public abstract string GetPropertyValueAsString(Address networkAddress, string propertyName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets a child of the specified type.
        /// </summary>
        /// <remarks>
        /// The return type must be a list for this method to be WCF serializable.
        /// </remarks>
        /// <param name="parentAddress">Address of the owning NetworkElement</param>
        /// <param name="childTypes">Returned child address.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> All addresses of child objects that have been queried. </returns>
        public abstract List<Address> GetChildren(Address parentAddress, ICollection<AddressType> childTypes, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes the node.
        /// </summary>
        /// <param name="address">The address of the NetworkElement</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        public abstract void DeleteNode(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes the card.
        /// </summary>
        /// <param name="address">Address of the card.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        public abstract void DeleteCard(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes the port.
        /// </summary>
        /// <param name="address">Address of the port</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="affectedProtocols">The protocol addresses of all the protocols which were affected by this operation.</param>
        /// <param name="result">The result.</param>
        /// <returns> The deleted element address. </returns>
        public abstract List<Address> DeletePort(Address address, Cookie cookie, out List<string> affectedProtocols, out MethodResult result);

        /// <summary>
        /// Loads the elements.
        /// </summary>
        /// <param name="saveSnmpAgent">Determines whether or not the snmp agent properties should also be saved.</param>
        /// <param name="cookie">if not null the cookie will be consumed on the receiving side.</param>
        /// <returns>A serialized version of a {@link ModelSerializationWrapper}</returns>
        public abstract Stream LoadElements(bool saveSnmpAgent, Cookie cookie);

        /// <summary>
        /// Sets the persist state for scenarios, and returns the results from loading them.
        /// </summary>
        /// <param name="loadScenarios">The scenarios and their corresponding results.</param>
        /// <param name="persistConfig">A boolean determining whether or not to persist the configuration to the NC.</param>
        /// <param name="result">The error code.</param>
        /// <returns>The scenarios and their corresponding results.</returns>
        public abstract List<KeyValuePair<Scenario, MethodResult>> SetPersistStateForScenarios(List<KeyValuePair<Scenario, MethodResult>> loadScenarios, bool persistConfig, out MethodResult result);

        /// <summary>
        /// Saves the nodes.
        /// </summary>
        /// <param name="nodeAddresses">The node addresses.</param>
        /// <param name="feedback">The user feedback.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> A collection of all saved node addresses. </returns>
        public abstract ICollection<Address> SaveNodes(ICollection<Address> nodeAddresses, FeedbackData feedback, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Creates a service with the specified name, type and connections.
        /// </summary>
        /// <param name="serviceName">The name of the requested service.</param>
        /// <param name="linkAggregations">The link aggregations to be used as endpoints for this service.</param>
        /// <param name="connections">The connections that will make up the service.</param>
        /// <param name="vlanId">The VLAN ID.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>The {@link Address} of the new service</returns>
        public abstract Address CreateVirtualLan(string serviceName, ICollection<Address> linkAggregations, ICollection<Address> connections, int vlanId, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete a service.
        /// </summary>
        /// <param name="virtualLanAddress">Address of the virtual LAN.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> A list of deleted addresses, if any. </returns>
        public abstract List<Address> DeleteVirtualLan(Address virtualLanAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets all services.
        /// </summary>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> The five tuple from the VirtualLan and its nodes. </returns>
        public abstract Dictionary<Address, List<Address>> GetAllServices(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets basic information for all services.
        /// </summary>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> A list of {@link ServiceBasicInfo}s. </returns>
        public abstract ICollection<ServiceBasicInfo> GetAllServiceBasicInfos(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets basic information for a service.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="result">The result.</param>
        /// <returns> The <see cref="ServiceBasicInfo"/> for the service with the passed address. </returns>
        public abstract ServiceBasicInfo GetServiceBasicInfoByAddress(Address address, out MethodResult result);

        /// <summary>
        /// Creates an external LAN.
        /// </summary>
        /// <param name="cloudName">The cloud name.</param>
        /// <param name="externallanType">The type of the external LAN.</param>
        /// <param name="connectedPorts">The connected ports.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns> The address of the new external LAN. </returns>
        public abstract Address CreateExternalLan(string cloudName, NCDefinitions.ConnectionTypes externallanType, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Modifies a connection.
        /// </summary>
        /// <param name="cloudAddress">The cloud address.</param>
        /// <param name="cloudName">The cloud name.</param>
        /// <param name="connectedPorts">The connected ports.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns> The new cloud address. </returns>
        public abstract Address ModifyExternalLan(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Checks to see if an external lan can be modified.
        /// </summary>
        /// <param name="cloudAddress">The cloud address.</param>
        /// <param name="cloudName">The cloud name.</param>
        /// <param name="connectedPorts">The connected ports.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// True if the external lan can be modified, false otherwise.
        /// </returns>
        public abstract bool CanModifyConnection(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete a external LAN.
        /// </summary>
        /// <param name="cloudAddress">The cloud address.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> A list of deleted addresses, if any. </returns>
        public abstract List<Address> DeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Checks to see if an external lan can be deleted.
        /// </summary>
        /// <param name="cloudAddress">The cloud address.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// True if the external lan can be deleted.
        /// </returns>
        public abstract bool CanDeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the connections.
        /// </summary>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> all the <see cref="Address"/> of all the connections. </returns>
        public abstract ICollection<Address> GetAllConnections(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets basic information for all connections.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns> A list of {@link ConnectionBasicInfo}s. </returns>
        public abstract ICollection<ConnectionBasicInfo> GetAllConnectionBasicInfos(out MethodResult result);

        /// <summary>
        /// Gets basic information for a connection.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="result">The result.</param>
        /// <returns> The <see cref="ConnectionBasicInfo"/> for the connection with the passed address. </returns>
        public abstract ConnectionBasicInfo GetConnectionBasicInfoByAddress(Address address, out MethodResult result);

        /// <summary>
        /// Gets all property wizards for a certain service, in no particular order.
        /// </summary>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> All unique IDs. </returns>
        public abstract List<string> GetPropertyWizards(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes a wizard step.
        /// </summary>
        /// <param name="wizardInput">The wizard input.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> The next wizard step results. </returns>
        public abstract WCFWizardData TakeWizardStep(WCFWizardData wizardInput, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the service data.
        /// </summary>
        /// <param name="serviceAddresses">The list of addresses for the services whose data you will get.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> A dictionary from element address to wizard data for each service. </returns>
        public abstract Dictionary<Address, WCFWizardData> GetServicesData(List<Address> serviceAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Runs the scenarios.
        /// </summary>
        /// <param name="elementsToLoad">The elements to load.</param>
        /// <param name="feedback">The feedback.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="communicationId"> ID to identify corresponding call to GetRunScenariosResult</param>
        public abstract void RunScenarios(IDictionary<Address, Guid> elementsToLoad, FeedbackData feedback, Cookie cookie, Guid communicationId);

        /// <summary>
        /// Gets the result of a scenario run.
        /// </summary>
        /// <param name="communicationId">The communication identifier.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>The results of the scenarios being handled by server</returns>
        public abstract Dictionary<Address, MethodResult> GetRunScenariosResult(Guid communicationId, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets all protocols.
        /// </summary>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns>Address of all the protocols.</returns>
        public abstract Dictionary<Address, List<Address>> GetAllProtocols(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes a protocol with the specified address.
        /// </summary>
        /// <param name="address">The protocol address.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> The deleted address. </returns>
        public abstract List<Address> DeleteProtocol(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes protocols with the specified addresses.
        /// </summary>
        /// <param name="addresses">The protocol addresses.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> The deleted addresses. </returns>
        public abstract List<Address> DeleteProtocols(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the wizards for a protocol with the specified address.
        /// </summary>
        /// <param name="address">The protocol address.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> The protocol configuration data. </returns>
        public abstract WCFWizardData GetProtocolConfiguration(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the monitoring properties.
        /// </summary>
        /// <param name="elementAddress">The element address.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> Monitoring data with list of all monitoring properties.</returns>
        public abstract MonitoringData GetMonitoringProperties(Address elementAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets all configured links.
        /// </summary>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> All the link data </returns>
        public abstract List<LinkData> GetAllConfiguredLinks(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Creates a link.
        /// </summary>
        /// <param name="linkAddress">Link address.</param>
        /// <param name="linkType">Type of the link.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> The created link data. </returns>
        public abstract LinkData CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes a link.
        /// </summary>
        /// <param name="linkAddress">Address of the link to be deleted.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        public abstract void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets a single network element.
        /// </summary>
        /// <param name="elementAddress">Address of the network element to get.</param>
        /// <param name="cookie"> A cookie which will be returned to client in case of an error.</param>
        /// <param name="result">The result.</param>
        /// <returns> The requested network element. </returns>
        public abstract NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets a link from OmsDb.
        /// </summary>
        /// <param name="linkAddress">The link address</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>The requested LinkData</returns>
        public abstract LinkData GetLink(Address linkAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Stops this instance.
        /// </summary>
        /// <param name="result">The result.</param>
        public abstract void Stop(out MethodResult result);

        /// <summary>
        /// Updates the component setting.
        /// </summary>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="value">The value.</param>
        /// <param name="result">The result.</param>
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        /// <summary>
        /// Get a component setting as string.
        /// The result is null if something went wrong and
        /// errorcode/description gives info about error.
        /// </summary>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="result">The result.</param>
        /// <returns>The setting value</returns>
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// Checks the WCF connections.
        /// </summary>
        /// <param name="result">The result.</param>
        public abstract void CheckWCFConnections(out MethodResult result);

        #endregion IWCFNetworkConfigurator Members

        #region IWCFTracer interface

        /// <summary>
        /// Traces the specified parameters.
        /// </summary>
        /// <param name="tracer">The tracer.</param>
        /// <param name="parameters">The parameters.</param>
        public abstract string Trace(string tracer, string parameters);

        #endregion

        #region IWCFServer interface

        /// <summary>
        /// Switches the server.
        /// </summary>
        /// <param name="componentId">The component id.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="port">The port.</param>
        /// <param name="result">The result.</param>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        #endregion

        /// <summary>
        /// Deletes a service with a specified service address.
        /// </summary>
        /// <param name="serviceAddress">The service address.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns> The addresses of the deleted service element, its scenario element, and the service connection element. </returns>
        public abstract List<Address> DeleteService(Address serviceAddress, Cookie cookie, out MethodResult result);

        #region Groups

        /// <summary>
        /// Gets all groups.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>A list of the data of all groups.</returns>
        public abstract List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>The data of the group.</returns>
        public abstract GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Creates the group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="owningGroupAddress">The owning group address.</param>
        /// <param name="elements">The elements.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        public abstract void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result);

        #endregion

        #region SharedResources

        /// <summary>
        /// Gets the shared resources.
        /// </summary>
        /// <param name="address">The port address.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>A list of names of the shared resources, VlanTags as well as Vc4Tags</returns>
        public abstract List<SharedResource> GetSharedResources(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the used labels.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>A list of all the labels in use.</returns>
        public abstract List<string> GetUsedLabels(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Checks if a vlan id is valid to use for an NNI Egress Vlan Tag.
        /// </summary>
        /// <param name="vlanId">The vlan id to check.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// True if the vlan id is valid to use for an NNI Egress Vlan Tag; otherwise, false.
        /// </returns>
        public abstract bool IsValidEgressVlanId(int vlanId, Cookie cookie, out MethodResult result);

        #endregion

        #region Busy State

        /// <summary>
        /// Returns a value indicating whether or not the load is currently busy.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns> True if the load is busy, otherwise false. </returns>
        public abstract bool IsLoadBusy(Cookie cookie, out MethodResult result);

        #endregion
    }
}
