/*
 * Tracks one monitored connection as a set of LSPs, ports and services, and turns their states
 * into three alarm states. Initialize builds the LSP map from wizard data. It reuses shareable
 * LSPs already held by other connections and pairs protection LSPs with their primaries.
 * AddNodesInit must follow it, because it looks tunnels up in that map and creates pseudowire
 * status rows on node controller cards. The two update methods raise or clear alarms and then
 * refresh each service. Cleanup and PrepareForRemoval undo the monitoring rows and the links to
 * LSPs and ports.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkMonitor
{
    public class Connection : MonitoredElement
    {

        #region Members

        /// <summary>
        /// Each of the three alarm states is created with this connection as its owner and lives as
        /// long as the connection; GetLocalAlarmSeverity combines them.
        /// </summary>
        private LSPMinorOperStateAlarmState lspMinorOperStateAlarmState;
        private LSPMajorOperStateAlarmState lspMajorOperStateAlarmState;
        private ExternalLanConnectionAlarmState extLanOperStateAlarmState;
        private ConnectionMonitoringDataHandler monitoringDataHandler;
        private ThreadsafeList<Port> ports = new ThreadsafeList<Port>();
        private ThreadsafeList<Service> services = new ThreadsafeList<Service>();
        private Dictionary<string, LSP> lsps = new Dictionary<string, LSP>();
        /// <summary>
        /// Has IsAdmin and IsTrusted set, and is passed to the element manager whenever pseudowire
        /// property rows are created or deleted.
        /// </summary>
        private Cookie trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };

        #endregion

        #region Constructor

        public Connection(Address address)
            : base(address)
        {
            lspMinorOperStateAlarmState = new LSPMinorOperStateAlarmState(this);
            lspMajorOperStateAlarmState = new LSPMajorOperStateAlarmState(this);
            extLanOperStateAlarmState = new ExternalLanConnectionAlarmState(this);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Each service added here has UpdateLocalAlarmSeverity called at the end of both update
        /// methods.
        /// </summary>
        public void AddService(Service service)
        {
            services.Add(service);
        }

        public ThreadsafeList<Service> Services => services;

        /// <summary>
        /// Returns the highest severity among the minor LSP, major LSP and external LAN states, so
        /// a raised major wins over a raised minor.
        /// </summary>
        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            return NetworkMonitorAlarmStateBase.FindHighestSeverity(lspMinorOperStateAlarmState, lspMajorOperStateAlarmState, extLanOperStateAlarmState);
        }

        /// <summary>
        /// Mesh and ring count running LSPs (CombinedState true): one running sets couldRun1, two
        /// or more sets couldRun2. Other topologies look at each running LSP: a protected one sets
        /// couldRun2 and an unprotected one sets couldRun1. For example, a ring with three LSPs of
        /// which two run gives runningCount 2, so the major state is raised and the minor state is
        /// cleared.
        /// </summary>
        public override void UpdateLocalAlarmSeverity()
        {
            bool couldRun1 = false;
            bool couldRun2 = false;
            if (Topology == NCDefinitions.TopologyTypes.Mesh || Topology == NCDefinitions.TopologyTypes.Ring)
            {
                int runningCount = 0;
                foreach (LSP l in lsps.Values)
                {
                    if (l.CombinedState)
                    {
                        runningCount++;
                    }
                }
                if (runningCount == 1)
                {
                    couldRun1 = true;
                }
                else if (runningCount >= 2)
                {
                    couldRun2 = true;
                }

            }
            else
            {
                foreach (LSP l in lsps.Values)
                {
                    if (l.CombinedState)
                    {
                        if (l.ProtectedState)
                        {
                            couldRun2 = true;
                        }
                        else
                        {
                            couldRun1 = true;
                        }
                    }
                }
            }
            // couldRun2 is checked first, so it wins when both flags are set; at most one of the
            // two LSP states stays raised.
            if (couldRun2)
            {
                lspMinorOperStateAlarmState.Clear();
                lspMajorOperStateAlarmState.Raise();
            }
            else if (couldRun1)
            {
                lspMajorOperStateAlarmState.Clear();
                lspMinorOperStateAlarmState.Raise();
            }
            else
            {
                lspMinorOperStateAlarmState.Clear();
                lspMajorOperStateAlarmState.Clear();
            }
            // Services refresh after the LSP states change, because their own severity may read
            // these states.
            foreach (Service s in services)
            {
                s.UpdateLocalAlarmSeverity();
            }
        }

        /// <summary>
        /// Raises the external LAN state as soon as one external port reports any severity other
        /// than None, and clears it when no such port exists, which includes having no ports.
        /// </summary>
        public void UpdateExtLanOperState()
        {
            bool working = true;
            foreach (Port p in ports)
            {
                if (p.IsExternalPort && p.GetLocalAlarmSeverity() != AlarmSeverity.None)
                {
                    extLanOperStateAlarmState.Raise();
                    working = false;
                    break;
                }
            }
            if (working)
            {
                extLanOperStateAlarmState.Clear();
            }
            foreach (Service s in services)
            {
                s.UpdateLocalAlarmSeverity();
            }
        }

        /// <summary>
        /// The wizard data is cast with as, so data of another type passes null to the handler.
        /// </summary>
        public void Initialize(WCFWizardData wizardData)
        {
            ConnectionWizardDataHandler xtranConnData = new ConnectionWizardDataHandler(wizardData as ConnectionWizardData);
            Topology = xtranConnData.XTRANConnectionInfo.TopologyType;
            foreach (LSPInfo lspInfo in xtranConnData.XTRANConnectionInfo.LSPs)
            {
                MethodResult result = MethodResult.OK;
                // Both lookups share one result, and it is not inspected here.
                Port sourcePort = NetworkMonitor.GetElement<Port>(lspInfo.SourcePort, ref result);
                Port destinationPort = NetworkMonitor.GetElement<Port>(lspInfo.DestinationPort, ref result);

                LSP lsp = null;
                bool isReused = false;
                if (lspInfo.IsShareableLsp)
                {
                    // Looks for the same LspId among every connection's LSPs. Distinct merges
                    // entries that are equal by LSP's own equality. SingleOrDefault throws if two
                    // different matches remain.
                    lsp = NetworkMonitor.Connections.Values.SelectMany(c => c.Lsps).Distinct().SingleOrDefault(lsp1 => lsp1.LspId == lspInfo.LspId);
                    isReused = lsp != null;
                }
                if (lsp == null)
                {
                    lsp = new LSP(lspInfo.LspId,
                        lspInfo.IsShareableLsp,
                        this,
                        sourcePort,
                        destinationPort,
                        lspInfo.Links,
                        lspInfo.SwitchNodes,
                        lspInfo.EdgeNodes);
                }
                // Registers this connection on the LSP, whether it was reused or newly created.
                lsp.AddConnection(this);
                // EdgeNodes needs at least two entries, or the indexing throws.
                string key = $"{lspInfo.TunnelId}.{(lspInfo.IsProtection ? 2 : 1)}.{lspInfo.EdgeNodes[0].Id}.{lspInfo.EdgeNodes[1].Id}";
                // A different LSP already stored under the same key is detached from this
                // connection, prepared for removal and dropped, so the new one can take the key.
                if (lsps.ContainsKey(key) && !lsps[key].EqualTo(lsp))
                {
                    lsps[key].RemoveConnection(this);
                    lsps[key].PrepareToRemove();
                    lsps.Remove(key);
                }
                // When the same LSP is already stored under the key, nothing is added or linked
                // again.
                if (!lsps.ContainsKey(key))
                {
                    lsps.AddIfNotExists(key, lsp);
                    // Only a newly created protection LSP is cross-linked. The primary with the
                    // same tunnel and edge nodes (N = 1) must already be in the map, so primaries
                    // must come earlier in the wizard list, or the lookup throws
                    // KeyNotFoundException.
                    if (lspInfo.IsProtection && !isReused)
                    {
                        // primary/backup lsps are added on the fly
                        string primaryLspKey = $"{lspInfo.TunnelId}.{1}.{lspInfo.EdgeNodes[0].Id}.{lspInfo.EdgeNodes[1].Id}";
                        // Links both ways, so each of the pair knows the other.
                        lsp.AddProtectedLsp(lsps[primaryLspKey]);
                        lsps[primaryLspKey].AddProtectedLsp(lsp);
                    }
                }
            }
            // Links every ordered pair of distinct LSPs; three LSPs give six AddProtectedLsp
            // calls.
            if (xtranConnData.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.Mesh)
            {
                // in case of network restoration, all tunnels are protected by each other. We can't rely on the primary/backup flag for resoration topologies
                foreach (LSP l1 in lsps.Values)
                {
                    foreach (LSP l2 in lsps.Values)
                    {
                        if (l1 != l2)
                        {
                            l1.AddProtectedLsp(l2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null data does nothing and leaves any earlier monitoring handler in place.
        /// </summary>
        public void AddNodesInit(ConnectionMonitoringData monitoringProperties)
        {
            MethodResult result = MethodResult.OK;
            if (monitoringProperties != null)
            {
                this.monitoringDataHandler = new ConnectionMonitoringDataHandler(monitoringProperties);
                foreach (ConnectionMonitoringDataTunnel tunnel in this.monitoringDataHandler.Tunnels)
                {
                    // Each tunnel id must already be a key in the map built by Initialize, or the
                    // indexer throws KeyNotFoundException.
                    lsps[tunnel.TunnelId].TunnelOperationalStatus = tunnel.OperStatusProp;
                    lsps[tunnel.TunnelId].AddNode(tunnel.ElementAddress);
                }
                foreach (ConnectionMonitoringDataPseudoWire pw in this.monitoringDataHandler.PseudoWires)
                {
                    // Nodes is rebuilt from the ports on every access; SingleOrDefault throws if
                    // two nodes match the address.
                    Node node = Nodes.SingleOrDefault(n => n.ElementAddress.Equals(pw.NodeAddress));
                    // A node that is not found, or that has no monitorable active controller card,
                    // yields null, and that pseudowire is skipped.
                    IMonitoredElement body = node?.GetActiveControllerCard(ref result) as IMonitoredElement;
                    if (body != null)
                    {
                        // Creates a measured row in the pseudowire's status table on the
                        // controller card; Cleanup deletes the same row.
                        node.ElementManager.CreatePropertyTableRow(body.ElementAddress, pw.OperStatus.TableName, pw.RowIndex, Selection.Measured, trustedCookie, out result);
                    }
                }
            }
        }

        /// <summary>
        /// monitoringDataHandler is set only by AddNodesInit with non-null data; before that the
        /// pseudowire loop is skipped.
        /// </summary>
        public void Cleanup(List<INode> nodesToRemove)
        {
            MethodResult result = MethodResult.OK;
            foreach (INode n in nodesToRemove)
            {
                MethodResult result2 = MethodResult.OK;
                // Only child cards that implement ICSM are considered.
                List<ICSM> csms = n.GetChildren<Card>(ref result2).OfType<ICSM>().ToList();
                foreach (LSP lsp in lsps.Values)
                {
                    // Only CSMs that appear among the keys of this LSP's CSMs, that is CSMs
                    // monitoring the LSP, are asked to clean it up.
                    foreach (ICSM csm in csms.Intersect(lsp.CSMs.Keys))
                    {
                        csm.CleanupLSPMonitoring(lsp);
                    }
                }
                if (this.monitoringDataHandler == null)
                {
                    continue;
                }
                foreach (ConnectionMonitoringDataPseudoWire pw in this.monitoringDataHandler.PseudoWires)
                {
                    // Deletes rows only for pseudowires on the node being removed, with the same
                    // table, row index and cookie used at creation.
                    if (pw.NodeAddress.Equals(n.ElementAddress))
                    {
                        IMonitoredElement body = n?.GetActiveControllerCard(ref result) as IMonitoredElement;
                        if (body != null)
                        {
                            n.ElementManager.DeletePropertyTableRow(body.ElementAddress, pw.OperStatus.TableName, pw.RowIndex, Selection.Measured, trustedCookie, out result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set by Initialize; before that it holds the enum's default value.
        /// </summary>
        public NCDefinitions.TopologyTypes Topology { get; private set; }

        /// <summary>
        /// Collects the parent nodes of the connection's ports through AddIfNotInList, so ports on
        /// the same node add that node only once.
        /// </summary>
        public List<Node> Nodes
        {
            get
            {
                List<Node> nodes = new List<Node>();
                foreach (Port port in ports)
                {
                    nodes.AddIfNotInList(port.GetParent<Node>());
                }
                return nodes;
            }
        }

        /// <summary>
        /// Returns a new list of the map's values, so callers cannot change the map through it;
        /// Initialize reads other connections' LSPs this way.
        /// </summary>
        public List<LSP> Lsps => new List<LSP>(lsps.Values);

        /// <summary>
        /// Detaches this connection from its LSPs and ports and clears all three alarms; the
        /// connection's own collections are left as they are.
        /// </summary>
        public void PrepareForRemoval()
        {
            foreach (LSP l in lsps.Values)
            {
                l.RemoveConnection(this);
            }
            foreach (Port p in ports)
            {
                p.RemoveConnection(this);
            }
            lspMinorOperStateAlarmState.Clear();
            lspMajorOperStateAlarmState.Clear();
            extLanOperStateAlarmState.Clear();
        }

        public List<Port> Ports => ports.ToList(false);

        /// <summary>
        /// Links both sides: the port learns about the connection as well as the connection about
        /// the port.
        /// </summary>
        public void AddPort(Port port)
        {
            port.AddConnection(this);
            ports.Add(port);
        }

        public void RemovePort(Port port)
        {
            port.RemoveConnection(this);
            ports.Remove(port);
        }


        /// <summary>
        /// returns all measurements that use other monitored elements inside this connection (eg. ports of nodes, nodes individually)
        /// </summary>
        public List<IMeasurement> LinkedMeasurements
        {
            get
            {
                List<IMeasurement> result = new List<IMeasurement>();
                foreach (IMeasurement m in NetworkMonitor.Measurements.Values)
                {
                    if (m.IsMonitoring(this))
                    {
                        result.Add(m);
                    }
                }
                return result;
            }

        }
        /// <summary>
        /// Adds one error naming only the first linked measurement; with none linked, result is
        /// left unchanged.
        /// </summary>
        public void CheckRemoval(ref MethodResult result)
        {
            var linkedMeasurements = LinkedMeasurements;
            if (linkedMeasurements.Count > 0)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.deleteConnectionFailedDeteleLinkedMeasurementsFirst, ElementAddress, linkedMeasurements[0].Address));
                return;
            }
        }


        #endregion

    }
}
