/*
 * Declares the shared contracts of the inventory manager: a module id, the alarm code list, and
 * interfaces for entry points, their pollers and helpers, link end points, nodes, properties and
 * SNMP-reachable elements. The interfaces build on one another: INetworkElementIM joins the common
 * element, property container and SNMP contracts, and IEntryPoint, ILinkEndPoint and
 * INodeMeasuredModel extend it. IInventoryManager gathers the WCF service contracts together with
 * the database, alarm server, user management and a string-keyed map of entry points. Operations
 * that can fail take a ref MethodResult, which callers inspect as VersionValidator does with
 * result.Success.
 */
using System;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using System.Collections.Generic;
using BELROBEX.InventoryManager.Helpers;
using System.Threading;
using BELROBEX.SNMP;
using System.Net.NetworkInformation;
using System.Net;

namespace BELROBEX.InventoryManager
{
    public enum ModuleId
    {
        /// <summary>
        /// Given an explicit value, so its number does not depend on declaration order.
        /// </summary>
        InventoryManager = 4,
    }

    /// <summary>
    /// Members take implicit values counting from zero in declared order, so inserting, removing or
    /// reordering one shifts the numbers of every member after it.
    /// </summary>
    public enum AlarmCodes
    {
        LicenseAlarm,
        CablingFaultAlarm,
        VersionAlarm,
        ConnectionAlarm,
        SnmpPasswordAlarm,
        EntryPointSnmpPasswordAlarm,
        SnmpUnknownPasswordAlarm,
        DeploymentRange,
        DuplicateNodeNumber,
        LinkIpAddressOutOfNodeIpPool,
        SnmpDESUserAlarm,
        EntryPointSnmpDefaultPasswordAlarm,
        NoCommunicationdAlarm,
        DuplicateIpAddress,
    }

    /// <summary>
    /// Extends IConfiguredValue&lt;T&gt; with loading from the configuration database and with
    /// changing its notification subscription; load failures come back through result.
    /// </summary>
    public interface IConfiguredValueIM<T> : IConfiguredValue<T>
    {
        void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result);
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
    }

    /// <summary>
    /// An entry point is an addressed SNMP element that can be serialized and also exposes polling,
    /// first-node pinging, commit callback helpers, a backup entry point and a deployment range.
    /// </summary>
    public interface IEntryPoint : INetworkElementIM, ISNMPElement, ISerializable
    {
        IEntryPointStateHelper EntryPointStateHelper { get; }
        ICommitCallbacksHelper CommitCallbacksHelper { get; }
        ICommitCallbacksHelper CommitRepollAfterTrapHelper { get; }
        IFirstNodePinger FirstNodePinger { get; }
        IEntryPointPoller EntryPointPoller { get; }
        INodeMeasuredModel FirstNode { get; }
        PollState.Values MyPollState { get; }
        bool IsPolling { get; }
        string EntryPointName { get; }
        string BackupEntryPointName { get; }
        IEntryPoint BackupEntryPoint { get; }
        DeploymentRange DeploymentRange { get; }
        string ConfiguredIpAddress { get; }
        string RedundantIpAddress { get; }
        string Gateway { get; }
        bool IsRouted { get; }
        void ConfigureXtranNetworkRoute();
        void Start();
        void StartPolling();
        void StopPolling();
        void ForceRepollAll();
        void CheckForUndiscoveredNodes();
        void GetAllMeasuredLinkAddresses(List<LinkAddress> linkData);
        void SetAuthPassword(string authPassword, ref MethodResult result);
        void SetPrivPassword(string privPassword, ref MethodResult result);
        /// <summary>
        /// Setting, changing and clearing the deployment range each report their outcome through
        /// result.
        /// </summary>
        void SetDeploymentRange(DeploymentRange range, ref MethodResult result);
        void ChangeDeploymentRange(DeploymentRange range, ref MethodResult result);
        void ClearDeploymentRange(ref MethodResult result);
    }

    /// <summary>
    /// Poller bound to one entry point; it is IDisposable, so whoever holds it should dispose it.
    /// </summary>
    public interface IEntryPointPoller : IDisposable
    {
        IEntryPoint Entrypoint { get; }
        void ForceRepoll();
        bool IsPolling { get; }
        void StartPolling();
        void StopPolling();
    }

    /// <summary>
    /// Takes trap and child-state notifications for an entry point and switches standby on or off;
    /// both notify methods return a bool.
    /// </summary>
    public interface IEntryPointStateHelper
    {
        IEntryPoint EntryPoint { get; }
        bool NotifyTrapReceived();
        bool NotifyChildrenStateChange(IEnumerable<INodeMeasuredModel> nodes);
        void SetStandby(bool setStandby);
    }

    /// <summary>
    /// The first-node helper and the pinger share the same start, stop and IsPolling shape, and
    /// both are disposable.
    /// </summary>
    public interface IFirstNodeHelper : IDisposable
    {
        INodeMeasuredModel FirstNode { get; }
        bool IsPolling { get; }
        void StartPolling();
        void StopPolling();
    }

    public interface IFirstNodePinger : IDisposable
    {
        IEntryPoint Entrypoint { get; }
        bool IsPolling { get; }
        void StartPolling();
        void StopPolling();
    }

    public interface IInventoryManager : IWCFInventoryManager, IWCFModelChanges, IWCFTracer, IWCFPingable, IWCFServer
    {
        IWCFAlarmServer AlarmServer { get; }
        BELROBEX.Common.Cookie TrustedCookie { get; }
        IConfigDbAccess Database { get; }
        int Id { get; }
        IWCFUserManagement UserManager { get; }
        NotificationServer NotificationServer { get; }
        IMNotificationHandler NotificationHandlerLinksAndEntrypoints { get; }
        Dictionary<int, string> NodesForRemoteGui { get; }
        ThreadsafeDictionary<string, IEntryPoint> EntryPoints { get; }
        /// <summary>
        /// Links a node IP to the node's Address and its model object.
        /// </summary>
        void RegisterNodeIpTranslation(string nodeIp, Address nodeAddr, INodeMeasuredModel node);
        void RegisterNodeTraps(INodeMeasuredModel node);
        string FindLocalIpAddresForElement(Address elementAddress);
        void RemoveRoutesForRemoteGui(int nodeId, string frontPortNetworkAddress);
        void SetNetworkSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword);
        /// <summary>
        /// Looks up an element manager by id and reports failure through result.
        /// </summary>
        IWCFElementManager GetElementManager(int elementManagerId, ref MethodResult result);
    }

    public interface IIpRangeReservationManager
    {
        IEntryPoint EntryPoint { get; }
    }

    /// <summary>
    /// Link end point bound to one LinkAddress with its nodes, local and neighbour IPs; NeighbourId
    /// is nullable, so callers must handle a missing value.
    /// </summary>
    public interface  ILinkEndPoint : INetworkElementIM, ISNMPElement
    {
        LinkAddress MyLink { get; }
        IList<INodeMeasuredModel> Nodes { get; }
        bool RemoveLink(LinkAddress myLink);
        string LocalIpAddress { get; }
        string NeighbourIpAddress { get; }
        int MplsId { get; }
        int? NeighbourId { get; }
        void InvalidateCachedIpProperties();
        void NotifyNeighbourStateChanged();
    }

    /// <summary>
    /// Measured value that can be re-read with Update; failures come back through result.
    /// </summary>
    public interface IMeasuredValueIM<T> : IMeasuredValue<T>
    {
        void Update(ref MethodResult result);
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
    }

    public interface INetworkElementIM : INetworkElement, IPropertyContainer, IDisposable, IAddressedElement, ITrapOidRegistrationElement, ISNMPElement
    {
        /// <summary>
        /// The second overload limits the subscription change to a given list of properties.
        /// </summary>
        void ChangeSubscriptionIM(NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result);

        void ChangeSubscriptionIM(List<PropertyIdentifier> properties, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result);

        IMNotificationHandlerStateChanges NotificationHandlerStateChanges { get; set; }
        void UpdateAlarmState();
        ElementManager.AlarmStateProperty.Values GetAlarmSeverity();
        /// <summary>
        /// applyToChildren defaults to false when the caller omits it.
        /// </summary>
        void InvalidateCachedPropertyValues(bool applyToChildren = false);
    }

    public interface INicIpAddressResolver
    {
        /// <summary>
        /// Returns a sequence of pairs rather than a dictionary, so the same interface can appear
        /// with several addresses.
        /// </summary>
        IEnumerable<KeyValuePair<NetworkInterface, MaskedIpAddress>> GetNicIpAddresses();
    }

    /// <summary>
    /// Node contract; MeasureNode takes a CancellationToken so measuring can be cancelled, and
    /// MeasuringWaitHandle offers a WaitHandle alongside the IsMeasuring flag.
    /// </summary>
    public interface INodeMeasuredModel : INetworkElementIM, ITrapOidRegistrationOwner
    {
        bool IsFirstNode { get; }
        string DeploymentIpAddress { get; }
        IFirstNodeHelper FirstNodeHelper { get; }
        bool IsMeasuring { get; }
        WaitHandle MeasuringWaitHandle { get; }
        string NodeIdentifier { get; set; }
        NodeConnectionState.Values ConnectionState { get; set; }
        IList<string> GetOtherIps();
        void MeasureNode(CancellationToken token);
        void SaveDcn(ref MethodResult result);
        /// <summary>
        /// Both deployment-IP changes return a bool and also fill result.
        /// </summary>
        bool ChangeDeploymentIp(IPAddress nodeIp, ref MethodResult result);
        bool ChangeNeighbourDeploymentIp(INodeMeasuredModel neighbourNode, IPAddress nodeIp, ref MethodResult result);
        /// <summary>
        /// Only the own-node reboot takes a delay.
        /// </summary>
        void RebootNode(TimeSpan rebootDelay, ref MethodResult result);
        void RebootNeighbourNode(INodeMeasuredModel neighbourNode, ref MethodResult result);
        Address CreateEndPointAddress(int nodeId, int linkId);
        void RemoveMeasuredCard(ICardMeasuredModel removedCard);
    }

    /// <summary>
    /// Property tied to its ParentElement; it can be refreshed, loaded from the database,
    /// unserialized for a transaction id, resubscribed, and have its cached value invalidated.
    /// </summary>
    public interface IPropertyIM : IProperty, IDisposable
    {
        INetworkElementIM ParentElement { get; }

        void Update(ref MethodResult result);
        void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result);
        void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result);

        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        void InvalidateCachedPropertyValue();
    }

    public interface ISNMPElement : IAddressedElement
    {
        ISNMP SnmpManager { get; }
        string IpAddress { get; }
        SNMPSecurityParameters SecurityParameters { get; }

        /// <summary>
        /// Unlike the property-level Update, this one takes a CancellationToken.
        /// </summary>
        void Update(CancellationToken token, ref MethodResult result);
        /// <summary>
        /// Receives both the element that reported a trap and the element the trap came from.
        /// </summary>
        void NotifyTrapReceived(INetworkElementIM reporter, INetworkElementIM source);
    }
}
