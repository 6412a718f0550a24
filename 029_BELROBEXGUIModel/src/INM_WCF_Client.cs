/*
 * Declares the contract the GUI model uses to reach a network monitor service over WCF. It covers
 * service and connection provisioning, measurements and their results, group editing, component
 * settings, link state and the channel lifecycle. Most data calls take a Cookie and report their
 * outcome through an out MethodResult, separately from any return value. Eight methods share names
 * with eight of the events, and the Client property exposes the underlying IWCFNetworkMonitor.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Interface for a WCF client class.
  /// </summary>
  public interface INM_WCF_Client
  {
    #region event handler
    /// <summary>
    /// Delegate types are nested in WCFNetworkMonitorClient, so every implementation is tied to
    /// that class's event signatures.
    /// </summary>
    event WCFNetworkMonitorClient.AlarmSeverityChangedDelegate AlarmSeverityChangedEvent;
    event WCFNetworkMonitorClient.MeasurementAddedDelegate MeasurementAddedEvent;
    event WCFNetworkMonitorClient.MeasurementDeletedDelegate MeasurementDeletedEvent;
    event WCFNetworkMonitorClient.MeasurementSummaryChangedDelegate MeasurementSummaryChangedEvent;
    event WCFNetworkMonitorClient.ResultAddedDelegate ResultAddedEvent;
    event WCFNetworkMonitorClient.ResultDeletedDelegate ResultDeletedEvent;
    event WCFNetworkMonitorClient.ResultSummaryChangedDelegate ResultSummaryChangedEvent;
    event WCFNetworkMonitorClient.ResultDetailsChangedDelegate ResultDetailsChangedEvent;
    /// <summary>
    /// TileNotificationEvent is the only event here with no same-named method below.
    /// </summary>
    event WCFNetworkMonitorClient.TileNotificationDelegate TileNotificationEvent;
    #endregion event handler
    /// <summary>
    /// Settable, so the monitor behind the client can be replaced after construction.
    /// </summary>
    IWCFNetworkMonitor Client { get; set; }
    void AddService(WCFWizardData wizardData, MonitoringData monitoringProperties, Common.Cookie cookie, out MethodResult result);
    void DeleteService(Address address, Cookie cookie, out MethodResult result);
    void ModifyService(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Common.Cookie cookie, out MethodResult result);
    /// <summary>
    /// The bool answers whether the change is allowed; result carries the outcome of the call
    /// itself, so the two must be checked separately.
    /// </summary>
    bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType, Cookie cookie, out MethodResult result);
    void AddConnection(WCFWizardData wizardData, MonitoringData monitoringProperties, Common.Cookie cookie, out MethodResult result);
    void DeleteConnection(Address address, Cookie cookie, out MethodResult result);
    void NetworkConfiguratorStarted(Cookie cookie, out MethodResult result);
    AlarmSeverity GetState(Address address, Cookie cookie, out MethodResult result);
    void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);
    void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result);
    /// <summary>
    /// Returns an Address for the created measurement, the same type that the start, stop, delete
    /// and parameter calls take.
    /// </summary>
    Address CreateMeasurement(string name, MeasurementParameters param, Cookie cookie, out MethodResult result);
    void DeleteMeasurement(Address address, Cookie cookie, out MethodResult result);
    Dictionary<Address, MeasurementSummary> GetAllMeasurements(Cookie cookie, out MethodResult result);
    MeasurementParameters GetMeasurementParameters(Address address, Cookie cookie, out MethodResult result);
    void StartMeasurement(Address address, Cookie cookie, out MethodResult result);
    void StopMeasurement(Address address, Cookie cookie, out MethodResult result);
    /// <summary>
    /// The result summaries are keyed by Address, the type that GetResultDetails and
    /// DeleteMeasurementResult take.
    /// </summary>
    Dictionary<Address, ResultSummary> GetMeasurementResults(Address address, Cookie cookie, out MethodResult result);
    ResultDetails GetResultDetails(Address address, Cookie cookie, out MethodResult result);
    void DeleteMeasurementResult(Address address, Cookie cookie, out MethodResult result);
    void MeasurementsRunning(Cookie cookie, out MethodResult result);
    /// <summary>
    /// The export comes back as a raw byte array; the address list picks which results of
    /// measurementAddress it covers.
    /// </summary>
    byte[] ExportMeasurementResults(Address measurementAddress, List<Address> measurementResultAddresses, Cookie cookie, out MethodResult result);
    List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result);
    GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result);
    void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result);
    void RenameGroup(Address group, string newName, Cookie cookie, out MethodResult result);
    /// <summary>
    /// deleteChildGroups and groupElementMoveMode both shape how the deleted group's contents are
    /// handled.
    /// </summary>
    void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result);
    /// <summary>
    /// Each group element operation exists in a single-Address form and a List&lt;Address&gt; form.
    /// </summary>
    void AddGroupElement(Address group, Address element, Cookie cookie, out MethodResult result);
    void AddGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result);
    void RemoveGroupElement(Address group, Address element, Cookie cookie, out MethodResult result);
    void RemoveGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result);
    void MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result);
    void MoveGroupElementsFromGroup(Address group, List<Address> elements, GroupElementMoveMode groupElementMoveMode,
                                    Cookie cookie, out MethodResult result);
    void MoveGroupElementToGroup(Address group, Address element, Cookie cookie, out MethodResult result);
    void MoveGroupElementsToGroup(Address group, List<Address> elements, Cookie cookie, out MethodResult result);
    /// <summary>
    /// Stop, the two setting calls, SwitchServer and CheckWCFConnections take no Cookie.
    /// </summary>
    void Stop(out MethodResult result);
    void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
    string GetComponentSetting(string settingKey, out MethodResult result);
    /// <summary>
    /// Points the component given by componentId at a new IP address and port.
    /// </summary>
    void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
    void CheckWCFConnections(out MethodResult result);
    /// <summary>
    /// Trace is the only member that returns a value without an out MethodResult.
    /// </summary>
    string Trace(string tracer, string parameters);
    /// <summary>
    /// These eight methods share names with the events above; each takes the affected Address plus,
    /// where something was added or changed, its new data.
    /// </summary>
    void AlarmSeverityChanged(Address address, AlarmSeverity severity);
    void MeasurementAdded(Address address, MeasurementSummary summary);
    void MeasurementDeleted(Address address);
    void MeasurementSummaryChanged(Address address, MeasurementSummary summary);
    void ResultAdded(Address address, ResultSummary summary);
    void ResultDeleted(Address address);
    void ResultSummaryChanged(Address address, ResultSummary summary);
    void ResultDetailsChanged(Address address, ResultDetails details);
    /// <summary>
    /// The channel and connection lifecycle members from here on carry no MethodResult, and the
    /// interface sets no order for calling them.
    /// </summary>
    void UpdateEndpoint();
    void Dispose();
    void CloseConnection();
    void CloseChannel();
    void CreateChannel();
    /// <summary>
    /// Ping sends a Guid and reports through result, while PingCallback takes no arguments.
    /// </summary>
    void Ping(System.Guid guid, out MethodResult result);
    void Connect();
    void PingCallback();
    /// <summary>
    /// Link state is looked up by LinkAddress rather than Address and returned as PropertyData.
    /// </summary>
    PropertyData GetLinkState(LinkAddress linkAddress, Cookie cookie, out MethodResult result);
    Dictionary<LinkAddress, PropertyData> GetAllLinkStates(Cookie cookie, out MethodResult result);
  }
}
