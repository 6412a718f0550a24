/*
 * Runs a network monitor as a WCF server: it keeps an in-memory tree of nodes, cards and ports
 * under one root, plus services, connections, protocols and measurements in dictionaries.
 * Construction connects to the log server, the alarm server, the inventory manager and the element
 * managers, pinging each until it answers. It then builds the tree from their data and starts a
 * background thread. Property-change events from element managers are queued, and that thread
 * hands them one at a time to the addressed element. Public operations check the cookie's trust
 * flag, turn exceptions into unknownException error codes and log their elapsed time.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using Devart.Data.Linq.Monitoring;
using BELROBEX;
using Microsoft.Practices.ObjectBuilder2;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.IocContainer;
using Quavanex.Linq;
using BELROBEX.Common.Extensions;
using BELROBEX.Links;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Implementation of the Network Monitor
    /// </summary>
    public class NetworkMonitor : WCFNetworkMonitorServer, IDisposable, INetworkMonitor
    {   
        /// <summary>
        /// Name under which the thread manager creates, starts and stops the callback thread.
        /// StartHandleCallbacksThread and StopHandleCallbacksThread must both use this same key.
        /// </summary>
        private const string ThreadName = "Handle Callbacks";
        
        //we need to keep this as a member (references)
        NetworkElementFactory networkElementFactory = null;

        /// <summary>
        /// Connections keyed by connection id. AddConnection fills it, and GetMonitoredElement
        /// reads it for ExternalLanAddress addresses. Public through Connections, so callers share
        /// this live instance.
        /// </summary>
        private ThreadsafeDictionary<int, Connection> connections = new ThreadsafeDictionary<int, Connection>();
        /// <summary>
        /// Services keyed by the created service's id. AddService reuses an entry with the same id
        /// instead of creating a second service, and DeleteService removes the entry after a
        /// successful removal check.
        /// </summary>
        private ThreadsafeDictionary<int, Service> services = new ThreadsafeDictionary<int, Service>();
        /// <summary>
        /// Protocols keyed by the created protocol address id. GetMonitoredElement reads it for
        /// ProtocolAddress addresses, by id or by scanning names.
        /// </summary>
        private ThreadsafeDictionary<int, BELROBEX.NetworkMonitor.Protocol.IProtocol> protocols = new ThreadsafeDictionary<int, BELROBEX.NetworkMonitor.Protocol.IProtocol>();

        /// <summary>
        /// Becomes true only as the last step of Init and false again at the start of Dispose.
        /// While it is false, Ping answers networkMonitorNotFullyStarted.
        /// </summary>
        private bool started = false;
        /// <summary>
        /// Set by Deserialize, which only NetworkConfiguratorStarted triggers. Until that has run
        /// once, Ping answers networkMonitorNotFullyDeserialized even after construction has
        /// finished.
        /// </summary>
        private bool deserialized = false;
        /// <summary>
        /// Root of the in-memory network tree. GetMonitoredElement and the group and link providers
        /// resolve node, card and port addresses beneath it.
        /// </summary>
        private INetworkElement root = new NetworkElement();
        /// <summary>
        /// Used only by Trace to answer debugging queries against this instance.
        /// </summary>
        private TraceListener<NetworkMonitor> tracer = new TraceListener<NetworkMonitor>();
        /// <summary>
        /// Element manager clients keyed by component id, filled either by DiscoverElementManagers
        /// or by StubElementManagers. SynchroniseModel and the element-added handler look managers
        /// up here, and Dispose disposes every value.
        /// </summary>
        private Dictionary<int, IWCFElementManager> elementManagersById = new Dictionary<int, IWCFElementManager>();
        private IWCFLogServer logServer;
        /// <summary>
        /// Stays -1 until Init copies the startup id. Init assigns it before anything reads
        /// AppSettings, so the lazily cached settings receive the real id as their default
        /// component id.
        /// </summary>
        private int id = -1;
        private ServiceFactory serviceFactory;
        private BELROBEX.NetworkMonitor.Protocol.ProtocolFactory protocolFactory;
        /// <summary>
        /// Turned on in Init only when the DbMonitor app setting reads "True"; otherwise it stays
        /// inactive.
        /// </summary>
        private LinqMonitor linqMonitor = new LinqMonitor();
        private MeasurementFactory measurementFactory;
        /// <summary>
        /// Measurements keyed by name, not by address id. GetMeasurement therefore needs an address
        /// that carries a name.
        /// </summary>
        private ThreadsafeDictionary<string, IMeasurement> measurements = new ThreadsafeDictionary<string, IMeasurement>();
        /// <summary>
        /// Filled by the two element-manager property-change handlers and drained by Run on the
        /// callback thread. A concurrent queue lets the WCF event threads and the consumer thread
        /// share it without extra locking here.
        /// </summary>
        private ConcurrentQueue<PropertyCallbackData> propertyCallbacks = new ConcurrentQueue<PropertyCallbackData>();
        /// <summary>
        /// Raised by PingServer whenever a first ping fails, and cleared during Dispose. Created in
        /// Init with the alarm server resolved at that time.
        /// </summary>
        private WCFCommunicationAlarmState wcfCommunicationAlarmState;
        /// <summary>
        /// Created fresh for each instance in Init. It is the identity sent with every ping to the
        /// log server, alarm server, inventory manager and element managers.
        /// </summary>
        private Guid guid;
        /// <summary>
        /// Stop flag for the callback loop in Run. ShutdownHandleCallbacksThread sets it, and Run
        /// resets it to false when it starts.
        /// </summary>
        private bool stopThread = false;
        #region members we get trough the container
        /// <summary>
        /// Resolved from the container on every access rather than cached. Each call may therefore
        /// return whatever instance the container hands out at that moment.
        /// </summary>
        public IConfigDbAccess Database
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            }
        }        
        
        /// <summary>
        /// Backing field for the AppSettings property. It stays null until the first read of that
        /// property fills it.
        /// </summary>
        private IAppSettings appSettings;
        #endregion

        //all of these can be obtained through the container
        #region public properties
        public Cookie TrustedCookie { get; private set; }
        
        /// <summary>
        /// Resolved from the container on every access. InitAlarmServer resolves it once with an
        /// endpoint name, and later reads, including those in Dispose and CheckWCFConnections, go
        /// through the container again.
        /// </summary>
        public IWCFAlarmServer AlarmServer
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IWCFAlarmServer>();
            }
        }
        
        /// <summary>
        /// Set once in Init, either from the startup parameters or by InitInventoryManager. It
        /// stays null when neither supplies one; PingServer skips null, but SynchroniseModel calls
        /// it directly.
        /// </summary>
        public IWCFInventoryManager InventoryManager { get; private set; }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it affect what
        /// GetMonitoredElement and the connection operations see.
        /// </summary>
        public ThreadsafeDictionary<int, Connection> Connections
        {
            get
            {
                return connections;
            }            
        }
        
        public INMStateNotificationHandler StateNotificationHandler
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<INMStateNotificationHandler>();
            }
        }        

        public INMAssuranceNotificationHandler AssuranceNotificationHandler
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<INMAssuranceNotificationHandler>();
            }
        }

        /// <summary>
        /// Returns the live measurement dictionary. DeleteMeasurement and GetMeasurement check keys
        /// through this property but read entries through the field, and both are the same object.
        /// </summary>
        public ThreadsafeDictionary<string, IMeasurement> Measurements
        {
            get
            {
                return measurements;
            }
        }

        /// <summary>
        /// Read from settings on each access, with 5 used when the key is absent. ReadSettings logs
        /// it at startup, and GetMaxMeasurementsPerNode returns it to clients.
        /// </summary>
        public int MaxMeasurementsPerNode
        {
            get
            {
                return AppSettings.GetSetting<int>("MaxMeasurementsPerNode", 5);
            }
        }

        private IThreadManager ThreadManager
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IThreadManager>();
            }
        }

        /// <summary>
        /// Stays null unless this instance is the first configured network monitor, or after
        /// Dispose clears it. Every group operation and both model handlers check for null before
        /// using it.
        /// </summary>
        private IGroupManager GroupManager { get; set; }

        /// <summary>
        /// Resolved from the container on every access. InitLinkManager resolves it once with its
        /// provider and component id, and the link operations resolve it again here.
        /// </summary>
        private ILinkManager LinkManager
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<ILinkManager>();
            }
        }

        /// <summary>
        /// Cached after the first read. DefaultComponentId is set to this monitor's id only on that
        /// first read, so later changes to id would not reach the cached settings.
        /// </summary>
        public IAppSettings AppSettings
        {
            get
            {
                if (appSettings == null)
                {
                    appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>();
                    appSettings.DefaultComponentId = id;
                }
                return appSettings;
            }
        }
        
        #endregion
        /// <summary>
        /// Convenience constructor that fills only the id. Every other startup parameter stays
        /// null, so Init looks up and connects to the real log server, alarm server, inventory
        /// manager and element managers.
        /// </summary>
        public NetworkMonitor(int id)
        {
            NetworkMonitorStartupParameters parameters = new NetworkMonitorStartupParameters
            {
                Id = id
            };
            this.Init(parameters);
        }

        /// <summary>
        /// Caller-supplied parameters may provide the servers, factories and element managers. Init
        /// uses each one that is set and falls back to configured or default ones for the rest.
        /// </summary>
        public NetworkMonitor(NetworkMonitorStartupParameters startupParameters)
        {
            this.Init(startupParameters);
        }

        /// <summary>
        /// Startup runs in a fixed order: connect to the servers, load the factories, hook the
        /// model notifier, register element managers, synchronise the model, set up the group and
        /// link managers, and start the callback thread. Later steps read state that earlier steps
        /// create, so the order must be kept.
        /// </summary>
        private void Init(NetworkMonitorStartupParameters startupParameters)
        {
            id = startupParameters.Id;
            // A new guid is created per construction, so two instances with the same id still ping
            // the other servers under different identities.
            guid = Guid.NewGuid();

            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Constructing NetworkMonitor with id {0} and Guid {1}.", id, guid);

            // The cache is enabled only while the model and configuration are loaded at startup.
            // The call near the end of Init disables it again.
            Quavanex.Linq.CacheManager.EnableCache(true);

            linqMonitor.IsActive = false;
            // The comparison is an exact, case-sensitive string match, so "true" or "TRUE" leaves
            // the database monitor off.
            if (AppConfig.Load().GetAppSetting("DbMonitor") == "True")
            {
                linqMonitor.IsActive = true;
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM: DbMonitor activated");
            }

            // Admin and trusted cookie used with the alarm server, both to register this monitor
            // as an alarm raiser and to unregister it in Dispose.
            TrustedCookie = new Cookie()
            {
                IsAdmin = true,
                IsTrusted = true,
            };

            // Only writes the id and the measurement limit to the debug log. Reading
            // MaxMeasurementsPerNode here is the first access to AppSettings, which caches it with
            // the id already set.
            this.ReadSettings();

            //initialise the log server
            if (startupParameters.LogServer == null)
            {
                // No log server was supplied, so the configured one is looked up and pinged until
                // it answers before startup continues.
                this.InitLogServer();
            }
            else
            {
                logServer = startupParameters.LogServer;
            }

            //initialise the alarm server
            if (startupParameters.AlarmServer == null)
            {
                // When an alarm server is supplied in the parameters it is not stored here; the
                // AlarmServer property still resolves one from the container.
                this.InitAlarmServer();
            }

            if (startupParameters.InventoryManager == null)
            {
                this.InitInventoryManager();
            }
            else
            {
                InventoryManager = startupParameters.InventoryManager;
            }

            // Must come after the alarm server is resolved, because the alarm state object
            // receives the current AlarmServer instance.
            wcfCommunicationAlarmState = new WCFCommunicationAlarmState(AlarmServer);

            // A supplied factory is used as it is; otherwise a new one is built. In both cases the
            // card, node and port type assemblies are loaded before SynchroniseModel asks the
            // factory to create children.
            networkElementFactory = startupParameters.Factory ?? new NetworkElementFactory();
            networkElementFactory.LoadAssemblies(TypeDestination.NetworkMonitorCard);
            networkElementFactory.LoadAssemblies(TypeDestination.NetworkMonitorNode);
            networkElementFactory.LoadAssemblies(TypeDestination.NetworkMonitorPort);

            // The service factory needs only the service assemblies. AddService later uses it to
            // create services by type.
            serviceFactory = startupParameters.ServiceFactory ?? new ServiceFactory();
            serviceFactory.LoadAssemblies(TypeDestination.NetworkMonitorService);

            // Protocol types are loaded here for AddProtocol, which creates protocols by the type
            // named in the wizard data.
            protocolFactory = startupParameters.ProtocolFactory ?? new BELROBEX.NetworkMonitor.Protocol.ProtocolFactory();
            protocolFactory.LoadAssemblies(TypeDestination.NetworkMonitorProtocol);

            // Measurement types are loaded for CreateMeasurement and for Deserialize, which both
            // build measurements through this factory.
            measurementFactory = startupParameters.MeasurementFactory ?? new MeasurementFactory();
            measurementFactory.LoadAssemblies(TypeDestination.NetworkMonitorMeasurement);

            // The notifier and its handlers are attached before element managers are registered
            // and the model is synchronised. Any add or delete notification raised while the tree
            // is filled therefore reaches the handlers below.
            Root.ModelNotifier = new ModelNotifier();
            Root.ModelNotifier.ElementAddedEvent += new ModelNotifier.ElementAddedDelegate(ModelNotifier_ElementAddedEvent);
            // The field root and the Root property refer to the same object, so both event hookups
            // use the same notifier.
            root.ModelNotifier.ElementDeletedEvent += new ModelNotifier.ElementDeletedDelegate(ModelNotifier_ElementDeletedEvent);

            // Without supplied element managers, the configured ones are discovered, pinged and
            // subscribed. With them, the given dictionary is copied in as it is.
            if (startupParameters.ElementManagers == null)
            {
                // Blocks until every configured element manager, apart from the one named
                // UnittestEM, answers a ping.
                this.DiscoverElementManagers();
            }
            else
            {
                // Supplied element managers are stored as they are, with no ping and no
                // subscriptions.
                this.StubElementManagers(startupParameters.ElementManagers);
            }

            //synch model

            this.SynchroniseModel();

            // Starts as OK and is passed by reference. The result of the lookup below is not
            // checked afterwards.
            MethodResult result = MethodResult.OK;
            ICollection<Belrobex_Component> netMons = new List<Belrobex_Component>();
            // Fills netMons with every configured network monitor component; its first entry
            // decides which instance owns the group manager.
            Database.GetConfiguredNetworkMonitors(ref netMons, ref result);

            // Only the first network monitor in the configured list gets a group manager. For
            // example, with configured ids 3 and 5, the instance with id 3 creates it and the one
            // with id 5 leaves GroupManager null.
            if (netMons.Count > 0 && netMons.First().Comp_Id == id)
            {
                //only the first network monitor needs the group manager
                this.InitGroupManager();
            }
            
            // Runs after the model has been synchronised. The endpoint provider it registers
            // resolves ports from Root when it is called, not when it is created.
            this.InitLinkManager();

            // Ends the caching window opened at the start of Init, once startup loading is done.
            Quavanex.Linq.CacheManager.DisableCache();

            // Add nodes (that are in no groups) to the min 'no-group' top level groups (homes)
            GroupManager?.AddNewNodesToRootGroups(Root.GetChildren<Node>(ref result).OfType<IGroupElement>().ToList());        

            // Started only after the model exists. Property changes that element managers report
            // earlier wait in the queue until this thread begins to drain it.
            this.StartHandleCallbacksThread();

            // Marks startup as complete, which lets Ping move on to its deserialisation check.
            started = true;
        }

        /// <summary>
        /// Only logs the monitor id and the configured measurement limit; no setting is stored
        /// here.
        /// </summary>
        private void ReadSettings()
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Reading settings for NM (id:{0})", id);
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Max measurements per Node = {0}", MaxMeasurementsPerNode);
        }

        /// <summary>
        /// Initialise the connection to the log server.
        /// </summary>
        private void InitLogServer()
        {
            // Filled by the database lookup and then reused as the output of each ping attempt.
            MethodResult result = new MethodResult();

            //lookup the configured log server
            Belrobex_Component logServerComp = Database.GetConfiguredLogServer(ref result);

            // A null component means no log server is configured. In that case logServer stays
            // null, LogHelper is not connected, and PingServer and Dispose skip it.
            if (logServerComp != null)
            {
                logServer = new WCFLogServerClient(logServerComp.Comp_WCF_ClientEndPointName);
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connecting log-server.");
                // Retries every 50 ms with no upper limit, so construction does not continue until
                // the log server answers a ping.
                do
                {
                    logServer.Ping(guid, out result);
                    Thread.Sleep(50);
                }
                while (!result.Success);
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connected log-server.");
                // LogHelper receives the client only after a ping has succeeded.
                LogHelper.LogClient = logServer;

            }
            else
            {
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Warning, "No log-server configured.");
            }
        }

        /// <summary>
        /// Initialise the connection to the alarm server.
        /// </summary>
        private void InitAlarmServer()
        {
            // Filled by the database lookup and then reused as the output of the ping and
            // registration calls.
            MethodResult result = new MethodResult();

            //lookup the configured alarm server
            Belrobex_Component alarmServerComp = Database.GetConfiguredAlarmServer(ref result);

            if (alarmServerComp != null)
            {
                // Resolving with the configured endpoint name lets the container build the client
                // for that endpoint. The returned instance is not kept; the AlarmServer property
                // resolves it again.
                IoContainer.Container.GetInstanceOf<IWCFAlarmServer>(new Dictionary<string, object>
                {
                    {"endpointName", alarmServerComp.Comp_WCF_ClientEndPointName}                    
                });
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connecting alarm-server.");
                // Same unbounded 50 ms ping loop as for the log server. Startup waits here until
                // the alarm server answers.
                do
                {
                    AlarmServer.Ping(guid, out result);
                    Thread.Sleep(50);
                }
                while (!result.Success);
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connected alarm-server.");

                // Registers this monitor's id as an alarm raiser. A failure is only logged, and
                // startup carries on.
                AlarmServer.RegisterAlarmRaiser(id, TrustedCookie, out result);

                if (!result.Success)
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Registration with alarm-server failed : {0}", result);
                }

            }
            else
            {
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Warning, "No alarm-server configured.");
            }
        }

        /// <summary>
        /// Initialise the connection to the Inventory Manager.
        /// </summary>
        private void InitInventoryManager()
        {
            // The result is cleared before the lookup, so only errors from the inventory manager
            // lookup and pings end up in it.
            MethodResult result = new MethodResult();
            result.Clear();

            //lookup the configured Inventory Manager
            Belrobex_Component inventoryManagerComp = Database.GetConfiguredInventoryManager(ref result);

            // A null component leaves InventoryManager null. SynchroniseModel, called later in
            // Init, uses it without a null check.
            if (inventoryManagerComp != null)
            {
                InventoryManager = new WCFInventoryManagerClient(inventoryManagerComp.Comp_WCF_ClientEndPointName);
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connecting inventory manager.");
                do
                {
                    // Uses PingExtended rather than Ping, retried every 50 ms until it succeeds.
                    InventoryManager.PingExtended(guid, out result);
                    Thread.Sleep(50);
                }
                while (!result.Success);
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connected inventory manager.");
            }
            else
            {
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Warning, "No inventory manager configured.");
            }
        }

        /// <summary>
        /// Resolves the group manager, gives it a number generator and an element provider, and
        /// initialises it with the app settings. The manager is published to GroupManager only at
        /// the end.
        /// </summary>
        private void InitGroupManager()
        {
            var groupManager = IoContainer.Container.GetInstanceOf<IGroupManager>();
            // The generator ignores its argument and returns this monitor's id for every group.
            groupManager.GroupFactory.GroupNumberGenerator = new GroupNumberGenerator((g) => { return id; });

            //address must be Node
            var groupElementProvider = new GroupElementProvider((address) =>
            {
                // Only node addresses resolve. Any other address type gives null, and so does a
                // node address that is not in the tree.
                if (address.AddressType == AddressType.NodeAddress)
                {
                    MethodResult tempResult = MethodResult.OK;
                    return Root.GetElement<Node>(address, ref tempResult);
                }
                return null;
            });

            MethodResult result;
            // The initialisation result is not checked; the manager is assigned to GroupManager
            // either way.
            groupManager.Init(AppSettings, groupElementProvider, out result);

            GroupManager = groupManager;
        }

        /// <summary>
        /// Registers the link manager with a provider that turns port addresses into ports of this
        /// model, and with this monitor's id.
        /// </summary>
        private void InitLinkManager()
        {
            var linkEndPointProvider = new LinkEndPointProvider((address) =>
            {
                // Only port addresses resolve to link endpoints. Every other address type yields
                // null.
                if (address.AddressType == AddressType.PortAddress)
                {
                    MethodResult result = MethodResult.OK;
                    return Root.GetElement<IPort>(address, ref result);
                }
                return null;
            });
            // The returned instance is discarded. The LinkManager property resolves it again from
            // the container on each use.
            IoContainer.Container.GetInstanceOf<ILinkManager>(new Dictionary<string, object>
                {
                    {"linkEndPointProvider", linkEndPointProvider },
                    {"componentId", id }
                });
        }

        /// <summary>
        /// Synchronises the in-memory model with the persisted model
        /// </summary>
        private void SynchroniseModel()
        {
            // Two passes: first the children of Root come from the inventory manager, then each
            // element manager supplies the cards and ports of its assigned nodes.
            MethodResult result;
            MethodResult tempResult = new MethodResult();
            // Asks the inventory manager for the measured data of the root's own address, using a
            // default cookie.
            NetworkElementData netmonChildren = InventoryManager.GetNetworkElement(Root.GetElementAddress(), Selection.Measured, new Cookie(), out result);

            // Creates the root's children, which include the nodes, from the inventory data.
            networkElementFactory.CreateChildren(netmonChildren, Root, ref tempResult);


            // Each pair maps an element manager id to the addresses of the nodes that manager
            // owns. The id must already be registered by discovery or stubbing, which Init does
            // before calling this method.
            foreach (var pair in InventoryManager.GetElementManagerNodeAssignment(new Cookie(), out result))
            {
                // Returns null for an id that is not in elementManagersById.
                IWCFElementManager elementManager = GetElementManager(pair.Key);

                foreach (var nodeAddress in pair.Value)
                {
                    // Cleared for each node, so an earlier failed lookup does not mark later
                    // lookups as failed.
                    tempResult.Clear();
                    // Nodes
                    var node = Root.GetElement<Node>(nodeAddress, ref tempResult);

                    if (tempResult.Success)
                    {
                        // Nodes that are not found in the tree are skipped, and they get no
                        // element manager.
                        node.ElementManager = elementManager;
                    }
                }

                // EM children = cards & ports for nodes on EM
                foreach (var netElementData in elementManager.GetChildren(pair.Value, new Cookie(), out result))
                {
                    // Each returned item describes one node. Its address is resolved as a Node so
                    // that its cards and ports are created under that node.
                    tempResult.Clear();
                    // A node address that is not in the tree leaves tempResult failed, and the
                    // data for that node is skipped.
                    INetworkElement parentElement = Root.GetElement<Node>(netElementData.ElementAddress, ref tempResult);

                    if (tempResult.Success)
                    {
                        networkElementFactory.CreateChildren(netElementData, parentElement, ref tempResult);
                    }
                }
            }
        }

        #region DISPOSE

        #region IDisposable
        /// <summary>
        /// Hidden from designers and IntelliSense. Dispose(bool) sets it after its first run, so
        /// later calls do nothing.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// we use dispose for proper container cleanup.
        /// </summary>
        /// <param name="disposing">true for explicit disposing, false for deconstructor calls</param>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls, for example from Stop and then again from
            // the container, do nothing.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    // Cleared first, so Ping reports not started while teardown runs.
                    started = false;
                    // Only sets the stop flag. The thread manager is disposed next, which handles
                    // the thread itself.
                    this.ShutdownHandleCallbacksThread();
                    ThreadManager.Dispose();
                    // Clears the WCF communication alarm before the alarm server connection is
                    // released further down.
                    wcfCommunicationAlarmState.Clear();
                    Root.Dispose();
                    if (logServer != null)
                    {
                        logServer.Dispose();
                    }
                    // Resolves the alarm server from the container again. It unregisters this
                    // monitor with the trusted cookie before disposing the client.
                    if (AlarmServer != null)
                    {
                        MethodResult result;
                        AlarmServer.UnregisterAlarmRaiser(TrustedCookie, out result);
                        AlarmServer.Dispose();
                    }

                    // Nothing to release when no inventory manager was configured or supplied.
                    if (InventoryManager != null)
                    {
                        InventoryManager.Dispose();
                    }

                    if (GroupManager != null)
                    {
                        GroupManager.Dispose();
                        // Cleared after disposal, so group operations made after shutdown return
                        // OK without doing anything.
                        GroupManager = null;
                    }

                    // Element manager clients are disposed last, whether they were discovered or
                    // supplied by StubElementManagers.
                    foreach (var item in elementManagersById.Values)
                    {
                        item.Dispose();
                    }
                }
                // Set even when disposing is false. In that case no managed resources are
                // released.
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Public disposal goes through Dispose(true), which releases the managed resources.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
        }
        #endregion
        #endregion

        #region NetworkMonitor

        /// <summary>
        /// Discovers which element managers are available to manage network models.
        /// </summary>
        private void DiscoverElementManagers()
        {
            // Reads the configured element managers, connects each client, and records it in
            // elementManagersById by component id.
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Known element managers: ");
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "-----------------");

            MethodResult result = MethodResult.OK;
            // Creates its own database access object instead of using the container-provided
            // Database property.
            ConfigDbAccess configDbAccess = new ConfigDbAccess();
            ICollection<Belrobex_Component> elementManagerComponents = null;
            // Get all element managers that are configured in the XTran management network
            configDbAccess.GetConfiguredElementManagers(ref elementManagerComponents, ref result);

            // When the lookup fails, no element manager is registered, and later node assignments
            // find none.
            if (result.Success)
            {
                foreach (Belrobex_Component elementManagerComponent in elementManagerComponents)
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, @"ElementManager {0} configured with WCF endpoint {1}", elementManagerComponent.Comp_Name, elementManagerComponent.Comp_WCF_ClientEndPointName);
                    //init the connection with the element manager

                    WCFElementManagerClient elementManager = new WCFElementManagerClient(elementManagerComponent.Comp_WCF_ClientEndPointName);
                    
                    // A component named UnittestEM is registered without being pinged or
                    // subscribed to. All other components go through the connect and subscribe
                    // steps.
                    if (!elementManagerComponent.Comp_Name.Equals("UnittestEM"))
                    {
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connecting element manager {0}.", elementManagerComponent.Comp_Name);
                        // Pings every 50 ms until the element manager answers, so discovery waits
                        // on each manager in turn.
                        do
                        {
                            elementManager.Ping(guid, out result);
                            Thread.Sleep(50);
                        }
                        while (!result.Success);
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Connected element manager {0}.", elementManagerComponent.Comp_Name);

                        //sync with the model on the element manager
                        elementManager.InitializeModelCallback(Root, networkElementFactory);

                        // Subscribe to create and delete updates on all Nodes
                        elementManager.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.CompositionChanges, false, new Cookie(), out result);
                        // Subscribe on configured property changes all Nodes
                        elementManager.ConfiguredPropertyChangeEvent += new WCFElementManagerClient.ConfiguredPropertyChangeDelegate(ModelNotifier_ConfiguredPropertyChangeEvent);

                        // Subscribe on measured property changed
                        elementManager.MeasuredPropertyChangeEvent += new WCFElementManagerClient.MeasuredPropertyChangeDelegate(ModelNotifier_MeasuredPropertyChangeEvent);
                        // Subscribe to Measurement state updates on all Nodes
                        elementManager.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.StateChanges, false, new Cookie(), out result);
                    }

                    // Registers the client, subscribed or not. Dictionary.Add throws on a
                    // duplicate component id, and that exception leaves Init.
                    elementManagersById.Add(elementManagerComponent.Comp_Id, elementManager);
                }
            }

            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, @"-----------------");
        }

        #endregion

        #region INetworkMonitorTest implementation
        /// <summary>
        /// Writes known element managers from test project to the network monitor.
        /// </summary>
        /// <param name="elementManagers">Available element managers.</param>
        public void StubElementManagers(Dictionary<int, IWCFElementManager> elementManagers)
        {
            // Replaces, rather than merges with, anything already registered. Entries are copied,
            // so later changes to the caller's dictionary are not seen.
            elementManagersById.Clear();
            foreach (var elementManagerId in elementManagers.Keys)
            {
                elementManagersById.Add(elementManagerId, elementManagers[elementManagerId]);
            }
        }
        #endregion

        #region INetworkMonitor implementation

        /// <summary>
        /// Returns the discovered element managers.
        /// </summary>
        internal List<IWCFElementManager> ElementManagers
        {
            // Returns a new list on each call, so callers can change it without touching the
            // registry.
            get { return new List<IWCFElementManager>(elementManagersById.Values); }
        }

        /// <summary>
        /// Gets the network element root in the model. The root element
        /// serves as a root for the in-memory network model tree.
        /// </summary>
        /// <value> An element providing the network element root.</value>
        /// <returns>A network element providing the network element root.</returns>
        public INetworkElement Root
        {
            get
            {
                return root;
            }
        }

        /// <summary>
        /// Gets an element manager from its unique identifier.
        /// </summary>
        /// <param name="elementManagerId">Element manager's unique identifier.</param>
        /// <returns>Element manager if exists, null otherwise.</returns>
        public IWCFElementManager GetElementManager(int elementManagerId)
        {
            // Returns null instead of throwing when the id is unknown. SynchroniseModel relies on
            // the id being registered.
            if (elementManagersById.ContainsKey(elementManagerId))
            {
                return elementManagersById[elementManagerId];
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup by a linear scan. With interface-typed operands, == compares references,
        /// so only the same client instance matches. Returns -1 when no entry holds it.
        /// </summary>
        public int GetElementManagerId(IWCFElementManager elementManager)
        {
            int result = -1;
            foreach (var pair in elementManagersById)
            {
                if (pair.Value == elementManager)
                {
                    result = pair.Key;
                    break;
                }
            }
            return result;
        }
        #endregion

        #region model notifier callback handlers
        /// <summary>
        /// Runs for each element added under Root. It links nodes to their element manager,
        /// subscribes ports to LinkState changes, and hands group elements to the group manager.
        /// </summary>
        private void ModelNotifier_ElementAddedEvent(INetworkElement addedNetworkElement)
        {
            MethodResult result = new MethodResult();

            // When a new Node element is added to the network monitors root element, the "owning" element manager
            // needs to be set on the new 'network monitor node element'.
            var n = root.GetElement<Node>(addedNetworkElement.GetElementAddress(), ref result);
            // Uses the node's Number as the key into elementManagersById. The manager is set only
            // when a node is found at that address and a manager with that key exists.
            if (n != null && result.Success && elementManagersById.ContainsKey(n.Number))
            {
                n.ElementManager = elementManagersById[n.Number];
            }

            // if added element is of type Port, we subscribe to property changed in order to get LinkState changes on the port (the Port is an end point 
            // in either an E-LAN or a P2P link).
            result.Clear();
            // The same address is tried as a Port. For a non-port element this lookup fails, and
            // the subscription step is skipped.
            var port = root.GetElement<Port>(addedNetworkElement.GetElementAddress(), ref result);

            if (result.Success)
            {
                // A port with no parent Node is not subscribed.
                Node parentNode = port.GetParent<Node>();
                if (parentNode != null)
                {
                    List<PropertyIdentifier> properties = new List<PropertyIdentifier>();
                    properties.Add(new PropertyIdentifier(typeof(LinkState).Name));
                    // Asks the parent node's element manager for state-change notifications on the
                    // port's LinkState property, identified by the LinkState type name.
                    parentNode.ElementManager.SubscribeProperties(properties, port.GetElementAddress(), NotificationProfile.StateChanges, false, new Cookie(), out result);
                }
            }

            // Add new group elements (nodes, links etc that are part of a group) to the right group.
            IGroupElement  groupElement = addedNetworkElement as IGroupElement;
            // Group elements go to the group manager. When there is none, which is the case on
            // every monitor except the first, this is only logged.
            if (groupElement != null)
            {
                if (GroupManager != null)
                {
                    GroupManager.GroupElementCreated(groupElement);
                }
                else
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, $"ModelNotifier_ElementAddedEvent : GroupManager is null, so cannot add element '{addedNetworkElement.GetElementAddress()}' to root groups.");
                }
            }
        }

        /// <summary>
        /// Counterpart of the added handler for deletions. It only removes group elements from
        /// their groups and does nothing for other element types.
        /// </summary>
        void ModelNotifier_ElementDeletedEvent(INetworkElement deletedNetworkElement)
        {            
            // Delete (remove) group elements from their owning group
            IGroupElement groupElement = deletedNetworkElement as IGroupElement;
            if (groupElement != null)
            {
                if (GroupManager != null)
                {
                    GroupManager.GroupElementDeleted(groupElement);
                }
                else
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, $"ModelNotifier_ElementDeletedEvent : GroupManager is null, so cannot delete element '{deletedNetworkElement.GetElementAddress()}' from its owning groups.");
                }
            }
        }

        /// <summary>
        /// Only queues the change. It is applied later on the callback thread, so the element
        /// manager's event returns without waiting for model updates.
        /// </summary>
        private void ModelNotifier_ConfiguredPropertyChangeEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "OnPropertyChanged.ModelNotifier_Configured: Address={0}, PropName={1}, RowIndex={2}", address, data.PropertyName, data.RowIndex);

            // NetMon should only receive configured state change for links from element manager.
            propertyCallbacks.Enqueue(new PropertyCallbackData(address, data, Selection.Configured));

        }

        /// <summary>
        /// Same queueing as the configured handler, with the callback marked as a measured
        /// selection.
        /// </summary>
        private void ModelNotifier_MeasuredPropertyChangeEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "OnPropertyChanged.ModelNotifier_Measured: Address={0}, PropName={1}, RowIndex={2}", address, data.PropertyName, data.RowIndex);

            // NetMon should only receive measured signal changes for PORTS from element manager.
            // For CARDS these are Rx/Tx Optical Power updates, and for LINKS these are BER and Bandwidth status updates.
            propertyCallbacks.Enqueue(new PropertyCallbackData(address, data, Selection.Measured));

        }
        #endregion

        #region property callback handler

        /// <summary>
        /// Resolves the element named in the callback through GetMonitoredElement and passes the
        /// change to it. A callback whose address no longer resolves is dropped silently.
        /// </summary>
        internal void HandlePropertyCallback(PropertyCallbackData callbackData)
        {
            MethodResult result = new MethodResult();

            IMonitoredElement element = this.GetMonitoredElement(callbackData.Address, ref result);

            if (result.Success)
            {
                element.OnPropertyChanged(callbackData.Address, callbackData.Data, callbackData.Selection);
            }
        }

        #endregion

        #region Callback Handler Thread

        /// <summary>
        /// Only sets the flag. Run notices it on its next loop check, which takes at most one
        /// callback plus the 10 ms sleep.
        /// </summary>
        public void ShutdownHandleCallbacksThread()
        {
            stopThread = true;
        }

        /// <summary>
        /// Registers Run as the thread body and ShutdownHandleCallbacksThread as its stop hook,
        /// with a 1000 ms shutdown timeout, then starts the thread. The create and start results
        /// are not checked.
        /// </summary>
        public void StartHandleCallbacksThread()
        {
            MethodResult methodResult = new MethodResult();
            // create and start handle callback thread

            int shutdownTimeOut = 1000;
            // The thread manager calls ShutdownHandleCallbacksThread when it needs the thread to
            // stop.
            ThreadManager.CreateThread(ThreadName, Run, ShutdownHandleCallbacksThread, shutdownTimeOut, ref methodResult);
            ThreadManager.StartThread(ThreadName, ref methodResult);
        }

        /// <summary>
        /// Stops the thread through the thread manager under the same ThreadName used at creation.
        /// </summary>
        public void StopHandleCallbacksThread()
        {
            MethodResult methodResult = new MethodResult();
            ThreadManager.StopThread(ThreadName, ref methodResult);
        }

        /// <summary>
        /// Resets the stop flag on entry, so the thread can be started again after an earlier
        /// shutdown.
        /// </summary>
        private void Run()
        {
            stopThread = false;
            while (!stopThread)
            {
                PropertyCallbackData data;
                // Takes at most one callback per pass and then sleeps 10 ms. For example, 500
                // queued callbacks take at least 5 seconds to drain.
                if (propertyCallbacks.TryDequeue(out data))
                {
                    this.HandlePropertyCallback(data);
                }
                Thread.Sleep(10);
            }
        }

        #endregion

        #region WCFNetworkMonitorServer implementation

        /// <summary>
        /// Trusted callers only. An existing service with the same id is reinitialised in place;
        /// otherwise a new one is created by type, initialised and stored, and then its alarm state
        /// is updated.
        /// </summary>
        public override void AddService(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            // The handler reads the wizard data to get the resulting address, the service type and
            // the created service used below.
            ServiceWizardDataHandler handler = new ServiceWizardDataHandler(wizardData);
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddService({0})", handler.ResultingAddress);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    // A restarted configurator hands over every service again: one held already takes its
                    // data as ModifyService gives it (Initialize keeps what is attached).
                    Service service = services.GetOrDefault(handler.CreatedService.Id) ?? serviceFactory.CreateService(handler.ServiceType, handler.CreatedService, ref result);
                    // A reused service never passes through CreateService, so result stays
                    // successful from its construction.
                    if (result.Success)
                    {
                        // The 'as' cast yields null when the monitoring data has a different type,
                        // and Initialize receives that null.
                        service.Initialize(wizardData, monitoringProperties as NetworkConfigurator.Service.ServiceMonitoringData);
                        // The indexer inserts or replaces, so a repeated add for the same id does
                        // not throw as Add would.
                        services[handler.CreatedService.Id] = service;

                        // Evaluates the service's alarm state after initialisation, for new and
                        // reused services alike.
                        service.UpdateAlarmState();
                    }
                }
                else
                {
                    // An untrusted cookie leaves the service collection unchanged and reports
                    // insufficientRights.
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an unknownException error carrying the exception text, and
                // the method returns normally.
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddService finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Resolves the service by id or by name. It checks that removal is allowed, prepares the
        /// service, and only then drops it from the dictionary.
        /// </summary>
        public override void DeleteService(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteService({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    // An unknown service leaves a serviceNotFound error in result. Unlike
                    // CanDeleteService and ModifyService, this method does not clear that error.
                    Service service = GetMonitoredElement(address, ref result) as Service;

                    if (service != null)
                    {
                        // Removal is refused when the check adds errors. In that case the service
                        // stays stored and is not prepared.
                        service.CheckRemoval(ref result);
                        if (result.Success)
                        {
                            service.PrepareForRemoval();
                            // Removes by the service's own element address id, which may differ
                            // from the address used to find it when that was a name lookup.
                            services.Remove(service.ElementAddress.Id);
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteService finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Reports whether DeleteService would succeed. A service that does not exist counts as
        /// deletable, because its not-found error is cleared.
        /// </summary>
        public override void CanDeleteService(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CanDeleteService({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    Service service = GetMonitoredElement(address, ref result) as Service;

                    if (service != null)
                    {
                        service.CheckRemoval(ref result);
                    }
                    // Ignore address errors
                    else if (result.Contains((int)NMErrorCode.serviceNotFound))
                    {
                        // Clears every error in the result, not only serviceNotFound, so the call
                        // returns success.
                        result.ClearErrors();
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CanDeleteService finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Reinitialises an existing service with new wizard and monitoring data and recomputes its
        /// local alarm severity. An unknown service is not an error here.
        /// </summary>
        public override void ModifyService(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ModifyService({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    Service serviceToModify = GetMonitoredElement(address, ref result) as Service;

                    if (serviceToModify != null)
                    {
                        serviceToModify.Initialize(wizardData, monitoringProperties as NetworkConfigurator.Service.ServiceMonitoringData);
                        // AddService calls UpdateAlarmState, while this path calls only
                        // UpdateLocalAlarmSeverity.
                        serviceToModify.UpdateLocalAlarmSeverity();
                    }
                    // Ignore address errors
                    else if (result.Contains((int)NMErrorCode.serviceNotFound))
                    {
                        // Modifying a service that is not held reports success once the not-found
                        // error is cleared.
                        result.ClearErrors();
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ModifyService finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// True only when the resulting address has the TUNNEL subtype and at least one link is
        /// listed. For example, TUNNEL with two links gives true, and TUNNEL with no links gives
        /// false.
        /// </summary>
        private bool IsXTranExternalLanConnection(ConnectionWizardDataHandler connectionWizardDataHandler)
        {
            bool isXtranRequested = (connectionWizardDataHandler.ResultingAddress.AddressSubtype == AddressSubtypes.TUNNEL);
            bool isLanRequested = (connectionWizardDataHandler.XTRANConnectionInfo.ConnLinks.Count > 0);
            return isXtranRequested && isLanRequested;
        }

        /// <summary>
        /// Returns false as soon as any measurement refuses the modification. With no measurements,
        /// Any finds nothing, so the result is true.
        /// </summary>
        public override bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "({1} allowed for {0})", modificationType, address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                // are we allowed to modify service?  (i.e., is there no measurement that is working with this service presently?)
                return (!measurements.Values.Any(m => m.IsServiceModificationAllowed(address, modificationType) == false));
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
                return false;
            }
            finally
            {
                // Runs after the return value has been computed, so the timing log covers the
                // measurement check as well.
                stopwatch.Stop();
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "IsServiceModificationAllowed finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            }

        }

        /// <summary>
        /// Trusted callers only. Builds a connection from the wizard data, attaches ports, and
        /// stores it only when every port lookup succeeded.
        /// </summary>
        public override void AddConnection(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie,
            out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddConnection()");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            
            try
            {
                if (cookie.IsTrusted)
                {
                    // The wizard data is cast to ConnectionWizardData; the handler exposes the
                    // connection, its ports and its links.
                    var connectionWizardDataHandler = new ConnectionWizardDataHandler(wizardData as NetworkConfigurator.ConnectionWizardData);
                    Connection connection = new Connection(connectionWizardDataHandler.XTRANConnection);

                    //add connection ports
                    if (connectionWizardDataHandler.XTRANConnectionInfo.ConnPorts.Count > 0)
                    {
                        // Listed ports are internal ports. The first lookup that fails stops the
                        // loop, and the failed result later keeps the connection from being
                        // stored.
                        foreach (var portAddress in connectionWizardDataHandler.XTRANConnectionInfo.ConnPorts)
                        {
                            var port = Root.GetElement<Port>(portAddress, ref result);
                            if (!result.Success) break;
                            port.IsExternalPort = false;
                            connection.AddPort(port);
                        }
                    }
                    else if (IsXTranExternalLanConnection(connectionWizardDataHandler))
                    {
                        // Only the first link's two endpoints are used; any further links are
                        // ignored.
                        Address firstEndPoint =
                            connectionWizardDataHandler.XTRANConnectionInfo.ConnLinks.First().FirstEndPoint;
                        Address secondEndPoint =
                            connectionWizardDataHandler.XTRANConnectionInfo.ConnLinks.First().SecondEndPoint;
                        
                        // The first endpoint port is marked external before it joins the
                        // connection.
                        var port1 = Root.GetElement<Port>(firstEndPoint, ref result);
                        if (result.Success)
                        {
                            port1.IsExternalPort = true;
                            connection.AddPort(port1);
                        }
                        
                        // Both lookups add to the same result. Once the first endpoint fails,
                        // result is no longer successful, so the second port is not added and the
                        // connection is not stored.
                        var port2 = Root.GetElement<Port>(secondEndPoint, ref result);
                        if (result.Success)
                        {
                            port2.IsExternalPort = true;
                            connection.AddPort(port2);
                        }
                    }

                    // With neither ports nor a qualifying link, result stays successful and a
                    // connection with no ports is stored.
                    if (result.Success)
                    {
                        connection.Initialize(wizardData);
                        connection.AddNodesInit(monitoringProperties as NetworkConfigurator.Connection.Xtran.ConnectionMonitoringData);
                        // Stored under the wizard connection's id, which later lookups by
                        // ExternalLanAddress id use.
                        connections.Add(connectionWizardDataHandler.XTRANConnection.Id, connection);
                        // Check/set connection state
                        connection.UpdateAlarmState();
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddConnection finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Reconciles the ports with the new wizard data, reinitialises the connection and its
        /// nodes, and raises domain events when the node count changes.
        /// </summary>
        public override void ModifyConnection(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ModifyConnection({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    // Lookup goes through GetMonitoredElement, so the address must be an
                    // ExternalLanAddress with an id or a name.
                    Connection connection = GetMonitoredElement(address, ref result) as Connection;
                    
                    if (connection != null)
                    {
                        // Node count before the change. It is compared with the count after
                        // AddNodesInit to decide which events to raise.
                        int numNodes = connection.Nodes.Count;
                        // The handler reads the new port and link lists from the wizard data.
                        var connectionWizardDataHandler = new ConnectionWizardDataHandler(wizardData as NetworkConfigurator.ConnectionWizardData);

                        // Its an xtran connection -> handle ports
                        //   2 BLDs in P2P connection, OR 2 ports (1 in LC, 1 in LC) in E-LAN connection
                        if (!IsXTranExternalLanConnection(connectionWizardDataHandler))
                        {
                            // Create list of wanted ports from addresses in cwdh
                            List<Port> connectionPorts =
                                connectionWizardDataHandler.XTRANConnectionInfo.ConnPorts.Select(p => GetElement<Port>(p)).NonNulls().ToList();
                            // Create list of ports to add to connection
                            var portsToAdd = connectionPorts.Except(connection.Ports);
                            // Create list of ports to remove from connection
                            var portsToRemove = connection.Ports.Except(connectionPorts);
                            // Add ports to connection
                            portsToAdd.ForEach(p => connection.AddPort(p));
                            // Remove ports from connection
                            portsToRemove.ForEach(p => connection.RemovePort(p));
                        }
                        else // its an Xtran external lan connection
                        {
                            // In the external LAN branch, ports are only added, never removed; the
                            // first link's endpoints are marked external.
                            Address firstEndPoint = connectionWizardDataHandler.XTRANConnectionInfo.ConnLinks.First().FirstEndPoint;
                            Address secondEndPoint = connectionWizardDataHandler.XTRANConnectionInfo.ConnLinks.First().SecondEndPoint;

                            // Both endpoint lookups add to the same result. A failed first lookup
                            // keeps the second port from being added, although the connection is
                            // still reinitialised below.
                            var port1 = Root.GetElement<Port>(firstEndPoint, ref result);
                            if (result.Success)
                            {
                                port1.IsExternalPort = true;
                                connection.AddPort(port1);
                            }

                            var port2 = Root.GetElement<Port>(secondEndPoint, ref result);
                            if (result.Success)
                            {
                                port2.IsExternalPort = true;
                                connection.AddPort(port2);
                            }
                        }

                        // Initialize connection with new WizardData
                        connection.Initialize(wizardData);
                        // Add nodes to connection and register addition/removal of nodes and push wanted/required monitoring events to the EMs to get a complete
                        // picture of the connections created/modified history.
                        connection.AddNodesInit(monitoringProperties as NetworkConfigurator.Connection.Xtran.ConnectionMonitoringData);

                        // Get (potentially) updated number of measurement nodes
                        int modifiedNumNodes = connection.Nodes.Count;
                        // If originally 2, and now/modified is 1, then a node was deleted from connection
                        if (numNodes > modifiedNumNodes)
                        {
                            // Raise connection modified event
                            Common.DomainEvents.Raise(new ConnectionModifiedDomainEvent() { ModifiedConnection = connection, ModificationType = ConnectionModificationType.DropNode});

                            // Raise update events for all services to update their alarm state on the log server and the gui
                            foreach (var service in connection.Services)
                            {
                                // One ServiceModified event per service on the connection. For
                                // example, a count going from 3 to 2 raises DropNode; 2 staying 2
                                // raises nothing, even if nodes were swapped.
                                Common.DomainEvents.Raise(new ServiceModifiedDomainEvent() { ModifiedService = service, ModificationType = ServiceModificationType.DropNode });
                            }
                        }
                        else if (numNodes < modifiedNumNodes)
                        {
                            // Raise connection modified event
                            Common.DomainEvents.Raise(new ConnectionModifiedDomainEvent() { ModifiedConnection = connection, ModificationType = ConnectionModificationType.InsertNode });

                            // Raise update events for all services to update their alarm state on the log server and the gui
                            foreach (var service in connection.Services)
                            {
                                // Mirrors the drop case when the node count grew, for example from
                                // 2 to 3, raising InsertNode for the connection and each of its
                                // services.
                                Common.DomainEvents.Raise(new ServiceModifiedDomainEvent() { ModifiedService = service, ModificationType = ServiceModificationType.InsertNode });
                            }
                        }
                    }
                    // Ignore address errors
                    else if (result.Contains((int)NMErrorCode.connectionNotFound))
                    {
                        // An unknown connection reports success because the not-found error is
                        // cleared.
                        result.ClearErrors();
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ModifyConnection finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns null on any lookup failure, and the failure is not reported. ModifyConnection
        /// uses it with NonNulls to drop port addresses that do not resolve.
        /// </summary>
        private T GetElement<T>(Address address) where T : class,INetworkElement
        {
            MethodResult tempResult = MethodResult.OK;
            var element = root.GetElement<T>(address, ref tempResult);
            return tempResult.Success ? element : null;
        }

        /// <summary>
        /// Unlike CanDeleteService, this looks only at the address id, and a missing connection is
        /// reported as connectionNotFound.
        /// </summary>
        public override void CanDeleteConnection(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CanDeleteService({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            
            try
            {
                if (cookie.IsTrusted)
                {
                    if (connections.ContainsKey(address.Id))
                    {
                        Connection connection = connections[address.Id];
                        // The connection's own removal check decides; its errors are added to the
                        // caller's result.
                        connection.CheckRemoval(ref result);
                    }
                    else
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.connectionNotFound, address.Id));
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CanDeleteService finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Removes a connection by id after its removal check passes and it has been prepared. A
        /// missing id is reported as connectionNotFound.
        /// </summary>
        public override void DeleteConnection(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteConnection({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();
            
            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    if (connections.ContainsKey(address.Id))
                    {
                        Connection connection = connections[address.Id];
                        connection.CheckRemoval(ref result);
                        if (result.Success)
                        {
                            // Prepared only after a successful check, and removed from the
                            // dictionary only after preparation.
                            connection.PrepareForRemoval();
                            connections.Remove(address.Id);
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.connectionNotFound, address.Id));
                    }                    
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteConnection finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The trigger for loading stored measurements. It calls Deserialize, which sets the flag
        /// Ping waits for.
        /// </summary>
        public override void NetworkConfiguratorStarted(Cookie cookie, out MethodResult result)
        {            
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NetworkConfiguratorStarted({0})");
            Stopwatch stopwatch = Stopwatch.StartNew();
            
            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    MethodResult tempResult = MethodResult.OK;
                    // The deserialisation outcome goes into a local result that is then discarded,
                    // so this call reports success even when some measurements fail to load.
                    Deserialize(Database, ref tempResult);
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NetworkConfiguratorStarted finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Obtain the state (alarm severity) of an element, using the element address.
        /// </summary>
        /// <param name="address">The element address.</param>
        /// <param name="result">Operation result.</param>
        /// <returns>The element's state.</returns>
        public override AlarmSeverity GetState(Address address, Cookie cookie, out MethodResult result)
        {
            // Returns the severity of any element GetMonitoredElement can resolve. The cookie is
            // not checked.
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetState({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            // Returned as None when the address does not resolve or an exception occurs.
            AlarmSeverity severity = AlarmSeverity.None;

            try
            {
                // Get the element from what type of element it is
                var element = GetMonitoredElement(address, ref result);
                if (result.Success)
                {
                    severity = element.Severity;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetState finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return severity;
        }

        /// <summary>
        /// Subscribe to the NetworkMonitor to receive events concerning the state of elements, or that a new element has been created.
        /// </summary>
        public override void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // Delegates to ChangeSubscription, which routes the request by address type. Unknown
            // address types report invalidElement.
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Subscribe({0},{1})", address, profile);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                this.ChangeSubscription(address, profile, SubscriptionType.Subscribe, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Subscribe finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Unsubscribe from the NetworkMonitor to stop receiving events concerning the state of elements, or that a new element has been created.
        /// </summary>
        public override void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // Same routing as Subscribe, but with the unsubscribe type.
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Unsubscribe({0},{1})", address, profile);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                this.ChangeSubscription(address, profile, SubscriptionType.Unsubscribe, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Unsubscribe finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The two lists are paired by index, so monitoringproperties must be at least as long as
        /// wizardData; otherwise indexing throws and the exception becomes unknownException.
        /// </summary>
        public override void AddConnections(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                for (int i = 0; i < wizardData.Count; i++)
                {
                    // Each call assigns a fresh result to the out parameter.
                    AddConnection(wizardData[i], monitoringproperties[i], cookie, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddConnections finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Index-paired like AddConnections; each service goes through AddService with the same
        /// cookie.
        /// </summary>
        public override void AddServices(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                for (int i = 0; i < wizardData.Count; i++)
                {
                    AddService(wizardData[i], monitoringproperties[i], cookie, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddServices finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The address carries both the connection id to find and the new name to set.
        /// </summary>
        public override void ChangeConnectionName(Address newAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ChangeConnectionName({0})", newAddress);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    if (connections.ContainsKey(newAddress.Id))
                    {
                        Connection connection = connections[newAddress.Id];
                        // Only the stored connection's name changes; the id used as the dictionary
                        // key stays the same.
                        connection.Name = newAddress.Name;
                    }
                    else
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.connectionNotFound, newAddress.Id));
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ChangeConnectionName finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns the configured limit, with a default of 5, and always reports OK.
        /// </summary>
        public override int GetMaxMeasurementsPerNode(out MethodResult result)
        {
            result = MethodResult.OK;
            return MaxMeasurementsPerNode;
        }

        /// <summary>
        /// Always returns false with an empty result.
        /// </summary>
        public override bool IsOmsProxy(out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "IsOmsProxy()");
            result = new MethodResult();
            return false;
        }

        /// <summary>
        /// Creates a measurement, checks its parameters, saves it in a database transaction and
        /// then stores it by name. The finally block commits the transaction only when the whole
        /// result succeeded.
        /// </summary>
        public override Address CreateMeasurement(string name, MeasurementParameters param, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CreateMeasurement({0},{1})", name, param);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            Address retVal = null;
            // Stays -1 when no transaction is opened, and this value is still passed to
            // CloseDatabaseTransaction in the finally block.
            int transactionId = -1;
            try
            {
                IMeasurement measurement = measurementFactory.CreateMeasurement(name, param, ref result);
                if (result.Success)
                {
                    measurement.CheckCreationParameters(ref result);
                    if (result.Success)
                    {
                        // The transaction starts only after the parameters have passed their
                        // check.
                        transactionId = Database.CreateTransactionContext(ref result);
                        //save the measurement to the db
                        if (result.Success)
                        {
                            measurement.Serialize(Database, transactionId, ref result);
                        }

                        // Add measurement object to collection of measurements
                        if (result.Success)
                        {
                            // The duplicate name check comes after serialisation. A duplicate adds
                            // measurementAlreadyExists, so the finally block closes the
                            // transaction with a failed result.
                            if (!measurements.ContainsKey(name))
                            {
                                measurements.Add(name, measurement);
                                retVal = measurement.Address;

                                // Notifies listeners with the new measurement's address and
                                // parameter summary, then logs the creation under the caller's
                                // cookie.
                                AssuranceNotificationHandler.MeasurementAdded(measurement.Address, measurement.GetMeasurementParameters().Summary);
                                LogHelper.AddLogEvent(cookie, LogEventCode.NMCreateMeasurement, retVal);
                            }
                            else
                            {
                                result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementAlreadyExists, name));
                            }
                        }

                    }
                }

                // The running and failed counts are sent whether or not creation succeeded.
                AssuranceNotificationHandler.TileNotification(GetRunningMeasurements(), GetFailedMeasurements());
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            finally
            {
                // Commits when result is successful and rolls back otherwise. It is called even
                // when the transaction was never opened, with id -1.
                Database.CloseDatabaseTransaction(transactionId, result.Success, ref result);

                stopwatch.Stop();
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CreateMeasurement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            }

            return retVal;
        }

        /// <summary>
        /// Deletes by address name. The database removal runs first; only after it succeeds is the
        /// measurement dropped, its results announced as deleted, and the object disposed.
        /// </summary>
        public override void DeleteMeasurement(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteMeasurement({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            int transactionId = -1;
            try
            {
                // The key check uses the address name, so an address without the right name
                // reports measurementDoesNotExist.
                if (Measurements.ContainsKey(address.Name))
                {
                    var measurement = measurements[address.Name];
                    transactionId = Database.CreateTransactionContext(ref result);
                    if (result.Success)
                    {
                        measurement.Unserialize(Database, transactionId, ref result);
                    }

                    if (result.Success)
                    {
                        // Only delete measurement from collection and notify when measurement has been unserialized (removed from DB) successfully.
                        measurements.Remove(address.Name);
                        // Each stored result is announced as deleted before the measurement itself
                        // is disposed and announced.
                        foreach (IResult mResult in measurement.Results.Values)
                        {
                            AssuranceNotificationHandler.ResultDeleted(mResult.Address);
                        }
                        measurement.Dispose();
                        AssuranceNotificationHandler.MeasurementDeleted(address);
                        LogHelper.AddLogEvent(cookie, LogEventCode.NMDeleteMeasurement, address);
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementDoesNotExist, address));
                }
                
                // The tile counts are refreshed after deletion, or after a failed deletion.
                AssuranceNotificationHandler.TileNotification(GetRunningMeasurements(), GetFailedMeasurements());
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                // The transaction is committed only when the database removal and all the steps
                // after it succeeded.
                Database.CloseDatabaseTransaction(transactionId, result.Success, ref result);

                stopwatch.Stop();
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteMeasurement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Builds a fresh address-to-summary map of every stored measurement and also pushes the
        /// current running and failed counts.
        /// </summary>
        public override Dictionary<Address, MeasurementSummary> GetAllMeasurements(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllMeasurements()");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            Dictionary<Address, MeasurementSummary> retVal = new Dictionary<Address, MeasurementSummary>();
            try
            {
                foreach (var measurement in Measurements.Values)
                {
                    retVal.Add(measurement.Address, measurement.GetMeasurementParameters().Summary);
                }
                
                AssuranceNotificationHandler.TileNotification(GetRunningMeasurements(), GetFailedMeasurements());
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllMeasurements finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        public override MeasurementParameters GetMeasurementParameters(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetMeasurementParameters({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            MeasurementParameters retVal = null;
            try
            {
                // Requires an address with a measurement name. An unknown name leaves retVal null
                // with measurementDoesNotExist.
                IMeasurement measurement = GetMeasurement(address, ref result);
                if (result.Success)
                {
                    retVal = measurement.GetMeasurementParameters();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetMeasurementParameters finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Starts a measurement found by name, and logs the start only when Start reports success.
        /// </summary>
        public override void StartMeasurement(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "StartMeasurement({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                IMeasurement measurement = GetMeasurement(address, ref result);
                if (result.Success)
                {
                    measurement.Start(ref result);
                    if(result.Success)
                    {
                        LogHelper.AddLogEvent(cookie, LogEventCode.NMStartMeasurement, address);
                    }
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }


            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "StartMeasurement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Stops a measurement found by name, and logs the stop only when Stop succeeds.
        /// </summary>
        public override void StopMeasurement(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "StopMeasurement({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                IMeasurement measurement = GetMeasurement(address, ref result);
                if (result.Success)
                {
                    measurement.Stop(ref result);
                    if (result.Success)
                    {
                        LogHelper.AddLogEvent(cookie, LogEventCode.NMStopMeasurement, address);
                    }
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "StopMeasurement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns the summary of each stored result of the measurement, keyed by result address.
        /// It returns an empty map when the measurement is unknown.
        /// </summary>
        public override Dictionary<Address, ResultSummary> GetMeasurementResults(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetMeasurementResults({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            Dictionary<Address, ResultSummary> retVal = new Dictionary<Address, ResultSummary>();
            try
            {
                IMeasurement measurement = GetMeasurement(address, ref result);
                if (result.Success)
                {
                    foreach (IResult res in measurement.Results.Values)
                    {
                        retVal.Add(res.Address, res.Details.Summary);
                    }
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetMeasurementResults finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// A result address is looked up under its parent address, which names the measurement; the
        /// result itself is then found by the full address.
        /// </summary>
        public override ResultDetails GetResultDetails(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetResultDetails({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            ResultDetails retVal = null;
            try
            {
                IMeasurement measurement = GetMeasurement(address.ParentAddress, ref result);
                if (result.Success)
                {
                    IResult res = measurement.GetResult(address, ref result);
                    if (result.Success)
                    {
                        retVal = res.Details;
                    }
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetResultDetails finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Opens the transaction first, removes the result from the database, then from the
        /// measurement. The finally block commits only when all steps succeeded.
        /// </summary>
        public override void DeleteMeasurementResult(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteMeasurementResult({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            int transactionId = -1;
            try
            {
                transactionId = Database.CreateTransactionContext(ref result);
                if (result.Success)
                {
                    IMeasurement measurement = GetMeasurement(address.ParentAddress, ref result);
                    if (result.Success)
                    {
                        IResult res = measurement.GetResult(address, ref result);
                        if (result.Success)
                        {
                            // The database removal comes before the in-memory deletion, so a
                            // database failure leaves the result in the measurement.
                            res.Unserialize(Database, transactionId, ref result);
                        }
                        if (result.Success)
                        {
                            measurement.DeleteResult(address, ref result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                Database.CloseDatabaseTransaction(transactionId, result.Success, ref result);

                stopwatch.Stop();
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteMeasurementResult finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Adds a measurementRunning error, carrying the measurement address, for each measurement
        /// whose status is not Idle. Success therefore means no such measurement exists.
        /// </summary>
        public override void MeasurementsRunning(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MeasurementsRunning()");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                foreach (var measurement in Measurements.Values)
                {
                    MeasurementStatus status = measurement.GetMeasurementParameters().Summary.Status;
                    if (new List<MeasurementStatus> { MeasurementStatus.Idle,MeasurementStatus.Idle }.Contains(status) == false)
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementRunning, measurement.Address));
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MeasurementsRunning finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Hands the selected result addresses to the measurement's export. It returns null when
        /// the measurement is unknown or the export throws.
        /// </summary>
        public override byte[] ExportMeasurementResults(Address measurementAddress, List<Address> measurementResultAddresses, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ExportMeasurementResult");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            byte[] retVal = null;
            try
            {
                IMeasurement measurement = GetMeasurement(measurementAddress, ref result);
                if (result.Success)
                {
                    retVal = measurement.ExportResults(measurementResultAddresses, ref result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ExportMeasurementResult finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Without a group manager this returns an empty list and OK.
        /// </summary>
        public override List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllGroups()");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            var retVal = new List<GroupData>();

            try
            {
                if (GroupManager != null)
                {
                    retVal = GroupManager.GetGroupsData(out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllGroups finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Without a group manager this returns null and still reports OK.
        /// </summary>
        public override GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetGroup()");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            GroupData retVal = null;

            try
            {
                if (GroupManager != null)
                {
                    retVal = GroupManager.GetGroupData(groupName, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Forwarded to the group manager. On monitors without one the call returns OK and nothing
        /// is created. The cookie is not checked.
        /// </summary>
        public override void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CreateGroup({0}, {1})", groupName, owningGroupAddress);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.CreateGroup(groupName, owningGroupAddress, elements, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CreateGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Forwarded rename; on monitors without a group manager it is a no-op reporting OK.
        /// </summary>
        public override void RenameGroup(Address group, string newName, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "RenameGroup({0}, {1})", group, newName);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.RenameGroup(group, newName, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "RenameGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Whether child groups are deleted, and how the group's elements are moved, is decided by
        /// the group manager from the two flags passed through.
        /// </summary>
        public override void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteGroup({0})", group);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.DeleteGroup(group, deleteChildGroups, groupElementMoveMode, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Adds one element address to a group through the group manager, when there is one.
        /// </summary>
        public override void AddGroupElement(Address group, Address element, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddGroupElement({0}, {1})", group, element);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.AddGroupElement(group, element, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddGroupElement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// elements is read for the log before the try block, so a null list throws out of the
        /// method instead of becoming an error code.
        /// </summary>
        public override void AddGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddGroupElements({0}, {1} elements)", group, elements.Count);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.AddGroupElements(group, elements, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddGroupElements finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Removes one element from a group through the group manager, when there is one.
        /// </summary>
        public override void RemoveGroupElement(Address group, Address element, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "RemoveGroupElement({0}, {1})", group, element);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.RemoveGroupElement(group, element, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "RemoveGroupElement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Like AddGroupElements, the element count is logged before the try block, so elements
        /// must not be null.
        /// </summary>
        public override void RemoveGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "RemoveGroupElements({0}, {1} elements)", group, elements.Count);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.RemoveGroupElements(group, elements, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "RemoveGroupElements finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The move mode is passed unchanged to the group manager, which decides where the element
        /// ends up.
        /// </summary>
        public override void MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementFromGroup({0}, {1})", group, element);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.MoveGroupElementFromGroup(group, element, groupElementMoveMode, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementFromGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Bulk form of the move-from call; elements must not be null because its count is logged
        /// first.
        /// </summary>
        public override void MoveGroupElementsFromGroup(Address group, List<Address> elements, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementsFromGroup({0}, {1} elements)", group, elements.Count);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.MoveGroupElementsFromGroup(group, elements, groupElementMoveMode, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementsFromGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Moves one element into a group through the group manager; a no-op reporting OK when
        /// there is none.
        /// </summary>
        public override void MoveGroupElementToGroup(Address group, Address element, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementToGroup({0}, {1})", group, element);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.MoveGroupElementToGroup(group, element, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementToGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Bulk form of the move-to call; the element count is logged before the try block.
        /// </summary>
        public override void MoveGroupElementsToGroup(Address group, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementsToGroup({0}, {1} elements)", group, elements.Count);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                if (GroupManager != null)
                {
                    GroupManager.MoveGroupElementsToGroup(group, elements, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "MoveGroupElementsToGroup finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns whatever the link manager's CreateLink returns, or -1 when it throws.
        /// </summary>
        public override int CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CreateLink({0})", linkAddress);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            int transactionId = -1;

            try
            {
                transactionId = LinkManager.CreateLink(linkAddress, linkType, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "CreateLink finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return transactionId;
        }

        /// <summary>
        /// Deletion is left entirely to the link manager, which reports its own errors through
        /// result.
        /// </summary>
        public override void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteLink({0})", linkAddress);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            try
            {
                LinkManager.DeleteLink(linkAddress, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteLink finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns the link manager's list, or null when it throws.
        /// </summary>
        public override List<LinkData> GetAllLinks(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllLinks()");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;
            List<LinkData> retVal = null;
            try
            {
                retVal = LinkManager.GetAllLinks(ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllLinks finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Returns null when the link manager finds no link, and also when it throws.
        /// </summary>
        public override LinkData GetLink(LinkAddress address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetLink({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            LinkData retVal = null;
            try
            {
                ILink link = LinkManager.FindLink(address, ref result);
                retVal = link == null ? null : link.LinkData;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetLink finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Returns the link state property data from the link manager, or null on an exception.
        /// </summary>
        public override PropertyData GetLinkState(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetLinkState({0})", linkAddress);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            PropertyData retVal = null;
            try
            {
                retVal = LinkManager.GetLinkState(linkAddress, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetLinkState finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Returns the link manager's map of link address to state, or null on an exception.
        /// </summary>
        public override Dictionary<LinkAddress, PropertyData> GetAllLinkStates(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllLinkStates()");
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            Dictionary<LinkAddress, PropertyData> retVal = null;
            try
            {
                retVal = LinkManager.GetAllLinkStates(ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GetAllLinkStates finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);

            return retVal;
        }

        /// <summary>
        /// Refuses callers until construction and deserialisation are both done. Then it calls the
        /// caller back and, if that works, registers the callback channel under the caller's guid.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                if (!started)
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.networkMonitorNotFullyStarted));
                    return;
                }

                if(!deserialized)
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.networkMonitorNotFullyDeserialized));
                    return;
                }

                // The callback channel of the current WCF operation. When there is none, the ping
                // succeeds without registering anything.
                IWCFNetworkMonitorCallback netMonCallback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFNetworkMonitorCallback>();
                if (netMonCallback != null)
                {
                    try
                    {
                        netMonCallback.PingCallback();

                        // Registered only after PingCallback succeeded, so a caller whose callback
                        // fails is not added.
                        NotificationHandler<IWCFNetworkMonitorCallback>.AddStaticClient((IWCFNetworkMonitorCallback)netMonCallback, guid);
                    }
                    catch (Exception ex)
                    {
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "PingCallback failed {0}", ex.ToString());
                        // A callback failure is reported with the WCF callbackFailed code, which
                        // PingServer on the calling side checks for.
                        result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));

                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

        }

        /// <summary>
        /// Disposes this instance, which stops the callback thread and releases the server
        /// connections. It always returns OK.
        /// </summary>
        public override void Stop(out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Disposing");
            result = MethodResult.OK;
            this.Dispose();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Disposed");
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, "This method has not been implemented yet."));
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, "This method has not been implemented yet."));
            return string.Empty;
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
        }

        /// <summary>
        /// Checks all WCF connections and raises an alarm if a connection is disturbed.
        /// </summary>
        /// <param name="result">Result.</param>
        public override void CheckWCFConnections(out MethodResult result)
        {
            // Pings the log server, alarm server, inventory manager and each element manager in
            // turn. Errors from failed retries accumulate in result.
            result = new MethodResult();
            PingServer(logServer, "LogServer", ref result);
            PingServer(AlarmServer, "AlarmServer", ref result);
            PingServer(InventoryManager, "IM", ref result);

            foreach (var elementManagerId in elementManagersById.Keys)
            {
                // Each element manager is named by its component id in the log, for example "EM
                // 4".
                PingServer(elementManagersById[elementManagerId], "EM " + elementManagerId, ref result);
            }
        }

        /// <summary>
        /// Pings once and, on failure, logs which direction failed, retries once and raises the
        /// communication alarm. Errors reach the caller's result only when the retry also fails.
        /// </summary>
        private void PingServer(IWCFPingable server, string serverName, ref MethodResult result)
        {
            // A server that is not configured (no log server or inventory manager) has nothing to check.
            if (server == null)
            {
                return;
            }

            MethodResult pingResult;
            server.Ping(guid, out pingResult);

            if (!pingResult.Success)
            {
                // A callbackFailed WCF code means the other side could not call back, so the log
                // names the callback direction.
                if (pingResult.Contains(ErrorCode.ErrorDomain.Wcf, (int)WCFErrorCode.callbackFailed))
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Callback {0} => NM failed", serverName);
                }
                else
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Communication NM => {0} failed", serverName);
                }

                // Cleared so that the retry's errors replace those of the first ping.
                pingResult.Clear();

                // ping agin to restore the connection
                server.Ping(guid, out pingResult);

                // is connection restored
                if (pingResult.Success)
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "Restored communication NM => {0}", serverName);
                }
                else
                {
                    // Only the retry's error codes are added to the caller's result.
                    result.AddErrorCode(pingResult.ErrorCodes);
                }

                // Raised whenever the first ping failed, even when the retry restored
                // communication.
                wcfCommunicationAlarmState.Raise();
            }
            else
            {
                // Success on the first ping only logs; the alarm state is not touched.
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Communication NM => {0} OK", serverName);
            }
        }

        /// <summary>
        /// Implemented for easy debugging.
        /// </summary>
        /// <param name="tracer"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override string Trace(string tracer, string parameters)
        {
            // Passes the tracer name and parameters to the trace listener with this instance. An
            // exception becomes the returned text.
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Trace({0}, {1})", tracer, parameters);
            Stopwatch stopwatch = Stopwatch.StartNew();

            string result;

            try
            {
                result = this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception ex)
            {
                result = ex.ToString();
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Trace() -> {0}. Time = {1}", result, stopwatch.ElapsedMilliseconds);

            return result;
        }

        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Loads every stored measurement, rebuilds each through the factory, and keeps the ones
        /// that deserialise successfully. Errors are collected, but one failure does not stop the
        /// loop.
        /// </summary>
        private void Deserialize(IConfigDbAccess database, ref MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Start Deserialisation");
            Stopwatch stopwatch = Stopwatch.StartNew();

            ICollection<Belrobex_Measurement> allMeasurements = database.GetAllMeasurements(-1, ref result);

            foreach (var m in allMeasurements)
            {
                // Each measurement gets its own result, so one failure does not block the others.
                MethodResult tempResult = MethodResult.OK;
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Deserializing Measurement (ID:'{0}', type: '{1}', name: '{2}'", m.Measurement_Id, m.Measurement_Type, m.Measurement_Name);
                IMeasurement result_Measurement = measurementFactory.CreateMeasurement(m.Measurement_Name, m.Measurement_Type, m, ref tempResult);

                // A measurement the factory cannot build is skipped without adding anything to
                // result.
                if (tempResult.Success && result_Measurement != null)
                {
                    result_Measurement.Deserialize(database, ref tempResult, m);
                    if (tempResult.Success)
                    {
                        // Stored by name only when its own deserialisation succeeded; the errors
                        // are still merged below.
                        measurements.Add(m.Measurement_Name, result_Measurement);
                    }
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Deserialized {0}: {1}", result_Measurement.Address, tempResult);
                    result.AddErrorCodes(tempResult);
                }
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Deserialisation complete. (time = {0} ms). Result: {1}", stopwatch.ElapsedMilliseconds, result);

            // Set even when some measurements failed, so Ping accepts callers after any completed
            // run.
            deserialized = true;
        }

        /// <summary>
        /// Changes subscription for all target objects subscribing/unsubscribing to all network objects events.
        /// </summary>
        /// <param name="profile">Subscription notification profile.</param>
        /// <param name="type">Subscribe or unsubscribe.</param>
        /// <param name="result">Operation result that will be filled.</param>
        private void ChangeSubscription(Address address, NotificationProfile profile, SubscriptionType type, ref MethodResult result)
        {
            // Routes by address type. All-nodes addresses go to both notification handlers,
            // all-groups and all-links to their managers, and a result address to that single
            // result.
            switch (address.AddressType)
            {
                case AddressType.AllNodesAddress:
                    StateNotificationHandler.ChangeSubscription(profile, type);
                    AssuranceNotificationHandler.ChangeSubscription(profile, type);
                    break;
                case AddressType.AllGroupsAddress:
                    // On monitors without a group manager this does nothing and leaves result
                    // unchanged.
                    GroupManager?.ChangeSubscription(address, profile, type, ref result);
                    break;
                case AddressType.AllLinksAddress:
                    LinkManager?.ChangeSubscription(address, profile, type, ref result);
                    break;
                case AddressType.ResultAddress:
                    // A result address is resolved through its parent measurement first, then as a
                    // result of that measurement.
                    var measurement = GetMeasurement(address.ParentAddress, ref result);
                    if (result.Success)
                    {
                        var r = measurement.GetResult(address, ref result);
                        if (result.Success)
                        {
                            r.ChangeSubscription(profile, type);
                        }
                    }
                    break;
                default:
                    // Any other address type, such as a single node, is reported as
                    // invalidElement.
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.invalidElement));
                    break;
            }
        }

        /// <summary>
        /// Maps an address to a monitored element by type. Services, connections and protocols come
        /// from their dictionaries; nodes, cards and ports come from the tree under Root.
        /// </summary>
        private IMonitoredElement GetMonitoredElement(Address address, ref MethodResult result)
        {
            if (address.AddressType == AddressType.ServiceAddress)
            {
                // An id takes precedence over a name. A name lookup scans the values and returns
                // the first element whose Name matches.
                if (address.HasId)
                {
                    if (services.ContainsKey(address.Id))
                    {
                        return services[address.Id];
                    }
                    else
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.serviceNotFound, address.Id));

                        return null;
                    }
                }
                else if (address.HasName)
                {
                    foreach (var service in services.Values)
                    {
                        if (service.Name == address.Name)
                        {
                            return service;
                        }
                    }

                    result.AddErrorCode(new NMMethodResult(NMErrorCode.serviceNotFound, address.Name));

                    return null;
                }

                // An address with neither id nor name is reported as not found, with the whole
                // address as detail.
                result.AddErrorCode(new NMMethodResult(NMErrorCode.serviceNotFound, address));

                return null;
            }
            else if (address.AddressType == AddressType.ExternalLanAddress)
            {
                if (address.HasId)
                {
                    if (connections.ContainsKey(address.Id))
                    {
                        return connections[address.Id];
                    }
                    else
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.connectionNotFound, address.Id));

                        return null;
                    }
                }
                else if (address.HasName)
                {
                    foreach (var connection in connections.Values)
                    {
                        if (connection.Name == address.Name)
                        {
                            return connection;
                        }
                    }

                    result.AddErrorCode(new NMMethodResult(NMErrorCode.connectionNotFound, address.Name));

                    return null;
                }

                result.AddErrorCode(new NMMethodResult(NMErrorCode.connectionNotFound, address));

                return null;
            }
            else if (address.AddressType == AddressType.ProtocolAddress)
            {
                if (address.HasId)
                {
                    if (this.protocols.ContainsKey(address.Id))
                    {
                        return this.protocols[address.Id];
                    }
                    else
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.protocolNotFound, address.Id));

                        return null;
                    }
                }
                else if (address.HasName)
                {
                    foreach (var protocol in this.protocols.Values)
                    {
                        if (protocol.Name == address.Name)
                        {
                            return protocol;
                        }
                    }

                    result.AddErrorCode(new NMMethodResult(NMErrorCode.protocolNotFound, address.Name));

                    return null;
                }

                result.AddErrorCode(new NMMethodResult(NMErrorCode.protocolNotFound, address));

                return null;
            }
            else if (address.AddressType == AddressType.NodeAddress)
            {
                // Tree lookups add their own errors to result when the element is missing or of
                // another type.
                return Root.GetElement<Node>(address, ref result);
            }
            else if (address.AddressType == AddressType.CardAddress)
            {
                return Root.GetElement<Card>(address, ref result);
            }
            else if (address.AddressType == AddressType.PortAddress)
            {
                return Root.GetElement<Port>(address, ref result);
            }
            else
            {
                // Address types without a mapping here are reported as illegalAddress.
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalAddress, address));
                return null;
            }
        }

        /// <summary>
        /// Converts IMonitoredElement to INetworkElement
        /// </summary>
        /// <typeparam name="T">Address type</typeparam>
        /// <param name="address">Element address</param>
        /// <param name="result">Our wrapper result, ref</param>
        /// <returns>NetworkElement</returns>
        public T GetElement<T>(Address address, ref MethodResult result) where T : class
        {
            // Resolves through GetMonitoredElement, then casts. When the element exists but is not
            // a T, an unableToCast error names both types, and null is returned.
            var iMonitoredElement = GetMonitoredElement(address, ref result);
            if (result.Success)
            {
                var monitoredElement = iMonitoredElement as T;
                if (monitoredElement != null)
                {
                    return monitoredElement;
                }
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unableToCast, typeof(IMonitoredElement).Name, typeof(T).Name));
            }
            return null;
        }

        private IMeasurement GetMeasurement(Address address, ref MethodResult result)
        {
            // Requires the address to carry a name that is a key in measurements. Otherwise
            // measurementDoesNotExist is added and null is returned.
            if (address.HasName && Measurements.ContainsKey(address.Name))
            {
                return measurements[address.Name];
            }
            else
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementDoesNotExist, address));
                return null;
            }
        }
        #endregion

        #region ASSURANCE
        /// <summary>
        /// Counts measurements whose status is exactly Running. Sent with the failed count in tile
        /// notifications.
        /// </summary>
        public int GetRunningMeasurements()
        {
            // return the number of measurements that are in use
            var measurements = 0;
            foreach (var measurement in this.measurements.Values)
            {
                if (measurement.Status == MeasurementStatus.Running)
                {
                    measurements++;
                }
            }
            return measurements;
        }

        /// <summary>
        /// Counts measurements whose status is exactly Failed.
        /// </summary>
        public int GetFailedMeasurements()
        {
            // return the number of measurements that failed due to some error
            var measurements = 0;
            foreach (var measurement in this.measurements.Values)
            {
                if (measurement.Status == MeasurementStatus.Failed)
                {
                    measurements++;
                }
            }
            return measurements;
        }
        #endregion

        #region TEST
        internal void JoinMeasurementThread(string name)
        {
            // Blocks the caller until the named measurement's thread ends.
            Measurements[name].Thread.Join();
        }

        #endregion

        #region Protocol implementation
        /// <summary>
        /// Add one ore more protocols.
        /// </summary>
        /// <param name="wizardData">Wizard data for the protocol.</param>
        /// <param name="monitoringproperties">Monitoring properties.</param>
        /// <param name="cookie">Security token.</param>
        /// <param name="result"></param>
        public override void AddProtocols(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
        {
            // Index-paired lists like AddConnections; each protocol goes through AddProtocol with
            // the same cookie.
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                for (int i = 0; i < wizardData.Count; i++)
                {
                    AddProtocol(wizardData[i], monitoringproperties[i], cookie, out result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddProtocols finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Adds a protocol.
        /// </summary>
        /// <param name="wizardData">Wizard data for the protocol.</param>
        /// <param name="monitoringProperties">Monitoring properties.</param>
        /// <param name="cookie">Security token.</param>
        /// <param name="result">Operation status.</param>
        public override void AddProtocol(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            // Unlike AddService, nothing is reused. A new protocol is always created, initialised,
            // added to the dictionary, and has its alarm state updated.
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    NetworkConfigurator.Protocol.IProtocolWizardDataHandler handler = new NetworkConfigurator.Protocol.ProtocolWizardDataHandler(wizardData);
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddProtocol({0})", handler.CreatedProtocolAddress);
                    // The protocol type and address come from the wizard data handler; an unknown
                    // type leaves result failed, and nothing is added.
                    BELROBEX.NetworkMonitor.Protocol.IProtocol protocol = protocolFactory.CreateProtocol(handler.ProtocolType, handler.CreatedProtocolAddress, ref result);
                    if (result.Success)
                    {
                        protocol.Initialize(wizardData as NetworkConfigurator.Protocol.ProtocolWizardData, monitoringProperties as NetworkConfigurator.Protocol.ProtocolMonitoringData);
                        // Stored under the created protocol address id, which GetMonitoredElement
                        // uses for id lookups.
                        protocols.Add(handler.CreatedProtocolAddress.Id, protocol);

                        protocol.UpdateAlarmState();
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddProtocol finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Removes a protocol.
        /// </summary>
        /// <param name="address">Address of the protocol.</param>
        /// <param name="cookie">Security token.</param>
        /// <param name="result">Operation status.</param>
        public override void DeleteProtocol(Address address, Cookie cookie, out MethodResult result)
        {
            // Resolves the protocol by id or name, checks removal, prepares it and then removes it
            // by its own element address id.
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteProtocol({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    // The 'as' cast yields null when the address resolves to something other than
                    // a protocol; nothing is deleted then.
                    var protocol = GetMonitoredElement(address, ref result) as BELROBEX.NetworkMonitor.Protocol.IProtocol;

                    if (protocol != null)
                    {
                        protocol.CheckRemoval(ref result);
                        if (result.Success)
                        {
                            protocol.PrepareForRemoval();
                            this.protocols.Remove(protocol.ElementAddress.Id);
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "DeleteProtocol finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Modifies a protocol.
        /// </summary>
        /// <param name="address">Address of the protocol.</param>
        /// <param name="wizardData">Wizard data for the protocol.</param>
        /// <param name="monitoringProperties">Monitoring properties.</param>
        /// <param name="cookie">Security token.</param>
        /// <param name="result">Operation status.</param>
        public override void ModifyProtocol(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            // Reinitialises an existing protocol with new data. Unlike ModifyService, no alarm
            // severity is recomputed.
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ModifyProtocol({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (cookie.IsTrusted)
                {
                    var protocol = GetMonitoredElement(address, ref result) as BELROBEX.NetworkMonitor.Protocol.IProtocol;

                    if (protocol != null)
                    {
                        protocol.Initialize(wizardData as NetworkConfigurator.Protocol.ProtocolWizardData, monitoringProperties as NetworkConfigurator.Protocol.ProtocolMonitoringData);
                    }
                    // Ignore address errors
                    else if (result.Contains((int)NMErrorCode.protocolNotFound))
                    {
                        // An unknown protocol reports success once the not-found error is cleared.
                        result.ClearErrors();
                    }
                }
                else
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.insufficientRights));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, ex.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "ModifyProtocol finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }
        #endregion
    }
}
