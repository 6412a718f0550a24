/*
 * Publishes a live copy of the network model over SNMP and sends traps to the configured SNMP
 * managers; the model covers nodes, links, connections, services, alarms and performance counters.
 * The constructor does all the setup and blocks until each remote server answers a ping. It starts
 * the agent, opens the firewall port and loads the OMS type names. It then connects the inventory
 * manager, element managers, network monitors, network configurator and alarm servers, and copies
 * their current state into the SNMP tables. Later changes arrive as callbacks, and most of them
 * are queued onto one thread. Incoming SNMP requests trigger a throttled refresh of the counter
 * values. CheckWCFConnections drops the alarms of an alarm server that has gone away and restores
 * them when it comes back.
 */
using Dart.Snmp;
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;
using BELROBEX.Links;
using Tasks = System.Threading.Tasks;

namespace BELROBEX.SNMPNorthbound
{
    using Common = BELROBEX.Common;
    using AuthenticationProtocol = Dart.Snmp.AuthenticationProtocol;
    using PrivacyProtocol = Dart.Snmp.PrivacyProtocol;

    /// <summary>
    /// Serves both as the WCF northbound server, which manages counters and subscriptions, and as
    /// the SNMP agent's backend. All remote clients, model collections and SNMP variables are owned
    /// by the one instance that registers itself in the IoC container.
    /// </summary>
    public class SNMPNorthbound : WCFSNMPNorthboundServer, ISNMPNorthbound
    {
        /// <summary>
        /// MIB key of the scalar that is sent as the heartbeat trap from DoFeedbackOfCheck.
        /// </summary>
        private const string XtranHeartbeatKey = "xtranHeartbeat";
        /// <summary>
        /// MIB key of the scalar that UpdateAlarmCount overwrites with an alarm count.
        /// </summary>
        private const string XtranAlarmNumberKey = "xtranAlarmNumber";
        /// <summary>
        /// User name of the read-only SNMPv3 account; SnmpRequestReceived refuses set requests from
        /// this account.
        /// </summary>
        private const string SnmpUser = "user";
        private const string SnmpAdmin = "admin";

        /// <summary>
        /// Component id read from the configuration database; it stays 0 when no SNMP northbound
        /// component is configured.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// Becomes true only at the very end of the constructor and false again on Dispose. Until
        /// then Ping answers "not fully started" and SendTrap sends nothing.
        /// </summary>
        private bool started = false;
        private IAppSettings appSettings = null;
        /// <summary>
        /// Destinations for every trap; InitInEndpoints leaves the list empty when no managers are
        /// configured, and then traps go nowhere.
        /// </summary>
        private List<Dart.Snmp.IPEndPoint> endPoints;
        private AddonState addonState;
        private User securityUser;
        /// <summary>
        /// Tells which endpoint actually started, so AddFirewallRules opens the matching port. Both
        /// stay false when both starts failed.
        /// </summary>
        private bool usingStandardAgent;
        private bool usingRedundantAgent;
        /// <summary>
        /// Type names registered for OMS proxy nodes and ports; IsOms only checks whether a name is
        /// present, so a null type value still counts.
        /// </summary>
        private Dictionary<string, Type> omsLoadedTypes;
        /// <summary>
        /// Identity this process presents in every Ping to the servers it depends on.
        /// </summary>
        private Guid guid = Guid.NewGuid();

        private readonly System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-GB");

        /// <summary>
        /// Admin, trusted credentials passed on every call this component makes to the other
        /// servers.
        /// </summary>
        private Cookie trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };
        private TraceListener<SNMPNorthbound> tracer = new TraceListener<SNMPNorthbound>();
        /// <summary>
        /// Root of the in-memory element tree; element managers fill it and its ModelNotifier
        /// raises the element add, delete and rename events.
        /// </summary>
        private INetworkElement root = new NetworkElement();
        private NetworkElementFactory networkElementFactory = new NetworkElementFactorySN();
        /// <summary>
        /// The link, connection and service collections are keyed by Address. A handler that learns
        /// a new address must remove the entry and add it again under the new key.
        /// </summary>
        private Dictionary<Address, ILink> links = new Dictionary<Address, ILink>();
        /// <summary>
        /// One alarm table per alarm server GUID, keyed by alarm id. An entry is created in
        /// DiscoverAlarmServers before any callback can look it up.
        /// </summary>
        private Dictionary<Guid, ThreadsafeDictionary<ulong, IAlarm>> alarms = new Dictionary<Guid, ThreadsafeDictionary<ulong, IAlarm>>();
        private Dictionary<Address, IConnection> connections = new Dictionary<Address, IConnection>();
        private Dictionary<Address, IService> services = new Dictionary<Address, IService>();
        /// <summary>
        /// Counters grouped by the element manager that serves their element, so UpdateCounters can
        /// fetch each manager's values in one batched call.
        /// </summary>
        private ThreadsafeDictionary<IWCFElementManager, ThreadsafeDictionary<FullPropertyIdentifier, IPerformanceCounter>> performanceCounters = new ThreadsafeDictionary<IWCFElementManager, ThreadsafeDictionary<FullPropertyIdentifier, IPerformanceCounter>>();
        /// <summary>
        /// Also used as the Windows firewall rule name, so Dispose can remove the rule by name.
        /// </summary>
        private const string TrapRuleName = "TXCARE SNMP NORTHBOUND AGENT";

        /// <summary>
        /// The running counter refresh; SnmpRequestReceived checks it so that only one refresh runs
        /// at a time.
        /// </summary>
        private Tasks.Task updateCountersTask;

        private Dictionary<int, IWCFElementManager> elementManagersById = new Dictionary<int, IWCFElementManager>();
        private Dictionary<int, IWCFNetworkMonitor> networkMonitorsById = new Dictionary<int, IWCFNetworkMonitor>();
        private List<WCFAlarmServerClient> alarmServers = new List<WCFAlarmServerClient>();
        private List<Guid> unreachableAlarmServers = new List<Guid>();
        /// <summary>
        /// Maps each alarm server GUID to a small sequential number (1, 2, …) that is passed to
        /// every Alarm created from that server.
        /// </summary>
        private Dictionary<Guid, int> alarmServersMapping = new Dictionary<Guid, int>();
        // The configurator's and the monitors' callbacks are handled in arrival order on a thread of
        // their own: their handlers call those servers, whose answers under Mono would otherwise wait
        // behind the callback that asks for them.
        private readonly EventQueue callbackQueue;

        /// <summary>
        /// Shared by all SNMP table helpers; every change to its Variables collection happens under
        /// a lock on this object.
        /// </summary>
        internal IAgent snmpAgent;

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        private IConfigDbAccess Database => IoContainer.Container.GetInstanceOf<IConfigDbAccess>();

        public IWCFInventoryManager InventoryManager => IoContainer.Container.GetInstanceOf<IWCFInventoryManager>();
        public IWCFNetworkConfigurator NetworkConfigurator => IoContainer.Container.GetInstanceOf<IWCFNetworkConfigurator>();
        public INetworkElement Root => this.root;

        public DateTime CounterTimeStamp { get; set; }

        public System.Globalization.CultureInfo CultureInfo => this.cultureInfo;
        public ISNCountersNotificationHandler NotificationHandlerCounters => IoContainer.Container.GetInstanceOf<ISNCountersNotificationHandler>();

        /// <summary>
        /// Created on first use and tied to this component's id. The constructor sets id before
        /// anything reads a setting, so component-specific values are picked up; a read before that
        /// point would bind the settings to component 0.
        /// </summary>
        public IAppSettings AppSettings
        {
            get
            {
                if (this.appSettings == null)
                {
                    this.appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>();
                    // Use components settings
                    this.appSettings.DefaultComponentId = this.id;
                }
                return this.appSettings;
            }
        }

        public string SnmpIpAddress => this.AppSettings.GetSetting("SnmpIpAddress", "127.0.0.1");
        public string SnmpRedundantIpAddress => this.AppSettings.GetSetting("SnmpRedundantIpAddress", "127.0.0.1");
        public int SnmpPortNumber => this.AppSettings.GetSetting("SnmpPortNumber", 161);
        public int SnmpRedundantPortNumber => this.AppSettings.GetSetting("SnmpRedundantPortNumber", 161);
        public int SnmpRefreshInterval => this.AppSettings.GetSetting("SnmpRefreshInterval", 30);
        public bool SnmpV2Enabled => this.AppSettings.GetSetting("SnmpV2Enabled", false);
        public string SnmpCommunity => this.AppSettings.GetSetting("SnmpCommunity", "");
        public bool SnmpV3Enabled => this.AppSettings.GetSetting("SnmpV3Enabled", false);
        public AuthenticationProtocol SnmpAuthProtocol => this.AppSettings.GetSetting("SnmpAuthProtocol", AuthenticationProtocol.None);
        /// <summary>
        /// Passwords are stored encrypted and decrypted on each read; an absent setting passes an
        /// empty string to GetDecryptedPassword.
        /// </summary>
        public string SnmpAuthPassword => Encryption.GetDecryptedPassword(this.AppSettings.GetSetting("SnmpAuthPassword", ""));
        public PrivacyProtocol SnmpEncrProtocol => this.AppSettings.GetSetting("SnmpEncrProtocol", PrivacyProtocol.None);
        public string SnmpEncrPassword => Encryption.GetDecryptedPassword(this.AppSettings.GetSetting("SnmpEncrPassword", ""));

        public AuthenticationProtocol SnmpAuthProtocolAdmin => this.AppSettings.GetSetting("SnmpAuthProtocolAdmin", AuthenticationProtocol.None);
        public string SnmpAuthPasswordAdmin => Encryption.GetDecryptedPassword(this.AppSettings.GetSetting("SnmpAuthPasswordAdmin", ""));
        public PrivacyProtocol SnmpEncrProtocolAdmin => this.AppSettings.GetSetting("SnmpEncrProtocolAdmin", PrivacyProtocol.None);
        public string SnmpEncrPasswordAdmin => Encryption.GetDecryptedPassword(this.AppSettings.GetSetting("SnmpEncrPasswordAdmin", ""));
        public bool HeartbeatEnabled => this.AppSettings.GetSetting("SnmpHeartbeatEnabled", false);

        /// <summary>
        /// The construction order matters. The agent must start before the firewall rule is added,
        /// because its flags pick the port. Element managers must be known before SynchroniseModel.
        /// Network monitors and the configurator must be connected before the links, connections
        /// and services are read. Alarm servers must be registered before SynchroniseAlarms.
        /// Counters are loaded last because they hang off elements already in the tree.
        /// </summary>
        public SNMPNorthbound()
        {
            IoContainer.Container.RegisterInstance<ISNMPNorthbound>(this);
            // Sets en-GB for the constructing thread only; the callback queue gets the same
            // culture name separately.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultureInfo;
            MethodResult result = MethodResult.OK;
            Belrobex_Component snmpNorthbound = this.Database.GetConfiguredSNMPNorthbound(ref result);
            if (snmpNorthbound != null)
            {
                this.id = snmpNorthbound.Comp_Id;
            }

            this.CounterTimeStamp = DateTime.MinValue;
            // Each queued item is an Action, and the queue's handler just casts and invokes it, so
            // callbacks run one at a time in the order they were queued.
            this.callbackQueue = new EventQueue(callback => ((Action)callback)(), "SNMPNorthbound callback thread", this.cultureInfo.Name);

            InitializeSnmpAgent();

            this.AddFirewallRules();
            this.InitLoadedTypes();
            this.InitValueFields();

            // The model events are hooked up before any element manager fills the tree, so every
            // element created during SynchroniseModel goes through ModelNotifier_ElementAddedEvent
            // and gets its states read.
            Root.ModelNotifier = new ModelNotifier();
            Root.ModelNotifier.ElementAddedEvent += ModelNotifier_ElementAddedEvent;
            Root.ModelNotifier.ElementDeletedEvent += ModelNotifier_ElementDeletedEvent;
            Root.ModelNotifier.ElementNameChangedEvent += this.ModelNotifier_ElementNameChangedEvent;

            this.InitEndpoints();
            this.InitInventoryManager();
            this.DiscoverElementManagers();
            this.SynchroniseModel();
            this.DiscoverNetworkMonitors();
            this.InitNetworkConfigurator();
            this.SynchroniseLinks();
            this.SynchroniseConnections();
            this.SynchroniseServices();
            this.DiscoverAlarmServers();
            this.SynchroniseAlarms();

            // Runs after every model synchronisation, since it walks the elements now in Root to
            // attach their stored counters.
            Deserialize(this.Database);
            // Set last so that remote Ping calls and trap sending only start once all state is in
            // place.
            this.started = true;
        }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Repeat calls do nothing because IsDisposed is checked first. The remote clients are
        /// disposed only when disposing is true. On Windows the firewall rule is removed in either
        /// case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    this.started = false;
                    this.Root.Dispose();
                    if (this.InventoryManager != null)
                    {
                        this.InventoryManager.Dispose();
                    }
                    if (this.NetworkConfigurator != null)
                    {
                        this.NetworkConfigurator.Dispose();
                    }
                    foreach (IWCFElementManager manager in this.elementManagersById.Values)
                    {
                        manager.Dispose();
                    }
                    foreach (IWCFNetworkMonitor monitor in this.networkMonitorsById.Values)
                    {
                        monitor.Dispose();
                    }
                    foreach (WCFAlarmServerClient alarmServer in this.alarmServers)
                    {
                        alarmServer.Dispose();
                    }
                }
                // The Windows firewall (a COM server) exists only on Windows.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    Type type = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                    INetFwPolicy2 policy = (INetFwPolicy2)Activator.CreateInstance(type);
                    policy.Rules.Remove(TrapRuleName);
                }
                this.IsDisposed = true;
            }
        }
        /// <summary>
        /// Public disposal always takes the managed path; Stop reaches it through here.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Starts the SNMP agent on the primary endpoint and falls back to the redundant one. Any
        /// exception in the try block causes a retry on the redundant address, including one from
        /// the SNMPv3 user setup or MIB parsing. The retry is skipped only when that address
        /// setting is explicitly empty, since its default is 127.0.0.1. If both attempts fail, only
        /// errors are logged and neither agent flag is set.
        /// </summary>
        private void InitializeSnmpAgent()
        {
            try
            {
                this.snmpAgent = BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IAgent>();

                // With SNMPv3 on, the agent gets a fixed engine id and two users. The "user"
                // account is kept in securityUser because requests and traps compare against it.
                // The "admin" account is only registered.
                if (this.SnmpV3Enabled)
                {
                    this.snmpAgent.Security.AuthoritativeEngine.Id = Encoding.UTF8.GetBytes("TXCARE-SN");
                    this.securityUser = new User(SnmpUser, this.SnmpAuthPassword, this.SnmpAuthProtocol, this.SnmpEncrPassword, this.SnmpEncrProtocol);
                    User adminUser = new User(SnmpAdmin, this.SnmpAuthPasswordAdmin, this.SnmpAuthProtocolAdmin, this.SnmpEncrPasswordAdmin, this.SnmpEncrProtocolAdmin);
                    this.snmpAgent.AddUser(SnmpUser, this.securityUser);
                    this.snmpAgent.AddUser(SnmpAdmin, adminUser);
                }

                // The MIB is cleared and rebuilt from the embedded TXCareMIB resource. Every later
                // lookup by key or table name (Mib[...], GetMibTableColumns) depends on the nodes
                // generated here.
                this.snmpAgent.Mib.Reset();
                using (Stream fs = Assembly.GetExecutingAssembly().GetManifestResourceStream("BELROBEX.SNMPNorthbound.TXCareMIB.mib"))
                {
                    this.snmpAgent.Mib.Parse(fs);
                    this.snmpAgent.Mib.GenerateNodes();
                }
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, $"Starting snmp agent @{this.SnmpIpAddress}:{this.SnmpPortNumber}");
                // SnmpRequestReceived becomes the handler for every incoming request on this
                // endpoint.
                this.snmpAgent.Start(SnmpRequestReceived, new Dart.Snmp.IPEndPoint(this.SnmpIpAddress, this.SnmpPortNumber), true, null);
                this.usingStandardAgent = true;
            }

            catch (Exception e)
            {
                try
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, $"Starting snmp agent @{this.SnmpIpAddress}:{this.SnmpPortNumber} failed : {e.ToString()}");
                    if (!string.IsNullOrEmpty(this.SnmpRedundantIpAddress))
                    {
                        Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, $"Starting snmp agent @{this.SnmpRedundantIpAddress}:{this.SnmpRedundantPortNumber}");
                        this.snmpAgent.Start(SnmpRequestReceived, new Dart.Snmp.IPEndPoint(this.SnmpRedundantIpAddress, this.SnmpRedundantPortNumber), true, null);
                        this.usingRedundantAgent = true;
                    }
                }
                catch (Exception e2)
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, $"Starting snmp agent @{this.SnmpRedundantIpAddress}:{this.SnmpRedundantPortNumber} failed : {e2.ToString()}");
                }
            }
        }

        /// <summary>
        /// Opens the agent's UDP port in the Windows firewall for the profiles that are active now.
        /// The port comes from whichever agent started; if none did, or the OS is not Windows,
        /// nothing is done. An existing rule with the same name is removed first, so restarts keep
        /// exactly one rule.
        /// </summary>
        private void AddFirewallRules()
        {
            string port;
            if (this.usingStandardAgent)
            {
                port = this.SnmpPortNumber.ToString();
            }
            else if (this.usingRedundantAgent)
            {
                port = this.SnmpRedundantPortNumber.ToString();
            }
            else
            {
                return;
            }
            // The Windows firewall (a COM server) exists only on Windows.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }

            Type type = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
            INetFwPolicy2 policy = (INetFwPolicy2)Activator.CreateInstance(type);

            int currentProfiles = policy.CurrentProfileTypes;

            INetFwRule2 inboundRule = (INetFwRule2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
            inboundRule.Enabled = true;
            inboundRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            // 17 is the IANA protocol number for UDP, which SNMP uses.
            inboundRule.Protocol = 17; //udp
            inboundRule.LocalPorts = port;
            inboundRule.Name = TrapRuleName;
            inboundRule.Profiles = currentProfiles;
            INetFwPolicy2 fw = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            fw.Rules.Remove(inboundRule.Name);
            fw.Rules.Add(inboundRule);
        }

        /// <summary>
        /// Finds every IRegisteredTypes implementation, instantiates it, and collects its OMS proxy
        /// node and port type names. A name that appears twice makes Dictionary.Add throw, and the
        /// exception then propagates out of the constructor.
        /// </summary>
        private void InitLoadedTypes()
        {
            this.omsLoadedTypes = new Dictionary<string, Type>();
            foreach (Type registeredInterfacesType in AssemblyScanner.GetAllDerivedTypesFrom(typeof(IRegisteredTypes), true))
            {
                IRegisteredTypes loadedTypes = Activator.CreateInstance(registeredInterfacesType) as IRegisteredTypes;
                var loadedInterfaces = loadedTypes.GetTypes(TypeDestination.OmsProxyNode);
                loadedInterfaces.AddRange(loadedTypes.GetTypes(TypeDestination.OmsProxyPort));
                foreach (KeyValuePair<string, Type> keyValuePair in loadedInterfaces)
                {
                    Logging.Write(default(KnownTracer), TracingLevel.Debug, " --> Loaded type : name={0} class={1}", keyValuePair.Key, keyValuePair.Value != null ? keyValuePair.Value.FullName : "(null)");
                    this.omsLoadedTypes.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
        }
        /// <summary>
        /// Creates the add-on state entries and the alarm-number scalar in the agent. The scalar
        /// starts with the number of alarm tables, which is 0 at this point because alarm servers
        /// are discovered later; UpdateAlarmCount overwrites it afterwards.
        /// </summary>
        private void InitValueFields()
        {
            this.addonState = new AddonState();
            this.addonState.InitInSnmp();
            this.AddVariableToSNMPTable(XtranAlarmNumberKey, this.alarms.Count.ToString());
        }
        private void InitEndpoints()
        {
            this.endPoints = new List<Dart.Snmp.IPEndPoint>();
            var managers = ComponentSettings.DeserializeManagers(this.AppSettings.GetSetting<string>("SnmpManagers"));
            if (managers == null)
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Could not find endpoints for the SNMP managers");
                return;
            }

            foreach (var manager in managers)
            {
                this.endPoints.Add(new Dart.Snmp.IPEndPoint(manager.Item1.ToString(), manager.Item2));
            }
        }
        /// <summary>
        /// Answers every SNMP request. SNMPv3 requests always get past the first check. v2c
        /// requests pass only when v2 is enabled and the community string matches exactly.
        /// Everything else, including v1, gets AuthorizationError. Accepted requests may first
        /// trigger a counter refresh. A response is always sent back to the request's origin.
        /// </summary>
        private void SnmpRequestReceived(Agent agent, RequestMessage request, object state)
        {
            ResponseMessage response;

            if (request.Version == SnmpVersion.Ver3
                || (request.Version == SnmpVersion.Ver2c && this.SnmpV2Enabled && request.Community == this.SnmpCommunity))
            {
                // The refresh is throttled. With an interval of 30 and a last refresh at 10:00:00,
                // a request at 10:00:20 uses the cached values, while one at 10:00:31 starts a new
                // refresh. AddCounters resets the timestamp to MinValue, so the next request after
                // it always refreshes.
                if (this.CounterTimeStamp.AddSeconds(this.SnmpRefreshInterval) < DateTime.Now)
                {
                    if (this.updateCountersTask == null || this.updateCountersTask.IsCompleted)
                    {
                        // The timestamp is set as the task starts, not when it ends, so the
                        // interval counts from the start of a refresh. The IsCompleted check keeps
                        // concurrent requests from starting a second one.
                        this.updateCountersTask = new System.Threading.Tasks.Task(() =>
                        {
                            this.CounterTimeStamp = DateTime.Now;
                            this.UpdateCounters();
                        });

                        this.updateCountersTask.Start();
                        // The request waits up to 5 seconds, so usually fresh values are answered.
                        // A slower refresh keeps running in the background and this response is
                        // built from the previous values.
                        updateCountersTask?.Wait(5000);
                    }
                }

                // An SNMPv3 set request from the read-only "user" account is refused with
                // NoAccess, and the agent never applies it. Sets from "admin" and all get requests
                // are handled by the agent itself.
                if (request is SetMessage && request.Version == SnmpVersion.Ver3
                && ((StandardMessage)request).Security.User == this.securityUser)
                {
                    response = new ResponseMessage();
                    response.ErrorStatus = ErrorStatus.NoAccess;
                    response.Security = request.Security;
                    response.Version = request.Version;
                    response.Id = request.Id;
                }
                else
                {
                    response = agent.CreateResponse(request);
                }
            }
            else
            {
                response = new ResponseMessage();
                response.ErrorStatus = ErrorStatus.AuthorizationError;
                response.Security = request.Security;
                response.Version = request.Version;
                response.Id = request.Id;
            }

            agent.Send(response, request.Origin);
        }
        /// <summary>
        /// Refreshes every registered counter. Each element manager gets one batched request for
        /// the measured values of all its counters, and each returned string is pushed into the
        /// matching counter by its full identifier. A failure in the result is not checked here.
        /// </summary>
        private void UpdateCounters()
        {
            MethodResult result;

            foreach (var manager in this.performanceCounters.Keys)
            {
                foreach (var address in manager.GetPropertyValuesAsString(this.performanceCounters[manager].Keys.ToList(), Selection.Measured, this.trustedCookie, out result))
                {
                    this.performanceCounters[manager][address.Key].UpdateValue(address.Value);
                }
            }
        }
        /// <summary>
        /// Builds the element tree. Each element manager is asked for the children of the root
        /// address, and only a reply with exactly one entry (the root's own data) is expanded into
        /// Root by the factory. Failed replies, or replies with another count, leave that manager's
        /// elements out.
        /// </summary>
        private void SynchroniseModel()
        {
            Common.MethodResult result = new Common.MethodResult();
            foreach (var elementManager in this.ElementManagers)
            {
                List<NetworkElementData> children = elementManager.GetChildren(new List<Address> { Root.GetElementAddress() }, this.trustedCookie, out result);
                if (result.Success && children.Count == 1)
                {
                    this.networkElementFactory.CreateChildren(children[0], Root, ref result);
                }
            }
        }
        /// <summary>
        /// Loads every configured link into the model and then applies the current alarm state from
        /// each network monitor. The state step only touches links already in the dictionary, so
        /// states for unknown addresses are ignored.
        /// </summary>
        private void SynchroniseLinks()
        {
            MethodResult result = new MethodResult();
            
            // Step 1 : get a list of all configured links on our Network Configurator
            List<LinkData> configuredLinks = NetworkConfigurator.GetAllConfiguredLinks(this.trustedCookie, out result);

            // Step 2 : for each of the above links, get more detailed information and add to our model
            if (result.Success)
            {
                foreach (var linkData in configuredLinks)
                {
                    AddNewLink(linkData, ref result);
                }
            }

            // Step 3 : for each of the NMs, get all link states and update our links
            foreach (var networkMonitor in this.NetworkMonitors)
            {
                var states = networkMonitor.GetAllLinkStates(this.trustedCookie, out result);

                if (result.Success)
                {
                    foreach (var state in states.Keys)
                    {
                        if (links.ContainsKey(state))
                        {
                            links[state].AlarmState = (AlarmStateProperty.Values)states[state].GetValue();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads alarms from every alarm server found in DiscoverAlarmServers.
        /// </summary>
        private void SynchroniseAlarms()
        {
            foreach (var alarmServer in this.alarmServers)
            {
                SynchroniseAlarms(alarmServer);
            }
        }
        /// <summary>
        /// Fetches all alarm ids from one server, then the alarms for them, and adds only the ids
        /// not already in that server's table. Because of that, CheckWCFConnections can call it
        /// again after a reconnect without creating duplicates. It needs both the server's alarm
        /// table and its mapping number, which DiscoverAlarmServers creates.
        /// </summary>
        private void SynchroniseAlarms(WCFAlarmServerClient alarmServer)
        {
            MethodResult result;
            List<ulong> alarmIds = alarmServer.RetrieveAlarmIDs(this.trustedCookie, out result);
            if (result.Success)
            {
                foreach (AlarmData alarmData in alarmServer.RetrieveAlarms(alarmIds, this.trustedCookie, out result))
                {
                    Guid serverGuid = alarmServer.AlarmServerId;
                    if (!alarms[serverGuid].ContainsKey(alarmData.AlarmId))
                    {
                        IAlarm alarm = new Alarm(alarmData, alarmServersMapping[serverGuid]);
                        alarms[serverGuid].Add(alarmData.AlarmId, alarm);
                        alarm.InitInSnmp();
                        // Publishes the count after each added alarm, so the SNMP scalar follows
                        // the table as it grows.
                        this.UpdateAlarmCount(serverGuid);
                    }
                }
            }
        }
        /// <summary>
        /// Adds one connection, keyed by its own address, for every basic info the network
        /// configurator reports; if the call fails, the collection stays as it is.
        /// </summary>
        private void SynchroniseConnections()
        {
            MethodResult result;
            ICollection<ConnectionBasicInfo> configuredConnections = NetworkConfigurator.GetAllConnectionBasicInfos(out result);
            if (result.Success)
            {
                foreach (var configuredConnection in configuredConnections)
                {
                    AddNewConnection(configuredConnection.Address, configuredConnection, out result);
                }
            }
        }
        /// <summary>
        /// Same as the connections, for services. Each one gets its alarm state from the first
        /// non-OMS network monitor and an address subscription at the configurator.
        /// </summary>
        private void SynchroniseServices()
        {
            MethodResult result;
            ICollection<ServiceBasicInfo> configuredServices = NetworkConfigurator.GetAllServiceBasicInfos(this.trustedCookie, out result);
            if (result.Success)
            {
                foreach (var configuredService in configuredServices)
                {
                    AddNewService(configuredService.Address, configuredService, out result);
                }
            }
        }
        /// <summary>
        /// Restores the stored performance counters. Every element in the tree, searched
        /// recursively, has its counters read from the database and rebuilt with an identifier made
        /// from the element address plus table, property and row id. Each counter is registered in
        /// SNMP and grouped under its element manager. All of them are reported to subscribers in
        /// one CountersAdded call. An exception is logged, and the counters built up to that point
        /// stay registered without being reported.
        /// </summary>
        private void Deserialize(IConfigDbAccess database)
        {
            MethodResult result = new MethodResult();
            string serverName = "";
            string databaseName = "";
            database.GetDatabaseinfo(ref serverName, ref databaseName, ref result);
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Deserialize() : server={0} database={1}", serverName, databaseName);
            Stopwatch watch = Stopwatch.StartNew();

            try
            {
                var networkElements = this.Root.GetAllChildrenOfType<IElement>(true);
                // This result comes from GetDatabaseinfo, so if reading the database info fails,
                // no counters are loaded.
                if (result.Success)
                {
                    List<CounterData> counters = new List<CounterData>();
                    // For each network element (SDH or PP), get its performance counters from the DB
                    foreach (var networkElement in networkElements)
                    {
                        var data = database.GetAllNorthBoundCountersOfNetworkElement(-1, networkElement.DatabaseId, ref result);
                        // For each perf counter, create a new PerformanceCounter object and add it to the counters structure, and to our model
                        if (result.Success)
                        {
                            foreach (Belrobex_Northbound_Counter dbCounter in data)
                            {
                                var fullPropertyIdentifier = new FullPropertyIdentifier(networkElement.GetElementAddress(),
                                    dbCounter.Northbound_Counter_Table_Name, dbCounter.Northbound_Counter_Prop_Name,
                                    dbCounter.Northbound_Counter_Row_Id);
                                IPerformanceCounter performanceCounter = new PerformanceCounter(networkElement, fullPropertyIdentifier.Property, dbCounter.Northbound_Counter_Descr)
                                {
                                    DatabaseId = dbCounter.Northbound_Counter_Id
                                };
                                performanceCounter.InitInSnmp();

                                // Creates the element manager's group on its first counter, so
                                // every key in performanceCounters has at least one entry when it
                                // is created.
                                if (!performanceCounters.ContainsKey(networkElement.ElementManager))
                                {
                                    performanceCounters.Add(networkElement.ElementManager, new ThreadsafeDictionary<FullPropertyIdentifier, IPerformanceCounter>());
                                }
                                performanceCounters[networkElement.ElementManager].Add(fullPropertyIdentifier, performanceCounter);

                                counters.Add(performanceCounter.GetCounterData(fullPropertyIdentifier));
                            }
                        }
                    }
                    this.NotificationHandlerCounters.CountersAdded(counters);
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Exception while deserializing SN from database: {0}",
                    e.ToString());
            }
            watch.Stop();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Deserialize finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Connects the inventory manager named in the database. The container is first asked for
        /// the client with the configured endpoint name, and later uses go through the
        /// InventoryManager property. The ping loop retries every 50 ms with no limit, so
        /// construction waits until the server answers.
        /// </summary>
        private void InitInventoryManager()
        {
            var result = new MethodResult();
            result.Clear();
            Belrobex_Component im = this.Database.GetConfiguredInventoryManager(ref result);
            if (im != null)
            {
                IoContainer.Container.GetInstanceOf<IWCFInventoryManager>(new Dictionary<string, object>()
                {
                    {"endpointName", im.Comp_WCF_ClientEndPointName}
                });
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connecting inventory manager.");
                do
                {
                    this.InventoryManager.PingExtended(this.guid, out result);
                    Thread.Sleep(50);
                } while (!result.Success);
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connected inventory manager.");
            }
            else
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "No inventory manager configured.");
            }
        }
        /// <summary>
        /// Connects the network configurator the same way as the inventory manager, then subscribes
        /// to all changes on all nodes. Its change events are only hooked up when the client is the
        /// concrete WCF proxy type.
        /// </summary>
        private void InitNetworkConfigurator()
        {
            var result = new MethodResult();
            result.Clear();
            Belrobex_Component nm = this.Database.GetConfiguredNetWorkConfigurator(ref result);
            if (nm != null)
            {
                IoContainer.Container.GetInstanceOf<IWCFNetworkConfigurator>(new Dictionary<string, object>()
                {
                    {"endpointName", nm.Comp_WCF_ClientEndPointName}
                });
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connecting network configurator.");
                do
                {
                    this.NetworkConfigurator.Ping(this.guid, out result);
                    Thread.Sleep(50);
                } while (!result.Success);
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connected network configurator.");

                var proxy = NetworkConfigurator as WCFNetworkConfiguratorClient;
                if (proxy != null)
                {
                    // Each callback is wrapped and queued, so the handler runs later on the queue
                    // thread in arrival order, and the WCF callback thread returns at once.
                    proxy.ElementAddedEvent += ((address) => this.callbackQueue.Enqueue(new Action(() => NetworkConfigurator_ElementAddedEvent(address))));
                    proxy.ElementDeletedEvent += ((address) => this.callbackQueue.Enqueue(new Action(() => NetworkConfigurator_ElementDeletedEvent(address))));
                    proxy.ConnectionUpdatedEvent += ((address) => this.callbackQueue.Enqueue(new Action(() => NetworkConfigurator_ConnectionUpdatedEvent(address))));
                    proxy.ServiceUpdatedEvent += ((address) => this.callbackQueue.Enqueue(new Action(() => NetworkConfigurator_ServiceUpdatedEvent(address))));
                    proxy.ElementAddressChangedEvent += ((address) => this.callbackQueue.Enqueue(new Action(() => NetworkConfigurator_ElementAddressChangedEvent(address))));
                }

                NetworkConfigurator.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, this.trustedCookie, out result);
            }
            else
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "No network configurator configured.");
            }
        }
        /// <summary>
        /// Connects each configured element manager and stores it by component id, waiting on a 50
        /// ms ping loop until it answers. When the client is the concrete proxy, it gets Root and
        /// the factory so its own notifications can change the tree directly. Its
        /// configured-property event is handled straight away on the callback thread rather than
        /// queued. Two subscriptions cover structural changes and property changes on all nodes.
        /// </summary>
        private void DiscoverElementManagers()
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Known element managers: ");
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "-----------------");
            MethodResult result = MethodResult.OK;
            ICollection<Belrobex_Component> components = null;
            this.Database.GetConfiguredElementManagers(ref components, ref result);

            if (result.Success)
            {
                foreach (var component in components)
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "ElementManager {0} configured with WCF endpoint {1}", component.Comp_Name, component.Comp_WCF_ClientEndPointName);
                    IWCFElementManager elementManager = IoContainer.Container.GetInstanceOf<IWCFElementManager>(new Dictionary<string, object>()
                    {
                        { "endpointName", component.Comp_WCF_ClientEndPointName },
                    });
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connecting element manager {0}.", component.Comp_Name);
                    do
                    {
                        elementManager.Ping(this.guid, out result);
                        Thread.Sleep(50);
                    } while (!result.Success);
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connected element manager {0}.", component.Comp_Name);

                    var proxy = elementManager as WCFElementManagerClient;
                    if (proxy != null)
                    {
                        proxy.InitializeModelCallback(Root, networkElementFactory);
                        proxy.ConfiguredPropertyChangeEvent += ((address, data) => ModelNotifier_ConfiguredPropertyChangeEvent(address, data));
                    }

                    elementManager.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, false, this.trustedCookie, out result);
                    elementManager.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllPropertyChanges, false, this.trustedCookie, out result);

                    elementManagersById.Add(component.Comp_Id, elementManager);
                }
            }
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "-----------------");
        }
        /// <summary>
        /// Returns a new list on each call, so callers can enumerate it while managers are being
        /// added.
        /// </summary>
        internal List<IWCFElementManager> ElementManagers => new List<IWCFElementManager>(this.elementManagersById.Values);
        /// <summary>
        /// Returns null for an id that is not configured.
        /// </summary>
        public IWCFElementManager GetElementManager(int elementManagerId)
        {
            return this.elementManagersById.ContainsKey(elementManagerId) ? this.elementManagersById[elementManagerId] : null;
        }
        /// <summary>
        /// Connects each configured network monitor and stores it by component id. Its link,
        /// link-state and severity callbacks go through the callback queue. Three subscriptions
        /// cover link changes, link property changes and node property changes.
        /// </summary>
        private void DiscoverNetworkMonitors()
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Known network monitors: ");
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "-----------------");
            MethodResult result = MethodResult.OK;
            ICollection<Belrobex_Component> components = null;
            this.Database.GetConfiguredNetworkMonitors(ref components, ref result);

            if (result.Success)
            {
                foreach (var component in components)
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "NetworkMonitor {0} configured with WCF endpoint {1}", component.Comp_Name, component.Comp_WCF_ClientEndPointName);
                    IWCFNetworkMonitor networkMonitor = IoContainer.Container.GetInstanceOf<IWCFNetworkMonitor>(new Dictionary<string, object>()
                    {
                        { "endpointName", component.Comp_WCF_ClientEndPointName }
                    });
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connecting network monitor {0}.", component.Comp_Name);
                    do
                    {
                        networkMonitor.Ping(this.guid, out result);
                        Thread.Sleep(50);
                    } while (!result.Success);
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connected network monitor {0}.", component.Comp_Name);

                    var proxy = networkMonitor as WCFNetworkMonitorClient;
                    if (proxy != null)
                    {
                        proxy.LinkAddedEvent += ((linkData) => this.callbackQueue.Enqueue(new Action(() => NetworkMonitor_LinkAddedEvent(linkData))));
                        proxy.LinkDeletedEvent += ((address) => this.callbackQueue.Enqueue(new Action(() => NetworkMonitor_LinkDeletedEvent(address))));
                        proxy.AlarmStateChangedEvent += ((address, data) => this.callbackQueue.Enqueue(new Action(() => NetworkMonitor_AlarmStateChangedEvent(address, data))));
                        proxy.AlarmSeverityChangedEvent += ((address, data) => this.callbackQueue.Enqueue(new Action(() => NetworkMonitor_AlarmSeverityChangedEvent(address, data))));
                    }

                    networkMonitor.Subscribe(AllLinksAddress.CreateAllLinksAddress(), NotificationProfile.AllChanges, this.trustedCookie, out result);
                    networkMonitor.Subscribe(AllLinksAddress.CreateAllLinksAddress(), NotificationProfile.AllPropertyChanges, this.trustedCookie, out result);
                    networkMonitor.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllPropertyChanges, this.trustedCookie, out result);

                    networkMonitorsById.Add(component.Comp_Id, networkMonitor);
                }
            }
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "-----------------");
        }
        public List<IWCFNetworkMonitor> NetworkMonitors => new List<IWCFNetworkMonitor>(this.networkMonitorsById.Values);
        public IWCFNetworkMonitor GetNetworkMonitor(int networkMonitorId)
        {
            return this.networkMonitorsById.ContainsKey(networkMonitorId) ? this.networkMonitorsById[networkMonitorId] : null;
        }
        /// <summary>
        /// Connects each configured alarm server and prepares its state before subscribing. Its
        /// empty alarm table is created and its count published as 0. Only after that is the
        /// subscription made, and the mapping number assigned. Callbacks index alarms by the
        /// server's GUID, so the table has to exist before the subscription can deliver changes.
        /// </summary>
        private void DiscoverAlarmServers()
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Known alarm servers: ");
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "-----------------");
            MethodResult result = MethodResult.OK;
            ICollection<Belrobex_Component> components = null;
            this.Database.GetConfiguredAlarmServers(ref components, ref result);

            if (result.Success)
            {
                foreach (var component in components)
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "AlarmServer {0} configured with WCF endpoint {1}", component.Comp_Name, component.Comp_WCF_ClientEndPointName);
                    // Queued: the handler calls the alarm server back, which under Mono would wait for a reply on the
                    // very thread that runs the callback.
                    WCFAlarmServerClient alarmServer = new WCFAlarmServerQueuedCallbackClient(component.Comp_WCF_ClientEndPointName, string.Empty);
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connecting AlarmServer {0}.", component.Comp_Name);
                    do
                    {
                        alarmServer.Ping(this.guid, out result);
                        Thread.Sleep(50);
                    } while (!result.Success);
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Connected AlarmServer {0}.", component.Comp_Name);

                    alarms.Add(alarmServer.AlarmServerId, new ThreadsafeDictionary<ulong, IAlarm>());

                    alarmServer.AlarmChangesEvent += AlarmServer_AlarmChangesEvent;
                    this.UpdateAlarmCount(alarmServer.AlarmServerId);

                    alarmServer.Subscribe(SubscriptionProfile.AllChanges(), this.trustedCookie, out result);
                    this.CreateNewMappingAlarmServer(alarmServer);

                    alarmServers.Add(alarmServer);
                }
            }
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "-----------------");
        }
        /// <summary>
        /// Fills in the states of an element the model has just created. A node gets the element
        /// manager whose id equals its Number, a subscription to configured LineState changes, and
        /// its measured LineState and ConnectionState. Any IElement gets its measured alarm state.
        /// The result is reset before each read, so one failed read does not block the next.
        /// </summary>
        private void ModelNotifier_ElementAddedEvent(INetworkElement addedNetworkElement)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Element {0} added.", ((IAddressedElement)addedNetworkElement).GetElementAddress());

            Common.MethodResult result;
            INode networkNode = addedNetworkElement as INode;
            if (networkNode != null)
            {
                networkNode.ElementManager = GetElementManager(networkNode.Number);
                networkNode.ElementManager.SubscribeProperties(new List<Common.PropertyIdentifier> { new Common.PropertyIdentifier(typeof(LineState).Name) }, networkNode.GetElementAddress(), Common.NotificationProfile.ConfiguredPropertyChanges, false, this.trustedCookie, out result);
                var ls = this.GetPropertyData(networkNode, networkNode.GetElementAddress(), new Common.PropertyIdentifier(typeof(LineState).Name), Common.Selection.Measured, out result);
                if (result.Success)
                {
                    networkNode.LineState = (LineState.Values)ls.GetValue();
                }
                result = new Common.MethodResult();
                // Set ConnectionState by Element information
                var cs = this.GetPropertyData(networkNode, networkNode.GetElementAddress(), new Common.PropertyIdentifier(typeof (ConnectionState).Name), Common.Selection.Measured, out result);
                if (result.Success)
                {
                    networkNode.ConnectionState = (ConnectionState.Values) cs.GetValue();
                }
            }

            var networkElement = addedNetworkElement as IElement;
            if (networkElement != null)
            {
                result = new Common.MethodResult();
                var data = GetPropertyData(networkElement, networkElement.GetElementAddress(), new Common.PropertyIdentifier(typeof(AlarmStateProperty).Name),
                    Common.Selection.Measured, out result);
                if (result.Success)
                {
                    (addedNetworkElement as IElement).AlarmState = (AlarmStateProperty.Values) data.GetValue();
                }
            }
        }

        /// <summary>
        /// Chooses how to read a property. OMS proxy types go through the number-based overload,
        /// which returns the managed value. All other elements ask their own element manager with
        /// the requested selection.
        /// </summary>
        private PropertyData GetPropertyData(IElement element, Address address, Common.PropertyIdentifier propertyIdentifier,
            Common.Selection selection, out Common.MethodResult result)
        {
            PropertyData data;
            if (this.IsOms(element.Type))
            {
                data = GetPropertyData(element.Number, address, propertyIdentifier, out result);
            }
            else
            {
                data = element.ElementManager.GetPropertyValue(address, propertyIdentifier, selection,
                    this.trustedCookie, out result);
            }

            return data;
        }

        /// <summary>
        /// Removes the deleted element's SNMP rows, then its performance counters and those of all
        /// its descendants. The handler casts straight to IElement.
        /// </summary>
        private void ModelNotifier_ElementDeletedEvent(INetworkElement deletedNetworkElement)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Element {0} deleted.", ((IAddressedElement)deletedNetworkElement).GetElementAddress());
            IElement networkElement = deletedNetworkElement as IElement;
            networkElement.RemoveDataFromSnmpAgent();
            this.RemoveCounters(networkElement);
        }
        /// <summary>
        /// Applies a rename only when the address resolves to an INode in the tree; other addresses
        /// are ignored.
        /// </summary>
        private void ModelNotifier_ElementNameChangedEvent(Common.Address address, string newName)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Element {0} name changed to {1}.", address, newName);
            MethodResult result = new MethodResult();
            INode networkElement = Root.GetElement<INode>(address, ref result);

            if (result.Success)
            {
                networkElement.UpdateName(newName);
            }
        }
        /// <summary>
        /// Applies a configured-property change coming from an element manager. The handler picks
        /// by property name: AlarmStateProperty for any element, ConnectionState and LineState for
        /// nodes. Other property names and unresolved addresses are ignored.
        /// </summary>
        private void ModelNotifier_ConfiguredPropertyChangeEvent(Common.Address address, Common.PropertyData data)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "OnPropertyChanged.ModelNotifier_Configured: Address={0}, PropName={1}, Value={2}", address, data.PropertyName, data.GetValue());
            Common.MethodResult result = new Common.MethodResult();
            if (data.PropertyName == typeof(AlarmStateProperty).Name)
            {
                IElement networkElement = Root.GetElement<IElement>(address, ref result);
                if (result.Success)
                {
                    networkElement.AlarmState = (AlarmStateProperty.Values)data.GetValue();
                }
            }
            else if (data.PropertyName == typeof(ConnectionState).Name)
            {
                INode networkElement = Root.GetElement<INode>(address, ref result);
                if (result.Success)
                {
                    networkElement.ConnectionState = (ConnectionState.Values)data.GetValue();
                }
            }
            else if (data.PropertyName == typeof (LineState).Name)
            {
                var networkElement = Root.GetElement<INode>(address, ref result);
                if (result.Success)
                {
                    networkElement.LineState = (LineState.Values) data.GetValue();
                }
            }
        }
        /// <summary>
        /// Updates a link's alarm state; links not in the dictionary are ignored.
        /// </summary>
        private void NetworkMonitor_AlarmStateChangedEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Link {0} state changed, Value={1}", address, data.GetValue());
            if (links.ContainsKey(address))
            {
                links[address].AlarmState = (AlarmStateProperty.Values)data.GetValue();
            }
        }
        /// <summary>
        /// A severity change is routed by address type: service addresses update services and
        /// external LAN addresses update connections. Other types, and addresses that are not
        /// stored, are ignored.
        /// </summary>
        private void NetworkMonitor_AlarmSeverityChangedEvent(Address address, AlarmSeverity severity)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Element {0} state changed, Value={1}", address, severity);
            if (address.AddressType == AddressType.ServiceAddress)
            {
                if (services.ContainsKey(address))
                {
                    services[address].AlarmState = severity;
                }
            }
            else if (address.AddressType == AddressType.ExternalLanAddress)
            {
                if (connections.ContainsKey(address))
                {
                    connections[address].AlarmState = severity;
                }
            }
        }
        /// <summary>
        /// Removes the link's SNMP rows before dropping it from the dictionary; unknown addresses
        /// do nothing.
        /// </summary>
        private void NetworkMonitor_LinkDeletedEvent(LinkAddress linkAddress)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Link {0} deleted.", linkAddress);

            if (this.links.ContainsKey(linkAddress))
            {
                this.links[linkAddress].RemoveDataFromSnmpAgent();
                this.links.Remove(linkAddress);
            }
        }
        /// <summary>
        /// Only the address is taken from the callback's link data. The full data is fetched from
        /// the owning network monitor when that monitor is an OMS proxy, and from the network
        /// configurator otherwise. The received address then overwrites the fetched one. After the
        /// link is added, only non-OMS links get their initial alarm state from their monitor.
        /// </summary>
        private void NetworkMonitor_LinkAddedEvent(LinkData receivedLinkData)
        {
            MethodResult result = new MethodResult();

            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Searching for linkdata with address {0}",
                receivedLinkData?.LinkAddress);
            var linkData = new LinkData();

            var nm = GetNetworkMonitor(receivedLinkData.LinkAddress.Number);

            if (nm.IsOmsProxy(out result)) 
            {
                linkData = nm.GetLink(receivedLinkData.LinkAddress,
                    this.trustedCookie, out result);
            }
            else
            {
                linkData = NetworkConfigurator.GetLink(receivedLinkData.LinkAddress,
                    this.trustedCookie, out result);
            }
            linkData.LinkAddress = receivedLinkData.LinkAddress;

            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Link {0} added.", linkData.LinkAddress);

            var link = AddNewLink(linkData, ref result);

            if (!nm.IsOmsProxy(out result))
            {
                var state = link.NetworkMonitor.GetLinkState(linkData.LinkAddress, this.trustedCookie, out result);
                if (result.Success)
                {
                    link.AlarmState = (AlarmStateProperty.Values)state.GetValue();
                }
            }
        }
        /// <summary>
        /// Applies one batch of alarm changes from a server. Deletions happen inside the loop in
        /// callback order. Additions and other changes are collected and fetched in two batched
        /// calls afterwards. Example: [Added 5, Changed 7, Deleted 9] removes 9 first, then calls
        /// RetrieveAlarms([5]) and RetrieveAlarms([7]).
        /// </summary>
        private void AlarmServer_AlarmChangesEvent(WCFAlarmServerClient sender, List<AlarmCallback> callbacks)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, $"Alarms changes : #{callbacks.Count}.");
            List<ulong> createdIds = new List<ulong>();
            List<ulong> changedIds = new List<ulong>();
            MethodResult result;
            foreach (AlarmCallback callback in callbacks)
            {
                if (callback.ChangeType == AlarmChangeType.AlarmDeleted)
                {
                    // Deletions of alarms that are not stored, or that come from a server without
                    // a table, are skipped quietly.
                    if (this.alarms.ContainsKey(sender.AlarmServerId) && this.alarms[sender.AlarmServerId].ContainsKey(callback.AlarmID))
                    {
                        IAlarm alarm = this.alarms[sender.AlarmServerId][callback.AlarmID];
                        this.alarms[sender.AlarmServerId].Remove(callback.AlarmID);
                        alarm?.RemoveDataFromSnmpAgent();
                        this.UpdateAlarmCount(sender.AlarmServerId);
                    }
                }
                else if (callback.ChangeType == AlarmChangeType.AlarmAdded)
                {
                    createdIds.Add(callback.AlarmID);
                }
                else
                {
                    changedIds.Add(callback.AlarmID);
                }
            }
            if (createdIds.Count != 0)
            {
                List<AlarmData> createdAlarms = sender.RetrieveAlarms(createdIds, this.trustedCookie, out result);
                if (result.Success)
                {
                    foreach (AlarmData alarmData in createdAlarms)
                    {
                        // New alarms carry the server's mapping number, so alarms from different
                        // servers get different SNMP row identities.
                        IAlarm alarm = new Alarm(alarmData, alarmServersMapping[sender.AlarmServerId]);
                        this.alarms[sender.AlarmServerId].Add(alarmData.AlarmId, alarm);
                        alarm.InitInSnmp();
                        this.UpdateAlarmCount(sender.AlarmServerId);
                    }
                }
            }
            if (changedIds.Count != 0)
            {
                List<AlarmData> alarmsToBeChanged = sender.RetrieveAlarms(changedIds, this.trustedCookie, out result);
                if (result.Success)
                {
                    foreach (AlarmData alarmData in alarmsToBeChanged)
                    {
                        if (alarms.ContainsKey(sender.AlarmServerId))
                        {
                            if (alarms[sender.AlarmServerId].ContainsKey(alarmData.AlarmId))
                            {
                                // A changed alarm keeps its Alarm object and only gets new
                                // AlarmData; ids not in the table are logged and otherwise
                                // skipped.
                                alarms[sender.AlarmServerId][alarmData.AlarmId].AlarmData = alarmData;
                            }
                            else
                            {
                                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, $"Could not find alarmId {alarmData.AlarmId} in alarmserverId {sender.AlarmServerId} in the current alarms. Alarmcode {alarmData.AlarmCode}, {alarmData.Text}");
                            }
                        }
                        else
                        {
                            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, $"Could not find alarmserverId {sender.AlarmServerId} in the current alarms");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a service or external LAN connection that the configurator reports as new. Its
        /// basic info is looked up by address, and a missing info only logs an error. Other address
        /// types are ignored.
        /// </summary>
        private void NetworkConfigurator_ElementAddedEvent(Address address)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "NC element {0} added.", address);
            MethodResult result;
            if (address.AddressType == AddressType.ServiceAddress)
            {
                ServiceBasicInfo service = NetworkConfigurator.GetServiceBasicInfoByAddress(address, out result);

                if (service != null)
                {
                    AddNewService(address, service, out result);
                }
                else
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Did not find the basic info for service on address. ", address);
                }
            }
            else if (address.AddressType == AddressType.ExternalLanAddress)
            {
                ConnectionBasicInfo connection = NetworkConfigurator.GetConnectionBasicInfoByAddress(address, out result);
                if (connection != null)
                {
                    AddNewConnection(address, connection, out result);
                }
                else
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Did not find the basic info for connection on address. ", address);
                }
            }
        }
        /// <summary>
        /// Deleted services and connections are matched by Id only, not by full address equality.
        /// Only the first stored address with that Id is removed, together with its SNMP rows.
        /// </summary>
        private void NetworkConfigurator_ElementDeletedEvent(Address address)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "NC element {0} deleted.", address);

            if (address.AddressType == AddressType.ServiceAddress)
            {
                var serviceAddress = services.Keys.FirstOrDefault(x => x.Id == address.Id);
                if (serviceAddress != null)
                {
                    services[serviceAddress].RemoveDataFromSnmpAgent();
                    services.Remove(serviceAddress);
                }
            }
            else if (address.AddressType == AddressType.ExternalLanAddress)
            {
                var connectionAddress = connections.Keys.FirstOrDefault(x => x.Id == address.Id);
                if (connectionAddress != null)
                {
                    this.connections[connectionAddress].RemoveDataFromSnmpAgent();
                    this.connections.Remove(connectionAddress);
                }
            }
        }

        /// <summary>
        /// Finds the connection by Id and moves it under the new address. The entry has to be
        /// removed and added again because the address is the dictionary key. The name and address
        /// on the object are replaced as well.
        /// </summary>
        private void NetworkConfigurator_ConnectionUpdatedEvent(Address address)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, $"Connection updated {address}");

            var connectionAddress = this.connections.Keys.FirstOrDefault(x => x.Id == address.Id);
            if (connectionAddress != null)
            {
                var conn = this.connections[connectionAddress];
                this.connections.Remove(connectionAddress);
                conn.Name = address.Name;
                conn.Address = address;
                this.connections.Add(address, conn);
            }
        }

        /// <summary>
        /// Same re-keying as for connections, for a service found by Id.
        /// </summary>
        private void NetworkConfigurator_ServiceUpdatedEvent(Address address)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, $"Service updated {address}");

            var serviceAddress = this.services.Keys.FirstOrDefault(x => x.Id == address.Id);
            if (serviceAddress != null)
            {
                var service = this.services[serviceAddress];
                this.services.Remove(serviceAddress);
                service.Name = address.Name;
                service.Address = address;
                this.services.Add(address, service);
            }
        }

        /// <summary>
        /// Unlike the Id-based handlers, the link is looked up by full address equality. Its name
        /// and link address are then refreshed and it is stored again under the same key. The cast
        /// requires the event's address to be a LinkAddress.
        /// </summary>
        private void NetworkConfigurator_ElementAddressChangedEvent(Address address)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, $"Link updated {address}");
            ILink link = null;
            this.links.TryGetValue(address, out link);
            if (link != null)
            {
                this.links.Remove(address);
                link.Name = address.Name;
                link.LinkData.LinkAddress = (LinkAddress)address;
                this.links.Add(address, link);
            }
        }

        /// <summary>
        /// Forwards the profile to the counter notification handler, and the cookie is not checked.
        /// Any exception becomes an unknownException error in the result rather than being thrown
        /// to the WCF caller.
        /// </summary>
        public override void Subscribe(Common.NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Subscribe({0} profile)", profile);
            Stopwatch watch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                this.NotificationHandlerCounters.ChangeSubscription(profile, Common.SubscriptionType.Subscribe);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new Common.SNMethodResult(Common.SNErrorCode.unknownException, e.ToString()));
            }

            watch.Stop();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Subscribe finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Mirror of Subscribe for removing a counter notification profile.
        /// </summary>
        public override void Unsubscribe(Common.NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Unsubscribe({0} profile)", profile);
            Stopwatch watch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                this.NotificationHandlerCounters.ChangeSubscription(profile, Common.SubscriptionType.Unsubscribe);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new Common.SNMethodResult(Common.SNErrorCode.unknownException, e.ToString()));
            }

            watch.Stop();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Unsubscribe finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Flattens every manager's counters into CounterData entries that carry the database id,
        /// the full identifier and the description.
        /// </summary>
        public override List<CounterData> GetAllCounters(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "GetAllCounters()");
            Stopwatch watch = Stopwatch.StartNew();
            result = MethodResult.OK;
            var counters = new List<CounterData>();

            try
            {
                foreach (var propertyIdentifiers in this.performanceCounters.Values)
                {
                    foreach (FullPropertyIdentifier fullPropertyIdentifier in propertyIdentifiers.Keys)
                    {
                        counters.Add(new CounterData(propertyIdentifiers[fullPropertyIdentifier].DatabaseId, fullPropertyIdentifier, propertyIdentifiers[fullPropertyIdentifier].Description));
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new Common.SNMethodResult(Common.SNErrorCode.unknownException, e.ToString()));
            }

            watch.Stop();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "GetAllCounters finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
            return counters;
        }
        /// <summary>
        /// Stores new counters. The loop stops at the first counter whose element cannot be found,
        /// and counters already saved stay saved. Each counter is saved to the database first. Only
        /// after a successful save is it registered in SNMP and grouped under its element manager,
        /// and its new DatabaseId is copied back into the caller's CounterData. Subscribers are
        /// told only when every counter succeeded.
        /// </summary>
        public override void AddCounters(List<CounterData> counters, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "AddCounters({0} elements)", counters.Count);
            Stopwatch watch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                foreach (var counter in counters)
                {
                    IElement element = this.root.GetElement<IElement>(counter.FullPropertyIdentifier.ElementAddress, ref result);
                    if (!result.Success)
                    {
                        break;
                    }

                    IPerformanceCounter performanceCounter = new PerformanceCounter(element, counter.FullPropertyIdentifier.Property, counter.ExtraData);
                    performanceCounter.Serialize(this.Database, -1, ref result);
                    if (result.Success)
                    {
                        performanceCounter.InitInSnmp();
                        counter.DatabaseId = performanceCounter.DatabaseId;

                        if (!this.performanceCounters.ContainsKey(element.ElementManager))
                        {
                            this.performanceCounters.Add(element.ElementManager, new ThreadsafeDictionary<FullPropertyIdentifier, IPerformanceCounter>());
                        }
                        this.performanceCounters[element.ElementManager].Add(counter.FullPropertyIdentifier, performanceCounter);
                    }
                }
                if (result.Success)
                {
                    this.NotificationHandlerCounters.CountersAdded(counters);
                }

                // Forces the next SNMP request to refresh the counters; the reset also happens
                // when some counters failed.
                this.CounterTimeStamp = DateTime.MinValue;
            }

            catch (Exception e)
            {
                result.AddErrorCode(new Common.SNMethodResult(Common.SNErrorCode.unknownException, e.ToString()));
            }

            watch.Stop();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "AddCounters finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Deletes each counter from the database before removing it from SNMP and the collection.
        /// A database failure therefore leaves it visible. Counters that are not registered are
        /// skipped quietly, and an unknown element stops the loop. The RemoveCounters(IElement)
        /// overload calls this with a null cookie.
        /// </summary>
        public override void RemoveCounters(List<CounterData> counters, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "RemoveCounters({0} elements)", counters.Count);
            Stopwatch watch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                foreach (var counter in counters)
                {
                    IElement element = this.root.GetElement<IElement>(counter.FullPropertyIdentifier.ElementAddress, ref result);
                    if (!result.Success)
                    {
                        break;
                    }

                    if (this.performanceCounters.ContainsKey(element.ElementManager) &&
                        this.performanceCounters[element.ElementManager].ContainsKey(counter.FullPropertyIdentifier))
                    {
                        this.performanceCounters[element.ElementManager][counter.FullPropertyIdentifier].Unserialize(this.Database, -1, ref result);
                        if (result.Success)
                        {
                            this.performanceCounters[element.ElementManager][counter.FullPropertyIdentifier].RemoveDataFromSnmpAgent();
                            this.performanceCounters[element.ElementManager].Remove(counter.FullPropertyIdentifier);
                        }
                    }
                }

                if (result.Success)
                {
                    this.NotificationHandlerCounters.CountersRemoved(counters);
                }
            }

            catch (Exception e)
            {
                result.AddErrorCode(new Common.SNMethodResult(Common.SNErrorCode.unknownException, e.ToString()));
            }

            watch.Stop();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "RemoveCounters finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Before startup has finished, the caller gets snmpNorthboundNotFullyStarted. After that,
        /// a caller that has a callback channel is pinged back and registered under its guid for
        /// static notifications. A failed ping-back becomes callbackFailed, and a caller without a
        /// channel simply gets OK.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                if (!this.started)
                {
                    result.AddErrorCode(new Common.SNMethodResult(Common.SNErrorCode.snmpNorthboundNotFullyStarted));
                }
                else
                {
                    var callback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFSNMPNorthboundCallback>();
                    if (callback != null)
                    {
                        try
                        {
                            callback.PingCallback();
                            NotificationHandler<IWCFSNMPNorthboundCallback>.AddStaticClient(callback, guid);
                        }
                        catch (Exception e)
                        {
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, "PingCallback failed {0}",
                                e.ToString());
                            result.AddErrorCode(new Common.WCFMethodResult(Common.WCFErrorCode.callbackFailed));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new Common.SNMethodResult(Common.SNErrorCode.unknownException, e.ToString()));
            }
        }
        /// <summary>
        /// Stopping is disposal; the result is always OK.
        /// </summary>
        public override void Stop(out MethodResult result)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Disposing");
            result = MethodResult.OK;
            this.Dispose();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Disposed");
        }
        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
        }
        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            return string.Empty;
        }
        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
        }
        /// <summary>
        /// Pings every dependent server and records failures in result. Alarm servers are also
        /// tracked for reachability. On the first failed check, all of that server's alarms are
        /// removed from SNMP and it is marked unreachable. On the first successful check after
        /// that, it is subscribed again and fully resynchronised. Example: fail, fail, succeed →
        /// alarms cleared once, left alone once, then reloaded.
        /// </summary>
        public override void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();

            this.PingServer(this.InventoryManager, "IM", ref result);
            this.PingServer(this.NetworkConfigurator, "NC", ref result);

            foreach (var key in this.elementManagersById.Keys)
            {
                this.PingServer(this.elementManagersById[key], $"EM {key}", ref result);
            }

            foreach (var key in this.networkMonitorsById.Keys)
            {
                this.PingServer(this.networkMonitorsById[key], $"NM {key}", ref result);
            }

            foreach (var server in this.alarmServers)
            {
                var serverResult = new MethodResult();
                this.PingServer(server, "AlarmServer", ref serverResult);
                if (serverResult.Success)
                {
                    if (this.unreachableAlarmServers.Contains(server.AlarmServerId))
                    {
                        server.Subscribe(SubscriptionProfile.AllChanges(), this.trustedCookie, out result);
                        this.SynchroniseAlarms(server);
                        this.unreachableAlarmServers.Remove(server.AlarmServerId);
                    }
                }
                else
                {
                    // Only the alarm server's errors are merged into the overall result, which
                    // then drives the add-on state in DoFeedbackOfCheck.
                    result.AddErrorCode(serverResult.ErrorCodes);
                    if (!this.unreachableAlarmServers.Contains(server.AlarmServerId))
                    {
                        foreach (var alarm in this.alarms[server.AlarmServerId])
                        {
                            alarm.Value?.RemoveDataFromSnmpAgent();
                        }
                        this.alarms[server.AlarmServerId].Clear();
                        UpdateAlarmCount(server.AlarmServerId);
                        this.unreachableAlarmServers.Add(server.AlarmServerId);
                    }
                }
            }

            this.DoFeedbackOfCheck(result);
        }
        /// <summary>
        /// Shows the outcome of the connection check in the add-on state: normal with empty info on
        /// success, otherwise a translated general WCF error. When heartbeats are enabled, it also
        /// sends the heartbeat trap after every check.
        /// </summary>
        private void DoFeedbackOfCheck(MethodResult result)
        {
            if (result.Success)
            {
                this.addonState.Info = string.Empty;
                this.addonState.IsNormal = true;
            }
            else
            {
                this.addonState.Info = GuiTranslation.Translate("CommonErrorCodegeneralWCFException", ModuleType.Common, this.CultureInfo);
                this.addonState.IsNormal = false;
            }

            //heartbeat : send traps that are used to test the functionality of the watch dog
            if (this.HeartbeatEnabled)
            {
                this.SendTrap(XtranHeartbeatKey, new Dart.Snmp.Variable("1.3.6.1.4.1.31850"));
            }
        }
        /// <summary>
        /// Pings once, and on failure logs whether the callback or the call itself failed and pings
        /// again straight away. Errors are added to result only when the second ping also fails, so
        /// a single failure is logged but not reported.
        /// </summary>
        private void PingServer(IWCFPingable server, string serverName, ref MethodResult result)
        {
            MethodResult pingResult;
            server.Ping(this.guid, out pingResult);
            if (!pingResult.Success)
            {
                if (pingResult.Contains(Common.ErrorCode.ErrorDomain.Wcf, (int)Common.WCFErrorCode.callbackFailed))
                {
                    Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Error, "Callback {0} => NM failed", serverName);
                }
                else
                {
                    Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Error, "Communication NM => {0} failed", serverName);
                }
                pingResult.Clear();
                server.Ping(this.guid, out pingResult);
                if (pingResult.Success)
                {
                    Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Error, "Restored communication NM => {0}", serverName);
                }
                else
                {
                    result.AddErrorCode(pingResult.ErrorCodes);
                }
            }
            else
            {
                Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Debug, "Communication NM => {0} OK", serverName);
            }
        }
        /// <summary>
        /// Passes the trace request to the tracer. An exception is returned as its text instead of
        /// being thrown.
        /// </summary>
        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
            Stopwatch watch = Stopwatch.StartNew();

            string result;
            try
            {
                result = this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception e)
            {
                result = e.ToString();
            }
            watch.Stop();
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Information, "Trace() -> {0}. Time = {1}", result, watch.ElapsedMilliseconds);

            return result;
        }
        /// <summary>
        /// Writes one row into an SNMP table. Nothing is written unless data has exactly one entry
        /// per column, and a null entry leaves that column out. Example: three columns with ["a",
        /// null, "c"] store two variables under row rowIndex. Assigning through the indexer
        /// replaces any earlier value in the same cell.
        /// </summary>
        public virtual void AddRowToSNMPTable(string tableName, string rowIndex, string[] data)
        {
            MibNode[] columnTable = snmpAgent.GetMibTableColumns(tableName);
            if (data.Length == columnTable.Length)
            {
                for (int i = 0; i < columnTable.Length; i++)
                {
                    if (data[i] != null)
                    {
                        Variable v = new Variable(columnTable[i], data[i], rowIndex);
                        lock (this.snmpAgent)
                        {
                            this.snmpAgent.Variables[v.Id] = v;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a scalar variable for a MIB key; it uses Add, so it is called once per key at
        /// setup, and later changes go through ChangeValueInSNMP.
        /// </summary>
        public void AddVariableToSNMPTable(string valueKey, string data)
        {
            Variable v = new Variable(this.snmpAgent.Mib[valueKey], data);
            lock (this.snmpAgent)
            {
                this.snmpAgent.Variables.Add(v);
            }
        }
        /// <summary>
        /// Removes every cell of a row by building column OID + "." + rowIndex, for example column
        /// OID X and row "4" gives "X.4".
        /// </summary>
        public virtual void RemoveRowFromSNMPTable(string tableName, string rowIndex)
        {
            MibNode[] columnTable = snmpAgent.GetMibTableColumns(tableName);
            foreach (MibNode column in columnTable)
            {
                lock (this.snmpAgent)
                {
                    this.snmpAgent.Variables.Remove(column.Oid + "." + rowIndex);
                }
            }
        }
        /// <summary>
        /// Replaces a table cell only when the cell exists and its current text differs from data,
        /// and returns true only then. A missing cell, an unchanged value or an exception returns
        /// false. DoUpdateAndSendTrap uses that false to avoid sending traps for nothing.
        /// </summary>
        public bool ChangeValueInSNMPTable(string valueKey, string rowIndex, string data)
        {
            try
            {
                Variable variable = new Variable(this.snmpAgent.Mib[valueKey], data, rowIndex);
                lock (this.snmpAgent)
                {
                    if (this.snmpAgent.Variables[variable.Id] != null && this.snmpAgent.Variables[variable.Id].Value.ToString() != data) // to prevent sending updates unnecessarily
                    {
                        this.snmpAgent.Variables[variable.Id] = variable;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Exception while changing {0} to {1} : {2}",
                    valueKey, data, e.ToString());
            }

            return false;
        }
        /// <summary>
        /// Replaces a scalar by its node's IID when the stored variable compares unequal to the new
        /// one; UpdateAlarmCount writes the alarm count through this.
        /// </summary>
        public void ChangeValueInSNMP(string valueKey, string data)
        {
            MibNode node = this.snmpAgent.Mib[valueKey];
            Variable v = new Variable(node, data);

            lock (this.snmpAgent)
            {
                if (this.snmpAgent.Variables[node.GetIid()] != v)
                {
                    this.snmpAgent.Variables[node.GetIid()] = v;
                }
            }
        }
        /// <summary>
        /// Builds the OID of an element's id cell as the id column's OID plus "." plus the row
        /// index. The address is searched in the model tree first, then in connections, links and
        /// services. It returns an empty string for a null or unknown address, or when the column
        /// is not in the table. An empty table name makes GetOidOfColumn throw.
        /// </summary>
        public string GetIidOfIdColumn(Address elementAddress, ref MethodResult result)
        {
            if (elementAddress == null)
            {
                return string.Empty;
            }

            string tableName;
            string idColumnName;
            string identifier;

            IElement element = root.GetElement<IElement>(elementAddress, ref result);
            if (result.Success)
            {
                tableName = element.MibTableName;
                idColumnName = element.MibIdColumnName;
                identifier = element.RowIndex;
            }
            else if (this.connections.ContainsKey(elementAddress))
            {
                tableName = connections[elementAddress].MibTableName;
                idColumnName = connections[elementAddress].MibIdColumnName;
                identifier = connections[elementAddress].RowIndex;
            }
            else if (this.links.ContainsKey(elementAddress))
            {
                tableName = links[elementAddress].MibTableName;
                idColumnName = links[elementAddress].MibIdColumnName;
                identifier = links[elementAddress].RowIndex;
            }
            else if (this.services.ContainsKey(elementAddress))
            {
                tableName = services[elementAddress].MibTableName;
                idColumnName = services[elementAddress].MibIdColumnName;
                identifier = services[elementAddress].RowIndex;
            }
            else
            {
                return string.Empty;
            }

            string baseOid = this.GetOidOfColumn(tableName, idColumnName, ref result);

            if (string.Empty.Equals(baseOid))
            {
                return string.Empty;
            }

            return baseOid + "." + identifier;
        }
        /// <summary>
        /// Looks up the cell for column OID + "." + identifier under the agent lock. A miss returns
        /// null after an error log naming the table, column and identifier.
        /// </summary>
        public Variable GetVariable(string mibTableName, string mibIdColumnName, string identifier)
        {
            MethodResult result = new MethodResult();
            string columnName = GetOidOfColumn(mibTableName, mibIdColumnName, ref result);

            lock (this.snmpAgent)
            {
                if (this.snmpAgent.VariablesContainsKey(columnName + "." + identifier))
                {
                    return this.snmpAgent.Variables[columnName + "." + identifier];
                }
            }
            Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error,
                "Could not find variable " + columnName + "." + identifier + ". Was looking for mibtableName " + mibTableName + " and column "
                + mibIdColumnName + " with identifier " + identifier);

            return null;
        }
        /// <summary>
        /// Sends a v2 trap, or v3 when SNMPv3 is on, to every manager endpoint. The trap takes the
        /// MIB node's OID and description and the agent's uptime. With v3 it is sent as the
        /// read-only "user" account. Nothing is sent before startup completes or after disposal.
        /// </summary>
        public void SendTrap(string trapName, List<Variable> variables)
        {
            if (this.started)
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Debug, "Send trap " + trapName);
                MibNode node = this.snmpAgent.Mib[trapName];
                Trap2Message trap = new Trap2Message(node.Oid, node.Description, this.snmpAgent.SysUpTime);

                if (this.SnmpV3Enabled)
                {
                    trap.Version = SnmpVersion.Ver3;
                    trap.Security.User = this.securityUser;
                }

                variables.ForEach(x => trap.Variables.Add(x));
                foreach (var endpoint in this.endPoints)
                {
                    this.snmpAgent.Send(trap, endpoint);
                }
            }
        }
        public void SendTrap(string trapName, Variable variable)
        {
            this.SendTrap(trapName, new List<Dart.Snmp.Variable> { variable });
        }
        /// <summary>
        /// The trap variables are built only after the cell has actually changed, so the getter
        /// sees the new value. No trap is sent when the value is unchanged or the cell is missing.
        /// </summary>
        public void DoUpdateAndSendTrap(string key, string value, string rowIndex, string trapName, Func<List<Variable>> getterVariables)
        {
            if (ChangeValueInSNMPTable(key, rowIndex, value))
            {
                var variables = getterVariables();
                this.SendTrap(trapName, variables);
            }
        }

        public bool IsOms(string type)
        {
            return this.omsLoadedTypes.ContainsKey(type);
        }
        /// <summary>
        /// Asks the element manager with id number for both managed and discovered values of one
        /// property and returns the first managed value. It returns null when there are none.
        /// </summary>
        public PropertyData GetPropertyData(int number, Address address, PropertyIdentifier property, out MethodResult result)
        {
            List<PropertyData> managedPropertyDatas;
            List<PropertyData> discoveredPropertyDatas;
            this.GetElementManager(number).GetBothPropertyValues(address, new List<PropertyIdentifier> {property}, out managedPropertyDatas, out discoveredPropertyDatas, this.trustedCookie, out result);
            if (managedPropertyDatas == null)
            {
                return null;
            }
            return managedPropertyDatas.FirstOrDefault();
        }
        /// <summary>
        /// Reads an integer setting in this component's settings scope.
        /// </summary>
        public int GetAppSetting(string key, int defaultValue)
        {
            return this.AppSettings.GetSetting(key, defaultValue);
        }

        /// <summary>
        /// Gives each alarm server the next number after the current maximum. DefaultIfEmpty makes
        /// the first server get 1, the second 2, and so on.
        /// </summary>
        private void CreateNewMappingAlarmServer(WCFAlarmServerClient alarmServer)
        {
            int current = this.alarmServersMapping.Values.DefaultIfEmpty().Max();
            this.alarmServersMapping.Add(alarmServer.AlarmServerId, ++current);
        }
        /// <summary>
        /// Creates the link's SNMP rows, ties it to the network monitor whose id equals the link
        /// address Number, and stores it. The address type is set to LinkAddress before the non-OMS
        /// link is subscribed at the network configurator. OMS proxy links are not subscribed.
        /// </summary>
        private ILink AddNewLink(LinkData linkData, ref MethodResult result)
        {
            Link link = new Link(linkData);
            link.InitInSnmp();

            var nm = GetNetworkMonitor(linkData.LinkAddress.Number);

            link.NetworkMonitor = nm;
            links.Add(linkData.LinkAddress, link);
            var isOmsproxy = nm.IsOmsProxy(out result);
            linkData.LinkAddress.AddressType = AddressType.LinkAddress;
            if (!isOmsproxy)
            {
                this.SubscribeAddress(linkData.LinkAddress, ref result);
                if (!result.Success)
                {
                    Logging.Write(Common.KnownTracer.SNMPNorthbound, Common.TracingLevel.Error,
                    $"Could not not subscribe address of link {linkData?.LinkAddress}");
                }
            }
            return link;
        }
        /// <summary>
        /// Registers a connection in SNMP and stores it by address. Its alarm severity is read from
        /// the first non-OMS network monitor and becomes AlarmSeverity.None when there is no such
        /// monitor. The address is then subscribed at the network configurator.
        /// </summary>
        private void AddNewConnection(Address address, ConnectionBasicInfo connectionBasicInfo, out MethodResult result)
        {
            IConnection connection = new Connection(connectionBasicInfo);
            connection.InitInSnmp();
            connections.Add(address, connection);

            // Get alarm state 
            result = new MethodResult();
            var severity = this.GetFirstTXCareNetworkMonitor()?.GetState(address, this.trustedCookie, out result) ?? AlarmSeverity.None;
            if (result.Success)
            {
                connection.AlarmState = severity;
            }
            this.SubscribeAddress(address, ref result);
        }

        /// <summary>
        /// Returns the first network monitor, in dictionary order, that is not an OMS proxy, or
        /// null if every monitor is one.
        /// </summary>
        private IWCFNetworkMonitor GetFirstTXCareNetworkMonitor()
        {
            foreach (var c in networkMonitorsById)
            {
                MethodResult result;
                if (!c.Value.IsOmsProxy(out result))
                {
                    return c.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// The severity query uses the address the Service object reports. The dictionary key and
        /// the subscription use the address that was passed in.
        /// </summary>
        private void AddNewService(Address address, ServiceBasicInfo serviceBasicInfo, out MethodResult result)
        {
            IService service = new Service(serviceBasicInfo);
            service.InitInSnmp();
            services.Add(address, service);
            // Get alarm state 
            result = new MethodResult();
            var severity = this.GetFirstTXCareNetworkMonitor()?.GetState(service.Address, this.trustedCookie, out result) ?? AlarmSeverity.None;
            if (result.Success)
            {
                service.AlarmState = severity;
            }
            this.SubscribeAddress(address, ref result);
        }

        /// <summary>
        /// Subscribes a single address at the network configurator with the NoNotification profile.
        /// </summary>
        private void SubscribeAddress(Address address, ref MethodResult result)
        {
            NetworkConfigurator.Subscribe(address, NotificationProfile.NoNotification, this.trustedCookie, out result);
        }

        /// <summary>
        /// Returns the OID of a named column in a named MIB table. An empty name throws
        /// ArgumentException. A table without columns, or a column name that is not found, gives an
        /// empty string.
        /// </summary>
        private string GetOidOfColumn(string tableName, string columnName, ref MethodResult result)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Cannot find an OID for a empty tableName.");
                throw new ArgumentException("tablename does not exists", nameof(tableName));
            }

            var mibNodes = snmpAgent.GetMibTableColumns(tableName);
            if (mibNodes.Length == 0)
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Table " + tableName + " does not contain any columns");
                return string.Empty;
            }
            return mibNodes.FirstOrDefault(x => x.Name == columnName)?.Oid ?? string.Empty;
        }
        /// <summary>
        /// Writes the given server's alarm count into the single alarm-number scalar. With two
        /// servers holding 3 and 5 alarms, an update triggered by the first server sets the scalar
        /// to 3.
        /// </summary>
        private void UpdateAlarmCount(Guid alarmServerId)
        {
            this.ChangeValueInSNMP(XtranAlarmNumberKey, this.alarms[alarmServerId].Count.ToString());
        }
        /// <summary>
        /// Removes the counters of an element and its whole subtree, children first. Each element's
        /// counters are picked out by element address and removed through the public
        /// RemoveCounters, which handles the database, SNMP and subscribers. Failures are logged
        /// and do not stop the walk.
        /// </summary>
        private void RemoveCounters(IElement element)
        {
            MethodResult result = new MethodResult();
            var children = element.GetChildren(ref result).ToList();
            if (children.Any())
            {
                children.ForEach(vp => this.RemoveCounters(vp.Value as IElement));
            }

            List<CounterData> counters = new List<CounterData>();
            if (this.performanceCounters.ContainsKey(element.ElementManager))
            {
                counters.AddRange(this.performanceCounters[element.ElementManager].Where(pc => pc.Key.ElementAddress.Equals(element.GetElementAddress())).Select(pc => pc.Value.GetCounterData(pc.Key)));
                MethodResult removeResult;
                this.RemoveCounters(counters, null, out removeResult);
                if (!removeResult.Success)
                {
                    Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, $"Could not remove all counters from element {element}", removeResult);
                }
            }
        }
    }
}
