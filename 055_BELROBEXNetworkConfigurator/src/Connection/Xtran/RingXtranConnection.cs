/*
 * Models a ring-shaped transport connection whose LSPs are protected by a RAPS service, either as
 * a master ring or as a subring hung off one. Node roles, ring priority, subring level and the
 * master's database id are kept as named properties registered at construction. The master
 * reference and the subring map are cached lazily from the owner's connection list. Creating a
 * ring by name also creates its RAPS service with the next free ring id, and enabling registers
 * that service. Load and unload wrap the base connection steps with RAPS pseudowire, VFI and VLAN
 * steps in a fixed order, and serializing or disposing a subring adds it to or removes it from its
 * master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.NetworkProtection.Erp;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class RingXtranConnection : XtranConnection, IRingXtranConnection
    {
        /// <summary>
        /// Subrings keyed by DatabaseId. The map is null until first use, is then built by
        /// LoadSubRings, and is afterwards kept current only through AddSubRing and RemoveSubRing.
        /// </summary>
        private Dictionary<int, IRingXtranConnection> subRings;
        /// <summary>
        /// Bounds of the ring priority range, 0 to 255, with 127 as the value RingPriorityProperty
        /// reports when none is stored.
        /// </summary>
        public const int MinRingPriority = 0;
        public const int MaxRingPriority = 255;
        public const int DefaultRingPriority = 127;
        /// <summary>
        /// Cached master ring. MasterRing fills it on first read by looking up
        /// MasterRingDatabaseId, and the private setter writes it together with that id.
        /// </summary>
        private IRingXtranConnection masterRing;

        /// <summary>
        /// Registers the five int properties. The accessors below find them by the implementing
        /// class's type name, so each typeof(...).Name used there must match a class registered
        /// here. Both constructors call this before anything reads the properties.
        /// </summary>
        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new ProtectNodeIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new NeighborNodeIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new MasterRingIdProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new SubRingLevelProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new RingPriorityProperty(), false));
        }

        /// <summary>
        /// Builds a ring from a stored database id. Unlike the named constructor, it creates no
        /// RAPS service.
        /// </summary>
        public RingXtranConnection(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
            InitProperties();
        }

        public RingXtranConnection(INetworkElementContainer nc, string name, NCDefinitions.TopologyTypes topologyType)
            : base(nc, name, topologyType)
        {
            InitProperties();
            // Needs the properties registered first, because the service is named from
            // ConnectionName and inserted into this connection.
            AddRapsService();
        }

        public IServiceRaps RapsService
        {
            // The first ServiceRaps among the connected services, or null when none is attached.
            get { return ConnectedServices.OfType<ServiceRaps>().FirstOrDefault(); }
        }

        private void AddRapsService()
        {
            // The result is local, so a failed construction or insertion is not reported to the
            // caller, and the connection is simply left without a RAPS service. Nothing happens
            // either when Owner is not a configurator or has no factory.
            var result = MethodResult.OK;
            var nc = Owner as INetworkConfigurator;
            if (nc != null && nc.ServiceFactory != null)
            {
                // The service name is the connection name plus "_RAPS"; the ConnectionName setter
                // keeps the two in step on a rename.
                var service = nc.ServiceFactory.ConstructNewService<ServiceRaps>(typeof(ServiceRaps).Name, nc, ConnectionName + "_RAPS", ref result);
                if (result.Success && service != null)
                {
                    // The ring id is assigned before the connection is inserted into the service.
                    service.RingId = NextFreeRingId;
                    service.InsertConnection(this, ref result);
                }
            }
        }

        private int NextFreeRingId
        {
            get
            {
                // Returns one more than the highest RingId among the owner's RAPS services, and
                // never less than 1. For existing ids 1 and 4 the result is 5, and with no
                // services it is 1. Gaps such as 2 and 3 are not reused.
                var ringId = 1;
                foreach (var raps in Owner.GetElements<ServiceRaps>())
                {
                    ringId = Math.Max(ringId, raps.RingId + 1);
                }

                return ringId;
            }
        }

        /// <summary>
        /// A ring node links to at most two neighbours, so two LSPs per node is the limit reported
        /// here.
        /// </summary>
        protected override int MaxNumberOfLSPsPerNode
        {
            get { return 2; }
        }

        public override void VerifyCorrectConnection(ICollection<ILSP> lsps, ICollection<INode> nodeList, ref MethodResult result)
        {
            // Base checks run first, and the LSP ring verifier runs whatever they found. The
            // topology checks below run only while the result is still successful.
            base.VerifyCorrectConnection(lsps, nodeList, ref result);

            var lspRingVerifier = new LspRingVerifier(this);
            lspRingVerifier.Verify(lsps, nodeList, ref result);

            if (result.Success)
            {
                // A master ring is checked as a closed ring. A subring is checked against its
                // master ring instead.
                if (!IsSubring)
                {
                    var ringConnectionVerifier = new RingConnectionVerifier();
                    ringConnectionVerifier.VerifyCorrectRingConnection(lsps, nodeList, result);
                }
                else
                {
                    var ringConnectionVerifier = new SubRingConnectionVerifier();
                    var masterRing = MasterRing;
                    ringConnectionVerifier.VerifyCorrectSubRingConnection(lsps, nodeList, masterRing, result);
                }
            }
        }

        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // The new-subring test is taken before base.Serialize, and the subring is added to its
            // master only after it. This way the master's map is keyed by the DatabaseId the
            // connection holds once stored, rather than by -1.
            var subRingCaseToHandle = false;

            if (IsSubring && Dirty && DatabaseId == -1)
            {
                subRingCaseToHandle = true;
            }

            base.Serialize(database, transactionId, ref result, serializationInfo);

            if (subRingCaseToHandle && MasterRing != null)
            {
                MasterRing.AddSubRing(this);
            }
        }

        public override IEnumerable<Address> GetOverlappedNodesWithConnection(IConnection connection)
        {
            // A master and its subrings, or two subrings of the same master, report an empty
            // overlap, so their shared nodes do not count as overlapping. Any other pairing falls
            // through to the base comparison.
            var ringXtranConnection = connection as IRingXtranConnection;
            if (ringXtranConnection != null && ConnectionIsRelatedAsParentOrChild(ringXtranConnection))
            {
                return new List<Address>();
            }
            return base.GetOverlappedNodesWithConnection(connection);
        }

        public override bool HasMissingDependentConnections(List<IConnection> selectedConnectionList)
        {
            if (base.HasMissingDependentConnections(selectedConnectionList))
            {
                return true;
            }

            // A master ring needs nothing beyond the base dependencies. A subring also depends on
            // the rings checked by the extension method.
            if (!IsSubring)
            {
                return false;
            }

            return this.HasConnectionMissingDependentConnections(selectedConnectionList);
        }

        /// <summary>
        /// Covers three cases: a subring and its master in either order, and two subrings that
        /// share a master. Two master rings are never related.
        /// </summary>
        private bool ConnectionIsRelatedAsParentOrChild(IRingXtranConnection connection)
        {
            if (IsSubring && !connection.IsSubring)
            {
                return MasterRing.Equals(connection);
            }

            if (!IsSubring && connection.IsSubring)
            {
                return connection.MasterRing.Equals(this);
            }

            if (IsSubring && connection.IsSubring)
            {
                return MasterRing.Equals(connection.MasterRing);
            }

            return false;
        }

        public IRingXtranConnection MasterRing
        {
            get
            {
                // The lookup runs until it finds something, so a null result is not cached and is
                // retried on every read. A connection with that id that is not a ring also yields
                // null.
                if (masterRing == null)
                {
                    var nc = Owner as INetworkConfigurator;
                    if (nc != null)
                    {
                        masterRing = nc.ConnectionList.FirstOrDefault(c => c.DatabaseId == MasterRingDatabaseId) as IRingXtranConnection;
                    }
                }

                return masterRing;
            }
            private set
            {
                // Storing the id lets the link be rebuilt after reload. Clearing stores 0, whereas
                // the property's default is -1.
                if (value != null)
                {
                    MasterRingDatabaseId = value.DatabaseId;
                }
                else
                {
                    MasterRingDatabaseId = 0;
                }
                masterRing = value;
            }
        }

        /// <summary>
        /// A null master is ignored without an error. The limit comes from the
        /// "MaxNumSubringsPerLogicalRing" setting: with a limit of 2 and a master already holding 2
        /// subrings, an error is added and the link is left unchanged. The master's map itself is
        /// only updated later, in Serialize.
        /// </summary>
        public void SetMasterRing(IRingXtranConnection masterRing, ref MethodResult result)
        {
            if (masterRing == null)
            {
                return;
            }

            var maxNumberOfSubRings = NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNumSubringsPerLogicalRing");
            if (masterRing.SubRings.Count() < maxNumberOfSubRings)
            {
                MasterRing = masterRing;
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingMaxNumberOfSubRingsReached));
            }
        }

        /// <summary>
        /// Backed by MasterRingIdProperty. Any error from the property access is discarded.
        /// </summary>
        private int MasterRingDatabaseId
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(MasterRingIdProperty).Name, ref result);
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(MasterRingIdProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Stored priority. It reads 127 until set, and the setter stores the value without
        /// checking it against the bounds above.
        /// </summary>
        public int RingPriority
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(RingPriorityProperty).Name, ref result);
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(RingPriorityProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Reads 1 until set. UpdateSubRingLevel recalculates and stores it.
        /// </summary>
        public int SubRingLevel
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(SubRingLevelProperty).Name, ref result);
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(SubRingLevelProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Copies the ring-specific state into wizard data after the base connection data. The
        /// label list is captured first and written back last, so the wizard ends with the labels
        /// it had before the ring fields were written.
        /// </summary>
        public override void RetrieveConnection(WCFWizardData wizardData)
        {
            base.RetrieveConnection(wizardData);

            var wizardDataWorker = new ConnectionWizardDataHandler(wizardData as ConnectionWizardData);
            var labelInformation = wizardDataWorker.LabelInformation.ToList();
            
            // Reading ProtectNode or NeighbourNode may store a default taken from the first LSP,
            // so this read can change the connection's properties.
            wizardDataWorker.ProtectNode = ProtectNode.Address;
            wizardDataWorker.NeighborNode = NeighbourNode.Address;
            wizardDataWorker.UseSharedLsps = UseSharedLsps;
            wizardDataWorker.RingPriority = RingPriority;

            // Only a ring with a resolvable master gets a master address and a subring level.
            if (MasterRing != null)
            {
                wizardDataWorker.MasterRing = MasterRing.Address;
                wizardDataWorker.WizardData.SetProperty("SubRingLevel", SubRingLevel);
            }

            wizardDataWorker.LabelInformation = labelInformation;

            var pwInfoList = new List<PseudowireInfo>();
            // Adds one RapsPseudowireInfo for each LSP that carries a pseudowire of the RAPS
            // service. LSPs without one are skipped, so the list can be shorter than LSPs or
            // empty.
            foreach (var lsp in LSPs)
            {
                var rapsPw = lsp.FindPseudowireForService(RapsService);
                if (rapsPw != null)
                {
                    var pwInfo = new RapsPseudowireInfo
                    {
                        PwName = rapsPw.PwName,
                        PseudowireId = rapsPw.PseudowireID,
                        LspId = rapsPw.UsedLSP.DatabaseId,
                        SourceAddress = rapsPw.SourceNode.Address,
                        SourceWanPortAddress = rapsPw.FromPort.Address,
                        DestinationAddress = rapsPw.DestinationNode.Address,
                        DestinationWanPortAddress = rapsPw.ToPort.Address,
                        TunnelId = lsp.DatabaseId,
                        TunnelAddressList = lsp.Connections.ToAddressList(),
                        LocalLabel = rapsPw.LocalLabel,
                        RemoteLabel = rapsPw.RemoteLabel,
                        SourcePwIndex = rapsPw.SourcePwIndex,
                        DestinationPwIndex = rapsPw.DestinationPwIndex,
                        Priority = RapsService.ServicePriority,
                        MaintenanceId = RapsService.GetMaintenanceIdForPseudoWire(rapsPw),
                        RingId = RapsService.RingId
                    };

                    pwInfoList.Add(pwInfo);
                }
            }
            wizardDataWorker.PseudoWires = pwInfoList;
        }

        public override ConnectionInfo ConnectionInfo
        {
            get
            {
                // Wraps the base info and adds the protect and neighbour node addresses. Either
                // address is null when its node is not found.
                return new RingConnectionInfo(base.ConnectionInfo)
                {
                    OwnerAddress = ProtectNode?.Address,
                    NeighbourAddress = NeighbourNode?.Address
                };
            }
        }

        public override void Enable(ref MethodResult result)
        {
            // After the base enable, each RAPS service is reserved on its nodes and its VLANs are
            // looked up.
            base.Enable(ref result);
            foreach (var service in ConnectedServices)
            {
                var raps = service as ServiceRaps;
                if (raps != null)
                {
                    service.ReserveService(GetInvolvedNodesToLoad(), ref result);
                    raps.FindVlans(ref result);
                    // The service is added to the owner only when the previous steps succeeded and
                    // no element with its address exists yet. Enabling again therefore does not
                    // add it twice.
                    if (result.Success && Owner.FindElement<IService>(service.Address) == null)
                    {
                        service.DoPostCreationActions(ref result);
                        Owner.AddElement(service, ref result);
                    }
                }
            }

            // BFD session ids are initialised for every LSP after the services are handled.
            foreach (var lsp in LSPs)
            {
                lsp.InitBfdSessionId();
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only that failure's error is
        /// added. The RAPS service counts as one connected service, so any second service blocks
        /// deletion. Next, each enabled protocol must allow auto removal, and finally no subring
        /// may depend on this ring.
        /// </summary>
        public override bool CanBeDeleted(ref MethodResult result)
        {
            if (ConnectedServices.Count > 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionCannotBeDeletedHasServices));
                return false;
            }
            foreach (var protocol in GetAllEnabledProtocols())
            {
                if (!protocol.CanBeAutoRemoved(this, ref result))
                {
                    return false;
                }
            }

            if (HasDependantSubRings())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingConnectionCannotBeDeletedHasSubRings));
                return false;
            }

            return true;
        }

        /// <summary>
        /// True for a master that has any subrings, or for a subring that other subrings attach to.
        /// </summary>
        private bool HasDependantSubRings()
        {
            return IsMasterWithSubrings || IsSubRingWithDependantSubRings;
        }

        private bool IsMasterWithSubrings
        {
            get
            {
                return !IsSubring && SubRings.Count() > 0;
            }
        }

        public IEnumerable<INode> RegularNodes
        {
            get
            {
                return GetRegularNodes(LSPs);
            }
        }

        public IEnumerable<INode> InterConnectedNodes
        {
            get
            {
                return GetInterConnectedNodes(LSPs);
            }
        }

        /// <summary>
        /// Edge nodes that appear in more than one LSP. For LSPs A-B, B-C and C-A every node
        /// appears twice, so all three are regular. For an open subring A-B, B-C only B is regular.
        /// </summary>
        private static List<INode> GetRegularNodes(List<ILSP> lsPs)
        {
            return lsPs.SelectMany(l => l.EdgeNodes).GroupBy(n => n).Where(n => n.Count() > 1).Select(n => n.Key).ToList();
        }

        /// <summary>
        /// Edge nodes that appear in exactly one LSP. In the open subring A-B, B-C these are A and
        /// C, the points where it meets other rings.
        /// </summary>
        private static List<INode> GetInterConnectedNodes(List<ILSP> lsPs)
        {
            return lsPs.SelectMany(l => l.EdgeNodes).GroupBy(n => n).Where(n => n.Count() == 1).Select(n => n.Key).ToList();
        }

        /// <summary>
        /// True when another subring of the same master has an interconnection node that is one of
        /// this subring's regular nodes, meaning that subring attaches onto this one.
        /// </summary>
        public bool IsSubRingWithDependantSubRings
        {
            get
            {
                if (!IsSubring)
                {
                    return false;
                }

                return MasterRing.SubRings.Where(c => c.DatabaseId != DatabaseId
                        && c != null && c.InterConnectedNodes.Intersect(RegularNodes).Count() > 0).Any();
            }
        }

        public override string ConnectionName
        {
            get { return base.ConnectionName; }
            set
            {
                // Both the comparison and the service are read before the base setter runs. The
                // RAPS service is renamed only on a real change.
                var changeOfConnectionName = (ConnectionName != value);
                var rapsService = RapsService;
                base.ConnectionName = value;
                if (changeOfConnectionName && rapsService != null)
                {
                    rapsService.ServiceName = value + "_RAPS";
                }
            }
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Unserializing Xtran Connection (id={0})", DatabaseId);
            // Only a stored connection is unserialized. When exactly one service is attached, it
            // is deleted through the configurator first, and the base step then runs only if that
            // deletion succeeded.
            if (DatabaseId != -1)
            {
                // Delete Service and hence the Connection
                if (ConnectedServices.Count == 1)
                {
                    var nc = Owner as NetworkConfigurator;
                    nc?.DeleteService(ConnectedServices.First(), ref result, false, true);
                }

                if (result.Success)
                {
                    base.Unserialize(database, transactionId, ref result);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated calls do nothing. A stored subring removes itself from its
            // master's map before the base dispose runs, and the flag is set last.
            if (IsDisposed == false)
            {
                if (disposing && DatabaseId != -1)
                {
                    if (IsSubring)
                    {
                        MasterRing.RemoveSubRing(this);
                    }
                }

                base.Dispose(disposing);
                IsDisposed = true;
            }
        }

        /// <summary>
        /// -1 means no protect node has been chosen. ProtectNode then fills in the first LSP's
        /// source node.
        /// </summary>
        private class ProtectNodeIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return -1;
            }
        }
        
        public int ProtectNodeId
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ProtectNodeIdProperty).Name, ref result);
            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(ProtectNodeIdProperty).Name, value, ref result);
            }
        }

        public bool IsSubring
        {
            get
            {
                return TopologyType == NCDefinitions.TopologyTypes.SubRing;
            }
        }

        /// <summary>
        /// On first read with no stored node, the first LSP's source node id is stored. With no
        /// LSPs the id stays -1 and the lookup is made with -1.
        /// </summary>
        public INode ProtectNode
        {
            get
            {
                if (ProtectNodeId == -1)
                {
                    ProtectNodeId = this.LSPs.FirstOrDefault()?.SourceNodeId ?? -1;
                }
                return Owner.GetNode(ProtectNodeId);
            }
        }

        private class NeighborNodeIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return -1;
            }
        }

        public int NeighbourNodeId
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(NeighborNodeIdProperty).Name, ref result);
            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(NeighborNodeIdProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Mirrors ProtectNode, using the first LSP's destination node id as the default neighbour.
        /// </summary>
        public INode NeighbourNode
        {
            get
            {
                if (NeighbourNodeId == -1)
                {
                    NeighbourNodeId = this.LSPs.FirstOrDefault()?.DestinationNodeId ?? -1;
                }
                return Owner.GetNode(NeighbourNodeId);
            }
        }

        /// <summary>
        /// The pair is accepted only if some LSP runs between the two nodes. Otherwise an error is
        /// added and both ids keep their previous values. Both ids are written together.
        /// </summary>
        public void SetProtectAndNeighborNode(INode protectNode, INode neighborNode, ref MethodResult result)
        {
            if (LSPs.Any(lsp => lsp.IsBetweenNodes(protectNode, neighborNode)) == false)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtectAndNeighborNodeCombination, protectNode, neighborNode));
                return;
            }
            ProtectNodeId = protectNode.NodeId;
            NeighbourNodeId = neighborNode.NodeId;
        }

        /// <summary>
        /// Returns the first LSP joining the protect and neighbour nodes in either direction, or
        /// null when none does. Reading the two nodes may store their defaults.
        /// </summary>
        public ILSP ProtectLSP
        {
            get
            {
                ILSP retLsp = null;
                var protectNode = ProtectNode;
                var neighborNode = NeighbourNode;
                foreach (var lsp in LSPs)
                {
                    if ((lsp.SourceNode == protectNode && lsp.DestinationNode == neighborNode) || 
                        (lsp.DestinationNode == protectNode && lsp.SourceNode == neighborNode))
                    {
                        retLsp = lsp;
                        break;
                    }
                }

                return retLsp;
            }
        }

        /// <summary>
        /// -1 is the value before any master is set, while clearing the master stores 0. Neither
        /// value normally matches a stored connection.
        /// </summary>
        private class MasterRingIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return -1;
            }
        }

        private class RingPriorityProperty : NCPropertyImplementation<int>
        {
            /// <summary>
            /// The ring priority default, 127.
            /// </summary>
            public override int GetDefaultValue()
            {
                return DefaultRingPriority;
            }
        }

        private class SubRingLevelProperty : NCPropertyImplementation<int>
        {
            /// <summary>
            /// A subring level reads 1 until it is calculated.
            /// </summary>
            public override int GetDefaultValue()
            {
                return 1;
            }
        }

        public IEnumerable<IRingXtranConnection> SubRings
        {
            get
            {
                // The map is built on first read. Later changes made outside AddSubRing and
                // RemoveSubRing are not picked up.
                if (subRings == null)
                {
                    LoadSubRings();
                }

                return subRings.Values;
            }
        }

        /// <summary>
        /// Collects every ring connection of the owner whose MasterRing equals this ring. Reading
        /// each candidate's MasterRing may trigger its own lookup. ToDictionary throws if two such
        /// subrings share a DatabaseId, for example two that are still unsaved at -1.
        /// </summary>
        private void LoadSubRings()
        {
            var nc = Owner as NetworkConfigurator;
            subRings = nc.ConnectionList.Where(c => (c is IRingXtranConnection)
                    && Equals(((IRingXtranConnection)c).MasterRing)).Select(
                            c => c as IRingXtranConnection).ToDictionary(c => c.DatabaseId, c => c);
        }

        public override Scenario LoadToNode(INode node, ref MethodResult result)
        {
            // The base connection scenario comes first. Then, for each RAPS service that involves
            // the node, steps are appended in order: pre-pseudowire, VFI, connection-to-service,
            // VLAN interfaces, post-pseudowire.
            Scenario scenario = base.LoadToNode(node, ref result);
            foreach (var service in ConnectedServices)
            {
                if (service is ServiceRaps && service.GetInvolvedNodesToLoad().Contains(node))
                {
                    var scenarioCreator = service.GetScenarioCreator();

                    scenario.Combine(scenarioCreator.PrePseudowireLoad(node));
                    scenario.Combine(scenarioCreator.CreateVfi(node));
                    scenario.Combine(LoadConnectionToService(service, node, ref result));
                    scenario.Combine(scenarioCreator.SetVlanInterfaces(node));
                    scenario.Combine(scenarioCreator.PostPseudowireLoad(node));
                }
            }

            return scenario;
        }

        public override Scenario UnloadFromNode(INode node, INetworkConfigurator nc, ref MethodResult result)
        {
            // Ring-specific teardown goes before the base unload. It runs only when the node has a
            // CSM, a RAPS service exists, and the node belongs to this connection.
            var scenario = new Scenario(node.Address, true);

            var csm = node.CSM;

            if (csm != null && RapsService != null && ConnectedNodes.Contains(node))
            {
                scenario.AddComment("UNLOAD {0}, UseSharedLsps={1}", Address, UseSharedLsps);

                scenario.Combine(SetLspPortsAdminStateDown(node, ref result));
                // The ERPS data pseudowire settings for the ring id are sent with two empty lists.
                scenario.Combine(csm.DataPwOnErps(RapsService.RingId, new List<int>(), new List<int>()));

                var scenarioCreator = RapsService.GetScenarioCreator();

                // Reverses the load order: pre-unload, pseudowire removal, VFI deletion, then
                // post-unload.
                scenario.Combine(scenarioCreator.PrePseudowireUnload(node, nc));
                scenario.Combine(UnloadConnectionFromService(RapsService, node, ref result));
                scenario.Combine(scenarioCreator.DeleteVfi(node));
                scenario.Combine(scenarioCreator.PostPseudowireUnload(node, null));
            }

            scenario.Combine(base.UnloadFromNode(node, nc, ref result));
            return scenario;
        }

        /// <summary>
        /// Without a CSM an error is added and an empty scenario is returned.
        /// </summary>
        private Scenario SetLspPortsAdminStateDown(INode node, ref MethodResult result)
        {
            var scenario = new Scenario(node.Address, true);

            var csm = node.CSM;
            if (csm != null)
            {
                // BFD configuration is removed for every private LSP before any LSP is set down.
                foreach (var lsp in this.LSPs.PrivateLsps())
                {
                    scenario.Combine(csm.RemoveBfdConfiguration(lsp.BfdSessionId));
                }

                // Protection LSPs sort with key 1 and others with key 2, so protection LSPs
                // through the node are set down first.
                foreach (var lsp in this.LSPs.PrivateLsps().OrderBy(lsp => lsp.IsProtectionLsp ? 1 : 2))
                {
                    if (lsp.Route.Contains(node))
                    {
                        scenario.Combine(csm.SetLspAdminStateDown(lsp.ToRemoveLspData(node)));
                    }
                }

                // The RAPS pseudowire interfaces on the node are set down last.
                foreach (var data in GetPseudoWiresForService(RapsService, node, true).Select(pw => pw.LoadToNode(node)).ToList())
                {
                    scenario.Combine(csm.SetPwInterfaceDown(data));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noConfiguredCSMFound, node.Address));
            }

            return scenario;
        }

        public override bool IsProtectiveInNode(INode node, ICollection<ILSP> lsps)
        {
            // The given list is merged with the ring's own LSPs, which are added by reference only
            // when missing. The node is protective if it is the source or destination of any LSP
            // in the merged list.
            var internalLspList = lsps.ToList();

            // That is needed. We need to consider all LSPs of the ring (which are inside of this object). 
            foreach (var lspInner in LSPs)
            {
                if (!internalLspList.ContainsReference(lspInner))
                {
                    internalLspList.Add(lspInner);
                }
            }

            var retVal = false;
            foreach (var lsp in internalLspList)
            {
                if (lsp.SourceNode == node || lsp.DestinationNode == node)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        public override Scenario UnloadConnectionFromService(IService service, INode node, ref MethodResult result)
        {
            var scenario = base.UnloadConnectionFromService(service, node, ref result);

            var csm = node.CSM;
            if (csm != null && service == RapsService)
            {
                // Only the RAPS service also gets its VLAN removed on the node. Any other service
                // gets just the base scenario.
                scenario.Combine(csm.RemoveVlan(RapsService.GetVlanIdForElement(node), 0));
            }
            return scenario;
        }
        public override Scenario FixNodeMismatchesConnectionModify(INode node, IXtranConnection measuredConnection, ref MethodResult result)
        {
            // After the base fix, the ring priority is compared on connected nodes when the result
            // is still successful. If the measured connection is not a ring, the nullable
            // comparison is unequal, so the priority is written. A stored 127 against a measured
            // 100 writes 127.
            var scenario = base.FixNodeMismatchesConnectionModify(node, measuredConnection, ref result);

            var csm = node.CSM;
            if (csm != null && result.Success && ConnectedNodes.Contains(node))
            {
                var ringXtranConnection = measuredConnection as IRingXtranConnection;
                if (RingPriority != (ringXtranConnection?.RingPriority))
                {
                    scenario.Combine(csm.ModifyRingPriority(RapsService.RingId, RingPriority));
                }
            }
            return scenario;
        }

        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            // Locking on this instance serializes concurrent monitoring reads of the same ring.
            lock (this)
            {
                var monitoringData = new RingConnectionMonitoringData();

                var monitoringDataHandler = new RingConnectionMonitoringDataHandler(monitoringData);
                AddRingPropertiesToHandler(monitoringDataHandler);
                AddTunnelPropertiesToHandler(monitoringDataHandler);
                AddPseudoWirePropertiesForServiceToHandler(monitoringDataHandler, RapsService);

                return monitoringData;
            }
        }

        private void AddRingPropertiesToHandler(RingConnectionMonitoringDataHandler dataHandler)
        {
            // The ring name is "0." followed by the ring id, so ring id 3 gives "0.3".
            var ringName = $"0.{RapsService.RingId}";
            foreach (Node node in ((IService)RapsService).AllInvolvedNodes)
            {
                // A ring entry is added only for nodes whose CSM supports ring monitoring. The
                // translation entry is added for every involved node.
                var ringCapableElement = node.CSM as IRingConnectionCapableElement;
                if (ringCapableElement != null)
                {
                    dataHandler.AddRing(ringCapableElement, ringName, node.Address);
                }

                dataHandler.AddTranslation(node.Address, ConnectionMonitoringDataHandler.TranslationTypes.PseudoWireInterfaces, 0, "None");
            }
        }

        /// <summary>
        /// Connection caches are cleared in parallel first. Ports on the ring's own nodes are
        /// collected, and ports elsewhere get their bandwidth added at once. With ring-node
        /// profiles 10, 20 and 5, the 20 is removed, and the remaining sum of 15 is converted and
        /// added once.
        /// </summary>
        public override void AddQosLspDefaultsForService(IService service, int packetSize)
        {
            var oneTimeList = new List<BandwidthProfile>();
            BandwidthProfile maxUntaggedProfile = null;

            Parallel.ForEach(service.ConnectionList, connection => { connection.ClearCache(); });

            var qosPorts = service.InsertedPorts.Where(p => p.QosConfigurable);
            foreach (var port in qosPorts)
            {
                var qosPort = service.GetQosPortToUse(port);
                var acBwProfile = service.GetPortBandwidthProfile(qosPort);

                if (ConnectedNodes.Contains(qosPort.Node))
                {
                    oneTimeList.Add(acBwProfile);
                    // Among ports on the ring's own nodes, the largest profile by CompareTo is
                    // taken out. The remaining profiles are summed into one shared amount, which
                    // is then added to every RAPS pseudowire.
                    if (maxUntaggedProfile == null || acBwProfile.CompareTo(maxUntaggedProfile) > 0)
                    {
                        maxUntaggedProfile = acBwProfile;
                    }
                }
                else
                {
                    // A port off the ring adds its own converted bandwidth to the pseudowires
                    // straight away.
                    var networkBandwidth = acBwProfile.ToNetworkBandwidth(packetSize, service.ServiceRelatedOverhead);
                    AddQosLspDefaultsForAc(service, qosPort, networkBandwidth);
                }
            }

            // When no QoS port lies on the ring's nodes, the maximum is null and nothing is
            // removed. An empty profile is then still passed on below.
            oneTimeList.Remove(maxUntaggedProfile);

            var oneTimeProfile = new BandwidthProfile();
            foreach (var profile in oneTimeList)
            {
                oneTimeProfile = oneTimeProfile.Add(profile);
            }
            var networkBandwidthOneTime = oneTimeProfile.ToNetworkBandwidth(packetSize, service.ServiceRelatedOverhead);

            AddQosLspDefaultsForAc(service, null, networkBandwidthOneTime);
        }

        /// <summary>
        /// Keeps only those given nodes that belong to this ring or to a ring naming it as master,
        /// with each node listed once.
        /// </summary>
        public List<INode> GetInterConnectionNodes(ICollection<INode> nodes)
        {
            var allNodes = GetAllNodesForMasterAndSubRings();
            var interconnectNodes = new List<INode>();
            foreach (var node in nodes)
            {
                if (allNodes.Contains(node))
                {
                    interconnectNodes.AddIfNotInList(node);
                }
            }

            return interconnectNodes;
        }

        public List<INode> GetAllNodesForMasterAndSubRings()
        {
            return GetAllNodesForMasterAndSubRings(null);
        }

        /// <summary>
        /// Matching is on this connection's Guid, so the set is this ring plus the rings whose
        /// master is this ring. A restriction list narrows that set further. Connected nodes are
        /// gathered in order without duplicates.
        /// </summary>
        public List<INode> GetAllNodesForMasterAndSubRings(List<IConnection> restrictionList)
        {
            var allNodes = new List<INode>();
            var connectionsInMasterAndSubRings = (Owner as NetworkConfigurator).ConnectionList.Where(c =>
                (c is RingXtranConnection) &&
                (((c as RingXtranConnection).MasterRing != null && (c as RingXtranConnection).MasterRing.Guid.Equals(Guid) ||
                (c as RingXtranConnection).Guid.Equals(Guid))));

            if (restrictionList != null)
            {
                connectionsInMasterAndSubRings = connectionsInMasterAndSubRings.Where(c => restrictionList.Contains(c)).ToList();
            }

            foreach (var connection in connectionsInMasterAndSubRings)
            {
                foreach (var node in connection.ConnectedNodes)
                {
                    allNodes.AddIfNotInList(node);
                }
            }
            return allNodes;
        }

        /// <summary>
        /// Loads the map if needed, then removes the entry for that DatabaseId. An absent entry is
        /// ignored.
        /// </summary>
        public void RemoveSubRing(IRingXtranConnection ringXtranConnection)
        {
            if (subRings == null)
            {
                LoadSubRings();
            }

            if (subRings.ContainsKey(ringXtranConnection.DatabaseId))
            {
                subRings.Remove(ringXtranConnection.DatabaseId);
            }
        }

        /// <summary>
        /// The calculator is resolved from the IoC container on every call, and its result replaces
        /// the stored level.
        /// </summary>
        public void UpdateSubRingLevel()
        {
            var subRingLevelCalculator = IoContainer.Container.GetInstanceOf<ISubRingLevelCalculator>();
            var subringLevel = subRingLevelCalculator.CalculateSubRingLevel(this);
            SubRingLevel = subringLevel;
        }

        /// <summary>
        /// Among the master and all its subrings, returns those whose regular nodes include any of
        /// the given nodes. The sequence is lazy and is evaluated when enumerated.
        /// </summary>
        public IEnumerable<IRingXtranConnection> GetConnectionsThatUseInterconnectedNodesAsRegularNodes(IEnumerable<INode> interConnectedNodes)
        {
            return MasterRingAndAllSubRings
                .Where(s => s.RegularNodes.Intersect(interConnectedNodes).Count() > 0);
        }

        private List<IRingXtranConnection> MasterRingAndAllSubRings
        {
            get
            {
                List<IRingXtranConnection> connections;
                // A subring's family comes from its master's map, which includes this subring and
                // its siblings, with the master appended. A master lists its own subrings and then
                // itself.
                if (IsSubring)
                {
                    connections = MasterRing.SubRings.ToList();
                    connections.Add(MasterRing);
                }
                else
                {
                    connections = SubRings.ToList();
                    connections.Add(this);
                }

                return connections;
            }
        }

        public IEnumerable<IRingXtranConnection> GetConnectionsThatUseCurrentInterconnectedNodesAsRegularNodes()
        {
            return GetConnectionsThatUseInterconnectedNodesAsRegularNodes(InterConnectedNodes);
        }

        /// <summary>
        /// Loads the map if needed. A second add with the same DatabaseId keeps the first entry.
        /// </summary>
        public void AddSubRing(IRingXtranConnection ringXtranConnection)
        {
            if (subRings == null)
            {
                LoadSubRings();
            }

            if (!subRings.ContainsKey(ringXtranConnection.DatabaseId))
            {
                subRings.Add(ringXtranConnection.DatabaseId, ringXtranConnection);
            }
        }

        /// <summary>
        /// Adds the profile to the forward and reverse policer and shaper of each LSP pseudowire
        /// that belongs to the service. The additions accumulate, so each call raises the totals
        /// again. Any error is left in a local result.
        /// </summary>
        protected override void AddQosLspDefaultsForAc(IService service, INCPort port, BandwidthProfile bwProfile)
        {
            foreach (var lsp in LSPs)
            {
                var pw = lsp.FindPseudowireForService(service);
                if (pw != null)
                {
                    var result = MethodResult.OK;

                    pw.SetPolicerGrossBandwidthParameters(
                        pw.ForwardPolicerGrossBandwidthProfile.Add(bwProfile),
                        pw.ReversePolicerGrossBandwidthProfile.Add(bwProfile),
                        service.ServicePriority, ref result);

                    pw.SetShaperGrossBandwidthParameters(
                        pw.ForwardShaperGrossBandwidthProfile.Add(bwProfile),
                        pw.ReverseShaperGrossBandwidthProfile.Add(bwProfile), ref result);
                }
            }
        }
    }
}
