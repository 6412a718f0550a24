using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.InventoryManager.Helpers;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// The inventory manager's parts that its other pieces call but do not hold: the element
    /// managers, the software upgrade log events and the service operations of
    /// WCFInventoryManagerServer.
    /// </summary>
    public partial class InventoryManager
    {
        #region Entry points
        /// <summary>
        /// Adds an entry point (stored, then started and polled): its name and configured address
        /// must be new; the deployment range is verified against the other entry points.
        /// </summary>
        public override void CreateEntryPoint(string name, string ipAddress, string gateway, string rangeStart, string rangeMask, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "CreateEntryPoint({0}, {1})", name, ipAddress);
            EntryPoint entryPoint = AddEntryPoint(name, ipAddress, gateway, ref result);
            if (entryPoint == null)
            {
                return;
            }
            entryPoint.SetPropertyValue<UseSNMPv2Network, bool>(useSNMPv2, SetTo.SuppliedValue, ref result);
            entryPoint.SetPropertyValue<SNMPCommunityNetwork, string>(snmpCommunity, SetTo.SuppliedValue, ref result);
            entryPoint.SetPropertyValue<SNMPUserNetwork, string>(snmpUser, SetTo.SuppliedValue, ref result);
            if (!useSNMPv2)
            {
                entryPoint.SetAuthPassword(snmpAuthPassword, ref result);
                entryPoint.SetPrivPassword(snmpPrivPassword, ref result);
            }
            if (!string.IsNullOrEmpty(rangeStart) && !string.IsNullOrEmpty(rangeMask))
            {
                var range = new DeploymentRange(rangeStart, rangeMask);
                new DeploymentRangeVerifier(entryPoint, this.entryPoints.Values.Where(e => e != entryPoint)).Verify(range, ref result);
                entryPoint.SetDeploymentRange(range, ref result);
            }
            if (result.Success)
            {
                entryPoint.Start();
                entryPoint.StartPolling();
            }
        }

        /// <summary>
        /// Adds a backup of an entry point: reached at its own address with the active one's SNMP
        /// settings, on standby until the active one is switched over.
        /// </summary>
        public override void CreateBackupEntryPoint(string name, string ipAddress, string gateway, string activeEntryPoint, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IEntryPoint active;
            if (!this.entryPoints.TryGetValue(activeEntryPoint, out active))
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.entryPointDoesNotExist, activeEntryPoint));
                return;
            }
            EntryPoint backup = AddEntryPoint(name, ipAddress, gateway, ref result);
            if (backup == null)
            {
                return;
            }
            foreach (var property in new[] { typeof(UseSNMPv2Network).Name, typeof(SNMPCommunityNetwork).Name, typeof(SNMPUserNetwork).Name })
            {
                backup.GetProperty(property).SetPropertyData(active.GetProperty(property).GetPropertyData(Selection.Configured, ref result), SetTo.SuppliedValue, ref result);
            }
            ((EntryPoint)active).SetPropertyValue<BackupEntryPointName, string>(name, SetTo.SuppliedValue, ref result);
            ((EntryPoint)active).BackupEntryPoint = backup;
            backup.EntryPointStateHelper.SetStandby(true);
        }

        /// <summary>
        /// The named entry point has become the active one: the entry point it backs up switches
        /// over to it.
        /// </summary>
        public override void ActivatedEntryPoint(string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            EntryPoint active = this.entryPoints.Values.OfType<EntryPoint>().FirstOrDefault(e => e.BackupEntryPointName == name);
            if (active == null)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.entryPointDoesNotExist, name));
                return;
            }
            active.SwitchToBackupEntryPoint();
        }

        public override void DeleteEntryPoint(string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IEntryPoint entryPoint;
            if (!this.entryPoints.TryGetValue(name, out entryPoint))
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.entryPointDoesNotExist, name));
                return;
            }
            entryPoint.StopPolling();
            ((EntryPoint)entryPoint).Unserialize(this.Database, -1, ref result);
            if (result.Success)
            {
                EntryPointData data = ToEntryPointData(entryPoint);
                this.entryPoints.Remove(name);
                entryPoint.Dispose();
                this.notificationHandlerLinksAndEntrypoints.EntryPointDeleted(data);
            }
        }

        public override List<EntryPointData> GetAllEntryPoints(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            return this.entryPoints.Values.Select(ToEntryPointData).ToList();
        }

        /// <summary>
        /// The entry point with its measured nodes, cards and link end points.
        /// </summary>
        public override NetworkElementData GetNodesForEntryPoint(string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IEntryPoint entryPoint = GetEntryPoint(name, ref result);
            return entryPoint?.GetNetworkElementData(true);
        }

        public override void GetBothEntryPointPropertyValues(string entryPointName, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            configuredValues = null;
            measuredValues = null;
            IEntryPoint entryPoint = GetEntryPoint(entryPointName, ref result);
            if (entryPoint != null)
            {
                configuredValues = InternalGetPropertyValues(entryPoint, properties, Selection.Configured, ref result);
                measuredValues = InternalGetPropertyValues(entryPoint, properties, Selection.Measured, ref result);
            }
        }

        public override void RepollEntryPoint(IList<string> names, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            foreach (string name in names)
            {
                GetEntryPoint(name, ref result)?.ForceRepollAll();
            }
        }

        public override void VerifyNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IEntryPoint entryPoint = GetEntryPoint(entrypointName, ref result);
            DeploymentRange range = DeploymentRange.TryParse(deploymentRange, ref result);
            if (entryPoint != null && result.Success)
            {
                new DeploymentRangeVerifier(entryPoint, this.entryPoints.Values).Verify(range, ref result);
            }
        }

        public override void SetNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IEntryPoint entryPoint = GetEntryPoint(entrypointName, ref result);
            // The client clears (factory resets) an entry point's range by sending 0.0.0.0 (DCN mini app).
            if (entryPoint != null && deploymentRange == "0.0.0.0")
            {
                entryPoint.ClearDeploymentRange(ref result);
                return;
            }
            DeploymentRange range = DeploymentRange.TryParse(deploymentRange, ref result);
            if (entryPoint != null && result.Success)
            {
                entryPoint.ChangeDeploymentRange(range, ref result);
            }
        }

        public override void ChangeSnmpPassword(string entryPointName, string newAdminPassword, string newUserPassword, PasswordType type, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var entryPoint = GetEntryPoint(entryPointName, ref result) as EntryPoint;
            if (entryPoint != null)
            {
                entryPoint.UpdatePasswords(newAdminPassword, type, ref result);
                entryPoint.SetUserPassword(newUserPassword, ref result);
            }
        }

        /// <summary>
        /// The nodes are read again with the entry point's current passwords.
        /// </summary>
        public override void ApplySnmpPassword(string entryPointName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            GetEntryPoint(entryPointName, ref result)?.ForceRepollAll();
        }

        private EntryPoint AddEntryPoint(string name, string ipAddress, string gateway, ref MethodResult result)
        {
            if (this.entryPoints.ContainsKey(name))
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.entryPointAlreadyExists, name));
                return null;
            }
            if (this.entryPoints.Values.Any(e => e.ConfiguredIpAddress == ipAddress))
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.entryPointIpAddressNotUnique, ipAddress));
                return null;
            }
            var entryPoint = new EntryPoint(new EntryPoint.StartupParameters { SnmpStub = this.snmpStub });
            entryPoint.Serialize(this.Database, -1, ref result, name);
            entryPoint.SetPropertyValue<EntryPointName, string>(name, SetTo.SuppliedValue, ref result);
            entryPoint.SetPropertyValue<EntryPointIpAddress, string>(ipAddress, SetTo.SuppliedValue, ref result);
            if (!string.IsNullOrEmpty(gateway))
            {
                entryPoint.SetPropertyValue<ConfiguredGateway, string>(gateway, SetTo.SuppliedValue, ref result);
            }
            if (!result.Success)
            {
                entryPoint.Dispose();
                return null;
            }
            entryPoint.DownloadSettings = this.downloadSettings;
            this.entryPoints.Add(name, entryPoint);
            this.notificationHandlerLinksAndEntrypoints.EntryPointAdded(ToEntryPointData(entryPoint));
            return entryPoint;
        }

        private IEntryPoint GetEntryPoint(string name, ref MethodResult result)
        {
            IEntryPoint entryPoint;
            if (!this.entryPoints.TryGetValue(name, out entryPoint))
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.entryPointDoesNotExist, name));
            }
            return entryPoint;
        }

        private static EntryPointData ToEntryPointData(IEntryPoint entryPoint)
        {
            DeploymentRange range = entryPoint.DeploymentRange;
            return new EntryPointData(entryPoint.EntryPointName, entryPoint.IpAddress, entryPoint.ConfiguredIpAddress, entryPoint.RedundantIpAddress,
                range.IpRangeStart?.ToString(), range.IpRangeMask?.ToString(), (int)entryPoint.MyPollState, entryPoint.BackupEntryPointName,
                entryPoint.Gateway, (entryPoint as EntryPoint)?.ConfiguredGateway, (entryPoint as EntryPoint)?.RedundantGateway, entryPoint.Number);
        }
        #endregion

        #region Measured elements
        /// <summary>
        /// A measured element (node, card, link end point) with its children.
        /// </summary>
        public override NetworkElementData GetNetworkElement(Address elementAddress, Selection selection, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            // The root holds the configured nodes and the nodes of every entry point.
            if (elementAddress.AddressType == AddressType.RootAddress)
            {
                var root = new NetworkElementData(elementAddress, "Root");
                root.Children.AddRange(this.rootConfiguredModel.GetNetworkElementData(true).Children);
                foreach (IEntryPoint entryPoint in this.entryPoints.Values)
                {
                    foreach (NetworkElementData node in entryPoint.GetNetworkElementData(true).Children)
                    {
                        // A discovered node that an element manager made under the node's id (the equipment
                        // view gives it as the number) is that node: it is handed over with the id of its row.
                        MethodResult lookup = new MethodResult();
                        node.DatabaseId = this.rootConfiguredModel.GetChildById<INetworkElement>(node.Id, ref lookup)?.DatabaseId ?? node.DatabaseId;
                        root.Children.Add(node);
                    }
                }
                return root;
            }
            return GetMeasuredElement(elementAddress, ref result)?.GetNetworkElementData(true);
        }

        public override void GetBothPropertyValues(Address address, Selection selection, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            configuredValues = null;
            measuredValues = null;
            INetworkElementIM element = GetMeasuredElement(address, ref result);
            if (element != null)
            {
                configuredValues = InternalGetPropertyValues(element, properties, Selection.Configured, ref result);
                measuredValues = InternalGetPropertyValues(element, properties, Selection.Measured, ref result);
            }
        }

        public override void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            ChangeSubscription(address, profile, applyToChildren, SubscriptionType.Subscribe, ref result);
        }

        public override void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            ChangeSubscription(address, profile, applyToChildren, SubscriptionType.Unsubscribe, ref result);
        }

        public override void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            ChangeSubscription(address, properties, profile, applyToChildren, SubscriptionType.Subscribe, ref result);
        }

        public override void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            ChangeSubscription(address, properties, profile, applyToChildren, SubscriptionType.Unsubscribe, ref result);
        }

        public override bool IsNodeEntryPointToNetwork(Address nodeAddress, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            return (GetMeasuredElement(nodeAddress, ref result) as INodeMeasuredModel)?.IsFirstNode ?? false;
        }

        public override List<LinkAddress> GetAllMeasuredLinks(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var links = new List<LinkAddress>();
            foreach (IEntryPoint entryPoint in this.entryPoints.Values)
            {
                entryPoint.GetAllMeasuredLinkAddresses(links);
            }
            return links;
        }

        /// <summary>
        /// Every measured node by its IP address.
        /// </summary>
        public override Dictionary<string, Address> SyncNodeIpAddresses(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var addresses = new Dictionary<string, Address>();
            foreach (INodeMeasuredModel node in AllMeasuredNodes())
            {
                if (!string.IsNullOrEmpty(node.IpAddress))
                {
                    addresses[node.IpAddress] = node.GetElementAddress();
                }
            }
            return addresses;
        }

        public override Dictionary<Address, bool> GetCsmsWithValidMemoryCard(out MethodResult result)
        {
            result = MethodResult.OK;
            var csms = new Dictionary<Address, bool>();
            foreach (INodeMeasuredModel node in AllMeasuredNodes())
            {
                foreach (CSMMeasuredModel csm in node.GetAllChildrenOfType<CSMMeasuredModel>(false))
                {
                    MethodResult csmResult;
                    csms[csm.GetElementAddress()] = MemoryCardPresentOnCsm(csm.GetElementAddress(), this.trustedCookie, out csmResult);
                }
            }
            return csms;
        }

        private IEnumerable<INodeMeasuredModel> AllMeasuredNodes()
        {
            return this.entryPoints.Values.SelectMany(e => e.GetAllChildrenOfType<INodeMeasuredModel>(false)).ToList();
        }
        #endregion

        #region DCN expected values
        public override void ClearDcnExpectedValues(Address endPointAddress, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var endPoint = GetMeasuredElement(endPointAddress, ref result) as LinkEndPoint;
            endPoint?.ClearExpectedValues(true, ref result);
        }

        /// <summary>
        /// Both end points of the link take their present neighbour as the expected one.
        /// </summary>
        public override void SetDcnExpectedValues(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            foreach (Address endPointAddress in new[] { linkAddress.FirstEndPoint, linkAddress.SecondEndPoint })
            {
                var endPoint = GetMeasuredElement(endPointAddress, ref result) as LinkEndPoint;
                endPoint?.WriteExpectedValues(ref result);
            }
        }

        public override void ClearAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IEntryPoint entryPoint = GetEntryPoint(entryPointName, ref result);
            foreach (LinkEndPoint endPoint in entryPoint?.GetAllChildrenOfType<LinkEndPoint>() ?? Enumerable.Empty<LinkEndPoint>())
            {
                endPoint.ClearExpectedValues(true, ref result);
            }
        }

        public override void SetAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IEntryPoint entryPoint = GetEntryPoint(entryPointName, ref result);
            foreach (LinkEndPoint endPoint in entryPoint?.GetAllChildrenOfType<LinkEndPoint>() ?? Enumerable.Empty<LinkEndPoint>())
            {
                endPoint.WriteExpectedValues(ref result);
            }
        }
        #endregion

        #region Configured nodes and element managers
        /// <summary>
        /// The element manager managing the fewest nodes makes the node (its device class, its row,
        /// its children) and tells the configurator and the monitors; the configured model keeps it
        /// under that manager. Returns the node's address.
        /// </summary>
        public override Address CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            int elementManagerId;
            lock (this.elementManagersById)
            {
                elementManagerId = this.elementManagersById.Where(e => !this.pendingElementManagers.Contains(e.Value))
                    .OrderBy(e => this.elementManagerLoad[e.Value]).Select(e => e.Key).DefaultIfEmpty(-1).First();
            }
            IWCFElementManager elementManager = GetElementManager(elementManagerId, ref result);
            if (elementManager == null)
            {
                return null;
            }
            elementManager.CreateNode(this.rootConfiguredModel.GetElementAddress(), type, name, ipAddress, number, this.TrustedCookie, out result);
            // A node the element manager made stays made when a later step of it fails (its licence).
            MethodResult loaded = new MethodResult();
            LoadConfiguredNodes(elementManagerId, ref loaded);
            return result.Success ? this.rootConfiguredModel.GetAllChildrenOfType<NodeConfiguredModel>(false).FirstOrDefault(n => n.Name == name)?.GetElementAddress() : null;
        }

        /// <summary>
        /// The nodes that the element manager keeps in the configuration database (its rows) join
        /// the configured model under that manager, with the ids of their rows.
        /// </summary>
        private void LoadConfiguredNodes(int elementManagerId, ref MethodResult result)
        {
            NetworkElement stored = this.database.GetModelFromNetworkTable(-1, elementManagerId, ref result);
            if (stored == null)
            {
                return;
            }
            MethodResult childrenResult = new MethodResult();
            foreach (NetworkElement node in stored.GetChildren<NetworkElement>(ref childrenResult).Where(n => n.AddressType == AddressType.NodeAddress))
            {
                MethodResult lookup = new MethodResult();
                NodeConfiguredModel known = this.rootConfiguredModel.GetChildById<NodeConfiguredModel>(node.Id, ref lookup);
                if (known == null)
                {
                    var configured = new NodeConfiguredModel(node.GetNetworkElementData(false), this.rootConfiguredModel) { ElementManagerId = elementManagerId };
                    this.rootConfiguredModel.AddToChildren(configured, ref result);
                }
                else
                {
                    // A node already read, or added by the manager's model callback (which knows no
                    // manager), takes its row's name and manager (the OMS proxy renames its rows at its start).
                    known.ElementManagerId = elementManagerId;
                    known.SetName(node.Name, ref result);
                }
            }
            lock (this.elementManagersById)
            {
                IWCFElementManager elementManager;
                if (this.elementManagersById.TryGetValue(elementManagerId, out elementManager))
                {
                    this.elementManagerLoad[elementManager] = this.rootConfiguredModel.GetAllChildrenOfType<NodeConfiguredModel>(false).Count(n => n.ElementManagerId == elementManagerId);
                }
            }
        }

        public override void ElementManagerStarted(int elementManagerId, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            IWCFElementManager elementManager = GetElementManager(elementManagerId, ref result);
            if (elementManager != null)
            {
                // The client opens its channel on its first ping, as the manager's other clients do;
                // a channel to the manager before its restart leads nowhere, so it is dropped first.
                (elementManager as WCFClient<IWCFElementManager>)?.CloseChannel();
                MethodResult pinged, subscribed;
                elementManager.Ping(this.guid, out pinged);
                // On that channel the manager's node additions, removals and renames reach the
                // configured model (its model callback).
                elementManager.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.CompositionChanges, false, this.TrustedCookie, out subscribed);
                this.pendingElementManagers.Remove(elementManager);
                // Its nodes are read as at the inventory manager's start: a manager started later
                // (the OMS proxy) writes them at its start.
                this.LoadConfiguredNodes(elementManagerId, ref result);
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Element manager {0} started.", elementManagerId);
            }
        }

        /// <summary>
        /// The nodes of the configured model by the element manager (component id) that manages
        /// them.
        /// </summary>
        public override Dictionary<int, List<Address>> GetElementManagerNodeAssignment(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var assignment = new Dictionary<int, List<Address>>();
            lock (this.elementManagersById)
            {
                foreach (int id in this.elementManagersById.Keys)
                {
                    assignment[id] = new List<Address>();
                }
            }
            foreach (var node in this.rootConfiguredModel.GetAllChildrenOfType<NodeConfiguredModel>(false))
            {
                List<Address> nodes;
                if (assignment.TryGetValue(node.ElementManagerId, out nodes))
                {
                    nodes.Add(node.GetElementAddress());
                }
            }
            return assignment;
        }
        #endregion

        #region Remote GUI nodes, settings, versions
        /// <summary>
        /// Every measured node, true for those the remote GUI reaches.
        /// </summary>
        public override Dictionary<Address, bool> GetRemoteNodeList(out MethodResult result)
        {
            result = MethodResult.OK;
            return AllMeasuredNodes().ToDictionary(n => n.GetElementAddress(), n => this.nodesForRemoteGui.ContainsKey(n.Id));
        }

        public override void SetRemoteNodeList(Dictionary<Address, bool> remoteList, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            foreach (var entry in remoteList)
            {
                var node = GetMeasuredElement(entry.Key, ref result) as INodeMeasuredModel;
                if (node == null)
                {
                    continue;
                }
                if (entry.Value && !this.nodesForRemoteGui.ContainsKey(node.Id))
                {
                    AddNodeForRemoteGui(node.Id, node.IpAddress);
                }
                else if (!entry.Value && this.nodesForRemoteGui.ContainsKey(node.Id))
                {
                    RemoveNodeForRemoteGui(node.Id);
                }
            }
        }

        public override DownloadSettings GetDownloadSettings(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            return this.downloadSettings;
        }

        public override List<VersionInfo> GetServerSoftwareVersions(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            return new List<VersionInfo> { new VersionInfo("InventoryManager", typeof(InventoryManager).Assembly.GetName().Version.ToString()) };
        }
        #endregion

        #region Element managers
        /// <summary>
        /// Makes a client for every element manager the configuration database names; they are
        /// not waited for: each tells when it has started (ElementManagerStarted).
        /// </summary>
        private void DiscoverElementManagers()
        {
            MethodResult result = MethodResult.OK;
            ICollection<Belrobex_Component> components = null;
            this.Database.GetConfiguredElementManagers(ref components, ref result);
            if (!result.Success || components == null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "No element managers found: {0}", result);
                return;
            }
            lock (this.elementManagersById)
            {
                foreach (Belrobex_Component component in components)
                {
                    var elementManager = new WCFElementManagerClient(component.Comp_WCF_ClientEndPointName);
                    elementManager.InitializeModelCallback(this.rootConfiguredModel, this.factory);
                    this.elementManagersById[component.Comp_Id] = elementManager;
                    this.elementManagerLoad[elementManager] = 0;
                    this.pendingElementManagers.Add(elementManager);
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Element manager {0} configured with WCF endpoint {1}", component.Comp_Name, component.Comp_WCF_ClientEndPointName);
                }
            }
        }

        public IWCFElementManager GetElementManager(int elementManagerId, ref MethodResult result)
        {
            lock (this.elementManagersById)
            {
                IWCFElementManager elementManager;
                if (this.elementManagersById.TryGetValue(elementManagerId, out elementManager))
                {
                    return elementManager;
                }
            }
            result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownElementManager, elementManagerId));
            return null;
        }
        #endregion

        #region Software upgrade log
        /// <summary>
        /// Logs the event for the element when the operation succeeded for it.
        /// </summary>
        private void LogSWUpgradeEvent(Cookie cookie, MethodResult operationResult, LogEventCode eventCode, Address address, params object[] parameters)
        {
            if (operationResult.Success)
            {
                LogHelper.AddLogEvent(cookie, eventCode, address, parameters);
            }
        }

        private void LogSWUpgradeEventList(Cookie cookie, MethodResult operationResult, LogEventCode eventCode, IEnumerable<Address> addresses)
        {
            foreach (Address address in addresses)
            {
                LogSWUpgradeEvent(cookie, operationResult, eventCode, address);
            }
        }
        #endregion
    }
}
