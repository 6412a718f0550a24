/*
 * Models one port of a card as a link end point: it holds the port's device-backed properties
 * (local and neighbour IP, neighbour id, neighbour link id, expected values), tracks seven alarm
 * states and records the link it belongs to. A trap leads to Update, which starts DiscoverNewNode
 * in the background. That run reconciles the expected values, checks for duplicate node numbers
 * and IPs, creates a model for an unknown neighbour node and records or replaces the link,
 * announcing it through ModelNotifier. RemoveLink tears a link down on this end and on the far
 * end, while ClearExpectedValues and WriteExpectedValues write the expected neighbour values that
 * approve or clear a link. MyLink on every instance is guarded by one static lock, and the
 * discovery token source by a per-instance lock, so link changes made from either end are
 * serialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.SNMP;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Element named "P" plus the port id with the port id as its element id; it adds itself to the
    /// card's children at the end of construction.
    /// </summary>
    public class LinkEndPoint : NetworkElementIM, ILinkEndPoint
    {
        /// <summary>
        /// Token source of the most recently started discovery run. Update cancels and replaces it,
        /// and only the run that owns it sets it back to null.
        /// </summary>
        private          CancellationTokenSource discoverNewNodetokenSource;
        /// <summary>
        /// Serialises writes to ExpectedNeighbourId and ExpectedNeighbourLinkId across
        /// DiscoverNewNode, ClearExpectedValues and WriteExpectedValues, so the two values are
        /// written as a pair.
        /// </summary>
        private readonly object                  expectedNeighbourIdSetLock = new object();
        private readonly object                  discoverNewNodetokenLock   = new object();
        /// <summary>
        /// Each alarm state below is cleared in Dispose and feeds GetLocalAlarmSeverity.
        /// </summary>
        private readonly CablingFaultAlarmState  cablingFaultAlarmState;
        private readonly ConnectionAlarmState    connectionAlarmState;

        /// <summary>
        /// True while the duplicate node number alarm holds an alarm id. DiscoverNewNode stops
        /// before recording a link and WriteExpectedValues refuses to write while it is set.
        /// </summary>
        public bool HasDuplicateNodeNumberAlarmActive
        {
            get { return this.duplicateNodeNumberAlarmState.State.AlarmId.HasValue; }
        }

        private readonly DuplicateNodeNumberAlarmState          duplicateNodeNumberAlarmState;
        private readonly LinkIpAddressOutOfNodeIpPoolAlarmState linkIpAddressOutOfNodeIpPoolAlarmState;
        private readonly NoCommunicationAlarmState              noCommunicationAlarmState;
        private readonly DuplicateNodeIpAddressAlarmState       duplicateNodeIpAddressAlarmState;
        /// <summary>
        /// True while the duplicate node IP alarm holds an alarm id. DiscoverNewNode creates no
        /// neighbour node and records no link while it is set, and WriteExpectedValues refuses to
        /// write.
        /// </summary>
        public bool HasDuplicateNodeIpAddressAlarmActive
        {
            get { return this.duplicateNodeIpAddressAlarmState.State.AlarmId.HasValue; }
        }
        private readonly DeploymentRangeAlarmState              deploymentRangeAlarmState;
        private          BELROBEX.Common.LinkAddress                myLink;
        private readonly IEntryPoint                            entryPoint;
        /// <summary>
        /// Written to ExpectedNeighbourId by ClearExpectedValues, which then polls the measured
        /// value until it is no longer this number.
        /// </summary>
        private const    int ClearNeighbourIdMagicValue    = 10000;
        /// <summary>
        /// Written to ExpectedNeighbourId by WriteExpectedValues when no neighbour was found. While
        /// it is stored, DiscoverNewNode skips its reset of a half-set expected pair.
        /// </summary>
        private const    int SetNeighbourNotUsedMagicValue = 10001;

        public LinkEndPoint(int mplsId, int portId, ICardMeasuredModel card) :
            base("P" + portId, -1, AddressType.PortAddress, InventoryManager.TYPE_XTRAN_LINKENDPOINT, portId)
        {
            // Entry point above the card, used for every lookup of node models by id.
            this.entryPoint = card.GetParent<IEntryPoint>();

            // MplsId is kept as a cached value set once here. It becomes the SNMP row index
            // through CompletePropertyIdentifier and the OID suffix for the deployment IP read in
            // DiscoverNewNode.
            Information<int> mplsIdProperty = new Information<int>(this, new MplsId(), new CachedValue<int>());
            mplsIdProperty.Value = mplsId;
            this.AddProperty(mplsIdProperty);

            // Properties are looked up later by the type name of their identifier, for example
            // typeof(LocalIpAddress).Name, so every getter below depends on these registrations.
            this.AddProperty(new CachedWriteThrough<string>(this, new LocalIpAddress(), new LocalIpAddressSNMP(), new LocalIpAddressValue()));
            this.AddProperty(new CachedWriteThrough<string>(this, new NeighbourIpAddress(), new NeighbourIpAddressSNMP(), new NeighbourIpAddressValue()));
            this.AddProperty(new NeighbourIdProperty(this));
            this.AddProperty(new CachedWriteThrough<int>(this, new ExpectedNeighbourId(), new ExpectedNeighbourIdSNMP()));
            this.AddProperty(new NeighbourStateProperty(this));
            this.AddProperty(new Information<string>(this, new LocalIp(), new LocalIpValue()));
            this.AddProperty(new Information<string>(this, new NeighbourIp(), new NeighbourIpValue()));
            this.AddProperty(new NeighbourLinkIdProperty(this));
            this.AddProperty(new CachedWriteThrough<int>(this, new ExpectedNeighbourLinkId(), new ExpectedNeighbourLinkIdSNMP()));
            this.AddProperty(new Indication<string>(this, new NodeIdentifier(), new NodeIdentifierSNMP()));
            this.AddProperty(new Information<int>(this, new ExpectedState(), new StatePropertyValueIM <int> ()));

            // The alarm states are built after the properties and before AddToChildren, so the
            // element already has its full state when the card makes it reachable.
            this.cablingFaultAlarmState          = new CablingFaultAlarmState(this);
            this.connectionAlarmState            = new ConnectionAlarmState(this);
            this.duplicateNodeNumberAlarmState   = new DuplicateNodeNumberAlarmState(this);
            this.linkIpAddressOutOfNodeIpPoolAlarmState = new LinkIpAddressOutOfNodeIpPoolAlarmState(this);
            this.noCommunicationAlarmState       = new NoCommunicationAlarmState(this);
            this.duplicateNodeIpAddressAlarmState = new DuplicateNodeIpAddressAlarmState(this);
            this.deploymentRangeAlarmState       = new DeploymentRangeAlarmState(this);

            var result = MethodResult.OK;
            ((INetworkElement)card).AddToChildren(this, ref result);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Detected LinkEndPoint {0}", this.GetElementAddress());
        }

        /// <summary>
        /// Clears every alarm state only on an explicit dispose, then disposes the base and sets
        /// IsDisposed, so a second call does nothing. NotifyNeighbourStateChanged checks the same
        /// flag and ignores traps after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "Disposing LinkEndPoint {0}", this.GetElementAddress());
                    if (this.cablingFaultAlarmState != null)
                    {
                        this.cablingFaultAlarmState.Clear();
                    }

                    if (this.connectionAlarmState != null)
                    {
                        this.connectionAlarmState.Clear();
                    }

                    if (this.duplicateNodeNumberAlarmState != null)
                    {
                        this.duplicateNodeNumberAlarmState.Clear();
                    }

                    if (this.linkIpAddressOutOfNodeIpPoolAlarmState != null)
                    {
                        this.linkIpAddressOutOfNodeIpPoolAlarmState.Clear();
                    }

                    if (this.noCommunicationAlarmState != null)
                    {
                        this.noCommunicationAlarmState.Clear();
                    }

                    if (this.duplicateNodeIpAddressAlarmState != null)
                    {
                        this.duplicateNodeIpAddressAlarmState.Clear();
                    }

                    if (this.deploymentRangeAlarmState != null)
                    {
                        this.deploymentRangeAlarmState.Clear();
                    }
                }
                base.Dispose(disposing);
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Parent node and neighbour node with nulls dropped, so the list has zero, one or two
        /// entries; the neighbour is missing when no positive neighbour id is known.
        /// </summary>
        public IList<INodeMeasuredModel> Nodes
        {
            get { return new[] { this.GetParent<INodeMeasuredModel>(), this.NeighbourNode }.NonNulls().ToList(); }
        }

        /// <summary>
        /// Invalidates only the two IP properties, so the next read of either one does not return
        /// the cached value.
        /// </summary>
        public void InvalidateCachedIpProperties()
        {
            ((IPropertyIM)this.GetProperty(typeof(LocalIpAddress).Name)).InvalidateCachedPropertyValue();
            ((IPropertyIM)this.GetProperty(typeof(NeighbourIpAddress).Name)).InvalidateCachedPropertyValue();
        }

        /// <summary>
        /// Maps the current neighbour state onto two alarms. For example, ConfiguredNotPresent
        /// raises the cabling fault and clears no communication, while UnconfiguredPresentNoIp
        /// clears the cabling fault and raises no communication.
        /// </summary>
        public void NotifyNeighbourStateChanged()
        {
            if (this.IsDisposed)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"Trap received on disposed object {this.GetElementAddress()}... Ignoring.");
                return;
            }
            // Read once so that both alarm decisions use the same state value.
            NeighbourState.Values state = this.NeighbourState;
            if (state == BELROBEX.InventoryManager.NeighbourState.Values.ConfiguredNotPresent ||
                state == BELROBEX.InventoryManager.NeighbourState.Values.ConfiguredUnknownPresent)
            {
                this.cablingFaultAlarmState.Raise();
            }
            else
            {
                this.cablingFaultAlarmState.Clear();
            }

            if (state == BELROBEX.InventoryManager.NeighbourState.Values.ConfiguredPresentNoIp ||
                state == BELROBEX.InventoryManager.NeighbourState.Values.UnconfiguredPresentNoIp)
            {
                this.noCommunicationAlarmState.Raise();
            }
            else
            {
                this.noCommunicationAlarmState.Clear();
            }
        }

        #region IEndpoint

        public string LocalIpAddress
        {
            get { return this.GetPropertyValue<string>(typeof(LocalIpAddress).Name).Value; }
        }

        public string NeighbourIpAddress
        {
            get { return this.GetPropertyValue<string>(typeof(NeighbourIpAddress).Name).Value; }
        }

        public int MplsId
        {
            get { return this.GetPropertyValue<int>(typeof(MplsId).Name, Selection.Configured).Value; }
        }

        /// <summary>
        /// Null when the property value is not valid, which callers keep apart from 0. In
        /// DiscoverNewNode, 0 clears alarms and removes the link, while null leaves them unchanged.
        /// </summary>
        public int? NeighbourId
        {
            get
            {
                var prop = this.GetPropertyValue<int>(typeof (NeighbourId).Name);
                if (prop.ValueNotValid)
                {
                    return null;
                }
                return prop.Value;
            }
        }

        public int NeighbourLinkId
        {
            get { return this.GetPropertyValue<int>(typeof (NeighbourLinkId).Name).Value; }
        }

        public NeighbourState.Values NeighbourState
        {
            get { return (NeighbourState.Values) this.GetPropertyValue<int>(typeof (NeighbourState).Name).Value; }
        }

        private int ExpectedNeighbourId
        {
            get { return this.GetPropertyValue<int>(typeof (ExpectedNeighbourId).Name).Value; }
        }

        private int ExpectedNeighbourLinkId
        {
            get { return this.GetPropertyValue<int>(typeof (ExpectedNeighbourLinkId).Name).Value; }
        }

        private string NodeIdentifier
        {
            get { return this.GetPropertyValue<string>(typeof (NodeIdentifier).Name).Value; }
        }

        /// <summary>
        /// Looks the node up only for a positive neighbour id. It returns null for a null, zero or
        /// negative id, or when the entry point has no child with that id.
        /// </summary>
        public INodeMeasuredModel NeighbourNode
        {
            get
            {
                INodeMeasuredModel node = null;
                if ((this.NeighbourId ?? 0) > 0)
                {
                    var result = new MethodResult();
                    node = ((INetworkElement)this.entryPoint).GetChildById<INodeMeasuredModel>(this.NeighbourId.Value, ref result);
                }
                return node;
            }
        }

        /// <summary>
        /// Splits NeighbourLinkId into a card id and a port id with the NodeMeasuredModel helpers,
        /// then walks neighbour node, card and port. It is null when any step finds nothing.
        /// </summary>
        private ILinkEndPoint NeighbourLinkEndpoint
        {
            get
            {
                var result = MethodResult.OK;
                var combinedId = this.NeighbourLinkId;
                var cardId = NodeMeasuredModel.GetCardIdFromLinkId(combinedId);
                var portId = NodeMeasuredModel.GetPortIdFromLinkId(combinedId);
                return this.NeighbourNode?.GetChildById<ICardMeasuredModel>(cardId, ref result)?.GetChildById<ILinkEndPoint>(portId, ref result);
            }
        }

        /// <summary>
        /// Static, so one lock guards MyLink on every LinkEndPoint and one end can read or change
        /// the far end's link under it. Monitor locks are reentrant, so the nested RemoveLink calls
        /// and the MyLink accessors used inside locked blocks do not block on the same thread.
        /// </summary>
        private static readonly object myLinkLock = new object();

        /// <summary>
        /// The getter returns a new LinkAddress built from the stored one's fields, so changing the
        /// returned object does not alter the stored link.
        /// </summary>
        public BELROBEX.Common.LinkAddress MyLink
        {
            get
            {
                lock (myLinkLock)
                {
                    return this.myLink == null ? null : new BELROBEX.Common.LinkAddress(this.myLink.FirstEndPoint, this.myLink.SecondEndPoint, this.myLink.Name, this.myLink.Id);
                }
            }

            set
            {
                lock (myLinkLock)
                {
                    this.myLink = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Uses MplsId as the SNMP row index for this element's properties.
        /// </summary>
        public override void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
        {
            propertyIdentifier.RowIndex = this.MplsId.ToString();
        }

        /// <summary>
        /// Passes itself as the reporter to the base and refreshes with a fresh token that is never
        /// cancelled here. It then marks nodes as Connecting: every node when the neighbour id is
        /// 0, only the neighbour node otherwise, and none when the id is null.
        /// </summary>
        public override void NotifyTrapReceived(INetworkElementIM reporter, INetworkElementIM source)
        {
            base.NotifyTrapReceived(this, source);

            var result = MethodResult.OK;
            var cts = new CancellationTokenSource();

            this.Update(cts.Token, ref result);
            var currentNeighbourId = this.NeighbourId;
            var currentNeighbourLinkId = this.NeighbourLinkId;

            var entryPoint = GetParent<EntryPoint>();
            // A null int? does not equal 0, so a null id falls through to the HasValue check,
            // which also skips.
            if (currentNeighbourId == 0)
            {
                foreach (var node in entryPoint.GetChildren<NodeMeasuredModel>(ref result))
                {
                    node.ConnectionState = NodeConnectionState.Values.Connecting;
                }
                return;
            }

            if (currentNeighbourId.HasValue)
            {
                var node = entryPoint.GetChildById<NodeMeasuredModel>(currentNeighbourId.Value, ref result);
                if (node != null)
                {
                    node.ConnectionState = NodeConnectionState.Values.Connecting;
                    // The neighbour's end point address is built from the neighbour id and
                    // neighbour link id, and that end point is refreshed as well, which starts its
                    // own discovery.
                    var linkEndpoint = node.GetElement<LinkEndPoint>(node.CreateEndPointAddress(currentNeighbourId.Value, currentNeighbourLinkId), ref result);
                    linkEndpoint?.Update(cts.Token, ref result);
                }
            }
        }

        /// <summary>
        /// Refreshes the properties through the base and, unless already cancelled, starts a new
        /// discovery run. Only the newest run keeps a live token source.
        /// </summary>
        public override void Update(CancellationToken token, ref MethodResult result)
        {
            base.Update(token, ref result);
            if (token.IsCancellationRequested)
            {
                return;
            }

            lock (this.discoverNewNodetokenLock)
            {
                // Cancelling the earlier source lets Task.Run skip a run that has not started yet.
                // DiscoverNewNode itself uses its token only to recognise its own source in its
                // finally block.
                this.discoverNewNodetokenSource?.Cancel();
                // The callback reads the field when the caller's token is cancelled, so it cancels
                // whichever run is current at that moment, not the one started here.
                token.Register(() =>
                {
                    lock (this.discoverNewNodetokenLock)
                    {
                        var cts = this.discoverNewNodetokenSource;
                        if (cts == null)
                        {
                            return;
                        }
                        cts.Cancel();
                    }
                });

                this.discoverNewNodetokenSource = new CancellationTokenSource();
                // The token is taken here, under the lock: a later Update may replace the field
                // before the task runs, so the task must not read the field when it runs.
                CancellationToken discoverToken = this.discoverNewNodetokenSource.Token;
                // ContinueWith without options runs whether the task completes, faults or is
                // cancelled before it starts. This is why the source is also dropped here:
                // DiscoverNewNode's own finally never runs for a skipped task.
                Task.Run(() => this.DiscoverNewNode(discoverToken), discoverToken)
                    .ContinueWith((t) =>
                    {
                        lock (this.discoverNewNodetokenLock)
                        {
                            // Only this run's own source is dropped, not one a later Update stored.
                            if (this.discoverNewNodetokenSource?.Token == discoverToken)
                            {
                                this.discoverNewNodetokenSource = null;
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Reconciles this end with what the device reports. It fixes a half-set expected pair,
        /// sets ExpectedState, and then either records the neighbour and link or, for a zero
        /// neighbour, clears alarms and removes the link.
        /// </summary>
        public void DiscoverNewNode(CancellationToken token)
        {
            try
            {
                // While the not-used value from WriteExpectedValues is stored, the expected pair
                // is left as written.
                if (this.ExpectedNeighbourId != SetNeighbourNotUsedMagicValue)
                {
                    lock (this.expectedNeighbourIdSetLock)
                    {
                        var methodResult = new MethodResult();
                        // The expected pair must be both set or both zero. For example,
                        // ExpectedNeighbourId 7 with ExpectedNeighbourLinkId 0 resets the id to 0.
                        // The second check reads the values again, so it sees the result of the
                        // first write.
                        if (this.ExpectedNeighbourId != 0 && this.ExpectedNeighbourLinkId == 0)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"Linkendpoint {this.GetElementAddress()}: Clearing ExpectedNeighbourId because NeighbourLinkId=0.");
                            this.SetPropertyValue<ExpectedNeighbourId, int>(0, SetTo.SuppliedValue, ref methodResult, false);
                        }

                        if (this.ExpectedNeighbourLinkId != 0 && this.ExpectedNeighbourId == 0)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"Linkendpoint {this.GetElementAddress()}: Clearing ExpectedNeighbourLinkId because NeighbourId=0.");
                            this.SetPropertyValue<ExpectedNeighbourLinkId, int>(0, SetTo.SuppliedValue, ref methodResult, false);
                        }
                    }
                }

                // Any nonzero expected id, the not-used value included, counts as Expected.
                if (this.ExpectedNeighbourId == 0)
                {
                    SetExpectedState(ExpectedState.Values.NotExpected);
                }
                else
                {
                    SetExpectedState(ExpectedState.Values.Expected);
                }

                int? node = this.NeighbourId;
                // Discovery proceeds only with a known, nonzero neighbour id and a nonzero
                // neighbour link id; every other case goes to the else branch below.
                if (node.HasValue && node != 0 && this.NeighbourLinkId != 0)
                {
                    this.CheckForDuplicateNodeNumber();
                    // A node number used by two differently identified nodes stops discovery here,
                    // before any node is created or link recorded.
                    if (this.HasDuplicateNodeNumberAlarmActive) { return; }

                    MethodResult result = MethodResult.OK;
                    INodeMeasuredModel foundneighbourNode = ((INetworkElement)this.entryPoint).GetChildById<INodeMeasuredModel>(node.Value, ref result);
                    // Unknown neighbour: its deployment IP is read through this end's own node,
                    // with MplsId appended to the OID as the row index. The lock on SnmpManager
                    // serialises that read with other users of the manager.
                    if (foundneighbourNode == null)
                    {
                        result = MethodResult.OK;
                        var thisNode = this.GetParent<INodeMeasuredModel>();
                        var deploymentIpAddressAddressOid = new DcnNodeMainIpAddressSNMP();
                        string neighbourDeploymentIpAddress;
                        lock (this.SnmpManager)
                        {
                            neighbourDeploymentIpAddress = this.SnmpManager.Read<string>(((ISNMPElement)thisNode).IpAddress, deploymentIpAddressAddressOid.GetOid() + this.MplsId, deploymentIpAddressAddressOid.GetSNMPType(), ref result);
                        }
                        if (String.IsNullOrEmpty(neighbourDeploymentIpAddress) || neighbourDeploymentIpAddress == "0.0.0.0")
                        {
                            result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIpReadFailure, node, GetElementAddress()));
                        }
                        if (result.Success)
                        {
                            // The duplicate IP and deployment range checks run before the node
                            // model exists, and a node is created only when no duplicate IP alarm
                            // is active.
                            this.CheckNeighbourIpAddress(node.Value, neighbourDeploymentIpAddress);

                            if (!this.HasDuplicateNodeIpAddressAlarmActive)
                            {
                                foundneighbourNode = new NodeMeasuredModel(node.Value, neighbourDeploymentIpAddress, this.entryPoint, this.NodeIdentifier, false);
                            }
                        }
                        else
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"Read deployment ip of Node {node} via Node {thisNode.Id} ({this.IpAddress}) failed. Result={result}");
                        }
                    }
                    else
                    {
                        // A known neighbour is checked again with the deployment IP its model
                        // already holds.
                        this.CheckNeighbourIpAddress(node.Value, foundneighbourNode.DeploymentIpAddress);
                    }

                    // A link is recorded only when the neighbour node exists and its IP is not a
                    // duplicate.
                    if (foundneighbourNode != null && !this.HasDuplicateNodeIpAddressAlarmActive)
                    {
                        // Despite its name, this is the far end's address, built from the
                        // neighbour id and neighbour link id; newLinkTuple pairs it with this
                        // end's address.
                        var me = this.GetParent<INodeMeasuredModel>().CreateEndPointAddress(node.Value, NeighbourLinkId);

                        var newLinkTuple = new BELROBEX.Common.LinkAddress(this.GetElementAddress(), me);
                        var oldLinkTuple = this.MyLink;
                        // A stored link that differs from the newly found one is removed first,
                        // and the removal is logged only when RemoveLink reports that it took
                        // effect.
                        if (oldLinkTuple != null && !newLinkTuple.Equals(oldLinkTuple) && this.RemoveLink(oldLinkTuple))
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Removed link {oldLinkTuple}, because {newLinkTuple} was discovered on LinkEndpoint {this.GetElementAddress()}.");
                        }

                        var sendNewLinkNotification = false;
                        var newLinkDiscoveredInDatabase = false;
                        // Under the shared lock, the link is stored only if none is stored yet. If
                        // the same link is already stored, nothing changes and no notification is
                        // sent.
                        lock (myLinkLock)
                        {
                            if (this.MyLink == null)
                            {
                                sendNewLinkNotification = true;
                                this.MyLink = newLinkTuple;

                                var otherEndPoint = this.NeighbourLinkEndpoint;
                                // The link counts as new when the far end has no link yet, so only
                                // the first of the two ends to see it announces it. A far end
                                // holding a different link loses it, and the link also counts as
                                // new.
                                newLinkDiscoveredInDatabase = otherEndPoint?.MyLink == null;

                                var otherEndPointLinkTuple = otherEndPoint?.MyLink;
                                if (otherEndPointLinkTuple != null && !newLinkTuple.Equals(otherEndPointLinkTuple))
                                {
                                    newLinkDiscoveredInDatabase = true;
                                    if (otherEndPoint.RemoveLink(otherEndPointLinkTuple))
                                    {
                                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Removed link {otherEndPointLinkTuple}, because {newLinkTuple} was discovered on LinkEndpoint {otherEndPoint.GetElementAddress()} via {GetElementAddress()}.");
                                    }
                                }
                            }
                        }

                        // Notification and the commit callback request happen outside the lock.
                        if (sendNewLinkNotification)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Detected link {newLinkTuple} on {GetElementAddress()}, newLink={newLinkDiscoveredInDatabase}.");
                            if (newLinkDiscoveredInDatabase)
                            {
                                base.ModelNotifier.RaiseLinkAdded(newLinkTuple);
                                this.entryPoint.CommitCallbacksHelper.RequestCommitCallback();
                            }
                        }

                        var linkEndpointIpAddressVerifier = new MeasuredModel.LinkEndPointIpAddressVerifier(this.LocalIpAddress);
                        var sourceNodeId = ((INetworkElement) this.GetParent<INodeMeasuredModel>()).Id;
                        var link = this.MyLink;
                        if (!string.IsNullOrWhiteSpace(LocalIpAddress) && 
                            !IPAddress.Any.Equals(linkEndpointIpAddressVerifier.IpAddress) && 
                            !linkEndpointIpAddressVerifier.IsInNodeIpPool(sourceNodeId) && 
                            !linkEndpointIpAddressVerifier.IsInNodeIpPool(node.Value) &&
                            link != null)
                        {
                            this.linkIpAddressOutOfNodeIpPoolAlarmState.Raise(linkEndpointIpAddressVerifier.IpAddress, linkEndpointIpAddressVerifier.NodeIdPart, sourceNodeId, node, link);
                        }
                        else
                        {
                            this.linkIpAddressOutOfNodeIpPoolAlarmState.Clear();
                        }
                    }
                }
                else
                {
                    // A neighbour id of 0, or a nonzero id with link id 0, clears five alarms and
                    // removes the stored link. The cabling and no communication alarms stay under
                    // NotifyNeighbourStateChanged, and a null id changes nothing.
                    if (node.HasValue)
                    {
                        this.connectionAlarmState.Clear();
                        this.duplicateNodeNumberAlarmState.Clear();
                        this.linkIpAddressOutOfNodeIpPoolAlarmState.Clear();
                        this.duplicateNodeIpAddressAlarmState.Clear();
                        this.deploymentRangeAlarmState.Clear();

                        var oldLinkTuple = this.MyLink;
                        // When no link is stored, RemoveLink returns false and only the log line
                        // is skipped.
                        if (this.RemoveLink(oldLinkTuple))
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Removed link {oldLinkTuple}, because no neighbour was discovered on LinkEndpoint {this.GetElementAddress()}.");
                        }
                    }
                }
            }
            finally
            {
                // The field is cleared only when it still holds this run's source; a source stored
                // by a later Update is left in place.
                lock (this.discoverNewNodetokenLock)
                {
                    // Only this run's own source is dropped, not one a later Update stored.
                    if (this.discoverNewNodetokenSource?.Token == token)
                    {
                        this.discoverNewNodetokenSource = null;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the duplicate IP alarm when any node model other than the neighbour has the same
        /// deployment IP, and otherwise clears it.
        /// </summary>
        private void CheckNeighbourIpAddress(int myNeighborId, string deploymentIp)
        {
            var duplicate = ((INetworkElement)this.entryPoint).GetAllChildrenOfType<INodeMeasuredModel>(false)
                .FirstOrDefault(n => n.Id != myNeighborId && n.DeploymentIpAddress.Equals(deploymentIp));

            if (duplicate != null)
            {
                this.duplicateNodeIpAddressAlarmState.Raise(duplicate.DeploymentIpAddress, myNeighborId, duplicate.GetElementAddress());
            }
            else
            {
                this.duplicateNodeIpAddressAlarmState.Clear();
            }

            if (!this.entryPoint.DeploymentRange.IsEmpty && !this.HasDuplicateNodeIpAddressAlarmActive &&
                !new MaskedIpAddress(this.entryPoint.DeploymentRange.ToString()).IsInSameSubnet(IPAddress.Parse(deploymentIp)))
            {
                this.deploymentRangeAlarmState.Raise(deploymentIp, this.entryPoint.DeploymentRange);
            }
            else
            {
                this.deploymentRangeAlarmState.Clear();
            }
        }

        /// <summary>
        /// Compares the identifier this end reports with the one held by the neighbour's node
        /// model. An empty identifier on the model takes this end's value, so the first end to
        /// report sets it.
        /// </summary>
        private void CheckForDuplicateNodeNumber()
        {
            MethodResult result = MethodResult.OK;
            INodeMeasuredModel connectedNode = null;
            if (NeighbourId.HasValue)
            {
                connectedNode = ((INetworkElement)this.entryPoint).GetChildById<INodeMeasuredModel>(NeighbourId.Value, ref result);
            }

            if (connectedNode != null)
            {
                if (connectedNode.NodeIdentifier == "")
                {
                    connectedNode.NodeIdentifier = this.NodeIdentifier;
                }
                // For example, node 12 holding "A" while this end reports "B" for neighbour 12
                // raises the alarm with "12"; a matching or missing node clears it.
                if (connectedNode.NodeIdentifier != "" && connectedNode.NodeIdentifier != this.NodeIdentifier)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Two different nodes {0}, {1} with the same nodenumber {2} detected.", connectedNode.NodeIdentifier, this.NodeIdentifier, this.NeighbourId);
                    this.duplicateNodeNumberAlarmState.Raise(this.NeighbourId.ToString());
                }
                else
                {
                    this.duplicateNodeNumberAlarmState.Clear();
                }
            }
            else
            {
                this.duplicateNodeNumberAlarmState.Clear();
            }
        }

        #region IConnectionEndpoint

        /// <summary>
        /// Marks both nodes as Connecting, refreshes this end and invalidates the far end's cache.
        /// It then clears the expected values, either through the device's clear handshake or by
        /// writing zeros, and finally sets NotExpected.
        /// </summary>
        public void ClearExpectedValues(bool forceRemoteClear, ref MethodResult result)
        {
            INodeMeasuredModel sourceNode = this.GetParent<INodeMeasuredModel>();
            INodeMeasuredModel neighbourNode = this.NeighbourNode;

            sourceNode.ConnectionState = NodeConnectionState.Values.Connecting;
            if (neighbourNode != null)
                neighbourNode.ConnectionState = NodeConnectionState.Values.Connecting;
            // The array passed here may contain a null neighbour node.
            if (this.entryPoint.EntryPointStateHelper.NotifyChildrenStateChange(new[] { sourceNode, neighbourNode }))
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    $"EntryPoint {this.entryPoint} state change to {this.entryPoint.MyPollState} because Clear Approvement on {sourceNode} and {neighbourNode}");
            }

            CancellationTokenSource cts = new CancellationTokenSource();
            this.InvalidateCachedPropertyValues();
            this.Update(cts.Token, ref result);

            (this.NeighbourLinkEndpoint as INetworkElementIM)?.InvalidateCachedPropertyValues();
            // A forced clear, or an active connection, cabling or no communication alarm, uses the
            // clear value instead of writing zeros.
            if (forceRemoteClear || this.connectionAlarmState.State.AlarmId.HasValue || this.cablingFaultAlarmState.State.AlarmId.HasValue || this.noCommunicationAlarmState.State.AlarmId.HasValue)
            {
                int tempValue = ClearNeighbourIdMagicValue;
                lock (this.expectedNeighbourIdSetLock)
                {
                    this.SetPropertyValue<ExpectedNeighbourId, int>(tempValue, SetTo.SuppliedValue, ref result, false);
                }

                MethodResult reset = new MethodResult();
                var ni = this.GetProperty<ExpectedNeighbourId>() as PropertyIM<int>;
                // Polls by invalidating the cache and reading the measured value again. It ends
                // when a read fails or the device has replaced the clear value with another one.
                do
                {
                    ni.InvalidateCachedPropertyValue();
                    ni.Update(ref reset);
                    tempValue = ((GenericPropertyData<int>)ni.GetPropertyData(Selection.Measured, ref reset)).Value;
                } while (reset.Success && tempValue == ClearNeighbourIdMagicValue);
            }
            else
            {
                lock (this.expectedNeighbourIdSetLock)
                {
                    this.SetPropertyValue<ExpectedNeighbourId, int>(0, SetTo.SuppliedValue, ref result, false);
                    this.SetPropertyValue<ExpectedNeighbourLinkId, int>(0, SetTo.SuppliedValue, ref result, false);
                }
            }
            SetExpectedState(ExpectedState.Values.NotExpected);
        }

        /// <summary>
        /// Approves the current neighbour by storing it as the expected one; both duplicate alarms
        /// block approval with an error code in result.
        /// </summary>
        public void WriteExpectedValues(ref MethodResult result)
        {
            if (this.HasDuplicateNodeNumberAlarmActive)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.approveLinkWithDuplicateNodeNumber, GetElementAddress()));
                return;
            }
            if (this.HasDuplicateNodeIpAddressAlarmActive)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.approveLinkWithDuplicateIpAddress, GetElementAddress()));
                return;
            }
            lock (this.expectedNeighbourIdSetLock)
            {
                int? foundNeighbourid = this.NeighbourId;
                // Without a neighbour (null or 0), only the not-used value is written and the
                // expected link id keeps its old value.
                if (foundNeighbourid == null || foundNeighbourid == 0)
                {
                    this.SetPropertyValue<ExpectedNeighbourId, int>(SetNeighbourNotUsedMagicValue, SetTo.SuppliedValue, ref result, false);
                }
                else
                {
                    this.SetPropertyValue<ExpectedNeighbourId, int>(foundNeighbourid.Value, SetTo.SuppliedValue, ref result, false);
                    this.SetPropertyValue<ExpectedNeighbourLinkId, int>(this.NeighbourLinkId, SetTo.SuppliedValue, ref result, false);
                }
            }
            SetExpectedState(ExpectedState.Values.Expected);
        }

        /// <summary>
        /// Removes the stored link when it equals the given one, or when the given one is null,
        /// then removes it from the far ends. It returns true only when the link was removed here
        /// and a far end was missing or still held a link, which is also the only case that raises
        /// RaiseLinkDeleted.
        /// </summary>
        public bool RemoveLink(BELROBEX.Common.LinkAddress myLink)
        {
            var result = false;
            var removeOtherSide = false;
            BELROBEX.Common.LinkAddress myOldLink = null;

            lock (myLinkLock)
            {
                myOldLink = this.MyLink;

                if (myOldLink != null)
                {
                    if (myLink == null || myLink.Equals(myOldLink))
                    {
                        result = true;
                        this.MyLink = null;
                        var neighbourLinkEndpoint = this.NeighbourLinkEndpoint;
                        // The far end is found twice, first through the current neighbour link id
                        // and then through the old link's own address, so a change of neighbour
                        // since the link was stored still reaches the end named in the link.
                        removeOtherSide = neighbourLinkEndpoint == null || neighbourLinkEndpoint.MyLink != null;
                        if (removeOtherSide && neighbourLinkEndpoint != null)
                        {
                            // Recursion ends because this end's MyLink is already null. Example: A
                            // and B both hold L, and A.RemoveLink(L) clears A and calls
                            // B.RemoveLink(L). B clears itself and finds A without a link, so B
                            // returns false and sends nothing, while A returns true and raises a
                            // single deletion.
                            neighbourLinkEndpoint.RemoveLink(neighbourLinkEndpoint.MyLink ?? myOldLink);
                        }
                        var otherEndLinkEndpoint = this.GetNeighbourLinkEndpointFromLink(myOldLink);
                        bool removeMyLinkOtherSide = otherEndLinkEndpoint == null || otherEndLinkEndpoint.MyLink != null;
                        if (removeMyLinkOtherSide && otherEndLinkEndpoint != null)
                        {
                            otherEndLinkEndpoint.RemoveLink(otherEndLinkEndpoint.MyLink ?? myOldLink);
                        }

                        removeOtherSide |= removeMyLinkOtherSide;
                    }
                }
            }

            if (result)
            {
                if (removeOtherSide)
                {
                    base.ModelNotifier.RaiseLinkDeleted(myOldLink);
                    this.entryPoint.CommitCallbacksHelper.RequestCommitCallback();
                }
                return removeOtherSide;
            }
            return result;
        }

        private ILinkEndPoint GetNeighbourLinkEndpointFromLink(BELROBEX.Common.LinkAddress link)
        {
            // Takes the endpoint whose node differs from this end's parent node. The card is
            // looked up with the parent address id minus one and the port with the address id.
            BELROBEX.Common.Address otherSide = link.FirstEndPoint.NodeAddress.Id.Equals(((INetworkElement)GetParent<INodeMeasuredModel>()).Id) ? link.SecondEndPoint : link.FirstEndPoint;
            var result = MethodResult.OK;
            return ((INetworkElement)this.entryPoint.GetChildById<INodeMeasuredModel>(otherSide.NodeAddress.Id, ref result))?.GetChildById<ICardMeasuredModel>((int)otherSide.ParentAddress.Id - 1, ref result)?.GetChildById<ILinkEndPoint>((int)otherSide.Id, ref result);
        }

        #endregion IConnectionEndpoint

        /// <summary>
        /// Highest severity among the seven alarm states, each given once.
        /// </summary>
        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            return HighestSeverity(cablingFaultAlarmState, connectionAlarmState, duplicateNodeNumberAlarmState, linkIpAddressOutOfNodeIpPoolAlarmState, noCommunicationAlarmState, duplicateNodeIpAddressAlarmState, deploymentRangeAlarmState);
        }

        /// <summary>
        /// Compares severities by their enum order, starting from None, so an empty list yields
        /// None.
        /// </summary>
        private AlarmSeverity HighestSeverity(params NetworkElementAlarmStateBase[] states)
        {
            AlarmSeverity result = AlarmSeverity.None;
            foreach (var state in states)
            {
                result = state.State.Severity > result ? state.State.Severity : result;
            }
            return result;
        }

        /// <summary>
        /// Stores the enum as an int in the ExpectedState property registered in the constructor.
        /// </summary>
        private void SetExpectedState(ExpectedState.Values value)
        {
            ((Information<int>)this.GetProperty(typeof(ExpectedState).Name)).Value = (int) value;
        }
    }
}
