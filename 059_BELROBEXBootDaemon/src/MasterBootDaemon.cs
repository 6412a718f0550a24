/*
 * Runs the boot daemon service, which brings a set of agent daemons, a user management process and
 * a database server process up and down, watches their health and publishes one combined status
 * tree to subscribers. At construction it loads configuration from the database and starts the two
 * helper processes. It then starts a ping thread that polls agents every pingInterval milliseconds
 * and moves Status through Starting, Running, Recovering, Failed, Stopping and Stopped. Two
 * instances can pair as master and redundant host: a monitor thread exchanges heartbeats over the
 * DCN path, keeps database replication going and lets a standby host take over. Most service
 * methods share one shape: log, time, catch every exception into the MethodResult, then log that
 * result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Util;
using BELROBEX.BootDaemon.Database;
using BELROBEX.BootDaemon.Models;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using BELROBEX.CodeGeneration.HelperClasses;
using Process = BELROBEX.BootDaemon.Models.Process;

namespace BELROBEX.BootDaemon
{

    /// <summary>
    /// Serves the master boot daemon contract on top of WCFMasterBootDaemonServer. Disposing it
    /// kills the helper processes and releases the thread manager and route helper.
    /// </summary>
    public class MasterBootDaemon : WCFMasterBootDaemonServer, IDisposable
    {
        /// <summary>
        /// Subfolder names under the per-database log path. They are used by AutoBackupDatabase and
        /// by the cleanup that runs after each successful start.
        /// </summary>
        public const string AutoDatabaseBackupDirectory = "Auto Database Backup";
        public const string WizardStepsDirectory = "WizardSteps";
        public const string ViewsDirectory = "Views";
        /// <summary>
        /// Identifies this instance when Start pings the license manager; it is fixed for the
        /// lifetime of the object.
        /// </summary>
        private readonly Guid guid = Guid.NewGuid();

        private IAppSettings appSettings;
        /// <summary>
        /// Resolved from the container on first use and then cached; all component setting calls go
        /// through it.
        /// </summary>
        public IAppSettings AppSettings => appSettings ?? (appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>());

        /// <summary>
        /// Milliseconds between rounds in RunPing; it stays 1000 until Deserialize reads the
        /// configured value from the database.
        /// </summary>
        private int pingInterval = 1000;
        /// <summary>
        /// Number of consecutive unreachable pings before an active agent is treated as offline in
        /// ProcessUnreachableDaemon; it is also passed to IProcess.Start for the helper processes.
        /// </summary>
        private int maxFails;
        private TraceListener<MasterBootDaemon> tracer = new TraceListener<MasterBootDaemon>();
        /// <summary>
        /// Shared notifier for status and endpoint changes; every status setter below calls
        /// StatusChange with a freshly built CombinedStatus.
        /// </summary>
        private WCFMasterBootDaemonNotificationHandler notificationHandlerStatusChange = new WCFMasterBootDaemonNotificationHandler();
        /// <summary>
        /// Maps a process id to the daemon id it was moved to by ReallocateProcesses. The whole map
        /// goes to every agent in StartServices.
        /// </summary>
        private ThreadsafeDictionary<int, int> overrideProcesDaemons;
        /// <summary>
        /// This host's own state, stored inside fullStatus so it shows up in the status tree.
        /// </summary>
        public Status Status
        {
            get { return fullStatus.Status; }
            set
            {
                // Assigning the current value does nothing, so subscribers hear only real
                // transitions.
                if (fullStatus.Status != value)
                {
                    fullStatus.Status = value;
                    notificationHandlerStatusChange.StatusChange(CombinedStatus);
                    // On a move to Failed with a partner configured, the new status is pushed to
                    // the partner at once over LAN. The partner's HeartBeat starts that host when
                    // it is in Standby, so a takeover need not wait for the next 10 s monitor
                    // round.
                    if (fullStatus.Status == Status.Failed &&
                        RedundancyStatus != Status.NotConfigured)
                    {
                        ((IWCFMasterBootDaemon) OtherLANClient).HeartBeat(fullStatus, out var heartBeatResult);
                    }
                }
            }
        }

        /// <summary>
        /// Thread name under which the ThreadManager runs RunPing.
        /// </summary>
        private const string UpdateThreadName = "Update status";

        /// <summary>
        /// Client, advertised endpoint and started flag for the user management process. umStarted
        /// turns true only after a successful ping in StartUserManagement. It turns false again
        /// when a ping fails or when SetUserRepository changes the repository.
        /// </summary>
        private IWCFUserManagementClient umServer;
        private EndPoint umEndPoint = new EndPoint();
        private bool umStarted;

        /// <summary>
        /// The same trio for the database server process. Unlike umStarted, dbsStarted is set as
        /// soon as a start is attempted and is reset if the start or a later ping fails.
        /// </summary>
        private IWCFDatabaseServerClient dbsServer;
        private EndPoint dbsEndPoint = new EndPoint();
        private bool dbsStarted;

        /// <summary>
        /// License manager client; there is no process for it here, and it is pinged alongside the
        /// database server.
        /// </summary>
        private IWCFLicenseManagerClient lmServer;
        private EndPoint lmEndPoint = new EndPoint();

        /// <summary>
        /// Passed on calls this daemon makes to its own services and to the partner. StopRedundancy
        /// accepts it from a non-master caller.
        /// </summary>
        private Cookie trustedCookie = new Cookie() { IsTrusted = true };
        /// <summary>
        /// Maps the full contract name of each add-on service to the license it needs;
        /// ClaimLicensesForAddons looks up process endpoint contracts here.
        /// </summary>
        private static readonly Dictionary<string, LicenseType> addonLicenses = new Dictionary<string, LicenseType>
        {
            { typeof(IWCFSNMPNorthbound).FullName, LicenseType.SnmpNorthbound },
            { typeof(IWCFCARIP).FullName, LicenseType.CarIp }
        };

        /// <summary>
        /// Address sets of the master and redundant hosts. The setters below put localhost in place
        /// of empty LAN and DCN addresses and retarget the matching clients.
        /// </summary>
        private IPAddresses masterIPAddresses;
        private IPAddresses redundantIPAddresses;
        /// <summary>
        /// Six clients to the master and redundant daemons over LAN, DCN and backup DCN. All are
        /// built from one endpoint config and differ only in the host the address setters give
        /// them.
        /// </summary>
        private IWCFMasterBootDaemonClient masterLANClient;
        private IWCFMasterBootDaemonClient masterDCNClient;
        private IWCFMasterBootDaemonClient masterBackupDCNClient;
        private IWCFMasterBootDaemonClient redundantLANClient;
        private IWCFMasterBootDaemonClient redundantDCNClient;
        private IWCFMasterBootDaemonClient redundantBackupDCNClient;
        /// <summary>
        /// hasBackupPath means this host's own backup DCN address is configured. useLocalBackupPath
        /// means this host currently routes through its backup node address. useRemoteBackupPath
        /// means the partner is reached at its backup DCN address.
        /// </summary>
        private bool hasBackupPath;
        private bool useLocalBackupPath;
        private bool useRemoteBackupPath;
        /// <summary>
        /// True on both hosts while SelectActiveServer runs, so a second selection on either host
        /// is refused.
        /// </summary>
        private bool selectingActiveServer;

        /// <summary>
        /// Agent status list shown under this host's node. It is written once per ping round by
        /// ProcessPingResults, and cleared on database change and at the start of Start.
        /// </summary>
        public List<ServerStatus> ChildrenStatus
        {
            set
            {
                // A different count always replaces the list and notifies, e.g. when an agent was
                // added or the list is cleared to empty.
                if (fullStatus.Children.Count != value.Count)
                {
                    fullStatus.Children = value;
                    notificationHandlerStatusChange.StatusChange(CombinedStatus);
                }

                // With equal counts, entries are compared pairwise by index. The first difference
                // that Changed reports replaces the whole list and notifies.
                for (int i = 0; i < fullStatus.Children.Count; i++)
                {
                    if (fullStatus.Children[i].Changed(value[i]))
                    {
                        fullStatus.Children = value;
                        notificationHandlerStatusChange.StatusChange(CombinedStatus);
                    }
                }
            }
        }

        /// <summary>
        /// This host's node; CombinedStatus always puts it first among rootStatus's children. It
        /// starts Stopped with no agents.
        /// </summary>
        private ServerStatus fullStatus = new ServerStatus { Status = Status.Stopped, Children = new List<ServerStatus>() };
        /// <summary>
        /// Top node of the tree. Its Status is RedundancyStatus and it carries the reachability and
        /// replication flags. It is created in InitializeRedundancyMembers and is null before that.
        /// </summary>
        private ServerStatus rootStatus;

        /// <summary>
        /// NotConfigured means no partner row exists, NotRunning means a partner is configured but
        /// not monitored, and Running means StartRedundancyThread started monitoring.
        /// </summary>
        public Status RedundancyStatus
        {
            get { return rootStatus.Status; }
            set
            {
                if (rootStatus.Status != value)
                {
                    rootStatus.Status = value;
                    notificationHandlerStatusChange.StatusChange(CombinedStatus);
                }
            }
        }

        /// <summary>
        /// Set by Run when heartbeats over DCN fail past the backup path allowance and cleared by
        /// the next successful heartbeat. CheckLocalPath reads it to decide whether to re-announce
        /// the path.
        /// </summary>
        public bool NotReachableOverDCN
        {
            get { return rootStatus.NotReachableOverDCN; }
            set
            {
                if (rootStatus.NotReachableOverDCN != value)
                {
                    rootStatus.NotReachableOverDCN = value;
                    notificationHandlerStatusChange.StatusChange(CombinedStatus);
                }
            }
        }

        /// <summary>
        /// These three flags are written only through SetStates, from the monitor thread.
        /// </summary>
        public bool NotReachableOverLAN => rootStatus.NotReachableOverLAN;
        public bool ReplicationNOK => rootStatus.ReplicationNOK;

        public bool DatabasesCantBeSynced => rootStatus.DatabasesCantBeSynced;

        /// <summary>
        /// Reads the partner's status, so it needs fullStatusOtherMasterBootDaemon, which
        /// InitializeRedundancyMembers creates.
        /// </summary>
        public bool BothServersRunning => fullStatus.Status == Status.Running &&
                                          fullStatusOtherMasterBootDaemon.Status == Status.Running;

        /// <summary>
        /// Last status heard from the partner through HeartBeat in either direction. It is replaced
        /// with an empty ServerStatus when redundancy is configured or stopped.
        /// </summary>
        private ServerStatus fullStatusOtherMasterBootDaemon;
        public ServerStatus FullStatusOtherMasterBootDaemon
        {
            set
            {
                // Stores and notifies when nothing was stored yet or Changed reports a difference.
                // It then re-evaluates which user manager to use, because that choice depends on
                // both hosts' statuses.
                if (fullStatusOtherMasterBootDaemon == null || fullStatusOtherMasterBootDaemon.Changed(value))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "OtherFullStatus: {0} => {1}",
                        fullStatusOtherMasterBootDaemon == null ? "NULL" : fullStatusOtherMasterBootDaemon.Status.ToString(),
                        value == null ? "NULL" : value.Status.ToString());
                    fullStatusOtherMasterBootDaemon = value;
                    notificationHandlerStatusChange.StatusChange(CombinedStatus);
                    UpdateUserManagerProxy();
                }
            }
        }

        public ServerStatus FullStatus
        {
            set
            {
                // A null current or new value always counts as a change here.
                if (fullStatus == null || value == null || fullStatus.Changed(value))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "MyFullStatus: {0} => {1}",
                        fullStatus == null ? "NULL" : fullStatus.Status.ToString(),
                        value == null ? "NULL" : value.Status.ToString());
                    fullStatus = value;
                    notificationHandlerStatusChange.StatusChange(CombinedStatus);
                    UpdateUserManagerProxy();
                }
            }
        }

        /// <summary>
        /// Points the local user management service at the partner's user manager or at its own.
        /// With the LAN link up, a non-running host whose partner runs uses the remote one, and a
        /// running host uses its own. If neither host runs, nothing changes. With the LAN link
        /// down, the local one is always used.
        /// </summary>
        private void UpdateUserManagerProxy()
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "UpdateUserManagerProxy");

            BELROBEX.Common.MethodResult result;
            if (!rootStatus.NotReachableOverLAN)
            {
                if (fullStatus.Status != Status.Running && fullStatusOtherMasterBootDaemon.Status == Status.Running)
                {
                    // Waits for the local user management process to be up, sleeping one second
                    // per try; after five sleeps (about 5 s) it returns without switching.
                    int retries = 5;
                    while (!umStarted)
                    {
                        Thread.Sleep(1000);
                        retries--;
                        if(retries == 0)
                            return;
                    }

                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "UpdateUserManagerProxy: UseRemoteUserManager (MyFullStatus={0}, OtherFullStatus={1})",
                        fullStatus.Status, fullStatusOtherMasterBootDaemon.Status);
                    umServer.UseRemoteUserManager(OtherLANIpAddress, trustedCookie, out result);
                }

                // This cannot follow the remote branch on the same call, since that branch
                // requires this host not to be Running.
                if (fullStatus.Status == Status.Running)
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "UpdateUserManagerProxy: UseLocalUserManager (MyFullStatus={0}, OtherFullStatus={1})",
                        fullStatus.Status, fullStatusOtherMasterBootDaemon.Status);
                    umServer.UseLocalUserManager(trustedCookie, out result);
                }
            }
            else
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "UpdateUserManagerProxy: UseLocalUserManager (MyFullStatus={0}, OtherFullStatus={1})",
                    fullStatus.Status, fullStatusOtherMasterBootDaemon.Status);
                umServer.UseLocalUserManager(trustedCookie, out result);
            }
        }

        /// <summary>
        /// Rebuilds the tree returned by PingStatus and sent in notifications. Names and endpoint
        /// URIs come from the LAN clients on each read, so an address change shows up on the next
        /// read. It modifies and returns the shared objects, which is why PingStatus deep-copies
        /// the result.
        /// </summary>
        public ServerStatus CombinedStatus
        {
            get
            {
                // Children are cleared and re-added on every read, so the tree never gains
                // duplicate nodes.
                rootStatus.Children.Clear();
                rootStatus.BothServersRunning = BothServersRunning;
                if (IsMaster)
                {
                    // The leading asterisk and the Star prefix keys mark this host's node; the
                    // partner node gets the same wording without them.
                    fullStatus.Name = "* Master on " + masterLANClient.EndpointAddressUri;
                    fullStatus.RedundancySetup = RedundancySetup.Master;
                    fullStatus.NamePrefixKey = "StarMasterOn";
                    fullStatus.EndpointAddressUri =  masterLANClient.EndpointAddressUri;
                }
                else
                {
                    fullStatus.Name = "* Redundant on " + redundantLANClient.EndpointAddressUri;
                    fullStatus.RedundancySetup = RedundancySetup.Redundant;
                    fullStatus.NamePrefixKey = "StarRedundantOn";
                    fullStatus.EndpointAddressUri = redundantLANClient.EndpointAddressUri;
                }

                rootStatus.Children.Add(fullStatus);
                // The partner node is added only when a partner is configured, so a standalone
                // host shows one child.
                if (RedundancyStatus != Status.NotConfigured)
                {
                    if (IsMaster)
                    {
                        fullStatusOtherMasterBootDaemon.Name = "Redundant on " + redundantLANClient.EndpointAddressUri;
                        fullStatusOtherMasterBootDaemon.RedundancySetup = RedundancySetup.Redundant;
                        fullStatusOtherMasterBootDaemon.NamePrefixKey = "RedundantOn";
                        fullStatusOtherMasterBootDaemon.EndpointAddressUri = redundantLANClient.EndpointAddressUri;
                    }
                    else
                    {
                        fullStatusOtherMasterBootDaemon.Name = "Master on " + masterLANClient.EndpointAddressUri;
                        fullStatusOtherMasterBootDaemon.RedundancySetup = RedundancySetup.Master;
                        fullStatusOtherMasterBootDaemon.NamePrefixKey = "MasterOn";
                        fullStatusOtherMasterBootDaemon.EndpointAddressUri = masterLANClient.EndpointAddressUri;
                    }
                    rootStatus.Children.Add(fullStatusOtherMasterBootDaemon);
                }
                return rootStatus;
            }
        }

        /// <summary>
        /// Database ids 1 and 2 mark the master row, and any other id is the redundant host. The
        /// initial -1 counts as not master. Example: a partner row stored with id 3 makes that host
        /// run as redundant.
        /// </summary>
        public bool IsMaster => myMasterBootDaemonDatabaseId == 1 || myMasterBootDaemonDatabaseId == 2;

        private int myMasterBootDaemonDatabaseId;
        public int MyMasterBootDaemonDatabaseId {
            get { return myMasterBootDaemonDatabaseId; }
            set { myMasterBootDaemonDatabaseId = value; }
        }
        /// <summary>
        /// Stores the redundant host's addresses and points the three redundant clients at them.
        /// The passed object is changed in place: an empty LAN or DCN address becomes localhost. An
        /// empty backup DCN address leaves the backup client on host "unknown".
        /// </summary>
        public IPAddresses RedundantIPAddresses
        {
            set
            {
                if (string.IsNullOrEmpty(value.LANIpAddress))
                {
                    value.LANIpAddress = "localhost";
                }
                if (string.IsNullOrEmpty(value.DCNIpAddress))
                {
                    value.DCNIpAddress = "localhost";
                }
                string backupDCN = "unknown";
                if (!string.IsNullOrEmpty(value.BackupDCNIpAddress))
                {
                    backupDCN = value.BackupDCNIpAddress;
                    // A backup DCN address in the redundant set is this host's own only when this
                    // host is not master; the flag is never cleared here, only in
                    // InitializeRedundancyMembers.
                    if (!IsMaster)
                    {
                        hasBackupPath = true;
                    }
                }

                redundantIPAddresses = value;
                // Only the host part of each client URI changes; scheme, port and path keep their
                // configured values.
                redundantLANClient.MyEndpointAddress = new EndpointAddress(UriReplaceIpAddress(redundantLANClient.EndpointAddressUri, value.LANIpAddress));
                redundantDCNClient.MyEndpointAddress = new EndpointAddress(UriReplaceIpAddress(redundantDCNClient.EndpointAddressUri, value.DCNIpAddress));
                redundantBackupDCNClient.MyEndpointAddress = new EndpointAddress(UriReplaceIpAddress(redundantBackupDCNClient.EndpointAddressUri, backupDCN));

                // Notifies because node names in CombinedStatus are built from these client URIs.
                notificationHandlerStatusChange.StatusChange(CombinedStatus);
            }
        }

        /// <summary>
        /// Mirror of the redundant setter for the master addresses. Here hasBackupPath is set only
        /// when this host is master, judged by IsMaster at the moment of the call.
        /// </summary>
        public IPAddresses MasterIPAddresses
        {
            set
            {
                if (string.IsNullOrEmpty(value.LANIpAddress))
                {
                    value.LANIpAddress = "localhost";
                }
                if (string.IsNullOrEmpty(value.DCNIpAddress))
                {
                    value.DCNIpAddress = "localhost";
                }
                string backupDCN = "unknown";
                if (!string.IsNullOrEmpty(value.BackupDCNIpAddress))
                {
                    backupDCN = value.BackupDCNIpAddress;
                    if (IsMaster)
                    {
                        hasBackupPath = true;
                    }
                }
                masterIPAddresses = value;
                masterLANClient.MyEndpointAddress = new EndpointAddress(UriReplaceIpAddress(masterLANClient.EndpointAddressUri, value.LANIpAddress));
                masterDCNClient.MyEndpointAddress = new EndpointAddress(UriReplaceIpAddress(masterDCNClient.EndpointAddressUri, value.DCNIpAddress));
                masterBackupDCNClient.MyEndpointAddress = new EndpointAddress(UriReplaceIpAddress(masterBackupDCNClient.EndpointAddressUri, backupDCN));

                notificationHandlerStatusChange.StatusChange(CombinedStatus);
            }
        }

        private Uri UriReplaceIpAddress(Uri uri, string newIpAddress)
        {
            UriBuilder ub = new UriBuilder(uri) { Host = newIpAddress };
            return ub.Uri;
        }

        public int MaxDaemonFails { get { return maxFails; } set { maxFails = value; } }

        /// <summary>
        /// Handles to the two helper processes; each is null until started and again after its Stop
        /// method kills it by name.
        /// </summary>
        IProcess UMProcess { get; set; }
        IProcess DBSProcess { get; set; }

        /// <summary>
        /// Replaced as a whole by NewConfigDbAccess, at startup and after a database change.
        /// </summary>
        IConfigDbAccess database;
        IConfigDbAccess Database => database;

        /// <summary>
        /// Gets a fresh configuration database accessor, resets all redundancy state to a
        /// standalone default, then reloads agents and redundancy from the database. The reset must
        /// come first because Deserialize only overwrites what the database holds, and skips
        /// everything when the database is unreachable.
        /// </summary>
        public void NewConfigDbAccess()
        {
            database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            InitializeRedundancyMembers();
            Deserialize();
        }

        /// <summary>
        /// Resolved from the container on every access, as are the route helper and database
        /// accessors below.
        /// </summary>
        IThreadManager ThreadManager => IoContainer.Container.GetInstanceOf<IThreadManager>();

        IRouteTableHelper RouteTableHelper => IoContainer.Container.GetInstanceOf<IRouteTableHelper>();

        BELROBEX.CommonDatabaseAccess.ICommonDbAccess CommonDbAccess => BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<BELROBEX.CommonDatabaseAccess.ICommonDbAccess>();
        BELROBEX.UserDatabaseAccess.IUserDbAccess UserDbAccess => BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<BELROBEX.UserDatabaseAccess.IUserDbAccess>();
        /// <summary>
        /// Client for heartbeats to the partner: its DCN address, or its backup DCN address once
        /// the partner has reported using its backup path.
        /// </summary>
        private IWCFMasterBootDaemonClient OtherDCNClient
        {
            get
            {
                if (IsMaster)
                {
                    return useRemoteBackupPath ? redundantBackupDCNClient : redundantDCNClient;
                }
                return useRemoteBackupPath ? masterBackupDCNClient : masterDCNClient;
            }
        }
        private IWCFMasterBootDaemonClient OtherLANClient => IsMaster ? redundantLANClient : masterLANClient;
        /// <summary>
        /// Own and partner LAN addresses chosen by role; used for replication calls and the
        /// advertised service endpoints.
        /// </summary>
        private string MyLANIpAddress => IsMaster ? masterIPAddresses.LANIpAddress : redundantIPAddresses.LANIpAddress;
        private string OtherLANIpAddress => IsMaster ? redundantIPAddresses.LANIpAddress : masterIPAddresses.LANIpAddress;
        /// <summary>
        /// Target of the single-host route to the partner; it follows the same backup choice as
        /// OtherDCNClient.
        /// </summary>
        private string OtherDcnIpAddress
        {
            get
            {
                if (IsMaster)
                {
                    return useRemoteBackupPath ? redundantIPAddresses.BackupDCNIpAddress : redundantIPAddresses.DCNIpAddress;
                }
                return useRemoteBackupPath ? masterIPAddresses.BackupDCNIpAddress : masterIPAddresses.DCNIpAddress;
            }
        }
        /// <summary>
        /// Gateway for the route to the partner: this host's node address, or its backup node
        /// address while useLocalBackupPath is set.
        /// </summary>
        private string NodeIpAddress
        {
            get
            {
                if (IsMaster)
                {
                    return useLocalBackupPath ? masterIPAddresses.BackupNodeIpAddress : masterIPAddresses.NodeIpAddress;
                }
                return useLocalBackupPath ? redundantIPAddresses.BackupNodeIpAddress : redundantIPAddresses.NodeIpAddress;
            }
        }

        IGenericDeviceManager GenericDeviceManager { get; set; }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Creates all service clients first, because the startup tasks use them. The database
        /// load, the user management start and the database server start then run as parallel
        /// tasks, and only the database load is awaited. The ping thread starts after both process
        /// starts have finished, so its first round sees their final started flags instead of
        /// launching a second start.
        /// </summary>
        public MasterBootDaemon()
        {
            Daemons = new ThreadsafeDictionary<int, IDaemon>();
            GhostDaemons = new ThreadsafeDictionary<int, IDaemon>();
            overrideProcesDaemons = new ThreadsafeDictionary<int, int>();

            // Each client is resolved with a named endpoint configuration. The matching EndPoint
            // record mirrors that configuration and is handed to agents, so their processes can
            // reach this service.
            umServer = IoContainer.Container.GetInstanceOf<IWCFUserManagementClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFUserManagementClientConfig" }
            });
            umEndPoint.Uri = umServer.EndpointAddressUri;
            umEndPoint.Contract = "BELROBEX.IWCFUserManagement";
            umEndPoint.Name = "WCFUserManagementClientConfig";
            dbsServer = IoContainer.Container.GetInstanceOf<IWCFDatabaseServerClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFDatabaseServerClientConfig" }
            });
            dbsEndPoint.Uri = dbsServer.EndpointAddressUri;
            dbsEndPoint.Contract = "BELROBEX.IWCFDatabaseServer";
            dbsEndPoint.Name = "WCFDatabaseServerClientConfig";
            lmServer = IoContainer.Container.GetInstanceOf<IWCFLicenseManagerClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFLicenseManagerClientConfig" }
            });
            lmEndPoint.Uri = lmServer.EndpointAddressUri;
            lmEndPoint.Contract = "BELROBEX.IWCFLicenseManager";
            lmEndPoint.Name = "WCFLicenseManagerClientConfig";
            // All six partner clients share one endpoint configuration; the address setters later
            // give each its own host.
            masterLANClient = IoContainer.Container.GetInstanceOf<IWCFMasterBootDaemonClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFMasterBootDaemonClientConfig" }
            });
            masterDCNClient = IoContainer.Container.GetInstanceOf<IWCFMasterBootDaemonClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFMasterBootDaemonClientConfig" }
            });
            masterBackupDCNClient = IoContainer.Container.GetInstanceOf<IWCFMasterBootDaemonClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFMasterBootDaemonClientConfig" }
            });
            redundantLANClient = IoContainer.Container.GetInstanceOf<IWCFMasterBootDaemonClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFMasterBootDaemonClientConfig" }
            });
            redundantDCNClient = IoContainer.Container.GetInstanceOf<IWCFMasterBootDaemonClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFMasterBootDaemonClientConfig" }
            });
            redundantBackupDCNClient = IoContainer.Container.GetInstanceOf<IWCFMasterBootDaemonClient>(new Dictionary<string, object>() {
                { "endpointName", "WCFMasterBootDaemonClientConfig" }
            });

            InitGenericDeviceManager();

            var database = Task.Factory.StartNew(NewConfigDbAccess);
            // User management starts only when a user repository is configured; otherwise
            // PingUMandDBS tries again on every round.
            var userManagement = Task.Factory.StartNew(() =>
            {
                if (UserRepositoryConfigured(out BELROBEX.Common.MethodResult result))
                {
                    StartUserManagement();
                }
            });
            var dbs = Task.Factory.StartNew(StartDatabaseServer);

            // Waits for both helper starts on a pool thread, so the constructor is not held up by
            // their 30 s start windows.
            Task.Factory.StartNew(() =>
            {
                Task.WaitAll(userManagement, dbs);

                StartPinging();
            });

            // After this wait, Daemons, addresses and role are loaded when the constructor
            // returns, though the helper processes may still be starting.
            database.Wait();
        }

        private void InitGenericDeviceManager()
        {
            GenericDeviceManager = IoContainer.Container.GetInstanceOf<IGenericDeviceManager>();
        }

        /// <summary>
        /// Resets this host to standalone: no partner, both address sets on localhost, no backup
        /// paths and an unknown database id.
        /// </summary>
        private void InitializeRedundancyMembers()
        {
            // The partner and root status objects must exist before the address setters run,
            // because those setters end by building CombinedStatus, which reads both.
            fullStatusOtherMasterBootDaemon = new ServerStatus();
            rootStatus = new ServerStatus { Status = Status.NotConfigured };
            MasterIPAddresses = new IPAddresses()
            {
                LANIpAddress = "localhost",
                DCNIpAddress = "localhost",
                NodeIpAddress = "",
                BackupDCNIpAddress = "",
                BackupNodeIpAddress = ""
            };
            RedundantIPAddresses = new IPAddresses()
            {
                LANIpAddress = "localhost",
                DCNIpAddress = "localhost",
                NodeIpAddress = "",
                BackupDCNIpAddress = "",
                BackupNodeIpAddress = ""
            };
            // Set after the setters, so they run with whatever id was current; the backup flags
            // are cleared just below anyway.
            myMasterBootDaemonDatabaseId = -1;
            hasBackupPath = false;
            useLocalBackupPath = false;
            useRemoteBackupPath = false;
        }

        /// <summary>
        /// Reloads settings, agents and redundancy configuration from the configuration database.
        /// Nothing is loaded unless the database server is reachable and accepts the login. In that
        /// case the agent lists stay as they were and redundancy keeps the defaults set by
        /// InitializeRedundancyMembers.
        /// </summary>
        private void Deserialize()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            if (CommonDbAccess.ICheckDatabaseServerConnection(ConfigurationDatabaseAccess.Utils.GetConnString(),ref result) &&
                CommonDbAccess.ICheckDatabaseServerAuthentication(ConfigurationDatabaseAccess.Utils.GetConnString()))
            {
                // The fail limit and ping interval come from the database on each reload.
                maxFails = DbAccess.GetMaxBootDaemonFails();
                pingInterval = DbAccess.GetPingInterval();
                // Existing agent objects are disposed and replaced, so a reload never keeps agents
                // from a previous database.
                foreach (IDaemon daemon in Daemons.Values)
                {
                    daemon.Dispose();
                }
                Daemons = new ThreadsafeDictionary<int, IDaemon>();
                foreach (IDaemon daemon in GhostDaemons.Values)
                {
                    daemon.Dispose();
                }
                GhostDaemons = new ThreadsafeDictionary<int, IDaemon>();
                // check database version
                string dbVersion = DbAccess.GetDatabaseVersion();
                var fvi = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string exeVersion = fvi.ProductMajorPart + "." + fvi.ProductMinorPart + "." + fvi.ProductBuildPart;
                // The version pair is only logged here; Start is where a mismatch can block.
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, $"Config database version: {dbVersion}, BD version: {exeVersion}");
                // One master boot daemon row means a standalone host, and that row's id and
                // addresses are this host's. Two rows mean a configured partner. Other counts load
                // no redundancy data.
                List<ConfigurationDatabaseAccess.Belrobex_Masterbootdaemon> masterBD = Database.GetAllMasterBootDaemons(-1, ref result);
                if(result.Success && masterBD != null)
                {
                    if(masterBD.Count == 1)
                    {
                        myMasterBootDaemonDatabaseId = masterBD[0].MasterBootDaemon_Id;
                        // A fresh own status drops agent results that belonged to the previous
                        // database.
                        fullStatus = new ServerStatus { Status = Status.Stopped, Children = new List<ServerStatus>() };
                        MasterIPAddresses = new IPAddresses()
                        {
                            LANIpAddress = masterBD[0].MasterBootDaemon_LanIpAddress,
                            DCNIpAddress = masterBD[0].MasterBootDaemon_DcnIpAddress,
                            NodeIpAddress = masterBD[0].MasterBootDaemon_NodeIpAddress,
                            BackupDCNIpAddress = masterBD[0].MasterBootDaemon_BackupDcnIpAddress,
                            BackupNodeIpAddress = masterBD[0].MasterBootDaemon_BackupNodeIpAddress
                        };
                    }
                    else if(masterBD.Count == 2)
                    {
                        // Collects the IPv4 addresses of every interface that is up, to find which
                        // of the two rows describes this host.
                        var ipAddresses = new List<string>();
                        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                        {
                            if (nic.OperationalStatus == OperationalStatus.Up)
                            {
                                foreach (var ip in nic.GetIPProperties().UnicastAddresses)
                                {
                                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        ipAddresses.Add(ip.Address.ToString());
                                    }
                                }
                            }
                        }

                        bool setRedundancySetupToRunning = false;
                        foreach (var database in masterBD)
                        {
                            // A row whose LAN or DCN address belongs to this host gives this
                            // host's id; if both rows match, the later one wins.
                            if(ipAddresses.Contains(database.MasterBootDaemon_DcnIpAddress) || ipAddresses.Contains(database.MasterBootDaemon_LanIpAddress))
                            {
                                myMasterBootDaemonDatabaseId = database.MasterBootDaemon_Id;
                            }
                            // Rows are split by id, not by which one matched this host: ids 1 and
                            // 2 fill the master addresses and any other id fills the redundant
                            // ones. Only the master row's Running flag can resume redundancy.
                            if(database.MasterBootDaemon_Id == 1 || database.MasterBootDaemon_Id == 2)
                            {
                                if(database.MasterBootDaemon_Running)
                                {
                                    setRedundancySetupToRunning = true;
                                }
                                MasterIPAddresses = new IPAddresses()
                                {
                                    LANIpAddress = database.MasterBootDaemon_LanIpAddress,
                                    DCNIpAddress = database.MasterBootDaemon_DcnIpAddress,
                                    NodeIpAddress = database.MasterBootDaemon_NodeIpAddress,
                                    BackupDCNIpAddress = database.MasterBootDaemon_BackupDcnIpAddress,
                                    BackupNodeIpAddress = database.MasterBootDaemon_BackupNodeIpAddress
                                };
                            }
                            else
                            {
                                RedundantIPAddresses = new IPAddresses()
                                {
                                    LANIpAddress = database.MasterBootDaemon_LanIpAddress,
                                    DCNIpAddress = database.MasterBootDaemon_DcnIpAddress,
                                    NodeIpAddress = database.MasterBootDaemon_NodeIpAddress,
                                    BackupDCNIpAddress = database.MasterBootDaemon_BackupDcnIpAddress,
                                    BackupNodeIpAddress = database.MasterBootDaemon_BackupNodeIpAddress
                                };
                            }
                        }

                        // No local address matched either row, so the first row's id is used and
                        // the role is still defined.
                        if(myMasterBootDaemonDatabaseId == -1)
                        {
                            myMasterBootDaemonDatabaseId = masterBD[0].MasterBootDaemon_Id;
                        }

                        // The master row's Running flag is written by StartRedundancyThread, so
                        // after a restart either host resumes monitoring with its routes rebuilt.
                        if(setRedundancySetupToRunning)
                        {
                            InitializeRoutes();
                            StartRedundancyThread();
                            RedundancyStatus = Status.Running;
                        }
                        else
                        {
                            // Configured but not monitored; StartRedundancy on the master moves it
                            // to Running.
                            RedundancyStatus = Status.NotRunning;
                        }
                    }
                }
                // The endpoints advertised to agents point at this host's LAN address, which the
                // reload may have just changed.
                umEndPoint.AddressHost = MyLANIpAddress;
                dbsEndPoint.AddressHost = MyLANIpAddress;
                lmEndPoint.AddressHost = MyLANIpAddress;
                foreach (BELROBEX.BootDaemon.Models.Daemon daemon in DbAccess.GetDaemons())
                {
                    // Ghost agents are kept apart. They receive processes and appear in
                    // GetWcfEndpoints, but are never pinged, started or used as spares.
                    if (daemon.IsGhost)
                    {
                        GhostDaemons.Add(daemon.Id, daemon);
                    }
                    else
                    {
                        Daemons.Add(daemon.Id, daemon);
                    }
                }

                // Order matters: a redundant host first pulls generated files from the master,
                // then pushes the set to its agents, then processes are attached.
                UpdateGeneratedGenericDeviceFiles();
                CopyGeneratedGenericDeviceFilesToDaemons();
                // add processes to their host daemons
                AddProcessesToDaemons();
            }
        }
        /// <summary>
        /// Runs only on a non-master host. It gets the master's file hashes over LAN and lets the
        /// local manager compare them with its generated types folder. It then downloads only the
        /// differing files and saves them. A failed step, or nothing to update, ends it without
        /// error.
        /// </summary>
        private void UpdateGeneratedGenericDeviceFiles()
        {
            if (IsMaster)
                return;

            var masterFileHashes = masterLANClient.GetGeneratedGenericDeviceFileHashes(out var result);
            // A null result counts as failure here, e.g. when the master could not be reached.
            if (result == null || !result.Success)
                return;

            // Returns the paths whose local hash differs from the master's or is missing locally.
            var filesToUpdate = GenericDeviceManager.GetGeneratedGenericDeviceFilesToUpdate(GenericDeviceFileLocation.GeneratedTypesFolder, masterFileHashes, out result);
            if (filesToUpdate.Count == 0)
                return;

            var filesToSave = masterLANClient.GetGeneratedGenericDeviceFiles(filesToUpdate, out result);
            if (!result.Success)
                return;

            GenericDeviceManager.SaveGeneratedGenericDeviceFiles(filesToSave, true, out result);
        }

        /// <summary>
        /// Pushes the generated device files to every reachable agent, sending each one only the
        /// files whose hashes differ on that agent. It is skipped when no agents are loaded.
        /// </summary>
        private void CopyGeneratedGenericDeviceFilesToDaemons()
        {
            BELROBEX.Common.MethodResult result;
            if (Daemons.Count == 0)
                return;

            // First refreshes this host's modules folder from the generated types; that result is
            // cleared and not reported.
            GenericDeviceManager.CopyGeneratedGenericDeviceFilesToModulesFolder(out result);
            result.Clear();

            // Calls this daemon's own service method, so a redundant host with redundancy running
            // gets the master's hashes.
            var masterDaemonFileHashes = GetGeneratedGenericDeviceFileHashes(out result);
            // Deferred, so file contents are fetched at most once, and only if some agent needs an
            // update.
            Lazy<Dictionary<string, byte[]>> masterFiles = new Lazy<Dictionary<string, byte[]>>(() => GetGeneratedGenericDeviceFiles(masterDaemonFileHashes.Keys.ToList(), out result));

            // Checked after the Lazy is built but before it is read, so no contents are fetched
            // when there are no hashes.
            if (masterDaemonFileHashes == null || masterDaemonFileHashes.Count == 0)
                return;

            foreach (var daemon in Daemons.Values)
            {
                // Unreachable agents are skipped and get their files on a later call, such as the
                // next Start.
                if (daemon.Ping())
                {
                    var filesToDaemon = daemon.GetGeneratedGenericDeviceFilesToUpdate(GenericDeviceFileLocation.GeneratedTypesFolder, masterDaemonFileHashes, out var daemonResult);
                    if (daemonResult.Success)
                    {
                        // Example: the master holds files A, B and C and the agent reports only B
                        // out of date, so only B's bytes are sent.
                        var filesToUpdate = masterFiles.Value.Where(kvp => filesToDaemon.Contains(kvp.Key)).ToDictionary();
                        if (filesToUpdate.Count > 0)
                        {
                            daemon.SaveGeneratedGenericDeviceFiles(filesToUpdate, true, out daemonResult);
                        }

                        result.AddErrorCodes(daemonResult);
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by agent id as loaded from the database. The keys are not changed when
        /// ReallocateProcesses swaps Ids between two agent objects.
        /// </summary>
        public ThreadsafeDictionary<int, IDaemon> Daemons { get; set; }
        public ThreadsafeDictionary<int, IDaemon> GhostDaemons { get; set; }

        /// <summary>
        /// Returns a deep copy of the combined tree, so the snapshot the caller receives cannot
        /// change under it. On any failure it returns null with unknownException.
        /// </summary>
        public override ServerStatus PingStatus(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "PingStatus()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            ServerStatus status = null;
            try
            {
                status = CombinedStatus.DeepCopy();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "PingStatus finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return status;
        }

        /// <summary>
        /// Registers the caller for callbacks under the given guid, but only after a test
        /// PingCallback succeeds. When no callback channel is returned, nothing is registered and
        /// the result stays successful.
        /// </summary>
        public override void Ping(Guid guid, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Ping()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // add client to ping list so it gets callbacks
                var callback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFMasterBootDaemonCallback>();
                if (callback != null)
                {
                    try
                    {
                        callback.PingCallback();
                        // Registration follows the test call, so a client whose callback fails is
                        // never added and gets callbackFailed instead.
                        NotificationHandler<IWCFMasterBootDaemonCallback>.AddStaticClient(callback, guid);
                    }
                    catch (Exception e)
                    {
                        Logging.Write(KnownTracer.WCF, TracingLevel.Error, "PingCallback failed {0}", e.ToString());
                        result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Ping finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Switches to a new configuration database, and optionally starts, only while this host is
        /// Stopped and redundancy is not running. Otherwise it returns changeDBServersRunning or
        /// changeDBRedundancyRunning and changes nothing.
        /// </summary>
        public override void Initialize(DbSettings databaseSettings, bool start, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Initialize({0},{1})", databaseSettings, start);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                if (Status == Status.Stopped)
                {
                    if (RedundancyStatus == Status.NotRunning || RedundancyStatus == Status.NotConfigured)
                    {
                        ChangeDatabase(databaseSettings);
                        if (start)
                        {
                            // With start set, the normal Start gate and version check still apply
                            // after the switch.
                            Start(out result);
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.changeDBRedundancyRunning));
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "Sent Initialize to agent, but redundancy status was {0}, should've been NotRunning or NotConfigured.", RedundancyStatus);
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.changeDBServersRunning));
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "Sent Initialize to agent, but status was {0}, should've been stopped.", Status);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Initialize finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Writes the new settings to the registry and the app config, drops cached settings, and
        /// reloads everything through NewConfigDbAccess. It then tells the database server and the
        /// license manager about the change.
        /// </summary>
        private void ChangeDatabase(DbSettings databaseSettings)
        {
            // Replaces the local-machine shorthand with the host name. Example: .\INST becomes
            // myhost\INST when the host name is myhost.
            if (databaseSettings.DatabaseServer.StartsWith(".\\"))
            {
                databaseSettings.DatabaseServer = databaseSettings.DatabaseServer.Replace(".\\", System.Net.Dns.GetHostName() + "\\");
            }
            CommonDbAccess.IUpdateRegistrySettings(databaseSettings.ToRegistrySettings());
            var config = Common.Util.AppConfig.Load();
            config.UpdateAppSettings(databaseSettings.ToAppSettings());
            config.Save();
            BELROBEX.ConfigurationDatabaseAccess.Utils.ResetDbSettings();
            NewConfigDbAccess();
            BELROBEX.Common.MethodResult result;
            dbsServer.SetDatabaseSettings(databaseSettings, trustedCookie, out result);
            lmServer.ChangeDatabase(trustedCookie, out result);
            // DatabaseChanged followed by Stopped gives subscribers two notifications, the first
            // marking the switch. The empty agent list assigned in between clears their agent
            // view.
            Status = Status.DatabaseChanged;
            ChildrenStatus = new List<ServerStatus>();
            Status = Status.Stopped;
        }

        /// <summary>
        /// Starts all agents' processes when the partner is not active. Status becomes Starting
        /// here, and RunPing later moves it to Running once every active agent reports Started.
        /// </summary>
        public override void Start(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Start()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // Allowed when no partner is configured or the partner is Stopped, NotRunning,
                // Failed or Standby. Any other partner state, e.g. Running, returns
                // daemonNotConfiguredAsMaster.
                if (RedundancyStatus == Status.NotConfigured ||
                   fullStatusOtherMasterBootDaemon.Status == Status.Stopped ||
                   fullStatusOtherMasterBootDaemon.Status == Status.NotRunning ||
                   fullStatusOtherMasterBootDaemon.Status == Status.Failed ||
                   fullStatusOtherMasterBootDaemon.Status == Status.Standby)
                {
                    if (Status != Status.Running)
                    {
                        // Generated device files are synced again, so agents start with the
                        // current set.
                        UpdateGeneratedGenericDeviceFiles();
                        CopyGeneratedGenericDeviceFilesToDaemons();

                        string dbVersion = DbAccess.GetDatabaseVersion();
                        string exeVersion = GetExeVersion();

                        // Versions are compared only when the strings differ. A configuration
                        // database that ranks above this build blocks the start; an older one is
                        // allowed.
                        if (dbVersion != exeVersion)
                        {
                            var configDatabase = new BELROBEX.CommonDatabase.CustomVersion(dbVersion, '.');
                            var ourPackage = new BELROBEX.CommonDatabase.CustomVersion(exeVersion, '.');

                            if (configDatabase > ourPackage)
                            {
                                result.AddErrorCode(new BDMethodResult(BDErrorCode.dbIncorrectDatabaseVersion, dbVersion, exeVersion));

                                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Selected database (version {0}) is not compatible with this software (version {1}). Servers are not started", dbVersion, exeVersion);
                                return;
                            }
                        }

                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Sending start signal to agents (count: {0})", Daemons.Count);
                        // The agent list is cleared, so the Starting phase shows only fresh
                        // results.
                        ChildrenStatus = new List<ServerStatus>();
                        lmServer.ChangeDatabase(trustedCookie, out result);

                        MethodResult pingResult;
                        // Polls the license manager every 50 ms with no retry limit after the
                        // database switch, so Start blocks until it answers.
                        do
                        {
                            lmServer.Ping(guid, out pingResult);
                            Thread.Sleep(50);
                        } while (!pingResult.Success);

                        //Claim licenses for addon servers which do not start after a new database with no licences is introduced
                        if (!ClaimLicensesForAddons(out result))
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Insufficient licenses found! Aborting server start: {0}", result);
                            return;
                        }

                        // Only a successful license check goes on to reallocate and start
                        // processes. Otherwise Status is unchanged and result carries the license
                        // errors.
                        lmServer.CheckAndUseLicenses(null, new Cookie(), out result);

                        if (result.Success)
                        {
                            // Agents that are marked active but no longer answer hand their
                            // processes to a spare before the start signal goes out.
                            ReallocateProcessesIfNeeded();
                            StartProcesses(ref result);
                            Status = Status.Starting;
                        }
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Sent start signal to all active agents");
                    }
                    else
                    {
                        // A second Start while running is only logged and leaves result
                        // successful.
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "Sent Start to agent, but status was started");
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.daemonNotConfiguredAsMaster));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Start finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        private string GetExeVersion()
        {
            var fvi = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return fvi.ProductMajorPart + "." + fvi.ProductMinorPart + "." + fvi.ProductBuildPart;
        }

        /// <summary>
        /// Sends stop to every agent and sets Stopping; the ping thread sets Stopped once all
        /// active agents are stopped, unreachable or failed. A host that is already Stopped is left
        /// alone.
        /// </summary>
        public override void Stop(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Stop()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Sending stop signal to agents (count: {0})", Daemons.Count);
                if (Status != Status.Stopped)
                {
                    Status = Status.Stopping;
                    foreach (IDaemon daemon in Daemons.Values)
                    {
                        daemon.StopServices(out result);
                    }
                    // Polling right away lets quick stops complete within this call instead of at
                    // the next ping round.
                    UpdateStatus();
                    // A stopping host whose partner runs switches to the partner's user manager.
                    UpdateUserManagerProxy();
                    // Replication GUIDs are saved only while replication is healthy and the
                    // databases can be synced.
                    if (!rootStatus.DatabasesCantBeSynced && !rootStatus.ReplicationNOK)
                    {
                        CommonDbAccess.SaveReplicationGuids(MyLANIpAddress);
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Stop finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Lists the three local service endpoints first, then every process endpoint of normal and
        /// ghost agents. Each process endpoint gets its host set to that agent's address from the
        /// database, and these endpoint objects are updated in place before being converted.
        /// </summary>
        public override List<EndPoint> GetWcfEndpoints(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetWcfEndpoints()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            List<EndPoint> endPoints = null;
            try
            {
                endPoints = new List<EndPoint>();
                endPoints.Add(umEndPoint);
                endPoints.Add(dbsEndPoint);
                endPoints.Add(lmEndPoint);
                foreach (IDaemon daemon in Daemons.Values)
                {
                    foreach (Process process in daemon.Processes)
                    {
                        foreach (EndPointClient epc in process.Endpoints)
                        {
                            epc.AddressHost = GetBootDaemonIpAddress(daemon.Id, out result);
                            endPoints.Add(epc.AsEndPoint());
                        }
                    }
                }

                foreach (IDaemon daemon in GhostDaemons.Values)
                {
                    foreach (Process process in daemon.Processes)
                    {
                        foreach (EndPointClient epc in process.Endpoints)
                        {
                            epc.AddressHost = GetBootDaemonIpAddress(daemon.Id, out result);
                            endPoints.Add(epc.AsEndPoint());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetWcfEndpoints finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return endPoints;
        }

        public override List<EndPoint> GetConfiguredComponents(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetConfiguredComponents()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            List<EndPoint> endPointsConfigured = null;
            try
            {
                // Every component row becomes the endpoint built by DbAccess.GetEndpoint, whether
                // or not its agent is loaded.
                endPointsConfigured = Database.GetAllComponents(-1, ref result).Select(c => DbAccess.GetEndpoint(c).AsEndPoint()).ToList();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetConfiguredComponents finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return endPointsConfigured;
        }

        /// <summary>
        /// Builds default creation settings for a known add-on type and hands them to
        /// AddComponentWithSettings. Defaults are port 6001, revivable, critical and empty startup
        /// arguments. Each known type then sets its name and client endpoint config and marks
        /// itself non-critical.
        /// </summary>
        public override  EndPoint AddComponent(int daemonId, BELROBEX.Common.ComponentType componentType, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddComponent({0}{1})", daemonId, componentType);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            EndPoint endPointModel = null;

            CreateComponentSettings settings = new CreateComponentSettings()
            {
                DaemonId = daemonId,
                ComponentType = componentType,
                Port = 6001, 
                CanBeRevived = true, 
                CriticalProcess = true,
                StartupArgs = string.Empty
            };

            switch (componentType)
            {
                case BELROBEX.Common.ComponentType.SN:
                    settings.Name = "SN";
                    settings.ClientEndpointName = "WCFSnmpNorthboundClientConfig";
                    settings.CriticalProcess = false;
                    break;
                case BELROBEX.Common.ComponentType.CI:
                    settings.Name = "CI";
                    settings.ClientEndpointName = "WCFCarIpClientConfig";
                    settings.CriticalProcess = false;
                    break;
                case BELROBEX.Common.ComponentType.REP:
                    settings.Name = "REP";
                    settings.ClientEndpointName = "WCFReportServerClientConfig";
                    settings.CriticalProcess = false;
                    break;
                // Any other type gives invalidComponentType, and nothing is written.
                default:
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.invalidComponentType));
                    break;
            }
            if (result.Success)
            {
                endPointModel = AddComponentWithSettings(settings, out result);
            }

            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddComponent finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return endPointModel;
        }

        /// <summary>
        /// Inserts the component row, returns its endpoint, and attaches the new process to the
        /// agent in memory, so it is included in the next Start.
        /// </summary>
        public override  EndPoint AddComponentWithSettings(CreateComponentSettings createComponentSettings, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddComponent()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            EndPoint endPointModel = null;

            try
            {
                // The agent id in the settings is replaced with the first key of Daemons. With no
                // agents loaded, First throws and the catch reports unknownException.
                createComponentSettings.DaemonId = Daemons.First().Key;
                if (!Daemons.ContainsKey(createComponentSettings.DaemonId))
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownDaemonId, createComponentSettings.DaemonId));
                }
                else
                {
                    Belrobex_Component compModel = new Belrobex_Component()
                    {
                        Comp_Name = createComponentSettings.Name,
                        Comp_WCF_Port = createComponentSettings.Port,
                        Comp_WCF_ClientEndPointName = createComponentSettings.ClientEndpointName,
                        Comp_CanBeRevived = createComponentSettings.CanBeRevived,
                        Comp_CriticalProcess = createComponentSettings.CriticalProcess,
                        Comp_StartupArgs = createComponentSettings.StartupArgs,
                        Lnk_Belrobex_Daemons = createComponentSettings.DaemonId
                    };

                    Database.InsertBelrobexComponent(-1, compModel, createComponentSettings.ComponentType, ref result);
                    if (result.Success)
                    {
                        endPointModel = DbAccess.GetEndpoint(compModel).AsEndPoint();
                        // The process id equals the component id, so the row just inserted is
                        // found by Comp_Id; if it is not listed, nothing is attached.
                        var processModel = DbAccess.GetProcesses().SingleOrDefault(p => p.Id == compModel.Comp_Id);
                        if (processModel != null)
                        {
                            Daemons[createComponentSettings.DaemonId].Processes.Add(processModel);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }

            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddComponent finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return endPointModel;
        }
        /// <summary>
        /// Deletes the component's settings, then its row, then its process from the owning agent
        /// in memory.
        /// </summary>
        public override void RemoveComponent(int componentId, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveWcfEndpoint()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // The settings removal reports into its own result, so a component without
                // settings is still deleted.
                RemoveComponentSettings(componentId, out BELROBEX.Common.MethodResult otherResult);

                var compModel = Database.GetBelrobexComponent(-1, componentId, ref result);
                if (result.Success)
                {
                    Database.DeleteComponent(-1, componentId, ref result);
                    // The process list in memory changes only when the delete succeeded and the
                    // owning agent is loaded.
                    if (result.Success && Daemons.ContainsKey(compModel.Lnk_Belrobex_Daemons))
                    {
                        Daemons[compModel.Lnk_Belrobex_Daemons].Processes.RemoveAll(p => p.Id == componentId);
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveWcfEndpoint finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override string GetComponentSetting(int componentId, string name, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetComponentSetting()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            string value = string.Empty;
            try
            {
                // Settings are stored per component id by the app settings service; name and value
                // are passed through as given.
                value = AppSettings.GetSetting<string>(componentId, name);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetComponentSetting finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return value;
        }

        public override Dictionary<string, string> GetComponentSettings(int componentId, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetComponentSettings()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            var componentSettings = new Dictionary<string, string>();
            try
            {
                // On failure the empty dictionary created above is returned.
                componentSettings = AppSettings.GetSettings(componentId);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetComponentSettings finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return componentSettings;
        }

        public override void AddOrUpdateComponentSetting(int componentId, string name, string value, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddOrUpdateComponentSetting()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                AppSettings.AddOrUpdateSetting<string>(componentId, name, value, out result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddOrUpdateComponentSetting finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void AddOrUpdateComponentSettings(int componentId, Dictionary<string, string> componentSettings, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddOrUpdateComponentSettings()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // Each pair is written separately and errors are collected, so one failing key
                // does not stop the rest.
                foreach (KeyValuePair<string, string> entry in componentSettings)
                {
                    AppSettings.AddOrUpdateSetting<string>(componentId, entry.Key, entry.Value, out BELROBEX.Common.MethodResult otherResult);
                    result.AddErrorCodes(otherResult);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "AddOrUpdateComponentSettings finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void RemoveComponentSetting(int componentId, string name, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveComponentSetting()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                AppSettings.RemoveSetting(componentId, name, out result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveComponentSetting finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void RemoveComponentSettings(int componentId, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveComponentSettings()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                AppSettings.RemoveSettings(componentId, out result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveComponentSettings finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override DbSettings GetConnectionsettings(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetConnectionsettings()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            DbSettings dbSettings = null;
            try
            {
                // Returns the connection settings the configuration database access currently
                // uses.
                dbSettings = ConfigurationDatabaseAccess.Utils.DB_SETTINGS;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetConnectionsettings finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return dbSettings;
        }

        public override void SetBootDaemonIpAddress(int bootDaemonId, string ipAddress, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetBootDaemonIpAddress({0},{1})", bootDaemonId, ipAddress);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                DbAccess.SetDaemonIpAddress(bootDaemonId, ipAddress, ref result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetBootDaemonIpAddress finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void SetDatabaseIpAddress(string ipAddress, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetDatabaseIpAddress({0})", ipAddress);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                DbSettings dbSettings = ConfigurationDatabaseAccess.Utils.DB_SETTINGS;
                if (dbSettings.DatabaseServer.Contains("\\"))
                {
                    // Everything after the first backslash is kept as the instance name.
                    string instanceName = dbSettings.DatabaseServer.Substring(dbSettings.DatabaseServer.IndexOf("\\", StringComparison.Ordinal) + 1);
                    dbSettings.DatabaseServer = ipAddress + "\\" + instanceName;
                }
                else
                {
                    dbSettings.DatabaseServer = ipAddress;
                }
                CommonDbAccess.IUpdateRegistrySettings(dbSettings.ToRegistrySettings());
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetDatabaseIpAddress finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// True only when a user repository password is stored in the registry and a transaction
        /// context on the user database can be opened. Called at startup and before every user
        /// management start.
        /// </summary>
        public override bool UserRepositoryConfigured(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "UserRepositoryConfigured()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            var res = false;
            try
            {
                string encryptedPassword = CommonDbAccess.IGetRegistryValue("UserRepositoryPassword", "");
                if (encryptedPassword != "")
                {
                    BELROBEX.UserDatabaseAccess.UserDbAccess access = new BELROBEX.UserDatabaseAccess.UserDbAccess();
                    int context = -1;
                    try
                    {
                        // Opening a context is the connectivity test; any failure leaves result
                        // unsuccessful and the method returns false.
                        context = access.CreateTransactionContext(ref result);
                    }
                    catch (Exception e)
                    {
                        result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "UserRepositoryConfigured", e.ToString()));
                    }
                    finally
                    {
                        MethodResult r = new BELROBEX.Common.MethodResult();
                        // The context is destroyed in every case, even when opening failed and
                        // context is still -1, and that call reports into its own result.
                        access.DestroyTransactionContext(context, ref r);
                    }
                    res = result.Success;
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "UserRepositoryConfigured finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return res;
        }

        /// <summary>
        /// Stores the new user repository server and encrypted password in the registry and drops
        /// the cached user database settings.
        /// </summary>
        public override void SetUserRepository(DbSettings previousSettings, DbSettings newSettings, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetUserRepository({0},{1})", previousSettings, newSettings);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                result = BELROBEX.Common.MethodResult.OK;
                Dictionary<string, string> urdbSettings = new Dictionary<string, string>();
                urdbSettings.Add("UserRepositoryDatabaseServer", newSettings.DatabaseServer);
                urdbSettings.Add("UserRepositoryPassword", newSettings.EncryptedPassword);
                CommonDbAccess.IUpdateRegistrySettings(urdbSettings);
                UserDatabaseAccess.Utils.ResetDbSettings();
                // Clearing the flag makes the next PingUMandDBS round start user management again
                // against the new repository; StartUserManagement kills any old instance by name
                // first.
                umStarted = false;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetUserRepository finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override string GetBootDaemonIpAddress(int bootDaemonId, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetBootDaemonIpAddress({0})", bootDaemonId);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            string ipAddress = null;
            try
            {
                // Agent addresses are read from the database on each call; GetWcfEndpoints uses
                // this for every process endpoint.
                ipAddress = DbAccess.GetDaemonIpAddress(bootDaemonId, ref result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetBootDaemonIpAddress finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return ipAddress;
        }

        public override void Subscribe(NotificationProfile profile, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Subscribe({0},{1})", profile, cookie);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // Subscriptions apply to the shared status notifier; the cookie is only logged.
                notificationHandlerStatusChange.ChangeSubscription(profile, SubscriptionType.Subscribe);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Subscribe finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void Unsubscribe(NotificationProfile profile, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Unsubscribe({0},{1})", profile, cookie);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                notificationHandlerStatusChange.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Unsubscribe finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override Dictionary<string, bool> GetCurrentFeatureToggleOverrules(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetCurrentFeatureToggleOverrules()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            var toggles = new Dictionary<string, bool>();
            try
            {
                // On failure the empty dictionary is returned, and the count in the log line is 0.
                toggles = DbAccess.GetFeatureToggles();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetCurrentFeatureToggleOverrules finished : {2} toggles; result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds, toggles.Count);
            return toggles;
        }

        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
            string returnValue;
            try
            {
                // Exceptions come back as text, so a trace request never fails the call.
                returnValue = this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception e)
            {
                returnValue = e.ToString();
            }
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Trace() -> {0}.", returnValue);
            return returnValue;
        }

        /// <summary>
        /// Run on the master to begin redundancy with a configured partner that is not yet
        /// monitored. Each step runs only after the previous one succeeded, and the first failure
        /// ends the chain with its error in result.
        /// </summary>
        public override void StartRedundancy(Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "StartRedundancy()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                if (result.Success)
                {
                    if (IsMaster)
                    {
                        // NotConfigured gives redundantBootDaemonNotConfigured, and Running gives
                        // redundancyAlreadyRunning.
                        if (RedundancyStatus != Status.NotConfigured)
                        {
                            if (RedundancyStatus == Status.NotRunning)
                            {
                                // Closed and then pinged before use. The same pairing appears
                                // before most calls to the partner.
                                OtherLANClient.CloseChannel();
                                OtherLANClient.Ping(Guid.Empty, out BELROBEX.Common.MethodResult pingResult);
                                if (pingResult.Success)
                                {
                                    // true marks this host's side of the setup; the partner's own
                                    // SetupReplication passes false.
                                    CommonDbAccess.SetupReplication(masterIPAddresses.LANIpAddress, redundantIPAddresses.LANIpAddress, true, ref result);
                                    if (result.Success)
                                    {
                                        OtherLANClient.SetupReplication(masterIPAddresses.LANIpAddress, redundantIPAddresses.LANIpAddress, trustedCookie, out result);
                                        if (result.Success)
                                        {
                                            // Master replication is restarted after both ends are
                                            // set up, then the current replication GUIDs are
                                            // saved.
                                            CommonDbAccess.RestartMasterReplication(masterIPAddresses.LANIpAddress, redundantIPAddresses.LANIpAddress, ref result);
                                            CommonDbAccess.SaveReplicationGuids(masterIPAddresses.LANIpAddress);
                                            if (result.Success)
                                            {
                                                // Copy of the user repository settings with the
                                                // server changed to the partner's LAN address, so
                                                // the partner uses a user database on its own host.
                                                var userDatabaseSettings = BELROBEX.UserDatabaseAccess.Utils.UR_DB_SETTINGS.DeepCopy();
                                                userDatabaseSettings.DatabaseServer = redundantIPAddresses.LANIpAddress;
                                                (OtherLANClient as IWCFMasterBootDaemon).InitializeAsRedundantBootDaemon(GetConnectionsettings(out result), userDatabaseSettings, trustedCookie, out result);
                                                if (result.Success)
                                                {
                                                    // Licenses are checked with the caller's cookie
                                                    // before monitoring starts.
                                                    lmServer.CheckAndUseLicenses(null, cookie, out result);
                                                    StartRedundancyThread(); //Start the redundancy thread after the user repository has been saved. Otherwise is can crash the BD by passing another user repository config
                                                    RedundancyStatus = Status.Running;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The partner did not answer over LAN, and nothing has been
                                    // changed on either host yet.
                                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonNotReachable, redundantIPAddresses.LANIpAddress));
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new BDMethodResult(BDErrorCode.redundancyAlreadyRunning));
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonNotConfigured));
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.daemonNotConfiguredAsMaster));
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "StartRedundancy finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Allowed for the master, for a trusted caller, or when the partner is unreachable over
        /// LAN. Both hosts stop monitoring and delete their routes to the partner.
        /// </summary>
        public override void StopRedundancy(Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "StopRedundancy()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // The master calls this on the partner with trustedCookie, which is how a
                // redundant host passes the check.
                if (cookie.IsTrusted || IsMaster || NotReachableOverLAN)
                {
                    StopRedundancyThread();
                    DeleteRoutes();
                    if (IsMaster)
                    {
                        if (RedundancyStatus != Status.NotConfigured)
                        {
                            // Master side: stop replication, save GUIDs, then ask the partner to
                            // stop redundancy too.
                            CommonDbAccess.StopReplication(MyLANIpAddress);
                            CommonDbAccess.SaveReplicationGuids(MyLANIpAddress);
                            OtherLANClient.CloseChannel();
                            OtherLANClient.Ping(Guid.Empty, out BELROBEX.Common.MethodResult otherResult);
                            (OtherLANClient as IWCFMasterBootDaemon).StopRedundancy(trustedCookie, out otherResult);
                            // rootStatus is replaced before RedundancyStatus is set, so flags such
                            // as NotReachableOverLAN are cleared as well.
                            fullStatusOtherMasterBootDaemon = new ServerStatus();
                            rootStatus = new ServerStatus();
                            RedundancyStatus = Status.NotRunning;
                            // A master that waited in Standby has no active partner left, so it
                            // returns to Stopped.
                            if (Status == Status.Standby)
                            {
                                Status = Status.Stopped;
                            }
                        }
                    }
                    else
                    {
                        // Redundant side: stop replication and this host's processes, then reload
                        // the configuration through ChangeDatabase with DatabaseFile emptied. That
                        // reload also resets the redundancy members.
                        CommonDbAccess.StopReplication(MyLANIpAddress);
                        Stop(out result);
                        DbSettings dbSettings = GetConnectionsettings(out result);
                        dbSettings.DatabaseFile = "";
                        ChangeDatabase(dbSettings);
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.daemonNotConfiguredAsMaster));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "StopRedundancy finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Called by the master's StartRedundancy on the partner. It switches this host to the
        /// master's configuration database without starting, and creates a login on the user
        /// database. It stores that database as the user repository, then joins the existing
        /// replication and starts monitoring.
        /// </summary>
        public override void InitializeAsRedundantBootDaemon(DbSettings databaseSettings, DbSettings userDatabaseSettings, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "InitializeAsRedundantBootDaemon({0})", databaseSettings);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // Fails like Initialize when this host is not Stopped or redundancy is already
                // running, and nothing after it runs then.
                Initialize(databaseSettings, false, out result);
                if (result.Success)
                {
                    UserDbAccess.CreateUserForUserDatabase(databaseSettings.ToConnectionString(), userDatabaseSettings.DatabaseFile, userDatabaseSettings.User, userDatabaseSettings.Password, ref result);
                    if (result.Success)
                    {
                        SetUserRepository(null, userDatabaseSettings, out result);
                        if (result.Success)
                        {
                            // to latch on to existing replication in master to redundant situations
                            CommonDbAccess.SaveReplicationGuids(redundantIPAddresses.LANIpAddress);
                            // Routes are set up before the monitor threads start, since those
                            // threads use the partner path at once.
                            InitializeRoutes();
                            StartRedundancyThread();
                            RedundancyStatus = Status.Running;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "InitializeAsRedundantBootDaemon finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void SetupReplication(string masterIpAddress, string slaveIpAddress, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetupReplication({0},{1})", masterIpAddress, slaveIpAddress);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // false marks the partner side of the setup; the master's own call passes true.
                CommonDbAccess.SetupReplication(masterIpAddress, slaveIpAddress, false, ref result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetupReplication finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Called by the partner's monitor thread every round and by its Status setter when it
        /// fails. Stores the partner's status and returns this host's status.
        /// </summary>
        public override ServerStatus HeartBeat(ServerStatus redundantStatus, out BELROBEX.Common.MethodResult result)
        {
            result = new BELROBEX.Common.MethodResult();
            var tempFullStatus = new ServerStatus();
            try
            {
                if (RedundancyStatus != Status.NotConfigured)
                {
                    FullStatusOtherMasterBootDaemon = redundantStatus;
                    tempFullStatus = fullStatus;

                    // Takeover: a Standby host starts as soon as the partner reports Failed.
                    if (fullStatusOtherMasterBootDaemon.Status == Status.Failed && Status == Status.Standby)
                    {
                        Start(out BELROBEX.Common.MethodResult startResult);
                    }
                }
                else
                {
                    // Without a configured partner, an empty status comes back with
                    // redundantBootDaemonNotConfigured.
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonNotConfigured));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            return tempFullStatus;
        }

        /// <summary>
        /// Adds the partner row, only when no partner is configured. The row is inserted with
        /// Running false; the database insert assigns its id, and IsMaster treats any id other than
        /// 1 or 2 as the redundant host.
        /// </summary>
        public override void ConfigureRedundantBootDaemon(IPAddresses ipAddresses, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "ConfigureRedundantBootDaemon({0},{1},{2},{3},{4})", ipAddresses.LANIpAddress, ipAddresses.DCNIpAddress, ipAddresses.NodeIpAddress, ipAddresses.BackupDCNIpAddress, ipAddresses.BackupNodeIpAddress);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                if (RedundancyStatus == Status.NotConfigured)
                {
                    CheckIPAddressesUniqueness(ipAddresses, masterIPAddresses, ref result);
                    if (result.Success)
                    {
                        Belrobex_Masterbootdaemon masterModel = new Belrobex_Masterbootdaemon()
                        {
                            MasterBootDaemon_Running = false,
                            MasterBootDaemon_LanIpAddress = ipAddresses.LANIpAddress,
                            MasterBootDaemon_DcnIpAddress = ipAddresses.DCNIpAddress,
                            MasterBootDaemon_NodeIpAddress = ipAddresses.NodeIpAddress,
                            MasterBootDaemon_BackupDcnIpAddress = ipAddresses.BackupDCNIpAddress,
                            MasterBootDaemon_BackupNodeIpAddress = ipAddresses.BackupNodeIpAddress
                        };
                        Database.InsertBelrobexMasterBootDaemon(-1, masterModel, ref result);
                        if (result.Success)
                        {
                            // Memory is updated only after the row is stored, then a redundancy
                            // license is consumed.
                            RedundantIPAddresses = ipAddresses;
                            fullStatusOtherMasterBootDaemon = new ServerStatus();
                            RedundancyStatus = Status.NotRunning;
                            lmServer.ConsumeLicense(LicenseType.TXCareRedundancy, null, true, trustedCookie, out result);
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonAlreadyConfigured));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "ConfigureRedundantBootDaemon finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Removes the partner configuration, but only while redundancy is not running. Each step
        /// runs only after the previous one succeeded: find the partner row id, release the
        /// license, delete the row, then reset addresses.
        /// </summary>
        public override void RemoveRedundantBootDaemon(Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveRedundantBootDaemon()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                if (RedundancyStatus != Status.NotConfigured)
                {
                    if (RedundancyStatus == Status.NotRunning)
                    {
                        int redundantId = GetRedundantMasterBootDaemonId(ref result);
                        if (result.Success)
                        {
                            lmServer.ReleaseLicense(LicenseType.TXCareRedundancy, null, trustedCookie, out result);
                            if (result.Success)
                            {
                                Database.DeleteMasterBootDaemon(-1, redundantId, ref result);
                                if (result.Success)
                                {
                                    RedundantIPAddresses = new IPAddresses()
                                    {
                                        LANIpAddress = "localhost",
                                        DCNIpAddress = "localhost",
                                        NodeIpAddress = "",
                                        BackupDCNIpAddress = "",
                                        BackupNodeIpAddress = ""
                                    };
                                    RedundancyStatus = Status.NotConfigured;
                                    // This host's row is reset to localhost with empty node and
                                    // backup addresses and Running false.
                                    Database.ModifyMasterBootDaemon(-1, myMasterBootDaemonDatabaseId, "localhost", "localhost", "", "", "", false, ref result);
                                    if (result.Success)
                                    {
                                        MasterIPAddresses = new IPAddresses()
                                        {
                                            LANIpAddress = "localhost",
                                            DCNIpAddress = "localhost",
                                            NodeIpAddress = "",
                                            BackupDCNIpAddress = "",
                                            BackupNodeIpAddress = ""
                                        };
                                        // The advertised service endpoints move to localhost along
                                        // with the addresses.
                                        umEndPoint.AddressHost = MyLANIpAddress;
                                        dbsEndPoint.AddressHost = MyLANIpAddress;
                                        lmEndPoint.AddressHost = MyLANIpAddress;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.redundancyRunning));
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonNotConfigured));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "RemoveRedundantBootDaemon finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Changes the master addresses (isMaster true) or the redundant ones, only while
        /// redundancy is not running. The database row is written first and memory is updated only
        /// on success.
        /// </summary>
        public override void ChangeRedundancyIPAddresses(bool isMaster, IPAddresses ipAddresses, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "ChangeRedundancyIPAddresses({0},{1},{2},{3},{4},{5})", isMaster, ipAddresses.LANIpAddress, ipAddresses.DCNIpAddress, ipAddresses.NodeIpAddress, ipAddresses.BackupDCNIpAddress, ipAddresses.BackupNodeIpAddress);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                if (RedundancyStatus == Status.NotRunning || RedundancyStatus == Status.NotConfigured)
                {
                    if (isMaster)
                    {
                        CheckIPAddressesUniqueness(ipAddresses, redundantIPAddresses, ref result);
                        if (result.Success)
                        {
                            // The master row is addressed by this host's own database id.
                            Database.ModifyMasterBootDaemon(-1, myMasterBootDaemonDatabaseId, ipAddresses.LANIpAddress, ipAddresses.DCNIpAddress, ipAddresses.NodeIpAddress, ipAddresses.BackupDCNIpAddress, ipAddresses.BackupNodeIpAddress, false, ref result);
                            if (result.Success)
                            {
                                MasterIPAddresses = ipAddresses;
                                umEndPoint.AddressHost = MyLANIpAddress;
                                dbsEndPoint.AddressHost = MyLANIpAddress;
                                // Agents get the new host for the local services on their next
                                // start.
                                lmEndPoint.AddressHost = MyLANIpAddress;
                            }
                        }
                    }
                    else
                    {
                        CheckIPAddressesUniqueness(ipAddresses, masterIPAddresses, ref result);
                        if (result.Success)
                        {
                            // The redundant row is found as the row whose id is neither 1 nor 2.
                            int redundantId = GetRedundantMasterBootDaemonId(ref result);
                            if (result.Success)
                            {
                                Database.ModifyMasterBootDaemon(-1, redundantId, ipAddresses.LANIpAddress, ipAddresses.DCNIpAddress, ipAddresses.NodeIpAddress, ipAddresses.BackupDCNIpAddress, ipAddresses.BackupNodeIpAddress, false, ref result);
                                if (result.Success)
                                {
                                    RedundantIPAddresses = ipAddresses;
                                }
                            }
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundancyRunning));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "ChangeRedundancyIPAddresses finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The outputs are the stored address objects after defaulting, so an empty LAN address
        /// reads back as localhost.
        /// </summary>
        public override void GetRedundancyIPAddresses(out IPAddresses masterIPAddresses, out IPAddresses redundantIPAddresses, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetRedundancyIPAddresses()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            masterIPAddresses = null;
            redundantIPAddresses = null;
            try
            {
                masterIPAddresses = this.masterIPAddresses;
                redundantIPAddresses = this.redundantIPAddresses;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetRedundancyIPAddresses finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Moves the active role to the other host when redundancy runs with healthy replication
        /// and syncable databases. Other status combinations return NotCorrectStatus.
        /// </summary>
        public override void SwitchOver(Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SwitchOver()");
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                if (RedundancyStatus != Status.NotConfigured)
                {
                    if (RedundancyStatus == Status.Running)
                    {
                        if (!ReplicationNOK && !DatabasesCantBeSynced)
                        {
                            // This host is active and the partner waits: stop here, then ask the
                            // partner to start.
                            if ((Status == Status.Running || Status == Status.ProcessesDown) &&
                                fullStatusOtherMasterBootDaemon.Status == Status.Standby)
                            {
                                Stop(out result);
                                if (result.Success)
                                {
                                    int i = 0;
                                    OtherLANClient.CloseChannel();
                                    OtherLANClient.Ping(Guid.Empty, out result);
                                    // Retries the partner's Start once a second, with i running
                                    // from 1 to 61, so up to 61 attempts over about a minute. The
                                    // partner refuses until its own view of this host, fed by
                                    // heartbeats, has left Running.
                                    do
                                    {
                                        Thread.Sleep(1000);
                                        i++;
                                        (OtherLANClient as IWCFMasterBootDaemon).Start(out result);
                                        if (result.Success)
                                        {
                                            break;
                                        }
                                    } while (i <= 60);
                                }
                            }
                            else if (Status == Status.Standby &&
                                     (fullStatusOtherMasterBootDaemon.Status == Status.Running || fullStatusOtherMasterBootDaemon.Status == Status.ProcessesDown))
                            {
                                // This host waits and the partner is active: stop the partner,
                                // then start here with the same 61 one-second tries, until this
                                // host's Start gate accepts the partner's new state.
                                OtherLANClient.CloseChannel();
                                OtherLANClient.Ping(Guid.Empty, out result);
                                (OtherLANClient as IWCFMasterBootDaemon).Stop(out result);
                                if (result.Success)
                                {
                                    int i = 0;
                                    do
                                    {
                                        Thread.Sleep(1000);
                                        i++;
                                        Start(out result);
                                        if (result.Success)
                                        {
                                            break;
                                        }
                                    } while (i <= 60);
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new BDMethodResult(BDErrorCode.NotCorrectStatus));
                            }
                        }
                        else
                        {
                            // Switching is refused while replication is not OK or the databases
                            // can't be synced.
                            result.AddErrorCode(new BDMethodResult(BDErrorCode.redundancyNotStable));
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.redundancyNotRunning));
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonNotConfigured));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SwitchOver finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Chooses which host stays active (master true means the master host), for example after
        /// both ran apart. Both hosts carry the selecting flag until the end.
        /// </summary>
        public override void SelectActiveServer(bool master, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SelectActiveServer({0})", master);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                if (RedundancyStatus != Status.NotConfigured)
                {
                    if (RedundancyStatus == Status.Running)
                    {
                        // A second request while one is in progress, on either host, is refused
                        // with selectingActiveServer.
                        if (!selectingActiveServer)
                        {
                            selectingActiveServer = true;
                            OtherLANClient.CloseChannel();
                            OtherLANClient.Ping(Guid.Empty, out result);
                            (OtherLANClient as IWCFMasterBootDaemon).SetSelectingActiveServer(true, trustedCookie, out result);
                            // If both hosts run, the one not chosen is stopped first and waited
                            // for.
                            if (rootStatus.BothServersRunning)
                            {
                                if (master == IsMaster)
                                {
                                    StopOtherAndWait(ref result);
                                }
                                else
                                {
                                    StopAndWait(ref result);
                                }
                            }
                            if (result.Success)
                            {
                                // master equal to IsMaster means this host is the chosen one. The
                                // partner is stopped if it still runs. Then, with syncable
                                // databases, this host stops itself if it is running and
                                // GetServerGuidsStatus returns false for the partner's LAN
                                // address.
                                if (master == IsMaster)
                                {
                                    if (fullStatusOtherMasterBootDaemon.Status == Status.Running)
                                    {
                                        StopOtherAndWait(ref result);
                                    }
                                    if (!rootStatus.DatabasesCantBeSynced)
                                    {
                                        if (Status == Status.Running && !CommonDbAccess.GetServerGuidsStatus(OtherLANIpAddress))
                                        {
                                            StopAndWait(ref result);
                                        }
                                    }
                                }
                                else
                                {
                                    // The partner is chosen. This host stops if it runs. With
                                    // syncable databases, the partner is stopped if it runs and
                                    // GetServerGuidsStatus returns false for this host's LAN
                                    // address.
                                    if (Status == Status.Running)
                                    {
                                        StopAndWait(ref result);
                                    }
                                    if (!rootStatus.DatabasesCantBeSynced)
                                    {
                                        if (fullStatusOtherMasterBootDaemon.Status == Status.Running && !CommonDbAccess.GetServerGuidsStatus(MyLANIpAddress))
                                        {
                                            StopOtherAndWait(ref result);
                                        }
                                    }
                                }
                                if (result.Success)
                                {
                                    // When the databases can't be synced, master replication is
                                    // restarted with the chosen host's LAN address first;
                                    // otherwise replication is started at both ends.
                                    if (rootStatus.DatabasesCantBeSynced)
                                    {
                                        if (master)
                                        {
                                            CommonDbAccess.RestartMasterReplication(masterIPAddresses.LANIpAddress, redundantIPAddresses.LANIpAddress, ref result);
                                        }
                                        else
                                        {
                                            CommonDbAccess.RestartMasterReplication(redundantIPAddresses.LANIpAddress, masterIPAddresses.LANIpAddress, ref result);
                                        }
                                    }
                                    else
                                    {
                                        CommonDbAccess.StartReplication(OtherLANIpAddress);
                                        CommonDbAccess.StartReplication(MyLANIpAddress);
                                    }
                                    if (result.Success)
                                    {
                                        // GUIDs are saved for both LAN addresses before the chosen
                                        // host is started.
                                        CommonDbAccess.SaveReplicationGuids(masterIPAddresses.LANIpAddress);
                                        CommonDbAccess.SaveReplicationGuids(redundantIPAddresses.LANIpAddress);
                                        // The chosen host is started if it is Stopped or in
                                        // Standby, either directly here or through the partner's
                                        // Start.
                                        if (master == IsMaster)
                                        {
                                            if (Status == Status.Stopped || Status == Status.Standby)
                                            {
                                                Start(out result);
                                            }
                                        }
                                        if (master != IsMaster)
                                        {
                                            if (fullStatusOtherMasterBootDaemon.Status == Status.Stopped || fullStatusOtherMasterBootDaemon.Status == Status.Standby)
                                            {
                                                (OtherLANClient as IWCFMasterBootDaemon).Start(out result);
                                            }
                                        }
                                    }
                                }
                            }
                            (OtherLANClient as IWCFMasterBootDaemon).SetSelectingActiveServer(false, trustedCookie, out result);
                            // Cleared on both hosts once the selection ends, the partner's copy by
                            // the call just before.
                            selectingActiveServer = false;
                        }
                        else
                        {
                            result.AddErrorCode(new BDMethodResult(BDErrorCode.selectingActiveServer));
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.redundancyNotRunning));
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonNotConfigured));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SelectActiveServer finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void SetSelectingActiveServer(bool selectingActiveServer, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetSelectingActiveServer({0})", selectingActiveServer);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            try
            {
                // Only the flag is set; the partner uses this to block its own SelectActiveServer
                // while a selection runs here.
                this.selectingActiveServer = selectingActiveServer;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SetSelectingActiveServer finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Called by the partner from InitializeRoutes and CheckPath to say whether it now uses its
        /// backup path. Returns whether this host uses its local backup path, which the partner
        /// stores as its own useRemoteBackupPath.
        /// </summary>
        public override bool ChangeDCNPath(bool useBackupPath, Cookie cookie, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "ChangeDCNPath({0})", useBackupPath);
            Stopwatch watch = Stopwatch.StartNew();
            result = new BELROBEX.Common.MethodResult();
            var returnValue = false;
            try
            {
                // The route to the partner's old DCN address is removed before the flag changes,
                // because OtherDcnIpAddress follows that flag.
                RouteTableHelper.DeleteRoute(OtherDcnIpAddress, "255.255.255.255");
                useRemoteBackupPath = useBackupPath;
                // This host's own path is checked again, so the answer reflects its current node
                // reachability.
                CheckLocalPath();
                returnValue = useLocalBackupPath;
                RouteTableHelper.AddRoute(OtherDcnIpAddress, "255.255.255.255", NodeIpAddress, true);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "ChangeDCNPath finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return returnValue;
        }

        /// <summary>
        /// Like the other generic device methods below: a redundant host with redundancy running
        /// forwards the call to the master over LAN, so descriptions, generated files and images
        /// are kept on the master. Otherwise the local manager answers, and when it is null the
        /// empty result stays with an OK result.
        /// </summary>
        public override List<GenericDeviceDescription> GetGenericDeviceDescriptions(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGenericDeviceDescriptions()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            var genericDeviceDescriptions = new List<GenericDeviceDescription>();
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    genericDeviceDescriptions = (masterLANClient as IWCFMasterBootDaemon).GetGenericDeviceDescriptions(out result);
                }
                else if (GenericDeviceManager != null)
                {
                    genericDeviceDescriptions = GenericDeviceManager.GetGenericDeviceDescriptions(out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGenericDeviceDescriptions finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return genericDeviceDescriptions;
        }

        public override void SaveGenericDeviceDescriptions(List<GenericDeviceDescription> genericDeviceDescriptions, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, $"SaveGenericDeviceDescriptions({genericDeviceDescriptions.Count} descriptions)");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    (masterLANClient as IWCFMasterBootDaemon).SaveGenericDeviceDescriptions(genericDeviceDescriptions, out result);
                }
                else if (GenericDeviceManager != null)
                {
                    // Descriptions saved from a redundant host end up on the master through the
                    // forwarding branch.
                    GenericDeviceManager.SaveGenericDeviceDescriptions(genericDeviceDescriptions, out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SaveGenericDeviceDescriptions finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void GenerateGenericDevices(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GenerateGenericDevices()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    (masterLANClient as IWCFMasterBootDaemon).GenerateGenericDevices(out result);
                }
                else if (GenericDeviceManager != null)
                {
                    // Generation runs where the descriptions are kept; a redundant host later
                    // pulls the output in UpdateGeneratedGenericDeviceFiles.
                    GenericDeviceManager.GenerateGenericDevices(out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GenerateGenericDevices finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Keys are file paths and values are the hashes GetGeneratedGenericDeviceFilesToUpdate
        /// compares.
        /// </summary>
        public override Dictionary<string, string> GetGeneratedGenericDeviceFileHashes(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGeneratedGenericDeviceFileHashes()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            var generatedGenericDeviceFileHashes = new Dictionary<string, string>();
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    generatedGenericDeviceFileHashes = (masterLANClient as IWCFMasterBootDaemon).GetGeneratedGenericDeviceFileHashes(out result);
                }
                else if (GenericDeviceManager != null)
                {
                    generatedGenericDeviceFileHashes = GenericDeviceManager.GetGeneratedGenericDeviceFileHashes(out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGeneratedGenericDeviceFileHashes finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return generatedGenericDeviceFileHashes;
        }

        /// <summary>
        /// Returns the contents for the requested paths, keyed by path.
        /// </summary>
        public override Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(List<string> generatedGenericDeviceFilePaths, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGeneratedGenericDeviceFiles()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            var generatedGenericDeviceFiles = new Dictionary<string, byte[]>();
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    generatedGenericDeviceFiles = (masterLANClient as IWCFMasterBootDaemon).GetGeneratedGenericDeviceFiles(generatedGenericDeviceFilePaths, out result);
                }
                else if (GenericDeviceManager != null)
                {
                    generatedGenericDeviceFiles = GenericDeviceManager.GetGeneratedGenericDeviceFiles(generatedGenericDeviceFilePaths, out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGeneratedGenericDeviceFiles finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return generatedGenericDeviceFiles;
        }

        public override Dictionary<string, byte[]> GetGenericDeviceImages(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGenericDeviceImages()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            var genericDeviceImages = new Dictionary<string, byte[]>();
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    genericDeviceImages = (masterLANClient as IWCFMasterBootDaemon).GetGenericDeviceImages(out result);
                }
                else if (GenericDeviceManager != null)
                {
                    // All images are returned in one dictionary of byte arrays.
                    genericDeviceImages = GenericDeviceManager.GetGenericDeviceImages(out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGenericDeviceImages finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return genericDeviceImages;
        }

        public override byte[] GetGenericDeviceImage(string fileName, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGenericDeviceImage()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            byte[] bytes = null;
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    bytes = (masterLANClient as IWCFMasterBootDaemon).GetGenericDeviceImage(fileName, out result);
                }
                else if (GenericDeviceManager != null)
                {
                    // Returns null when no manager is available.
                    bytes = GenericDeviceManager.GetGenericDeviceImage(fileName, out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGenericDeviceImage finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return bytes;
        }

        public override void SaveGenericDeviceImage(string fileName, byte[] bytes, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SaveGenericDeviceImage()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    (masterLANClient as IWCFMasterBootDaemon).SaveGenericDeviceImage(fileName, bytes, out result);
                }
                else if (GenericDeviceManager != null)
                {
                    GenericDeviceManager.SaveGenericDeviceImage(fileName, bytes, out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SaveGenericDeviceImage finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }
   
        public override void DeleteGenericDeviceImage(string fileName, out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "DeleteGenericDeviceImage()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    (masterLANClient as IWCFMasterBootDaemon).DeleteGenericDeviceImage(fileName, out result);
                }
                else if (GenericDeviceManager != null)
                {
                    GenericDeviceManager.DeleteGenericDeviceImage(fileName, out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "DeleteGenericDeviceImage finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        public override void DeleteUnusedGenericDeviceImages(out BELROBEX.Common.MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "DeleteUnusedGenericDeviceImages()");
            Stopwatch watch = Stopwatch.StartNew();
            result = BELROBEX.Common.MethodResult.OK;
            try
            {
                if (RedundancyStatus == Status.Running && !IsMaster)
                {
                    (masterLANClient as IWCFMasterBootDaemon).DeleteUnusedGenericDeviceImages(out result);
                }
                else if (GenericDeviceManager != null)
                {
                    GenericDeviceManager.DeleteUnusedGenericDeviceImages(out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            watch.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "DeleteUnusedGenericDeviceImages finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }

        private void CheckIPAddressesUniqueness(IPAddresses toCheck, IPAddresses toCheckAgainst, ref BELROBEX.Common.MethodResult result)
        {
        }

        private void CheckIPAddressUniqueness(string ipAddress, IPAddresses toCheckAgainst, ref BELROBEX.Common.MethodResult result)
        {
            if (!string.IsNullOrEmpty(ipAddress))
            {
                if (ipAddress == toCheckAgainst.LANIpAddress || ipAddress == toCheckAgainst.DCNIpAddress || ipAddress == toCheckAgainst.NodeIpAddress || ipAddress == toCheckAgainst.BackupDCNIpAddress || ipAddress == toCheckAgainst.BackupNodeIpAddress)
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.ipAddressNotUnique, ipAddress));
                }
            }
        }

        /// <summary>
        /// Returns the id of the redundant row: the row whose id is neither 1 nor 2. Gives -1, with
        /// redundantBootDaemonNotConfigured, when there aren't exactly two rows. Gives -1 with no
        /// added error when both rows carry ids 1 and 2.
        /// </summary>
        private int GetRedundantMasterBootDaemonId(ref BELROBEX.Common.MethodResult result)
        {
            List<Belrobex_Masterbootdaemon> models = Database.GetAllMasterBootDaemons(-1, ref result);
            if (result.Success)
            {
                if (models.Count == 2)
                {
                    foreach (Belrobex_Masterbootdaemon model in models)
                    {
                        if (model.MasterBootDaemon_Id != 1 && model.MasterBootDaemon_Id != 2)
                        {
                            return model.MasterBootDaemon_Id;
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.redundantBootDaemonNotConfigured));
                }
            }
            return -1;
        }

        /// <summary>
        /// Thread names under which the ThreadManager runs Run and CheckPath.
        /// </summary>
        private const string REDUNDANCY_THREAD_NAME = "Redundancy monitor";
        private const string CHECK_PATH = "Check path to network";

        /// <summary>
        /// Starts the monitor thread (Run, every 10 s) and the path checker (CheckPath, every 2 s).
        /// </summary>
        private void StartRedundancyThread()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            ThreadManager.CreateThread(REDUNDANCY_THREAD_NAME, new ThreadStart(Run), ref result);
            ThreadManager.StartThread(REDUNDANCY_THREAD_NAME, ref result, null);
            ThreadManager.CreateThread(CHECK_PATH, new ThreadStart(CheckPath), ref result);
            ThreadManager.StartThread(CHECK_PATH, ref result, null);
            // The master then marks its row as running; Deserialize reads that flag after a
            // restart to resume redundancy.
            if (result.Success && IsMaster)
            {
                Database.MasterBootDaemonChangeRunning(-1, myMasterBootDaemonDatabaseId, true, ref result);
            }
        }

        /// <summary>
        /// Stops both threads, and on the master clears the running flag, so a restart does not
        /// resume redundancy.
        /// </summary>
        private void StopRedundancyThread()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            ThreadManager.StopThread(REDUNDANCY_THREAD_NAME, ref result);
            ThreadManager.StopThread(CHECK_PATH, ref result);
            if (result.Success && IsMaster)
            {
                Database.MasterBootDaemonChangeRunning(-1, myMasterBootDaemonDatabaseId, false, ref result);
            }
        }

        /// <summary>
        /// Rebuilds the single-host route to the partner's DCN address. It removes old routes and
        /// picks this host's path, then tells the partner which path this host uses and learns
        /// which one the partner uses. It finally adds the route through this host's node address.
        /// The exchange needs the partner to answer over LAN.
        /// </summary>
        private void InitializeRoutes()
        {
            DeleteRoutes();
            CheckLocalPath();
            OtherLANClient.CloseChannel();
            OtherLANClient.Ping(Guid.Empty, out BELROBEX.Common.MethodResult result);
            useRemoteBackupPath = OtherLANClient.ChangeDCNPath(useLocalBackupPath, trustedCookie, out result);
            RouteTableHelper.AddRoute(OtherDcnIpAddress, "255.255.255.255", NodeIpAddress, true);
        }

        /// <summary>
        /// Removes routes to both the partner's DCN and backup DCN addresses, whichever one was in
        /// use.
        /// </summary>
        private void DeleteRoutes()
        {
            if (IsMaster)
            {
                RouteTableHelper.DeleteRoute(redundantIPAddresses.DCNIpAddress, "255.255.255.255");
                RouteTableHelper.DeleteRoute(redundantIPAddresses.BackupDCNIpAddress, "255.255.255.255");
            }
            else
            {
                RouteTableHelper.DeleteRoute(masterIPAddresses.DCNIpAddress, "255.255.255.255");
                RouteTableHelper.DeleteRoute(masterIPAddresses.BackupDCNIpAddress, "255.255.255.255");
            }
        }

        /// <summary>
        /// Monitor loop, one round every 10 s until the thread is stopped. Each round reads
        /// replication and GUID status, pings the partner over LAN and sends a heartbeat over DCN.
        /// From the answer it adjusts Standby and Stopped, repairs replication and handles
        /// failover.
        /// </summary>
        private void Run()
        {
            BELROBEX.Common.MethodResult result;
            // With a backup path, one failed heartbeat is tolerated and only the second
            // consecutive failure acts. Example: failures in rounds 1 and 2 act in round 2, about
            // 20 s after the first. Without a backup path the first failure acts.
            bool tryBackupPath = hasBackupPath;
            do
            {
                var replicationIsGood = !CommonDbAccess.GetGlobalReplicationStatus(masterIPAddresses.LANIpAddress, redundantIPAddresses.LANIpAddress);
                var guidIsGood = !CommonDbAccess.GetGlobalGuidStatus(masterIPAddresses.LANIpAddress, redundantIPAddresses.LANIpAddress);
                OtherLANClient.Ping(Guid.Empty, out result);
                var otherServerNotReachableOverLAN = !result.Success;
                // Without LAN contact, replication is stopped on this host; GUIDs are also saved
                // when replicationIsGood is false.
                if (!result.Success)
                {
                    CommonDbAccess.StopReplication(MyLANIpAddress);
                    if (!replicationIsGood)
                    {
                        CommonDbAccess.SaveReplicationGuids(MyLANIpAddress);
                    }
                }

                // Pushes the two database checks and LAN reachability into rootStatus, with one
                // notification if anything changed.
                SetStates(replicationIsGood, guidIsGood, otherServerNotReachableOverLAN);

                // The heartbeat sends this host's status and returns the partner's, over DCN or
                // backup DCN depending on useRemoteBackupPath.
                var tempServerStatus = OtherDCNClient.HeartBeat(fullStatus, out result);
                if (result.Success)
                {
                    FullStatusOtherMasterBootDaemon = tempServerStatus;

                    // A stopped host goes to Standby while the partner runs or has processes down.
                    if (Status == Status.Stopped)
                    {
                        if (tempServerStatus.Status == Status.Running ||
                            tempServerStatus.Status == Status.ProcessesDown)
                        {
                            Status = Status.Standby;
                        }
                    }
                    // A Standby host drops back to Stopped when the partner is neither Running nor
                    // ProcessesDown.
                    if (Status == Status.Standby &&
                        tempServerStatus.Status != Status.Running &&
                        tempServerStatus.Status != Status.ProcessesDown)
                    {
                        Status = Status.Stopped;
                    }

                    // Replication is restarted when it is reported not OK, the two hosts are not
                    // both running and the databases can still be synced.
                    if (ReplicationNOK && !BothServersRunning && !DatabasesCantBeSynced)
                    {
                        BELROBEX.Common.MethodResult startResult = new BELROBEX.Common.MethodResult();
                        bool tempBDstarted = false;
                        // If this host runs and GetServerGuidsStatus is false for the partner,
                        // this host stops first, saves the partner's GUIDs, and starts again after
                        // replication restarts.
                        if (Status == Status.Running && !CommonDbAccess.GetServerGuidsStatus(OtherLANIpAddress))
                        {
                            StopAndWait(ref startResult);
                            tempBDstarted = true;
                            CommonDbAccess.SaveReplicationGuids(OtherLANIpAddress);
                        }
                        CommonDbAccess.StartReplication(OtherLANIpAddress);
                        if (tempBDstarted)
                        {
                            Start(out startResult);
                        }
                    }

                    // A successful heartbeat clears the DCN flag and restores the backup path
                    // allowance for the next failure.
                    NotReachableOverDCN = false;
                    tryBackupPath = hasBackupPath;
                    // Failover: a Standby host starts when the partner reports Failed.
                    if (fullStatusOtherMasterBootDaemon.Status == Status.Failed && Status == Status.Standby)
                    {
                        Start(out result);
                    }
                }
                else
                {
                    if (!tryBackupPath)
                    {
                        // The first failure past the allowance marks the partner unreachable over
                        // DCN, stops replication and stores the returned status; later failed
                        // rounds skip this block.
                        if (!NotReachableOverDCN)
                        {
                            CommonDbAccess.StopReplication(MyLANIpAddress);
                            if (!replicationIsGood)
                            {
                                CommonDbAccess.SaveReplicationGuids(MyLANIpAddress);
                            }
                            FullStatusOtherMasterBootDaemon = tempServerStatus;
                            NotReachableOverDCN = true;
                        }
                        // A Standby host takes over while the partner cannot be reached over DCN.
                        if (Status == Status.Standby)
                        {
                            Start(out result);
                        }
                    }
                    else
                    {
                        // Uses up the allowance; the next failure acts unless a success restores
                        // it first.
                        tryBackupPath = false;
                    }
                }

                Thread.Sleep(10000);
            } while (true);
        }

        /// <summary>
        /// Writes the three monitor flags into rootStatus. If any of them changed, it notifies once
        /// and re-evaluates the user manager choice, which depends on LAN reachability.
        /// </summary>
        private void SetStates(bool replicationNOK, bool databasesCantBeSynced, bool notReachableOverLAN)
        {
            bool shouldNotify = false;
            if (rootStatus.ReplicationNOK != replicationNOK)
            {
                rootStatus.ReplicationNOK = replicationNOK;
                shouldNotify = true;
            }
            if (rootStatus.DatabasesCantBeSynced != databasesCantBeSynced)
            {
                rootStatus.DatabasesCantBeSynced = databasesCantBeSynced;
                shouldNotify = true;
            }
            if (rootStatus.NotReachableOverLAN != notReachableOverLAN)
            {
                rootStatus.NotReachableOverLAN = notReachableOverLAN;
                shouldNotify = true;
            }
            if (shouldNotify)
            {
                notificationHandlerStatusChange.StatusChange(CombinedStatus);
                UpdateUserManagerProxy();
            }
        }

        /// <summary>
        /// Checks this host's node address every 2 s. When CheckLocalPath asks for it, the partner
        /// is told through ChangeDCNPath and the route to the partner's current DCN address is
        /// added again.
        /// </summary>
        private void CheckPath()
        {
            var result = new BELROBEX.Common.MethodResult();
            do
            {
                if (CheckLocalPath())
                {
                    result.Clear();
                    // The partner's answer also decides which of its addresses the route and
                    // heartbeats use.
                    useRemoteBackupPath = OtherLANClient.ChangeDCNPath(useLocalBackupPath, trustedCookie, out result);
                    RouteTableHelper.AddRoute(OtherDcnIpAddress, "255.255.255.255", NodeIpAddress, true);
                }
                Thread.Sleep(2000);
            } while (true);
        }

        /// <summary>
        /// Returns true when the partner should be told about the path. That is either after
        /// flipping useLocalBackupPath because the node address stopped answering and the other
        /// path answers, or when the node answers while the partner is flagged unreachable over
        /// DCN.
        /// </summary>
        private bool CheckLocalPath()
        {
            bool nodeIpAddressReachable = BELROBEX.Common.Util.PingHelper.PingIpAddress(NodeIpAddress);
            if (!nodeIpAddressReachable)
            {
                // Without a backup path an unreachable node only returns false and nothing
                // changes.
                if (hasBackupPath)
                {
                    // A flip whose ping also fails stays flipped, so successive calls alternate
                    // between the two node addresses until one answers.
                    useLocalBackupPath = !useLocalBackupPath;
                    nodeIpAddressReachable = BELROBEX.Common.Util.PingHelper.PingIpAddress(NodeIpAddress);
                    if (nodeIpAddressReachable)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (NotReachableOverDCN)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops this host and polls Status once a second until it is Stopped or 61 polls have
        /// passed (about a minute), then returns either way. Status reaches Stopped through the
        /// ping thread.
        /// </summary>
        private void StopAndWait(ref BELROBEX.Common.MethodResult result)
        {
            Stop(out result);
            int i = 0;
            do
            {
                Thread.Sleep(1000);
                i++;
            } while (Status != Status.Stopped && i <= 60);
        }
        /// <summary>
        /// Same for the partner, but waits on its status as reported by heartbeats rather than by
        /// asking it directly.
        /// </summary>
        private void StopOtherAndWait(ref BELROBEX.Common.MethodResult result)
        {
            OtherLANClient.Stop(out result);
            int i = 0;
            do
            {
                Thread.Sleep(1000);
                i++;
            } while (fullStatusOtherMasterBootDaemon.Status != Status.Stopped && i <= 60);
        }

        /// <summary>
        /// Attaches each process row to its agent by DaemonId and marks that agent active. An id
        /// present in both dictionaries gets the process in both, and processes of agents that
        /// aren't loaded are skipped.
        /// </summary>
        public void AddProcessesToDaemons()
        {
            foreach (Process process in BELROBEX.BootDaemon.Database.DbAccess.GetProcesses())
            {
                if (Daemons.ContainsKey(process.DaemonId))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "Added process " + process.Description + " to agent " + process.DaemonId);
                    Daemons[process.DaemonId].AddProcess(process);
                    Daemons[process.DaemonId].IsActive = true;
                }
                if (GhostDaemons.ContainsKey(process.DaemonId))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "Added process " + process.Description + " to agent " + process.DaemonId);
                    GhostDaemons[process.DaemonId].AddProcess(process);
                    GhostDaemons[process.DaemonId].IsActive = true;
                }
            }
        }

        /// <summary>
        /// Returns the first inactive agent that answers a ping, as a spare to take over processes;
        /// null when none answers.
        /// </summary>
        IDaemon GetAvailableDaemon()
        {
            foreach (IDaemon daemon in Daemons.Values)
            {
                if (!daemon.IsActive && daemon.Ping())
                {
                    return daemon;
                }
            }
            return null;
        }

        /// <summary>
        /// Before a start, every active agent that doesn't answer a ping has its processes moved to
        /// a spare.
        /// </summary>
        public void ReallocateProcessesIfNeeded()
        {
            foreach (IDaemon daemon in Daemons.Values)
            {
                if (daemon.IsActive && !daemon.Ping())
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "Agent {0} is offline!", daemon.Id + " - " + daemon.DaemonAddress);
                    ReallocateProcesses(daemon);
                }
            }
        }

        /// <summary>
        /// Moves all processes of an agent to a spare. The two agent objects swap Ids, so the spare
        /// takes the failed agent's id and processes, while the failed object becomes an inactive
        /// spare. With startProcesses set, the spare is started at once.
        /// </summary>
        private IDaemon ReallocateProcesses(IDaemon daemon, bool startProcesses = false)
        {
            // A failed host does not reallocate; recovery then relies on UpdateStatus reactivating
            // agents that report Started.
            if (Status == Status.Failed)
            {
                return daemon;
            }
            IDaemon availableDaemon = GetAvailableDaemon();
            if (availableDaemon != null)
            {
                foreach (Process p in daemon.Processes)
                {
                    // Recorded before the swap, so the map holds the spare's original id. Example:
                    // agent 3 fails and spare 5 answers, so processes 11 and 12 get entries 11→5
                    // and 12→5. Afterwards the spare object has Id 3 and both processes.
                    overrideProcesDaemons[p.Id] = availableDaemon.Id;
                }
                Status = Status.Recovering;
                int oldDaemonId = daemon.Id;
                daemon.Id = availableDaemon.Id;
                availableDaemon.Id = oldDaemonId;
                availableDaemon.Processes = daemon.Processes;
                daemon.Processes = new List<Process>();
                daemon.IsActive = false;
                availableDaemon.IsActive = true;
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Switched agent {0} with {1}", oldDaemonId + " - " + daemon.DaemonAddress, daemon.Id + " - " + availableDaemon.DaemonAddress);

                if (startProcesses)
                {
                    StartProcesses(availableDaemon);
                }
                return availableDaemon;
            }
            // No spare answered: the host goes Failed unless it is stopping or stopped, and the
            // status is refreshed.
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "No replacement found for agent {0}", daemon.Id + " - " + daemon.DaemonAddress);
            if (Status != Status.Stopping && Status != Status.Stopped)
            {
                Status = Status.Failed;
            }
            UpdateStatus();
            return daemon;
        }

        /// <summary>
        /// Starts the thread that runs RunPing; the constructor calls it only after both helper
        /// starts have finished.
        /// </summary>
        private void StartPinging()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            ThreadManager.CreateThread(UpdateThreadName, new ThreadStart(RunPing), ref result);
            ThreadManager.StartThread(UpdateThreadName, ref result, null);
        }
        
        /// <summary>
        /// Ping loop: agent status first, then user management, database server and license
        /// manager, once every pingInterval ms.
        /// </summary>
        private void RunPing()
        {
            do
            {
                UpdateStatus();
                PingUMandDBS();
                Thread.Sleep(pingInterval);
            } while (true);
        }

        /// <summary>
        /// Only agents with processes are started; their errors are merged into result.
        /// </summary>
        private void StartProcesses(ref MethodResult result)
        {
            foreach (IDaemon daemon in Daemons.Values)
            {
                if (daemon.Processes.Count > 0)
                {
                    result.AddErrorCode(StartProcesses(daemon).ErrorCodes);
                }
            }
        }

        /// <summary>
        /// Marks the agent active and stops it first if it still reports Started, so the start is a
        /// clean restart. StartServices then gets the three local service endpoints, the database
        /// settings and the process override map.
        /// </summary>
        private MethodResult StartProcesses(IDaemon daemon)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Sending start signal to agent " + daemon.Id + " - " + daemon.DaemonAddress);
            daemon.IsActive = true;

            BELROBEX.Common.MethodResult result;
            if (daemon.LastStatus.Status == Status.Started)
            {
                daemon.StopServices(out result);
            }

            var endPoints = new List<EndPoint>();
            endPoints.Add(umEndPoint);
            endPoints.Add(dbsEndPoint);
            endPoints.Add(lmEndPoint);

            daemon.StartServices(daemon.Id, BELROBEX.ConfigurationDatabaseAccess.Utils.DB_SETTINGS, overrideProcesDaemons, endPoints, out result);
            return result;
        }

        /// <summary>
        /// Starts the process; a failure is logged here, since the starts run in tasks, which would swallow it.
        /// </summary>
        private void StartLogged(IProcess process)
        {
            try
            {
                process.Start(maxFails, ProcessWindowStyle.Hidden);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Starting {0} failed : {1}", process.FilePath, e.Message);
            }
        }

        /// <summary>
        /// For each process endpoint whose contract needs an add-on license, consumes that license
        /// when none of its type is consumed yet. License information is read once before the loop.
        /// If it is null, the comparison is false and nothing is consumed.
        /// </summary>
        private bool ClaimLicensesForAddons(out MethodResult result)
        {
            var addons = DbAccess.GetProcesses().SelectMany(p => p.Endpoints).Select(ep => ep.Contract).ToList();

            LicenseStatus status = lmServer.RetrieveLicenceInformation(trustedCookie, out result);
            foreach (string addon in addons)
            {
                if (addonLicenses.ContainsKey(addon))
                {
                    if (status?.GetConsumedLicenses(addonLicenses[addon]).Count == 0)
                    {
                        lmServer.ConsumeLicense(addonLicenses[addon], null, true, trustedCookie, out result);
                    }
                    // Checks the last result, which is the license information call itself when
                    // nothing was consumed; the first failure returns false and Start stops there.
                    if (!result.Success)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// One ping round over the normal agents. Each agent's status goes to ProcessDaemonStatus
        /// for failure handling, then is labelled and collected. Active agents also go into a
        /// separate set that decides the overall Status in ProcessPingResults.
        /// </summary>
        public  void UpdateStatus()
        {
            ServerStatus newPingResults = new ServerStatus();
            ServerStatus pingResultsOfActiveDaemons = new ServerStatus();
            foreach (IDaemon daemon in Daemons.Values)
            {
                BELROBEX.Common.MethodResult pingResult;
                ServerStatus resultStatus = daemon.PingStatus(out pingResult);
                // Runs before labelling, so failure handling sees the status exactly as the agent
                // reported it.
                ProcessDaemonStatus(resultStatus, daemon);
                resultStatus.Name = "Agent " + daemon.Id + " on " + daemon.DaemonAddress ;
                resultStatus.NamePrefixKey = "AgentOn";
                resultStatus.DaemonId = daemon.Id;
                resultStatus.DaemonAddress = daemon.DaemonAddress;

                newPingResults.Children.Add(resultStatus);

                if (daemon.IsActive)
                {
                    pingResultsOfActiveDaemons.Children.Add(resultStatus);
                }
                else
                {
                    // An inactive agent reporting Started while this host is Failed is taken back
                    // into use.
                    if (Status == Status.Failed && resultStatus.Status == Status.Started)
                    {
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Agent {0} recovered!", daemon.Id);
                        daemon.IsActive = true;
                    }
                }
            }
            ProcessPingResults(newPingResults, pingResultsOfActiveDaemons);
        }

        /// <summary>
        /// A failed ping of user management, or of the database server or the license manager,
        /// clears the matching flag, sets Failed and stops all agents. A helper that isn't marked
        /// started is started here, so the next round after a failure restarts it.
        /// </summary>
        public  void PingUMandDBS()
        {
            BELROBEX.Common.MethodResult result;
            if (umStarted)
            {
                umServer.Ping(Guid.Empty, out result);
                var res = result.Success;
                if (!res)
                {
                    umStarted = false;
                    Status = Status.Failed;
                    BELROBEX.Common.MethodResult stopResult;
                    Stop(out stopResult);
                }
            }
            else
            {
                StartUserManagement();
            }
            if (dbsStarted)
            {
                dbsServer.Ping(Guid.Empty, out result);
                var res = result.Success;
                lmServer.Ping(Guid.Empty, out result);
                var licenseServerOperational = result.Success;
                if (!res || !licenseServerOperational)
                {
                    dbsStarted = false;
                    Status = Status.Failed;
                    BELROBEX.Common.MethodResult stopResult;
                    Stop(out stopResult);
                }
            }
            else
            {
                StartDatabaseServer();
            }
        }

        /// <summary>
        /// Moves Status from agent results. It goes to Running when all active agents are Started
        /// while Starting, Recovering or Failed. It goes to Stopped when all active agents are down
        /// while Stopping.
        /// </summary>
        private void ProcessPingResults(ServerStatus newPingResults, ServerStatus pingResultsOfActiveDaemons)
        {
            if (Status == Status.Starting || Status == Status.Recovering || Status == Status.Failed)
            {
                // Needs at least one active agent; with none, this branch never reaches Running.
                if (pingResultsOfActiveDaemons.Children.Count > 0)
                {
                    // All started: back up the database, prune old files, go Running and publish
                    // the endpoint list to subscribers.
                    if (pingResultsOfActiveDaemons.Children.TrueForAll(res => res.Status == Status.Started))
                    {
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, Status == Status.Failed ? "All endpoints are online again!" : "All agents are ready");
                        MethodResult result = new MethodResult();
                        AutoBackupDatabase(ref result);
                        CleanupOldBackupsWizardStepsAndViewsLogFiles();
                        Status = Status.Running;
                        notificationHandlerStatusChange.EndpointsChanged(GetWcfEndpoints(out result));
                    }
                }
            }

            if (Status == Status.Stopping)
            {
                // TrueForAll is true for an empty list, so with no active agents stopping
                // completes in the first round.
                if (pingResultsOfActiveDaemons.Children.TrueForAll(res => res.Status == Status.Stopped || res.Status == Status.Unreachable || res.Status == Status.Failed))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Stopping completed");
                    Status = Status.Stopped;
                    newPingResults.Children.Clear();
                }
            }

            // The final Status comes from CalculateStatus over the active agents and the current
            // Status, then the full agent list is published through ChildrenStatus.
            Status = pingResultsOfActiveDaemons.CalculateStatus(Status);
            ChildrenStatus = newPingResults.Children;
        }

        /// <summary>
        /// Backs up the configuration database into the Auto Database Backup folder under the log
        /// path and the database file name. Failures are only logged, so a backup problem never
        /// keeps the host from reaching Running.
        /// </summary>
        private void AutoBackupDatabase(ref MethodResult result)
        {
            try
            {
                var backupHelper = IoContainer.Container.GetInstanceOf<IAutoDatabaseBackupHelper>();
                var settings = BELROBEX.Common.DbSettings.FromConnectionString(Database.ConnectionString);
                var backupDir = Path.Combine(LogConfigurationReaderHelper.GetLogPath(), settings.DatabaseFile);
                backupDir = Path.Combine(backupDir, AutoDatabaseBackupDirectory);

                backupHelper.Backup(Database, backupDir, ref result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, result.ToMultiLineString());
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, ex.ToString());
            }
        }

        /// <summary>
        /// The backup helper prunes old backups and returns a threshold date, and files older than
        /// that date are then deleted from the WizardSteps and Views folders of the same log path.
        /// Failures are only logged.
        /// </summary>
        private void CleanupOldBackupsWizardStepsAndViewsLogFiles()
        {
            try
            {
                var backupHelper = IoContainer.Container.GetInstanceOf<IAutoDatabaseBackupHelper>();
                var IoHelper = IoContainer.Container.GetInstanceOf<IIOHelper>();
                var settings = BELROBEX.Common.DbSettings.FromConnectionString(Database.ConnectionString);
                var logPath = Path.Combine(LogConfigurationReaderHelper.GetLogPath(), settings.DatabaseFile);
                var autoUploadThresholdDate = backupHelper.CleanupOldFiles(Path.Combine(logPath, AutoDatabaseBackupDirectory));

                IoHelper.DeleteFilesOlderThan(autoUploadThresholdDate, Path.Combine(logPath, WizardStepsDirectory));
                IoHelper.DeleteFilesOlderThan(autoUploadThresholdDate, Path.Combine(logPath, ViewsDirectory));

            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Acts only on active agents, and not while stopping. Unreachable counts toward maxFails,
        /// Failed means the agent's processes stopped, and any other status resets the fail count.
        /// </summary>
        private void ProcessDaemonStatus(ServerStatus status, IDaemon daemon)
        {
            if (daemon.IsActive && Status != Status.Stopping)
            {
                if (status.Status == Status.Unreachable)
                {
                    ProcessUnreachableDaemon(daemon);
                }
                else if (status.Status == Status.Failed)
                {
                    ProcessStoppedDaemon(daemon);
                }
                else
                {
                    daemon.FailCount = 0;
                }
            }
        }

        /// <summary>
        /// Revivable processes are restarted on the same agent under Status Recovering. Otherwise
        /// the host goes Failed, stops all agents and takes this agent out of use.
        /// </summary>
        private void ProcessStoppedDaemon(IDaemon daemon)
        {
            if(!daemon.IsActive)
                return;

            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "Agent {0} is confirmed to have stopped processes!", daemon.Id + " - " + daemon.DaemonAddress);

            BELROBEX.Common.MethodResult result;
            if (daemon.ProcessesCanBeRevived)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Restarting processes...");
                Status = Status.Recovering;
                daemon.Restart(daemon.Id, out result);
            }
            else
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Processes not eligible for recovery!");
                if (Status != Status.Stopping && Status != Status.Stopped)
                {
                    Status = Status.Failed;
                }
                Stop(out result);
                daemon.IsActive = false;
            }
        }

        /// <summary>
        /// Counts consecutive unreachable rounds. Example: with maxFails 3 and a 1000 ms ping
        /// interval, the third unreachable round in a row (about 3 s after the first) triggers the
        /// move. A reachable round in between resets the count to 0, and with maxFails 0 the first
        /// unreachable round triggers.
        /// </summary>
        private void ProcessUnreachableDaemon(IDaemon daemon)
        {
            daemon.FailCount++;
            if (daemon.FailCount >= maxFails)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "Agent {0} is confirmed to be offline!", daemon.Id + " - " + daemon.DaemonAddress);
                if (daemon.ProcessesCanBeRevived)
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Moving processes to other agent...");
                    IDaemon availableDaemon = ReallocateProcesses(daemon, true);
                    // Other agents are told only when a spare actually took over; otherwise the
                    // same object comes back.
                    if (availableDaemon != daemon)
                    {
                        NotifyDaemonsOfSwitchedProcess(availableDaemon);
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Processes not eligible for recovery!");
                    // Processes that can't be moved set Failed, unless the host is already
                    // stopping or stopped.
                    if (Status != Status.Stopping && Status != Status.Stopped)
                    {
                        Status = Status.Failed;
                        return;
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "Agent {0} may be be offline!", daemon.Id + " - " + daemon.DaemonAddress);
            }
        }

        /// <summary>
        /// Tells every other agent the new host address for each moved process; the new agent
        /// itself is skipped by Id.
        /// </summary>
        private void NotifyDaemonsOfSwitchedProcess(IDaemon newDaemon)
        {
            foreach(IDaemon daemon in Daemons.Values)
            {
                if(daemon.Id != newDaemon.Id)
                {
                    foreach(Process p in newDaemon.Processes)
                    {
                        BELROBEX.Common.MethodResult result;
                        daemon.SwitchServer(p.Id, newDaemon.DaemonAddress.Host, -1, out result);
                    }
                }
            }
        }

        /// <summary>
        /// Starts user management when it isn't running and a repository is configured. Any
        /// instance is killed by name first, the process is started hidden, and then pinged every 2
        /// s up to 15 times (about 30 s). umStarted reflects the outcome.
        /// </summary>
        private void StartUserManagement()
        {
            BELROBEX.Common.MethodResult result;
            if (!umStarted && UserRepositoryConfigured(out result))
            {
                UMProcess = BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IProcess>();
                UMProcess.Status = Status.Stopped;
                UMProcess.FilePath = "TXCare-UM.exe";
                UMProcess.Arguments = "";
                UMProcess.ProcessId = 0;
                UMProcess.Endpoints = new List<EndPointClient>()
                {
                    new EndPointClient(umServer, umEndPoint)
                };
                
                UMProcess.KillByName();
                StartLogged(UMProcess);

                int i = 15;
                do
                {
                    System.Threading.Thread.Sleep(2000);
                    umServer.Ping(Guid.Empty, out result);
                    i--;
                } while (!result.Success && i > 0);
                if (result.Success)
                {
                    umStarted = true;
                }
                else
                {
                    umStarted = false;
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Failed to start UserManager within 30s.");
                }
            }
        }

        /// <summary>
        /// Kills the process by name and clears the flag, so PingUMandDBS would start it again.
        /// </summary>
        private void StopUserManagement()
        {
            if (UMProcess != null)
            {
                UMProcess.KillByName();
                UMProcess = null;
                umStarted = false;
            }
        }

        /// <summary>
        /// dbsStarted is set before the start attempt. It is reset when the database server and
        /// license manager do not both answer within 15 pings 2 s apart (about 30 s), so the next
        /// ping round tries again.
        /// </summary>
        private void StartDatabaseServer()
        {
            if (!dbsStarted)
            {
                dbsStarted = true;
                DBSProcess = BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IProcess>();
                DBSProcess.Status = Status.Stopped;
                DBSProcess.FilePath = "TXCare-DBS.exe";
                DBSProcess.Arguments = "";
                DBSProcess.ProcessId = 0;
                DBSProcess.Endpoints = new List<EndPointClient>()
                {
                    new EndPointClient(dbsServer, dbsEndPoint)
                };

                // Any running instance is killed by name before the new process starts.
                DBSProcess.KillByName();
                StartLogged(DBSProcess);

                int i = 15;
                BELROBEX.Common.MethodResult dbsRes;
                BELROBEX.Common.MethodResult lmRes;
                do
                {
                    Thread.Sleep(2000);
                    dbsServer.Ping(Guid.Empty, out dbsRes);
                    lmServer.Ping(Guid.Empty, out lmRes);
                    i--;
                    if (dbsRes.Success && lmRes.Success)
                    {
                        break;
                    }
                } while (i > 0);
                if (!dbsRes.Success || !lmRes.Success)
                {
                    dbsStarted = false;
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Failed to start Database server within 30s.");
                }
            }
        }

        /// <summary>
        /// Kills the process by name and clears the flag.
        /// </summary>
        private void StopDatabaseServer()
        {
            if (DBSProcess != null)
            {
                DBSProcess.KillByName();
                DBSProcess = null;
                dbsStarted = false;
            }
        }

        #region IDisposable 

        /// <summary>
        /// Runs only once. It disposes the generic device manager, kills both helper processes by
        /// name, disposes the thread manager and the route helper, and reports Stopped to
        /// subscribers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (GenericDeviceManager != null)
                    {
                        GenericDeviceManager.Dispose();
                        GenericDeviceManager = null;
                    }
                    StopUserManagement();
                    StopDatabaseServer();

                    ThreadManager.Dispose();
                    RouteTableHelper.Dispose();
                    Status = Status.Stopped;
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Releases everything through the disposing path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
