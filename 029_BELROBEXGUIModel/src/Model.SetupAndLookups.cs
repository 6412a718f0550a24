/*
 * Holds the setup, teardown and read-only lookups of the GUI Model. The constructor stores the
 * application flags in properties and in the process-wide Statics, runs the setup steps, gives
 * both element trees (ConfiguredRoot and MeasuredRoot) an IModelNotifier from the IoC container
 * and hooks the two subscription keepers. GetWCFInfo later registers the model with each service
 * client present: element managers feed ConfiguredRoot and the inventory client feeds
 * MeasuredRoot. The lookup methods read those trees and the id-keyed dictionaries without changing
 * them. Dispose moves onto the WPF dispatcher thread before stopping timers and disposing every
 * client, and CheckLoadBusy pairs a blocking window with a background poll that closes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.UserFeedback;
using BELROBEX.InventoryManager;

namespace BELROBEX.GUIModel
{
    public partial class Model : IModel
    {
        /// <summary>
        /// Stays -1 until something assigns it.
        /// </summary>
        public int TransactionId { get; set; } = -1;

        /// <summary>
        /// Each RegisteredTypeCollection is tagged with the TypeDestination it serves, so
        /// card-property, node, port, protocol, service, link, measurement and result types are
        /// kept in separate collections.
        /// </summary>
        public RegisteredTypeCollection RegisteredCardProperties { get; } = new RegisteredTypeCollection(TypeDestination.GUICardProps);
        private Dictionary<string, ConstructorInfo> monitoringInfosConstructors = new Dictionary<string, ConstructorInfo>();
        private readonly Dictionary<string, DllInfo> dllInfos = new Dictionary<string, DllInfo>();

        private readonly RegisteredTypeCollection registeredNodeTypes = new RegisteredTypeCollection(TypeDestination.GUINode);
        private readonly RegisteredTypeCollection registeredPortTypes = new RegisteredTypeCollection(TypeDestination.GUIPort);
        private readonly RegisteredTypeCollection registeredProtocolTypes = new RegisteredTypeCollection(TypeDestination.GUIProtocol);
        private readonly RegisteredTypeCollection registeredProtocolTypeTypes = new RegisteredTypeCollection(TypeDestination.GUIProtocolType);
        private readonly RegisteredTypeCollection registeredServiceTypeTypes = new RegisteredTypeCollection(TypeDestination.GUIServiceType);
        private readonly RegisteredTypeCollection registeredServiceTypes = new RegisteredTypeCollection(TypeDestination.GUIService);
        private readonly RegisteredTypeCollection registeredConfiguredLinkProperties = new RegisteredTypeCollection(TypeDestination.GuiConfiguredLink);
        private readonly RegisteredTypeCollection registeredMeasurementTypes = new RegisteredTypeCollection(TypeDestination.GuiAssuranceMeasurement);
        private readonly RegisteredTypeCollection registeredResultTypes = new RegisteredTypeCollection(TypeDestination.GuiAssuranceResult);
        private readonly Dictionary<string, GuiMonitor> monitorList = new Dictionary<string, GuiMonitor>();
        /// <summary>
        /// Expander group definitions per element type, keyed inside by group id;
        /// GetExpanderDefinition and GetExpanderGroup at the end of this file read it.
        /// </summary>
        private readonly ThreadsafeDictionary<Type, Dictionary<int, PropertyGroup>> expanderGroupDefs = new ThreadsafeDictionary<Type, Dictionary<int, PropertyGroup>>();
        /// <summary>
        /// One ConcurrentQueue per service kind, so callback threads can enqueue and another thread
        /// can dequeue without an external lock.
        /// </summary>
        private readonly ConcurrentQueue<DBS_WCF_Command_Object> dbsEventQueue = new ConcurrentQueue<DBS_WCF_Command_Object>();
        private readonly ConcurrentQueue<EM_WCF_Command_Object> emEventQueue = new ConcurrentQueue<EM_WCF_Command_Object>();
        private readonly ConcurrentQueue<NM_WCF_Command_Object> nmEventQueue = new ConcurrentQueue<NM_WCF_Command_Object>();
        private readonly ConcurrentQueue<NC_WCF_Command_Object> ncEventQueue = new ConcurrentQueue<NC_WCF_Command_Object>();
        private readonly ConcurrentQueue<IM_WCF_Command_Object> imEventQueue = new ConcurrentQueue<IM_WCF_Command_Object>();
        private readonly ConcurrentQueue<LM_WCF_Command_Object> lmEventQueue = new ConcurrentQueue<LM_WCF_Command_Object>();
        private readonly ConcurrentQueue<SCH_WCF_Command_Object> schEventQueue = new ConcurrentQueue<SCH_WCF_Command_Object>();
        private readonly ConcurrentQueue<SN_WCF_Command_Object> snEventQueue = new ConcurrentQueue<SN_WCF_Command_Object>();

        private readonly ConcurrentQueue<WCFLogEvent> logQueue = new ConcurrentQueue<WCFLogEvent>();

        private readonly ThreadsafeList<MeasuredLink> measuredLinks = new ThreadsafeList<MeasuredLink>();
        private readonly ThreadsafeList<ConfiguredLink> configuredLinks = new ThreadsafeList<ConfiguredLink>();
        private readonly ThreadsafeDictionary<string, EntryPoint> dcnEntryPoints = new ThreadsafeDictionary<string, EntryPoint>();
        private readonly ThreadsafeDictionary<string, ThreadsafeDictionary<string, IPropertyGui>> unknowPropertyListPerType = new ThreadsafeDictionary<string, ThreadsafeDictionary<string, IPropertyGui>>();
        private readonly ThreadsafeList<CounterData> countersAddedToSnmpNorthbound = new ThreadsafeList<CounterData>();

        public INetworkElement ConfiguredRoot { get; } = new ConfiguredRoot();

        public FeedbackManager NcFeedbackManager { get; set; } = new FeedbackManager();

        public FeedbackManager ImFeedbackManager { get; set; } = new FeedbackManager();

        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public INetworkElement MeasuredRoot { get; } = new MeasuredRoot();

        public GuiPropDependancies PropertyDependancies { get; set; } = new GuiPropDependancies();

        public Dictionary<int, Connection> Connections { get; set; } = new Dictionary<int, Connection>();

        public Dictionary<int, Service> Services { get; set; } = new Dictionary<int, Service>();

        public Dictionary<int, ProtocolType> ProtocolTypes { get; set; } = new Dictionary<int, ProtocolType>();

        public Dictionary<int, ServiceType> ServiceTypes { get; set; } = new Dictionary<int, ServiceType>();

        public Dictionary<string, GuiMeasurement> Measurements { get; set; } = new Dictionary<string, GuiMeasurement>();

        public Dictionary<int, GroupNode> Groups { get; set; } = new Dictionary<int, GroupNode>();

        public int ChildsLockTimeout { get; } = 30000;

        /// <summary>
        /// Only PropertyReadValueDirtyTime has a private setter, so it can change inside Model,
        /// while the two lock timeouts keep their initial values.
        /// </summary>
        public int PropertyReadValueDirtyTime { get; private set; } = 500;

        public int LockTimeout { get; } = 540000;

        private ViewModelUpdater measuredLinksNotifier = new ViewModelUpdater();
        private ViewModelUpdater configuredLinksNotifier = new ViewModelUpdater();
        private ViewModelUpdater dcnEntryPointsNotifier = new ViewModelUpdater();
        private ViewModelUpdater ncElementsNotifier = new ViewModelUpdater();
        private ViewModelUpdater nmElementsNotifier = new ViewModelUpdater();
        private ViewModelUpdater loggingNotifier = new ViewModelUpdater();
        private ViewModelUpdater assuranceNotifier = new ViewModelUpdater();

        /// <summary>
        /// Both keepers get their first-subscriber and no-subscribers-left handlers in the
        /// constructor, so the model is told when a keeper gains its first subscriber and when it
        /// loses its last.
        /// </summary>
        private SubscriptionKeeper<IViewModelUpdate> stateChangeSubscription = new SubscriptionKeeper<IViewModelUpdate>();
        private SubscriptionKeeper<IViewModelUpdate> nmStateChangeSubscription = new SubscriptionKeeper<IViewModelUpdate>();

        /// <summary>
        /// SupportsRecursion lets a thread that already holds this lock take it again instead of
        /// getting a LockRecursionException.
        /// </summary>
        private ReaderWriterLockSlim lockNetworkConfigurator = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public Model(Cookie userCookie, string language, bool debugEnabled, bool expert, bool exportEnabled)
        {
            AppLanguage = language;
            AppDebugEnabled = debugEnabled;
            AppExpertMode = expert;
            AppExportEnabled = exportEnabled;

            // These Statics are assigned unconditionally, so every Model constructed overwrites
            // UnitTesting, ItsIModelIsNull and UserCookie for the whole process; the setup steps
            // below run only after that.
            Statics.UnitTesting = false;
            Statics.ItsIModelIsNull = false;
            Statics.UserCookie = userCookie;

            ReadSettings();
            PopulateNetworkElementFactory();
            RetrieveDllInfoConstructors();
            RetrieveMonitoringInfoConstructors();

            // Both trees get their notifier from the IoC container, so notifications from either
            // tree go through whatever IModelNotifier the container resolves.
            ConfiguredRoot.ModelNotifier = IoContainer.Container.GetInstanceOf<IModelNotifier>();
            MeasuredRoot.ModelNotifier = IoContainer.Container.GetInstanceOf<IModelNotifier>();

            GuiWizardFactory = IoContainer.Container.GetInstanceOf<IGuiWizardFactory>();

            GuiAssuranceFactory = new GuiAssuranceFactory();
            GuiInventoryFactory = new GuiInventoryFactory();

            // Wired last, after both trees and factories are in place.
            stateChangeSubscription.FirstSubscriberAddedEvent += StateChangeSubscription_FirstSubscriberAddedEvent;
            stateChangeSubscription.NoSubscribersLeftEvent += StateChangeSubscription_NoSubscribersLeftEvent;

            nmStateChangeSubscription.FirstSubscriberAddedEvent += NmStateChangeSubscription_FirstSubscriberAddedEvent;
            nmStateChangeSubscription.NoSubscribersLeftEvent += NmStateChangeSubscription_NoSubscribersLeftEvent;
        }

        /// <summary>
        /// Chains to the main constructor with fixed "EN-gb", debug and expert on and export off,
        /// then injects the given clients. UnitTesting is assigned after the chained constructor
        /// has set it to false, so this parameter (default true) is the value that remains.
        /// </summary>
        public Model(Cookie userCookie, Dictionary<int, IWCFElementManager> elementManagers,
                     IWCFUserManagement userManager = null, IIM_WCF_Client inventoryManager = null,
                     INC_WCF_Client networkConfigurator = null, bool unitTesting = true, ILM_WCF_Client licManager = null) : this(userCookie, "EN-gb", true, true, false)
        {
            IWCF_IM = inventoryManager;
            IWCF_NC = networkConfigurator;
            IWCF_LM = licManager;
            Statics.UnitTesting = unitTesting;
        }

        ~Model()
        {
        }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Dispose of the Model.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Once IsDisposed is set, further calls do nothing; it is set only at the end of the
            // disposing path, so a call deferred to the dispatcher is not yet marked disposed.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // From any thread other than the WPF dispatcher thread, the whole disposal is
                    // queued to the dispatcher through Dispose() and this call returns at once;
                    // with no Application, the work runs on the calling thread.
                    if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher.Thread != Thread.CurrentThread)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DisposeDelegate(Dispose));

                        return;
                    }

                    // Timers stop before the clients are disposed, and the two tree roots are
                    // disposed after the clients.
                    StopTimers();
                    DisposeAllWCFClients();

                    ((IDisposable)ConfiguredRoot).Dispose();
                    ((IDisposable)MeasuredRoot).Dispose();

                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Also the target queued to the dispatcher above, so the deferred call re-enters
        /// Dispose(true) on the dispatcher thread.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Each configured-node lookup here passes true to GetAllChildrenOfType and builds a new
        /// list on every call.
        /// </summary>
        public List<IElement> GetConfiguredNodes()
        {
            return ConfiguredRoot.GetAllChildrenOfType<ConfiguredNode>(true).Cast<IElement>().ToList();
        }

        public List<IElement> GetConfiguredXtranNodes()
        {
            return ConfiguredRoot.GetAllChildrenOfType<ConfiguredNode>(true).Where(x => x.ElementFamilyType == ElementFamilyType.XTran).Cast<IElement>().ToList();
        }

        public IElement GetConfiguredNodeById(int nodeId)
        {
            // Returns null when no configured node has that DatabaseId; if several match, the
            // first one enumerated is returned.
            return ConfiguredRoot.GetAllChildrenOfType<ConfiguredNode>(true).FirstOrDefault(n => n.DatabaseId == nodeId);
        }

        /// <summary>
        /// Returns the nodes containing ports of portType
        /// </summary>
        public List<IElement> GetNodesSuitableForPortType(string portType)
        {
            // A node qualifies when any port in it, directly under the node or under one of its
            // cards, has an ElementType equal to portType ignoring case.
            return ConfiguredRoot.GetAllChildrenOfType<ConfiguredNode>(true).Where(n => CheckNodeForPortType(n, portType)).Cast<IElement>().ToList();
        }

        private bool CheckNodeForPortType(ConfiguredNode node, string portType)
        {
            var result = MethodResult.OK;
            var cards = node.GetListChildren(ref result);

            // A node whose children cannot be read is treated as having no matching port.
            if(!result.Success)
            {
                return false;
            }

            // Cards are searched one level deeper, while a port hanging directly off the node is
            // compared itself. Example: portType "eth" matches a port whose ElementType is "ETH",
            // because both sides are upper-cased.
            foreach(var c in cards)
            {
                if(c.GetType().IsSubclassOf(typeof(ConfiguredCard)))
                {
                    foreach (var p in c.GetListChildren(ref result))
                    {
                        if (p.ElementType.ToUpper() == portType.ToUpper())
                        {
                            return true;
                        }
                    }
                }
                else if(c.GetType().IsSubclassOf(typeof(Port)))
                {
                    if(c.ElementType.ToUpper() == portType.ToUpper())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public List<IElement> GetConnections()
        {
            var ret = new List<IElement>();
            // Values are added to a new list, so adding to or removing from the result leaves
            // Connections unchanged.
            foreach(var c in Connections.Values)
            {
                ret.Add(c);
            }
            return ret;
        }

        /// <summary>
        /// Returns the list of Virtual LANs
        /// </summary>
        public List<IElement> GetVirtualLans()
        {
            var ret = new List<IElement>();
            foreach (var s in Services.Values)
            {
                // Only services whose address subtype is VLAN are returned; the other entries of
                // Services are skipped.
                if (s.ElementAddress.AddressSubtype == AddressSubtypes.VLAN)
                {
                    ret.Add(s);
                }
            }
            return ret;
        }


        public List<IElement> GetServices()
        {
            var result = MethodResult.OK;
            var ret = new List<IElement>();
            // Flattens the children of every service type into one list, casting each child to
            // IElement.
            foreach(var st in ServiceTypes.Values)
            {
                foreach(var s in st.GetChildren(ref result).Values)
                {
                    ret.Add((IElement)s);
                };
            }
            return ret;
        }

        /// <summary>
        /// Returns all the protocols which are subentities of protocol types
        /// </summary>

        public List<IElement> GetProtocols()
        {
            var result = MethodResult.OK;
            var ret = new List<IElement>();
            // Same flattening as GetServices, over the children of every protocol type.
            foreach (var pt in ProtocolTypes.Values)
            {
                foreach (var pr in pt.GetChildren(ref result).Values)
                {
                    ret.Add((IElement)pr);
                };
            }
            return ret;
        }

        public List<ProtocolType> GetProtocolTypes()
        {
            return ProtocolTypes.Values.ToList();
        }

        public List<IElement> GetMeasurements()
        {
            var ret = new List<IElement>();
            foreach(var m in Measurements.Values)
            {
                ret.Add(m);
            }
            return ret;
        }

        public List<GroupNode> GetGroups()
        {
            return Groups.Values.ToList();
        }

        public GroupNode GetGroupById(int groupId)
        {
            // Returns null rather than throwing when groupId is not a key of Groups.
            return Groups.ContainsKey(groupId) ? Groups[groupId] : null;
        }

        public List<GroupNode> GetAllRootGroups()
        {
            // Only groups flagged IsTopGroup count as roots.
            return Groups.Select(kvp => kvp.Value).Where(g => g.IsTopGroup).ToList();
        }

        public GroupNode GetDescendantGroupContainingNode(IElement node, GroupNode groupNode)
        {
            if (node == null || groupNode == null) return null;

            // Candidates are the known groups that hold the node directly (GetNodes) and also lie
            // in groupNode's GetAllGroups set; SingleOrDefault returns null for none and throws
            // InvalidOperationException if more than one qualifies.
            var descendantGroups = groupNode.GetAllGroups();
            return Groups.Values.SingleOrDefault(g => g.GetNodes().Contains(node) && descendantGroups.Contains(g));
        }

        public GroupNode GetChildGroupContainingDescendantNode(IElement node, GroupNode groupNode)
        {
            if (node == null || groupNode == null) return null;
            // Only groupNode's own GetGroups are checked, but each is tested with GetAllNodes, so
            // a node deeper inside a child group still selects that child; more than one match
            // throws, as SingleOrDefault does.
            return groupNode.GetGroups().SingleOrDefault(g => g.GetAllNodes().Contains(node));
        }

        public List<GroupNode> GetGroupsContainingNode(IElement node)
        {
            // Unlike the two methods above, this returns every group holding the node directly,
            // and an empty list when there is none.
            return Groups.Values.Where(g => g.GetNodes().Contains(node)).ToList();
        }

        public void SetAlarm(ConfiguredNode node)
        {
            // Only changes the node's status locally; no service is called.
            node.ElementStatus = EnumLedStatus.CriticalAlarm;
        }

        #region OPS-25492 : when action Deploy loadbusy event not set by NetworkConfigurator .
        public void CheckLoadBusy()
        {
            var result = MethodResult.OK;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CheckLoadBusy Start");
            var timerInMethod = Stopwatch.StartNew();

            // The null-conditional yields null when IWCF_NC is missing or is not an
            // IWCFNetworkConfigurator, and null == true is false, so nothing happens then. Polling
            // starts only when the server reports busy and the call succeeds.
            if ((IWCF_NC as IWCFNetworkConfigurator)?.IsLoadBusy(Statics.UserCookie, out result) == true && result.Success == true)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CheckLoadBusy Load busy");

                // The poll runs on a background thread so this method returns at once;
                // BackgroundWorker raises RunWorkerCompleted on the synchronization context that
                // was current when RunWorkerAsync was called.
                BackgroundWorker bgWorkerLoadBusy = new BackgroundWorker();
                bgWorkerLoadBusy.DoWork += CheckLoadStillbusy;
                bgWorkerLoadBusy.RunWorkerCompleted += BgWorkerRunWorkerCompleted;
                bgWorkerLoadBusy.RunWorkerAsync();

                // A window that is already shown is kept, so overlapping calls show one window.
                if (Statics.BlockActionsWindowViewModel == null)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CheckLoadBusy ShowMessage");
                    Statics.BlockActionsWindowViewModel = new BlockActionsWindowViewModel(GuiTranslation.Translate("GuiBlockedLoadTitle", ModuleType.MainApp),
                                                                                                                   GuiTranslation.Translate("GuiBlockedLoadMessage", ModuleType.MainApp));
                    Statics.BlockActionsWindowViewModel.ShowWindow(null);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CheckLoadBusy ShowMessage End");
                }
            }
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CheckLoadBusy finished (time in method: {0})", timerInMethod.ElapsedMilliseconds);
        }

        private void BgWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CheckLoadBusy BgWorkerRunWorkerCompleted");
            // The worker and this handler both close the window, each checking for null first, so
            // whichever runs second finds nothing left to close.
            if (Statics.BlockActionsWindowViewModel != null)
            {
                Statics.BlockActionsWindowViewModel.CloseWindow();
                Statics.BlockActionsWindowViewModel = null;
            }
        }

        private void CheckLoadStillbusy(object sender, DoWorkEventArgs e)
        {
            var result = MethodResult.OK;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CheckLoadStillbusy start ");
            var timerInMethod = Stopwatch.StartNew();

            // isBusy starts true, so the loop runs at least once and waits one second before each
            // query. It ends when the server reports not busy, when a call fails, or when IWCF_NC
            // is no longer a network configurator client, because the null-conditional then gives
            // false. Example: a load that stays busy for 3.5 seconds is seen by 4 queries, about 4
            // seconds in all.
            bool isBusy = true;
            while (isBusy && result.Success)
            {
                Thread.Sleep(1000);
                isBusy = (IWCF_NC as IWCFNetworkConfigurator)?.IsLoadBusy(Statics.UserCookie, out result) == true;
            }

            if (Statics.BlockActionsWindowViewModel != null)
            {
                Statics.BlockActionsWindowViewModel.CloseWindow();
                Statics.BlockActionsWindowViewModel = null;
            }
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CheckLoadStillbusy finished (time in method: {0})", timerInMethod.ElapsedMilliseconds);
        }
        #endregion

        /// <summary>
        /// Each client is registered only if present, through the null-conditional calls; the out
        /// result is overwritten by every call and is not inspected.
        /// </summary>
        public void GetWCFInfo()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "GetWCFInfo");
            var result = MethodResult.OK;
            var timerInMethod = Stopwatch.StartNew();

            // INVENTORY MANAGEMENT
            IWCF_IM?.InitializeModelCallback(MeasuredRoot, GuiNetworkElementFactory);
            // The inventory client is given MeasuredRoot and the node factory before subscribing
            // with the initial tree requested, so its notifications build the measured tree.
            IWCF_IM?.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, true, Statics.UserCookie, out result);
            IWCF_LM?.Subscribe(NotificationProfile.AllChanges, Statics.UserCookie, out result);

            // NETWORK CONFIGURATION
            (IWCF_NC as IWCFNetworkConfigurator)?.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, Statics.UserCookie, out result);

            ////////// FEEDBACK MANAGER ///////////////////////
            var ncClient = IWCF_NC as WCFNetworkConfiguratorClient;
            // Feedback managers attach only to the concrete WCF client classes; any other
            // implementation of the interface gets no feedback subscription.
            if (ncClient != null)
            {
                NcFeedbackManager.SubscribeNetworkConfigurator(ncClient);
            }

            var imClient = IWCF_IM as WCFInventoryManagerClient;
            if (imClient != null)
            {
                ImFeedbackManager.SubscribeInventoryManager(imClient);
            }
            ///////////////////////////////////////////////////

            // ELEMENT MANAGEMENT
            foreach (var e in IWCF_EMs.Values)
            {
                // Every element manager builds into the same ConfiguredRoot.
                e.InitializeModelCallback(ConfiguredRoot, GuiNetworkElementFactory);
                // We need subscribe first with initial tree = true to get old states - so we need to excute it also the first time per EM
                e.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, true, Statics.UserCookie, out result);
            }
            // NETWORK MONITORS

            foreach (var e in IWCF_NMs.Values)
            {
                /////////////////////////////Subcribe for Element/Node
                e.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.StateChanges, Statics.UserCookie, out result);
                ////////////////////////////// Subscribe for groups
                e.Subscribe(AllGroupsAddress.CreateAllGroupsAddress(), NotificationProfile.AllChanges, Statics.UserCookie, out result);
                ////////////////////////////// Subscribe for links
                e.Subscribe(AllLinksAddress.CreateAllLinksAddress(), NotificationProfile.AllChanges, Statics.UserCookie, out result);
            }

            // These three clients subscribe last; the network monitors above take only
            // StateChanges for nodes but AllChanges for groups and links.
            IWCF_DBS?.Subscribe(Statics.UserCookie, out result);

            IWCF_SCH?.Subscribe(NotificationProfile.AllChanges, Statics.UserCookie, out result);

            IWCF_SN?.Subscribe(NotificationProfile.AllChanges, Statics.UserCookie, out result);

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GetWCFInfo finished (time in method: {0})", timerInMethod.ElapsedMilliseconds);
        }

        public void GetTXCareLoadBusyBW(object sender, DoWorkEventArgs e)
        {
        }

        public IEM_WCF_Client GetElementManagerWCF(int elementManagerId)
        {
            // An exact id wins; otherwise, when exactly one element manager exists, it is returned
            // for any id. Example: with only manager 3 registered, id 7 returns manager 3; with
            // managers 3 and 5, id 7 returns null.
            if (IWCF_EMs.ContainsKey(elementManagerId)) return IWCF_EMs[elementManagerId];
            if (IWCF_EMs.Count == 1) return IWCF_EMs.Values.First();
            return null;
        }

        public List<IEM_WCF_Client> GetAllElementManagerWCFClients()
        {
            return IWCF_EMs.Values.ToList();
        }

        public void DisposeAllWCFClients()
        {
            // One try covers all clients, so an exception from one skips the clients after it and
            // is logged. Each single client is set to null right after disposal, while the three
            // collections are cleared, not replaced.
            try
            {
                IWCF_LogServer?.Dispose(); IWCF_LogServer = null;
                IWCF_IM?.Dispose(); IWCF_IM = null;
                (IWCF_NC as IWCFNetworkConfigurator)?.Dispose(); IWCF_NC = null;
                IWCF_SCH?.Dispose(); IWCF_SCH = null;
                IWCF_SN?.Dispose(); IWCF_SN = null;

                if (IWCF_AlarmServers != null)
                {
                    foreach (var client in IWCF_AlarmServers)
                    {
                        client.Value.Dispose();
                    }
                    IWCF_AlarmServers.Clear();
                }

                if (IWCF_EMs != null)
                {
                    foreach (var client in IWCF_EMs.Values)
                    {
                        client.Dispose();
                    }
                    IWCF_EMs.Clear();
                }

                if (IWCF_NMs != null)
                {
                    foreach (var client in IWCF_NMs.Values)
                    {
                        client.Dispose();
                    }
                    IWCF_NMs.Clear();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DisposeAllWCFClients: {0}", ex.ToString());
            }
            // Runs after the try, whether or not disposing a client threw.
            Statics.OnServersStopped();
        }

        public INM_WCF_Client GetNetworkMonitorWCF(int networkMonitorId = -1)
        {
            // The default -1 asks for no specific monitor; any id that is not a key falls back to
            // the first entry in the dictionary's enumeration order when at least one monitor
            // exists. Example: monitors {2, 4} with id -1 return whichever is enumerated first.
            if (IWCF_NMs.ContainsKey(networkMonitorId)) return IWCF_NMs[networkMonitorId];
            if (IWCF_NMs.Count >= 1) return IWCF_NMs.Values.First();
            return null;
        }

        public List<PropertyGroup> GetExpanderDefinition(Type type)
        {
            if (expanderGroupDefs.ContainsKey(type))
            {
                // Groups come back sorted by GroupId in a new list; a type with no definitions
                // gives an empty list, never null.
                return expanderGroupDefs[type].Values.OrderBy(group => group.GroupId).ToList();
            }
            return new List<PropertyGroup>();
        }

        public int GetExpanderGroup(Type type, string expanderDef)
        {
            if(expanderGroupDefs.ContainsKey(type))
            {
                foreach(var def in expanderGroupDefs[type])
                {
                    // The match ignores case by upper-casing both sides; the first match in
                    // enumeration order wins, and -1 is returned when the type or definition is
                    // unknown.
                    if(def.Value.GroupDefinition.ToUpper() == expanderDef.ToUpper())
                    {
                        return def.Value.GroupId;
                    }
                }
            }
            return -1;
        }
    }
}
