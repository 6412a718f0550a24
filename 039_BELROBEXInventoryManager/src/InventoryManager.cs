/*
 * Starts, runs and shuts down the inventory manager as a WCF server. The constructor registers the
 * instance, reads its database id and connects the log, alarm, user management, FTP and element
 * manager services on parallel tasks while entry points are deserialized, then waits for all of
 * them. After that wait it runs entry point post-processing, loads each element manager's
 * configured nodes into the root model and creates the notification server, which listens only
 * once StartNotificationServer is called. Timing values read in ReadSettings are kept in static
 * fields shared by every instance and read through static properties. Dispose releases the
 * connected services and removes the trap firewall rule that AddFirewallRules installs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.SNMP;
using BELROBEX.IocContainer;
using System.Diagnostics;
using BELROBEX.Common.Util;
using BELROBEX.Common.Model;
using BELROBEX.Common.AppSettings;
using BELROBEX.InventoryManager.Helpers;

namespace BELROBEX.InventoryManager
{
    public partial class InventoryManager : WCFInventoryManagerServer, IInventoryManager
    {
        #region Constants
        /// <summary>
        /// Defines the default value of the node table poll interval.
        /// </summary>
        private static int nodeTablePollInterval;
        /// <summary>
        /// Assigned only in ReadSettings; it stays 0 until then, and stays 0 for good when the
        /// database has no inventory manager (id -1), because ReadSettings then skips every
        /// assignment.
        /// </summary>
        public static int NODE_TABLE_POLLINTERVAL { get { return nodeTablePollInterval; } }

        /// <summary>
        /// Defines the default value of the snmp receive timeout.
        /// </summary>
        private static int snmpSocketTimeout;
        /// <summary>
        /// Filled from the IMSNMPSocketTimeout setting (fallback 5000) and passed as the first
        /// argument of the SNMPManager that DetectSubnetRange builds.
        /// </summary>
        public static int SNMPSOCKET_TIMEOUT { get { return snmpSocketTimeout; } }

        /// <summary>
        /// Defines the default value of the number of snmp send retries.
        /// </summary>
        private static int numberOfSendRetries;
        /// <summary>
        /// Filled from IMNumberOfSendRetries (fallback 2) and passed to the SNMPManager in
        /// DetectSubnetRange.
        /// </summary>
        public static int NUMBER_OF_SEND_RETRIES { get { return numberOfSendRetries; } }

        /// <summary>
        /// Defines the default value of the interval between sending snmp messages.
        /// </summary>
        private static int snmpSendInterval;
        /// <summary>
        /// Filled from IMSNMPSendInterval (fallback 5) and passed to the SNMPManager in
        /// DetectSubnetRange as its fourth argument.
        /// </summary>
        public static int SNMP_SEND_INTERVAL { get { return snmpSendInterval; } }

        /// <summary>
        /// Defines the default value of the interval after which a node is considered to be disappeared.
        /// </summary>
        private static int nodeDisappearedTimeout;
        /// <summary>
        /// Filled from NodeDisappearedTimeout (fallback 10000).
        /// </summary>
        public static int NODE_DISAPPEARED_TIMEOUT { get { return nodeDisappearedTimeout; } }

        /// <summary>
        /// Defines the default value of the entry point polling interval.
        /// </summary>
        private static int entryPointPollInterval;
        /// <summary>
        /// Filled from EntryPointPollInterval (fallback 60000).
        /// </summary>
        public static int ENTRYPOINT_POLL_INTERVAL { get { return entryPointPollInterval; } }

        /// <summary>
        /// Defines the default value of the ping interval.
        /// </summary>
        private static int pingInterval;
        /// <summary>
        /// Filled from IMPingInterval, whose fallback 1000 * 10 evaluates to 10000.
        /// </summary>
        public static int PING_INTERVAL { get { return pingInterval; } }

        /// <summary>
        /// Defines the default value of the version update interval.
        /// </summary>
        private static int versionUpdateInterval;
        /// <summary>
        /// Filled from IMVersionUpdateInterval, whose fallback 1000 * 60 evaluates to 60000.
        /// </summary>
        public static int VERSION_UPDATE_INTERVAL { get { return versionUpdateInterval; } }

        /// <summary>
        /// Defines the default value of the upgrade progress interval.
        /// </summary>
        private static int upgradeProgressInterval;
        /// <summary>
        /// Filled from IMUpgradeProgressInterval (fallback 50).
        /// </summary>
        public static int UPGRADE_PROGRESS_INTERVAL { get { return upgradeProgressInterval; } }

        /// <summary>
        /// Defines the timeout value used when reconfiguring the DCN.
        /// </summary>
        private static int dcnReconfigurationTimeout;
        /// <summary>
        /// Filled from DcnReconfigurationTimeout (fallback 60000).
        /// </summary>
        public static int DCN_RECONFIGURATION_TIMEOUT { get { return dcnReconfigurationTimeout; } }

        /// <summary>
        /// Filled from the CommitNodeDelay setting (fallback 500).
        /// </summary>
        private static int commitNodeDelay;
        public static int CommitNodeDelay { get { return commitNodeDelay; } }

        /// <summary>
        /// Filled from the CommitDefaultDelay setting (fallback 20000).
        /// </summary>
        private static int commitDefaultDelay;
        public static int CommitDefaultDelay { get { return commitDefaultDelay; } }

        /// <summary>
        /// Filled from OPSCommandHandlerTimeout (fallback 120000); unlike the fields above it has
        /// no public static accessor.
        /// </summary>
        private static int opsCommandHandlerTimeout;
        #endregion

        public const string NO_DEVICE_IP_RANGE_MAGIC_VALUE = "empty";

        /// <summary>
        /// File download configuration database table setting name (config table version validation policy).
        /// </summary>
        private const string DatabaseSettingVersionValidationPolicy = "VersionValidationPolicy";

        /// <summary>
        /// File download configuration database table setting name (config table raise alarm when version conflict).
        /// </summary>
        private const string DatabaseSettingRaiseAlarmWhenVersionConflict = "RaiseAlarmWhenVersionConflict";

        /// <summary>
        /// The FTP user to use when we connect with IM NUI.
        /// </summary>
        private const string FtpUser = "anonymous";

        /// <summary>
        /// The FTP password to use when we connect with IM NUI.
        /// </summary>
        private const string FtpPassword = "free_entrance@ftpserver.com";

        /// <summary>
        /// Gets the factory used to create network elements.
        /// </summary>
        public NetworkElementFactory NetworkElementFactory
        {
            get
            {
                // Null until the element manager task started in the constructor has created a
                // NetworkElementFactoryIM.
                return this.factory;
            }
        }

        /// <summary>
        /// Provides access to the application settings
        /// </summary>
        public IAppSettings AppSettings
        {
            get
            {
                // Resolved lazily from the container on first access and tagged with this.Id.
                // Within the constructor, ReadSettings reads it only after the database id has
                // been loaded, so the component id it gets is not the initial -1.
                if (this.appSettings == null)
                {
                    this.appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>();
                    this.appSettings.DefaultComponentId = this.Id;
                }

                return this.appSettings;
            }
        }

        /// <summary>
        /// Gets the elementmanagers available to this InventoryManager.
        /// </summary>
        public List<IWCFElementManager> ElementManagers
        {
            get
            {
                // Returns a new list on each call, so callers can iterate or change it without
                // touching elementManagersById.
                return new List<IWCFElementManager>(this.elementManagersById.Values);
            }
        }

        /// <summary>
        /// Gets the entrypoints for this InventoryManager.
        /// </summary>
        public ThreadsafeDictionary<string, IEntryPoint> EntryPoints { get { return this.entryPoints; } }

        /// <summary>
        /// Gets the trusted cookie used for internal requests.
        /// </summary>
        public Cookie TrustedCookie { get { return this.trustedCookie; } }

        /// <summary>
        /// Gets or sets the transaction id for the current operation.
        /// </summary>
        public int TransactionId
        {
            get { return this.transactionId; }
            set { this.transactionId = value; }
        }

        /// <summary>
        /// Gets the DB access interface.
        /// </summary>
        public IConfigDbAccess Database { get { return this.database; } }

        /// <summary>
        /// Gets the <see cref="IMNotificationHandler"/> used for links and entrypoints.
        /// </summary>
        public IMNotificationHandler NotificationHandlerLinksAndEntrypoints { get { return this.notificationHandlerLinksAndEntrypoints; } }

        /// <summary>
        /// Gets the <see cref="IMNotificationHandler"/> used for ipaddresses.
        /// </summary>
        public IMNotificationHandler NotificationHandlerIpAddresses { get { return this.notificationHandlerIpAddresses; } }

        /// <summary>
        /// Gets the id of this InventoryManager as defined in the configuration database.
        /// </summary>
        public int Id { get { return this.id; } }

        private const string NodeForRemoteGui = "nodeForRemoteGui";
        private const string RemovedRouteForRemoteGui = "removedRouteForRemoteGui";

        /// <summary>
        /// -1 means no inventory manager was found in the database; ReadSettings then leaves all
        /// settings unread.
        /// </summary>
        private int id = -1;

        /// <summary>
        /// The unique identifier of this instance, used when pinging the other servers.
        /// </summary>
        private Guid guid;

        /// <summary>
        /// Indicates whether this instance has finished starting up.
        /// </summary>
        private bool started;

        /// <summary>
        /// The SNMP manager supplied through the startup parameters.
        /// </summary>
        private ISNMP snmpStub;

        /// <summary>
        /// The user management server.
        /// </summary>
        private IWCFUserManagement umServer;

        /// <summary>
        /// The log server.
        /// </summary>
        private IWCFLogServer logServer;

        /// <summary>
        /// The FTP server.
        /// </summary>
        private IWCFFtpServer ftpServer;

        /// <summary>
        /// Keeps track of the WCF communication alarms.
        /// </summary>
        private WCFCommunicationAlarmState wcfCommunicationAlarmState;

        /// <summary>
        /// The factory used to create network elements.
        /// </summary>
        private NetworkElementFactory factory;

        /// <summary>
        /// The transaction id for the current operation (1 transaction can be ended by multiple calls).
        /// </summary>
        private int transactionId = -1;

        /// <summary>
        /// Admin has rights of monitor when ignoring security.
        /// We need a trusted cookie so we do not get InsufficientRights for the internal requests.
        /// </summary>
        private readonly Cookie trustedCookie;

        /// <summary>
        /// Database access.
        /// </summary>
        private ConfigDbAccess database = new ConfigDbAccess();

        /// <summary>
        /// Holds the object-model from the hal.
        /// </summary>
        private INetworkElement rootConfiguredModel = new NetworkElement();

        /// <summary>
        /// Holds the <see cref="IMNotificationHandler"/> used for links and entrypoints.
        /// </summary>
        private readonly IMNotificationHandler notificationHandlerLinksAndEntrypoints = new IMNotificationHandler();

        /// <summary>
        /// Holds the <see cref="IMNotificationHandler"/> used for ipaddresses.
        /// </summary>
        private readonly IMNotificationHandler notificationHandlerIpAddresses = new IMNotificationHandler();

        /// <summary>
        /// Holds the entry points the inventory manager has been configured with.
        /// </summary>
        private readonly ThreadsafeDictionary<string, IEntryPoint> entryPoints = new ThreadsafeDictionary<string, IEntryPoint>();

        /// <summary>
        /// Holds the element managers the inventory manager has connected to, along with how many devices they manage right now.
        /// </summary>
        private Dictionary<IWCFElementManager, int> elementManagerLoad = new Dictionary<IWCFElementManager, int>();

        /// <summary>
        /// Holds the element managers the inventory manager has connected to, along with their id as configured in the database.
        /// </summary>
        private readonly Dictionary<int, IWCFElementManager> elementManagersById = new Dictionary<int, IWCFElementManager>();

        /// <summary>
        /// Holds the element managers the inventory manager has connected to, but have not yet been registered in the HAL.
        /// </summary>
        private ThreadsafeList<IWCFElementManager> pendingElementManagers = new ThreadsafeList<IWCFElementManager>();

        /// <summary>
        /// Holds the nodes that have been entered into the GUI.
        /// </summary>
        private Dictionary<int, string> nodesForRemoteGui = new Dictionary<int, string>();

        /// <summary>
        /// Holds the routes that have been removed for the GUI.
        /// </summary>
        private Dictionary<int, string> removedRoutesForRemoteGui = new Dictionary<int, string>();

        /// <summary>
        /// The download specific settings.
        /// </summary>
        private DownloadSettings downloadSettings = new DownloadSettings();

        /// <summary>
        /// Responsible for all the tracing performed by InventoryManager.
        /// </summary>
        private TraceListener<InventoryManager> tracer = new TraceListener<InventoryManager>();

        /// <summary>
        /// Provides LINQ monitoring.
        /// </summary>
        private Devart.Data.Linq.Monitoring.LinqMonitor linqMonitor = new Devart.Data.Linq.Monitoring.LinqMonitor();

        /// <summary>
        /// Created near the end of the constructor and null before that; Dispose checks it for
        /// null.
        /// </summary>
        private NotificationServer notificationServer;

        /// <summary>
        /// Name of the firewall rule that AddFirewallRules adds and Dispose removes; the shared
        /// name lets AddFirewallRules delete an earlier copy before adding a new one.
        /// </summary>
        private const string TrapRuleName = "TXCARE IM TRAP";

        /// <summary>
        /// Null until the AppSettings property is first read.
        /// </summary>
        private IAppSettings appSettings = null;

        /// <summary>
        /// The directory on the FTP server from where firmware images should be uploaded.
        /// </summary>
        private static string ftpDirectoryFirmwareImages;

        /// <summary>
        /// Gets the inventory manager interface.
        /// </summary>
        public static IInventoryManager IM
        {
            get
            {
                // Resolves from the container on every access; the constructor registers itself
                // there as its first step, so during and after construction this returns whatever
                // instance the container holds for IInventoryManager.
                return IoContainer.Container.GetInstanceOf<IInventoryManager>();
            }
        }


        public static string TYPE_XTRAN_NODE
        {
            get { return "Node"; }
        }
        public static string TYPE_XTRAN_LINKENDPOINT
        {
            get { return "LinkEndPoint"; }
        }
        public static string TYPE_XTRAN_MODULE
        {
            get { return "Module"; }
        }
        public static string TYPE_XTRAN_PSU
        {
            get { return "PSU"; }
        }

        public static string TYPE_XTRAN_NSM
        {
            get { return "NSM"; }
        }
        public static string TYPE_XTRAN_CSM
        {
            get { return "CSM"; }
        }
        public static string TYPE_XTRAN_L3MODULE
        {
            get { return "L3 Module"; }
        }
        public static string TYPE_L3_EXTENSION
        {
            get { return "L3 Extension Module"; }
        }
        /// <summary>
        /// Gets the object-model.
        /// </summary>
        public INetworkElement RootConfiguredModel { get { return this.rootConfiguredModel; } }

        /// <summary>
        /// Gets the user management server.
        /// </summary> 
        public IWCFUserManagement UserManager { get { return this.umServer; } }

        /// <summary>
        /// Either the instance from the startup parameters or the client built in InitFtpServer.
        /// </summary>
        private IWCFFtpServer FtpServer { get { return this.ftpServer; } }

        /// <summary>
        /// Resolved from the container on every access; DetectSubnetRange uses it for a temporary
        /// host route and Dispose disposes it.
        /// </summary>
        private IRouteTableHelper RouteTableHelper { get { return BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IRouteTableHelper>(); } }

        /// <summary>
        /// Resolved from the container on every access; InitAlarmServer first asks the container
        /// for an instance with the configured endpoint name before pinging through this property.
        /// </summary>
        public IWCFAlarmServer AlarmServer { get { return BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IWCFAlarmServer>(); } }

        /// <summary>
        /// Null until the end of the constructor.
        /// </summary>
        public NotificationServer NotificationServer { get { return this.notificationServer; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryManager"/> class.
        /// </summary>
        public InventoryManager()
            : this(new InventoryManagerStartupParameters())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryManager"/> class.
        /// This constructor will handle subservers depending on whether they are supplied.
        /// </summary>
        /// <param name="startupParameters">The startup parameters.</param>
        public InventoryManager(InventoryManagerStartupParameters startupParameters)
        {
            // Registered before anything else, so code run during construction that resolves
            // IInventoryManager gets this instance.
            IoContainer.Container.RegisterInstance<IInventoryManager>(this);
            // The cache stays enabled while the database is read during startup and is turned off
            // again once the configured nodes are loaded.
            Quavanex.Linq.CacheManager.EnableCache(true);

            // Kept from the startup parameters; this constructor does not create an SNMP manager
            // itself.
            this.snmpStub = startupParameters.SnmpManager;

            this.InitializeDefaultValues();

            // Shared by the inventory manager lookup and by each LoadConfiguredNodes call below.
            MethodResult result = MethodResult.OK;

            this.trustedCookie = new Cookie();
            this.trustedCookie.IsAdmin = true;
            this.trustedCookie.IsTrusted = true;

            Belrobex_Component dbInventoryManager = this.Database.GetConfiguredInventoryManager(ref result);
            // With no configured inventory manager, id keeps -1, and ReadSettings then skips
            // loading settings.
            if (dbInventoryManager != null)
            {
                this.id = dbInventoryManager.Comp_Id;
            }

            // A new Guid on every construction; it is the identity sent with each Ping to the log,
            // alarm, user management and FTP servers.
            this.guid = Guid.NewGuid();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Constructing InventoryManager with id {0} and Guid {1}.", this.id, this.guid);

            this.linqMonitor.IsActive = false;
            AppConfig appConfig = AppConfig.Load();
            // Compared with the exact string "True", so any other value, including a different
            // casing, leaves monitoring off.
            if (appConfig.GetAppSetting("DbMonitor") == "True")
            {
                this.linqMonitor.IsActive = true;
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "IM: DbMonitor activated");
            }

            List<string> oids = new List<string> { "1.3.6.1.2.1.2.2.1." }; // interfaces
            // The four connection tasks and the deserialize task run in parallel. Each Init*
            // method pings in a loop until it succeeds, so the constructor blocks at WaitAll until
            // every contacted server answers.
            var logServerTask = Task.Factory.StartNew(() =>
            {
                if (startupParameters.LogServer == null)
                {
                    this.InitLogServer();
                }
                else
                {
                    logServer = startupParameters.LogServer;
                }
                
                // When the parameters carry an alarm server, nothing is assigned here; the
                // AlarmServer property reads it from the container in both cases.
                if (startupParameters.AlarmServer == null)
                {
                    this.InitAlarmServer();
                }
                
                // Built inside the same task, after InitAlarmServer, so it gets the alarm server
                // that InitAlarmServer connected.
                this.wcfCommunicationAlarmState = new WCFCommunicationAlarmState(this.AlarmServer);
            });
            var userManagerTask = Task.Factory.StartNew(() =>
            {
                if (startupParameters.UserManager == null)
                {
                    this.InitUserManager();
                }
                else
                {
                    this.umServer = startupParameters.UserManager;
                }
            });
            var ftpTask = Task.Factory.StartNew(() =>
            {
                if (startupParameters.FtpServer == null)
                {
                    this.InitFtpServer();
                }
                else
                {
                    this.ftpServer = startupParameters.FtpServer;
                }
            });
            var elementManagerTask = Task.Factory.StartNew(() =>
            {
                // The factory is created before element managers are discovered or stubbed, in the
                // same task.
                this.factory = new NetworkElementFactoryIM();

                if (startupParameters.ElementManagers == null)
                {
                    this.DiscoverElementManagers();
                }
                else
                {
                    // Replaces the element manager registry with the supplied set, each starting
                    // at a load of 0.
                    this.StubElementManagers(startupParameters.ElementManagers);
                }
            });

            // Runs on the constructor thread while the tasks work; failures are only logged.
            AddFirewallRules();

            // Deserialize runs in parallel with ReadSettings on the constructor thread.
            var deserializeTask = Task.Factory.StartNew(() =>
            {
                this.Deserialize(this.Database);
            });
            this.ReadSettings();
            
            // If any task threw, WaitAll throws an AggregateException and the constructor fails.
            Task.WaitAll(logServerTask, userManagerTask, ftpTask, elementManagerTask, deserializeTask);

            // Needs the entry points loaded by Deserialize, so it can only run after WaitAll.
            this.PostDeserializeActions();

            // The nodes each element manager keeps in the database are the configured model.
            foreach (int elementManagerId in this.elementManagersById.Keys.ToList())
            {
                // The same result instance is passed by reference for every element manager, and
                // nothing here inspects it afterwards.
                this.LoadConfiguredNodes(elementManagerId, ref result);
            }

            // Created only after the configured nodes are loaded, and given the root model, the
            // interface OID list and the alarm and log servers; it starts listening only in
            // StartNotificationServer.
            this.notificationServer = new NotificationServer(this.id, false, this.AlarmServer, this.logServer, oids, this.rootConfiguredModel);
            // Set only after the nodes have been loaded into the model.
            this.rootConfiguredModel.ModelNotifier = new ModelNotifier();

            // Ends the caching window opened at the start of the constructor.
            Quavanex.Linq.CacheManager.DisableCache();

            // Set last, so it is true only once construction has fully completed.
            this.started = true;
        }

        private void PostDeserializeActions()
        {
            // Each value is cast to EntryPoint, so an IEntryPoint of another type would raise
            // InvalidCastException here.
            foreach (KeyValuePair<string, IEntryPoint> entryPoint in entryPoints)
            {
                ((EntryPoint)entryPoint.Value).PostDeserializeActions();
            }
        }

        /// <summary>
        /// Uses the Windows firewall COM objects to allow inbound UDP on local port 6022, the port
        /// StartNotificationServer listens on. Any exception, for example when the COM class is
        /// missing or access is denied, is logged and startup continues.
        /// </summary>
        private void AddFirewallRules()
        {
            try
            {
                Type tNetFwPolicy2 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                NetFwTypeLib.INetFwPolicy2 fwPolicy2 = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(tNetFwPolicy2);
                // The rule is bound to the profiles active at startup, taken as a bitmask from the
                // policy.
                var currentProfiles = fwPolicy2.CurrentProfileTypes;

                Type tFwRule = Type.GetTypeFromProgID("HNetCfg.FWRule");
                NetFwTypeLib.INetFwRule2 rule = (NetFwTypeLib.INetFwRule2)Activator.CreateInstance(tFwRule);
                rule.Enabled = true;
                rule.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                rule.Protocol = (int)NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
                rule.LocalPorts = 6022.ToString();
                rule.Name = InventoryManager.TrapRuleName;
                rule.Profiles = currentProfiles;

                Type tNetFwPolicy21 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                NetFwTypeLib.INetFwPolicy2 firewallPolicy = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(tNetFwPolicy21);
                // Removing the rule by name before adding it keeps a single rule of that name
                // across restarts.
                firewallPolicy.Rules.Remove(rule.Name);
                firewallPolicy.Rules.Add(rule);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "AddFirewallRules failed : {0}", e);
            }
        }

        /// <summary>
        /// Sets up the tracer used by this instance.
        /// </summary>
        private void InitializeDefaultValues()
        {
            // Replaces the tracer created by the field initializer and registers an IMTracer under
            // an empty key.
            this.tracer = new TraceListener<InventoryManager>();
            this.tracer.AddTracer(string.Empty, new IMTracer(), false);
        }

        /// <summary>
        /// Loads the static timing values and the download settings when the id is known, then logs
        /// the effective values either way. Because the fields are static, each new instance
        /// overwrites the values of earlier ones, and DEFINES.LOCK_TIMEOUT is set globally.
        /// </summary>
        private void ReadSettings()
        {
            if (this.id != -1)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Reading settings for IM (id:{0})", this.Id);

                // Each GetSetting call uses the second argument when the key has no value; for
                // example, a missing IMLockTimeout gives 540000.
                DEFINES.LOCK_TIMEOUT = this.AppSettings.GetSetting<int>(@"IMLockTimeout", 540000);
                nodeTablePollInterval = this.AppSettings.GetSetting<int>(@"IMNodeTablePollInterval", 30000);
                snmpSocketTimeout = this.AppSettings.GetSetting<int>(@"IMSNMPSocketTimeout", 5000);
                numberOfSendRetries = this.AppSettings.GetSetting<int>(@"IMNumberOfSendRetries", 2);
                snmpSendInterval = this.AppSettings.GetSetting<int>(@"IMSNMPSendInterval", 5);
                nodeDisappearedTimeout = this.AppSettings.GetSetting<int>(@"NodeDisappearedTimeout", 10000);
                entryPointPollInterval = this.AppSettings.GetSetting<int>(@"EntryPointPollInterval", 60000);
                pingInterval = this.AppSettings.GetSetting<int>(@"IMPingInterval", 1000 * 10);
                versionUpdateInterval = this.AppSettings.GetSetting<int>(@"IMVersionUpdateInterval", 1000 * 60);
                upgradeProgressInterval = this.AppSettings.GetSetting<int>(@"IMUpgradeProgressInterval", 50);
                dcnReconfigurationTimeout = this.AppSettings.GetSetting<int>(@"DcnReconfigurationTimeout", 60000);
                ftpDirectoryFirmwareImages = this.AppSettings.GetSetting<string>(@"FtpDirectoryFirmwareImages", "Firmware");
                commitNodeDelay = this.AppSettings.GetSetting<int>(@"CommitNodeDelay", 500);
                commitDefaultDelay = this.AppSettings.GetSetting<int>(@"CommitDefaultDelay", 20000);
                opsCommandHandlerTimeout = this.AppSettings.GetSetting<int>(@"OPSCommandHandlerTimeout", 120000);

                // The default DownloadSettings from the field initializer is kept when the
                // database yields nothing.
                DownloadSettings dlSettings = TryLoadDownloadSettingsFromDatabase(this.Id);
                if (dlSettings != null)
                {
                    this.downloadSettings = dlSettings;
                }
            }

            // Logged even when id is -1, so the log then shows the unset values (0 on a first
            // run).
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Lock time-out = {0}", DEFINES.LOCK_TIMEOUT);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Snmp socket time-out = {0}", snmpSocketTimeout);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Number of send retries = {0}", numberOfSendRetries);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Snmp send interval = {0}", snmpSendInterval);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Node disappeared timeout = {0}", nodeDisappearedTimeout);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Entrypoint poll interval = {0}", entryPointPollInterval);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Ping interval = {0}", pingInterval);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Version update interval = {0}", versionUpdateInterval);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Upgrade progress interval = {0}", upgradeProgressInterval);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Dcn reconfiguration timeout = {0}", dcnReconfigurationTimeout);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Ftp directory firmware images = {0}", ftpDirectoryFirmwareImages);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Commit node delay = {0}", commitNodeDelay);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Commit default delay = {0}", commitDefaultDelay);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Ops command handler timeout = {0}", opsCommandHandlerTimeout);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Version validation policy = {0}", downloadSettings.VersionValidationPolicy);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Raise alarm when version conflict = {0}", downloadSettings.RaiseAlarmWhenVersionConflict);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Ftp directory for firmware images = {0}", ftpDirectoryFirmwareImages);
        }

        /// <summary>
        /// Builds a log server client from the endpoint name stored in the database and pings it
        /// every 50 ms until a ping succeeds. With no configured log server, logServer stays null
        /// and LogHelper is left untouched.
        /// </summary>
        private void InitLogServer()
        {
            MethodResult result = new MethodResult();
            Belrobex_Component dbLogServer = this.Database.GetConfiguredLogServer(ref result);
            if (dbLogServer != null)
            {
                logServer = new WCFLogServerClient(dbLogServer.Comp_WCF_ClientEndPointName);
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connecting log-server.");
                
                do
                {
                    // There is no attempt limit: the loop ends only on a successful ping.
                    this.logServer.Ping(this.guid, out result);
                    Thread.Sleep(50);
                }
                while (!result.Success);
                
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connected log-server.");

                // LogHelper gets the client only after a successful ping.
                LogHelper.LogClient = this.logServer;
            }
            else
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "No log-server configured.");
            }
        }

        private void InitAlarmServer()
        {
            MethodResult result = new MethodResult();
            Belrobex_Component dbAlarmServer = this.Database.GetConfiguredAlarmServer(ref result);
            if (dbAlarmServer != null)
            {
                // The returned instance is not kept here; later code reaches it through the
                // AlarmServer property.
                IoContainer.Container.GetInstanceOf<IWCFAlarmServer>(new Dictionary<string, object>() { { "endpointName", dbAlarmServer.Comp_WCF_ClientEndPointName } });
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connecting alarm-server.");
                
                do
                {
                    this.AlarmServer.Ping(this.guid, out result);
                    Thread.Sleep(50);
                }
                while (!result.Success);

                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connected alarm-server.");
                
                //Register as alarm raiser at AlarmServer
                this.AlarmServer.RegisterAlarmRaiser(this.Id, this.trustedCookie, out result);
                // A failed registration is only logged; startup continues.
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "Registration with alarm-server failed : {0}", result);
                }
            }
            else
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "No alarm-server configured.");
            }
        }

        /// <summary>
        /// Uses a fixed client configuration name rather than a database entry, then pings every 50
        /// ms until a ping succeeds.
        /// </summary>
        private void InitUserManager()
        {
            this.umServer = new WCFUserManagementClient("WCFUserManagementClientConfig");
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connecting user manager.");
            MethodResult result;
            do
            {
                this.umServer.Ping(this.guid, out result);
                Thread.Sleep(50);
            }
            while (!result.Success);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connected user manager.");
        }

        /// <summary>
        /// Uses a fixed client configuration name and pings every 50 ms until a ping succeeds.
        /// </summary>
        private void InitFtpServer()
        {
            this.ftpServer = new WCFFTPServerClient("WCFFtpServerClientConfig");
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connecting ftp server.");
            MethodResult result;
            do
            {
                this.ftpServer.Ping(this.guid, out result);
                Thread.Sleep(50);
            }
            while (!result.Success);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connected ftp server.");
        }

        /// <summary>
        /// Clears elementManagersById but not elementManagerLoad; adding the same manager instance
        /// under two ids makes the second Add on elementManagerLoad throw ArgumentException.
        /// </summary>
        private void StubElementManagers(Dictionary<int, IWCFElementManager> elementManagers)
        {
            this.elementManagersById.Clear();
            foreach (int id in elementManagers.Keys)
            {
                elementManagersById.Add(id, elementManagers[id]);
                elementManagerLoad.Add(elementManagers[id], 0);
            }
        }

        /// <summary>
        /// Must be called after construction, since notificationServer is created at the end of the
        /// constructor; 6022 matches the firewall rule.
        /// </summary>
        public void StartNotificationServer()
        {
            this.notificationServer.StartListening(6022);
        }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// With disposing true it stops the instance and releases the model, entry points, servers,
        /// element managers, notification server and route helper. The firewall rule is removed in
        /// both cases, and IsDisposed makes any later call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    this.started = false;

                    this.wcfCommunicationAlarmState.Clear();

                    this.rootConfiguredModel.Dispose();

                    foreach (var entryPoint in this.entryPoints.Values)
                    {
                        entryPoint.Dispose();
                    }

                    if (this.umServer != null)
                    {
                        this.umServer.Dispose();
                    }
                    if (this.logServer != null)
                    {
                        this.logServer.Dispose();
                    }
                    // The alarm raiser is unregistered with the trusted cookie before the client
                    // is disposed; the result of unregistering is ignored.
                    if (this.AlarmServer != null)
                    {
                        MethodResult result = new MethodResult();
                        this.AlarmServer.UnregisterAlarmRaiser(this.TrustedCookie, out result);
                        this.AlarmServer.Dispose();
                    }

                    foreach (var elementManager in this.elementManagersById.Values)
                    {
                        elementManager.Dispose();
                    }

                    if (this.notificationServer != null)
                    {
                        this.notificationServer.Dispose();
                    }

                    this.RouteTableHelper.Dispose();
                }

                // Removing the rule is best effort and runs whether or not disposing is true.
                try
                {
                    Type tNetFwPolicy2 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                    NetFwTypeLib.INetFwPolicy2 fwPolicy2 = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(tNetFwPolicy2);

                    fwPolicy2.Rules.Remove(TrapRuleName);
                }
                catch (Exception)
                {
                    //pretend nothing happend; this is best-effort
                }

                // Set only at the end, after the rule removal attempt.
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Disposes all the resources held by this instance.
        /// </summary>
        public override void Dispose()
        {
            // Always disposes managed resources as well.
            Dispose(true);
        }

        #region Public method implementations

        /// <summary>
        /// Proposes entry point addresses: for each IPv4 unicast address on an interface that is
        /// up, it takes the first host of the 16-address block containing that address. It then
        /// drops those used by non-routed entry points and by nodes entered for the remote GUI. The
        /// cookie is not checked.
        /// </summary>
        public override void GetCreateEntryPointParameters(out List<string> possibleIpAddresses, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetCreateEntryPointParameters()");
            Stopwatch timer = Stopwatch.StartNew();
            result = new MethodResult();
            possibleIpAddresses = new List<string>();

            try
            {
                foreach (System.Net.NetworkInformation.NetworkInterface netInterface in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (netInterface.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                    {
                        foreach (System.Net.NetworkInformation.UnicastIPAddressInformation address in netInterface.GetIPProperties().UnicastAddresses)
                        {
                            if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                byte[] ip = address.Address.GetAddressBytes();
                                ip[3] &= 240;
                                ip[3] |= 1;
                                string possibleIp = new System.Net.IPAddress(ip).ToString();
                                if (possibleIp != "127.0.0.1")
                                {
                                    possibleIpAddresses.Add(possibleIp);
                                }
                            }
                        }
                    }
                }

                // Routed entry points keep their address among the candidates.
                foreach (EntryPoint entryPoint in this.entryPoints.Values)
                {
                    if (!entryPoint.IsRouted && possibleIpAddresses.Contains(entryPoint.IpAddress))
                    {
                        possibleIpAddresses.Remove(entryPoint.IpAddress);
                    }
                }

                foreach (string nodeIp in this.nodesForRemoteGui.Values)
                {
                    if (possibleIpAddresses.Contains(nodeIp))
                    {
                        possibleIpAddresses.Remove(nodeIp);
                    }
                }


            }
            catch (Exception e)
            {
                // On an exception the list holds whatever was gathered so far and the error goes
                // into result.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, e.ToString()));
            }

            timer.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, @"GetCreateEntryPointParameters finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds);
        }

        public override string DetectSubnetRange(string ipAddress, string gateway, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            // Community and passwords are written as "***", and gateway is not among the logged
            // arguments.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, @"DetectSubnetRange({0},{1},{2},{3},{4},{5})", ipAddress, useSNMPv2, "***", snmpUser, "***", "***");
            Stopwatch timer = Stopwatch.StartNew();
            result = new MethodResult();
            string subnetRange = null;

            try
            {
                // A null cookie throws here and is reported as unknownException by the outer
                // catch.
                if (cookie.IsAdmin)
                {
                    SNMPSecurityParameters securityParameters = new SNMPSecurityParameters();
                    securityParameters.UseSNMPv2 = useSNMPv2;
                    securityParameters.SNMPCommunity = snmpCommunity;
                    securityParameters.SNMPUser = snmpUser;
                    securityParameters.SNMPAuthPassword = snmpAuthPassword;
                    securityParameters.SNMPPrivPassword = snmpPrivPassword;

                    SNMPManager snmpManager = new SNMPManager(InventoryManager.SNMPSOCKET_TIMEOUT, InventoryManager.NUMBER_OF_SEND_RETRIES, 0, InventoryManager.SNMP_SEND_INTERVAL, securityParameters);
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(gateway))
                        {
                            this.RouteTableHelper.AddRoute(ipAddress, "255.255.255.255", gateway, true);
                        }

                        DcnNodeMainIpAddressSNMP snmp = new DcnNodeMainIpAddressSNMP();
                        // result is filled by the read; on failure neither range lookup runs and
                        // subnetRange stays null.
                        string dcnNodeIpAddress = snmpManager.Read<string>(ipAddress, snmp.GetOid() + "0", snmp.GetSNMPType(), ref result);
                        if (result.Success && dcnNodeIpAddress != null)
                        {
                            if (dcnNodeIpAddress.StartsWith("10.255."))
                            {
                                subnetRange = "10.255.0.0/16";
                            }
                            else
                            {
                                IpRangeReservationManager ipRangeReservationManager = new IpRangeReservationManager(null);
                                DeploymentRange deploymentRange = ipRangeReservationManager.GetDeploymentRange(ipAddress, ref result, snmpManager);
                                if (result.Success)
                                {
                                    // A successful lookup that returns no range leaves subnetRange
                                    // null, which is turned into noSubnetRangeDetected below.
                                    subnetRange = deploymentRange != null ? deploymentRange.ToString() : null;
                                }

                            }

                        }
                    }
                    finally
                    {
                        // The route is removed even when the read or the range lookup throws.
                        if (!string.IsNullOrWhiteSpace(gateway))
                        {
                            this.RouteTableHelper.DeleteRoute(ipAddress, "255.255.255.255");
                        }
                    }


                    // Only added when no earlier error is present, so a failed SNMP read keeps its
                    // own error code instead.
                    if (result.Success && string.IsNullOrWhiteSpace(subnetRange))
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.noSubnetRangeDetected));
                    }
                }
                else
                {
                    // Non-admin callers get no SNMP traffic and no route changes.
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.insufficientRights));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, e.ToString()));
            }

            timer.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, @"DetectSubnetRange finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds);

            // Null unless a range was found.
            return subnetRange;
        }

        #endregion
    }
}
