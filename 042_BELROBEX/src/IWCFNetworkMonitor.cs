/*
 * Declares the duplex contract for monitoring. It adds, modifies and deletes services, connections
 * and protocols together with their MonitoringData, and it also covers alarm state, measurements
 * and their results, groups and links. As in the configurator contract, most operations take a
 * Cookie and report through an out MethodResult, and state changes reach the client through
 * IWCFNetworkMonitorCallback. SessionMode.Allowed lets the contract run over bindings with or
 * without a session. CanDeleteService, CanDeleteConnection and MeasurementsRunning return void, so
 * their answer lives only in the MethodResult.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Links;

namespace BELROBEX
{
    /// <summary>
    /// The callback contract derives from IWCFPingCallback to match the callback declared by the
    /// base contract IWCFPingable.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFNetworkMonitorCallback))]
    public interface IWCFNetworkMonitor : IWCFTracer, IWCFPingable, IWCFServer
    {
        /// <summary>
        /// Not an OperationContract, so clients over WCF cannot invoke it; only in-process callers
        /// can.
        /// </summary>
        void Dispose();

        [OperationContract]
        void AddService(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteService(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns void: whether deletion is allowed is reported only through result.
        /// </summary>
        [OperationContract]
        void CanDeleteService(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ModifyService(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties,
            Cookie cookie, out MethodResult result);

        /// <summary>
        /// Here the answer is the bool return, and a ServiceModificationType value names which kind
        /// of change is being asked about.
        /// </summary>
        [OperationContract]
        bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType, Cookie cookie,
            out MethodResult result);

        /// <summary>
        /// Connections follow the same add, modify, can-delete and delete set as services, but with
        /// no modification check.
        /// </summary>
        [OperationContract]
        void AddConnection(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ModifyConnection(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties,
            Cookie cookie, out MethodResult result);

        [OperationContract]
        void CanDeleteConnection(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteConnection(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void NetworkConfiguratorStarted(Cookie cookie, out MethodResult result);

        [OperationContract]
        AlarmSeverity GetState(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns an Address, the type that the following measurement operations take.
        /// </summary>
        [OperationContract]
        Address CreateMeasurement(string name, MeasurementParameters param, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteMeasurement(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<Address, MeasurementSummary> GetAllMeasurements(Cookie cookie, out MethodResult result);

        [OperationContract]
        MeasurementParameters GetMeasurementParameters(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void StartMeasurement(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void StopMeasurement(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<Address, ResultSummary> GetMeasurementResults(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        ResultDetails GetResultDetails(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteMeasurementResult(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Void with no other outputs: anything it reports comes through result.
        /// </summary>
        [OperationContract]
        void MeasurementsRunning(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sends the selected results of one measurement back as a byte array in the reply; this
        /// contract does not fix the byte format.
        /// </summary>
        [OperationContract]
        byte[] ExportMeasurementResults(Address measurementAddress, List<Address> measurementResultAddresses, 
            Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes neither an Address nor a Cookie, so the value it returns is not tied to a
        /// particular node or caller.
        /// </summary>
        [OperationContract]
        int GetMaxMeasurementsPerNode(out MethodResult result);

        [OperationContract]
        List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result);

        [OperationContract]
        GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result);

        [OperationContract]
        void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result);

        [OperationContract]
        void RenameGroup(Address group, string newName, Cookie cookie, out MethodResult result);
        
        [OperationContract]
        void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, 
            Cookie cookie, out MethodResult result);

        /// <summary>
        /// Each group-element operation comes as a single and a batch form that differ only in
        /// Address versus List&lt;Address&gt;.
        /// </summary>
        [OperationContract]
        void AddGroupElement(Address group, Address element, Cookie cookie, out MethodResult result);

        [OperationContract]
        void AddGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result);

        [OperationContract]
        void RemoveGroupElement(Address group, Address element, Cookie cookie, out MethodResult result);

        [OperationContract]
        void RemoveGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result);

        [OperationContract]
        void MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode,
            Cookie cookie, out MethodResult result);

        [OperationContract]
        void MoveGroupElementsFromGroup(Address group, List<Address> elements, GroupElementMoveMode groupElementMoveMode,
            Cookie cookie, out MethodResult result);

        [OperationContract]
        void MoveGroupElementToGroup(Address group, Address element,
            Cookie cookie, out MethodResult result);

        [OperationContract]
        void MoveGroupElementsToGroup(Address group, List<Address> elements,
            Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns an int here, while the configurator contract's CreateLink returns LinkData.
        /// </summary>
        [OperationContract]
        int CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<LinkData> GetAllLinks(Cookie cookie, out MethodResult result);

        [OperationContract]
        LinkData GetLink(LinkAddress address, Cookie cookie, out MethodResult result);

        [OperationContract]
        PropertyData GetLinkState(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<LinkAddress, PropertyData> GetAllLinkStates(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes no Cookie.
        /// </summary>
        [OperationContract]
        bool IsOmsProxy(out MethodResult result);

        /// <summary>
        /// Batch form of AddConnection, taking lists of the same two argument types plus one
        /// Cookie.
        /// </summary>
        [OperationContract]
        void AddConnections(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie,
            out MethodResult result);

        [OperationContract]
        void AddServices(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie,
            out MethodResult result);

        /// <summary>
        /// Only the new Address is passed, with no old address or separate name parameter.
        /// </summary>
        [OperationContract]
        void ChangeConnectionName(Address newAddress, Cookie cookie, out MethodResult result);    
        
        [OperationContract]
        void AddProtocols(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie,
            out MethodResult result);

        /// <summary>
        /// Protocols have single and batch add, modify and delete, but this contract gives them no
        /// CanDelete check.
        /// </summary>
        [OperationContract]
        void AddProtocol(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteProtocol(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ModifyProtocol(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties,
            Cookie cookie, out MethodResult result);
    }

    /// <summary>
    /// WCF reads this interface as the callback contract of IWCFNetworkMonitor. Every member
    /// declared here is one-way, so the server does not wait for the client to handle a
    /// notification.
    /// </summary>
    public interface IWCFNetworkMonitorCallback : IWCFPingCallback
    {
        [OperationContract(IsOneWay = true)]
        void AlarmSeverityChanged(Address address, AlarmSeverity severity);

        [OperationContract(IsOneWay = true)]
        void ConnectionStateChanged(Address address, PropertyData data);

        [OperationContract(IsOneWay = true)]
        void AlarmStateChanged(Address address, PropertyData data);

        [OperationContract(IsOneWay = true)]
        void MeasurementAdded(Address address, MeasurementSummary summary);

        [OperationContract(IsOneWay = true)]
        void MeasurementDeleted(Address address);

        [OperationContract(IsOneWay = true)]
        void MeasurementSummaryChanged(Address address, MeasurementSummary summary);

        [OperationContract(IsOneWay = true)]
        void ResultAdded(Address address, ResultSummary summary);

        [OperationContract(IsOneWay = true)]
        void ResultDeleted(Address address);

        [OperationContract(IsOneWay = true)]
        void ResultSummaryChanged(Address address, ResultSummary summary);

        [OperationContract(IsOneWay = true)]
        void ResultDetailsChanged(Address address, ResultDetails details);

        /// <summary>
        /// Sends two counts only, with no addresses.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void TileNotification(int amountOfRunningMeasurements, int amountOfFailedMeasurements);

        [OperationContract(IsOneWay = true)]
        void GroupCreated(Address group, GroupData data);

        /// <summary>
        /// Both the old and the new Address are sent, so a client keyed by Address can move its
        /// entry from one key to the other.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GroupRenamed(Address oldGroup, Address newGroup);

        [OperationContract(IsOneWay = true)]
        void GroupDeleted(Address group);

        [OperationContract(IsOneWay = true)]
        void GroupElementsAdded(Address group, List<Address> elements);

        [OperationContract(IsOneWay = true)]
        void GroupElementsRemoved(Address group, List<Address> elements);

        [OperationContract(IsOneWay = true)]
        void ConfiguredPropertyChange(Address address, PropertyData data);

        [OperationContract(IsOneWay = true)]
        void LinkAdded(LinkData linkData);

        [OperationContract(IsOneWay = true)]
        void LinkDeleted(LinkAddress linkAddress);
    }
}
