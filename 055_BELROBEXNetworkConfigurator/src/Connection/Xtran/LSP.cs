/*
 * Models an LSP as an ordered chain of WAN links running from a source node to a destination node.
 * Each link carries forward and reverse MPLS labels and interface ids, and the LSP also tracks the
 * connections that use it and the pseudowires it carries. Static factories build LSPs from a link
 * list, from a database row (reusing a shared LSP when the row is marked shareable), or from a
 * configured LSP as a measured copy. Enable registers the LSP on its links and reserves labels
 * under the instance Guid, and Dispose releases them. The node, route and pseudowire lookups go
 * through NcCacheManager, and any change to the end nodes or links must clear those entries.
 * Serialize and Deserialize sync the LSP, its connections, pseudowires and links with the
 * configuration database, and the Load/Unload methods build per-node scenarios through each node's
 * CSM.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ExtensionMethods;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// The debugger view shows the HQoS priority of the first connection, not the LSP's own
    /// HQosApplicationPriority property.
    /// </summary>
    [DebuggerDisplay("LSP {this.SourcePort} - {this.DestinationPort}, Prio={this.Connection?.HQosApplicationPriority}, IsShared={this.IsShareableLsp}")]
    public class LSP : NCPropertyContainer, ILSP
    {
        #region static stuff
        
        /// <summary>
        /// These keys are combined with each instance's Guid in NcCacheManager, so every LSP has
        /// its own cached source node, destination node and route. Setters and link changes clear
        /// the matching entries so that the next read rebuilds them.
        /// </summary>
        private static readonly string SourceNode_CacheKey = "SourceNode";
        private static readonly string DestinationNode_CacheKey = "DestinationNode";
        private static readonly string Route_CacheKey = "Route";
        /// <summary>
        /// This key is used with staticGuid rather than an instance Guid, so the grouped pseudowire
        /// table is a single cache entry shared by every LSP.
        /// </summary>
        private static readonly string DbPseudowires_CacheKey = "DbPseudowires";

        /// <summary>
        /// This Guid is created once per process and shared by all instances. It keys only the
        /// shared pseudowire table that GetDbPseudowiresForThisLsp fills and DisableCache clears.
        /// </summary>
        private static Guid staticGuid = Guid.NewGuid();

        #endregion

        /// <summary>
        /// Kept ordered by SortListById, with saved connections by ascending database id and
        /// unsaved ones (-1) at the end. The first entry is what Connection, IsMeasured and
        /// ConnectionTopologyType use.
        /// </summary>
        private readonly List<IXtranConnection> connections = new List<IXtranConnection>();
        /// <summary>
        /// Order matters: entry i is the i-th hop counted from SourceNode. Route, LinkPorts,
        /// GetForwardLink, GetReverseLink, SourcePort (first entry) and DestinationPort (last
        /// entry) all rely on this order.
        /// </summary>
        private readonly List<LSPLink> lspLinks = new List<LSPLink>();
        /// <summary>
        /// Assigned in the internal constructor, which every other constructor chains through, so
        /// it is never null after construction.
        /// </summary>
        private readonly List<IPseudoWire> pseudoWires;

        /// <summary>
        /// A fresh value for each instance. It keys this LSP's cache entries and its MPLS label
        /// reservations, so UnreserveLabels(Guid) releases exactly what ReserveMplsLabels reserved
        /// for this LSP.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Returns a copy, so changing the returned list does not change the LSP. Use AddConnection
        /// and RemoveConnection, which keep the list sorted and set Dirty.
        /// </summary>
        public List<IXtranConnection> Connections { get { return connections.ToList(); } }

        /// <summary>
        /// Null when there is no connection. ProtectionLsp guards against that, while
        /// ConnectionTopologyType does not.
        /// </summary>
        public IXtranConnection Connection { get { return Connections.FirstOrDefault(); } }

        public string ConnectionsString
        {
            get
            {
                // For example, TunnelID 5 with connections named A and B gives "5-A; B". With no
                // connection it gives "5-".
                return String.Concat(TunnelID, "-", string.Join("; ", Connections.Select(c => c.ConnectionName)));
            }
        }

        public string ServicesString
        {
            // Services reached through several connections appear only once, because Distinct runs
            // on the service objects before their names are taken.
            get { return string.Join("; ", Connections.SelectMany(c => c.ConnectedServices).Distinct().Select(s => s.ServiceName)); }
        }

        /// <summary>
        /// Set by the long constructor from the connection's UseSharedLsps and by Deserialize from
        /// the database row. A shareable LSP may hold several connections, which changes how
        /// Enable, CheckCurrentLabels, AddConnection, RemoveConnection, FreeResources and
        /// RemoveWanPolicersForLsp behave.
        /// </summary>
        public bool IsShareableLsp { get; private set; }

        /// <summary>
        /// -1 is the stored default, so a new LSP has no HQoS until a priority is set. Any other
        /// value, including 0, turns it on.
        /// </summary>
        public bool UseHQos => HQosApplicationPriority != -1;

        public int HQosApplicationPriority
        {
            get
            {
                // The MethodResult here is local and never returned, so errors from the property
                // layer do not reach callers. Every property accessor in this class follows the
                // same pattern.
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<int>(nameof(HQosApplicationPriorityProperty), ref setResult);
            }
            set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(HQosApplicationPriorityProperty), value, ref setResult);
            }
        }

        /// <summary>
        /// Used to find nodes by address for SourceNode and DestinationNode and to fetch the MPLS
        /// label reservation manager. The internal constructor sets it.
        /// </summary>
        public INetworkElementContainer NetworkConfigurator { get; set; }

        /// <summary>
        /// Prepares every link of the LSP for use: it assigns interface ids, registers this LSP on
        /// each WAN link and reserves the link's labels. Protection LSPs first get their BFD
        /// session ids.
        /// </summary>
        public void Enable()
        {
            // A shareable LSP that already has more than one connection is left untouched, so its
            // interface ids and label reservations are not assigned a second time.
            if (IsShareableLsp && Connections.Count > 1)
                return;

            // reset xconn ids for LSP
            var dict = new Dictionary<INode, int>();

            // BFD ids are handed out only for configured LSPs. A measured LSP keeps the BFD id it
            // copied from its configured LSP in CreateMeasuredLSP.
            if (!IsMeasured)
            {
                if (IsProtectionLsp)
                {
                    InitBfdSessionId();

                    // The protected working LSP gets its id here as well, so both LSPs of a tunnel
                    // hold BFD ids. InitBfdSessionId does nothing for an LSP whose id is already
                    // nonzero.
                    if (ProtectedLsp != null)
                        ProtectedLsp.InitBfdSessionId();
                }
            }

            // One dictionary is shared by every link in this loop, so InitInterfaceIds sees the
            // nodes already handled by earlier links. Each link is registered on its WAN link
            // before its labels are reserved.
            foreach (var link in lspLinks)
            {
                Enable(link, dict, new List<int>());
                ReserveMplsLabels(link);
            }
        }

        #region Mpls Label Management

        /// <summary>
        /// Reserves the forward and reverse label of one link with the label manager, under this
        /// LSP's Guid.
        /// </summary>
        private void ReserveMplsLabels(LSPLink link)
        {
            var mplsManager = NetworkConfigurator.GetReservationManager(ReservationManagerTypes.MplsLabelManager);
            // With no reservation manager, no labels are reserved and nothing is logged.
            if (mplsManager != null)
            {
                var reservationResult = MethodResult.OK;
                var fwLabel = GetForwardLabel(link.Link);
                var rLabel = GetReverseLabel(link.Link);
                // The labels are reserved against the LSP's end nodes, not the link's own ends.
                // The outcome is only logged, so a failed reservation does not stop Enable,
                // ReEnable or Deserialize.
                mplsManager.ReserveLabels(Guid, SourceNode, DestinationNode, new[] { fwLabel, rLabel }, ref reservationResult);
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Reserve Labels({0}, {1}) for LSP({2}) --> Guid={3}: Result={4}", fwLabel, rLabel, Address, Guid, reservationResult);
            }
        }

        private void UnReserveAllMplsLabels()
        {
            var mplsManager = NetworkConfigurator.GetReservationManager(ReservationManagerTypes.MplsLabelManager);
            if (mplsManager != null)
            {
                // Releases every label held under this Guid in one call. The returned labels
                // appear in the debug log.
                var unreserveResult = mplsManager.UnreserveLabels(Guid);
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "UnReserve Labels({0}) for LSP({1}) --> Guid={2}", unreserveResult.ToCommaSeparatedString(), Address, Guid);
            }
        }

        private void ReserveAllMplsLabels()
        {
            // Walks lspLinks in route order and reserves each link's current labels.
            lspLinks.ForEach(ReserveMplsLabels);
        }

        /// <summary>
        /// Releases every label under this Guid and then reserves each link's current labels again.
        /// Labels changed through SetForwardLabel or SetReverseLabel therefore replace the old
        /// reservations.
        /// </summary>
        public void ReEnable()
        {
            UnReserveAllMplsLabels();
            ReserveAllMplsLabels();
        }

        #endregion //Mpls Label Management

        /// <summary>
		/// This Method is only used by IncorporateMeasuredNodes, so that every LSP which is enabled somewhere has its InterfaceIDs initialized
		/// </summary>
		public void Enable(LSPLink lspLink, List<int> excludedLspIds)
        {
            // A new dictionary is made on each call, so unlike Enable() this overload does not
            // know which nodes other links of the LSP have already handled.
            Enable(lspLink, new Dictionary<INode, int>(), excludedLspIds);
        }

        private void Enable(LSPLink lspLink, Dictionary<INode, int> nodesWithXConnIdAlreadyAssigned, List<int> excludedLspIds)
        {
            // Interface ids are initialised before the LSP is registered on the WAN link, so the
            // link only ever sees an LSP whose ids are set.
            lspLink.InitInterfaceIds(nodesWithXConnIdAlreadyAssigned, excludedLspIds);
            lspLink.Link.AddLSP(this);
        }

        public bool IsMeasured
        {
            get
            {
                // Stays true when there is no connection or the first connection is not an
                // NCConnection, so such LSPs never get BFD ids in Enable.
                bool isMeasured = true;

                if (Connection is NCConnection xtranConnection)
                {
                    isMeasured = xtranConnection.IsMeasured;
                }

                return isMeasured;
            }
        }

        /// <summary>
        /// Refreshed on every read of Address. InternalFreeResources logs this field instead of
        /// calling Address, and it stays null if Address was never read.
        /// </summary>
        private Address cachedAddress = null; //brauchen wir, wenn das LSP beim Dispose am Node noch entfernt wird

        public Address Address
        {
            get
            {
                // A new Address is built on every read from DatabaseId and ToString(). It
                // therefore follows the current end ports and id, for example after Serialize
                // gives the LSP a database id.
                var typeAddress = Address.CreateAddress(AddressType.ExternalLanAddress);
                return cachedAddress = Address.CreateAddress(typeAddress, DatabaseId, ToString(), DatabaseId,
                    AddressType.ExternalLanAddress);
            }
        }

        /// <summary>
        /// Goes from 1 to n
        /// </summary>
        public int TunnelID
        {
            // Reads 0 until InitTunnelID assigns an id. With TunnelID 0 and instance 1,
            // FullTunnelId is (0 - 1) * 2 + 1 = -1.
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<int>(nameof(TunnelIdProperty), ref setResult);
            }
            set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(TunnelIdProperty), value, ref setResult);
            }
        }

        /// <summary>
        /// Goes from 1 to 2
        /// </summary>
        public int TunnelInstanceId
        {
            // Defaults to 1. With TunnelID 4, instance 1 gives FullTunnelId 7 and instance 2 gives
            // 8.
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<int>(nameof(TunnelInstanceIdProperty), ref setResult);
            }
            set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(TunnelInstanceIdProperty), value, ref setResult);
            }
        }

        /// <summary>
        /// Can only be written through the private SourceNode setter.
        /// </summary>
        public int SourceNodeId
        {
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<int>(nameof(SourceNodeIdProperty), ref setResult);
            }
            private set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(SourceNodeIdProperty), value, ref setResult);

                // Clearing the cached node and route makes SourceNode and Route rebuild from the
                // new id the next time they are read.
                NcCacheManager.CacheManager.ClearCachedItem(Guid, SourceNode_CacheKey);
                NcCacheManager.CacheManager.ClearCachedItem(Guid, Route_CacheKey);
            }
        }

        public int DestinationNodeId
        {
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<int>(nameof(DestinationNodeIdProperty), ref setResult);
            }
            private set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(DestinationNodeIdProperty), value, ref setResult);

                // Same as for SourceNodeId: the cached destination node and route are dropped so
                // they follow the new id.
                NcCacheManager.CacheManager.ClearCachedItem(Guid, DestinationNode_CacheKey);
                NcCacheManager.CacheManager.ClearCachedItem(Guid, Route_CacheKey);
            }
        }

        /// <summary>
        /// The node ids along Route, in order, stored as a list property. RefreshUsedNodeIds
        /// rebuilds it whenever links change, and GetIncomingLabel and GetOutgoingLabel use it to
        /// decide label direction.
        /// </summary>
        public List<int> UsedNodeIds
        {
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValueList<int>(nameof(UsedNodesProperty), ref setResult);
            }
            private set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValueList(nameof(UsedNodesProperty), value, ref setResult);
            }
        }

        /// <summary>
        /// Lists the destination node first. The load and unload comments use it to strip the end
        /// nodes from Route, which leaves only the transit nodes.
        /// </summary>
        public List<INode> EdgeNodes => new List<INode>() { DestinationNode, SourceNode };

        /// <summary>
        /// Stored in LspIsReservedProperty. It marks the protection LSP of a working/protection
        /// pair that shares a tunnel id.
        /// </summary>
        public bool IsProtectionLsp
        {
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<bool>(nameof(LspIsReservedProperty), ref setResult);
            }
            set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(LspIsReservedProperty), value, ref setResult);
            }
        }

        /// <summary>
        /// Each nested class defines one stored property. Its class name, taken with nameof, is the
        /// key the accessors pass to GetPropertyValue and SetPropertyValue, so InitProperties must
        /// register every one of them.
        /// </summary>
        private class TunnelIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class TunnelInstanceIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 1;
            }
        }

        private class BfdSessionIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class SourceNodeIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class DestinationNodeIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        /// <summary>
        /// Declared over string but registered as a GenericNCListProperty&lt;int&gt; in
        /// InitProperties, which stores UsedNodeIds as a list of ints.
        /// </summary>
        private class UsedNodesProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "";
            }
        }

        /// <summary>
        /// Has no default override. It backs IsProtectionLsp.
        /// </summary>
        private class LspIsReservedProperty : NCPropertyImplementation<bool>
        {
        }

        /// <summary>
        /// Set by the long constructor from the connection's RequestedBfdSessionInterval. Its
        /// allowed range comes from BfdSessionIntervalProperty.
        /// </summary>
        public int BfdSessionInterval
        {
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<int>(nameof(BfdSessionIntervalProperty), ref setResult);
            }
            set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(BfdSessionIntervalProperty), value, ref setResult);
            }
        }

        /// <summary>
        /// Public so that MinValue and MaxValue can be read outside this class.
        /// </summary>
        public class BfdSessionIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return -1;
            }

            public override int GetMinimum()
            {
                return MinValue;
            }

            public override int GetMaximum()
            {
                return MaxValue;
            }

            /// <summary>
            /// The bounds depend on the UseBfdOffload app setting, which is read again on every
            /// call. With the setting on, the range is 30 to 5000. With it off, both bounds are
            /// 10000.
            /// </summary>
            public static int MinValue => BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<bool>("UseBfdOffload") ?
                                        30 : 10000;
            public static int MaxValue => BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<bool>("UseBfdOffload") ?
                                        5000 : 10000;
        }

        public ILSP ProtectedLsp
        {
            get
            {
                ILSP lsp = null;

                // Only a non-shared protection LSP has a partner. The search covers all LSPs of
                // this LSP's connections and returns the first working LSP with the same TunnelID
                // between the same two nodes, in either direction. If none matches, the result is
                // null.
                if (IsProtectionLsp && !IsShareableLsp)
                {
                    foreach (ILSP l in Connections.SelectMany(c => c.LSPs).Distinct())
                    {
                        // operating on non-shared LSPs; the LSP must not be protection lsp but have the same tunnel id as this protection LSP
                        if (l.IsProtectionLsp == false && l.TunnelID == TunnelID && l.IsBetweenNodes(SourceNode, DestinationNode))
                        {
                            lsp = l;
                            break;
                        }
                    }
                }

                return lsp;
            }
        }

        public ILSP ProtectionLsp
        {
            get
            {
                ILSP lsp = null;

                // The reverse of ProtectedLsp: starting from a non-shared working LSP with a
                // connection, it returns the first protection LSP that has the same TunnelID and
                // the same end nodes.
                if (IsProtectionLsp == false && !IsShareableLsp && Connection != null)
                {
                    foreach (ILSP l in Connections.SelectMany(c => c.LSPs).Distinct())
                    {
                        // operating on non-shared LSPs; the LSP must be protection lsp and have the same tunnel id as this LSP
                        if (l.IsProtectionLsp && l.TunnelID == TunnelID && l.IsBetweenNodes(SourceNode, DestinationNode))
                        {
                            lsp = l;
                            break;
                        }
                    }
                }


                return lsp;
            }
        }

        /// <summary>
        /// Reads the first connection's topology. With no connection, Connection is null and this
        /// property throws.
        /// </summary>
        public NCDefinitions.TopologyTypes ConnectionTopologyType => Connection.TopologyType;

        /// <summary>
        /// Adds up the policer bandwidth of every connected service whose priority matches, across
        /// all connections. It starts from BandwidthProfile.Empty, so when nothing matches it
        /// returns Empty.
        /// </summary>
        public BandwidthProfile GetWanPortBandwidth(IFrontPort wanPort, int priority)
        {
            BandwidthProfile bwp = BandwidthProfile.Empty;

            foreach (var xconn in Connections.SelectMany(c => c.ConnectedServices))
            {
                if (xconn.ServicePriority == priority)
                    bwp = bwp.Add(xconn.GetPolicerBandwidthForWanPort(wanPort, this));
            }

            return bwp;
        }

        /// <summary>
        /// Checks only that every link of this LSP appears among otherLsp's links. Order, labels
        /// and extra links on the other side are ignored: links [A, B] against [B, A, C] give true.
        /// A null argument gives false.
        /// </summary>
        public bool IsIdenticalTo(ILSP otherLsp)
        {
            if (otherLsp != null)
            {
                if (Links.Any(link => otherLsp.Links.Contains(link) == false))
                    return false;

                return true;
            }

            return false;
        }

        private class IsShareableProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return false;
            }
        }

        /// <summary>
        /// Public nested class whose default of -1 is what UseHQos tests for.
        /// </summary>
        public class HQosApplicationPriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return -1;
            }
        }

        /// <summary>
        /// Determines if this LSP uses protection.
        /// Default value is 'none'
        /// </summary>
        public NCDefinitions.PathProtectionType ProtectionType
        {
            // Stored as an int. Any stored number that is not defined in PathProtectionType reads
            // back as None, so an undefined enum value is never returned.
            get
            {
                MethodResult setResult = MethodResult.OK;

                var ordinal = GetPropertyValue<int>(nameof(ProtectionModeProperty), ref setResult);

                if (Enum.IsDefined(typeof(NCDefinitions.PathProtectionType), ordinal))
                    return (NCDefinitions.PathProtectionType)ordinal;
                else
                    return NCDefinitions.PathProtectionType.None;
            }
            set
            {
                MethodResult setResult = MethodResult.OK;
                SetPropertyValue(nameof(ProtectionModeProperty), (int)value, ref setResult);
            }
        }

        private class ProtectionModeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)NCDefinitions.PathProtectionType.None;
            }
        }

        /// <summary>
        /// Assigns the next TunnelId that is available on both the source and the destination node.
        /// </summary>
        private void InitTunnelID(List<int> excludeIds)
        {
            // Both ends must be IMPLSNode. Otherwise TunnelID keeps its default of 0. The ids in
            // excludeIds are skipped even when both nodes would accept them.
            IMPLSNode s = SourceNode as IMPLSNode;
            IMPLSNode d = DestinationNode as IMPLSNode;

            if (s != null && d != null)
            {
                TunnelID = s.TunnelIds.GetNextAvailable(d.TunnelIds, excludeIds);
            }
        }

        private void InitProperties()
        {
            // Registers every nested property class with this container. The accessors then find
            // each one by its class name.
            AddProperty(new GenericNCProperty<int>(this, new TunnelIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new TunnelInstanceIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new BfdSessionIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new SourceNodeIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new DestinationNodeIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ProtectionModeProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new LspIsReservedProperty(), false));
            AddProperty(new GenericNCListProperty<int>(this, new UsedNodesProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new IsShareableProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new BfdSessionIntervalProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new HQosApplicationPriorityProperty(), false));
        }

        /// <summary>
        /// The base class is given the LSP property handler type. Every constructor chains through
        /// this one, so properties are registered before anything sets them.
        /// </summary>
        private LSP() : base(ConfigDbAccess.PropertyHandlerType.LspPropertyHandler)
        {
            InitProperties();

            // A new Guid for each instance means a fresh LSP never shares cache entries or label
            // reservations with another one.
            Guid = Guid.NewGuid();
        }

        internal LSP(INetworkElementContainer nc, int databaseId) : this()
        {
            // -1 marks an LSP that is not yet in the database. Serialize inserts a row for any id
            // of 0 or less, and Deserialize skips the base property load for -1.
            DatabaseId = databaseId;
            NetworkConfigurator = nc;
            lspLinks = new List<LSPLink>();
            // The only place pseudoWires is assigned. Every path to a usable instance passes
            // through here.
            pseudoWires = new List<IPseudoWire>();
        }

        /// <summary>
        /// Constructor, used when several Wan Links make up a LSP
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="connections"></param>
        /// <param name="shareable"></param>
        /// <param name="hqosPrio"></param>
        /// <param name="bfdInterval"></param>
        /// <param name="sourceNode"></param>
        /// <param name="destinationNode"></param>
        /// <param name="links"></param>
        /// <param name="assignLabels">true if source/destination node and tunnel id shall be assigned, false if the labels are taken over afterwards</param>
        /// <param name="excludeIds"></param>
        private LSP(INetworkElementContainer nc, List<IXtranConnection> connections, bool shareable, int hqosPrio, int bfdInterval, INode sourceNode, INode destinationNode, IEnumerable<IWanLink> links, bool assignLabels, List<int> excludeIds) : this(nc, -1)
        {
            // Shareability and the BFD and HQoS properties are set before the links are added.
            // Links go in through AddLspLink, which does not refresh UsedNodeIds.
            IsShareableLsp = shareable;
            BfdSessionInterval = bfdInterval;
            HQosApplicationPriority = hqosPrio;

            this.connections.AddRange(connections);
            foreach (var link in links)
            {
                AddLspLink(link);
            }

            // When this is false, as in CreateMeasuredLSP, the end nodes, tunnel id and
            // UsedNodeIds keep their defaults here. CreateMeasuredLSP fills them later by copying
            // properties.
            if (assignLabels)
            {
                // The end nodes must be set before InitTunnelID and RefreshUsedNodeIds, because
                // both read SourceNode and DestinationNode and the route walk starts at
                // SourceNode.
                SourceNode = sourceNode;
                DestinationNode = destinationNode;
                InitTunnelID(excludeIds);
                // keine Initialisierung der Labels in den Link-Data-Containern
                RefreshUsedNodeIds();
            }
        }

        /// <summary>
        /// callen, wenn sich die Route ändert - dann müssen UsedNodeIds neu gesetzt werden
        /// </summary>
        private void RefreshUsedNodeIds()
        {
            // The route cache is dropped first, so GetUsedNodeIds walks the current links instead
            // of a stale cached route.
            NcCacheManager.CacheManager.ClearCachedItem(Guid, Route_CacheKey);
            UsedNodeIds = GetUsedNodeIds();
        }

        /// <summary>
        /// Maps Route to node ids in order. For a route A→B→C with ids 10, 20 and 30, the result is
        /// [10, 20, 30].
        /// </summary>
        private List<int> GetUsedNodeIds()
        {
            var list = new List<int>();

            foreach (var n in Route)
            {
                list.Add(n.Id);
            }
            return list;
        }

        /// <summary>
        /// Returns the in-memory shared LSP for a database row when one exists. Otherwise it builds
        /// a new LSP and loads it from the database.
        /// </summary>
        internal static ILSP FindSharedOrAddLsp(IConfigDbAccess database, INetworkElementContainer neContainer, Belrobex_Lsp belrobexLsp, ref MethodResult result, params object[] deserializationInfo)
        {
            ILSP lspToUse = null;

            // Only a row explicitly marked shareable is looked up among existing LSPs. A null or
            // false flag always leads to a new LSP.
            if (belrobexLsp.Lsp_Shareable.HasValue)
            {
                if (belrobexLsp.Lsp_Shareable.Value)
                    lspToUse = FindSharedLsp(neContainer, belrobexLsp.Lsp_Id);
            }

            if (lspToUse == null)
            {
                // The new LSP takes its database id from the row and is deserialized right away.
                // deserializationInfo is passed through, which lets Deserialize reuse pseudowires
                // handed in as a List<IPseudoWire>.
                lspToUse = new LSP(neContainer, belrobexLsp.Lsp_Id);
                ((ISerializable)lspToUse).Deserialize(database, ref result, deserializationInfo);
            }

            return lspToUse;
        }

        /// <summary>
        /// Takes the connection list from a network configurator or a measured model. Any other
        /// container type finds nothing.
        /// </summary>
        private static ILSP FindSharedLsp(INetworkElementContainer neContainer, int lspDatabaseId)
        {
            List<IConnection> connectionList = null;
            if (neContainer is INetworkConfigurator nc)
            {
                connectionList = nc.ConnectionList;
            }
            else if (neContainer is IMeasuredModel measuredModel)
            {
                connectionList = measuredModel.ConnectionList;
            }

            if (connectionList != null)
            {
                // Looks for a shareable LSP with this database id among the distinct LSPs of all
                // Xtran connections. SingleOrDefault throws if two distinct LSP objects match.
                return connectionList.OfType<IXtranConnection>().SelectMany(c => c.LSPs).Distinct().SingleOrDefault(lsp => lsp.IsShareableLsp && lsp.DatabaseId == lspDatabaseId);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the validator rejects the link list, and the reason goes into result.
        /// An accepted list yields an LSP with end nodes, a tunnel id and UsedNodeIds, but no
        /// labels are chosen and no links are registered here.
        /// </summary>
        internal static LSP CreateLSP(INetworkElementContainer neContainer, IXtranConnection connection, INode sourceNode, INode destinationNode, IList<IWanLink> linkList, int hqosPrio, List<int> excludeIds, ref MethodResult result)
        {
            LSP lsp = null;

            if (IoContainer.Container.GetInstanceOf<ILinkListValidator>().IsValidLinkList(linkList, ref result))
            {
                lsp = new LSP(neContainer, new List<IXtranConnection> { connection }, connection.UseSharedLsps, hqosPrio, connection.RequestedBfdSessionInterval, sourceNode, destinationNode, linkList, true, excludeIds);
            }

            return lsp;
        }

        /// <summary>
        /// Finds shareable LSPs that could carry the same traffic as myLsp. They must start at
        /// myLsp's source node, have the same end nodes in either direction, the same HQoS priority
        /// and the same set of links. myLsp itself is not filtered out.
        /// </summary>
        public static List<ILSP> GetOtherSharedLspsFor(ILSP myLsp, int maxConnectionsPerLsp)
        {
            List<ILSP> lspList = new List<ILSP>();

            var result = myLsp.SourceNode.GetLSPs(true).Where(lsp => lsp.IsShareableLsp)
                .Where(lsp => lsp.IsBetweenNodes(myLsp.SourceNode, myLsp.DestinationNode) && lsp.HQosApplicationPriority == myLsp.HQosApplicationPriority)
                .Where(lsp => lsp.Links.IsEqualSet(myLsp.Links));

            // A limit of 0 means no limit. With a limit of 4, only LSPs holding at most 3
            // connections remain.
            if (maxConnectionsPerLsp != 0)
            {
                result = result.Where(lsp => lsp.Connections.Count < maxConnectionsPerLsp);
            }

            lspList.AddRange(result);

            return lspList;
        }

        /// <summary>
        /// Creates a new measured LSP and copies labels and ids from configured LSP.
        /// </summary>
        internal static LSP CreateMeasuredLSP(IXtranConnection connection, ILSP configuredLSP, INode node, INetworkElementContainer neContainer)
        {
            LSP lsp = null;

            var links = new List<IWanLink>();
            // mapping from measured link to respective configured link
            var linkMapping = new Dictionary<IWanLink, IWanLink>();
            // Only configured links with an end at the given node are mapped. The front port at
            // that end is found by address in neContainer, and the link on that port is used.
            // Links that do not touch the node are skipped.
            foreach (var link in configuredLSP.Links)
            {
                IWanLink measuredLink = null;
                if (link.FromNode == node)
                {
                    measuredLink = neContainer.FindNetworkElement<IFrontPort>(link.FromPort.Address).MyLink as IWanLink;
                }
                else if (link.ToNode == node)
                {
                    measuredLink = neContainer.FindNetworkElement<IFrontPort>(link.ToPort.Address).MyLink as IWanLink;
                }
                if (measuredLink != null)
                {
                    links.Add(measuredLink);
                    // Maps each measured link to its configured link, for the label and
                    // interface-id lookups below. Dictionary.Add throws if two configured links
                    // resolve to the same measured link.
                    linkMapping.Add(measuredLink, link);
                }
            }
            // If no link touches the node, no LSP is built and null is returned.
            if (links.Count > 0)
            {
                // search an LSP from another connection, if shareable
                if (configuredLSP.IsShareableLsp)
                {
                    // neContainer is cast to IMeasuredModel here, so it must be a measured model.
                    // A found shared LSP is returned as it is, and this connection is not added to
                    // it.
                    lsp = ((INetworkElementContainer)(neContainer as IMeasuredModel)).ConnectionList.FindLspFromOtherLsp(configuredLSP) as LSP;
                }

                if (lsp == null) // no shared lsp found, or not shareable
                {
                    // assignLabels is false, so end nodes, tunnel id and UsedNodeIds are not
                    // worked out. They arrive with the property copy below.
                    lsp = new LSP(neContainer, new List<IXtranConnection> { connection }, connection.UseSharedLsps, configuredLSP.HQosApplicationPriority, connection.RequestedBfdSessionInterval, null, null, links, false, new List<int>());
                    var forwardLabels = configuredLSP.ForwardLabels;
                    var reverseLabels = configuredLSP.ReverseLabels;

                    foreach (var link in links)
                    {
                        var r = MethodResult.OK;
                        IWanLink configuredLink = linkMapping[link];
                        // The private setters take the configured link's labels for the matching
                        // measured link. Errors collected in r are not passed on.
                        lsp.SetForwardLabelInternal(link, forwardLabels[configuredLink], ref r);
                        lsp.SetReverseLabelInternal(link, reverseLabels[configuredLink], ref r);

                        LSPLink lspLink = lsp.FindLspLink(link);
                        LSPLink cLspLink = configuredLSP.FindLspLink(configuredLink);
                        // The interface ids are copied as well, so the measured LSP keeps the
                        // configured ids rather than getting new ones.
                        lspLink.CopyInteraceIdsFrom(cLspLink);
                    }

                    lsp.DatabaseId = -1; //verhindert das synct zur DB gemacht wird in InitProperties (Read From DB)

                    // copy properties from cfg to meas LSP
                    foreach (var prop in configuredLSP.AllProperties)
                    {
                        // Properties are matched by name, and each configured value is written as
                        // the supplied value. This brings over the tunnel ids, end node ids, BFD
                        // id and interval, UsedNodeIds, protection flags and HQoS priority.
                        IProperty mp = lsp.GetProperty(prop.Name);
                        if (mp != null)
                        {
                            var r = MethodResult.OK;
                            mp.SetPropertyData(prop.GetPropertyData(Selection.Configured, ref r), SetTo.SuppliedValue, ref r);
                        }
                    }
                }
            }

            return lsp;
        }

        /// <summary>
        /// Returns (TunnelID - 1) * 2 plus the Instance Id
        /// </summary>
        public int FullTunnelId => (TunnelID - 1) * 2 + TunnelInstanceId;

        /// <summary>
        /// For protected LSPs this will contain the related BFD session ID
        /// </summary>
        public int BfdSessionId
        {
            // 0 means no id is assigned. InitBfdSessionId, LoadToNode, LoadBfdToNode and
            // UnloadBfdFromNode all test for a value above 0.
            get
            {
                MethodResult setResult = MethodResult.OK;

                return GetPropertyValue<int>(nameof(BfdSessionIdProperty), ref setResult);
            }
            set
            {
                MethodResult setResult = MethodResult.OK;

                SetPropertyValue(nameof(BfdSessionIdProperty), value, ref setResult);
            }
        }

        public void InitBfdSessionId()
        {
            // An existing id is kept, so calling this again, as Enable does for both LSPs of a
            // pair, does not change it.
            if (BfdSessionId == 0)
            {
                IMPLSNode s = SourceNode as IMPLSNode;
                IMPLSNode d = DestinationNode as IMPLSNode;

                if (s != null && d != null)
                {
                    // Picks an id that is free on both end nodes. If either end is not an
                    // IMPLSNode, the id stays 0 and no BFD or ME/MEG is loaded for this LSP.
                    BfdSessionId = s.BfdSessionIds.GetNextAvailable(d.BfdSessionIds);
                }
            }
        }

        /// <summary>
        /// Tunnel Index
        /// </summary>
        public string TunnelIndex => $"{TunnelID}.{TunnelInstanceId}.{SourceNodeId}.{DestinationNodeId}";

        /// <summary>
        /// This List is here to provide a Getter-Only property to access the internal List of Pseudowires
        /// </summary>
        public List<IPseudoWire> PseudoWires => new List<IPseudoWire>(pseudoWires);

        public void AddPseudoWire(IPseudoWire pseudoWireToAdd, ref MethodResult result)
        {
            // Adding the same wire twice is a silent no-op.
            if (pseudoWires.Contains(pseudoWireToAdd) == false)
            {
                // A second wire for a service already served by this LSP records
                // illegalPseudoWireAlreadyConnectedToService in result, yet the wire is still
                // appended below.
                if (pseudoWireToAdd.Service != null && FindPseudowireForService(pseudoWireToAdd.Service) != null)
                {
                    IXtranConnection connection = GetConnectionInLsp(pseudoWireToAdd);
                    // The first argument is "?" when none of the service's connections references
                    // this LSP.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalPseudoWireAlreadyConnectedToService, connection != null ? connection.Address.ToString() : "?", pseudoWireToAdd.Service.Address));
                }

                pseudoWires.Add(pseudoWireToAdd);
            }
        }

        public IXtranConnection GetConnectionInLsp(IPseudoWire pw)
        {
            // Matches by reference, not by LSP.Equals. SingleOrDefault throws if two of the
            // service's connections both contain this LSP.
            return pw.Service.ConnectionList.OfType<IXtranConnection>().SingleOrDefault(c => c.LSPs.ContainsReference(this));
        }

        public void RemovePseudoWire(IPseudoWire pseudoWireToRemove)
        {
            if (pseudoWires.Contains(pseudoWireToRemove))
            {
                // The wire releases its own labels before it leaves the list. Removing a wire that
                // is not in the list does nothing and leaves Dirty unchanged.
                pseudoWireToRemove.UnreserveLabels();
                pseudoWires.Remove(pseudoWireToRemove);
                //Wenn ein PW entfernt wird müssen wir den LSP zum synchronisieren als "dirty" markieren
                Dirty = true;
            }
        }

        public bool HasPseudoWires()
        {
            return pseudoWires.Count > 0;
        }

        public IPseudoWire FindPseudowireForService(IService service)
        {
            // A match on the same service object is tried first.
            var pw = PseudoWires.FirstOrDefault(wire => wire.Service == service);
            if (pw != null)
                return pw;
            // Falls back to the service's database id, so a wire whose Service is a different
            // object for the same service is still found.
            return PseudoWires.FirstOrDefault(wire => wire.ServiceId == service.DatabaseId);
        }

        #region NE Container

        #region LinkList management

        /// <summary>
        /// Raw method to add a link to the LSP
        /// </summary>
        private void AddLspLink(IWanLink link)
        {
            // Appends with no duplicate check and no UsedNodeIds refresh; only the route cache is
            // cleared. The long constructor calls RefreshUsedNodeIds afterwards when it assigns
            // labels.
            lspLinks.Add(new LSPLink(this, link));
            NcCacheManager.CacheManager.ClearCachedItem(Guid, Route_CacheKey);
        }

        public LSPLink AddLink(IWanLink link, int index, ref MethodResult result)
        {
            LSPLink lspLink = new LSPLink(this, link);

            // Duplicates are detected with LSPLink's own equality on a new wrapper. index must lie
            // between 0 and the link count, or List.Insert throws. UsedNodeIds is rebuilt after
            // each insert.
            if (lspLinks.Contains(lspLink) == false)
            {
                lspLinks.Insert(index, lspLink);
                RefreshUsedNodeIds();
                return lspLink;
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPToAddAlreadyUsed, link.Address, Address));

            return null;
        }

        public int RemoveLink(IWanLink link, ref MethodResult result)
        {
            // Removes only the first entry for this link and returns its former index. If the link
            // is missing, it returns -1 and adds illegalLSPToRemoveNotInserted to result.
            int index = lspLinks.FindIndex(l => l.Link == link);

            if (index != -1)
            {
                lspLinks.RemoveAt(index);
                RefreshUsedNodeIds();
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPToRemoveNotInserted, link.Address, Address));
            }
            return index;
        }

        #endregion LinkList management

        #region Label management

        public void AddDefaultMPLSLabels()
        {
            // A shared LSP that is in use and whose links all have nonzero labels keeps them
            // unchanged.
            if (IsShareableLsp && Connections.Count > 0)
            {
                if (lspLinks.All(link => link.ForwardLabel != 0 && link.ReverseLabel != 0))
                    return;
            }
            // This list holds every LSP of this LSP's connections plus this one (it can appear
            // twice), so labels used by sibling LSPs are avoided.
            var lspList = new List<ILSP>(Connections.SelectMany(c => c.LSPs).Distinct()) { this };

            //an jedem Link, nach freien Labels suchen
            foreach (var link in lspLinks)
            {
                // Rebuilt for each link from this LSP's current labels, so labels picked for
                // earlier links in this loop are also excluded for later ones.
                var iD = new List<int>();

                foreach (var l in lspList)
                {
                    foreach (var lLink in l.Links)
                    {
                        iD.Add(l.ForwardLabels[lLink]);
                        iD.Add(l.ReverseLabels[lLink]);
                    }
                }

                var mplsManager = NetworkConfigurator.GetReservationManager(ReservationManagerTypes.MplsLabelManager);
                // Asks for two free labels between the link's end nodes, with iD excluded. Without
                // a manager both labels become -1. labels[0] becomes the forward label and
                // labels[1] the reverse label.
                var labels = mplsManager == null ? new List<int> {-1, -1} : mplsManager.FindAvailableLabels(link.Link.FromNode, link.Link.ToNode, 2, iD);

                link.ForwardLabel = labels[0];
                link.ReverseLabel = labels[1];
            }
        }

        public LSPLink FindLspLink(IWanLink link)
        {
            LSPLink lspLink = null;

            // Returns the first entry whose Link is this link, or null if there is none. Every
            // label and interface lookup in this class goes through here.
            foreach (var l in lspLinks)
            {
                if (l.Link == link)
                {
                    lspLink = l;
                    break;
                }
            }

            return lspLink;
        }

        #region dictionary access in a nice way

        public List<IWanLink> Links
        {
            get
            {
                // The links are returned in route order, as a new list.
                List<IWanLink> list = new List<IWanLink>();
                foreach (var lspLink in lspLinks)
                {
                    list.Add(lspLink.Link);
                }

                return list;
            }
        }

        public Dictionary<IWanLink, int> ForwardLabels
        {
            get
            {
                // Keyed by WAN link. Dictionary.Add throws if the same link appears in two
                // entries.
                Dictionary<IWanLink, int> lbls = new Dictionary<IWanLink, int>();
                foreach (var lspLink in lspLinks)
                {
                    lbls.Add(lspLink.Link, lspLink.ForwardLabel);
                }

                return lbls;
            }
        }
        /// <summary>
        /// creates a dictionary with the forward labels keyed by the address of the EP of the link. measurement needed
        /// </summary>
        public Dictionary<Address, int> PortBasedForwardLabels
        {
            get
            {
                // Both end ports of a link map to that link's forward label. A missing port is
                // skipped, and a port address that appears twice makes Add throw.
                var dictionary = new Dictionary<Address, int>();
                foreach (var lspLink in lspLinks)
                {
                    if (lspLink.Link.FromPort != null) dictionary.Add(lspLink.Link.FromPort.Address, lspLink.ForwardLabel);
                    if (lspLink.Link.ToPort != null) dictionary.Add(lspLink.Link.ToPort.Address, lspLink.ForwardLabel);
                }
                return dictionary;
            }
        }

        public int GetIncomingLabel(IWanLink link, INode node)
        {
            int incomingLabel = -1;
            // Finds the link's other end, whichever side the given node is on.
            int otherNodeInLinkId = (link.SourceNodeId == node.Id) ? link.DestinationNodeId : link.SourceNodeId;
            int ourNodeIndex = UsedNodeIds.IndexOf(node.Id);
            int otherNodeInLinkIndex = UsedNodeIds.IndexOf(otherNodeInLinkId);
            // A node earlier on the route receives on the reverse label. With UsedNodeIds [1, 2,
            // 3] and the link 2–3, node 2 (index 1 < 2) gets the reverse label and node 3 (index 2
            // > 1) gets the forward label.
            if (ourNodeIndex < otherNodeInLinkIndex)
            {
                incomingLabel = GetReverseLabel(link);
            }
            else
            {
                incomingLabel = GetForwardLabel(link);
            }
            return incomingLabel;
        }
        public int GetIncomingLabel(INCPort port)
        {
            int incomingLabel = -1;
            // Finds the link that has this port at either end. A port that is not on the LSP gives
            // -1.
            var link = Links.FirstOrDefault(l => l.FromPort == port || l.ToPort == port);
            if (link != null)
            {
                incomingLabel = GetIncomingLabel(link, port.Node);
            }
            return incomingLabel;
        }
        public int GetOutgoingLabel(IWanLink link, INode node)
        {
            int outgoingLabel = -1;
            // The mirror of GetIncomingLabel. On link 2–3 with UsedNodeIds [1, 2, 3], node 2 sends
            // with the forward label and node 3 with the reverse label.
            int otherNodeInLinkId = (link.SourceNodeId == node.Id) ? link.DestinationNodeId : link.SourceNodeId;
            int ourNodeIndex = UsedNodeIds.IndexOf(node.Id);
            int otherNodeInLinkIndex = UsedNodeIds.IndexOf(otherNodeInLinkId);
            if (ourNodeIndex < otherNodeInLinkIndex)
            {
                outgoingLabel = GetForwardLabel(link);
            }
            else
            {
                outgoingLabel = GetReverseLabel(link);
            }
            return outgoingLabel;
        }

        /// <summary>
        /// Returns -1 for a link that is not part of this LSP. The reverse variant behaves the same
        /// way.
        /// </summary>
        public int GetForwardLabel(IWanLink link)
        {
            int label = -1;

            LSPLink lspLink = FindLspLink(link);
            if (lspLink != null)
                label = lspLink.ForwardLabel;

            return label;
        }

        public int GetReverseLabel(IWanLink link)
        {
            int label = -1;

            LSPLink lspLink = FindLspLink(link);
            if (lspLink != null)
                label = lspLink.ReverseLabel;

            return label;
        }

        /// <summary>
        /// This method makes LSP/OTV goes over same link (but with different MPLS labels) when COD is sent to LSP/OTP
        /// </summary>
        public bool SetForwardLabel(IWanLink link, int newForwardLabel, ref MethodResult result)
        {
            // The public entry point. CreateMeasuredLSP calls the private version directly.
            return SetForwardLabelInternal(link, newForwardLabel, ref result);
        }

        private bool SetForwardLabelInternal(IWanLink link, int newForwardLabel, ref MethodResult result)
        {
            // Returns true only when the value really changed. An unknown link leaves all labels
            // as they are, records cannotSetForwardLabelLinkNotConnected and returns false.
            bool changed = false;
            LSPLink lspLink = FindLspLink(link);
            if (lspLink != null)
            {
                if (lspLink.ForwardLabel != newForwardLabel)
                {
                    lspLink.ForwardLabel = newForwardLabel;
                    changed = true;
                }
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotSetForwardLabelLinkNotConnected, link.Address));

            return changed;
        }

        public Dictionary<IWanLink, int> ReverseLabels
        {
            get
            {
                // Keyed by WAN link, like ForwardLabels. A duplicate link makes Add throw.
                Dictionary<IWanLink, int> lbls = new Dictionary<IWanLink, int>();
                foreach (var lspLink in lspLinks)
                {
                    lbls.Add(lspLink.Link, lspLink.ReverseLabel);
                }

                return lbls;
            }
        }

        /// <summary>
        /// creates a dictionary with the reverse labels keyed by the address of the EP of the link. measurement needed
        /// </summary>
        public Dictionary<Address, int> PortBasedReverseLabels
        {
            get
            {
                // Both end ports map to the reverse label. Missing ports are skipped and duplicate
                // addresses throw.
                var dictionary = new Dictionary<Address, int>();
                foreach (var lspLink in lspLinks)
                {
                    if (lspLink.Link.FromPort != null) dictionary.Add(lspLink.Link.FromPort.Address, lspLink.ReverseLabel);
                    if (lspLink.Link.ToPort != null) dictionary.Add(lspLink.Link.ToPort.Address, lspLink.ReverseLabel);
                }
                return dictionary;
            }
        }

        /// <summary>
        /// This method  makes LSP/OTV goes over same link (but with different MPLS labels) when COD is sent to LSP/OTP
        /// </summary>
        public bool SetReverseLabel(IWanLink link, int newReverseLabel, ref MethodResult result)
        {
            return SetReverseLabelInternal(link, newReverseLabel, ref result);
        }

        private bool SetReverseLabelInternal(IWanLink link, int newReverseLabel, ref MethodResult result)
        {
            // Same rules as the forward setter. It reports cannotSetReverseLabelLinkNotConnected
            // for an unknown link.
            bool changed = false;
            LSPLink lspLink = FindLspLink(link);
            if (lspLink != null)
            {
                if (lspLink.ReverseLabel != newReverseLabel)
                {
                    lspLink.ReverseLabel = newReverseLabel;
                    changed = true;
                }
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotSetReverseLabelLinkNotConnected, link.Address));

            return changed;
        }

        #endregion

        /// <summary>
        /// Checks the MPLS labels for conflicts and adds an error code if there are any collisions
        /// </summary>
        /// <param name="result">MethodResult that collects errorcodes</param>
        public void CheckCurrentLabels(ref MethodResult result)
        {
            if (IsShareableLsp && connections.Count > 1)
                //shared labels doesnt matter. needed for change label requests
                return;
            // Each link checks its forward label with true and its reverse label with false.
            // CheckLabel adds any collision to result.
            foreach (var lspLink in lspLinks)
            {
                lspLink.CheckLabel(lspLink.ForwardLabel, true, ref result);
                lspLink.CheckLabel(lspLink.ReverseLabel, false, ref result);
            }
        }

        #endregion

        #region add/removing connection
        public void AddConnection(IXtranConnection xtranConnection, ref MethodResult result)
        {
            // Adding the only connection of a non-shared LSP again is silently ignored.
            if (IsShareableLsp == false && connections.Count == 1 && connections[0] == xtranConnection)
                return;

            // A non-shared LSP that already holds another connection refuses the new one with
            // LspCannotAddConnectionLspIsNotShared.
            if (connections.Any() && IsShareableLsp == false)
            {
                //neu anlegen!
                result.AddErrorCode(new NCMethodResult(NCErrorCode.LspCannotAddConnectionLspIsNotShared, xtranConnection));
                return;
            }
            // A connection counts as present when the same reference or one with the same address
            // is listed. The error is raised unless it is the first connection, so adding that one
            // again stays silent.
            if (connections.ContainsReference(xtranConnection) || connections.ToAddressList().Contains(xtranConnection.Address))
            {
                if (connections[0] != xtranConnection)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.LspCannotAddConnectionAlreadyAdded, xtranConnection));
                return;
            }
            // Sorting keeps the lowest saved id first. Dirty marks the LSP for the next sync.
            connections.Add(xtranConnection);
            SortListById();
            Dirty = true;
        }

        public void RemoveConnection(IXtranConnection xtranConnection, ref MethodResult result)
        {
            // Removing from an empty non-shared LSP is silently ignored. An empty shared LSP goes
            // on and reports LspCannotRemoveConnectionNotPresent.
            if (IsShareableLsp == false && connections.Count == 0)
                return;

            if (connections.ContainsReference(xtranConnection) == false)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.LspCannotRemoveConnectionNotPresent, xtranConnection));
                return;
            }
            connections.Remove(xtranConnection);
            SortListById();
            Dirty = true;
        }

        private void SortListById()
        {
            // Unsaved connections (-1) sort as int.MaxValue. Ids [-1, 7, 3] become [3, 7, -1], and
            // because OrderBy is stable several unsaved connections keep their order.
            var conns = connections.OrderBy(c => c.DatabaseId == -1 ? int.MaxValue : c.DatabaseId).ToList();
            connections.Clear();
            connections.AddRange(conns);
        }

        #endregion

        #region forward/reverse Interface

        /// <summary> Returns the outgoing interface id for a given link and node.
        /// </summary>
        /// <param name="link">link in the LSP</param>
        /// <param name="node">node from which perspective the outgoing interface is requested</param>
        /// <returns>(-1 if link or node are not valid or no ifs are assigned)</returns>
        public int GetOutgoingInterface(IWanLink link, INode node)
        {
            int intf = -1;
            LSPLink lspLink = FindLspLink(link);

            // A null link, or a node that is not on the link, gives -1. The link's FromNode maps
            // to the LSPLink's source-side fields and its other node to the destination-side
            // fields.
            if (link != null && link.Nodes.Contains(node)) //link und node müssen bekannt sein
            {
                if (link.FromNode == node)
                    intf = lspLink.SourceNodeOutgoingInterface;
                else
                    intf = lspLink.DestinationNodeOutgoingInterface;
            }
            return intf;
        }

        /// <summary> Returns the incoming interface id for a given link and node.
        /// </summary>
        /// <param name="link">link in the LSP</param>
        /// <param name="node">node from which perspective the outgoing interface is requested</param>
        /// <returns>(-1 if link or node are not valid or no ifs are assigned)</returns>
        public int GetIncomingInterface(IWanLink link, INode node)
        {
            int intf = -1;
            LSPLink lspLink = FindLspLink(link);

            // Same choice as GetOutgoingInterface, but it reads the incoming interface fields.
            if (link != null && link.Nodes.Contains(node)) //link und node müssen bekannt sein
            {
                if (link.FromNode == node)
                    intf = lspLink.SourceNodeIncomingInterface;
                else
                    intf = lspLink.DestinationNodeIncomingInterface;
            }
            return intf;
        }

        #endregion ForwardReverseInterface

        public IWanLink GetReverseLink(INode node)
        {
            IWanLink link = null;
            // On route [A, B, C] with links [A–B, B–C], node B is at index 1, so its reverse link
            // is lspLinks[0] = A–B. The source node gives -1 and therefore null.
            int index = Route.IndexOf(node) - 1; //ReverseLink ist immer links am aktuellen Node, ist default, abhängig von Ordnung im LinkContainer
            if (index >= 0 && index < lspLinks.Count)
                link = lspLinks[index].Link;
            return link;
        }

        public IWanLink GetForwardLink(INode node)
        {
            IWanLink link = null;
            // On the same route, B gets lspLinks[1] = B–C. The destination node's index equals the
            // link count and gives null.
            int index = Route.IndexOf(node);
            if (index >= 0 && index < lspLinks.Count)
                link = lspLinks[index].Link;
            return link;
        }

        #endregion NE Container

        #region MeasurementNode

        /// <summary>
        /// Finds the measured Wan link from a configured Wan link by checking for common ports (only ports with measured addresses)
        /// </summary>
        public IWanLink FindMeasuredLinkFromConfiguredLink(IWanLink wanLink)
        {
            // Matches the configured link's port addresses against the end points of each link of
            // this LSP. SingleOrDefault throws if two links match.
            List<Address> wanPorts = wanLink.Ports.Select(p => p.Address).ToList();
            return Links.SingleOrDefault(l => wanPorts.Contains(l.LinkAddress.FirstEndPoint) || wanPorts.Contains(l.LinkAddress.SecondEndPoint));
        }

        #endregion MeasurementNode

        #region common helpers

        public INode SourceNode
        {
            get
            {
                // The node is looked up by id only on a cache miss and is then cached under this
                // Guid until SourceNodeId changes.
                INode nd = NcCacheManager.CacheManager.GetCachedItem<INode>(Guid, SourceNode_CacheKey);
                if (nd == null)
                {
                    Address nodeAddress = Address.CreateNodeAddress(SourceNodeId);
                    nd = NetworkConfigurator.FindElement<INode>(nodeAddress);
                    NcCacheManager.CacheManager.AddCachedItem(Guid, SourceNode_CacheKey, nd);
                }

                return nd;
            }
            private set
            {
                // Only the node's id is stored. The id setter clears the cached node and route.
                SourceNodeId = value.Id;
            }
        }

        public bool IsBetweenNodes(INode node1, INode node2)
        {
            // Direction is ignored: an LSP A→B is also between B and A.
            return ((SourceNode == node1 && DestinationNode == node2) ||
                    (SourceNode == node2 && DestinationNode == node1));
        }

        public IFrontPort SourcePort
        {
            get
            {
                // Needs at least one link, because the first link is indexed directly and an empty
                // list throws. The port chosen is the one on the source node.
                IWanLink lnk = lspLinks[0].Link;
                return lnk.FromNode == SourceNode ? lnk.FromPort : lnk.ToPort;
            }
        }

        public INode DestinationNode
        {
            get
            {
                INode nd = NcCacheManager.CacheManager.GetCachedItem<INode>(Guid, DestinationNode_CacheKey);
                if (nd == null)
                {
                    Address nodeAddress = Address.CreateNodeAddress(DestinationNodeId);
                    nd = NetworkConfigurator.FindElement<INode>(nodeAddress);
                    NcCacheManager.CacheManager.AddCachedItem(Guid, DestinationNode_CacheKey, nd);
                }
                return nd;
            }
            private set
            {
                DestinationNodeId = value.Id;
            }
        }

        public IFrontPort DestinationPort
        {
            get
            {
                // Uses the last link and picks its port on the destination node. An empty link
                // list throws.
                IWanLink lnk = lspLinks[lspLinks.Count - 1].Link;
                return lnk.FromNode == DestinationNode ? lnk.FromPort : lnk.ToPort;
            }
        }

        public List<IFrontPort> ConnectedPorts
        {
            get
            {
                List<IFrontPort> lstPort = new List<IFrontPort>();

                // Each of SourcePort and DestinationPort is worked out twice here, and a null one
                // is left out.
                if (SourcePort != null) lstPort.Add(SourcePort);
                if (DestinationPort != null) lstPort.Add(DestinationPort);

                return lstPort;
            }
        }

        public List<IFrontPort> LinkPorts
        {
            get
            {
                List<IFrontPort> lstPort = new List<IFrontPort>();
                // Walks from the source node and adds, for each link, the near port and then the
                // far port. Links A–B and B–C give [A port, B port on A–B, B port on B–C, C port].
                var n = SourceNode;
                foreach (var l in Links)
                {
                    if (l.FromNode == n)
                    {
                        lstPort.Add(l.FromPort);
                        lstPort.Add(l.ToPort);
                        n = l.ToNode;
                    }
                    else
                    {
                        lstPort.Add(l.ToPort);
                        lstPort.Add(l.FromPort);
                        n = l.FromNode;
                    }
                }

                return lstPort;
            }
        }

        public List<INode> Route
        {
            get
            {
                // The cached list is returned itself, not a copy, until an id change, a link
                // change or Deserialize clears it.
                List<INode> lstNode = NcCacheManager.CacheManager.GetCachedItem<List<INode>>(Guid, Route_CacheKey);
                if (lstNode == null)
                {
                    lstNode = new List<INode>();
                    var n = SourceNode;
                    lstNode.Add(n);
                    // Follows the links from SourceNode, at each step moving to whichever end is
                    // not the current node. For example, [A–B as From A To B, C–B as From C To B]
                    // gives [A, B, C].
                    foreach (var l in Links)
                    {
                        if (l.FromNode == n)
                        {
                            n = l.ToNode;
                        }
                        else
                        {
                            n = l.FromNode;
                        }
                        lstNode.Add(n);
                    }

                    NcCacheManager.CacheManager.AddCachedItem(Guid, Route_CacheKey, lstNode);
                }
                return lstNode;
            }
        }

        public BandwidthProfile Bwp { get; set; }

        #endregion common helpers

        #region load

        public List<INode> GetInvolvedNodesToLoad()
        {
            // Returns a copy so that callers cannot change the cached route.
            return new List<INode>(Route);
        }

        public WanPolicerConfigurationData GetWanPolicerConfigurationData(IFrontPort wanPort, int priority, BandwidthProfile confBw)
        {
            WanPolicerConfigurationData policerCfg = new WanPolicerConfigurationData();
            // The in-label of the WAN port and the tunnel index both come from the create data
            // built for the port's node.
            var lspData = this.ToCreateLspData(wanPort.Node, ConnectionsString);
            policerCfg.LspTermination = lspData.GetInLabelConfigurationForPort(wanPort);
            policerCfg.Priority = priority;
            policerCfg.BandwidthProfile = confBw;
            policerCfg.TunnelIndex = lspData.Index;
            return policerCfg;
        }

        public bool IsSimilarTo(ILSP otherLsp)
        {
            // Zip pairs connections by position only up to the shorter list. With two connections
            // against one, only the first pair is compared.
            if (Connections.Zip(otherLsp.Connections, (x, y) => x.Guid.Equals(y.Guid)).Any(x => !x))
                return false;
            // After the connection check, a shared source port or a shared destination port is
            // enough.
            return Equals(SourcePort,otherLsp.SourcePort) ||
                   Equals(DestinationPort, otherLsp.DestinationPort);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Resources are freed at most once and only on an explicit dispose. The base class is
            // disposed before the flag is set.
            if (IsDisposed == false)
            {
                if (disposing)
                {
                    InternalFreeResources();
                }
                base.Dispose(disposing);
                IsDisposed = true;
            }
        }

        private void InternalFreeResources()
        {
            // Every label reserved under this Guid is released before the links are detached.
            var mplsManager = NetworkConfigurator.GetReservationManager(ReservationManagerTypes.MplsLabelManager);
            if (mplsManager != null)
            {
                var unreserveResult = mplsManager.UnreserveLabels(Guid);
                // The address last read through Address is logged, because the LSP is being taken
                // apart at this point.
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "UnReserve Labels({0}) for disposed LSP({1}) --> Guid={2}", unreserveResult.ToCommaSeparatedString(), cachedAddress, Guid);
            }

            // Links returns a new list, so the LSP can be detached from each WAN link before
            // lspLinks is cleared.
            foreach (var link in Links)
            {
                link.RemoveLSP(this);
            }
            lspLinks.Clear();

            // Only dirty pseudowires are disposed and removed. Clean ones stay in the list.
            var pwsToRemove = pseudoWires.Where(pw => pw.Dirty).ToList();
            foreach (var pw in pwsToRemove)
            {
                pw.Dispose();
                pseudoWires.Remove(pw);
            }

            connections.Clear();

            // The cached route and end nodes are dropped, so nothing stale is kept under this
            // Guid.
            NcCacheManager.CacheManager.ClearCachedItem(Guid, Route_CacheKey);
            NcCacheManager.CacheManager.ClearCachedItem(Guid, SourceNode_CacheKey);
            NcCacheManager.CacheManager.ClearCachedItem(Guid, DestinationNode_CacheKey);
        }

        /// <summary>
        ///  frees resources and returns bool if it was possible
        /// </summary>
        public bool FreeResources()
        {
            // A shared LSP that still has connections keeps its resources and returns false.
            if (IsShareableLsp && Connections.Count != 0)
                return false;

            InternalFreeResources();

            return true;
        }

        #endregion

        #region Serialisation/Deserialisation

        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // An id of 0 or less gets a new row carrying the shareable flag, and the id returned
            // becomes DatabaseId.
            if (DatabaseId <= 0)
            {
                Belrobex_Lsp lsp = new Belrobex_Lsp();
                lsp.Lsp_Shareable = IsShareableLsp;
                DatabaseId = (int)database.InsertLSP(transactionId, lsp, ref result);
            }

            if (result.Success)
            {
                // Loads the connections already linked to this LSP in the database, to work out
                // which links are missing.
                var dbConnections = database.GetLinkedConnectionsForLsp(transactionId, DatabaseId, ref result);
                if (result.Success)
                {
                    // Only saved connections (id not -1) that are not yet linked get a new link
                    // row. Rows for connections no longer on this LSP are left as they are.
                    var addedDbConnections = Connections.Select(c => c.DatabaseId).Where(id => id != -1);
                    var existingDbConnections = dbConnections.Select(c => c.Connection_Id);

                    var toAdd = addedDbConnections.Except(existingDbConnections);
                    foreach (var connectionId in toAdd)
                    {
                        database.LinkLspConnection(transactionId, DatabaseId, connectionId, ref result);
                    }
                }
            }

            // The base properties are written only after the row and the connection links
            // succeeded.
            if (result.Success)
                base.Serialize(database, transactionId, ref result, serializationInfo);

            //serialize PseudoWires
            if (result.Success)
            {
                //Alte PW aus der DB holen
                var existingDbPseudowires = GetDbPseudowiresForThisLsp(database, transactionId, false);
                // Each wire is serialized before its id is collected, so a new wire already has
                // its database id when it lands in this list.
                var myPseudoWireDbIds = new List<int>();

                foreach (var p in PseudoWires)
                {
                    p.Serialize(database, transactionId, ref result, serializationInfo);
                    myPseudoWireDbIds.Add(p.DatabaseId);

                    if (!result.Success)
                        break;
                }

                //die PW die von den neuen nicht betroffen sind, sind von der Datenbank zu löschen
                foreach (var dbPw in existingDbPseudowires)
                {
                    // Any database wire of this LSP whose id was not just written is deleted.
                    if (!myPseudoWireDbIds.Contains(dbPw.PseudoWire_Id))
                        database.DeletePseudoWire(transactionId, dbPw.PseudoWire_Id, ref result);
                }
            }

            //serialize the links
            if (result.Success)
            {
                // Links are saved last. Serialization stops at the first failure.
                foreach (LSPLink lspLink in lspLinks)
                {
                    lspLink.Serialize(database, transactionId, ref result, serializationInfo);

                    if (!result.Success)
                        break;
                }
            }

            // Connection ids may have changed during the save, so the list is sorted again.
            SortListById();
        }

        /// <summary>
        /// Returns this LSP's pseudowire rows from a table of every pseudowire row grouped by LSP
        /// id. Serialize reads it fresh, while Deserialize uses the shared cache.
        /// </summary>
        private List<Belrobex_Pseudowire> GetDbPseudowiresForThisLsp(IConfigDbAccess database, int transactionId, bool useCaching)
        {
            var result = MethodResult.OK;
            //if the caching fails or useCaching is false then new data will be created
            ICacheManager cacheManager = NcCacheManager.CacheManager;
            // With caching on, one database read serves every LSP until DisableCache clears the
            // entry.
            var dbPseudowiresDictionary = useCaching ? cacheManager.GetCachedItem<Dictionary<int, List<Belrobex_Pseudowire>>>(staticGuid, DbPseudowires_CacheKey) : null;
            if (dbPseudowiresDictionary == null)
            {
                // A failed read leaves the grouped table empty, and with caching on that empty
                // table is cached as well.
                var allDbPws = database.GetAllPseudoWires(transactionId, ref result);
                dbPseudowiresDictionary = new Dictionary<int, List<Belrobex_Pseudowire>>();
                if (result.Success)
                {
                    foreach (var pw in allDbPws)
                    {
                        if (!dbPseudowiresDictionary.ContainsKey(pw.Lnk_Belrobex_Lsps))
                            dbPseudowiresDictionary.Add(pw.Lnk_Belrobex_Lsps, new List<Belrobex_Pseudowire>());
                        dbPseudowiresDictionary[pw.Lnk_Belrobex_Lsps].Add(pw);
                    }
                }
                if (useCaching)
                {
                    cacheManager.AddCachedItem(staticGuid, DbPseudowires_CacheKey, dbPseudowiresDictionary);
                }
            }

            // An LSP with no pseudowire rows gets an empty list rather than null.
            if (dbPseudowiresDictionary == null || !dbPseudowiresDictionary.ContainsKey(DatabaseId))
                return new List<Belrobex_Pseudowire>();
            return dbPseudowiresDictionary[DatabaseId];
        }

        /// <summary>
        /// Drops the shared pseudowire table, so the next cached read goes back to the database.
        /// </summary>
        internal static void DisableCache()
        {
            NcCacheManager.CacheManager.ClearCachedItem(staticGuid, DbPseudowires_CacheKey);
        }

        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Deserializing LSP (id={0})", DatabaseId);
            // For -1 the base property load is skipped and properties keep their defaults. result
            // is cleared only before a real load, which discards any earlier errors the caller had
            // in it.
            if (DatabaseId != -1)
            {
                result.Clear();

                base.Deserialize(database, ref result, deserializationInfo);
            }

            if (result.Success)
            {
                // -1 is passed as the transaction id for every read in this method.
                Belrobex_Lsp lp = (Belrobex_Lsp)database.GetLsp(-1, DatabaseId, ref result);
                // A null shareable flag counts as not shareable.
                IsShareableLsp = lp.Lsp_Shareable.HasValue ? lp.Lsp_Shareable.Value : false;

                ICollection<Belrobex_Lt_Links_Lsp> links = database.GetJoinedLinksForLsp(-1, DatabaseId, ref result);
                if (result.Success)
                {
                    foreach (var belrobexLink in links)
                    {
                        // An LSPLink already in memory with the same database id is reloaded in
                        // place. A new one is created, loaded, appended and registered on its WAN
                        // link.
                        LSPLink lspLink = lspLinks.FirstOrDefault(l => l.DatabaseId == belrobexLink.Belrobex_LT5_Id);
                        if (lspLink == null)
                        {
                            lspLink = new LSPLink(this, belrobexLink.Belrobex_LT5_Id);
                            lspLink.Deserialize(database, ref result, belrobexLink);

                            // add link to lspLinks tmp list
                            lspLinks.Add(lspLink);
                            lspLink.Link.AddLSP(this);
                        }
                        else
                        {
                            lspLink.Deserialize(database, ref result, belrobexLink);
                        }
                        // The labels are reserved on every load, including for links that already
                        // existed.
                        ReserveMplsLabels(lspLink);
                    }
                }

                if (result.Success)
                {
                    //die schon existierenden PW kommen direkt von NC
                    //bzw. von ADN
                    var pwsFromNc = deserializationInfo.OfType<List<IPseudoWire>>().FirstOrDefault() ?? new List<IPseudoWire>();
                    // Only wires that are not dirty count as in sync with the database.
                    var pwIdsFromNc = pwsFromNc.Where(pw => !pw.Dirty).Select(pw => pw.DatabaseId).ToList();

                    //die aus der db om_pseudowire
                    var dbPseudoWires = GetDbPseudowiresForThisLsp(database, -1, true);
                    // Assumed example: memory has clean wires 5 and 9 and dirty wire 6, and the
                    // database has 5 and 6. Then 5 is updated, 6 is loaded fresh from the
                    // database, and 9 is disposed.
                    var pwIdsFromDb = dbPseudoWires.Select(pw => pw.PseudoWire_Id).ToList();

                    var pwsToLoadFromDb = dbPseudoWires.Where(pw => !pwIdsFromNc.Contains(pw.PseudoWire_Id)).ToList();
                    var pwsFromDbToDelete = pwsFromNc.Where(pw => !pwIdsFromDb.Contains(pw.DatabaseId)).ToList();
                    var pwFromNcUpdate = pwsFromNc.Where(pw => pwIdsFromDb.Contains(pw.DatabaseId) && !pw.Dirty).ToList();

                    // A protection LSP never disposes wires held in memory here.
                    if (IsProtectionLsp)
                        pwsFromDbToDelete.Clear();

                    //update the existing PWs (from NC)
                    foreach (var pw in pwFromNcUpdate)
                    {
                        // Each matching wire is reloaded with this LSP as context and added again.
                        // AddPseudoWire ignores it if it is already in the list.
                        pw.Deserialize(database, ref result, this);
                        AddPseudoWire(pw, ref result);
                    }

                    foreach (var pw in pwsFromDbToDelete)
                    {
                        pw.Dispose();
                    }

                    //pws von der DB die nicht im NC sind laden
                    foreach (var dbPw in pwsToLoadFromDb)
                    {
                        PseudoWire pw = new PseudoWire(NetworkConfigurator, this, dbPw.PseudoWire_Id);
                        pw.Deserialize(database, ref result);

                        // Wires loaded from the database are attached to this LSP's end ports.
                        pw.FromPort = SourcePort;
                        pw.ToPort = DestinationPort;

                        AddPseudoWire(pw, ref result);
                    }
                }
            }
            else
            {
                // Reached when the base load or result failed before this point, not only for a
                // bad id.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, "Invalid database ID while deserializing"));
            }

            // The links may have changed, so the cached route is dropped.
            NcCacheManager.CacheManager.ClearCachedItem(Guid, Route_CacheKey);
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Deserialisation complete for LSP {0}: result = {1}", this, result);
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // An LSP that still has connections is never deleted. The error names its address and
            // connections.
            if (Connections.Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.LspCannotUnserializeLspHasConnectionConfigured, Address, ConnectionsString));
                return;
            }

            // Disposal runs before the row is deleted. The outcome of the delete is reported
            // through result.
            base.Dispose();

            database.DeleteLsp(transactionId, DatabaseId, ref result);
        }

        #endregion


        #region IEquatable

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type must be LSP, so an object of a derived type never equals an LSP.
            if (obj.GetType() != typeof(LSP))
                return false;
            return Equals((LSP)obj);
        }

        public bool Equals(LSP other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Protection and shareable flags, the connection set and the HQoS priority must all
            // match before the links are compared.
            if (IsProtectionLsp != other.IsProtectionLsp || IsShareableLsp != other.IsShareableLsp)
                return false;

            if (Connections.HaveSameContent(other.Connections) == false)
                return false;

            if (HQosApplicationPriority != other.HQosApplicationPriority)
                return false;

            // The links must match one by one in the same order. Labels, tunnel ids and
            // pseudowires are not compared.
            var isEqual = lspLinks.Count == other.lspLinks.Count;
            if (isEqual)
            {
                for (int i = 0; i < lspLinks.Count; i++)
                {
                    if (!lspLinks[i].Link.Equals(other.lspLinks[i].Link))
                    {
                        isEqual = false;
                        break;
                    }
                }
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            return ((lspLinks != null ? lspLinks.GetHashCode() : 0) * 397) ^ (pseudoWires != null ? pseudoWires.GetHashCode() : 0);
        }

        public override string ToString()
        {
            // Address uses this text, so the address follows the current end ports. With no links,
            // SourcePort throws.
            return $"LSP: {SourcePort} - {DestinationPort}";
        }

        #endregion IEquatable

        #region Load

        public Scenario LoadToNode(INode node, ref MethodResult result)
        {
            Scenario scen = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            // Only nodes on the route that have a CSM get commands. Any other node gets an empty
            // scenario.
            if (csm != null && Route.Contains(node))
            {
                scen.AddComment("LOAD: LSP from {0} to {1}, Shareable={2}, Prio={5} for {3} (LSR Nodes={4})", SourcePort, DestinationPort, IsShareableLsp, ConnectionsString, string.Join(", ", Route.Except(EdgeNodes)), UseHQos ? HQosApplicationPriority.ToString() : "-");
                scen.Combine(csm.CreateLsp(this.ToCreateLspData(node, ConnectionsString)));

                // A shared LSP with a BFD id also gets an ME/MEG, and only on its two end nodes.
                if (IsShareableLsp && BfdSessionId > 0)
                {
                    if (SourceNode == node || DestinationNode == node)
                    {
                        scen.AddComment("LOAD: LSP ME/MEG for {0}", ConnectionsString);
                        scen.Combine(csm.CreateMaintenanceEntityAndGroup(this.ToCreateCfmData()));
                    }
                }
            }

            return scen;
        }

        public Scenario LoadBfdToNode(INode node, ref MethodResult result)
        {
            Scenario scen = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            // BFD is loaded only when an id has been assigned, and only on the two end nodes.
            if (csm != null && BfdSessionId > 0)
            {
                if (SourceNode == node || DestinationNode == node)
                {
                    scen.AddComment("LOAD: LSP BFD from {0} to {1} [{2}]", SourcePort, DestinationPort, ConnectionsString);
                    scen.Combine(csm.CreateBfdSession(this.ToCreateCfmData()));
                }
            }

            return scen;
        }

        public Scenario UnloadFromNode(INode node, ref MethodResult result)
        {
            Scenario scen = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            if (csm != null && Route.Contains(node))
            {
                scen.AddComment("UNLOAD: LSP from Node {0} to Node {1}, Shareable={2}, Prio={5} for {3} (LSR Nodes={4})", SourceNodeId, DestinationNodeId, IsShareableLsp, ConnectionsString, string.Join(", ", Route.Except(EdgeNodes)), UseHQos ? HQosApplicationPriority.ToString() : "-");
                var removeLspData = this.ToRemoveLspData(node);
                // The order matters: the LSP is set admin-down, its WAN policers are removed, and
                // only then is the LSP itself removed.
                scen.Combine(csm.SetLspAdminStateDown(removeLspData));
                scen.Combine(RemoveWanPolicersForLsp(node, this));
                scen.Combine(csm.RemoveLsp(removeLspData));
            }

            return scen;
        }

        private Scenario RemoveWanPolicersForLsp(INode measuredNode, ILSP measLsp)
        {
            Scenario scen = new Scenario(measuredNode.Address, true);

            // Shared LSPs skip policer removal and return an empty scenario.
            if (IsShareableLsp)
                return scen;

            var csm = measuredNode.CSM;
            if (csm != null)
            {
                foreach (var link in measLsp.Links) // only use measured LSPs, where all LSPs are measured properly
                {
                    var port = link.GetPortInNode(measuredNode);
                    if (port != null)
                    {
                        // Checks priorities 0 to 7 and removes a policer only for those with
                        // nonzero bandwidth on that port.
                        for (int prio = 0; prio <= 7; prio++)
                        {
                            if (!measLsp.GetWanPortBandwidth(port, prio).Equals(BandwidthProfile.Empty))
                            {
                                WanPolicerConfigurationData policerCfg = new WanPolicerConfigurationData();
                                var lspData = measLsp.ToCreateLspData(measuredNode, measLsp.ConnectionsString);
                                policerCfg.LspTermination = lspData.GetInLabelConfigurationForPort(port);
                                policerCfg.TunnelIndex = lspData.Index;
                                policerCfg.Priority = prio;
                                scen.Combine(csm.RemoveWanPolicer(policerCfg));
                            }
                        }
                    }
                }
            }

            return scen;
        }

        public Scenario UnloadBfdFromNode(INode node, ref MethodResult result)
        {
            Scenario scen = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            if (csm != null && BfdSessionId > 0)
            {
                // On the end nodes the BFD session is removed first, then the maintenance entity,
                // and last the LSP is set admin-down.
                if (SourceNode == node || DestinationNode == node)
                {
                    scen.AddComment("UNLOAD: LSP BFD from {0} to {1} [{2}]", SourcePort, DestinationPort, ConnectionsString);
                    scen.Combine(csm.RemoveBfdConfiguration(BfdSessionId));

                    scen.AddComment("UNLOAD: LSP ME/MEG, Id={0}", BfdSessionId);
                    scen.Combine(csm.RemoveMaintenanceEntity(BfdSessionId));

                    scen.AddComment("UNLOAD: Set LSP state to NIS");
                    scen.Combine(csm.SetLspAdminStateDown(this.ToRemoveLspData(node)));
                }
            }

            return scen;
        }
        #endregion
    }
}
