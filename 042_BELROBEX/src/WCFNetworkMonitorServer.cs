using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Links;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // WCFNetworkMonitorServer
    //
    // ****************************************************************************

    /// <summary>
    /// Network Monitor WCF Server, all of the callbacks that WCFNetworkMonitorClient can call to be implemented in the derived Service Level Client.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFNetworkMonitorServer : IWCFNetworkMonitor
    {
        #region implements IDisposable

        /// <summary>
        /// Dispose all currently open resources held until closure 
        /// </summary>
        public abstract void Dispose();

        #endregion implements IDisposable

        /// <summary>
        /// Add a service to the connection
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="monitoringProperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddService(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Remove a service from a connection
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void DeleteService(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check if a service can be removed from a connection
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void CanDeleteService(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Modify a service
        /// </summary>
        /// <param name="address"></param>
        /// <param name="wizardData"></param>
        /// <param name="monitoringProperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void ModifyService(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check if a service's specific property can be modified
        /// </summary>
        /// <param name="address"></param>
        /// <param name="modificationType"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Add a connection
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="monitoringProperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddConnection(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Modify a connection
        /// </summary>
        /// <param name="address"></param>
        /// <param name="wizardData"></param>
        /// <param name="monitoringProperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void ModifyConnection(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check if a connection can be removed
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void CanDeleteConnection(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete a connection
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void DeleteConnection(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// To inform BELROBEX that the NetworkConfigurator was started
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void NetworkConfiguratorStarted(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieve the State of a network component
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract AlarmSeverity GetState(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Subscribe to subset of WCF callbacks
        /// </summary>
        /// <param name="address"></param>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unsubscribe from a subset or all WCF callbacks, depending on the selected profile.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        ///  Deprecated
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="monitoringproperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddConnections(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result);

        /// <summary>
        ///  Deprecated
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="monitoringproperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddServices(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Change a connection's name
        /// </summary>
        /// <param name="newAddress"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void ChangeConnectionName(Address newAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check if BELROBEX Proxy is being used
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract bool IsOmsProxy(out MethodResult result);

        #region Assurance Methods

        /// <summary>
        /// Create a measurement
        /// </summary>
        /// <param name="name"></param>
        /// <param name="param"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract Address CreateMeasurement(string name, MeasurementParameters param, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete a measurement
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void DeleteMeasurement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get all measurements
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract Dictionary<Address, MeasurementSummary> GetAllMeasurements(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get measurement parameters
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract MeasurementParameters GetMeasurementParameters(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Start measurement
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void StartMeasurement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Stop measurement
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void StopMeasurement(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get measurement results
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract Dictionary<Address, ResultSummary> GetMeasurementResults(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get result details
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract ResultDetails GetResultDetails(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete measurement result
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void DeleteMeasurementResult(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check if a measurement is running. 
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void MeasurementsRunning(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Export measurement results
        /// </summary>
        /// <param name="measurementAddress"></param>
        /// <param name="measurementResultAddresses"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract byte[] ExportMeasurementResults(Address measurementAddress, List<Address> measurementResultAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// get max amout of measurements for one node
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract int GetMaxMeasurementsPerNode(out MethodResult result);

        #endregion Assurance Methods

        #region Groups Methods

        // ****************************************************************************
        #region groups

        /// <summary>
        /// Get all groups
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get a group
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Create a group
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="owningGroupAddress"></param>
        /// <param name="elements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Rename a group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="newName"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void RenameGroup(Address group, string newName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete a group and all its connections. All connections are "moved" to a group defined by GroupElementMoveMode. 
        /// </summary>
        /// <param name="group"></param>
        /// <param name="deleteChildGroups"></param>
        /// <param name="groupElementMoveMode"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Add a group element to a group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="element"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddGroupElement(Address group, Address element, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Add group elements to a group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="elements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Remove a group element from a group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="element"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void RemoveGroupElement(Address group, Address element, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Remove group elements
        /// </summary>
        /// <param name="group"></param>
        /// <param name="elements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void RemoveGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deprecated
        /// </summary>
        /// <param name="group"></param>
        /// <param name="element"></param>
        /// <param name="groupElementMoveMode"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deprecated
        /// </summary>
        /// <param name="group"></param>
        /// <param name="elements"></param>
        /// <param name="groupElementMoveMode"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void MoveGroupElementsFromGroup(Address group, List<Address> elements, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deprecated
        /// </summary>
        /// <param name="group"></param>
        /// <param name="element"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void MoveGroupElementToGroup(Address group, Address element, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deprecated
        /// </summary>
        /// <param name="group"></param>
        /// <param name="elements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void MoveGroupElementsToGroup(Address group, List<Address> elements, Cookie cookie, out MethodResult result);

        #endregion groups
        #endregion Groups Methods

        #region Link Service

        /// <summary>
        /// Create a link on a connection
        /// </summary>
        /// <param name="linkAddress"></param>
        /// <param name="linkType"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract int CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete a link on a connection
        /// </summary>
        /// <param name="linkAddress"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get a specific link on a connection
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract LinkData GetLink(LinkAddress address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get all links on a connection
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract List<LinkData> GetAllLinks(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get the link state
        /// </summary>
        /// <param name="linkAddress"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract PropertyData GetLinkState(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get the state of all links on a specific connection
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract Dictionary<LinkAddress, PropertyData> GetAllLinkStates(Cookie cookie, out MethodResult result);

        #endregion Link Service

        #region IWCFPingable, IWCFServer, IWCFTracer

        /// <summary>
        /// Check if Network Monitor is still alive
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="result"></param>
        public abstract void Ping(Guid guid, out MethodResult result);

        /// <summary>
        /// Stop the Network Monitor
        /// </summary>
        /// <param name="result"></param>
        public abstract void Stop(out MethodResult result);

        /// <summary>
        /// Update a setting for the Network Monitor
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="value"></param>
        /// <param name="result"></param>
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        /// <summary>
        /// Get a setting for the Network Monitor
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// Server Switch
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="result"></param>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// Check configured WCF connections
        /// </summary>
        /// <param name="result"></param>
        public abstract void CheckWCFConnections(out MethodResult result);

        /// <summary>
        /// Trace something
        /// </summary>
        /// <param name="tracer"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public abstract string Trace(string tracer, string parameters);

        #endregion IWCFPingable, IWCFServer, IWCFTracer

        /// <summary>
        ///  Deprecated
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="monitoringproperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddProtocols(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Add protocol
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="monitoringProperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddProtocol(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete protocol
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void DeleteProtocol(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Modify protocol
        /// </summary>
        /// <param name="address"></param>
        /// <param name="wizardData"></param>
        /// <param name="monitoringProperties"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void ModifyProtocol(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);
    }
}
