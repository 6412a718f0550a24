/*
 * Connects a network element manager to its companion services, builds its in-memory element model
 * from the configuration database, and serves property reads. Init does the startup in a fixed
 * order. It takes injected log, alarm, user and inventory services or creates service clients that
 * ping until answered. It then reads settings, sets up the pollers and firewall rules, loads
 * registered types, deserializes elements and reconnects nodes. The property getters find each
 * property with GetProperty and report failures through MethodResult instead of throwing. Dispose
 * releases the same services and removes the firewall rules that startup added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using Devart.Data.Linq.Monitoring;
using NetFwTypeLib;

using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Main class for EM
    /// </summary>
    public partial class ElementManager : WCFElementManagerServer, IDisposable
    {
        #region Private Members
        /// <summary>
        /// Root of the element tree. It is handed to the notification server and the model notifier
        /// during Init and disposed in Dispose.
        /// </summary>
        private IElement root = new Root();
        /// <summary>
        /// Created fresh for each instance in Init and sent with every Ping call to the companion
        /// services.
        /// </summary>
        private System.Guid guid;
        private RegisteredTypeCollection registeredTypes = new RegisteredTypeCollection();
        /// <summary>
        /// Stays -1 until Init copies it from the startup parameters. AppSettings stamps it as
        /// DefaultComponentId on first access, so it must be set before any setting is read.
        /// </summary>
        private int id = -1;
        private int transactionId = -1;
        private ConfigurationDatabaseAccess.IConfigDbAccess database;
        /// <summary>
        /// Every thread in this list is disposed in Dispose.
        /// </summary>
        private List<RunScenarioThread> runScenarioThreads = new List<RunScenarioThread>();
        private TraceListener<ElementManager> tracer = new TraceListener<ElementManager>();
        private bool started = false;

        private IWCFUserManagement umServer;
        private IWCFLogServer logServer;
        private IWCFAlarmServer alarmServer;
        private IWCFInventoryManager inventoryManager;
        /// <summary>
        /// Built in Init with both the admin and trusted flags set. It is the cookie used to
        /// register and unregister with the alarm server.
        /// </summary>
        private Cookie trustedCookie = null;
        private SNMP.NotificationServer notificationServer;

        /// <summary>
        /// Recursion is allowed, so a thread already holding this lock may take it again without
        /// deadlocking.
        /// </summary>
        private ReaderWriterLockSlim transactionLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private List<Scenario> scenarios = new List<Scenario>();

	    private Dictionary<Address, Int32> ScenarioStepProgressCounters { get; set; }

        /// <summary>
        /// Stays inactive unless the DbMonitor app setting is exactly "True".
        /// </summary>
        private LinqMonitor linqMonitor = new LinqMonitor();

        WCFCommunicationAlarmState wcfCommunicationAlarmState;

        /// <summary>
        /// The firewall rules are removed by name in both AddFirewallRules and Dispose, so these
        /// names must match the ones used when the rules were added.
        /// </summary>
        private const string TrapRuleName = "TXCARE EM TRAP";
        private const string SyslogRuleName = "TXCARE EM SYSLOG";

        public const string WizardStepsDirectory = "WizardSteps";

        /// <summary>
        /// Set by InitLogDirectory. It stays null if building the path throws.
        /// </summary>
        public string XtranTracingPath { get; set; }
        /// <summary>
        /// Backing list for UnknownElements. Each entry holds an integer, a string and an
        /// AddressType.
        /// </summary>
        private List<Tuple<Int32, String, AddressType>> unknownElements = new List<Tuple<Int32, String, AddressType>>();
        #endregion
        #region Internals
        /// <summary>
        /// Resolved lazily from the container on the first get. Id is copied into
        /// DefaultComponentId at that moment, so reading this before Init sets id would stamp -1.
        /// </summary>
        public IAppSettings AppSettings
        {
            get
            {
                if (appSettings == null)
                {
                    // Cant use Iocontainer.Instance since elementmanager is used from "command line"
                    appSettings = IocContainer.IoContainer.Container.GetInstanceOf<IAppSettings>();
                    appSettings.DefaultComponentId = Id;
                }
                return appSettings;
            }
        }
        public virtual IWCFUserManagement UserManager { get { return umServer; } }
        internal virtual IWCFLogServer LogServer { get { return logServer; } }
        /// <summary>
        /// Resolved from the container on every access instead of being held in a field.
        /// </summary>
        public virtual IWCFLicenseManager LicenseManager { get { return IocContainer.IoContainer.Container.GetInstanceOf<IWCFLicenseManager>(); } }
        public Cookie TrustedCookie { get { return trustedCookie; } }
        public int TransactionId { get { return transactionId; } set { transactionId = value; } }
        public INetworkElement Root { get { return root; } }
        /// <summary>
        /// Also resolved on every access. Dispose disposes whatever instance the container returns
        /// there.
        /// </summary>
        private IThreadManager ThreadManager { get { return IocContainer.IoContainer.Container.GetInstanceOf<IThreadManager>(); } }
        #endregion

        /// <summary>
        /// Starts element manager using id
        /// </summary>
        /// <param name="id">Id for EM</param>
        public ElementManager(int id)
        {
            // Only Id is set, so every service parameter stays null and Init creates its own
            // client for each service.
            ElementManagerStartupParameters parameters = new ElementManagerStartupParameters();
            parameters.Id = id;
            Init(parameters);
        }

        /// <summary>
        /// Starts element manager using parameters
        /// </summary>
        /// <param name="startupParameters">See <see cref="ElementManagerStartupParameters"/></param>
        public ElementManager(ElementManagerStartupParameters startupParameters)
        {
            Init(startupParameters);
       }

        /// <summary>
        /// Startup sequence. Service connections come first because later steps use them: the
        /// notification server needs the log and alarm servers, and Deserialize runs after the
        /// card, node and port types are registered. Each created client blocks until it answers a
        /// ping, so construction does not return while a configured service is unreachable.
        /// </summary>
        private void Init(ElementManagerStartupParameters startupParameters)
        {
            database = IocContainer.IoContainer.Container.GetInstanceOf<ConfigurationDatabaseAccess.IConfigDbAccess>();
            // The cache stays enabled only for the startup work and is switched off again just
            // before ReconnectNodes. The string property table is forced into the cache for that
            // period.
            Quavanex.Linq.CacheManager.EnableCache();
            Quavanex.Linq.CacheManager.AddTableToForceCaching<Belrobex_Networkelement_String_Property>();
            id = startupParameters.Id;
            guid = System.Guid.NewGuid();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Constructing ElementManager with id {0} and Guid {1}.", id, guid);

            // Database monitor - for logging all sql-queries
            linqMonitor.IsActive = false;
            // Reads the process configuration directly rather than through AppSettings.
            if (AppConfig.Load().GetAppSetting("DbMonitor") == "True")
            {
                linqMonitor.IsActive = true;
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Debug, "EM: DbMonitor activated");
            }

            // set trusted cookie for all standard calls inside EM
            trustedCookie = new Cookie();
            trustedCookie.IsAdmin = true;
            trustedCookie.IsTrusted = true;

            // connect log server and alarm server. These should always be available

            if (startupParameters.LogServer == null)
            {
                InitLogServer();
            }
            else
            {
                logServer = startupParameters.LogServer;
            }
            if (startupParameters.AlarmServer == null)
            {
                InitAlarmServer();
            }
            else
            {
                alarmServer = startupParameters.AlarmServer;
            }
            // Built after the log and alarm servers are assigned because it receives both. It must
            // exist before InitInventoryManager runs, since that method calls
            // InitializeNotificationServer.
            notificationServer = new BELROBEX.SNMP.NotificationServer(id, true, AlarmServer, logServer, new List<string>(), root);
            if (startupParameters.UserManager == null)
            {
                InitUserManager();
            }
            else
            {
                umServer = startupParameters.UserManager;
            }
            if (startupParameters.InventoryManager == null)
            {
                InitInventoryManager();
            }
            else
            {
                inventoryManager = startupParameters.InventoryManager;
            }
            // The license manager cannot be injected. It always comes from the container and is
            // pinged until it answers.
            InitLicenseManager();

            // read settings
            ReadSettings();

            ElementPollerManager manager = new ElementPollerManager();
            // Two pollers share one manager. The main poller is built with false and defaults of 8
            // threads and a rearrange threshold of 5000. The retry poller is built with true and
            // defaults of 32 threads and a threshold of 1, and it also gets the send retry count
            // and socket timeout.
            ElementPoller = new ElementPoller(manager, false, AppSettings.GetSetting<Int32>("MaxNumberOfPollerThreads", 8), AppSettings.GetSetting<Int32>("PollerThreadsRearrangeThreshold", 5000));
            ElementPoller retryElementPoller = new ElementPoller(manager, true, AppSettings.GetSetting<Int32>("MaxNumberOfRetryPollerThreads", 32), AppSettings.GetSetting<Int32>("PollerThreadsRearrangeRetryThreshold", 1), NumberOfSendRetries, SnmpSocketTimeout);
            manager.RegisterElementPollers(ElementPoller, retryElementPoller);

            // Failures are logged inside the method and do not stop startup.
            AddFirewallRules();

            // Port, node and card types are registered before the elements are deserialized.
            registeredTypes.LoadAssemblies(TypeDestination.ElementManagerPort);
            registeredTypes.LoadAssemblies(TypeDestination.ElementManagerNode);
            registeredTypes.LoadAssemblies(TypeDestination.ElementManagerCard);
            root.NotificationHandlerStateChanges = new EMNotificationHandlerStateChanges();

            // deserialize elements
            Deserialize(Database);
            // Attached after deserialization, once the tree is populated.
            root.ModelNotifier = new WCFModelNotifier(root);
            wcfCommunicationAlarmState = new WCFCommunicationAlarmState(AlarmServer);
			
            InitLogDirectory();
            
            // Set only after the model and log directory are ready. Dispose clears it first.
            started = true;
            Quavanex.Linq.CacheManager.DisableCache();
			
            // Runs last, after the cache is disabled and started is true.
            ReconnectNodes();
		}

        /// <summary>
        /// Adds two UDP allow rules through the Windows firewall COM objects: one for port 6021,
        /// which StartNotificationServer listens on, and one for port 6020. Same-named rules are
        /// removed first, so repeated starts replace the rules instead of adding copies. Any COM
        /// failure is logged and swallowed.
        /// </summary>
        private void AddFirewallRules()
        {
            try
            {
                // Create a new application rule object.
                int curProfile = 0;
                INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                // A bitmask of the firewall profiles active now. Both rules are limited to those
                // profiles, so profiles that become active later are not covered.
                curProfile = fwPolicy2.CurrentProfileTypes;
                INetFwRule2 trapRule = (INetFwRule2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                trapRule.Enabled = true;
                trapRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                trapRule.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;      // UDP
                trapRule.LocalPorts = 6021.ToString();
                trapRule.Name = TrapRuleName;
                trapRule.Profiles = curProfile;

                INetFwRule2 logRule = (INetFwRule2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                logRule.Enabled = true;
                logRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                logRule.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;      // UDP
                logRule.LocalPorts = 6020.ToString();
                logRule.Name = SyslogRuleName;
                logRule.Profiles = curProfile;


                // Add a new rule to the firewall.
                INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                // Removing by name before adding keeps exactly one rule of each name.
                firewallPolicy.Rules.Remove(trapRule.Name);
                firewallPolicy.Rules.Remove(logRule.Name);
                firewallPolicy.Rules.Add(trapRule);
                firewallPolicy.Rules.Add(logRule);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "AddFirewallRules failed : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Copies five values into DEFINES, each with a default when the setting is absent, then
        /// logs them together with the other setting getters. Those getters query AppSettings again
        /// on each access, so the logged values reflect the settings at this moment.
        /// </summary>
        private void ReadSettings()
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Reading settings for EM (id:{0})", Id);

            DEFINES.LOCK_TIMEOUT = AppSettings.GetSetting<Int32>("EMLockTimeout", 540000);
            DEFINES.L3VIRTUALPORTMAX = AppSettings.GetSetting<Int32>("L3VirtualPortMax", 10);
            DEFINES.SYSTEM_OID = AppSettings.GetSetting<string>("System_OID", "1.3.6.1.4.1.2076");
            DEFINES.DDMIB_OID =  AppSettings.GetSetting<string>("DDmib_OID", "1.3.6.1.4.1.31850.1.1.1");
            DEFINES.ARICENT_COMMUNICATION_HOLDING_OID = AppSettings.GetSetting<string>("Holding_OID", "1.3.6.1.4.1.29601");
            
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Lock timeout: {0}", DEFINES.LOCK_TIMEOUT);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "System OID: {0}", DEFINES.SYSTEM_OID);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DDMIB OID: {0}", DEFINES.DDMIB_OID);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Aricent communication holding OID Timeout: {0}", DEFINES.ARICENT_COMMUNICATION_HOLDING_OID);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Snmp socket timeout: {0}", SnmpSocketTimeout);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Number of send retries: {0}", NumberOfSendRetries);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Snmp send interval: {0}", SnmpSendInterval);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Reboot delay: {0}", RebootDelay);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Consistency poll: {0}", ConsistencyPoll);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Ping interval: {0}", PingInterval);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Cycle interval: {0}", CycleInterval);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Stub SNMP: {0}", StubSNMP);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Auto reconnect: {0}", AutoReconnect);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Ops command handler timeout: {0}", OPSCommandHandlerTimeout);
        }

		public Int32 Id
		{
			get
			{
				return id;
			}
		}

        public ConfigurationDatabaseAccess.IConfigDbAccess Database { get { return database; } }

        public RegisteredTypeCollection RegisteredTypes { get { return registeredTypes; } }

        /// <summary>
        /// This getter and the similar ones below read AppSettings on every access with the given
        /// default. For example, a missing SNMPSocketTimeout setting yields 10000.
        /// </summary>
        public int SnmpSocketTimeout { get { return AppSettings.GetSetting<Int32>("SNMPSocketTimeout", 10000); } }

        /// <summary>
        /// Returns the value ReadSettings stored, not a fresh read of EMLockTimeout.
        /// </summary>
        public int LockTimeout { get { return DEFINES.LOCK_TIMEOUT; } }

        public int L3VirtualPortMax { get { return DEFINES.L3VIRTUALPORTMAX; } }
        
        public int NumberOfSendRetries { get { return AppSettings.GetSetting<Int32>("NumberOfSendRetries", 5); } }

        public int SnmpSendInterval { get { return AppSettings.GetSetting<int>("SNMPSendInterval", 10); } }

        public int RebootDelay { get { return AppSettings.GetSetting<int>("RebootDelay", 10); } }
        
        public int ConsistencyPoll { get { return AppSettings.GetSetting<int>("ConsistencyPoll", 100); } }

        public int PingInterval { get { return AppSettings.GetSetting<int>("PingInterval", 1000); } }

        public int CycleInterval { get { return AppSettings.GetSetting<int>("CycleInterval", 5000); } }

        public bool StubSNMP { get { return AppSettings.GetSetting<bool>("StubSNMP", false); } }

        public int OPSCommandHandlerTimeout { get { return AppSettings.GetSetting<int>("OPSCommandHandlerTimeout", 120000); } }
        
        public bool AutoReconnect { get { return AppSettings.GetSetting<bool>("AutoReconnect", true); } }

        public virtual IWCFAlarmServer AlarmServer { get { return alarmServer; } }

        public virtual IWCFInventoryManager InventoryManager { get { return inventoryManager; } }

        public bool LoadAllPropertiesToNetwork { get { return AppSettings.GetSetting<bool>("LoadAllPropertiesToNetwork", false); } }

        /// <summary>
        /// Backing field for AppSettings. It stays null until the first get.
        /// </summary>
        private IAppSettings appSettings;
        public SNMP.NotificationServer NotificationServer { get { return notificationServer; } }

        /// <summary>
        /// List of elements saved when an unknown element sends a control packet.
        /// The list must be cleared every time ConfigureNtwElement is called.
        /// </summary>
        public List<Tuple<Int32, String, AddressType>> UnknownElements { get { return unknownElements; } }

#region Startup      
        /// <summary>
        /// Builds the tracing folder from the log path plus the database file name in the
        /// connection string, then creates it. The path is assigned before CreateDirectory runs, so
        /// if only that call fails, XtranTracingPath is set but the folder may not exist. All
        /// errors are swallowed.
        /// </summary>
        private void InitLogDirectory()
        {
            try
            {
                DbSettings dbSettings = DbSettings.FromConnectionString(Database.ConnectionString);
                string fileName = Path.Combine(LogConfigurationReaderHelper.GetLogPath(), dbSettings.DatabaseFile);
                XtranTracingPath = fileName;
                Directory.CreateDirectory(XtranTracingPath);
            }
            catch
            {
                // ignore failures, tracing will not be used
            }
        }

        /// <summary>
        /// Looks up the configured log server, creates a client for its endpoint and pings it every
        /// 50 ms with no retry limit. Once it answers, the client is published as
        /// LogHelper.LogClient. If none is configured, logServer stays null and the error is
        /// logged.
        /// </summary>
        private void InitLogServer()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            
            // create client to log-server
            Belrobex_Component logServerComponent = Database.GetConfiguredLogServer(ref result);
            if (logServerComponent != null)
            {
                logServer = new WCFLogServerClient(logServerComponent.Comp_WCF_ClientEndPointName);

                // wait until the server is up and running
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connecting log-server.");

                do
                {
                    // Each ping overwrites result, so the loop ends on the first successful ping.
                    logServer.Ping(guid, out result);
                    Thread.Sleep(50);
                } while (!result.Success);
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connected log-server.");

                LogHelper.LogClient = logServer;
            }
            else //Should never get here
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "No log-server configured.");
            }
        }

        /// <summary>
        /// Same connect-and-ping loop as the log server. The client then registers this id as an
        /// alarm raiser using the trusted cookie. A failed registration is only logged. Dispose
        /// unregisters before disposing the client.
        /// </summary>
        private void InitAlarmServer()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();

            // create client to alarm-server
            Belrobex_Component alarmServerComponent = Database.GetConfiguredAlarmServer(ref result);
            if (alarmServerComponent != null)
            {
                alarmServer = new WCFAlarmServerClient(alarmServerComponent.Comp_WCF_ClientEndPointName);

                // wait until the server is up and running
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connecting alarm-server.");

                do
                {
                    alarmServer.Ping(guid, out result);
                    Thread.Sleep(50);
                } while (!result.Success);
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connected alarm-server.");

                // register as a raiser of wcf communication alarm
                alarmServer.RegisterAlarmRaiser(id, TrustedCookie, out result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "Registration with alarm-server failed : {0}", result);
                }
            }
            else
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "No alarm-server configured.");
            }
        }

        /// <summary>
        /// The endpoint name is a fixed configuration name, not one read from the database as for
        /// the other services.
        /// </summary>
        private void InitUserManager()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();

            umServer = new WCFUserManagementClient("WCFUserManagementClientConfig");

            // wait until the server is up and running
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connecting user manager.");

            do
            {
                umServer.Ping(guid, out result);
                Thread.Sleep(50);
            } while (!result.Success);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connected user manager.");
        }

        /// <summary>
        /// After connecting, it subscribes to IP address changes through a cast to the concrete
        /// client and then initializes the notification server. Both steps happen only on this
        /// path, so an injected inventory manager gets neither the subscription nor that
        /// initialization.
        /// </summary>
        private void InitInventoryManager()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();

            // create client to inventory-manager
            Belrobex_Component inventoryComponent = Database.GetConfiguredInventoryManager(ref result);
            if (inventoryComponent != null)
            {
                inventoryManager = new WCFInventoryManagerClient(inventoryComponent.Comp_WCF_ClientEndPointName);

                // wait until the server is up and running
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connecting inventory manager.");

                do
                {
                    inventoryManager.Ping(guid, out result);
                    Thread.Sleep(50);
                } while (!result.Success);
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connected inventory manager.");

                ((WCFInventoryManagerClient)inventoryManager).IpAddressChangeEvent += new WCFInventoryManagerClient.IpAddressChangeDelegate(ElementManager_IpAddressChangeEvent);

                InitializeNotificationServer();
            }
            else // Should never get here
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "No inventory manager configured.");
            }
        }

        /// <summary>
        /// Blocks in 50 ms steps until the container-provided license manager answers a ping.
        /// </summary>
        private void InitLicenseManager()
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();

            // wait until the server is up and running
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connecting license manager.");

            do
            {
                LicenseManager.Ping(guid, out result);
                Thread.Sleep(50);
            } while (!result.Success);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connected license manager.");
        }
#endregion

        /// <summary>
        /// Listens on 6021, the port opened by the trap firewall rule. Errors are logged, not
        /// thrown, so callers cannot tell from the call whether listening started.
        /// </summary>
        public void StartNotificationServer()
        {
            try
            {
                notificationServer.StartListening(6021);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "StartNotificationServer failed : {0}", ex.ToString());
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// With disposing true, it stops the manager and clears the communication alarm state. It
        /// then disposes the model, the scenario threads, each service client that was set, the
        /// notification server and the thread manager. Firewall cleanup runs in either case and
        /// ignores errors. IsDisposed is set last, so later calls do nothing, but a throw in the
        /// disposing block leaves it false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    started = false;
                    wcfCommunicationAlarmState.Clear();
                    // dispose of all dispossible members
                    root.Dispose();

                    foreach (RunScenarioThread thread in runScenarioThreads)
                    {
                        thread.Dispose();
                    }
                    if (umServer != null)
                    {
                        umServer.Dispose();
                    }
                    if (logServer != null)
                    {
                        logServer.Dispose();
                    }
                    if (alarmServer != null)
                    {
                        MethodResult result;
                        // Unregistering has to happen while the client is still usable, so it
                        // comes before Dispose. Its result is not checked.
                        alarmServer.UnregisterAlarmRaiser(TrustedCookie, out result);
                        alarmServer.Dispose();
                    }
                    if (inventoryManager != null)
                    {
                        inventoryManager.Dispose();
                    }
                    if (notificationServer != null)
                    {
                        notificationServer.Dispose();
                    }
                    ((IDisposable)ThreadManager).Dispose();
                }

                // try to clean up firewall rules
                try
                {
                    // Removes the rules by the same names AddFirewallRules used.
                    INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                    firewallPolicy.Rules.Remove(TrapRuleName);
                    firewallPolicy.Rules.Remove(SyslogRuleName);
                }
                catch (Exception)
                {
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Always takes the managed-disposal path.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Gets the property data for the specified parameters
        /// </summary>
        /// <param name="address">Address to element that had the property</param>
        /// <param name="property">Defines the property</param>
        /// <param name="select">Defines which data field should be retrieved, CurrentValue/BackupValue/NewValue</param>
        /// <param name="cookie">Cookie for accessing EM</param>
        /// <param name="result">Reason for failure or Success upon OK.</param>
        /// <returns>The property data</returns>
        public override PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValue({0},{1},{2})", address.ToString(), property.ToString(), select.ToString());

            Stopwatch sw = Stopwatch.StartNew();
            
            result = new MethodResult();
            PropertyData data = null;

            try
            {
                // The true argument is passed straight through to GetProperty. The value is read
                // only if the lookup succeeded, so a failed lookup returns null with the lookup
                // error in result.
                IPropertyEM property_1 = GetProperty(address, property.TableName, property.RowIndex, property.PropertyName, true, ref result);
                if (result.Success)
                {
                    data = property_1.GetPropertyData(select, ref result);
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an unknownException entry carrying the exception text.
                // data is then still null, or whatever was assigned before the throw.
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));    
            }

            sw.Stop();

            // The elapsed time covers both the lookup and the value read.
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValue finished for {0}, {1} : result = {2} (time in method: {3})",
                address.ToString(), property.ToString(), result, sw.ElapsedMilliseconds);

            return data;
        }

        /// <summary>
        /// Gets the data for the specified parameters
        /// </summary>
        /// <param name="address">Address to the element that had the property</param>
        /// <param name="properties">Defines the property</param>
        /// <param name="select">Defines which data field should be retrieved, CurrentValue/BackupValue/NewValue</param>
        /// <param name="cookie">Cookie for accessing EM</param>
        /// <param name="result">Reason for failure or Success upon OK.</param>
        /// <returns>The property data</returns>
        public override List<PropertyData> GetPropertyValues(Address address, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValues({0},{1},{2})", address.ToString(), properties.ToCommaSeparatedString(), select.ToString());

            Stopwatch sw = Stopwatch.StartNew();

            result = new MethodResult();
            List<PropertyData> datas = null;

            try
            {
                // All per-property work happens in InternalGetPropertyValues. This wrapper only
                // adds exception capture, timing and logging.
                datas = InternalGetPropertyValues(address, properties, select, cookie, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));    
            }

            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValues finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);

            return datas;
        }

        /// <summary>
        /// Gets the data for the specified parameters
        /// </summary>
        /// <param name="properties">Defines the property and address</param>
        /// <param name="select">Defines which data field should be retrieved, CurrentValue/BackupValue/NewValue</param>
        /// <param name="cookie">Cookie for accessing EM</param>
        /// <param name="result">Reason for failure or Success upon OK.</param>
        /// <returns>The property data</returns>
        public override List<KeyValuePair<Address, PropertyData>> GetPropertyValues(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValues({0},{1})", properties.ToCommaSeparatedString(), select.ToString());

            Stopwatch sw = Stopwatch.StartNew();

            result = new MethodResult();

            List<KeyValuePair<Address, PropertyData>> datas = new List<KeyValuePair<Address, PropertyData>>();

            try
            {
                bool success = true;
                // One result object is reused and cleared for each item, so per-item errors do not
                // leak between items.
                MethodResult certainResult = new MethodResult();
                
                foreach(var prop in properties)
                {
                    certainResult.Clear();
                    IPropertyEM property_1 = GetProperty(prop.ElementAddress, prop.Property.TableName, prop.Property.RowIndex, 
                                                         prop.Property.PropertyName, true, ref certainResult);
                    // Two failure kinds differ. A failed value read still adds its pair and the
                    // loop continues. A failed lookup replaces result and stops the loop, keeping
                    // pairs already gathered. Example with three properties: if the second value
                    // read fails, three pairs come back with somePropertyValuesNotValid. If the
                    // second lookup fails, one pair comes back with that lookup's errors.
                    if (certainResult.Success)
                    {
                        certainResult.Clear();
                        datas.Add(new KeyValuePair<Address, PropertyData>(prop.ElementAddress, property_1.GetPropertyData(select, ref certainResult)));
                        if (!certainResult.Success)
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        // result now refers to the same object as certainResult, so the later
                        // AddErrorCode call appends to this item's errors.
                        result = certainResult;
                        break;
                    }
                }

                if (!success)
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.somePropertyValuesNotValid));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
            }

            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValues finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);

            return datas;
        }

        /// <summary>
        /// Gets the data for the specified parameters
        /// </summary>
        /// <param name="addresses">Addresses of elements that has the property</param>
        /// <param name="properties">Defines the property</param>
        /// <param name="select">Defines which data field should be retrieved, CurrentValue/BackupValue/NewValue</param>
        /// <param name="cookie">Cookie for accessing EM</param>
        /// <param name="result">Reason for failure or Success upon OK.</param>
        /// <returns>Dictionary with the address as key and a List of the properties as value</returns>
        public override Dictionary<Address, List<PropertyData>> GetPropertyValues(List<Address> addresses, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValues({0},{1},{2})", addresses.ToCommaSeparatedString(), properties.ToCommaSeparatedString(), select.ToString());

            Stopwatch sw = Stopwatch.StartNew();

            result = new MethodResult();
            Dictionary<Address, List<PropertyData>> datas = new Dictionary<Address, List<PropertyData>>();

            try
            {

                // The same result object is passed to every call. An address is added only when
                // result reports success right after its call, and a failing address does not stop
                // the loop.
                foreach (Address address in addresses)
                {
                    List<PropertyData> answers = InternalGetPropertyValues(address, properties, select, cookie, ref result);
                    if (result.Success)
                    {
                        // If two addresses in the list compare equal, Add throws. The catch below
                        // turns that into unknownException, and the remaining addresses are
                        // skipped.
                        datas.Add(address, answers);
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
            }

            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValues finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);

            return datas;
        }
    }
}
