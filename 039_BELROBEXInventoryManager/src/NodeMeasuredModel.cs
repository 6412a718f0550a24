/*
 * Models one measured network node under an entry point and keeps its child inventory in step with
 * what the node reports over SNMP. The constructor registers the node's properties, picks or
 * creates its SNMP manager, attaches the node to the entry point and, when polling, starts
 * MeasureNode on a background task. MeasureNode checks reachability through CheckConnection and
 * Ping, with RetryPing falling back through several credential sets, and then runs Update. Update
 * measures controller cards, interface cards, L3 extension cards, link endpoints, NSM and power
 * supplies in that order, and enables traps while the node is Connecting. Each SNMP access locks
 * the SnmpManager object and first applies SecurityParameters, which the retry path can replace
 * through UpdateSnmpManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.SNMP;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Node element whose children (CSMs, interface and extension cards, link endpoints, NSM, PSUs)
    /// are created and removed from SNMP measurements, and whose ConnectionState moves between
    /// Discovered, Disconnected, Connecting and UpToDate.
    /// </summary>
    public class NodeMeasuredModel : NetworkElementIM, INodeMeasuredModel
    {
        #region Members
        /// <summary>
        /// Set once in the constructor. A first node shares the entry point's SNMP manager and owns
        /// a FirstNodeHelper; any other node owns a private SNMP manager.
        /// </summary>
        private bool isFirstNode;
        /// <summary>
        /// Set by NotifyTrapReceived and cleared at the start of Update. If it is still set when
        /// Update ends, the node stays Connecting instead of becoming UpToDate, so the next
        /// measurement runs again.
        /// </summary>
        private bool receivedTrapWhileConnecting;
        /// <summary>
        /// Node-specific override that only UpdateSnmpManager sets. While it is null,
        /// SecurityParameters falls back to the parent's parameters.
        /// </summary>
        private SNMPSecurityParameters securityParameters;
        /// <summary>
        /// In-memory cache for LastKnownAuthPass. An empty value means "not loaded yet", so the
        /// getter queries the user manager again.
        /// </summary>
        private string lastKnownAuthPass = "";
        /// <summary>
        /// In-memory cache for LastKnownPrivPass, with the same empty-means-not-loaded rule as the
        /// auth cache.
        /// </summary>
        private string lastKnownPrivPass = "";
        public TrapOidRegistration TrapOidRegistration { get; } = new TrapOidRegistration();
        /// <summary>
        /// Entry point passed to the constructor. It supplies the shared SNMP manager for a first
        /// node, the trap user security parameters, the commit callbacks and the routing data used
        /// in FixRoutesRemoteGui.
        /// </summary>
        private readonly IEntryPoint owningEntryPoint;

        /// <summary>
        /// Raised by RetryPing when the node answers to the DEFINES credentials or to the last
        /// known passwords without DES.
        /// </summary>
        SnmpPasswordAlarmState snmpPasswordAlarmState;
        /// <summary>
        /// Raised when every RetryPing attempt fails, and cleared by any successful Ping.
        /// </summary>
        SnmpUnknownPasswordAlarmState snmpUnknownPasswordAlarmState;
        /// <summary>
        /// Raised by RetryPing when only a DES attempt succeeds.
        /// </summary>
        SnmpDESUserAlarmState snmpDESUserAlarmState;
        #endregion Members

        #region constructor
        /// <summary>
        /// The id doubles as the element name through id.ToString(). The node is registered for IP
        /// translation before it is added to the parent, so address lookups resolve even while
        /// AddToChildren runs.
        /// </summary>
        public NodeMeasuredModel(int id, string deploymentIp, IEntryPoint parentEntryPoint, string nodeIdentifier, bool isFirstNode = false) : base(id.ToString(), -1, AddressType.NodeAddress, InventoryManager.TYPE_XTRAN_NODE, id)
        {
            Information<string> deploymentIpProp = new Information<string>(this, new DeploymentIpAddress(), new CachedValueIM<string>());
            deploymentIpProp.Value = deploymentIp;
            AddProperty(deploymentIpProp);

            Information<string> ipProp = new Information<string>(this, new IpAddress(), new CachedValueIM<string>());
            // A first node is reached through the entry point's own address; every other node is
            // reached through its deployment IP.
            ipProp.Value = isFirstNode? parentEntryPoint.IpAddress : deploymentIpProp.Value;
            AddProperty(ipProp);

            AddProperty(new Information<int>(this, new NodeNumber(), new NodeNumberValue()));
            AddProperty(new Indication<Boolean>(this, new FrontPortStatus(), new FrontPortStatusSNMP()));
            AddProperty(new Indication<string>(this, new DcnIPv4Address(), new DcnIPv4AddressSNMP(), new DcnIPv4AddressValue()));
            AddProperty(new Information<string>(this, new ParentEntryPoint(), new ParentEntryPointValue()));
            AddProperty(new Indication<int>(this, new NodeType(), new NodeTypeSNMP()));

            AddProperty(new StateInformation<int>(this, new NodeConnectionState(), new StatePropertyValueIM<int>()));

            AddProperty(new SnmpNotifyTagProperty(this));
            AddProperty(new SnmpNotifyRowStatusProperty(this));
            AddProperty(new SnmpTargetAddrTDomainProperty(this));
            AddProperty(new SnmpTargetAddrTAddressProperty(this));
            AddProperty(new SnmpTargetAddrTagListProperty(this));
            AddProperty(new SnmpTargetAddrParamsProperty(this));
            AddProperty(new SnmpTargetAddrRowStatusProperty(this));
            AddProperty(new SnmpTargetParamsMPModelProperty(this));
            AddProperty(new SnmpTargetParamsSecurityModelProperty(this));
            AddProperty(new SnmpTargetParamsSecurityNameProperty(this));
            AddProperty(new SnmpTargetParamsSecurityLevelProperty(this));
            AddProperty(new SnmpTargetParamsRowStatusProperty(this));
            AddProperty(new EvmComponentConfigEnableEventsProperty(this));
            AddProperty(new SysAdminSaveRequiredProperty(this));

            AddProperty(new FmFtpPathUpgradeLoadProperty(this));
            AddProperty(new SysFtpManServerProperty(this));
            AddProperty(new SysFtpManPortProperty(this));
            AddProperty(new SysFtpManUserProperty(this));
            AddProperty(new SysFtpManPasswordProperty(this));
            AddProperty(new SysGetLogDirProperty(this));
            AddProperty(new SysSaveSnmpSettingsProperty(this));

            snmpPasswordAlarmState = new SnmpPasswordAlarmState(this);
            snmpUnknownPasswordAlarmState = new SnmpUnknownPasswordAlarmState(this);
            snmpDESUserAlarmState = new SnmpDESUserAlarmState(this);

            owningEntryPoint = parentEntryPoint;
            // Builds the node's address below the entry point address so that
            // RegisterNodeIpTranslation can map the chosen IP back to this element.
            Address nodeAddress = Address.CreateAddress(((IAddressedElement)parentEntryPoint).GetElementAddress(), Id, Name, Number, AddressType.NodeAddress);
            InventoryManager.IM.RegisterNodeIpTranslation(ipProp.Value, nodeAddress, this);
            this.isFirstNode = isFirstNode;
            // A first node reuses the entry point's SNMP manager, so Dispose must not dispose it.
            // Other nodes get a manager built with the entry point's security parameters.
            if(isFirstNode)
            {
                LocalSnmpManager = parentEntryPoint.SnmpManager as SNMPManager;
            }
            else
            {
                LocalSnmpManager = new SNMPManager(InventoryManager.SNMPSOCKET_TIMEOUT, InventoryManager.NUMBER_OF_SEND_RETRIES,
                    0, InventoryManager.SNMP_SEND_INTERVAL, parentEntryPoint.SecurityParameters);
            }
            NodeIdentifier = nodeIdentifier;
            // Sets the initial alarm severity before the node is attached; a fresh ConnectionState
            // value decides whether it becomes Unknown.
            UpdateAlarmState();

            MethodResult localresult = new MethodResult();
            // Only a successful attach leads on to trap registration, routing and measurement. On
            // failure the node stays built but detached, and the warning logs the result.
            parentEntryPoint.AddToChildren(this, ref localresult);
            if (localresult.Success)
            {
                owningEntryPoint?.CommitCallbacksHelper?.RequestCommitCallback();

                InventoryManager.IM.RegisterNodeTraps(this);

                if(isFirstNode)
                {
                    // For the first node the network route is configured before FirstNodeHelper
                    // starts polling, since later SNMP traffic to other nodes depends on it.
                    parentEntryPoint.ConfigureXtranNetworkRoute();

                    FirstNodeHelper = new FirstNodeHelper(this);
                    if (parentEntryPoint.IsPolling)
                    {
                        FirstNodeHelper.StartPolling();
                    }
                }

                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Detected node {0}", GetElementAddress().ToString());
                var cts = new CancellationTokenSource();
                if (parentEntryPoint.IsPolling)
                {
                    // The first measurement runs on the thread pool, so the constructor returns
                    // before any SNMP traffic completes. The token comes from a local source that
                    // nothing else references.
                    Task.Factory.StartNew(() => MeasureNode(cts.Token));
                }
            }
            else
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, string.Format("Newly detected node {0} not added to parent: {1}",
                    GetElementAddress(), localresult));
            }
        }

        #endregion constructor

        #region IDispose
        /// <summary>
        /// Runs once, guarded by IsDisposed. Links and endpoints are torn down before the node
        /// leaves its parent, so link removal can still resolve the node's address.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    Address nodeAddress = GetElementAddress();
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Dispose node {0}", nodeAddress);

                    // Each endpoint anywhere below the node first drops its link, which is logged
                    // only when RemoveLink reports a removal, and is then disposed.
                    foreach (var lep in GetAllChildrenOfType<ILinkEndPoint>())
                    {
                        LinkAddress link = lep.MyLink;
                        if (lep.RemoveLink(link))
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                $"Removed link {link}, because node {nodeAddress} is being disposed.");
                        }
                        lep.Dispose();
                    }
                    // The first node's manager belongs to the entry point, so only a node-owned
                    // manager is disposed here.
                    if (LocalSnmpManager != null && !isFirstNode)
                        LocalSnmpManager.Dispose();
                    snmpPasswordAlarmState?.Clear();
                    snmpUnknownPasswordAlarmState?.Clear();
                    snmpDESUserAlarmState?.Clear();
                    if (isFirstNode)
                    {
                        FirstNodeHelper?.Dispose();
                    }

                    var localresult = MethodResult.OK;
                    Parent?.RemoveFromChildren(this, ref localresult);
                    owningEntryPoint?.CommitCallbacksHelper?.RequestCommitCallback();
                    // The trap user was registered under the cached engine id in EnableTraps. It
                    // is removed only when an id was actually cached; the initial value is an
                    // empty array.
                    if (cachedEngineId?.Any() == true)
                        InventoryManager.IM?.NotificationServer?.Removev3TrapUser(6022, cachedEngineId);
                }
                base.Dispose(disposing);
                IsDisposed = true;
            }
        }
        #endregion IDispose

        #region Properties
        /// <summary>
        /// Replaced by UpdateSnmpManager. Code holding a reference across that call may keep using
        /// a manager that has been disposed for non-first nodes.
        /// </summary>
        internal ISNMP LocalSnmpManager
        {
            set;
            get;
        }
        public override ISNMP SnmpManager { get { return LocalSnmpManager; } }
        public override string IpAddress
        {
            get
            {
                // Properties are looked up by the type name of their descriptor class, so
                // IpAddress here is the name of the IpAddress property class.
                return GetPropertyValue<string>(typeof(IpAddress).Name).Value;
            }
        }
        public string DeploymentIpAddress
        {
            get
            {
                return GetPropertyValue<string>(typeof(DeploymentIpAddress).Name).Value;
            }
        }
        /// <summary>
        /// Distinct drops repeats. For example, a node whose IpAddress equals its
        /// DeploymentIpAddress yields two entries: that address and the front port address.
        /// </summary>
        public IList<string> GetOtherIps()
        {
            return (new[] { IpAddress, DeploymentIpAddress, FrontPortIpAddress }).Distinct().ToList();
        }

        public override SNMPSecurityParameters SecurityParameters
        {
            get
            {
                // Falls back to the parent's parameters until UpdateSnmpManager stores a
                // node-specific set; the parent is cast with as, so a parent that is not an
                // ISNMPElement yields null here and the access throws.
                return securityParameters ?? (Parent as ISNMPElement).SecurityParameters;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Steps run in a fixed order, and each runs only while result is still successful and the
        /// token is not cancelled. Link endpoints come after interface cards because
        /// MeasureLinkEndPoints only handles ports on cards that already exist as children.
        /// </summary>
        public override void Update(CancellationToken token, ref MethodResult result)
        {
            // Cleared before measuring so that only traps arriving during this run can keep the
            // node in Connecting.
            receivedTrapWhileConnecting = false;
            base.Update(token, ref result);

            if (result.Success && !token.IsCancellationRequested)
            {
                MeasureControllerCards(token, ref result);
            }
            if (result.Success && !token.IsCancellationRequested)
            {
                MeasureInterfaceCards(token, ref result);
            }
            if (result.Success && !token.IsCancellationRequested)
            {
                MeasureL3ExtensionCards(token, ref result);
            }
            if (result.Success && !token.IsCancellationRequested)
            {
                MeasureLinkEndPoints(token, ref result);
            }
            if (result.Success && !token.IsCancellationRequested)
            {
                MeasureNSM(token, ref result);
            }
            if (result.Success && !token.IsCancellationRequested)
            {
                MeasurePowerSupplies(token, ref result);
            }
            // Trap targets are written only during Connecting. An UpToDate node is not
            // reconfigured on every poll.
            if (result.Success && !token.IsCancellationRequested && ConnectionState == NodeConnectionState.Values.Connecting)
            {
                EnableTraps(ref result);
            }
            if (result.Success && !token.IsCancellationRequested)
            {
                // A trap seen mid-run means the measured data may already be stale. The flag is
                // consumed and the state stays Connecting, so the next MeasureNode remeasures.
                if (receivedTrapWhileConnecting)
                    receivedTrapWhileConnecting = false;
                else
                    ConnectionState = NodeConnectionState.Values.UpToDate;
            }
        }

        /// <summary>
        /// Marks the node as needing remeasurement before the base class handles the trap. Setting
        /// the flag after the state keeps it set even if Update is running concurrently.
        /// </summary>
        public override void NotifyTrapReceived(INetworkElementIM reporter, INetworkElementIM source)
        {
            ConnectionState = NodeConnectionState.Values.Connecting;
            receivedTrapWhileConnecting = true;

            base.NotifyTrapReceived(reporter, source);
        }

        /// <summary>
        /// Reconciles interface card children with the interface status table. Ids of existing
        /// cards are collected first, and each card reported present is struck off. Cards still
        /// left after a complete pass are removed. An early return skips removal, so a failed or
        /// cancelled pass never drops cards.
        /// </summary>
        private void MeasureInterfaceCards(CancellationToken token, ref MethodResult result)
        {
            MethodResult localResult = new MethodResult();

            var targetedCards = new List<int>();
            foreach (CardMeasuredModel card in GetChildren<CardMeasuredModel>(ref localResult))
            {
                targetedCards.Add(card.Id);
            }

            List<string> indexes =  new List<string>();
            lock (SnmpManager)
            {
                SnmpManager.SetSecurityParameters(SecurityParameters);
                // Row indexes of the status table are card slot numbers as strings. Each one is
                // later passed to Convert.ToInt32, so it must be a single integer component.
                indexes = SnmpManager.ReadTable(IpAddress, IfcMgrStatusTable.Oid, ref result, false);
            }

            if (!result.Success || token.IsCancellationRequested)
            {
                return;
            }

            IfcMgrHardwarePresentSNMP hardwarePresentSNMP = new IfcMgrHardwarePresentSNMP();
            IfcMgrDetectedCardTypeSNMP detectedCardTypeSNMP = new IfcMgrDetectedCardTypeSNMP();

            foreach (string index in indexes)
            {
                localResult.Clear(); 
                // Defaults to NOT_PRESENT, so a read that throws leaves the slot treated as empty
                // for this pass.
                int hardwarePresent = (int)Hardware.Value.NOT_PRESENT;
                int detectedCardType = 0;
                try
                {
                    lock (SnmpManager)
                    {
                        SnmpManager.SetSecurityParameters(SecurityParameters);
                        hardwarePresent = SnmpManager.Read<int>(IpAddress,
                                hardwarePresentSNMP.GetOid() + index, hardwarePresentSNMP.GetSNMPType(), ref result);
                        // The card type is read only for a present slot; it stays 0 otherwise.
                        if (hardwarePresent == (int) Hardware.Value.PRESENT)
                        {
                            detectedCardType = SnmpManager.Read<int>(IpAddress,
                                detectedCardTypeSNMP.GetOid() + index, detectedCardTypeSNMP.GetSNMPType(), ref result);
                        }
                    }
                }
                catch (Exception)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "MeasureInterfaceCards failed : probably OTN-XTRAN-IFCMGR-MIB not running on node");
                }

                // The reads report into the caller's result, so an SNMP failure on any slot ends
                // the whole measurement.
                if (!result.Success || token.IsCancellationRequested)
                {
                    return;
                }

                if (hardwarePresent == (int)Hardware.Value.PRESENT)
                {
                    int i = Convert.ToInt32(index);
                    targetedCards.Remove(i);
                    CardMeasuredModel child = GetChildById<CardMeasuredModel>(i, ref localResult);                   
                    if (child == null)
                    {
                        // Only the L3OMSP interface type gets the L3 subclass. Any other type,
                        // including the default 0, becomes a plain CardMeasuredModel.
                        if (detectedCardType == (int)CommonIM.IfcType.L3OMSP)
                        {
                            child = new L3CardMeasuredModel(i); 
                        }
                        else
                        {
                            child = new CardMeasuredModel(i);
                        }
                        localResult.Clear();
                        AddToChildren(child, ref localResult);
                        if (localResult.Success)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                "Detected IFC {0}", child.GetElementAddress().ToString());
                        }
                        else
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                "Detected IFC{0} on {1}, result={2}", i, GetElementAddress(), localResult);
                        }
                        // Only newly created cards are put into Validating; existing cards keep
                        // their version state.
                        child.VersionState = global::BELROBEX.InventoryManager.VersionState.Values.Validating;
                    }

                    // The card is updated even if AddToChildren failed. A failed update stops the
                    // scan before the removal loop.
                    child.Update(token, ref result);
                    if (!result.Success)
                    {
                        return;
                    }                
                }
            }

            foreach (int cardId in targetedCards)
            {
                localResult.Clear();
                CardMeasuredModel removedCard = GetChildById<CardMeasuredModel>(cardId, ref localResult);
                // GetChildById may return null here; RemoveMeasuredCard ignores null.
                RemoveMeasuredCard(removedCard);
            }
        }

        /// <summary>
        /// Tears a card down: endpoints below it lose their links and are disposed, then the card
        /// leaves this node's children and is disposed itself. Null input does nothing.
        /// </summary>
        public void RemoveMeasuredCard(ICardMeasuredModel removedCard)
        {
            if (removedCard != null)
            {
                Address cardAddress = removedCard.GetElementAddress();
                List<ILinkEndPoint> lepInCard = removedCard.GetAllChildrenOfType<ILinkEndPoint>().ToList();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    $"Undetected IFC {cardAddress}, removing {lepInCard.Count} endpoints");

                foreach (ILinkEndPoint lep in lepInCard)
                {
                    LinkAddress link = lep.MyLink;
                    if (lep.RemoveLink(link))
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                            $"Removed link {link}, because card {cardAddress} is no longer measured.");
                    }
                    lep.Dispose();

                    //no need to remove from card ... it will get removed, when the card itself is removed
                }
                var localResult = MethodResult.OK;
                // Removal from the node happens after endpoint cleanup, while the card can still
                // report its address and children.
                RemoveFromChildren(removedCard, ref localResult);
                removedCard.Dispose();
            }

        }

        /// <summary>
        /// Same reconciliation as for interface cards, but driven by the L3 extension status table.
        /// Child ids are translated through parentSlotIdToChildSlotId.
        /// </summary>
        private void MeasureL3ExtensionCards(CancellationToken token, ref MethodResult result)
        {
            MethodResult localResult = new MethodResult();
            var availableL3ExtensionCards = new List<int>();
            foreach (L3ExtensionCardMeasuredModel card in GetChildren<L3ExtensionCardMeasuredModel>(ref localResult))
            {
                availableL3ExtensionCards.Add(card.Id);
            }

            List<string> indexes = new List<string>();
            lock (SnmpManager)
            {
                SnmpManager.SetSecurityParameters(SecurityParameters);
                indexes = SnmpManager.ReadTable(IpAddress, Ifm9l3ExtMgrStatusTable.Oid, ref result, false);
            }

            if (!result.Success || token.IsCancellationRequested)
            {
                return;
            }

            Ifm9l3ExtMgrHardwarePresentSNMP hardwarePresentSNMP = new Ifm9l3ExtMgrHardwarePresentSNMP();
            foreach (string index in indexes)
            {
                localResult.Clear();
                int hardwarePresent;
                lock (SnmpManager)
                {
                    SnmpManager.SetSecurityParameters(SecurityParameters);
                    hardwarePresent = SnmpManager.Read<int>(IpAddress,
                        hardwarePresentSNMP.GetOid() + index, hardwarePresentSNMP.GetSNMPType(), ref result);
                }

                if (!result.Success || token.IsCancellationRequested)
                {
                    return;
                }

                if (hardwarePresent == (int)Hardware.Value.PRESENT)
                {
                    int l3SlotId = Convert.ToInt32(index);                    
                    // Maps the reported slot to the child id through the static table, which has a
                    // single entry: 2 to 0. For example, index "2" gives l3SlotId 2 and linkSlotId
                    // 0, so the child is created with (0, 2). An index without an entry makes the
                    // dictionary indexer throw KeyNotFoundException.
                    int linkSlotId = parentSlotIdToChildSlotId[l3SlotId];
                    // Strikes the child id, not the reported slot, because the child list was
                    // collected by child id.
                    availableL3ExtensionCards.Remove(linkSlotId);
                    L3ExtensionCardMeasuredModel child = GetChildById<L3ExtensionCardMeasuredModel>(linkSlotId, ref localResult);                   
                    if (child == null)
                    {
                        child = new L3ExtensionCardMeasuredModel(linkSlotId, l3SlotId); 
                        localResult.Clear();
                        AddToChildren(child, ref localResult);
                        if (localResult.Success)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                "Detected extension card {0}", child.GetElementAddress().ToString());
                        }
                        else
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                "Detected extension card on {0}, result={1}", GetElementAddress(), localResult);
                        }
                        child.Update(token, ref result);
                        if (!result.Success)
                        {
                            return;
                        }
                    }
                    else
                    {
                        child.Update(token, ref result);
                        if (!result.Success || token.IsCancellationRequested)
                        {
                            return;
                        }
                    }
                }
            }

            // Extension cards still listed were not reported present. They are detached from the
            // node and logged, but they are not disposed here.
            foreach (int l3ExtensionCardId in availableL3ExtensionCards)
            {
                localResult.Clear();
                L3ExtensionCardMeasuredModel lostExtensionCard = GetChildById<L3ExtensionCardMeasuredModel>(l3ExtensionCardId, ref localResult);                
                RemoveFromChildren(lostExtensionCard, ref localResult);
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "Undetected extension card {0}", lostExtensionCard.GetElementAddress().ToString());
            }
        }
        
        /// <summary>
        /// Reconciles link endpoints with the DCN network interfaces table. Each row index is a
        /// link id that encodes card and port, and endpoints present before the pass but not
        /// reported are torn down at the end.
        /// </summary>
        private void MeasureLinkEndPoints(CancellationToken token, ref MethodResult result)
        {
            List<LinkEndPoint> existingLinkEndPoints = new List<LinkEndPoint>();
            // Collects endpoints at any depth below the node, so endpoints on every card take part
            // in the reconciliation.
            foreach (LinkEndPoint lep in GetAllChildrenOfType<LinkEndPoint>())
            {
                existingLinkEndPoints.Add(lep);
            }

            List<string> indexes = new List<string>();
            var oid = new NeighbourIdSNMP();
            lock (SnmpManager)
            {
                SnmpManager.SetSecurityParameters(SecurityParameters);
                foreach (string index in SnmpManager.ReadTable(IpAddress, DcnNetworkInterfacesTable.Oid, ref result, false))
                {
                    indexes.Add(index);
                }
            }

            if (!result.Success || token.IsCancellationRequested)
            {
                return;
            }

            MethodResult localResult = new MethodResult();
            foreach (string linkId in indexes)
            {
                // For example, link id 1203 gives card 12 and port 3. The string must parse as a
                // plain integer.
                var index = Convert.ToInt32(linkId);
                int childId = GetCardIdFromLinkId(index);
                int portId = GetPortIdFromLinkId(index);

                localResult.Clear();
                CardMeasuredModel child = GetChildById<CardMeasuredModel>(childId, ref localResult);
                // A row whose card is not a child is skipped. Any existing endpoints on that card
                // stay in the leftover list and are removed below.
                if (localResult.Success && child != null)
                {
                    LinkEndPoint existLep = child.GetChildById<LinkEndPoint>(portId, ref localResult);
                    existingLinkEndPoints.Remove(existLep);
                    if(existLep == null)
                    {
                        // The new endpoint receives its card in the constructor; it is not added
                        // here through AddToChildren.
                        existLep = new LinkEndPoint(index, portId, child);
                    }
                    existLep.Update(token, ref result);
                    if (!result.Success || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }

            var selfAddress = GetElementAddress();
            foreach (LinkEndPoint lep in existingLinkEndPoints)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "Undetected LinkEndPoint {0}", lep.GetElementAddress().ToString());
                localResult.Clear();

                LinkAddress link = lep.MyLink;
                if (lep.RemoveLink(link))
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                        $"Removed link {link}, because linkendpoint is no longer measured for node {selfAddress}.");
                }
                lep.Dispose();
                // The endpoint is detached from its own parent card, which may differ from this
                // node.
                lep.Parent.RemoveFromChildren(lep, ref localResult);
            }
        }


        /// <summary>
        /// Reads both controller slot statuses in one locked block, then handles each slot in turn.
        /// A missing child with a present status is created and updated, a present child with
        /// NOT_PRESENT is removed, and otherwise an existing CSM child is updated. Any status other
        /// than NOT_PRESENT counts as present.
        /// </summary>
        private void MeasureControllerCards(CancellationToken token, ref MethodResult result)
        {
            int csm1Status = (int)CSMMeasuredModel.CardPresentState.Value.NOT_PRESENT;
            int csm2Status = (int)CSMMeasuredModel.CardPresentState.Value.NOT_PRESENT;
            CcCurrentStatusCSM1SNMP csmSNMP1 = new CcCurrentStatusCSM1SNMP();
            CcCurrentStatusCSM2SNMP csmSNMP2 = new CcCurrentStatusCSM2SNMP();

            lock (SnmpManager)
            {
                SnmpManager.SetSecurityParameters(SecurityParameters);
                // Both reads share result, so a failed first read still lets the second run, and
                // the error stays in result.
                csm1Status = SnmpManager.Read<int>(IpAddress, csmSNMP1.GetOid(), csmSNMP1.GetSNMPType(), ref result);
                csm2Status = SnmpManager.Read<int>(IpAddress, csmSNMP2.GetOid(), csmSNMP2.GetSNMPType(), ref result);
            }

            if (!result.Success || token.IsCancellationRequested)
            {
                return;
            }

            MethodResult localResult = new MethodResult();

            // CSM1 
            int slot = 0;
            // Controller children are looked up by slot + 100, giving 100 for CSM1 and 101 for
            // CSM2, while CSMMeasuredModel is constructed from the bare slot.
            var csm1 = GetChildById<INetworkElement>(slot + 100, ref localResult);
            if (csm1Status != (int)CSMMeasuredModel.CardPresentState.Value.NOT_PRESENT && csm1 == null)
            {
                CSMMeasuredModel child = new CSMMeasuredModel(slot);
                localResult.Clear();
                AddToChildren(child, ref localResult);
                if (localResult.Success)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                        "Detected CSM1 {0}", 
                        child.GetElementAddress().ToString());
                }
                else
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                        "Detected CSM1 on {0}, result={1}", 
                        GetElementAddress(), localResult);
                }
                // The update result is not checked before CSM2 is handled, so a CSM1 failure does
                // not skip CSM2; the caller sees the error in result.
                child.Update(token, ref result);
            }
            else if ((int)CSMMeasuredModel.CardPresentState.Value.NOT_PRESENT == csm1Status && csm1 != null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "Undetected CSM1 {0}", csm1.GetElementAddress().ToString());
                // The undetected CSM is detached from the node but not disposed here.
                RemoveFromChildren(csm1, ref localResult);
            }
            else if (csm1 != null)
            {
                // An existing child at this id that is not a CSMMeasuredModel is left untouched.
                CSMMeasuredModel measuredCSM1 = csm1 as CSMMeasuredModel;
                if (measuredCSM1 != null)
                {
                    localResult.Clear();
                    measuredCSM1.Update(token, ref result);
                }
            }


            // CSM2 
            localResult = new MethodResult();
             // Reuses the slot variable for the second controller, so the lookup id becomes 101.
             slot = 1;              
            var csm2 = GetChildById<INetworkElement>(slot + 100, ref localResult);
            if (csm2Status != (int)CSMMeasuredModel.CardPresentState.Value.NOT_PRESENT && csm2 == null)
            {
                CSMMeasuredModel child = new CSMMeasuredModel(slot);
                localResult.Clear();
                AddToChildren(child, ref localResult);
                if (localResult.Success)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                        "Detected CSM2 {0}", 
                        child.GetElementAddress().ToString());
                }
                else
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                        "Detected CSM2 on {0}, result={1}", 
                        GetElementAddress(), localResult);
                }
                child.Update(token, ref result);
            }
            else if ((int)CSMMeasuredModel.CardPresentState.Value.NOT_PRESENT == csm2Status && csm2 != null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "Undetected CSM2 {0}", csm2.GetElementAddress().ToString());
                RemoveFromChildren(csm2, ref localResult); 
            }
            else if (csm2 != null)
            {
                CSMMeasuredModel measuredCSM2 = csm2 as CSMMeasuredModel;
                if (measuredCSM2 != null)
                {
                    localResult.Clear();
                    measuredCSM2.Update(token, ref result);
                }
            }
        }


        /// <summary>
        /// The NSM child lives at id 300. It is created and updated when the node reports it
        /// reachable and is absent, and removed when unreachable. An NSM that already exists is not
        /// updated here.
        /// </summary>
        private void MeasureNSM(CancellationToken token, ref MethodResult result)
        {
            bool nsmReachable = false;
            NsmReachableSNMP nsmReachableSNMP = new NsmReachableSNMP();

            lock (SnmpManager)
            {
                SnmpManager.SetSecurityParameters(SecurityParameters);
                nsmReachable = SnmpManager.Read<Boolean>(IpAddress,
                    nsmReachableSNMP.GetOid(), nsmReachableSNMP.GetSNMPType(), ref result);
            }

            if (!result.Success || token.IsCancellationRequested)
            {
                return;
            }

            MethodResult localResult = new MethodResult();

            int slot = 0;
            var localNsm = GetChildById<INetworkElement>(slot + 300, ref localResult);
            if (nsmReachable)
            {
                if (localNsm == null)
                {
                    NSMMeasuredModel nsm = new NSMMeasuredModel(slot);
                    localResult.Clear();
                    AddToChildren(nsm, ref localResult);
                    if (localResult.Success)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                            "Detected NSM {0}", 
                            nsm.GetElementAddress().ToString());
                    }
                    else
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                            "Detected NSM on {0}, result={1}", 
                            GetElementAddress(), localResult);
                    }
                    nsm.Update(token, ref result);
                }
            }
            else if (!nsmReachable && localNsm != null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "Undetected NSM {0}", localNsm.GetElementAddress().ToString());
                RemoveFromChildren(localNsm, ref localResult);
            }
        }

        /// <summary>
        /// Handles both power supplies at ids 200 and 201. A supply is created and updated when
        /// reported PRESENT and missing, and removed when reported NOT_PRESENT. Any other reported
        /// value leaves the child as it is, and existing supplies are not updated here.
        /// </summary>
        private void MeasurePowerSupplies(CancellationToken token, ref MethodResult result)
        {
            int powerSupply1Present = (int)PSUMeasuredModel.PowerSupplyState.Value.NOT_PRESENT;
            int powerSupply2Present = (int)PSUMeasuredModel.PowerSupplyState.Value.NOT_PRESENT;
            NsmPowerSupply1PresentSNMP powerSupply1PresentSNMP = new NsmPowerSupply1PresentSNMP();
            NsmPowerSupply2PresentSNMP powerSupply2PresentSNMP = new NsmPowerSupply2PresentSNMP();

            lock (SnmpManager)
            {
                SnmpManager.SetSecurityParameters(SecurityParameters);
                powerSupply1Present = SnmpManager.Read<int>(IpAddress, powerSupply1PresentSNMP.GetOid(),
                    powerSupply1PresentSNMP.GetSNMPType(), ref result);
                powerSupply2Present = SnmpManager.Read<int>(IpAddress, powerSupply2PresentSNMP.GetOid(),
                    powerSupply2PresentSNMP.GetSNMPType(), ref result);
            }

            if (!result.Success || token.IsCancellationRequested)
            {
                return;
            }

            MethodResult localResult = new MethodResult();

            // Power Supply 1 
            int slot1 = 0;
            var psu1 = GetChildById<INetworkElement>(slot1 + 200, ref localResult);
            if (powerSupply1Present == (int)PSUMeasuredModel.PowerSupplyState.Value.PRESENT)
            {
                if (psu1 == null)
                {
                    PSUMeasuredModel psu = new PSUMeasuredModel(slot1);
                    localResult.Clear();
                    AddToChildren(psu, ref localResult);
                    if (localResult.Success)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                            "Detected PSU1 {0}", 
                            psu.GetElementAddress().ToString());
                    }
                    else
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                            "Detected PSU1 on {0}, result={1}", 
                            GetElementAddress(), localResult);
                    }
                    psu.Update(token, ref result);
                    // A failed PSU1 update returns before PSU2 is examined; the PSU2 branch has no
                    // such check.
                    if (!result.Success)
                    {
                        return;
                    }
                }                
            }
            else if (powerSupply1Present == (int)PSUMeasuredModel.PowerSupplyState.Value.NOT_PRESENT && psu1 != null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "Undetected PSU1 {0}", psu1.GetElementAddress().ToString());
                RemoveFromChildren(psu1, ref localResult);
            }

            // Power Supply 2 
            localResult.Clear();
            int slot2 = 1;
            var psu2 = GetChildById<INetworkElement>(slot2 + 200, ref localResult);
            if (powerSupply2Present == (int)PSUMeasuredModel.PowerSupplyState.Value.PRESENT)
            {
                if (psu2 == null)
                {
                    PSUMeasuredModel psu = new PSUMeasuredModel(slot2);                   
                    localResult.Clear();
                    AddToChildren(psu, ref localResult);
                    if (localResult.Success)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                            "Detected PSU2 {0}", 
                            psu.GetElementAddress().ToString());
                    }
                    else
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                            "Detected PSU2 on {0}, result={1}", 
                            GetElementAddress(), localResult);
                    }
                    psu.Update(token, ref result);
                }
            }
            else if (powerSupply2Present == (int)PSUMeasuredModel.PowerSupplyState.Value.NOT_PRESENT && psu2 != null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "Undetected PSU2 {0}", psu2.GetElementAddress().ToString());
                RemoveFromChildren(psu2, ref localResult);
            }
        }
        #endregion Methods

        #region Properties2

        public int NodeNumber
        {
            get
            {
                return GetPropertyValue<int>(typeof(NodeNumber).Name).Value;
            }
        }

        public string FrontPortIpAddress
        {
            get
            {
                // Uses the measured value of DcnIPv4Address, not a cached or configured one.
                return GetPropertyValue<string>(typeof(DcnIPv4Address).Name, Selection.Measured).Value;
            }
        }

        public string FrontPortNetworkAddress
        {
            get
            {
                var localResult = new MethodResult();
                return IPAddressHelper.FromString(FrontPortIpAddress +"/27", ref localResult).NetworkAddress.ToString();
            }
        }

        /// <summary>
        /// Stored as an int state property. Writing the same value is ignored; a real change is
        /// logged and re-evaluates the alarm state, which turns Unknown on Disconnected.
        /// </summary>
        public override NodeConnectionState.Values ConnectionState
        {
            get
            {
                return (NodeConnectionState.Values)((Information<int>)GetProperty(typeof(NodeConnectionState).Name)).Value;
            }
            set
            {
                Information<int> nodeState = (Information<int>)GetProperty(typeof(NodeConnectionState).Name);
                if (nodeState.Value != (int)value)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                        $"ConnectionState({this}) ConnectionState change {(NodeConnectionState.Values)nodeState.Value} -> {value}");
                    nodeState.Value = (int)value;
                    UpdateAlarmState();
                }

            }
        }


        /// <summary>
        /// Prefix for the keys under which the last known SNMP passwords are stored in the user
        /// manager: NodeIdentifier + ":Auth" and NodeIdentifier + ":Priv".
        /// </summary>
        public string NodeIdentifier { set; get; }

        /// <summary>
        /// Row index in dotted decimal form. EnableTraps compares it as an exact string against the
        /// target address table indexes.
        /// </summary>
        public static string ADDRESS_ROWINDEX
        {
            get
            {
                return "84.88.67.97.114.101.84.114.97.112.115.65.100.100.114.101.115.115.73.77";
            }
        }

        public static string NOTIFY_ROWINDEX
        {
            get
            {
                return "84.88.67.97.114.101.84.114.97.112.115.73.77";
            }
        }

        public static string PARAMS_ROWINDEX
        {
            get
            {
                return "84.88.67.97.114.101.84.114.97.112.115.80.97.114.97.109.115.73.77";
            }
        }

        public static string ENABLE_EVENTS_ROWINDEX
        {
            get
            {
                return "1";
            }
        }

        public bool IsFirstNode
        {
            get
            {
                return isFirstNode;
            }
        }

        public SnmpPasswordAlarmState SnmpPasswordAlarmState
        {
            get
            {
                return snmpPasswordAlarmState;
            }
        }

        /// <summary>
        /// Lazily loads the stored value from the user manager when the cache is empty and
        /// NodeIdentifier is not empty. The lookup result is ignored, so an empty return leaves the
        /// cache empty and the next read queries again. Ping stores encrypted passwords here, and
        /// RetryPing reads them back as credentials.
        /// </summary>
        public string LastKnownAuthPass
        {
            get
            {
                if(lastKnownAuthPass == "" && NodeIdentifier != "")
                {
                    MethodResult result;
                    lastKnownAuthPass = InventoryManager.IM.UserManager.GetPassword(NodeIdentifier + ":Auth",
                        InventoryManager.IM.TrustedCookie, out result);
                }
                return lastKnownAuthPass;
            }
            set
            {
                // Comparing through the getter may first trigger a load, so an unchanged value
                // causes no write to the user manager.
                if(value != LastKnownAuthPass && NodeIdentifier != "")
                {
                    lastKnownAuthPass = value;
                    MethodResult result;
                    InventoryManager.IM.UserManager.AddOrModifyUser(NodeIdentifier + ":Auth", lastKnownAuthPass,
                        InventoryManager.IM.TrustedCookie, out result);
                }
            }
        }

        /// <summary>
        /// Same lazy load and write-on-change rules as LastKnownAuthPass, under the ":Priv" key.
        /// </summary>
        public string LastKnownPrivPass
        {
            get
            {
                if (lastKnownPrivPass == "" && NodeIdentifier != "")
                {
                    MethodResult result;
                    lastKnownPrivPass = InventoryManager.IM.UserManager.GetPassword(NodeIdentifier + ":Priv",
                        InventoryManager.IM.TrustedCookie, out result);
                }
                return lastKnownPrivPass;
            }
            set
            {
                if (value != LastKnownPrivPass && NodeIdentifier != "")
                {
                    lastKnownPrivPass = value;
                    MethodResult result;
                    InventoryManager.IM.UserManager.AddOrModifyUser(NodeIdentifier + ":Priv", lastKnownPrivPass,
                        InventoryManager.IM.TrustedCookie, out result);
                }
            }
        }

        /// <summary>
        /// Resolved from the container on each access; nothing is cached in the node.
        /// </summary>
        private IRouteTableHelper RouteTableHelper => IoContainer.Container.GetInstanceOf<IRouteTableHelper>();

        #endregion Properties2

        #region public Methods2
        /// <summary>
        /// Built fresh on each call from endpoints at any depth. Endpoints with no neighbour are
        /// skipped, and two endpoints leading to the same neighbour add it twice.
        /// </summary>
        public List<INodeMeasuredModel> NeighbourNodes
        {
            get
            {
                var neighbourNodes = new List<INodeMeasuredModel>();
                foreach (LinkEndPoint child in GetAllChildrenOfType<LinkEndPoint>())
                {
                    INodeMeasuredModel neighbourNode = child.NeighbourNode;
                    if (neighbourNode != null)
                    {
                        neighbourNodes.Add(neighbourNode);
                    }
                }
                return neighbourNodes;
            }
        }

        /// <summary>
        /// Returns an object representing the first node in the network.
        /// </summary>
        public IFirstNodeHelper FirstNodeHelper { get; }
        #endregion public Methods2

        #region MeasureNode
        /// <summary>
        /// Guards IsMeasuring and the reset event together, so a waiter never sees the event set
        /// while IsMeasuring is still true.
        /// </summary>
        private readonly object isMeasuringLock = new object();
        /// <summary>
        /// Starts unsignalled and is signalled after each measurement finishes. Callers use
        /// MeasuringWaitHandle to wait for a running measurement.
        /// </summary>
        private readonly ManualResetEvent measuringResetEvent = new ManualResetEvent(false);
        public bool IsMeasuring { get; private set; }

        public WaitHandle MeasuringWaitHandle => measuringResetEvent;

        /// <summary>
        /// Runs one measurement unless another is already running or the token is cancelled. In
        /// that case it returns at once without waiting. The finally block always signals the event
        /// and clears IsMeasuring, even when Update throws.
        /// </summary>
        public void MeasureNode(CancellationToken token)
        {
            bool startMeasuring = false;
            lock (isMeasuringLock)
            {
                if (!IsMeasuring && !token.IsCancellationRequested)
                {
                    startMeasuring = true;
                    measuringResetEvent.Reset();
                    IsMeasuring = true;
                }
            }

            if (startMeasuring)
            {
                var timer = System.Diagnostics.Stopwatch.StartNew();
                try
                {
                    MethodResult localResult = new MethodResult();
                    CheckConnection(token, ref localResult);

                    if (localResult.Success)
                    {
                        if (!token.IsCancellationRequested)
                        {
                            // A reachable node that was Disconnected goes to Connecting, so Update
                            // will enable traps before marking it UpToDate.
                            if (ConnectionState == NodeConnectionState.Values.Disconnected)
                            {
                                ConnectionState = NodeConnectionState.Values.Connecting;
                            }

                            // Refreshes the front port address and remote GUI routes before
                            // Update, which also reads that address.
                            FixRoutesRemoteGui();
                            Update(token, ref localResult);
                        }
                    }
                    else if (localResult.Contains(ErrorCode.ErrorDomain.SnmpServer, (int)SNMPErrorCode.snmpConnectionException)
                             && ConnectionState != NodeConnectionState.Values.Disconnected)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning,
                            $"Set node {GetElementAddress()} as disappeared, because check connection was not successful: {localResult}");
                        // Only an SNMP connection exception moves a non-Disconnected node to
                        // Discovered. Other failures, such as wrongNodePinged, leave the state as
                        // it is.
                        ConnectionState = NodeConnectionState.Values.Discovered;
                    }
                }
                finally
                {
                    lock (isMeasuringLock)
                    {
                        measuringResetEvent.Set();
                        IsMeasuring = false;
                    }

                    timer.Stop();
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                        $"MeasureNode({IpAddress}={GetElementAddress()}) done in {timer.Elapsed}s.");
                }
            }
        }

        /// <summary>
        /// Pings repeatedly until one succeeds, the token is cancelled, or
        /// DCN_RECONFIGURATION_TIMEOUT milliseconds have passed. result holds the outcome of the
        /// last attempt only, because it is cleared at the start of each try.
        /// </summary>
        public void CheckConnection(CancellationToken token, ref MethodResult result)
        {
            var connectionCheckWatch = System.Diagnostics.Stopwatch.StartNew();
            do
            {
                result.Clear();
                Ping(IpAddress, ref result);
                if (!result.Success)
                {
                    // Reaching a different node will not change by retrying, so the loop ends at
                    // once with that error.
                    if (result.Contains(ErrorCode.ErrorDomain.InventoryManagement,
                        (int)IMErrorCode.wrongNodePinged))
                    {
                        break;
                    }
                    else
                    {
                        // Each failed attempt lets the entry point re-evaluate its poll state.
                        // This is skipped for a node already Disconnected, and the parent is
                        // assumed to be an IEntryPoint.
                        if (ConnectionState != NodeConnectionState.Values.Disconnected &&
                            (Parent as IEntryPoint).EntryPointStateHelper.NotifyChildrenStateChange(new[] { this }))
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                $"EntryPoint {Parent} state change to {((IEntryPoint)Parent).MyPollState} because Node Connection State Changed on {this}");
                        }
                    }

                }
            } while (!token.IsCancellationRequested && !result.Success && connectionCheckWatch.ElapsedMilliseconds < InventoryManager.DCN_RECONFIGURATION_TIMEOUT);

            connectionCheckWatch.Stop();
        }

        /// <summary>
        /// Reads the node id through the front port table to prove the node is reachable and is the
        /// expected node. An address starting with "0" fails with nodeDoesNotExist, and a missing
        /// SNMP manager fails with inventoryManagerNotFullyStarted.
        /// </summary>
        public void Ping(string ipAddress, ref MethodResult result)
        {
            if (!ipAddress.StartsWith("0"))
            {
                if (SnmpManager != null)
                {
                    lock (SnmpManager)
                    {
                        SnmpManager.SetSecurityParameters(SecurityParameters);
                        var id = SnmpManager.Read<int>(ipAddress, DcnFrontPortTable.Oid +
                                                                  ".1.2.0", SNMPType.Integer, ref result);
                        // Only a security exception triggers the credential fallback. Any other
                        // SNMP failure is logged as a failed ping.
                        if (!result.Success && result.SimpleCode == (int)SNMPErrorCode.snmpSecurityException)
                        {
                            // RetryPing reassigns result and can replace the node's SNMP manager
                            // and security parameters through UpdateSnmpManager.
                            id = RetryPing(ipAddress, out result);
                        }

                        if(result.Success)
                        {
                            snmpUnknownPasswordAlarmState.Clear();

                            // A mismatched id returns before the passwords are stored, so
                            // credentials that reached the wrong node are never remembered.
                            if (Id != id)
                            {
                                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning,
                                    $"Pinging wrong node : expected id={Id}, pinged id={id}");
                                result.AddErrorCode(new IMMethodResult(IMErrorCode.wrongNodePinged, id, Id));
                                return;
                            }

                            // Stores the parameters that just worked; after a retry these are the
                            // fallback set that succeeded.
                            LastKnownAuthPass = Encryption.GetEncryptedPassword(SecurityParameters.SNMPAuthPassword);
                            LastKnownPrivPass = Encryption.GetEncryptedPassword(SecurityParameters.SNMPPrivPassword);

                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                $"Pinging node {Name} ({ipAddress}) success");
                        }
                        else
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error,
                                $"Pinging node {Name} ({ipAddress}) failed");
                        }

                    }
                }
                else
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.inventoryManagerNotFullyStarted));
                }
            }
            else
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.nodeDoesNotExist));
            }
        }

        /// <summary>
        /// Tries four credential sets in order: DEFINES values without DES, last known passwords
        /// without DES, last known passwords with DES, and DEFINES values with DES. The first
        /// success raises its matching alarm and returns the node id; if all fail, the
        /// unknown-password alarm is raised. Each try goes through UpdateSnmpManager, so the
        /// parameters of the last attempt stay in effect.
        /// </summary>
        private int RetryPing(string ipAddress, out MethodResult result)
        {
            result = MethodResult.OK;
            // Fixed to false, so !useDES selects the DES variants in the third and fourth
            // attempts.
            const bool useDES = false;

            int nodeId = ReadNodeId(ipAddress, useDES, DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL,
                DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL, ref result);
            if (result.Success)
            {
                snmpPasswordAlarmState.Raise();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning,
                    $"Node {Name} ({ipAddress}) has a default SNMP security configuration. Apply network security parameters to node.");
            }
            else
            {
                nodeId = ReadNodeId(ipAddress, useDES, LastKnownAuthPass, LastKnownPrivPass, ref result);
                if (result.Success)
                {
                    snmpPasswordAlarmState.Raise();
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning,
                        $"Node {Name} ({ipAddress}) has old SNMP passwords. Apply network security parameters to node.");
                }
                else
                {
                    nodeId = ReadNodeId(ipAddress, !useDES, LastKnownAuthPass, LastKnownPrivPass, ref result);
                    if (result.Success)
                    {
                        snmpDESUserAlarmState.Raise();
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning,
                            $"Node {Name} ({ipAddress}) has old DES SNMP passwords. Upgrade node firmware.");
                    }
                    else
                    {
                        nodeId = ReadNodeId(ipAddress, !useDES, DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL,
                            DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL, ref result);
                        if (result.Success)
                        {
                            snmpDESUserAlarmState.Raise();
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning,
                                $"Node {Name} ({ipAddress}) has default DES SNMP passwords. Upgrade node firmware.");
                        }
                        else
                        {
                            snmpUnknownPasswordAlarmState.Raise();
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning,
                                $"Node {Name} ({IpAddress}) has an unknown SNMP security configuration. Clear node.");
                        }
                    }
                }
            }
            return nodeId;
        }

        /// <summary>
        /// Installs the given credentials as the node's own parameters, then reads the node id with
        /// a result reset to OK, so each attempt reports only its own outcome.
        /// </summary>
        private int ReadNodeId(string ipAddress, bool useDES, string snmpAuthPass, string snmpPrivPass, ref MethodResult result)
        {
            SNMPSecurityParameters params2Use = new SNMPSecurityParameters(useDES, snmpAuthPass, snmpPrivPass);
            UpdateSnmpManager(params2Use);
            result = MethodResult.OK;
            return SnmpManager.Read<int>(ipAddress, DcnFrontPortTable.Oid + ".1.2.0", SNMPType.Integer, ref result);
        }

        /// <summary>
        /// Writes SAVE_CONFIGURATION through the property, then puts the node back into Connecting
        /// and lets the entry point re-evaluate its poll state, whatever the write result was.
        /// </summary>
        public void SaveDcn(ref MethodResult result)
        {
            SetPropertyValue<SysAdminSaveRequired, int>((int)SysAdminSaveRequired.Values.SAVE_CONFIGURATION, SetTo.SuppliedValueAndWrite, ref result);
            ConnectionState = NodeConnectionState.Values.Connecting;
            if (((IEntryPoint)Parent).EntryPointStateHelper.NotifyChildrenStateChange(new[] { this }))
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPoint {Parent} state change to {((IEntryPoint)Parent).MyPollState} because Save DCN on node {this}");
            }
        }

        /// <summary>
        /// Refreshes the deployment IP from the node first. It returns false without writing when
        /// the address already matches. Otherwise it writes the new address to instance "0" of the
        /// main IP object and returns true; the write outcome is only in result.
        /// </summary>
        public bool ChangeDeploymentIp(IPAddress nodeIp, ref MethodResult result)
        {
            UpdateDeploymentIpAddressProperty();

            if (DeploymentIpAddress.Equals(nodeIp.ToString()))
                return false;

            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Change Deployment IP for node {GetElementAddress()}: {DeploymentIpAddress} --> {nodeIp}");
            lock (SnmpManager)
            {
                var dcnIpAddrPropertySNMP = new DcnNodeMainIpAddressSNMP();
                SnmpManager.Write<string>(IpAddress, dcnIpAddrPropertySNMP.GetOid() + "0",
                    nodeIp.ToString(), dcnIpAddrPropertySNMP.GetSNMPType(), ref result);

            }
            return true;
        }

        private void UpdateDeploymentIpAddressProperty()
        {
            // A Disconnected node is not queried, so the comparison then uses the cached
            // deployment IP.
            if (ConnectionState != NodeConnectionState.Values.Disconnected)
            {
                IPropertyIM deploymentIpAddress = (IPropertyIM)GetProperty(typeof(DeploymentIpAddress).Name);
                deploymentIpAddress.InvalidateCachedPropertyValue();
                var updateResult = MethodResult.OK;
                deploymentIpAddress.Update(ref updateResult);
            }
        }

        /// <summary>
        /// Returns the first endpoint below this node whose link lists the neighbour's address.
        /// Endpoints without a link are skipped, and null means no direct link.
        /// </summary>
        private ILinkEndPoint GetLinkToNeighbourNode(INodeMeasuredModel neighbourNode)
        {
            Address targetAddress = neighbourNode.GetElementAddress();
            return GetAllChildrenOfType<ILinkEndPoint>().FirstOrDefault(
                lep => lep.MyLink?.Nodes.Contains(targetAddress) ?? false);
        }

        /// <summary>
        /// Changes a neighbour's deployment IP by writing through this node. The endpoint's MplsId
        /// serves as the row index in place of "0". Without a direct link it adds linkDoesNotExist
        /// and returns false.
        /// </summary>
        public bool ChangeNeighbourDeploymentIp(INodeMeasuredModel neighbourNode, IPAddress nodeIp, ref MethodResult result)
        {
            ILinkEndPoint lep = GetLinkToNeighbourNode(neighbourNode);
            if (lep != null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Change Deployment IP for node {neighbourNode} via {GetElementAddress()}: {neighbourNode.DeploymentIpAddress} --> {nodeIp}");
                lock (SnmpManager)
                {
                    var dcnIpAddrPropertySNMP = new DcnNodeMainIpAddressSNMP();
                    SnmpManager.Write<string>(IpAddress, dcnIpAddrPropertySNMP.GetOid() + lep.MplsId,
                        nodeIp.ToString(), dcnIpAddrPropertySNMP.GetSNMPType(), ref result);
                }
                return true;
            }
            else
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.linkDoesNotExist, GetElementAddress(), neighbourNode));
            }
            return false;
        }

        public void RebootNode(TimeSpan rebootDelay, ref MethodResult result)
        {
            lock (SnmpManager)
            {
                SysRebootCommandDelaySNMP sysRebootCommandDelaySNMP = new SysRebootCommandDelaySNMP();
                // The delay is written in whole seconds, truncated by the int cast; for example
                // 90.7 seconds becomes 90.
                SnmpManager.Write<int>(IpAddress, sysRebootCommandDelaySNMP.GetOid() + "0", (int)rebootDelay.TotalSeconds,
                    sysRebootCommandDelaySNMP.GetSNMPType(), ref result);

                SysRebootCommandSNMP sysRebootCommandSNMP = new SysRebootCommandSNMP();
                SnmpManager.Write<int>(IpAddress, sysRebootCommandSNMP.GetOid(), 1,
                    sysRebootCommandSNMP.GetSNMPType(), ref result);
            }
            // Set to Discovered even if either write failed, so the next measurement treats the
            // node as not yet connected.
            ConnectionState = NodeConnectionState.Values.Discovered;
        }

        /// <summary>
        /// Requests the neighbour's reboot through this node's DCN IP table, using the link
        /// endpoint's MplsId as the row index, and marks the neighbour Discovered; without a direct
        /// link only linkDoesNotExist is added.
        /// </summary>
        public void RebootNeighbourNode(INodeMeasuredModel neighbourNode, ref MethodResult result)
        {
            ILinkEndPoint lep = GetLinkToNeighbourNode(neighbourNode);
            if (lep != null)
            {
                lock (SnmpManager)
                {
                    var dcnIpTableRebootSNMP = new DcnNodeIpTableRebootSNMP();
                    SnmpManager.Write<Boolean>(IpAddress, dcnIpTableRebootSNMP.GetOid() + lep.MplsId,
                        true, dcnIpTableRebootSNMP.GetSNMPType(), ref result);
                }
                neighbourNode.ConnectionState = NodeConnectionState.Values.Discovered;
            }
            else
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.linkDoesNotExist, GetElementAddress(), neighbourNode));
            }
        }

        public override ITrapOidRegistrationElement GetTrapOidRegistrationElement()
        {
            return this;
        }

        /// <summary>
        /// Engine id under which the trap user is registered with the notification server. It
        /// starts empty and is replaced in EnableTraps whenever the node reports a different id.
        /// </summary>
        byte[] cachedEngineId = new byte[0];

        /// <summary>
        /// Registers this node's engine id as an SNMPv3 trap user and then points the node's trap
        /// target and notify entries at this manager on port 6022. Writes continue after failures,
        /// so result collects errors from every step.
        /// </summary>
        public void EnableTraps(ref MethodResult result)
        {
            List<string> tableIndexes = new List<string>();
            lock (SnmpManager)
            {
                SnmpManager.SetSecurityParameters(SecurityParameters);
                tableIndexes = SnmpManager.ReadTable(IpAddress, SnmpTargetAddrTable.Oid, ref result, false);

                var engineIdHex = SnmpManager.Read<string>(IpAddress, SnmpEngineID.Oid, SNMPType.OctetString, ref result);
                if (!string.IsNullOrEmpty(engineIdHex))
                {
                    // Converts the hex string two characters per byte; for example "80001F88"
                    // gives bytes 0x80, 0x00, 0x1F, 0x88. With an odd length the last character is
                    // dropped, so "ABC" gives one byte 0xAB.
                    byte[] inputEngineId = new byte[engineIdHex.Length / 2];
                    for (int i = 0; i < engineIdHex.Length / 2; i++)
                    {
                        inputEngineId[i] = byte.Parse(engineIdHex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    }

                    // A changed engine id first removes the user registered under the old id; the
                    // first time this compares with the empty initial array.
                    if (!cachedEngineId.SequenceEqual(inputEngineId))
                    {
                        InventoryManager.IM.NotificationServer.Removev3TrapUser(6022, cachedEngineId);
                    }

                    cachedEngineId = new byte[inputEngineId.Length];
                    inputEngineId.CopyTo(cachedEngineId, 0);
                    // The trap user always uses the entry point's security parameters, not any
                    // node-specific fallback set from RetryPing.
                    InventoryManager.IM.NotificationServer.Addv3TrapUser(6022, cachedEngineId,
                        ((ISNMPElement)owningEntryPoint).SecurityParameters);
                }
            }

            bool rowIndexPresent = false;
            foreach (string index in tableIndexes)
            {
                if (index == ADDRESS_ROWINDEX)
                {
                    rowIndexPresent = true;
                }
            }

            // An existing target row is taken out of service, its address is rewritten to the
            // local address facing this element, and then it is reactivated; the params row is
            // rewritten the same way.
            if (rowIndexPresent == true)
            {
                SetPropertyValue<SnmpTargetAddrRowStatus, int>((int)SnmpTargetAddrRowStatus.Values.NOT_IN_SERVICE, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrTAddress>(InventoryManager.IM.FindLocalIpAddresForElement(GetElementAddress()) + ":" + 6022, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrRowStatus, int>((int)SnmpTargetAddrRowStatus.Values.ACTIVE, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsRowStatus, int>((int)SnmpTargetParamsRowStatus.Values.NOT_IN_SERVICE, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsMPModel, int>((int)SnmpTargetParamsMPModel.Values.SNMPV3, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsSecurityModel, int>((int)SnmpTargetParamsSecurityModel.Values.USM, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsSecurityName>(Encryption.GetDecryptedPassword(DEFINES.SNMP_USER_BUNKERHILL), SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsSecurityLevel, int>((int)SnmpTargetParamsSecurityLevel.Values.AUTH_PRIV, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsRowStatus, int>((int)SnmpTargetParamsRowStatus.Values.ACTIVE, SetTo.SuppliedValueAndWrite, ref result, false);
            }
            else
            {
                // Without the row, the notify, target params and target address rows are created
                // with CREATE_AND_WAIT, filled, and set ACTIVE in turn. The notify tag and the
                // target address tag list use the same literal, and the params name ties the
                // address row to the params row.
                SetPropertyValue<SnmpNotifyRowStatus, int>((int)SnmpNotifyRowStatus.Values.CREATE_AND_WAIT, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpNotifyTag>("TXCareTrapsIM", SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpNotifyRowStatus, int>((int)SnmpNotifyRowStatus.Values.ACTIVE, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsRowStatus, int>((int)SnmpTargetParamsRowStatus.Values.CREATE_AND_WAIT, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsMPModel, int>((int)SnmpTargetParamsMPModel.Values.SNMPV3, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsSecurityModel, int>((int)SnmpTargetParamsSecurityModel.Values.USM, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsSecurityName>(Encryption.GetDecryptedPassword(DEFINES.SNMP_USER_BUNKERHILL), SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsSecurityLevel, int>((int)SnmpTargetParamsSecurityLevel.Values.AUTH_PRIV, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetParamsRowStatus, int>((int)SnmpTargetParamsRowStatus.Values.ACTIVE, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrRowStatus, int>((int)SnmpTargetAddrRowStatus.Values.CREATE_AND_WAIT, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrTDomain>("1.3.6.1.6.1.1", SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrTAddress>(InventoryManager.IM.FindLocalIpAddresForElement(GetElementAddress()) + ":" + 6022, SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrTagList>("TXCareTrapsIM", SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrParams>("TXCareTrapsParamsIM", SetTo.SuppliedValueAndWrite, ref result, false);
                SetPropertyValue<SnmpTargetAddrRowStatus, int>((int)SnmpTargetAddrRowStatus.Values.ACTIVE, SetTo.SuppliedValueAndWrite, ref result, false);
            }
            SetPropertyValue<EvmComponentConfigEnableEvents, int>((int)EvmComponentConfigEnableEvents.Values.ENABLED, SetTo.SuppliedValueAndWrite, ref result, false);
        }

        /// <summary>
        /// Re-registers the trap user under the cached engine id with the entry point's current
        /// security parameters; before EnableTraps has run, the id is the empty initial array.
        /// </summary>
        public void Changev3TrapUserPassword()
        {
            InventoryManager.IM.NotificationServer.Removev3TrapUser(6022, cachedEngineId);
            InventoryManager.IM.NotificationServer.Addv3TrapUser(6022, cachedEngineId,
                ((ISNMPElement)owningEntryPoint).SecurityParameters);
        }

        /// <summary>
        /// Integer division by 100: for example link id 1203 gives card 12, and 7 gives card 0.
        /// </summary>
        public static int GetCardIdFromLinkId(int linkId)
        {
            //linkID = 0000  where left 2 signs are card number
            return (linkId / 100);
        }

        /// <summary>
        /// Remainder by 100: for example link id 1203 gives port 3.
        /// </summary>
        public static int GetPortIdFromLinkId(int linkId)
        {
            //linkID = 0000  where right 2 signs are port number
            return (linkId % 100);
        }

        /// <summary>
        /// Builds the endpoint address under the local entry point for the given node. For example
        /// node 5 with link id 1203 gives card 12 named "IFM-13" and port 3 named "P3"; the card
        /// name is one higher than the card id.
        /// </summary>
        public Address CreateEndPointAddress(int nodeId, int linkId)
        {
            Address localEntryPoint = ((IAddressedElement)owningEntryPoint).GetElementAddress();

            Address nodeAddress = Address.CreateAddress(localEntryPoint, nodeId, nodeId.ToString(), -1, AddressType.NodeAddress);
            Address cardAddress = Address.CreateAddress(nodeAddress, GetCardIdFromLinkId(linkId), 
                string.Concat("IFM-", (GetCardIdFromLinkId(linkId) + 1).ToString()), -1, AddressType.CardAddress);
            return Address.CreateAddress(cardAddress, GetPortIdFromLinkId(linkId), 
                string.Concat("P", GetPortIdFromLinkId(linkId)), -1, AddressType.PortAddress);
        }

        /// <summary>
        /// Linear search over endpoints at any depth; if no endpoint has the MplsId, it adds
        /// linkEndPointNotFound and returns null.
        /// </summary>
        public LinkEndPoint GetLinkEndPoint(int mplsId, ref MethodResult result)
        {
            foreach (LinkEndPoint lep in GetAllChildrenOfType<LinkEndPoint>())
            {
                if (lep.MplsId == mplsId)
                {
                    return lep;
                }
            }
            result.AddErrorCode(new IMMethodResult(IMErrorCode.linkEndPointNotFound, mplsId));
            return null;
        }

        /// <summary>
        /// Stores the parameters as the node's override. A first node keeps using the entry point's
        /// manager, so the final call changes the security parameters of that shared manager. Other
        /// nodes get a new manager, and the previous one is disposed only after the swap.
        /// </summary>
        public void UpdateSnmpManager(SNMPSecurityParameters snmpSecurityParameters)
        {
            securityParameters = snmpSecurityParameters;

            if(this.isFirstNode)
            {
                LocalSnmpManager = owningEntryPoint.SnmpManager as SNMPManager;
            }
            else
            {
                ISNMP previousManager = LocalSnmpManager;
                LocalSnmpManager = new SNMPManager(InventoryManager.SNMPSOCKET_TIMEOUT, InventoryManager.NUMBER_OF_SEND_RETRIES,
                    0, InventoryManager.SNMP_SEND_INTERVAL, securityParameters);
                previousManager?.Dispose();
            }
            SnmpManager.SetSecurityParameters(SecurityParameters);
        }

        /// <summary>
        /// A Disconnected node reports Unknown severity regardless of its alarms; otherwise the
        /// base class computes the severity.
        /// </summary>
        public override void UpdateAlarmState()
        {
            if (ConnectionState == NodeConnectionState.Values.Disconnected)
            {
                SetAlarmSeverity(ElementManager.AlarmStateProperty.Values.Unknown);
            }
            else
            {
                base.UpdateAlarmState();
            }
        }

        /// <summary>
        /// The node's own severity is the highest of its three SNMP password alarm states.
        /// </summary>
        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            return HighestSeverity(snmpPasswordAlarmState, snmpUnknownPasswordAlarmState, snmpDESUserAlarmState);
        }

        /// <summary>
        /// Starts at None, so an empty argument list returns None.
        /// </summary>
        private AlarmSeverity HighestSeverity(params NetworkElementAlarmStateBase[] states)
        {
            AlarmSeverity severity = AlarmSeverity.None;
            foreach (NetworkElementAlarmStateBase state in states)
            {
                if (state.State.Severity > severity)
                {
                    severity = state.State.Severity;
                }
            }
            return severity;
        }

        /// <summary>
        /// Refreshes the measured front port address. When that succeeds and the node is registered
        /// for the remote GUI, it adds a route to the front port /27 network via the entry point's
        /// gateway if the entry point is routed, or else via its own IP.
        /// </summary>
        public void FixRoutesRemoteGui()
        {
            MethodResult localResult = new MethodResult();
            ((IPropertyIM)((IProperty)GetProperty<DcnIPv4Address>())).Update(ref localResult);
            if (localResult.Success)
            {
                if (InventoryManager.IM.NodesForRemoteGui.ContainsKey(this.Id))
                {
                    RouteTableHelper.AddRoute(FrontPortNetworkAddress, "255.255.255.224", owningEntryPoint.IsRouted ? owningEntryPoint.Gateway : owningEntryPoint.IpAddress, false);
                }

                //clean routes of this network (remote gui)
                InventoryManager.IM.RemoveRoutesForRemoteGui(this.Id, FrontPortNetworkAddress);
            }
        }

        /// <summary>
        /// Maps the slot reported in the L3 extension table to the child id used for the extension
        /// card; only slot 2 is mapped, to 0.
        /// </summary>
        readonly static Dictionary<int, int> parentSlotIdToChildSlotId = new Dictionary<int, int>()
        {
            { 2, 0}
        };
        #endregion public Methods2

    }
}
