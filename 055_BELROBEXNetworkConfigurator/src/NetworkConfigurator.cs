/*
 * Sets up the network configuration model and keeps it consistent while it runs. The constructor
 * takes the database, log, user, alarm and inventory servers, element managers and network
 * monitors from the startup parameters, or resolves, creates or discovers them when absent. It
 * then starts a background worker, loads the model through Deserialize and blocks until the worker
 * has emptied a locked queue of nodes awaiting measured-model deserialization. Next it writes the
 * elements that need serialization in one transaction. Only after that are add and delete handlers
 * attached to the model notifier, and they keep the port lists, the deserialization cache, shared
 * resources and parent elements in step with the model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using Devart.Data.Linq;
using Devart.Data.Linq.Monitoring;
using ICSharpCode.SharpZipLib.Zip;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.IWCF;
using Quavanex.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.UserFeedback;
using System.Runtime.InteropServices;
using BELROBEX.NetworkConfigurator.SharedResourceManager;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator
{
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Service;

    using Quavanex;
    using System.Runtime.Remoting.Messaging;

    [Guid("8556AD27-E816-48B0-82DC-5B1B6516A8D1")]
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator
    {
        public const string WizardStepsDirectory = "WizardSteps";
        private const string MODEL_DESERIALIZER_THREAD_NAME = "Model deserializer";
        private NCNetworkElementFactory networkElementFactory;
        private IWCFLogServer logServer;
        private IWCFUserManagement userManagementClient;
        private IWCFInventoryManager inventoryManager;

        /// <summary>
        /// Resolved from the container in a field initializer, so it runs before the constructor
        /// body and before Init registers this instance in the container.
        /// </summary>
        public IProtocolFactory ProtocolFactory { get; } = IoContainer.Container.GetInstanceOf<IProtocolFactory>();

        private IWCFAlarmServer alarmServer;

        /// <summary>
        /// Copied straight from the startup parameters with no fallback, so it stays null when the
        /// caller supplies none.
        /// </summary>
        private IServiceFactory serviceFactory;
        private BELROBEX.NetworkConfigurator.DDMib.DDMibFactory factory;
        private BELROBEX.ConfigurationDatabaseAccess.IConfigDbAccess database;
        /// <summary>
        /// Filled by the Deserialize call in Init with the outcome of loading the model from the
        /// database.
        /// </summary>
        private List<MethodResult> databaseRestorationResult;
        private INCElementNotificationHandlerCompositionChanges notificationHandler;
        /// <summary>
        /// Becomes true near the end of Init, after restoration and the fix-up transaction, and
        /// before the model notifier handlers are attached.
        /// </summary>
        private bool started;
        private IExtLanAccessFactory externalLanAccessFactory;
        private ILinkFactory linkFactory;
        private ISharedResourceManager sharedResourceMgr;
        /// <summary>
        /// Created in Init with both the admin and the trusted flags set.
        /// </summary>
        private Cookie trustedCookie;
        /// <summary>
        /// Built in Init only after alarmServer has been injected or initialized, because the alarm
        /// server is passed to its constructor.
        /// </summary>
        private WCFCommunicationAlarmState wcfCommunicationAlarmState = null;
        /// <summary>
        /// A fresh value per instance, written to the log together with ComponentId when the
        /// instance is built.
        /// </summary>
        private Guid guid;
        /// <summary>
        /// Set to true by the worker loop itself once it starts, and set back to false by the
        /// shutdown callback; StartModelDeserializerThread reads it to avoid creating a second
        /// worker.
        /// </summary>
        private bool measuredModelDeserializerThreadRunning;

        private static readonly string SYNC_START;
        public static readonly string SYNC_START_QOS;
        public static readonly string SYNC_STOP_QOS;
        public static readonly string SYNC_START_RINGMGT;
        public static readonly string SYNC_STOP_RINGMGT;
        public static readonly string SYNC_START_CSMPORTS;
        public static readonly string SYNC_STOP_CSMPORTS;
        public static readonly string SYNC_START_L3PORTS;
        public static readonly string SYNC_STOP_L3PORTS;
        public static readonly string SYNC_START_PORTS_DISABLE;
        public static readonly string SYNC_STOP_PORTS_DISABLE;
        public static readonly string SYNC_START_L3PORTS_NOTINSERVICE;
        public static readonly string SYNC_STOP_L3PORTS_NOTINSERVICE;
        public static readonly string SYNC_START_CSMPORTS_NOTINSERVICE;
        public static readonly string SYNC_STOP_CSMPORTS_NOTINSERVICE;
        public static readonly string SYNC_START_WAIT_PERSIST;
        public static readonly string SYNC_STOP_WAIT_PERSIST;
        private static readonly string SYNC_END;
        internal static readonly List<string> SyncSteps;
        /// <summary>
        /// Static, so all instances share it, and each constructor run replaces it with a new empty
        /// dictionary near the end of Init.
        /// </summary>
        private static Dictionary<Address, IElementNc> previousDirtyElements;
        private int lastTransactionId;

        /// <summary>
        /// Holds the network model
        /// Do not use root.
        /// </summary>
        private INetworkElement root = new NetworkElement();

        private int deleteTransactionId = -1;
        private RegisteredTypeCollection typeCollection = new RegisteredTypeCollection(Common.TypeDestination.NetworkConfiguratorNode);
        /// <summary>
        /// Keyed by integer id. The add handler looks up a node's element manager through
        /// GetElementManager using the node's Number as that id.
        /// </summary>
        private Dictionary<int, IWCFElementManager> elementManagersById = new Dictionary<int, IWCFElementManager>();
        private Dictionary<int, IWCFNetworkMonitor> networkMonitorsById = new Dictionary<int, IWCFNetworkMonitor>();
        private Dictionary<int, IConnection> connectionList = new Dictionary<int, IConnection>();
        private List<ILink> linkList = new List<ILink>();
        private Dictionary<int, IService> serviceList = new Dictionary<int, IService>();

        /// <summary>
        /// Hold a dictionary for created Wizards
        /// </summary>
        private Dictionary<string, WizardBase> wizardList = new Dictionary<string, WizardBase>();

        /// <summary>
        /// Elements waiting to be serialized; its list type is thread-safe, unlike most of the
        /// other collections here.
        /// </summary>
        private ThreadsafeList<IElementNc> elementsToSerialize = new ThreadsafeList<IElementNc>();
        private readonly List<IElementNc> registeredElementsForPostSerializationActions = new List<IElementNc>();

        /// <summary>
        /// Returns a copy made with ToList, so a caller can iterate it while the underlying list is
        /// cleared or extended.
        /// </summary>
        public IEnumerable<IElementNc> RegisteredElementsForPostSerializationActions => registeredElementsForPostSerializationActions.ToList();

        public void ClearRegisteredElementsForPostSerializationActions()
        {
            registeredElementsForPostSerializationActions.Clear();
        }

        private FeedbackManager feedbackManager = new FeedbackManager();
        private TraceListener<INetworkConfigurator> traceListener = new TraceListener<INetworkConfigurator>();
        private LinqMonitor linqMonitor = new LinqMonitor();
        private IThreadManager threadManager = new ThreadManager();

        /// <summary>
        /// Created lazily on first read. Init assigns startupParameters.ExtLanAccessFactory to the
        /// backing field, and when that is null the first read here creates the default
        /// ExtLanAccessFactory.
        /// </summary>
        public IExtLanAccessFactory ExternalLanAccessFactory
        {
            get
            {
                if (externalLanAccessFactory == null)
                {
                    externalLanAccessFactory = new ExtLanAccessFactory();
                }
                return externalLanAccessFactory;
            }
        }


        /// <summary>
        /// Starts empty. The defaults table that follows holds 103 entries: bandwidth, burst and
        /// double-used WAN shaper values for each priority 0 to 7 in four tiers (UltraLow, Low,
        /// Medium and an unsuffixed tier, so 4 × 8 × 3 = 96), plus seven session, tunnel and ring
        /// limits.
        /// </summary>
        private Dictionary<string, int> databaseParameters = new Dictionary<string, int>();
        /// <summary>
        /// These are the parameters which can be overridden in the table "DbParameters"
        /// </summary>
        private Dictionary<string, int> defaultDatabaseParameters = new Dictionary<string, int>
        {	
            {"ReservedWanShaperBandwidthPrio0UltraLow", 0},
            {"ReservedWanShaperBurstPrio0UltraLow", 0},
            {"DoubleUsedWanShaperBandwidthPrio0UltraLow", 0},
            {"ReservedWanShaperBandwidthPrio1UltraLow", 25},
            {"ReservedWanShaperBurstPrio1UltraLow", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio1UltraLow", 0},
            {"ReservedWanShaperBandwidthPrio2UltraLow", 0x1DB},
            {"ReservedWanShaperBurstPrio2UltraLow", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio2UltraLow", 300},
            {"ReservedWanShaperBandwidthPrio3UltraLow", 0},
            {"ReservedWanShaperBurstPrio3UltraLow", 0},
            {"DoubleUsedWanShaperBandwidthPrio3UltraLow", 0},
            {"ReservedWanShaperBandwidthPrio4UltraLow", 300},
            {"ReservedWanShaperBurstPrio4UltraLow", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio4UltraLow", 0},
            {"ReservedWanShaperBandwidthPrio5UltraLow", 0},
            {"ReservedWanShaperBurstPrio5UltraLow", 0},
            {"DoubleUsedWanShaperBandwidthPrio5UltraLow", 0},
            {"ReservedWanShaperBandwidthPrio6UltraLow", 0x13C},
            {"ReservedWanShaperBurstPrio6UltraLow", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio6UltraLow", 0},
            {"ReservedWanShaperBandwidthPrio7UltraLow", 300},
            {"ReservedWanShaperBurstPrio7UltraLow", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio7UltraLow", 0},
            {"ReservedWanShaperBandwidthPrio0Low", 0},
            {"ReservedWanShaperBurstPrio0Low", 0},
            {"DoubleUsedWanShaperBandwidthPrio0Low", 0},
            {"ReservedWanShaperBandwidthPrio1Low", 250},
            {"ReservedWanShaperBurstPrio1Low", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio1Low", 0},
            {"ReservedWanShaperBandwidthPrio2Low", 0x6D6},
            {"ReservedWanShaperBurstPrio2Low", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio2Low", 0x3E8},
            {"ReservedWanShaperBandwidthPrio3Low", 0},
            {"ReservedWanShaperBurstPrio3Low", 0},
            {"DoubleUsedWanShaperBandwidthPrio3Low", 0},
            {"ReservedWanShaperBandwidthPrio4Low", 0x3E8},
            {"ReservedWanShaperBurstPrio4Low", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio4Low", 0},
            {"ReservedWanShaperBandwidthPrio5Low", 0},
            {"ReservedWanShaperBurstPrio5Low", 0},
            {"DoubleUsedWanShaperBandwidthPrio5Low", 0},
            {"ReservedWanShaperBandwidthPrio6Low", 0x4C4},
            {"ReservedWanShaperBurstPrio6Low", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio6Low", 0},
            {"ReservedWanShaperBandwidthPrio7Low", 500},
            {"ReservedWanShaperBurstPrio7Low", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio7Low", 0},
            {"ReservedWanShaperBandwidthPrio0Medium", 0},
            {"ReservedWanShaperBurstPrio0Medium", 0},
            {"DoubleUsedWanShaperBandwidthPrio0Medium", 0},
            {"ReservedWanShaperBandwidthPrio1Medium", 300},
            {"ReservedWanShaperBurstPrio1Medium", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio1Medium", 0},
            {"ReservedWanShaperBandwidthPrio2Medium", 0x1B58},
            {"ReservedWanShaperBurstPrio2Medium", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio2Medium", 0x128E},
            {"ReservedWanShaperBandwidthPrio3Medium", 0},
            {"ReservedWanShaperBurstPrio3Medium", 0},
            {"DoubleUsedWanShaperBandwidthPrio3Medium", 0},
            {"ReservedWanShaperBandwidthPrio4Medium", 0x128E},
            {"ReservedWanShaperBurstPrio4Medium", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio4Medium", 0},
            {"ReservedWanShaperBandwidthPrio5Medium", 0},
            {"ReservedWanShaperBurstPrio5Medium", 0},
            {"DoubleUsedWanShaperBandwidthPrio5Medium", 0},
            {"ReservedWanShaperBandwidthPrio6Medium", 0x1AE4},
            {"ReservedWanShaperBurstPrio6Medium", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio6Medium", 0},
            {"ReservedWanShaperBandwidthPrio7Medium", 0x2BC},
            {"ReservedWanShaperBurstPrio7Medium", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio7Medium", 0},
            {"ReservedWanShaperBandwidthPrio0", 0},
            {"ReservedWanShaperBurstPrio0", 0},
            {"DoubleUsedWanShaperBandwidthPrio0", 0},
            {"ReservedWanShaperBandwidthPrio1", 500},
            {"ReservedWanShaperBurstPrio1", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio1", 0},
            {"ReservedWanShaperBandwidthPrio2", 0x3A98},
            {"ReservedWanShaperBurstPrio2", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio2", 0x2710},
            {"ReservedWanShaperBandwidthPrio3", 0},
            {"ReservedWanShaperBurstPrio3", 0},
            {"DoubleUsedWanShaperBandwidthPrio3", 0},
            {"ReservedWanShaperBandwidthPrio4", 0x2710},
            {"ReservedWanShaperBurstPrio4", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio4", 0},
            {"ReservedWanShaperBandwidthPrio5", 0},
            {"ReservedWanShaperBurstPrio5", 0},
            {"DoubleUsedWanShaperBandwidthPrio5", 0},
            {"ReservedWanShaperBandwidthPrio6", 0x33D3},
            {"ReservedWanShaperBurstPrio6", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio6", 0},
            {"ReservedWanShaperBandwidthPrio7", 0x3E8},
            {"ReservedWanShaperBurstPrio7", 0x3A98},
            {"DoubleUsedWanShaperBandwidthPrio7", 0},
            {"MaxNumberOfBfdSessionsUltraLow", 2},
            {"MaxNumberOfBfdSessionsLow", 8},
            {"MaxNumberOfBfdSessionsMedium", 0x40},
            {"MaxNumberOfBfdSessions", 0x80},
            {"MaxNumberOfBfdSessionsPerNode", 0x20},
            {"MaxNumberOfTunnelsPerSharedLsp", 0x10},
            {"MaxNumberOfLogicalRingsPerNode", 0x40}};

        /// <summary>
        /// Pause in milliseconds between passes of the worker loop. Each pass empties the whole
        /// queue before this sleep, so it only delays the pickup of nodes that are queued while the
        /// worker is idle.
        /// </summary>
        private int processMeasuredModelsSleepTime = 250;
        /// <summary>
        /// Built with a case-insensitive comparer, so a lookup of "lanwan1glink" finds the same
        /// entry as "LANWAN1GLink".
        /// </summary>
        private readonly Dictionary<string, string> readableElementNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // IMPORTANT keep in sync with NCGui::Model::ObjectTreeViewModel::ExtractReadableName
            { "LANWAN1GLink", "Ethernet 1G" },
            { "LANWAN10GLink", "Ethernet 10G" },
            { "E1WANLink", "E1T1" },
            { "OLSE1WanLink", "External E1 Link" },
            { "SHDSLLink", "SHDSL" },
            { "MonitoredLink", "Monitored Link" },
            { "CircuitEmulation", "Circuit Emulation" },
            { "Ethernet", "Ethernet" },
            { "OpticalLowSpeedSerial", "Optical Low Speed Serial" },
            { "SerialEthernet", "Serial Ethernet" },
            { "VoiceService", "Voice Service" }
        };

        /// <summary>
        /// Keyed by element address; one result is kept per address.
        /// </summary>
        private Dictionary<Address, MethodResult> lastLoadElementResult = new Dictionary<Address, MethodResult>();
        /// <summary>
        /// The list serves both as the queue of nodes whose measured models still need
        /// deserializing and as the lock object for every access to it.
        /// </summary>
        private List<INode> nodeListForDeserializingMeasuredModel = new List<INode>();
        /// <summary>
        /// Keyed by DatabaseId; the delete handler drops an element's entry so that a later lookup
        /// does not find a deleted element.
        /// </summary>
        private Dictionary<int, IElementNc> deserializationCache = new Dictionary<int, IElementNc>();

        /// <summary>
        /// Subscribed to ElementPostDeletedEvent in Init, so it runs only for deletions made after
        /// startup. Port bookkeeping uses the element's port flags, while shared-resource removal
        /// and parent notification happen only when the element is an IElementNc.
        /// </summary>
        private void ModelNotifierOnElementDeletedEvent(INetworkElement deletedNetworkElement)
        {
            var concreteDeletedElement = deletedNetworkElement as IElementNc;
            // Uses the deleted element's DatabaseId directly, so the handler expects a non-null
            // element.
            if (deserializationCache.ContainsKey(deletedNetworkElement.DatabaseId))
            {
                deserializationCache.Remove(deletedNetworkElement.DatabaseId);
            }

            var port = deletedNetworkElement as Layer2.INCPort;

            if (port != null && port.IsSwitchPort)
            {
                // List.Remove takes out the first matching entry and does nothing when the port
                // was never listed.
                allSwitchPorts.Remove(port);
                if (port.IsBackEndPort)
                {
                    allBackendSwitchPorts.Remove(port);
                }
                // A loopback switch port raises a configuration mismatch on deletion as well as on
                // addition.
                if (port.IsLoopbackPort)
                {
                    RaiseConfigurationMismatch(port);
                }
            }

            // Checked separately from the switch-port branch, so a port can be in both the
            // switch-port list and the virtual-port list.
            if (port != null && port.IsVirtualPort)
            {
                allVirtualPorts.Remove(port);
            }

            // The parent is read from the element after the post-delete event. Only a
            // NetworkElementNC parent is told about the removal; any other parent type is skipped.
            var parentElement = deletedNetworkElement.Parent as NetworkElementNC;
            if (concreteDeletedElement != null)
            {
                SharedResourceManager.RemoveSharedResources(concreteDeletedElement);
                if (parentElement != null)
                {
                    parentElement.NotifyChildRemoved(concreteDeletedElement);
                }
            }
        }

        private List<Layer2.INCPort> allSwitchPorts = new List<Layer2.INCPort>();
        private List<Layer2.INCPort> allBackendSwitchPorts = new List<Layer2.INCPort>();
        private List<Layer2.INCPort> allVirtualPorts = new List<Layer2.INCPort>();
        private Dictionary<Connection.Xtran.IXtranConnection, int> numberOfServicePerconnection = new Dictionary<Connection.Xtran.IXtranConnection, int>();

        /// <summary>
        /// Mirrors the delete handler. A switch port goes into allSwitchPorts, and back-end ports
        /// also go into allBackendSwitchPorts. A virtual port is listed even when it is not a
        /// switch port, and the delete handler removes it the same way.
        /// </summary>
        private void ModelNotifier_ElementAddedEvent(INetworkElement addedNetworkElement)
        {
            // One result object is passed by reference to both protocol attachment and
            // serialization below, so a failure recorded by either ends up in the same result.
            var result = new MethodResult();
            var addedElementNc = addedNetworkElement as IElementNc;

            // A node added while the configurator runs gets its element manager as at the start
            // (a node's number is its element manager's id), as the network monitor does.
            var addedNode = addedNetworkElement as Node;
            if (addedNode != null && addedNode.ElementManager == null)
            {
                addedNode.ElementManager = GetElementManager(addedNode.Number);
            }

            // The cast starts from addedElementNc, so an element that is not an IElementNc never
            // gets port bookkeeping, unlike the delete handler, which casts the raw element.
            var port = addedElementNc as Layer2.INCPort;
            if (port != null && port.IsSwitchPort)
            {
                allSwitchPorts.Add(port);
                if (port.IsBackEndPort)
                {
                    allBackendSwitchPorts.Add(port);
                }

                // Raised as soon as a loopback switch port appears in the model, just as the
                // delete handler does on removal.
                if (port.IsLoopbackPort)
                {
                    RaiseConfigurationMismatch(port);
                }
            }

            if (port != null && port.IsVirtualPort)
            {
                allVirtualPorts.Add(port);
            }

            // Steps for an IElementNc run in a fixed order: the NetworkElementNC parent is
            // notified, default protocols are attached, the element is serialized as a one-element
            // array, and then each shared resource it creates is registered.
            var parentNode = addedNetworkElement.Parent as NetworkElementNC;
            if (addedElementNc != null)
            {
                if (parentNode != null)
                {
                    parentNode.NotifyChildAdded(addedElementNc);
                }
                AttachDefaultProtocolsToElement(addedElementNc, ref result);
                SerializeElements(new[] { addedElementNc }, ref result);
                foreach (var sharedResource in addedElementNc.CreateSharedResources())
                {
                    SharedResourceManager.AddSharedResource(sharedResource);
                }
            }
        }

        /// <summary>
        /// Nodes registered with this configurator; it starts empty for each instance.
        /// </summary>
        private readonly List<INode> registeredNodes = new List<INode>();

        /// <summary>
        /// Runs Init with an empty parameter object, so every optional collaborator goes through
        /// its fallback path: the container for the database and notification handler, and the Init
        /// or Discover methods for the rest.
        /// </summary>
        public NetworkConfigurator()
        {
            // Assigned before Init so the protocol dictionary exists while startup registers types
            // and restores the model.
            ProtocolDictionary = new Dictionary<int, BELROBEX.NetworkConfigurator.Protocol.INCProtocol>();
            var startupParameters = new NetworkConfiguratorStartupParameters { };
            this.Init(startupParameters);
        }

        public NetworkConfigurator(NetworkConfiguratorStartupParameters startupParameters)
        {
            ProtocolDictionary = new Dictionary<int, BELROBEX.NetworkConfigurator.Protocol.INCProtocol>();
            Init(startupParameters);
        }

        private void Init(NetworkConfiguratorStartupParameters startupParameters)
        {
            // Registers this instance as INetworkConfigurator before any collaborator is resolved
            // or created below.
            INetworkConfigurator theOne = this;
            IoContainer.Container.RegisterInstance(theOne);

            trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };

            // A missing database is taken from the container and written back into the caller's
            // parameter object.
            if (startupParameters.Database == null)
            {
                startupParameters.Database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            }

            this.database = startupParameters.Database;

            serviceFactory = startupParameters.ServiceFactory;

            MethodResult result = MethodResult.OK;

            // ComponentId is assigned only when the lookup succeeds; on failure it keeps its
            // previous value and startup carries on.
            var belrobexComponent = Database.GetConfiguredNetWorkConfigurator(ref result);
            if (result.Success)
            {
                ComponentId = belrobexComponent.Comp_Id;
            }

            ReadSettings();

            this.guid = Guid.NewGuid();

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Constructing NetworkConfigurator with id {0} and Guid {1}.", ComponentId, guid);
            // Monitoring is switched on only when the DbMonitor app setting equals "True" exactly;
            // the string comparison is case-sensitive, so a value such as "true" leaves it off.
            linqMonitor.IsActive = false; // default
            if (AppConfig.Load().GetAppSetting(@"DbMonitor") == @"True")
            {
                linqMonitor.IsActive = true;
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, @"NC: DbMonitor activated");
            }
            notificationHandler = startupParameters.NotificationHandler ?? IoContainer.Container.GetInstanceOf<INCElementNotificationHandlerCompositionChanges>();
            RegisterKnownNodeTypesInDatabase();
            RegisterProtocolTypesInDatabase();

            // Each server follows the same pattern: an injected instance is used as given,
            // otherwise the matching Init method sets the field.
            if (startupParameters.LogServer == null)
            {
                InitLogserver();
            }
            else
            {
                this.logServer = startupParameters.LogServer;
            }

            if (startupParameters.UserManager == null)
            {
                InitUserManager();
            }
            else
            {
                this.userManagementClient = startupParameters.UserManager;
            }

            if (startupParameters.AlarmServer == null)
            {
                InitAlarmServer();
            }
            else
            {
                this.alarmServer = startupParameters.AlarmServer;
            }

            if (startupParameters.InventoryManager == null)
            {
                InitInventoryManager();
            }
            else
            {
                this.inventoryManager = startupParameters.InventoryManager;
            }

            InitLicenseManager();

            // The element factory is populated before element managers and network monitors are
            // discovered or stubbed, and before the model is deserialized.
            PopulateNetworkElementFactory();

            // Supplied element managers are passed to StubElementManagers instead of being
            // discovered; network monitors below are handled the same way.
            if (startupParameters.ElementManagers == null)
            {
                DiscoverElementManagers();
            }
            else
            {
                StubElementManagers(startupParameters.ElementManagers);
            }

            if (startupParameters.NetworkMonitors == null)
            {
                DiscoverNetworkMonitors();
            }
            else
            {
                StubNetworkMonitors(startupParameters.NetworkMonitors);
            }

            // Assigned only when one is supplied; otherwise sharedResourceMgr keeps its current
            // value.
            if (startupParameters.SharedResourceManager != null)
            {
                this.sharedResourceMgr = startupParameters.SharedResourceManager;
            }

            this.wcfCommunicationAlarmState = new WCFCommunicationAlarmState(this.alarmServer);

            // The worker starts before Deserialize, so nodes queued while the model loads are
            // picked up at once. The wait loop below depends on the worker taking nodes off the
            // queue.
            StartModelDeserializerThread();
            this.Deserialize(Database, out this.databaseRestorationResult);
            SyncNetworkMonitors();

            // Blocks the constructor until every queued node has had its measured models
            // deserialized, polling every 100 ms. If a node's DeserializeMeasuredModels throws,
            // the error is logged and the node is still taken off the queue.
            while (GetNumberOfNodesToDeserializeMeasuredModel() > 0)
            {
                // The wait has no time limit; it ends only when the queue count reaches zero.
                Thread.Sleep(100);
            }

            // Both caches are switched off only after deserialization and the measured-model wait
            // have finished, and before the fix-up transaction starts.
            CacheManager.DisableCache();
            DeserializationHelper.DisableCache();
            // Elements flagged as needing serialization during restoration are written in one
            // transaction. The transaction is always closed, even when the fix step throws, and
            // commits only when the fix step finishes successfully.
            var transactionId = CreateDatabaseTransaction(ref result);

            // When opening the transaction fails, the fix-up step is skipped entirely and startup
            // continues.
            if (result.Success)
            {
                var fixSucceeded = false;
                try
                {
                    var fixElementsResult = new MethodResult();
                    FixElementsThatNeedSerialization(transactionId, ref fixElementsResult);
                    fixSucceeded = fixElementsResult.Success;
                }
                finally
                {
                    var closeTransactionResult = new MethodResult();
                    CloseDatabaseTransaction(transactionId, fixSucceeded, ref closeTransactionResult);
                }
            }

            // Reset on every construction, which discards whatever an earlier instance left in
            // this static dictionary.
            previousDirtyElements = new Dictionary<Address, IElementNc>();
            started = true;

            // A new notifier replaces the root's notifier, and the handlers are subscribed only
            // now. Elements loaded during restoration therefore never pass through the add
            // handler's protocol attachment and serialization.
            root.ModelNotifier = new ModelNotifier();
            root.ModelNotifier.ElementAddedEvent += ModelNotifier_ElementAddedEvent;
            root.ModelNotifier.ElementPostDeletedEvent += ModelNotifierOnElementDeletedEvent;

            // May assign null; the ExternalLanAccessFactory getter then creates a default factory
            // on first use.
            externalLanAccessFactory = startupParameters.ExtLanAccessFactory;

            // linkFactory is replaced only when a value is supplied.
            if (startupParameters.LinkFactory != null)
            {
                linkFactory = startupParameters.LinkFactory;
            }



            // The tracing directory is the log path joined with the database file name from the
            // connection string; for example, log path "logs" and file "model.db" give
            // "logs/model.db", created as a directory.
            if (Database.ConnectionString != null)
            {
                // Any exception here is swallowed, so a bad connection string or an uncreatable
                // directory does not stop construction. XtranTracingPath may already be set even
                // when CreateDirectory fails.
                try
                {
                    var dbSettings = Common.DbSettings.FromConnectionString(Database.ConnectionString);
                    var containingDir = System.IO.Path.Combine(Common.Util.LogConfigurationReaderHelper.GetLogPath(), dbSettings.DatabaseFile);
                    XtranTracingPath = containingDir;
                    Directory.CreateDirectory(XtranTracingPath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Passed to the thread manager as the worker's stop callback. Clearing the flag ends the
        /// loop after the current pass and its sleep, not at once.
        /// </summary>
        private void ShutdownModelDeserializerThread()
        {
            this.measuredModelDeserializerThreadRunning = false;
        }

        /// <summary>
        /// Endless loop for deserializing measured models
        /// </summary>
        private void ProcessMeasuredModels()
        {
            try
            {
                // The worker sets the flag itself, so it becomes true only once the thread is
                // running, not when StartModelDeserializerThread returns.
                this.measuredModelDeserializerThreadRunning = true;

                while (this.measuredModelDeserializerThreadRunning)
                {
                    // Empties the whole queue, then sleeps. Failures inside a node's
                    // deserialization are caught further down; any other exception leaves this
                    // loop through the handlers below and ends the worker.
                    GetNextNodeAndDeserializeMeasuredModel();

                    Thread.Sleep(this.processMeasuredModelsSleepTime);
                }
            }
            catch (ThreadAbortException)
            {
                // On .NET Framework a caught ThreadAbortException is raised again at the end of
                // this block, so logging is all that happens before the thread ends.
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Model deserialize stopped.");
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Model deserialize thread stopped with exception: {0}", ex.ToString());
            }
        }

        private void StartModelDeserializerThread()
        {
            // Skips creation while the flag is set, which is only after a worker has actually
            // entered its loop.
            if (!this.measuredModelDeserializerThreadRunning)
            {
                MethodResult result = new MethodResult();
                this.threadManager.CreateThread(MODEL_DESERIALIZER_THREAD_NAME, this.ProcessMeasuredModels, this.ShutdownModelDeserializerThread, 1000, ref result);
                this.threadManager.StartThread(MODEL_DESERIALIZER_THREAD_NAME, ref result);
            }
        }

        private void StopModelDeserializerThread()
        {
            MethodResult result = new MethodResult();
            // Stops the worker by its registered thread name through the thread manager.
            this.threadManager.StopThread(MODEL_DESERIALIZER_THREAD_NAME, ref result);
        }

        /// <summary>
        /// Drains the queue recursively: it peeks at the head, deserializes it, removes it and
        /// calls itself again, so the call depth grows with the number of nodes queued. With [A, B]
        /// queued, A is handled and removed, then B, and the third call sees an empty list and
        /// returns.
        /// </summary>
        private void GetNextNodeAndDeserializeMeasuredModel()
        {
            var node = GetNextNodeToDeserializeMeasuredModel();
            if (node != null)
            {
                try
                {
                    // The lock is not held during deserialization, so other threads can queue
                    // nodes meanwhile and this recursion will reach them.
                    node.DeserializeMeasuredModels();
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Deserializing measured models of a node failed: {0}", ex.ToString());
                }
                // The node is removed only after its deserialization ends, whether it succeeded or
                // threw. Until then the Init wait loop and
                // WaitTillMeasuredModelIsDeserializedForNode still count it as pending.
                this.RemoveNodeFromNodesToDeserializeMeasuredModelList(node);

                GetNextNodeAndDeserializeMeasuredModel();
            }
        }

        private void RemoveNodeFromNodesToDeserializeMeasuredModelList(INode node)
        {
            lock (this.nodeListForDeserializingMeasuredModel)
            {
                // List.Remove takes out the first equal entry only.
                this.nodeListForDeserializingMeasuredModel.Remove(node);
            }
        }

        private INode GetNextNodeToDeserializeMeasuredModel()
        {
            lock (this.nodeListForDeserializingMeasuredModel)
            {
                // Peeks without removing, so the node stays visible as pending while it is being
                // processed.
                if (nodeListForDeserializingMeasuredModel.Count > 0)
                {
                    return (INode)nodeListForDeserializingMeasuredModel[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Blocks the caller, polling every 100 ms, while the node is queued or being deserialized.
        /// A node that was never queued returns at once, and there is no time limit.
        /// </summary>
        public void WaitTillMeasuredModelIsDeserializedForNode(INode node)
        {
            while (NodeIsInListForMeasuredModelToBeDeserialized(node))
            {
                Thread.Sleep(100);
            }
        }

        private bool NodeIsInListForMeasuredModelToBeDeserialized(INode node)
        {
            lock (nodeListForDeserializingMeasuredModel)
            {
                return nodeListForDeserializingMeasuredModel.Contains(node);
            }
        }

        public void AddNodeForDeserializingMeasuredModel(INode node)
        {
            lock (this.nodeListForDeserializingMeasuredModel)
            {
                // Added under the same lock the worker uses; the node is queued only when it is
                // not already in the list.
                this.nodeListForDeserializingMeasuredModel.AddIfNotInList(node);
            }
        }

        private int GetNumberOfNodesToDeserializeMeasuredModel()
        {
            lock (this.nodeListForDeserializingMeasuredModel)
            {
                // Read under the lock; the Init wait loop polls this count until it reaches zero.
                return this.nodeListForDeserializingMeasuredModel.Count;
            }
        }

        static bool useBfdOffload = false;
        /// <summary>
        /// Highest service priority; the default shaper table has keys for priorities 0 through 7.
        /// </summary>
        static int maxServicePriority = 7;

        /// <summary>
        /// Declared volatile, so a write on one thread is visible to reads on other threads without
        /// a lock.
        /// </summary>
        private volatile bool scenariosAreRunning = false;
    }
}
