/*
 * Drives a network monitoring screen that keeps four tables (devices, links, connections,
 * services) and two graphs in step with the shared model. The two graphs are a layered network
 * graph and a detail graph below it. Selections come from row setters, graph clicks, label
 * commands, protocol events or navigation. Each one passes through a Select method that clears the
 * layers, switches the view state, records the element, adds it and its dependents to the layered
 * graph and rebuilds the detail graph. Explicitly shown elements sit in the InGraph lists, while
 * dependents are reference-counted in the FromGraph maps. Load must follow construction: it draws,
 * fills the tables, then subscribes to model changes.
 */
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.NetworkConfigurator;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.Drawing;
using INode = yWorks.yFiles.UI.Model.INode;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Registers itself with the application navigator as INetworkVMNavigator in the constructor
    /// and unregisters in OnDispose. Model notifications reach it through UpdateElement,
    /// ElementNameChanged and the two ProcessUnhandled overrides, which all edit the row-tag
    /// dictionaries and the layered graph shared with the selection code.
    /// </summary>
    public class NetworkViewVM : MiniAppVM, IViewModelUpdate, INetworkVMNavigator
    {
        /// <summary>
        /// The five graph layers. viewState holds the layer currently displayed. initViewState
        /// holds the layer in which the last explicit selection was made, and that decides whether
        /// the Show and NoShow methods walk the InGraph lists or the FromGraph reference counts.
        /// </summary>
        private enum EnumViewState
        {
            eNodeState = 0,
            eLinkState = 1,
            eConnectionState = 2,
            eServiceState = 3,
            eProtocolState = 4,
        }

        #region Properties

        /// <summary>
        /// Read through the static model on every access instead of being cached. The constructor
        /// attaches OnDefaultGraphChanged and OnGraphLayoutChanged to this service and OnDispose
        /// detaches them, so both accesses have to reach the same service instance for the detach
        /// to take effect.
        /// </summary>
        private static IGraphsLayoutService GraphsLayoutService => Statics.ItsIModel.GraphsLayoutService;

        /// <summary>
        /// Same object as MyGraphLayered, seen through its base interface. Zoom, add, remove and
        /// lookup calls made through MyGraphBase therefore act on the layered graph, never on the
        /// detail graph.
        /// </summary>
        public IMyGraphBase MyGraphBase => MyGraphLayered;
        /// <summary>
        /// Detail graph shown below the layered graph. ElementSelectedInDetail rebuilds it for the
        /// chosen element, and LayerClearAll and RefreshGraph empty it with RemoveGraphModel.
        /// </summary>
        public GraphNetworkDetailVM MyGraphLinkElements { get; private set; }
        public IGraphNetworkLayer MyGraphLayered { get; private set; }

        public IGraph ItsLinkElementsGraphVM => MyGraphLinkElements.ItsGraphVM;
        public IGraph ItsLayeredGraphVM => MyGraphLayered.ItsGraphVM;

        /// <summary>
        /// Rows for nodes, cards and ports share this one collection. FillTables adds each card
        /// after its node and each non-virtual port after its card, passing the parent to the row
        /// constructor.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> DeviceElements { get; private set; }
        /// <summary>
        /// Written from the view when rows are picked. ClearSelection empties it at the end of
        /// every row-driven selection.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> DeviceElementsSelection { get; set; }

        /// <summary>
        /// Builds a new list from the device dictionary keys on every read. TableAddElement and
        /// UpdateElement raise a change for this name so that bindings fetch a fresh snapshot.
        /// </summary>
        public List<IElement> OverviewDeviceStatus => deviceRowTag.Keys.ToList();

        public RangeObservableCollection<LinkRowTag> LinkElements { get; private set; }
        public RangeObservableCollection<LinkRowTag> LinkElementsSelection { get; set; }
        /// <summary>
        /// Same snapshot pattern as OverviewDeviceStatus, built from the link row dictionary.
        /// </summary>
        public List<IElement> OverviewLinkStatus => linkRowTag.Keys.ToList();

        public RangeObservableCollection<OverviewConnectionRowTag> ConnectionElements { get; private set; }
        public RangeObservableCollection<OverviewConnectionRowTag> ConnectionElementsSelection { get; set; }
        public List<IElement> OverviewConnectionStatus => connectionRowTag.Keys.ToList();

        public RangeObservableCollection<OverviewServiceRowTag> ServiceElements { get; private set; }
        public RangeObservableCollection<OverviewServiceRowTag> ServiceElementsSelection { get; set; }
        public List<IElement> OverviewServiceStatus => serviceRowTag.Keys.ToList();

        /// <summary>
        /// Holds a single entry created in InitBars. UpdateLinkLabel reads the check state at index
        /// 0, so inserting options before it would change which box controls the port labels.
        /// </summary>
        public ObservableCollection<CheckItemVM> GraphLayerOptions { get; set; }

        /// <summary>
        /// Control shown in the properties pane. MonitorElement fills it for connections, services
        /// and protocols, while node, card, port and link selections set it to null in
        /// ElementSelected.
        /// </summary>
        private BaseControl monitoringControl;
        public BaseControl MonitoringControl
        {
            get { return monitoringControl; }
            set
            {
                monitoringControl = value;
                OnPropertyChanged("MonitoringControl");
            }
        }

        /// <summary>
        /// Current selection per element kind. These are assigned only inside ElementSelected, from
        /// the value returned by the follow-me helper. ClearElementSelection passes every one of
        /// them back through ElementSelected whenever the layers are cleared.
        /// </summary>
        private IElement portSelected;
        private IElement cardSelected;
        private IElement deviceSelected;
        private IElement linkSelected;
        private IElement connectionSelected;
        private IElement serviceSelected;
        private IElement protocolSelected;

        /// <summary>
        /// Precedence is device, card, port, link, connection, service, protocol. With both a card
        /// and a link selected, the card is returned. Used when the navigation or properties pane
        /// is switched on to decide what to show.
        /// </summary>
        private IElement CurrentFollowMeElement() => deviceSelected ?? cardSelected ?? portSelected ?? linkSelected ?? connectionSelected ?? serviceSelected ?? protocolSelected;

        /// <summary>
        /// Follow-me highlight per layer, separate from the selection fields. ElementFollowMe
        /// stores the helper's result here, and ClearElementFollowMe feeds each current value back
        /// in.
        /// </summary>
        private IElement deviceFollowMe;
        private IElement linkFollowMe;
        private IElement connectionFollowMe;
        private IElement serviceFollowMe;
        private IElement protocolFollowMe;

        /// <summary>
        /// The five view flags are set true by GoTo for its target layer and read in a fixed order
        /// by SwitchViewGraphCommandExecute. None of these setters resets the other flags.
        /// </summary>
        private bool nodeViewIsChecked;
        public bool NodeViewIsChecked
        {
            get { return nodeViewIsChecked; }
            set
            {
                nodeViewIsChecked = value;
                OnPropertyChanged("NodeViewIsChecked");
            }
        }

        private bool linkViewIsChecked;
        public bool LinkViewIsChecked
        {
            get { return linkViewIsChecked; }
            set
            {
                linkViewIsChecked = value;
                OnPropertyChanged("LinkViewIsChecked");
            }
        }

        private bool connectionViewIsChecked;
        public bool ConnectionViewIsChecked
        {
            get { return connectionViewIsChecked; }
            set
            {
                connectionViewIsChecked = value;
                OnPropertyChanged("ConnectionViewIsChecked");
            }
        }

        private bool serviceViewIsChecked;
        public bool ServiceViewIsChecked
        {
            get { return serviceViewIsChecked; }
            set
            {
                serviceViewIsChecked = value;
                OnPropertyChanged("ServiceViewIsChecked");
            }
        }

        private bool protocolViewIsChecked;
        public bool ProtocolViewIsChecked
        {
            get { return protocolViewIsChecked; }
            set
            {
                protocolViewIsChecked = value;
                OnPropertyChanged("ProtocolViewIsChecked");
            }
        }

        private ProtocolListVM protocolListVM;
        /// <summary>
        /// Swapping the list detaches OnProtocolSelected from the old instance before attaching it
        /// to the new one. This way only the list currently held can trigger SelectProtocol.
        /// </summary>
        public ProtocolListVM ProtocolListVM
        {
            get { return protocolListVM; }
            private set
            {
                if (ProtocolListVM != null)
                    ProtocolListVM.ProtocolSelected -= OnProtocolSelected;
                protocolListVM = value;
                if (ProtocolListVM != null)
                    ProtocolListVM.ProtocolSelected += OnProtocolSelected;
                OnPropertyChanged("ProtocolListVM");
            }
        }

        private bool showPropertiesIsChecked;
        /// <summary>
        /// Switching the pane on asks MonitorElement for the element CurrentFollowMeElement
        /// returns. For a node, card, port or link that call matches no case, so MonitoringControl
        /// keeps its current value.
        /// </summary>
        public bool ShowPropertiesIsChecked
        {
            get { return showPropertiesIsChecked; }
            set
            {
                showPropertiesIsChecked = value;
                SetShowNavigationOrPropertiesIsChecked();
                if (!value)
                    MonitoringControl = null;
                else
                {
                    IElement currentFollowMeElement = CurrentFollowMeElement();
                    MonitorElement(currentFollowMeElement);
                }
                OnPropertyChanged("ShowPropertiesIsChecked");
            }
        }

        private bool showNavigationIsChecked;
        /// <summary>
        /// The field is written before ElementSelectedInDetail runs, because that method returns at
        /// once while ShowNavigationIsChecked is false. Switching off leaves the detail graph as it
        /// is, and only the bottom row collapses if the properties pane is also off.
        /// </summary>
        public bool ShowNavigationIsChecked
        {
            get { return showNavigationIsChecked; }
            set
            {
                showNavigationIsChecked = value;
                SetShowNavigationOrPropertiesIsChecked();
                if (value)
                {
                    IElement currentFollowMeElement = CurrentFollowMeElement();
                    ElementSelectedInDetail(currentFollowMeElement);
                }
                OnPropertyChanged("ShowNavigationIsChecked");
            }
        }

        /// <summary>
        /// Combines the two pane flags and resizes the bottom graph row to match. Example:
        /// navigation on and properties off gives true, so the row becomes one star share with a
        /// minimum of 100. Both off gives false, and the row collapses to 0.
        /// </summary>
        private void SetShowNavigationOrPropertiesIsChecked(bool force = false)
        {
            bool showNavigationOrProperties = ShowNavigationIsChecked || ShowPropertiesIsChecked;
            // Without force nothing happens when the combined value is unchanged. Load passes
            // force true because the field and both flags start false, so the first call would
            // otherwise never set the row height, minimum and border.
            if (ShowNavigationOrPropertiesIsChecked != showNavigationOrProperties || force)
            {
                ShowNavigationOrPropertiesIsChecked = showNavigationOrProperties;
                OnPropertyChanged("ShowNavigationOrPropertiesIsChecked");
                if (!ShowNavigationOrPropertiesIsChecked)
                {
                    // Collapsed layout: bottom row height 0 with no minimum, and a 4-unit border
                    // on every side of the upper graph.
                    BottomGraphHeight = new GridLength(0.0);
                    BottomGraphMinHeight = 0;
                    UpperGraphBorderThickness = new Thickness(4, 4, 4, 4);
                }
                else
                {
                    // Expanded layout: the bottom row takes one star share and at least 100 units,
                    // and the upper graph border drops its bottom edge.
                    BottomGraphHeight = new GridLength(1.0, GridUnitType.Star);
                    BottomGraphMinHeight = 100;
                    UpperGraphBorderThickness = new Thickness(4, 4, 4, 0);
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no notification of its own.
        /// SetShowNavigationOrPropertiesIsChecked raises the change after writing it, so bindings
        /// only follow writes made through that method.
        /// </summary>
        public bool ShowNavigationOrPropertiesIsChecked { get; set; }

        private GridLength bottomGraphHeight;
        public GridLength BottomGraphHeight
        {
            get { return bottomGraphHeight; }
            set
            {
                // Raises a change only on an actual difference, so repeated collapses to the same
                // length notify nothing. BottomGraphMinHeight follows the same rule, while
                // UpperGraphBorderThickness notifies on every write.
                if (bottomGraphHeight != value)
                {
                    bottomGraphHeight = value;
                    OnPropertyChanged("BottomGraphHeight");
                }
            }
        }

        private int bottomGraphMinHeight;
        public int BottomGraphMinHeight
        {
            get { return bottomGraphMinHeight; }
            set
            {
                if (bottomGraphMinHeight != value)
                {
                    bottomGraphMinHeight = value;
                    OnPropertyChanged("BottomGraphMinHeight");
                }
            }
        }

        private Thickness upperGraphBorderThickness;
        public Thickness UpperGraphBorderThickness
        {
            get { return upperGraphBorderThickness; }
            set
            {
                upperGraphBorderThickness = value;
                OnPropertyChanged("UpperGraphBorderThickness");
            }
        }

        /// <summary>
        /// Picks the translated caption from viewState, the displayed layer, not from
        /// initViewState. GoTo raises the change for this name after every switch.
        /// </summary>
        public string LayeredInitView
        {
            get
            {
                switch (viewState)
                {
                    case EnumViewState.eNodeState:
                        return GuiTranslation.Translate("NWNodeLayer");
                    case EnumViewState.eLinkState:
                        return GuiTranslation.Translate("NWLinkLayer");
                    case EnumViewState.eConnectionState:
                        return GuiTranslation.Translate("NWConnectionLayer");
                    case EnumViewState.eServiceState:
                        return GuiTranslation.Translate("NWServiceLayer");
                    case EnumViewState.eProtocolState:
                        return GuiTranslation.Translate("NWProtocolLayer");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Layer colour for the graph border, also keyed on viewState and refreshed by GoTo. The
        /// five brush properties below expose the same colours independent of the current layer.
        /// </summary>
        public Brush GraphBorderBrush
        {
            get
            {
                switch (viewState)
                {
                    case EnumViewState.eNodeState:
                        return MyBrushes.NodeLayerBrush();
                    case EnumViewState.eLinkState:
                        return MyBrushes.LinkLayerBrush();
                    case EnumViewState.eConnectionState:
                        return MyBrushes.ConnectionLayerBrush();
                    case EnumViewState.eServiceState:
                        return MyBrushes.ServiceLayerBrush();
                    case EnumViewState.eProtocolState:
                        return MyBrushes.ProtocolLayerBrush();
                    default:
                        return Brushes.White;
                }
            }
        }

        public Brush NodeBrush => MyBrushes.NodeLayerBrush();
        public Brush LinkBrush => MyBrushes.LinkLayerBrush();
        public Brush ConnectionBrush => MyBrushes.ConnectionLayerBrush();
        public Brush ServiceBrush => MyBrushes.ServiceLayerBrush();
        public Brush ProtocolBrush => MyBrushes.ProtocolLayerBrush();

        private bool blockSorting;
        /// <summary>
        /// Row setters and OnProtocolSelected set this true only for the span of one selection and
        /// back to false straight after. Each transition raises a change, so a binding sees true
        /// exactly while the selection runs.
        /// </summary>
        public bool BlockSorting
        {
            get { return blockSorting; }
            set
            {
                blockSorting = value;
                OnPropertyChanged("BlockSorting");
            }
        }

        #endregion

        // used to open or close item/linkx gui
        // for example when a node is detailed in the  node view,
        // links and connections also have to be shown
        // with the filter mechanism we know why are we adding loading a node or a link
        // not if the entities are loaded because the user already added them to the graphics in the
        // link view or the connection view

        // this is used to render the node or link correctly
        // if the node is rendered in the node view and you are switching
        // between the link, connection, service and back then you have to keep
        // info if the new given node or link has to be in one of the states
        // node, node & link, node & link & conn, node & link & conn & service

        #region Fields
        private readonly List<ConfiguredNode> nodesInGraph = new List<ConfiguredNode>();
        /// <summary>
        /// The InGraph lists hold elements the user explicitly put into the layered graph.
        /// Add*Graph methods append to them, the Show and NoShow methods replay them when
        /// initViewState matches the layer, and LayerClearAll empties them all.
        /// </summary>
        private readonly List<ConfiguredLink> linksInGraph = new List<ConfiguredLink>();
        private readonly List<Connection> connectionsInGraph = new List<Connection>();
        private readonly List<Service> servicesInGraph = new List<Service>();
        private readonly List<Protocol> protocolsInGraph = new List<Protocol>();

        /// <summary>
        /// Reference counts of elements pulled into the layered graph as dependents of an explicit
        /// selection. UpdateXTable(true) inserts 1 or increments. Example: selecting link L whose
        /// connections C1 and C2 both contain service S leaves servicesFromGraph[S] at 2.
        /// </summary>
        private readonly Dictionary<ConfiguredNode, int> nodesFromGraph = new Dictionary<ConfiguredNode, int>();
        private readonly Dictionary<ConfiguredLink, int> linksFromGraph = new Dictionary<ConfiguredLink, int>();
        private readonly Dictionary<Connection, int> connectionsFromGraph = new Dictionary<Connection, int>();
        private readonly Dictionary<Service, int> servicesFromGraph = new Dictionary<Service, int>();

        /// <summary>
        /// Map each model element to its row in the matching table. Key presence is the membership
        /// test used before every icon change, row update or graph addition, and an element without
        /// a row is skipped by those steps.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> deviceRowTag = new Dictionary<IElement, ElementRowTag>();
        private readonly Dictionary<IElement, ElementRowTag> linkRowTag = new Dictionary<IElement, ElementRowTag>();
        private readonly Dictionary<IElement, ElementRowTag> connectionRowTag = new Dictionary<IElement, ElementRowTag>();
        private readonly Dictionary<IElement, ElementRowTag> serviceRowTag = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Labels drawn on layered-graph edges to mark passive or blocked ends.
        /// RemoveProtectionInGraph removes the ones still in the graph and empties the list before
        /// every redraw.
        /// </summary>
        private readonly List<ILabel> protectionLabels = new List<ILabel>();
        /// <summary>
        /// Alarm labels keyed by element. AddLabelDetailElements fills it for detail-graph edges
        /// and GraphAddLink for external links in the layered graph. GraphUpdateAlarm pushes status
        /// changes to these labels, and ElementSelectedInDetail clears the dictionary.
        /// </summary>
        private readonly Dictionary<IElement, ILabel> alarmIconsGraphElement = new Dictionary<IElement, ILabel>();
        /// <summary>
        /// One name label per element in the detail graph. It prevents duplicate name labels and
        /// lets ChangeLabelDetailElement and ClearCheckedNameLabels find a label to re-render.
        /// </summary>
        private readonly Dictionary<IElement, ILabel> nameLabelsGraphElement = new Dictionary<IElement, ILabel>();
        /// <summary>
        /// Cached answer per connection from its wizard, filled once in TableAddElement and dropped
        /// in TableRemoveElement. CanActionConnection reads it to enable the action command.
        /// </summary>
        private readonly Dictionary<IElement, bool> connectionActionAllowed = new Dictionary<IElement, bool>();

        /// <summary>
        /// False while AddElement or DeleteElement runs. The connection and service row setters
        /// clear their table selection and return while it is false.
        /// </summary>
        private bool allowClick = true;

        /// <summary>
        /// Readonly and assigned in the constructor. AddPortLabels uses it to place port-name
        /// labels near each end of a link edge.
        /// </summary>
        private readonly RotatedSideSliderEdgeLabelModel labelModel;
        /// <summary>
        /// Label styles and models built once in InitGraphStyles and reused for every label of
        /// their kind.
        /// </summary>
        private ILabelStyle portLabelStyle;
        private ILabelStyle lspPassiveLabelStyle;
        private ILabelStyle lspProtectedPassiveLabelStyle;
        private RotatedSliderEdgeLabelModel protectionLabelModel;
        private ILabelStyle detailBlackLabelStyle;
        private ILabelStyle alarmLabelStyleInDetail;
        private RotatedSliderEdgeLabelModel edgeLabelModel;
        private ILabelStyle edgeExternalLabelStyle;

        /// <summary>
        /// Set once each graph control finishes initialising. NavigateToElement waits until both
        /// are true before it selects anything.
        /// </summary>
        private bool linkGraphIsInitialized;
        private bool layerGraphIsInitialized;
        /// <summary>
        /// Built in the constructor around the layered graph with PortLayoutCommand. PortLayout
        /// forwards every relayout request to it.
        /// </summary>
        private readonly ILayoutNetwork layoutNetwork;
        /// <summary>
        /// Set by the item click handler before it selects. The next ClickGraphCommandExecute
        /// consumes the flag and returns, so that command does not clear the selection just made.
        /// </summary>
        private bool ignoreClickCommand;
        /// <summary>
        /// Monitor created for the selected connection. Its property handlers are removed before a
        /// new monitor replaces it and in OnDispose, and ShowProtectionInGraph reads its passive
        /// LSP and blocked port lists.
        /// </summary>
        private IConnectionMonitor connectionMonitor;
        /// <summary>
        /// True while a row-driven or protocol selection runs. The link and service row setters
        /// return early when a set arrives during that window, clearing the table selections
        /// instead of starting a nested selection.
        /// </summary>
        private bool selectionBusy;

        /// <summary>
        /// Backing fields for the RowFollowMe properties. They keep the last row set, and the
        /// getters return it unchanged.
        /// </summary>
        private ElementRowTag nodeRowFollowMe;
        private ElementRowTag linkRowFollowMe;
        private ElementRowTag connectionRowFollowMe;
        private ElementRowTag serviceRowFollowMe;

        /// <summary>
        /// Commands are created lazily on first access and cached in these fields, so every caller
        /// shares one instance.
        /// </summary>
        private ICommand actionConnectionCommand;
        private ICommand protectionConnectionCommand;
        private ICommand portLayoutCommand;
        private ICommand refreshFootprintCommand;
        private ICommand switchViewGraphCommand;
        private ICommand macMonitorCommand;
        private ICommand elementShowCommand;
        private ICommand elementNavigateCommand;
        private ICommand linkLabelsCommand;
        private ICommand collapseCommand;
        private ICommand expandCommand;
        private ICommand groupCollapseExpandCommand;
        private ICommand clickGraphCommand;
        private ICommand debugAlarmCommand;

        #endregion

        /// <summary>
        /// Construction order matters. Both graph view models must exist before their interaction
        /// settings are configured and before LayoutNetwork is built. The table, protocol-list,
        /// style and resource initialisers follow, and the graphs themselves are filled later by
        /// Load.
        /// </summary>
        public NetworkViewVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Network;
            Logging.Write(KnownTracer.Application, TracingLevel.Debug, "MiniAppVM constructor {0}", MiniAppType);

            // The detail graph gets its init handler and reuse flag before any control is
            // attached. LinkElementsGraph_InitGraphModelDone later adds the input mode and sets
            // linkGraphIsInitialized.
            MyGraphLinkElements = new GraphNetworkDetailVM();
            MyGraphLinkElements.InitGraphModelDone += LinkElementsGraph_InitGraphModelDone;
            MyGraphLinkElements.SameGraphControlOnReload = true;

            MyGraphLayered = new GraphNetworkLayerVM(true) { SameGraphControlOnReload = true, LayoutAndSaveNewElementsOnReload = true };
            // PortLayoutCommand is created on first access here, before any graph control exists.
            // PortLayout returns early while ItsGraphControl is null.
            layoutNetwork = new LayoutNetwork(MyGraphLayered, PortLayoutCommand);
            MyGraphLayered.MyLayout = layoutNetwork;

            // Graph clicks and group toggles are routed to this view model's commands.
            // ClickGraphCommand clears the layers on empty clicks, and GroupCollapseExpandCommand
            // opens or closes port groups.
            MyGraphLayered.GraphClickCommand = ClickGraphCommand;
            MyGraphLayered.GroupCommand = GroupCollapseExpandCommand;
            MyGraphLayered.InitGraphModelDone += LayeredGraph_InitGraphModelDone;

            // Load graph if default graph changes.
            GraphsLayoutService.DefaultGraphChanged += OnDefaultGraphChanged;
            // Both layout-service events end in RedrawGraph(false). The layout-changed one redraws
            // only when the changed graph is the default layout.
            GraphsLayoutService.GraphLayoutChanged += OnGraphLayoutChanged;

            // Interaction settings are applied to the editor input modes now. The modes are added
            // to the graph controls later, in the InitGraphModelDone handlers.
            LinkElementsConfigureInteraction();
            LayeredConfigureInteraction();

            // Matches the initial viewState of eNodeState, so the node toggle and the graph start
            // in the same layer.
            NodeViewIsChecked = true;

            // label position settings for the ports and sublinks
            labelModel = new RotatedSideSliderEdgeLabelModel(0d, 0d, false, true);
            // InitTables creates the collections that FillTables and every table method use.
            // InitGraphStyles reads ElementShowCommand and ElementNavigateCommand, creating those
            // commands on first use.
            InitTables();
            InitProtocolList();
            InitBars();
            InitGraphStyles();
            InitResources();
            // Assigned to the field, not the property, so no relayout runs during construction.
            // PortLayout converts this value with Convert.ToInt32 when passing it on.
            partialLinkLengthValue = 20;

            // Registration lets other parts of the application call NavigateToElement on this
            // instance. OnDispose unregisters it.
            appInterface.Navigator.Register<INetworkVMNavigator>(this);
        }

        #region Methods
        /// <summary>
        /// Runs once per load. RefreshFootprint puts configured nodes and links into the layered
        /// graph, then RedrawGraph lays it out and saves new elements. After that the tables are
        /// filled and the model subscriptions begin, so change events only arrive once the row
        /// dictionaries exist.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded) return true;
            RefreshFootprint();
            RedrawGraph(true);
            ClearSelection();
            // Normal view is restored only when nothing is selected. ClearSelection above empties
            // only the table selections, not these fields.
            if (deviceSelected == null && linkSelected == null && connectionSelected == null && serviceSelected == null
                && protocolSelected == null)
                MyGraphLayered.GoToNormalView();
            // Set here even though the graph control itself may not be initialised yet.
            // NavigateToElement also waits for linkGraphIsInitialized.
            layerGraphIsInitialized = true;
            FillTables();
            Subscribe();
            // Force makes the pane layout apply even though the combined flag has not changed from
            // its initial false.
            SetShowNavigationOrPropertiesIsChecked(true);
            return true;
        }

        /// <summary>
        /// Every step runs inside one try. The first exception is logged with the type name and the
        /// remaining steps are skipped, so the order below decides what is still released when
        /// something fails.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
                // The current monitor stops listening before the graphs go away. The monitoring
                // control is disposed as well.
                if (connectionMonitor != null)
                    connectionMonitor.RemovePropertyHandlers();
                if (MonitoringControl != null)
                    MonitoringControl.Dispose();
                protectionLabels.Clear();
                AppInterface.Navigator.UnRegister<INetworkVMNavigator>(this);

                MyGraphLayered.Dispose();
                MyGraphLinkElements.Dispose();

                // Detached from the layout service so later graph changes no longer reach this
                // disposed instance.
                GraphsLayoutService.DefaultGraphChanged -= OnDefaultGraphChanged;
                GraphsLayoutService.GraphLayoutChanged -= OnGraphLayoutChanged;

                MyGraphLinkElements.InitGraphModelDone -= LinkElementsGraph_InitGraphModelDone;
                MyGraphLayered.InitGraphModelDone -= LayeredGraph_InitGraphModelDone;

                foreach (KeyValuePair<IElement, ElementRowTag> kv in linkRowTag) kv.Value.Dispose();

            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Application, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex);
            }
        }
        #endregion

        #region Private methods
        #region Init Item methods

        private void InitBars()
        {
            // One check item labelled by the key LinkInfo, initially unchecked and bound to
            // LinkLabelsCommand. Toggling it runs LinkLabelsCommandExecute, which reads the box
            // state at index 0.
            GraphLayerOptions = new ObservableCollection<CheckItemVM>
            {
                new CheckItemVM("LinkInfo", LinkLabelsCommand, false)
            };
        }

        private void InitTables()
        {
            // Each table gets a full collection and a selection collection. ClearSelection later
            // clears every selection collection, so these must exist before the first selection.
            DeviceElements = new RangeObservableCollection<OverviewNodeRowTag>();
            DeviceElementsSelection = new RangeObservableCollection<OverviewNodeRowTag>();
            LinkElements = new RangeObservableCollection<LinkRowTag>();
            LinkElementsSelection = new RangeObservableCollection<LinkRowTag>();
            ConnectionElements = new RangeObservableCollection<OverviewConnectionRowTag>();
            ConnectionElementsSelection = new RangeObservableCollection<OverviewConnectionRowTag>();
            ServiceElements = new RangeObservableCollection<OverviewServiceRowTag>();
            ServiceElementsSelection = new RangeObservableCollection<OverviewServiceRowTag>();
        }

        private void InitProtocolList()
        {
            // The setter attaches OnProtocolSelected, so protocol picks in this list select in the
            // graph.
            ProtocolListVM = new ProtocolListVM { Mode = ProtocolListMode.NetworkMonitor };
        }

        private void InitGraphStyles()
        {
            // Port-name labels: black text of size 10 on a white rectangle outlined with the
            // link-layer brush.
            portLabelStyle = new NodeStyleLabelStyleAdapter(
               new ShapeNodeStyle { Shape = ShapeNodeShape.Rectangle, Pen = new Pen(MyBrushes.LinkLayerBrush(), 1.0), Brush = Brushes.White },
               new SimpleLabelStyle { Typeface = new Typeface("Arial"), TextSize = 10.0, TextBrush = Brushes.Black });

            // The two LSP styles differ only in text colour. Orange marks passive ends of working
            // LSPs, and white marks those of protection LSPs or redundant ring ports.
            lspPassiveLabelStyle =
               new SimpleLabelStyle
               {
                   Typeface = new Typeface(new FontFamily("Arial"), FontStyles.Normal,
                   FontWeights.Bold, FontStretches.Normal),
                   TextSize = 20.0,
                   TextBrush = Brushes.Orange
               };

            lspProtectedPassiveLabelStyle =
               new SimpleLabelStyle
               {
                   Typeface = new Typeface(new FontFamily("Arial"), FontStyles.Normal,
                    FontWeights.Bold, FontStretches.Normal),
                   TextSize = 20.0,
                   TextBrush = Brushes.White
               };

            // Name labels in the detail graph get the two commands that ElementShow and
            // ElementNavigate run on, wrapped around black text of size 35.
            detailBlackLabelStyle = new MyToolbarLabelStyle2(ElementShowCommand, ElementNavigateCommand,
               new SimpleLabelStyle { Typeface = new Typeface("Arial"), TextSize = 35.0, TextBrush = Brushes.Black });

            alarmLabelStyleInDetail = new MyAlarmLabelStyle(50, false);

            // label position settings for the ports and sublinks
            edgeLabelModel = new RotatedSliderEdgeLabelModel(0d, 0d, false, true);
            // Label drawn at external links in the layered graph, in place of the edge, which
            // GraphAddLink disables.
            edgeExternalLabelStyle = new MyCloudLabelStyle(new yWorks.Canvas.Geometry.Structs.SizeD(20, 20));

            // label position settings for the protection states
            protectionLabelModel = new RotatedSliderEdgeLabelModel(0d, 0d, false, true);
        }

        /// <summary>
        /// Merges the resource dictionaries of two wizards, looked up by name, into the application
        /// resources. A missing wizard is skipped without logging.
        /// </summary>
        private void InitResources()
        {
            GuiWizard rdLMDMWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("LmDm Wizard");
            if (rdLMDMWizard != null)
            {
                ResourceDictionary dictionary = Application.Current.Resources;
                // The Contains check prevents merging the same dictionary twice when another
                // instance of this view model is created.
                if (!dictionary.MergedDictionaries.Contains(rdLMDMWizard.WizardXamlResourceDict))
                    dictionary.MergedDictionaries.Add(rdLMDMWizard.WizardXamlResourceDict);
            }

            GuiWizard macLimitWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiXtranMacLimitWizard");
            if (macLimitWizard != null)
            {
                ResourceDictionary dictionary = Application.Current.Resources;
                if (!dictionary.MergedDictionaries.Contains(macLimitWizard.WizardXamlResourceDict))
                    dictionary.MergedDictionaries.Add(macLimitWizard.WizardXamlResourceDict);
            }
        }
        #endregion
        #region Init Graph methods

        // file used to perform actions when a node is selected in the link graph
        private void LinkElementsGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            // Runs when the detail graph control is ready. Adding the input mode here, not in the
            // constructor, is what makes the configured click and tooltip handling take effect. A
            // failure is shown in a message box and logged, and linkGraphIsInitialized stays
            // false.
            try
            {
                MyGraphLinkElements.ItsGraphControl.InputModes.Add(MyGraphLinkElements.EditorInputMode);
                linkGraphIsInitialized = true;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.Application);
            }
        }

        //file used to perform actions when a graph is selected in the network graph
        private void LayeredGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // Layered-graph counterpart. The item-click handler and the click and group
                // commands only fire once this input mode is added.
                MyGraphLayered.ItsGraphControl.InputModes.Add(MyGraphLayered.EditorInputMode);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.Application);
            }
        }

        /// <summary>
        /// Tooltip for edges in the detail graph shows the address name of the element tagged on
        /// the hovered edge. It gives up silently when there is no edge, no matching tag or no
        /// element.
        /// </summary>
        private void MouseHoverInputMode_QueryToolTip(object sender, ToolTipQueryEventArgs e)
        {
            IModelItem hoverItem = MyGraphLinkElements.EditorInputMode.FindItem(e.QueryLocation, GraphItemTypes.Edge);
            if (hoverItem == null) return;
            if (!(hoverItem.Tag is ModelItemTag currentTag)) return;
            if (currentTag.ItsElement == null) return;
            e.ToolTip = currentTag.ItsElement.ElementAddressName;
        }

        // select first the node or link then the details view
        private void LayeredView_ItemClicked(object sender, yWorks.Support.ItemInputEventArgs<IModelItem> e)
        {
            // Edge clicks select links and node clicks select nodes, cards or ports, but only for
            // elements that have a table row. The matching row is then scrolled into view when the
            // view is a NetworkView.
            if (e.Item is IEdge link)
            {
                if (!(link.Tag is NetworkLinkTag linkTag)) return;
                if (!(linkTag.ItsElement is ConfiguredLink element) || !linkRowTag.ContainsKey(element)) return;
                // to remove click from the graph
                ignoreClickCommand = true;
                // ignoreClickCommand is set first so that the graph click command that follows
                // this item click does not undo the selection.
                SelectLink(element);
                (ItsView as NetworkView)?.tableLinks.View.ScrollIntoView(linkRowTag[element]);
                // The graph control repaints at once and the layered graph invalidates its
                // displays, so the new selection colours appear without waiting for another
                // change.
                if (MyGraphLayered.ItsGraphControl != null) MyGraphLayered.ItsGraphControl.UpdateVisual();
                ItsLayeredGraphVM.InvalidateDisplays();
            }
            else if (e.Item is INode node)
            {
                // A click on a port group opens it even if the method then returns because the
                // node carries no NetworkNodeTag.
                if (node.Tag is GroupPortsTag groupPortsTag)
                    MyGraphLayered.OpenPortNodeGroup(groupPortsTag.ItsElement as ConfiguredNode);
                if (!(node.Tag is NetworkNodeTag nodeTag)) return;
                if (!(nodeTag.ItsElement is ConfiguredNode element) || !deviceRowTag.ContainsKey(element)) return;
                // to remove click from the graph
                ignoreClickCommand = true;
                // The method name is used as it stands. It dispatches on address type, so a node
                // tag holding a node ends in SelectNode.
                SelecteNodeCardPort(element);
                (ItsView as NetworkView)?.treelistControlNodes.View.ScrollIntoView(deviceRowTag[element]);
            }
        }
        #endregion
        #region Fill methods

        private void FillTables()
        {
            // Notifications are suppressed during the bulk fill and switched back on at the end,
            // so the bound tables are not refreshed once per added row.
            DeviceElements.SuppressNotifications = true;
            LinkElements.SuppressNotifications = true;
            ConnectionElements.SuppressNotifications = true;
            ServiceElements.SuppressNotifications = true;

            // One result variable is shared by all model calls and passed by reference. Its value
            // is not inspected afterwards.
            MethodResult res = MethodResult.OK;
            foreach (ConfiguredNode node in Statics.ItsIModel.GetConfiguredNodes().OfType<ConfiguredNode>())
            {
                TableAddElement(node, node.Parent);
                // Cards are added with the node as parent and ports with the card as parent, so
                // DeviceElements can show them as a tree.
                foreach (IElement card in node.GetListChildren(ref res))
                {
                    TableAddElement(card, node);

                    // CPL ports are being added to the GUI at a certain point, make sure to hide these ports from the GUI
                    foreach (IElement port in card.GetListChildren(ref res))
                    {
                        // Virtual ports stay out of the table. AddPortGraph later returns early
                        // for them because they have no row.
                        if (!(port as Port).IsVirtualPort())
                        {
                            TableAddElement(port, card);
                        }
                    }
                }
            }

            // Links, connections and services each go through their own TableAddElement overload,
            // which also refuses duplicates.
            foreach (ConfiguredLink link in Statics.ItsIModel.GetConfiguredLinks(ref res).OfType<ConfiguredLink>())
                TableAddElement(link);

            foreach (Connection connection in Statics.ItsIModel.GetConnections().OfType<Connection>())
                TableAddElement(connection);

            foreach (Service service in Statics.ItsIModel.GetServices().OfType<Service>())
                if (service.IsChildService && service.ParentServiceAddress != null)
                    TableAddElement(service, true);
                else
                    TableAddElement(service);

            DeviceElements.SuppressNotifications = false;
            LinkElements.SuppressNotifications = false;
            ConnectionElements.SuppressNotifications = false;
            ServiceElements.SuppressNotifications = false;
        }
        #endregion

        #region Navigation methods

        public ElementRowTag NodeRowFollowMe
        {
            get { return nodeRowFollowMe; }
            set
            {
                // Unlike the link and service setters, this one checks neither selectionBusy nor
                // allowClick. The value must be non-null because ItsElement is read from it
                // directly.
                selectionBusy = true;
                nodeRowFollowMe = value;
                BlockSorting = true;
                SelecteNodeCardPort(value.ItsElement);
                BlockSorting = false;
                selectionBusy = false;
                // Runs after selectionBusy is reset, emptying the table selections so the row
                // highlight does not persist.
                ClearSelection();
            }
        }

        private void SelecteNodeCardPort(IElement el)
        {
            if (el == null) return;
            // Dispatches on the address type to the port, card or node handler. Any other type
            // selects nothing but is still zoomed to below.
            switch (el.ElementAddress.AddressType)
            {
                case AddressType.PortAddress:
                    SelectPort(el);
                    break;
                case AddressType.CardAddress:
                    SelectCard(el);
                    break;
                case AddressType.NodeAddress:
                    SelectNode(el);
                    break;
            }
            // Zoom runs after the selection and also after a deselecting second click on the same
            // element.
            MyGraphBase.ZoomInOnElement(el);
        }

        private void SelectNode(IElement element)
        {
            // A second click on the already selected node clears the layers, returns to normal
            // view and selects nothing. SelectCard, SelectPort and the other Select methods use
            // the same toggle.
            if (Equals(deviceSelected, element))
            {
                // 2010-06-21: when clicking the same node/port/card twice stop showing
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
            }
            else
            {
                // LayerClearAll runs before GoTo. It hides the previous content while the old
                // state is still set and empties all InGraph lists and FromGraph counts, so the
                // new element starts with fresh counts.
                LayerClearAll();
                GoTo(EnumViewState.eNodeState);
                ElementSelected(element);
                ClearSelection();

                // deviceSelected is tested instead of element because ElementSelected assigns it
                // from the follow-me helper's return value.
                if (deviceSelected != null)
                {
                    AddNodeGraph(deviceSelected);
                    ElementSelectedInDetail(deviceSelected);
                    // Records that the explicit selection was made in the node layer. ShowNodes
                    // and NoShowNodes then walk nodesInGraph instead of the dependent counts.
                    initViewState = EnumViewState.eNodeState;
                }
            }

            MyGraphLayered.InvalidateDisplays();
        }
        
        private void AddNodeGraph(IElement element)
        {
            // Guard: only a ConfiguredNode with a table row that is not yet shown. A repeated call
            // for the same node does nothing.
            if (!(element is ConfiguredNode node) || nodesInGraph.Contains(node) || !deviceRowTag.ContainsKey(node)) return;
            // The default SetIcon() marks an explicit selection. Dependents counted by the
            // Update*Table methods get SetIcon(false) instead.
            deviceRowTag[node].SetIcon();
            nodesInGraph.Add(node);
            MyGraphLayered.ShowDeviceInGraph(node);

            // Collects the element of every edge touching the node in the layered graph.
            // UpdateLinkConnServiceTable counts only the ConfiguredLinks among them, together with
            // the connections and services that contain them.
            IModelItem graphItem = null;
            List<IElement> removeLinks = new List<IElement>();
            if (MyGraphLayered.ElementInGraph(node) && MyGraphLayered.GetElementFromGraph(node, ref graphItem))
            {
                if (graphItem is INode graphNode)
                    foreach(var e in MyGraphLayered.ItsGraphVM.EdgesAt(graphNode))
                    {
                        var linkTag = e.Tag as ModelItemTag;
                        if (linkTag?.ItsElement != null)
                            removeLinks.Add(linkTag.ItsElement);
                    }
                    
            }
            UpdateLinkConnServiceTable(removeLinks);

        }

        private void SelectCard(IElement element)
        {
            if (Equals(cardSelected, element))
            {
                // 2010-06-21: when clicking the same node/port/card twice stop showing
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
            }
            else
            {
                LayerClearAll();
                GoTo(EnumViewState.eNodeState);
                ElementSelected(element);
                ClearSelection();

                if (cardSelected != null)
                {
                    AddCardGraph(cardSelected);
                    // The detail graph is built for the card's node, because
                    // ElementSelectedInDetail draws nodes but has no case for cards or ports.
                    ElementSelectedInDetail(cardSelected.GetNode());
                    initViewState = EnumViewState.eNodeState;
                }
            }

            MyGraphLayered.InvalidateDisplays();
        }

        private void AddCardGraph(IElement element)
        {
            // Requires a card whose node and the card itself both have rows. The node is then
            // marked as a dependent and the card as the explicit selection.
            if (!(element is ConfiguredCard card)) return;
            if (!(card.GetNode() is ConfiguredNode node)) return;
            if (!deviceRowTag.ContainsKey(node) || !deviceRowTag.ContainsKey(card))
                return;
            deviceRowTag[node].SetIcon(false);
            deviceRowTag[card].SetIcon();

            // The node is appended without a Contains check, and the graph is asked to show the
            // card rather than the whole node.
            nodesInGraph.Add(node);
            MyGraphLayered.ShowDeviceInGraph(card);

            MethodResult res = MethodResult.OK;
            List<Port> ports = card.GetChildren<Port>(ref res);
            IModelItem graphItem = null;
            List<IElement> removeLinks = new List<IElement>();
            // Only links with at least one endpoint on this card are counted. Example: node N has
            // edges to links L1 on card A and L2 on card B. Selecting card A counts L1 and its
            // connections and services, but not L2.
            if (MyGraphLayered.ElementInGraph(node) && MyGraphLayered.GetElementFromGraph(node, ref graphItem))
            {
                if (graphItem is INode graphNode)
                    foreach (var e in MyGraphLayered.ItsGraphVM.EdgesAt(graphNode))
                    {
                        var linkTag = e.Tag as ModelItemTag;
                        if (linkTag?.ItsElement != null)
                        {
                            if(linkTag.ItsElement is ConfiguredLink link)
                            {
                                var linkAddress = link.ElementAddress as LinkAddress;
                                if (linkAddress != null)
                                {
                                    // Each link endpoint address is resolved to a configured port
                                    // and compared with the card's own port list.
                                    var p1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
                                    var p2 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
                                    if (ports.Contains(p1) || ports.Contains(p2))
                                        removeLinks.Add(link);
                                }
                            }
                        }
                    }
            }
            UpdateLinkConnServiceTable(removeLinks);
        }

        private void SelectPort(IElement element)
        {
            if (Equals(portSelected, element))
            {
                // 2010-06-21: when clicking the same node/port/card twice stop showing
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
            }
            else
            {
                LayerClearAll();
                GoTo(EnumViewState.eNodeState);
                ElementSelected(element);
                ClearSelection();

                if (portSelected != null)
                {
                    AddPortGraph(portSelected);
                    ElementSelectedInDetail(portSelected.GetNode());
                    initViewState = EnumViewState.eNodeState;
                }
            }

            MyGraphLayered.InvalidateDisplays();
        }

        private void AddPortGraph(IElement element)
        {
            // Requires a port on a card with a node, all three with rows. Node and card are marked
            // as dependents and the port as the explicit selection.
            if (!(element is Port port)) return;
            if (!(port.Parent is ConfiguredCard card))
                return;
            if (!(port.GetNode() is ConfiguredNode node)) return;

            if (!deviceRowTag.ContainsKey(node) || !deviceRowTag.ContainsKey(card) || !deviceRowTag.ContainsKey(port))
                return;
            deviceRowTag[node].SetIcon(false);
            deviceRowTag[card].SetIcon(false);
            deviceRowTag[port].SetIcon();

            nodesInGraph.Add(node);
            MyGraphLayered.ShowDeviceInGraph(port);


            IModelItem graphItem = null;
            List<IElement> addedLinks = new List<IElement>();
            // Collects links on the node's edges that have this port as either endpoint, comparing
            // addresses before resolving the port.
            if (MyGraphLayered.ElementInGraph(node) && MyGraphLayered.GetElementFromGraph(node, ref graphItem))
            {
                if (graphItem is INode graphNode)
                    foreach (var e in MyGraphLayered.ItsGraphVM.EdgesAt(graphNode))
                    {
                        var linkTag = e.Tag as ModelItemTag;
                        if (linkTag?.ItsElement != null)
                        {
                            if (linkTag.ItsElement is ConfiguredLink link)
                            {
                                var linkAddress = link.ElementAddress as LinkAddress;
                                if (linkAddress != null)
                                {
                                    Port p1 = null;
                                    Port p2 = null;
                                    if (linkAddress != null && linkAddress.FirstEndPoint.Equals(port.ElementAddress))
                                        p1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
                                    if (linkAddress != null && linkAddress.SecondEndPoint.Equals(port.ElementAddress))
                                        p2 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
                                    if (p1 != null || p2 != null)                                    
                                        addedLinks.Add(link);
                                }
                            }
                        }
                    }

                // When no link ends on this port, services are counted instead. Every service
                // whose wizard data lists the port address is counted. Example: an unlinked port
                // used by services S1 and S2 raises both of their counts to 1.
                if (addedLinks.Count > 0)
                    UpdateLinkConnServiceTable(addedLinks);
                else
                {
                    foreach (IElement elem in GUIModel.Statics.ItsIModel.GetServices())
                    {
                        var serv = elem as Service;
                        if (serv != null)
                        {
                            ServiceWizardDataHandler data = serv.GetDatahandler(false) as ServiceWizardDataHandler;
                            if (data != null && data.SelectedPorts.Contains(port.ElementAddress))
                            {
                                UpdateServiceTable(serv, true);
                            }
                        }
                    }
                }
            }
        }

        
        public ElementRowTag LinkRowFollowMe
        {
            get { return linkRowFollowMe; }
            set
            {
                // A set arriving while another selection runs only clears the table selections.
                // Otherwise the value must be non-null because its ItsElement is read.
                if (selectionBusy)
                {
                    ClearSelection();
                    return;
                }
                selectionBusy = true;
                linkRowFollowMe = value;
                BlockSorting = true;
                SelectLink(value.ItsElement);
                BlockSorting = false;
                selectionBusy = false;
                ClearSelection();
            }
        }

        private void SelectLink(IElement element)
        {
            if (element == null) return;
            // Same toggle as SelectNode. Unlike the node path, a new link is zoomed to here, after
            // it has been added.
            if (Equals(linkSelected, element))
            {
                // 2010-06-21: when clicking the same link twice stop showing
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
            }
            else
            {
                LayerClearAll();
                GoTo(EnumViewState.eLinkState);
                ElementSelected(element);
                ClearSelection();

                if (linkSelected != null)
                {
                    AddLinkGraph(linkSelected);
                    MyGraphBase.ZoomInOnElement(linkSelected);
                    ElementSelectedInDetail(linkSelected);
                    initViewState = EnumViewState.eLinkState;
                }
            }

            MyGraphLayered.InvalidateDisplays();
        }

        private void AddLinkGraph(IElement element)
        {
            // Guard: only a ConfiguredLink with a row that is not yet shown. Its end nodes are
            // then counted as dependents.
            if (!(element is ConfiguredLink link) || linksInGraph.Contains(link) || !linkRowTag.ContainsKey(link))
                return;
            linkRowTag[link].SetIcon();
            linksInGraph.Add(link);
            MyGraphLayered.ShowLinkInGraph(link);

            UpdateNodeTableWithLink(link, true);

            // Counts every connection containing the link and every service containing those
            // connections. Example: if L sits in C1 and C2 and both contain S, the counts end at
            // C1 1, C2 1 and S 2.
            foreach (var elem in link.GetContainingElementsAsList())
            {
                Connection conn = elem as Connection;
                if (conn != null)
                {
                    UpdateConnTable(conn, true);

                    foreach (var serv in conn.GetContainingElementsAsList())
                    {
                        Service service = serv as Service;
                        if (service != null)
                        {
                            UpdateServiceTable(service, true);
                        }
                    }
                }
            }
        }

        public ElementRowTag ConnectionRowFollowMe
        {
            get { return connectionRowFollowMe; }
            set
            {
                // Checks allowClick but not selectionBusy. While a model add or delete runs, only
                // the connection selection is cleared.
                if(!allowClick)
                {
                    ConnectionElementsSelection.Clear();
                    return;
                }
                selectionBusy = true;
                connectionRowFollowMe = value;
                BlockSorting = true;
                SelectConnection(value.ItsElement);
                BlockSorting = false;
                selectionBusy = false;
                ClearSelection();
            }
        }

        private void SelectConnection(IElement element)
        {
            if (element == null) return;
            // Toggle as in SelectLink. A new connection is added, zoomed to and drawn in detail,
            // and ElementSelected above also starts its monitor.
            if (Equals(connectionSelected, element))
            {
                // 2010-06-21: when clicking the same connection twice stop showing
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
            }
            else
            {
                LayerClearAll();
                GoTo(EnumViewState.eConnectionState);
                ElementSelected(element);
                ClearSelection();

                if (connectionSelected != null)
                {
                    AddConnectionGraph(connectionSelected);

                    MyGraphBase.ZoomInOnElement(connectionSelected);
                    ElementSelectedInDetail(connectionSelected);
                    initViewState = EnumViewState.eConnectionState;
                }
            }

            MyGraphLayered.InvalidateDisplays();
        }

        private void AddConnectionGraph(IElement element)
        {
            // Guard: only a Connection with a row that is not yet shown.
            if (!(element is Connection connection) || connectionsInGraph.Contains(connection) || !connectionRowTag.ContainsKey(connection))
                return;
            connectionRowTag[connection].SetIcon();
            connectionsInGraph.Add(connection);
            MyGraphLayered.ShowConnectionInGraph(connection);

            // Redraws the protection labels. This does nothing unless a monitor exists and
            // connectionSelected is set.
            ShowProtectionInGraph();

            // Without connection info from the data handler, only the connection itself is shown
            // and no links, nodes or services are counted.
            if (connection.ConnectionInfoFromDataHandler == null) return;
            // Each configured link of the connection has its end nodes and the link itself
            // counted. Addresses that do not resolve to a configured link are skipped.
            foreach (var link in connection.ConnectionInfoFromDataHandler.ConnLinks)
            {
                ConfiguredLink cLink = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                if (cLink != null)
                {
                    UpdateNodeTableWithLink(cLink, true);
                    UpdateLinkTable(cLink, true);
                }
            }

            foreach(var elem in connection.GetContainingElementsAsList())
            {
                Service serv = elem as Service;
                if(serv != null)
                {
                    UpdateServiceTable(serv, true);
                }
            }
        }

        // Execute Action command on the selected connection
        public ICommand ActionConnectionCommand
            => actionConnectionCommand ?? (actionConnectionCommand = new RelayCommand(ActionConnectionCommandExecute, () => CanActionConnection));

        /// <summary>
        /// True only when a connection is selected and its cached wizard answer is true. A
        /// connection missing from the cache disables the command.
        /// </summary>
        private bool CanActionConnection
        {
            get
            {
                if (connectionSelected == null) return false;
                return connectionActionAllowed.ContainsKey(connectionSelected) && connectionActionAllowed[connectionSelected];
            }
        }

        private void ActionConnectionCommandExecute()
        {
            if (connectionSelected == null) return;

            // The wizard is found by the runtime type name of the selected element. It has its
            // data cleared before it supplies the action control for a tool window that has only a
            // close button.
            var wizard = Statics.ItsIModel.GuiWizardFactory
                .FindWizardsByElementType(connectionSelected.GetType().Name);
            if (wizard != null)
            {
                wizard.WizardData.ClearAllData();
                var info = wizard.GetWizardInfo() as IWizardToMiniAppInfo;
                var control = info.GetActionControl(connectionSelected);
                var winViewModel =
                    new ToolWindowViewModel(GuiTranslation.Translate("NWTitleActionConnection"), control, Statics.Icon);
                winViewModel.AddButtonsLevel(
                    "", false, false, GuiTranslation.Translate("ECButtonClose"));
                winViewModel.ShowWindow(Statics.MainWindow);
            }
        }

        // Execute Refresh Graph command on the selected connection
        public ICommand ProtectionConnectionCommand
            => protectionConnectionCommand ?? (protectionConnectionCommand = new RelayCommand(ShowProtectionInGraph));


        private void RemoveProtectionInGraph()
        {
            // Only labels still present in the graph's edge labels are removed. The list is then
            // emptied in every case.
            foreach (var label in protectionLabels.Intersect(MyGraphLayered.ItsGraphVM.EdgeLabels))
                MyGraphLayered.ItsGraphVM.Remove(label);
            protectionLabels.Clear();
        }

        private void ShowProtectionInGraph()
        {
            // Needs both a live monitor and a selected connection. Otherwise any labels already
            // drawn stay in place.
            if (connectionMonitor == null) return;
            if (connectionSelected == null) return;

            RemoveProtectionInGraph();

            ConnectionInfo info = (connectionSelected as Connection)?.ConnectionInfoFromDataHandler;

            if (info != null)
            {
                // Point-to-point connections mark passive LSP links, and ring and subring
                // connections mark blocked ports. Other topologies only lose their previous
                // labels.
                switch (info.TopologyType)
                {
                    case NCDefinitions.TopologyTypes.Point2Point:
                        ShowLinearProtectionInGraph(info);
                        break;
                    case NCDefinitions.TopologyTypes.Ring:
                    case NCDefinitions.TopologyTypes.SubRing:
                        ShowRingProtectionInGraph(info);
                        break;
                }
            }
        }

        private void ShowLinearProtectionInGraph(ConnectionInfo info)
        {
            foreach (LSPInfo ifo in info.LSPs)
            {
                // Only LSPs whose id is in the monitor's passive list are marked.
                if (connectionMonitor.PassiveLspIdList.Contains(ifo.LspId))
                {
                    foreach (LinkAddress link in ifo.Links)
                    {
                        ConfiguredLink cLink = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                        IModelItem item = null;
                        if (cLink != null)
                        {
                            // Links not present in the layered graph are skipped.
                            if (MyGraphLayered.GetElementFromGraph(cLink, ref item))
                            {
                                ILabelStyle style = ifo.IsProtection ? lspProtectedPassiveLabelStyle : lspPassiveLabelStyle;
                                // Two "//" labels go on each passive link edge, one placed from
                                // the source end and one from the target end with the same
                                // parameters.
                                ILabel pl1 = MyGraphLayered.ItsGraphVM.AddLabel(item as IEdge,
                                   protectionLabelModel.CreateParameterFromSource(0, 0.1), style, "//");
                                ILabel pl2 = MyGraphLayered.ItsGraphVM.AddLabel(item as IEdge,
                                   protectionLabelModel.CreateParameterFromTarget(0, 0.1), style, "//");
                                protectionLabels.Add(pl1);
                                protectionLabels.Add(pl2);
                            }
                        }
                    }
                }
            }

        }

        private void ShowRingProtectionInGraph(ConnectionInfo info)
        {
            // Collects both endpoint addresses of every link in LSPs for which
            // IsRingRedundant(info) is true. These addresses choose the white style below.
            List<Address> redundantLinks = new List<Address>();
            foreach (LSPInfo ifo in info.LSPs)
            {
                foreach (LinkAddress link in ifo.Links)
                {
                    if (ifo.IsRingRedundant(info))
                    {
                        redundantLinks.Add(link.FirstEndPoint);
                        redundantLinks.Add(link.SecondEndPoint);
                    }
                }
            }

            // Walks every link of the connection and labels only the ends whose port is in the
            // monitor's blocked list. The source-side label belongs to the first endpoint and the
            // target-side label to the second.
            foreach (LinkAddress link in info.ConnLinks)
            {
                ConfiguredLink cLink = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                if (cLink != null)
                {
                    IModelItem item = null;
                    if (MyGraphLayered.GetElementFromGraph(cLink, ref item))
                    {
                        Port port1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(link.FirstEndPoint);
                        Port port2 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(link.SecondEndPoint);
                        if (port1 != null)
                        {
                            if (connectionMonitor.RingBlockedPortList.Contains(port1))
                            {
                                // Example: port P is blocked and its address came from a redundant
                                // LSP, so the white style is used. Had it come only from a working
                                // LSP, the orange style would be used.
                                ILabelStyle style = redundantLinks.Contains(port1.ElementAddress)
                                   ? lspProtectedPassiveLabelStyle
                                   : lspPassiveLabelStyle;
                                ILabel pl1 = MyGraphLayered.ItsGraphVM.AddLabel(item as IEdge,
                                   protectionLabelModel.CreateParameterFromSource(0, 0.1), style, "//");
                                protectionLabels.Add(pl1);
                            }
                        }

                        if (port2 != null)
                        {
                            if (connectionMonitor.RingBlockedPortList.Contains(port2))
                            {
                                ILabelStyle style = redundantLinks.Contains(port2.ElementAddress)
                                    ? lspProtectedPassiveLabelStyle
                                    : lspPassiveLabelStyle;
                                ILabel pl2 = MyGraphLayered.ItsGraphVM.AddLabel(item as IEdge,
                                   protectionLabelModel.CreateParameterFromTarget(0, 0.1), style, "//");
                                protectionLabels.Add(pl2);
                            }
                        }
                    }
                }
            }

        }

        public ElementRowTag ServiceRowFollowMe
        {
            get { return serviceRowFollowMe; }
            set
            {
                // Drops the request while a model add or delete runs, and also while another
                // selection is busy. Otherwise the value must be non-null.
                if (!allowClick)
                {
                    ServiceElementsSelection?.Clear();
                    return;
                }
                if (selectionBusy)
                {
                    ClearSelection();
                    return;
                }
                selectionBusy = true;
                serviceRowFollowMe = value;
                BlockSorting = true;
                SelectService(value.ItsElement);
                BlockSorting = false;
                selectionBusy = false;
                ClearSelection();
            }
        }

        private void SelectService(IElement element)
        {
            if (element == null) return;
            // Toggle as in SelectLink. New services are added with a port relayout.
            if (Equals(serviceSelected, element))
            {
                // 2010-06-21: when clicking the same service twice stop showing
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
            }
            else
            {
                LayerClearAll();
                GoTo(EnumViewState.eServiceState);
                ElementSelected(element);
                ClearSelection();

                if (serviceSelected != null)
                {
                    // ElementSelected above has already opened the port groups of the service's
                    // nodes and followed its ports.
                    AddServiceGraph(serviceSelected, true);

                    MyGraphBase.ZoomInOnElement(serviceSelected);
                    ElementSelectedInDetail(serviceSelected);
                    initViewState = EnumViewState.eServiceState;
                }
            }

            MyGraphLayered.InvalidateDisplays();
        }

        private void AddServiceGraph(IElement el, bool withLayout)
        {
            // Guard: only a Service with a row that is not yet shown. The service and its ports
            // are then drawn.
            if (!(el is Service service) || servicesInGraph.Contains(service) || !serviceRowTag.ContainsKey(service))
                return;
            serviceRowTag[service].SetIcon();
            servicesInGraph.Add(service);
            MyGraphLayered.ShowServiceInGraph(service);
            MyGraphLayered.ShowServicePortsInGraph(service);

            // Without a wizard or model info the service stays drawn, but none of its connections
            // or links are counted and no relayout runs.
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
            if (wizard == null) return;

            IWizardToModelInfo info = wizard.GetWizardInfo() as IWizardToModelInfo;
            if (info == null) return;

            // The connections the wizard reports as used by this service are counted, together
            // with their links and those links' end nodes. Connections without connection info are
            // skipped completely.
            foreach (var connection in
               info.GetUsedConnectionsForService(service.GetItsWizardData()))
            {
                if (connection.ConnectionInfoFromDataHandler != null)
                {

                    UpdateConnTable(connection, true);

                    foreach (var link in connection.ConnectionInfoFromDataHandler.ConnLinks)
                    {
                        ConfiguredLink cLink = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                        if (cLink != null)
                        {
                            UpdateNodeTableWithLink(cLink, true);
                            UpdateLinkTable(cLink, true);
                        }
                    }
                }
            }
            // RefreshGraph passes false so it can restore many services and then run a single
            // layout.
            if (withLayout)
            {
                PortLayout();
            }
        }

        private void SelectProtocol(IElement element)
        {
            if (element == null) return;
            if (Equals(protocolSelected, element))
            {
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
            }
            else
            {
                LayerClearAll();
                GoTo(EnumViewState.eProtocolState);
                ElementSelected(element);
                // Keeps SelectedProtocolRowTag so the protocol list keeps its pick. Only
                // ProtocolsSelection and the four table selections are cleared.
                ClearSelection(false);

                if (protocolSelected != null)
                {
                    // Protocols get no detail graph and no dependents; they are only drawn and
                    // laid out.
                    AddProtocolGraph(protocolSelected, true);
                    MyGraphBase.ZoomInOnElement(protocolSelected);
                    initViewState = EnumViewState.eProtocolState;
                }
            }

            MyGraphLayered.InvalidateDisplays();
        }

        private void AddProtocolGraph(IElement element, bool withLayout)
        {
            // Gated on the protocol list's own row tags instead of a dictionary in this class.
            if (!(element is Protocol protocol) || protocolsInGraph.Contains(protocol) || !ProtocolListVM.ProtocolRowTags.ContainsKey(protocol))
                return;
            protocolsInGraph.Add(protocol);
            MyGraphLayered.ShowProtocolInGraph(protocol);
            if (withLayout)
            {
                PortLayout();
            }
        }

        private double partialLinkLengthValue;
        public double PartialLinkLengthValue
        {
            get { return partialLinkLengthValue; }
            set
            {
                // Every write relayouts immediately, even with an unchanged value. No change
                // notification is raised.
                partialLinkLengthValue = value;
                PortLayout();
            }
        }

        public ICommand PortLayoutCommand
            => portLayoutCommand ?? (portLayoutCommand = new RelayCommand<bool>(PortLayout));


        private void PortLayout(bool animation = false)
        {
            if (MyGraphLayered.ItsGraphControl == null) return;
            // Convert.ToInt32 rounds half to even: 20.4 becomes 20, 20.5 becomes 20 and 21.5
            // becomes 22. Animated layouts get 300 as their second argument, others 0.
            layoutNetwork.NetworkPortLayoutChange(Convert.ToInt32(partialLinkLengthValue), animation ? 300 : 0);
        }
        #endregion

        #region Misc command
        public ICommand RefreshFootprintCommand
            => refreshFootprintCommand ?? (refreshFootprintCommand = new RelayCommand(RefreshFootprint));

        // add all configured nodes and links to the graph and remove the ones no longer configured
        private void RefreshFootprint()
        {
            // Brings the layered graph in line with the model: configured nodes and links are
            // added, then edges and nodes whose elements are no longer configured are removed.
            MethodResult res = MethodResult.OK;
            List<IElement> nodes = Statics.ItsIModel.GetConfiguredNodes();
            List<IElement> links = Statics.ItsIModel.GetConfiguredLinks(ref res);

            // Nodes go in before links because GraphAddLink draws a link only when both end nodes
            // are already in the graph.
            foreach (IElement node in nodes)
                GraphAddNode(node);
            foreach (IElement link in links)
                GraphAddLink(link);

            // Elements to remove are gathered first and removed afterwards, so the graph's edge
            // and node collections are not changed while being enumerated.
            List<IElement> removeLinks = new List<IElement>();
            foreach (IEdge edge in ItsLayeredGraphVM.Edges)
            {
                var linkTag = edge.Tag as ModelItemTag;
                if (linkTag?.ItsElement != null && !links.Contains(linkTag.ItsElement))
                    removeLinks.Add(linkTag.ItsElement);
            }
            foreach (IElement link in removeLinks)
                GraphRemoveLink(link);

            List<IElement> removeNodes = new List<IElement>();
            foreach (INode graphNode in ItsLayeredGraphVM.Nodes)
            {
                var nodeTag = graphNode.Tag as ModelItemTag;
                if (nodeTag?.ItsElement != null && !nodes.Contains(nodeTag.ItsElement))
                    removeNodes.Add(nodeTag.ItsElement);
            }
            foreach (IElement node in removeNodes)
                GraphRemoveNode(node);
        }

        public ICommand SwitchViewGraphCommand
            => switchViewGraphCommand ?? (switchViewGraphCommand = new RelayCommand(SwitchViewGraphCommandExecute));

        /// <summary>
        /// Both start in the node layer, matching NodeViewIsChecked being set in the constructor.
        /// </summary>
        private EnumViewState viewState = EnumViewState.eNodeState;
        private EnumViewState initViewState = EnumViewState.eNodeState;

        private void SwitchViewGraphCommandExecute()
        {
            try
            {
                // The first checked flag in this order wins. With no flag checked, the layer stays
                // as it is and only the repaint and relayout run.
                if (NodeViewIsChecked)
                {
                    GoTo(EnumViewState.eNodeState);
                }
                else if (LinkViewIsChecked)
                {
                    GoTo(EnumViewState.eLinkState);
                }
                else if (ConnectionViewIsChecked)
                {
                    GoTo(EnumViewState.eConnectionState);
                }
                else if (ServiceViewIsChecked)
                {
                    GoTo(EnumViewState.eServiceState);
                }
                else if (ProtocolViewIsChecked)
                {
                    GoTo(EnumViewState.eProtocolState);
                }

                ItsLayeredGraphVM.InvalidateDisplays(); // all edges and nodes can change labels
                PortLayout();
            }
            catch (Exception ex)
            {
                // A failure is shown in a message box but not logged.
                DXMessageBox.Show(Application.Current.MainWindow, "switchView: " + ex.Message);
            }
        }
        private void GoTo(EnumViewState gotoViewState)
        {
            switch (gotoViewState)
            {
                case EnumViewState.eNodeState:
                    // Leaving a layer hides its content before the state changes. Re-entering the
                    // current layer skips the hide, but ShowNodes and the other Show methods still
                    // run every time.
                    if (viewState != EnumViewState.eNodeState)
                    {
                        NoShowCurrentState();
                        viewState = EnumViewState.eNodeState;
                        NodeViewIsChecked = true;
                    }
                    ShowNodes();
                    break;
                case EnumViewState.eLinkState:
                    if (viewState != EnumViewState.eLinkState)
                    {
                        NoShowCurrentState();
                        viewState = EnumViewState.eLinkState;
                        LinkViewIsChecked = true;
                    }
                    ShowLinks();
                    break;
                case EnumViewState.eConnectionState:
                    if (viewState != EnumViewState.eConnectionState)
                    {
                        NoShowCurrentState();
                        viewState = EnumViewState.eConnectionState;
                        ConnectionViewIsChecked = true;
                    }
                    ShowConnections();
                    break;
                case EnumViewState.eServiceState:
                    if (viewState != EnumViewState.eServiceState)
                    {
                        NoShowCurrentState();
                        viewState = EnumViewState.eServiceState;
                        ServiceViewIsChecked = true;
                    }
                    ShowServices();
                    break;
                case EnumViewState.eProtocolState:
                    if (viewState != EnumViewState.eProtocolState)
                    {
                        NoShowCurrentState();
                        viewState = EnumViewState.eProtocolState;
                        ProtocolViewIsChecked = true;
                    }
                    ShowProtocols();
                    break;
            }
            // Caption and border colour depend on viewState, so both are re-announced after every
            // switch.
            OnPropertyChanged("GraphBorderBrush");
            OnPropertyChanged("LayeredInitView");
        }

        private void NoShowCurrentState()
        {
            // Hides whatever belongs to the layer being left, using that layer's own NoShow
            // method.
            switch (viewState)
            {
                case EnumViewState.eNodeState:
                    NoShowNodes();
                    break;
                case EnumViewState.eLinkState:
                    NoShowLinks();
                    break;
                case EnumViewState.eConnectionState:
                    NoShowConnections();
                    break;
                case EnumViewState.eServiceState:
                    NoShowServices();
                    break;
                case EnumViewState.eProtocolState:
                    NoShowProtocols();
                    break;
            }
        }

        private void ShowNodes()
        {
            // When the explicit selection was made in this layer, the explicit nodes are shown.
            // Otherwise the dependent nodes are shown with false as the second argument, unlike
            // explicit ones.
            if (initViewState == EnumViewState.eNodeState)
            {
                foreach (ConfiguredNode node in nodesInGraph)
                    MyGraphLayered.ShowDeviceInGraph(node);
            }
            else
            {
                foreach (ConfiguredNode node in nodesFromGraph.Keys)
                    MyGraphLayered.ShowDeviceInGraph(node, false);
            }
        }

        private void NoShowNodes()
        {
            // The follow-me element of this layer is passed back through ElementFollowMe before
            // hiding. NoShowLinks, NoShowConnections, NoShowServices and NoShowProtocols do the
            // same.
            ElementFollowMe(deviceFollowMe);
            if (initViewState == EnumViewState.eNodeState)
            {
                foreach (ConfiguredNode node in nodesInGraph)
                    MyGraphLayered.NoShowDeviceInGraph(node);
            }
            else
            {
                foreach (ConfiguredNode node in nodesFromGraph.Keys)
                    MyGraphLayered.NoShowDeviceInGraph(node);
            }
        }

        private void ShowLinks()
        {
            // Explicit links when the selection started in the link layer, otherwise the dependent
            // links.
            if (initViewState == EnumViewState.eLinkState)
            {
                foreach (ConfiguredLink link in linksInGraph)
                    MyGraphLayered.ShowLinkInGraph(link);
            }
            else
            {
                foreach (ConfiguredLink link in linksFromGraph.Keys)
                    MyGraphLayered.ShowLinkInGraph(link);
            }
        }

        private void NoShowLinks()
        {
            ElementFollowMe(linkFollowMe);
            if (initViewState == EnumViewState.eLinkState)
            {
                foreach (ConfiguredLink link in linksInGraph)
                    MyGraphLayered.NoShowLinkInGraph(link);
            }
            else
            {
                foreach (ConfiguredLink link in linksFromGraph.Keys)
                    MyGraphLayered.NoShowLinkInGraph(link);
            }
            // Leaving the link layer re-runs RefreshFootprint, so every configured node and link
            // is back in the layered graph afterwards.
            RefreshFootprint();
        }

        private void ShowConnections()
        {
            if (initViewState == EnumViewState.eConnectionState)
            {
                foreach (Connection connection in connectionsInGraph)
                    MyGraphLayered.ShowConnectionInGraph(connection);
            }
            else
            {
                foreach (Connection connection in connectionsFromGraph.Keys)
                    MyGraphLayered.ShowConnectionInGraph(connection);
            }
        }

        private void NoShowConnections()
        {
            ElementFollowMe(connectionFollowMe);
            if (initViewState == EnumViewState.eConnectionState)
            {
                foreach (Connection connection in connectionsInGraph)
                    MyGraphLayered.NoShowConnectionInGraph(connection);

            }
            else
            {
                foreach (Connection connection in connectionsFromGraph.Keys)
                    MyGraphLayered.NoShowConnectionInGraph(connection);
            }
        }

        private void ShowServices()
        {
            if (initViewState == EnumViewState.eServiceState)
            {
                foreach (Service service in servicesInGraph)
                    MyGraphLayered.ShowServiceInGraph(service);
            }
            else
            {
                foreach (Service service in servicesFromGraph.Keys)
                    MyGraphLayered.ShowServiceInGraph(service);
            }
            // Services change port positions, so every entry into this layer ends with a relayout.
            PortLayout();
        }

        private void NoShowServices()
        {
            ElementFollowMe(serviceFollowMe);
            if (initViewState == EnumViewState.eServiceState)
            {
                foreach (Service service in servicesInGraph)
                    MyGraphLayered.NoShowServiceInGraph(service);
            }
            else
            {
                foreach (Service service in servicesFromGraph.Keys)
                    MyGraphLayered.NoShowServiceInGraph(service);
            }
        }

        private void ShowProtocols()
        {
            // Protocols have no dependent counts, so outside the protocol layer nothing is shown
            // here.
            if (initViewState == EnumViewState.eProtocolState)
            {
                foreach (Protocol protocol in protocolsInGraph)
                    MyGraphLayered.ShowProtocolInGraph(protocol);
            }
        }

        private void NoShowProtocols()
        {
            ElementFollowMe(protocolFollowMe);
            if (initViewState == EnumViewState.eProtocolState)
            {
                foreach (Protocol protocol in protocolsInGraph)
                    MyGraphLayered.NoShowProtocolInGraph(protocol);
            }
        }

        private void LayerClearAll()
        {
            // Service ports are removed before anything else. In the service layer the view first
            // switches to the link layer, which hides the services and shows links.
            MyGraphLayered.RemoveAllServicePorts();
            if (viewState == EnumViewState.eServiceState)
            {
                GoTo(EnumViewState.eLinkState);
            }

            // Resets the icons of the selected port together with its card and node. Without a
            // port, the selected card and its node are reset instead.
            if (portSelected != null && deviceRowTag.ContainsKey(portSelected))
            {
                deviceRowTag[portSelected].ResetIcon();
                if (portSelected.Parent is ConfiguredCard card && deviceRowTag.ContainsKey(card))
                {
                    deviceRowTag[card].ResetIcon();
                }

                if (portSelected.GetNode() is ConfiguredNode node && deviceRowTag.ContainsKey(node))
                {
                    deviceRowTag[node].ResetIcon();
                }
            }
            else if (cardSelected != null && deviceRowTag.ContainsKey(cardSelected))
            {
                deviceRowTag[cardSelected].ResetIcon();

                if (cardSelected.GetNode() is ConfiguredNode node && deviceRowTag.ContainsKey(node))
                {
                    deviceRowTag[node].ResetIcon();
                }
            }

            // Protection labels, selections and follow-me highlights are released and the detail
            // graph is emptied while the InGraph and FromGraph collections still describe what was
            // shown.
            RemoveProtectionInGraph();
            ClearElementSelection();
            ClearElementFollowMe();
            MyGraphLinkElements.RemoveGraphModel();

            // Icons of every explicit and dependent element are reset, whether their count reached
            // zero or not.
            foreach (ConfiguredNode configuredNode in nodesInGraph)
            {
                if (deviceRowTag.ContainsKey(configuredNode))
                {
                    deviceRowTag[configuredNode].ResetIcon();
                }
            }

            foreach (KeyValuePair<ConfiguredNode, int> pair in nodesFromGraph)
            {
                if (deviceRowTag.ContainsKey(pair.Key))
                {
                    deviceRowTag[pair.Key].ResetIcon();
                }
            }

            foreach (ConfiguredLink configuredLink in linksInGraph)
            {
                if (linkRowTag.ContainsKey(configuredLink))
                {
                    linkRowTag[configuredLink].ResetIcon();
                }
            }

            foreach (KeyValuePair<ConfiguredLink, int> pair in linksFromGraph)
            {
                if (linkRowTag.ContainsKey(pair.Key))
                {
                    linkRowTag[pair.Key].ResetIcon();
                }
            }

            foreach (Connection conn in connectionsInGraph)
            {
                if (connectionRowTag.ContainsKey(conn))
                {
                    connectionRowTag[conn].ResetIcon();
                }
            }

            foreach (KeyValuePair<Connection, int> pair in connectionsFromGraph)
            {
                if (connectionRowTag.ContainsKey(pair.Key))
                {
                    connectionRowTag[pair.Key].ResetIcon();
                }
            }

            foreach (Service service in servicesInGraph)
            {
                if (serviceRowTag.ContainsKey(service))
                {
                    serviceRowTag[service].ResetIcon();
                }
            }

            foreach (KeyValuePair<Service, int> pair in servicesFromGraph)
            {
                if (serviceRowTag.ContainsKey(pair.Key))
                {
                    serviceRowTag[pair.Key].ResetIcon();
                }
            }

            foreach (Protocol protocol in protocolsInGraph)
                MyGraphLayered.NoShowProtocolInGraph(protocol);

            // Returns the layered graph to the footprint view. The collections are then emptied so
            // the next selection starts with counts of zero.
            MyGraphLayered.GoToFootprint();

            nodesInGraph.Clear();
            nodesFromGraph.Clear();
            linksInGraph.Clear();
            linksFromGraph.Clear();
            connectionsInGraph.Clear();
            connectionsFromGraph.Clear();
            servicesInGraph.Clear();
            servicesFromGraph.Clear();
            protocolsInGraph.Clear();

        }
        #endregion

        #region Different commands
        public ICommand MacMonitorCommand
            => macMonitorCommand ?? (macMonitorCommand = new RelayCommand(MacMonitorCommandExecute));

        private void MacMonitorCommandExecute()
        {
            // Looked up by name on every run. The wizard's data is cleared before it supplies the
            // monitor control for a tool window that has only a close button.
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiXtranMacLimitWizard");
            if (wizard != null)
            {
                wizard.WizardData.ClearAllData();
                IMacToMiniAppInfo info = wizard.GetWizardInfo() as IMacToMiniAppInfo;
                BaseControl baseCtrl = info.GetMacMonitorBaseControl;
                ToolWindowViewModel ModelWindow = new ToolWindowViewModel(GuiTranslation.Translate("NWTitleMacMonitor"), baseCtrl, Statics.Icon);
                ModelWindow.AddButtonsLevel("", false, false, GuiTranslation.Translate("ECButtonClose"));
                ModelWindow.ShowWindow(Statics.MainWindow);
            }
            else
            {
                // A missing wizard is logged as an error and no window opens.
                Logging.Write(KnownTracer.Application, TracingLevel.Error, "MacMonitor: MacLimitWizard Not Found");
            }
        }

        public ICommand ElementShowCommand => elementShowCommand
                        ?? (elementShowCommand = new RelayCommand<ModelItemTag>(ElementShow));

        /// <summary>
        /// Runs from the toolbar of a detail name label and toggles the follow-me highlight for the
        /// label's element. Example: pressing on link L highlights it, and pressing again on L
        /// leaves nothing highlighted.
        /// </summary>
        private void ElementShow(ModelItemTag labelTag)
        {
            if (labelTag?.ItsElement == null) return;

            // For a service label, ports of every dependent service are shown. Other labels remove
            // service ports unless the service layer is displayed.
            if (labelTag.ItsElement.ElementAddress.AddressType == AddressType.ServiceAddress)
            {
                foreach (Service service in servicesFromGraph.Keys)
                {
                    //here you add the service to the graph, put this for all services for the LIMIT LAYOUT
                    MyGraphLayered.ShowServicePortsInGraph(service);
                }
            }
            else if (viewState != EnumViewState.eServiceState)
            {
                MyGraphLayered.RemoveAllServicePorts();
            }

            // Checked before clearing, because ClearElementFollowMe resets all follow-me fields
            // and the decision to re-follow depends on the earlier state.
            bool followMe = labelTag.ItsElement.Equals(deviceFollowMe) ||
                labelTag.ItsElement.Equals(linkFollowMe) ||
                labelTag.ItsElement.Equals(connectionFollowMe) ||
                labelTag.ItsElement.Equals(serviceFollowMe);
            ClearElementFollowMe();
            // The pressed element's label is only marked for re-render. Every other name label
            // that was showing is switched off.
            ClearCheckedNameLabels(labelTag.ItsElement);

            // end followme of a label not node, card, port, link, connection or service
            DetailLinkTag dlTag = labelTag as DetailLinkTag;
            // The label's own highlight is switched off here and switched back on below only when
            // the element is being followed again.
            if (dlTag != null)
                dlTag.ShowElement = false;

            // Only elements that were not followed before get highlighted, which gives the toggle
            // behaviour.
            if (!followMe)
            {
                ElementFollowMe(labelTag.ItsElement);
                // add followme of a label not node, card, port, link, connection or service
                if (dlTag != null)
                    dlTag.ShowElement = true;
            }
            MyGraphLayered.InvalidateDisplays();
        }

        public ICommand ElementNavigateCommand => elementNavigateCommand
                        ?? (elementNavigateCommand = new RelayCommand<ModelItemTag>(ElementNavigate));

        private void ElementNavigate(ModelItemTag labelTag)
        {
            // Runs from the toolbar of a detail name label and makes the label's element the new
            // selection.
            if (labelTag?.ItsElement == null) return;
            SelectElement(labelTag.ItsElement);
        }

        private void SelectElement(IElement element)
        {
            if (element == null) return;
            // Follow-me highlights are cleared before dispatching. Protocol addresses match no
            // case here and select nothing.
            ClearElementFollowMe();

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                case AddressType.PortAddress:
                case AddressType.CardAddress:
                    SelecteNodeCardPort(element);
                    break;
                case AddressType.LinkAddress:
                    SelectLink(element);
                    break;
                case AddressType.ExternalLanAddress:
                    SelectConnection(element);
                    break;
                case AddressType.ServiceAddress:
                    SelectService(element);
                    break;
            }
        }

        public ICommand LinkLabelsCommand
            => linkLabelsCommand ?? (linkLabelsCommand = new RelayCommand(LinkLabelsCommandExecute));

        /// <summary>
        /// Adds or removes port-name labels on every configured link according to the LinkInfo
        /// check box.
        /// </summary>
        private void LinkLabelsCommandExecute()
        {
            MethodResult res = MethodResult.OK;
            foreach (IElement link in Statics.ItsIModel.GetConfiguredLinks(ref res))
            {
                UpdateLinkLabel(link);
            }
        }

        private void UpdateLinkLabel(IElement link)
        {
            // Labels are added without checking for labels already on the edge. RemovePortLabels
            // removes all labels that carry a NetworkPortLabelTag.
            if (GraphLayerOptions[0].CheckItemIsChecked)
                AddPortLabels(link);
            else
                RemovePortLabels(link);
        }

        public ICommand CollapseCommand
            => collapseCommand ?? (collapseCommand = new RelayCommand(CollapseCommandExecute, CanCollapse));

        /// <summary>
        /// Reads the field directly, so the command is enabled only while the service layer flag is
        /// set.
        /// </summary>
        public bool CanCollapse() => serviceViewIsChecked;

        private void CollapseCommandExecute()
        {
            // Collapsing and expanding change port positions, so both commands finish with a
            // relayout.
            MyGraphLayered.CollapseAll();
            PortLayout();
        }

        public ICommand ExpandCommand
            => expandCommand ?? (expandCommand = new RelayCommand(ExpandCommandExecute));

        private void ExpandCommandExecute()
        {
            MyGraphLayered.ExpandAll();
            PortLayout();
        }

        public ICommand GroupCollapseExpandCommand =>
            groupCollapseExpandCommand ??
            (groupCollapseExpandCommand = new RelayCommand<object>(GroupCollapseExpandCommandExecute));

        private void GroupCollapseExpandCommandExecute(object param)
        {
            // Toggles the group named by the parameter: an expanded group is closed, a closed one
            // opened. Anything else, or a group without an element, is ignored.
            if (!(param is GroupPortsTag groupTag) || groupTag.ItsElement == null) return;
            if (groupTag.IsExpanded)
                MyGraphLayered.ClosePortNodeGroup(groupTag.ItsElement);
            else
                MyGraphLayered.OpenPortNodeGroup(groupTag.ItsElement);
            PortLayout();
        }

        public ICommand ClickGraphCommand
            => clickGraphCommand ?? (clickGraphCommand = new RelayCommand(ClickGraphCommandExecute));

        private void ClickGraphCommandExecute()
        {
            // Consumes the flag left by LayeredView_ItemClicked, so the click that selected an
            // item does not also clear it.
            if (ignoreClickCommand)
            {
                ignoreClickCommand = false;
                return;
            }

            // Only clicks that leave no node selected clear the name labels, the layers and the
            // selection and return to normal view.
            if (MyGraphLayered.ItsGraphControl != null && MyGraphLayered.ItsGraphControl.Selection.SelectedNodes.Count == 0)
            {

                ClearCheckedNameLabels();
                LayerClearAll();
                MyGraphLayered.GoToNormalView();
                ClearSelection();
                ItsLayeredGraphVM.InvalidateDisplays();
            }
        }

        public ICommand DebugAlarmCommand
            => debugAlarmCommand ?? (debugAlarmCommand = new RelayCommand<object>(DebugAlarmCommandExecute));

        private void DebugAlarmCommandExecute(object param)
        {
            EnumLedStatus enumLedStatus = EnumLedStatus.Active;
            // The parameter must be a string or the cast throws. "0" gives Active, "1" and "2"
            // CriticalAlarm, "3" and "4" MinorAlarm, and any other value keeps Active.
            string par = (string)param;
            switch (par)
            {
                case "0":
                    enumLedStatus = EnumLedStatus.Active;
                    break;
                case "1":
                    enumLedStatus = EnumLedStatus.CriticalAlarm;
                    break;
                case "2":
                    enumLedStatus = EnumLedStatus.CriticalAlarm;
                    break;
                case "3":
                    enumLedStatus = EnumLedStatus.MinorAlarm;
                    break;
                case "4":
                    enumLedStatus = EnumLedStatus.MinorAlarm;
                    break;
            }

            // Writes the status onto the selected link and every link row in the table selection,
            // then onto the selected device and every selected device row, refreshing each row.
            if (linkSelected != null)
            {
                linkSelected.ElementStatus = enumLedStatus;
                if (linkRowTag.ContainsKey(linkSelected))
                    linkRowTag[linkSelected].UpdateRow();
            }

            foreach (LinkRowTag linklt in LinkElementsSelection)
                if (linklt.ItsElement != null)
                {
                    linklt.ItsElement.ElementStatus = enumLedStatus;
                    linklt.UpdateRow();
                }
            if (deviceSelected != null)
            {
                deviceSelected.ElementStatus = enumLedStatus;
                if (deviceRowTag.ContainsKey(deviceSelected))
                    deviceRowTag[deviceSelected].UpdateRow();

            }

            foreach (OverviewNodeRowTag nodelt in DeviceElementsSelection)
                if (nodelt.ItsElement != null)
                {
                    nodelt.ItsElement.ElementStatus = enumLedStatus;
                    nodelt.UpdateRow();
                }
            ItsLayeredGraphVM.InvalidateDisplays();
        }
        #endregion

        #region Configure graph methods
        // no ports and no footprint
        private void LinkElementsConfigureInteraction()
        {
            // Only edges in the detail graph react to clicks. Together with the tooltip handler
            // below, the hovered edge shows its element address name.
            MyGraphLinkElements.EditorInputMode.ClickableItems = GraphItemTypes.Edge;
            // cannot select a filtered node! because we then get all nodes we don't want!
            MyGraphLinkElements.EditorInputMode.SelectableItems = GraphItemTypes.None;
            MyGraphLinkElements.EditorInputMode.Enabled = true;

            MyGraphLinkElements.EditorInputMode.MouseHoverInputMode.QueryToolTip += MouseHoverInputMode_QueryToolTip;
        }

        // no ports but footprint
        private void LayeredConfigureInteraction()
        {
            // In the layered graph nodes and edges are clickable, while only nodes can be selected
            // and moved. Item clicks go to LayeredView_ItemClicked.
            MyGraphLayered.ViewIsChecked = true;
            MyGraphLayered.EditorInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Edge;
            MyGraphLayered.EditorInputMode.SelectableItems = GraphItemTypes.Node;
            MyGraphLayered.EditorInputMode.MovableItems = GraphItemTypes.Node;
            MyGraphLayered.EditorInputMode.Enabled = true;

            MyGraphLayered.EditorInputMode.ItemClicked += LayeredView_ItemClicked;

            // Node highlights use the follow-me installer, and edge highlights get a chain link
            // drawn in the follow-me brush. This is how follow-me and selection become visible in
            // the layered graph.
            ItsLayeredGraphVM.GetDecorator().NodeDecorator.HighlightDecorator
                .SetImplementation(new NodeHighlightFollowMeInstaller());
            ItsLayeredGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(
                new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));
        }
        #endregion

        #region Default methods
        /// <summary>
        /// Signature used to marshal UpdateElement onto the dispatcher thread with parent and
        /// child.
        /// </summary>
        private delegate void UpdateElementDelegate(IElement parent, IElement child);
        public void ElementUpdated(IElement element)
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
               "NW miniapp: ElementUpdated {0}", element.ElementAddress);
            // Under unit testing the update runs directly, with no dispatcher check.
            if (Statics.UnitTesting)
            {
                UpdateElement(element.Parent, element);
            }
            else if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                // From a worker thread the update is queued on the UI thread and this call returns
                // before it runs. The parent is passed first and the element second, matching
                // UpdateElement.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new UpdateElementDelegate(UpdateElement), element.Parent, new object[] { element });
            }
            else
            {
                UpdateElement(element.Parent, element);
            }
        }

        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);
        /// <summary>
        /// Marshalled like ElementUpdated but without the unit-test branch. The delegate binds to
        /// the two-argument overload of ElementNameChanged, so the queued call runs with the parent
        /// and the element.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
                "NW miniapp: ElementNameChanged {0}", element.ElementAddress);
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ElementNameChangedDelegate(ElementNameChanged), element.Parent, new object[] { element });
            }
            else
            {
                ElementNameChanged(element.Parent, element);
            }
        }

        /// <summary>
        /// Hides the base member. Load calls this version, which subscribes to four model profiles
        /// and to both state-change streams.
        /// </summary>
        public new void Subscribe()
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
                "NW Miniapp: Subscribing begin");
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.SubscribeStateChanges(this);
            Statics.ItsIModel.SubscribeNmStateChanges(this);
			
            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
                "NW Miniapp: Subscribing end");
        }

        /// <summary>
        /// Mirrors Subscribe profile by profile.
        /// </summary>
        public new void UnSubscribe()
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
                "NW Miniapp: Unsubscribing begin");
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
            Statics.ItsIModel.UnsubscribeNmStateChanges(this);
			
            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
                "NW Miniapp: Unsubscribing end");
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        /// <summary>
        /// Each added child is handed to AddElement together with the parent it was reported under.
        /// </summary>
        protected override void ProcessUnhandledAddedElements(
            List<AddedElementsData> unhandledAddedElements)
        {
            foreach (var data in unhandledAddedElements)
                foreach (var elem in data.ChildElements)
                    AddElement(data.ParentElement, elem);
        }

        private void AddElement(IElement parentElement, IElement childElement)
        {
            // Children reported under a node-addressed parent are ignored, as in DeleteElement,
            // UpdateElement and ElementNameChanged. A card whose parent is a node therefore
            // returns here before the card case below.
            if(parentElement != null && parentElement.ElementAddress.AddressType == AddressType.NodeAddress)
            {
                return;
            }
            // Row clicks on connections and services are refused until the switch below finishes.
            allowClick = false;

            Logging.Write(KnownTracer.Application, TracingLevel.Debug, "NW VM: AddElement {0}", childElement.ElementAddress);
            switch (childElement.ElementAddress.AddressType)
            {
                // A new node gets a row and is drawn in the layered graph if it is not there yet.
                // Cards and ports only get a row.
                case AddressType.NodeAddress:
                    TableAddElement(childElement, parentElement);
                    if (!MyGraphLayered.ElementInGraph(childElement))
                        GraphAddNode(childElement);
                    break;
                case AddressType.PortAddress:
                case AddressType.CardAddress:
                    TableAddElement(childElement, parentElement);
                    break;
                case AddressType.LinkAddress:
                    // A new link gets a row, is drawn when both end nodes are already present, and
                    // receives port labels if the LinkInfo box is checked.
                    ConfiguredLink Link = childElement as ConfiguredLink;
                    TableAddElement(Link);
                    GraphAddLink(Link);
                    UpdateLinkLabel(Link);
                    break;
                case AddressType.ExternalLanAddress:
                    // do not add a connection that is a child of a service to the tableview
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ServiceAddress)
                    {
                        TableAddElement(childElement as Connection);
                    }
                    break;
                case AddressType.ServiceAddress:
                    // do not add a service that is a child of a connection to the tableview
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ExternalLanAddress)
                    {
                        Service service = childElement as Service;
                        // Child services with a parent address are linked to their parent row,
                        // like in FillTables.
                        if (service != null && service.IsChildService && service.ParentServiceAddress != null)
                            TableAddElement(service, true);
                        else
                            TableAddElement(service);
                    }
                   break;
            }
            allowClick = true;
        }

        protected override void ProcessUnhandledDeletedElements(
            List<DeletedElementsData> unhandledDeletedElements)
        {
            // Each deleted child is handed to DeleteElement together with the parent it was
            // reported under.
            foreach (var data in unhandledDeletedElements)
                foreach (var elem in data.ChildElements)
                    DeleteElement(data.ParentElement, elem);
        }

        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            // 2020-05-27 Do not respond on VirtualNode 
            if (parentElement != null && parentElement.ElementAddress.AddressType == AddressType.NodeAddress)
            {
                return;
            }
            allowClick = false;

            Logging.Write(KnownTracer.Application, TracingLevel.Debug, "NW VM: DeleteElement {0}", childElement.ElementAddress);
            switch (childElement.ElementAddress.AddressType)
            {
                // A node leaves the table and, when drawn, the graph. The link, connection and
                // service follow-me elements are passed through ElementFollowMe before the node
                // goes.
                case AddressType.NodeAddress:
                    TableRemoveElement(childElement, parentElement);
                    if (MyGraphLayered.ElementInGraph(childElement))
                    {
                        ElementFollowMe(linkFollowMe);
                        ElementFollowMe(connectionFollowMe);
                        ElementFollowMe(serviceFollowMe);
                        GraphRemoveNode(childElement);
                    }
                    break;
                case AddressType.CardAddress:
                    // If the deleted card or port was followed, the follow-me moves up to the
                    // parent element, or for a port to the parent's parent.
                    if (Equals(deviceFollowMe, childElement))
                        ElementFollowMe(parentElement);
                    TableRemoveElement(childElement, parentElement);
                    break;
                case AddressType.PortAddress:
                    if (Equals(deviceFollowMe, childElement))
                        ElementFollowMe(parentElement.Parent);
                    TableRemoveElement(childElement, parentElement);
                    break;
                // A link loses its row, its port labels and its edge. If it was selected, the
                // detail graph is emptied first.
                case AddressType.LinkAddress:
                    TableRemoveElement(childElement as ConfiguredLink);
                    GraphRemoveLink(childElement);
                    break;
                case AddressType.ExternalLanAddress:
                    // Connections reported under a service parent are ignored. A listed connection
                    // is removed, and the layers are rebuilt without reselecting it.
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ServiceAddress)
                    {
                        Connection connection = childElement as Connection;
                        if (connection != null && connectionRowTag.ContainsKey(connection))
                        {
                            TableRemoveElement(connection);
                            RefreshGraph(connection);
                        }
                    }
                    break;
                case AddressType.ServiceAddress:
                    // Services reported under a connection parent are ignored. A listed service is
                    // removed, and the layers are rebuilt without reselecting it.
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ExternalLanAddress)
                    {
                        Service service = childElement as Service;
                        if (service != null && serviceRowTag.ContainsKey(service))
                        {
                            TableRemoveElement(service);
                            RefreshGraph(service);
                        }
                    }
                    break;
            }
            allowClick = true;
        }

        public void UpdateElement(IElement parentElement, IElement childElement)
        {
            // 2020-05-27 Do not respond on VirtualNode 
            if (parentElement != null && parentElement.ElementAddress.AddressType == AddressType.NodeAddress)
            {
                return;
            }

            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
                "NW VM UpdateElement {0} {1}", childElement.ElementAddress, childElement.ElementStatus);
            // Rows are refreshed for the element's kind and the status snapshot is re-announced.
            // Nodes, links, connections and services also update their alarm labels, while cards
            // and ports refresh only their row.
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (deviceRowTag.ContainsKey(childElement))
                    {
                        deviceRowTag[childElement].UpdateRow();
                        OnPropertyChanged("OverviewDeviceStatus");
                    }
                    GraphUpdateAlarm(childElement);
                    break;
                case AddressType.CardAddress:
                case AddressType.PortAddress:
                    if (deviceRowTag.ContainsKey(childElement))
                    {
                        deviceRowTag[childElement].UpdateRow();
                        OnPropertyChanged("OverviewDeviceStatus");
                    }
                    break;
                case AddressType.LinkAddress:
                    if (linkRowTag.ContainsKey(childElement))
                    {
                        linkRowTag[childElement].UpdateRow();
                        OnPropertyChanged("OverviewLinkStatus");
                    }
                    GraphUpdateAlarm(childElement);
                    break;
                case AddressType.ExternalLanAddress:
                    if (connectionRowTag.ContainsKey(childElement))
                    {
                        connectionRowTag[childElement].UpdateRow();
                        OnPropertyChanged("OverviewConnectionStatus");
                    }
                    GraphUpdateAlarm(childElement);
                    // A status change on the selected connection rebuilds its monitor, provided a
                    // monitor already exists.
                    if (Equals(childElement, connectionSelected) && connectionMonitor != null)
                    {
                        MonitorElement(connectionSelected);
                    }
                    break;
                case AddressType.ServiceAddress:
                    if (serviceRowTag.ContainsKey(childElement))
                    {
                        serviceRowTag[childElement].UpdateRow();
                        OnPropertyChanged("OverviewServiceStatus");
                    }
                    GraphUpdateAlarm(childElement);
                    // A change to the selected service, matched by address, rebuilds all layers
                    // via RefreshGraph. Then the child rows of a parent service are re-parented.
                    if (serviceSelected != null && serviceSelected.ElementAddress.Equals(childElement.ElementAddress))
                    {
                        RefreshGraph();
                    }
                    UpdateServiceTree(parentElement, childElement);
                    break;
            }

            // detail label update
            ChangeLabelDetailElement(childElement);
        }


        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            // 2020-05-27 Do not respond on VirtualNode 
            if (parentElement != null && parentElement.ElementAddress.AddressType == AddressType.NodeAddress)
            {
                return;
            }

            Logging.Write(KnownTracer.Application, TracingLevel.Debug,
                "NW VM ElementNameChanged {0} {1}", childElement.ElementAddress, childElement.ElementStatus);
            switch (childElement.ElementAddress.AddressType)
            {
                // A renamed node has its graph tag marked for re-render before the displays
                // repaint, and its row display name is refreshed.
                case AddressType.NodeAddress:
                    {
                        IModelItem item = null;
                        if (MyGraphLayered.GetElementFromGraph(childElement, ref item))
                        {
                            ModelItemTag tag = item.Tag as ModelItemTag;
                            if (tag != null)
                                tag.ReRenderElement = true;
                            ItsLayeredGraphVM.InvalidateDisplays();
                        }

                        if (deviceRowTag.ContainsKey(childElement))
                            deviceRowTag[childElement].UpdateElementDisplayName();
                    }
                    break;
                case AddressType.LinkAddress:
                    if (linkRowTag.ContainsKey(childElement))
                        linkRowTag[childElement].UpdateElementDisplayName();
                    break;
                case AddressType.ExternalLanAddress:
                    if (connectionRowTag.ContainsKey(childElement))
                    {
                        // The row id is reset from the address text before the display name is
                        // refreshed.
                        connectionRowTag[childElement].Id = childElement.ElementAddress.ToString();
                        connectionRowTag[childElement].UpdateElementDisplayName();
                    }
                    Connection connection = childElement as Connection;
                    if (connection != null)
                    {
                        ConnectionWizardDataHandler dataHandler = connection.GetDatahandler(false) as ConnectionWizardDataHandler;
                        // For data handlers whose SelectedTopology is 1, every child connection
                        // row takes this connection's address text as its ParentId.
                        if (dataHandler != null && dataHandler.SelectedTopology == 1)
                        {
                            foreach (IElement elem in connection.GetItsChildrenElementsAsList())
                            {
                                if (connectionRowTag.ContainsKey(elem))
                                    connectionRowTag[elem].ParentId = childElement.ElementAddress.ToString();
                            }
                        }
                    }
                    break;
                case AddressType.ServiceAddress:
                    if (serviceRowTag.ContainsKey(childElement))
                    {
                        serviceRowTag[childElement].Id = childElement.ElementAddress.ToString();
                        serviceRowTag[childElement].UpdateElementDisplayName();
                    }
                    break;
            }

            // detail label update
            ChangeLabelDetailElement(childElement);
        }

        /// <summary>
        /// For a parent service, each child row is re-parented to the parent's address text and its
        /// display name refreshed. Other services are left alone.
        /// </summary>
        private void UpdateServiceTree(IElement parentElement, IElement childElement)
        {
            Service service = childElement as Service;
            if (service != null)
            {
                if (service.IsParentService)
                {
                    foreach (IElement childService in service.GetItsChildrenElementsAsList())
                    {
                        if (serviceRowTag.ContainsKey(childService))
                        {
                            serviceRowTag[childService].ParentId = service.ElementAddress.ToString();
                            serviceRowTag[childService].UpdateElementDisplayName();
                        }
                    }
                }
            }
        }
        #endregion

        #region Graph Alarm methods
        /// <summary>
        /// True only when an alarm label exists for the element and its tag is an
        /// ElementAlarmLabelTag. If no label exists the ref argument is left as passed in, and if
        /// the tag has another type it is set to null.
        /// </summary>
        public bool GetIconLabelTag(IElement element, ref ElementAlarmLabelTag iconLabelTag)
        {
            if(alarmIconsGraphElement.ContainsKey(element))
            {
                iconLabelTag = alarmIconsGraphElement[element].Tag as ElementAlarmLabelTag;
                return iconLabelTag != null;
            }
            return false;
        }

        private void GraphAddNode(IElement node)
        {
            // Adds each node once. New nodes are flagged so that they are placed again in the
            // service layer.
            if (MyGraphLayered.ElementInGraph(node))
                return;

            ((IMyGraphBase)MyGraphLayered).GraphAddElement(node);

            IModelItem graphNode = null;
            if (MyGraphLayered.GetElementFromGraph(node, ref graphNode))
            {
                var nodeTag = graphNode.Tag as NetworkNodeTag;
                if (nodeTag != null)
                    // re place the node in the serviceview
                    nodeTag.NodeRePlaceInServiceLayer = true;
            }
        }

        private void GraphAddLink(IElement link)
        {
            // Draws a link only when both endpoint ports resolve and both of their nodes are
            // already in the graph. Otherwise nothing is added.
            if (MyGraphLayered.ElementInGraph(link))
                return;
            Port p1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress)?.FirstEndPoint);
            Port p2 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress)?.SecondEndPoint);
            if (p1 != null && MyGraphLayered.ElementInGraph(p1.GetNode()) &&
                p2 != null && MyGraphLayered.ElementInGraph(p2.GetNode()))
            {
                // Both ports are added under their nodes first, so the link edge can attach to
                // them.
                MyGraphBase.GraphAddElements(p1.GetNode(), new List<IElement> { p1 });
                MyGraphBase.GraphAddElements(p2.GetNode(), new List<IElement> { p2 });
                MyGraphBase.GraphAddElement(link);

                IModelItem graphLink = null;
                if (MyGraphBase.GetElementFromGraph(link, ref graphLink))
                {
                    var linkTag = graphLink.Tag as NetworkLinkTag;
                    IEdge linkEdge = graphLink as IEdge;
                    // An external link keeps its edge, which is disabled. A cloud label is
                    // registered in alarmIconsGraphElement, so GraphUpdateAlarm and
                    // GetIconLabelTag reach it.
                    if (linkEdge != null && linkTag != null && link.IsExternalElement)
                    {
                        // 2021-01-07: disable the link edge from being clicked or shown in the graph, for -now-
                        linkTag.DisableEdge();

                        // 2021-01-07: Add a label for visual. Upper left of the visual will be the edge center
                        ILabel label = MyGraphBase.ItsGraphVM.AddLabel(linkEdge, edgeLabelModel.CreateParameterFromSource(0, 0.5), edgeExternalLabelStyle, "", linkTag);
                        alarmIconsGraphElement.Add(link, label);
                    }
                }
            }
        }

        private void AddPortLabels(IElement link)
        {
            IModelItem graphLink = null;
            if (MyGraphLayered.GetElementFromGraph(link, ref graphLink))
            {
                IEdge graphEdge = (graphLink as IEdge);
                if (graphEdge == null)
                    return;
                // Each end of the edge gets a label with the card and port name of the port tagged
                // at that end. The labels carry a NetworkPortLabelTag, which RemovePortLabels
                // looks for.
                ModelItemTag currentTag = graphEdge.SourcePort.Tag as ModelItemTag;
                if (currentTag?.ItsElement != null)
                {
                    NetworkPortLabelTag tag = new NetworkPortLabelTag(NetworkPortLabelTag.EnumLabelStatus.eDisabled)
                    {
                        ItsElement = currentTag.ItsElement
                    };
                    ItsLayeredGraphVM.AddLabel(graphEdge, labelModel.CreateParameterFromSource(0, 0.1, false),
                        portLabelStyle, currentTag.ItsElement.GetCardPortName(), tag);
                }

                currentTag = graphEdge.TargetPort.Tag as ModelItemTag;
                if (currentTag?.ItsElement != null)
                {
                    NetworkPortLabelTag tag = new NetworkPortLabelTag(NetworkPortLabelTag.EnumLabelStatus.eDisabled)
                    {
                        ItsElement = currentTag.ItsElement
                    };
                    ItsLayeredGraphVM.AddLabel(graphEdge, labelModel.CreateParameterFromTarget(0, 0.1, false),
                        portLabelStyle, currentTag.ItsElement.GetCardPortName(), tag);
                }
            }
        }

        private void GraphRemoveNode(IElement node)
        {
            // When the removed node is the selected one, the detail graph is emptied and the row
            // follow-me is released first.
            if (deviceSelected != null && Equals(deviceSelected, node))
            {
                MyGraphLinkElements.RemoveGraphModel();
                deviceSelected.ClearElementFollowMe(deviceRowTag);
            }

            MyGraphBase.GraphRemoveElement(node);
        }

        private void GraphRemoveLink(IElement edge)
        {
            // Port labels go before the edge is removed, while the edge can still be found in the
            // graph.
            RemovePortLabels(edge);
            if (linkSelected != null && Equals(linkSelected, edge))
            {
                MyGraphLinkElements.RemoveGraphModel();
                linkSelected.ClearElementFollowMe(linkRowTag);
            }
            MyGraphBase.GraphRemoveElement(edge);
        }

        private void RemovePortLabels(IElement link)
        {
            List<ILabel> labels = new List<ILabel>();
            IModelItem graphLink = null;
            if (MyGraphLayered.GetElementFromGraph(link, ref graphLink))
            {
                IEdge graphEdge = (graphLink as IEdge);
                if (graphEdge == null)
                    return;

                // Port labels are collected first and removed afterwards, so the edge's label
                // collection is not changed while it is enumerated.
                foreach (ILabel label in graphEdge.Labels)
                    if (label.Tag is NetworkPortLabelTag)
                        labels.Add(label);
            }

            foreach (ILabel label in labels)
                ItsLayeredGraphVM.Remove(label);
        }
        #endregion

        #region Table methods

        private void TableAddElement(IElement element, IElement parent)
        {
            // do not add a child of a service
            if (parent != null && parent.ElementAddress.AddressType == AddressType.ServiceAddress)
            {
                return;
            }

            // An element already in the table is ignored. The row keeps the parent given here for
            // the tree display.
            if (deviceRowTag.ContainsKey(element))
                return;
            
            OverviewNodeRowTag r = new OverviewNodeRowTag(element, parent);
            DeviceElements.Add(r);
            deviceRowTag.Add(element, r);
            OnPropertyChanged("OverviewDeviceStatus");       
        }

        private void TableAddElement(ConfiguredLink link)
        {
            if (linkRowTag.ContainsKey(link))
                return;
     
            // Links are top-level rows with no parent.
            LinkRowTag r = new LinkRowTag(link, null);
            LinkElements.Add(r);
            linkRowTag.Add(link, r);
            OnPropertyChanged("OverviewLinkStatus");
        }

        private void TableAddElement(Connection conn)
        {
            if (connectionRowTag.ContainsKey(conn))
                return;
       
            OverviewConnectionRowTag r = new OverviewConnectionRowTag(conn);

            // For data handlers whose SelectedTopology is 3 and that name a master ring, the row
            // is placed under that master ring connection.
            var dataHandler = conn.GetDatahandler(false) as ConnectionWizardDataHandler;
            if (dataHandler != null && dataHandler.SelectedTopology == 3 && dataHandler.MasterRing != null)
            {
                Connection masterRing =
                    GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Connection>(dataHandler.MasterRing);
                r.ItsParentElement = masterRing;
                r.ParentId = dataHandler.MasterRing.ToString();
            }

            ConnectionElements.Add(r);
            connectionRowTag.Add(conn, r);
            // The monitor state is processed after the row exists, and the action-allowed answer
            // is fetched and cached.
            conn.ProcessNetworkMonitorState();
            GetConnectionActionAllowed(conn);
        }

        private void TableAddElement(Service serv, bool isChildService = false)
        {
            if (serviceRowTag.ContainsKey(serv))
                return;
            
            OverviewServiceRowTag r = new OverviewServiceRowTag(serv);
            // Child services get their parent element and the parent address text as ParentId.
            if (isChildService)
            {
                r.ItsParentElement = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Service>(serv.ParentServiceAddress);
                r.ParentId = serv.ParentServiceAddress.ToString();
            }

            ServiceElements.Add(r);
            serviceRowTag.Add(serv, r);
            serv.ProcessNetworkMonitorState();
        }

        private void TableRemoveElement(IElement element, IElement parent)
        {
            // do not remove a child element of a service
            if (parent != null && parent.ElementAddress.AddressType == AddressType.ServiceAddress)
            {
                return;
            }

            // Elements without a row are ignored. Otherwise both the table row and the dictionary
            // entry go.
            if (!deviceRowTag.ContainsKey(element)) 
                return;

            DeviceElements.Remove(deviceRowTag[element] as OverviewNodeRowTag);
            deviceRowTag.Remove(element);
        }

        private void TableRemoveElement(ConfiguredLink link)
        {
            if (!linkRowTag.ContainsKey(link))
                return;

            LinkElements.Remove(linkRowTag[link] as LinkRowTag);
            linkRowTag.Remove(link);
        }

        private void TableRemoveElement(Connection conn)
        {
            if (!connectionRowTag.ContainsKey(conn)) 
                return;

            // 2020-02-24 explicit cast to OverviewConnectionRowTag needed as build in VisualStudio 2017
            ConnectionElements.Remove((OverviewConnectionRowTag)connectionRowTag[conn]);
            connectionRowTag.Remove(conn);
            // The cached action-allowed answer is dropped along with the row, so a re-added
            // connection asks its wizard again.
            if (connectionActionAllowed.ContainsKey(conn))
                connectionActionAllowed.Remove(conn);
        }

        private void TableRemoveElement(Service serv)
        {
            if (!serviceRowTag.ContainsKey(serv)) 
                return;
            
            // 2020-02-24 explicit cast to OverviewServiceRowTag needed as build in VisualStudio 2017
            ServiceElements.Remove((OverviewServiceRowTag)serviceRowTag[serv]);
            serviceRowTag.Remove(serv);
        }

        private void GetConnectionActionAllowed(IElement conn)
        {
            // The wizard is found by runtime type name and its data cleared before it is asked.
            // Only the first answer per connection is kept.
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(conn.GetType().Name);
            if (wizard != null)
            {
                wizard.WizardData.ClearAllData();
                IWizardToMiniAppInfo info = wizard.GetWizardInfo() as IWizardToMiniAppInfo;
                bool res;
                info.GetActionControlAllowed(conn, out res);
                if (!connectionActionAllowed.ContainsKey(conn))
                    connectionActionAllowed.Add(conn, res);
            }
        }

        #endregion

        #region Graph methods

        // to refresh or change layer view
        private void RefreshGraph(IElement deleteElement = null)
        {
            // Snapshots the displayed layer, the explicit-selection layer and its explicit
            // elements, clears everything, then replays them. A deleted element is passed in so it
            // is not reselected.
            EnumViewState oldInitState = initViewState;
            EnumViewState oldViewState = viewState;

            MyGraphLinkElements.RemoveGraphModel();

            IElement graphElement = null;
            // Decides which selected element to reselect afterwards. It is dropped when its
            // address matches the deleted element. Example: deleting the selected connection C
            // while in the connection layer leaves graphElement null.
            switch (oldViewState)
            {
                case EnumViewState.eLinkState:
                    if (linkSelected != null)
                    {
                        if (deleteElement == null || !linkSelected.ElementAddress.Equals(deleteElement.ElementAddress))
                            graphElement = linkSelected;
                    }
                    break;
                case EnumViewState.eConnectionState:
                    if (connectionSelected != null)
                    {
                        if (deleteElement == null || !connectionSelected.ElementAddress.Equals(deleteElement.ElementAddress))
                            graphElement = connectionSelected;
                    }
                    break;
                case EnumViewState.eServiceState:
                    if (serviceSelected != null)
                    {
                        if (deleteElement == null || !serviceSelected.ElementAddress.Equals(deleteElement.ElementAddress))
                            graphElement = serviceSelected;
                    }
                    break;
                case EnumViewState.eProtocolState:
                    if (protocolSelected != null)
                    {
                        if (deleteElement == null || !protocolSelected.ElementAddress.Equals(deleteElement.ElementAddress))
                            graphElement = protocolSelected;
                    }
                    break;
            }

            // Copies the explicit elements of the explicit-selection layer, because LayerClearAll
            // empties those lists. Node-layer selections have no case here and are not restored.
            var restore = new List<IElement>();
            switch (oldInitState)
            {
                case EnumViewState.eLinkState:
                    foreach (ConfiguredLink link in linksInGraph)
                        restore.Add(link);
                    break;
                case EnumViewState.eConnectionState:
                    foreach (Connection conn in connectionsInGraph)
                        restore.Add(conn);
                    break;
                case EnumViewState.eServiceState:
                    foreach (Service service in servicesInGraph)
                        restore.Add(service);
                    break;
                case EnumViewState.eProtocolState:
                    foreach (Protocol protocol in protocolsInGraph)
                        restore.Add(protocol);
                    break;
            }

            LayerClearAll();

            // Highlights are cleared only when the control exists and the application resources
            // are non-empty.
            if (MyGraphLayered.ItsGraphControl != null && Application.Current.Resources.Count > 0)
                MyGraphLayered.ItsGraphControl.HighlightPaintManager.ClearHighlights();

            // The explicit-selection layer is entered first so the replayed Add*Graph calls
            // rebuild the explicit and dependent collections for that layer.
            GoTo(oldInitState);
            switch (oldInitState)
            {
                case EnumViewState.eLinkState:
                    foreach (IElement element in restore)
                        AddLinkGraph(element as ConfiguredLink);
                    break;
                case EnumViewState.eConnectionState:
                    foreach (IElement element in restore)
                        AddConnectionGraph(element as Connection);
                    break;
                case EnumViewState.eServiceState:
                    // Services and protocols are replayed without a layout each, followed by one
                    // PortLayout.
                    foreach (IElement element in restore)
                        AddServiceGraph(element as Service, false);
                    PortLayout();
                    break;
                case EnumViewState.eProtocolState:
                    foreach (IElement element in restore)
                        AddProtocolGraph(element as Protocol, false);
                    PortLayout();
                    break;
            }

            // Then the layer that was on screen is shown again.
            GoTo(oldViewState);

            // Selection and detail graph come back only for a non-deleted element. Table
            // selections are cleared in all cases.
            if (graphElement != null)
            {
                ElementSelected(graphElement);
                ElementSelectedInDetail(graphElement);
            }
            ClearSelection();
        }

        private void ElementSelectedInDetail(IElement element)
        {
            // Does nothing while the navigation pane is off. The two label dictionaries are
            // emptied before a new detail graph is drawn.
            if (!ShowNavigationIsChecked || element == null)
                return;

            alarmIconsGraphElement.Clear();
            nameLabelsGraphElement.Clear();

            // Only nodes, links, connections and services are drawn in detail. Card and port
            // selections arrive here as their node.
            if (element is ConfiguredNode node)
            {
                IModelItem graphNode = null;
                List<IElement> removeLinks = new List<IElement>();
                if (MyGraphLayered.ElementInGraph(node) && MyGraphLayered.GetElementFromGraph(node, ref graphNode))
                {
                    if (graphNode is INode _graphNode)
                        foreach (var e in MyGraphLayered.ItsGraphVM.EdgesAt(_graphNode))
                        {
                            var linkTag = e.Tag as ModelItemTag;
                            if (linkTag?.ItsElement != null)
                                removeLinks.Add(linkTag.ItsElement);
                        }

                }
                // The elements on the node's layered-graph edges are passed in, and the related
                // elements returned drive colouring and labels.
                MyGraphLinkElements.NodeInDetail(node, removeLinks, out var relatedElements);
                ColorRelatedElements(node, relatedElements);
                AddLabelDetailElements(relatedElements);

            }
            else if (element is ConfiguredLink link)
            {
                MyGraphLinkElements.LinkInDetail(link, out var relatedElements);
                ColorRelatedElements(link, relatedElements);
                AddLabelDetailElements(relatedElements);
            }
            else if (element is Connection connection)
            {
                MyGraphLinkElements.ConnectionInDetail(connection, out var relatedElements);
                ColorRelatedElements(connection, relatedElements);
                AddLabelDetailElements(relatedElements);
            }
            else if (element is Service service)
            {
                MyGraphLinkElements.ServiceInDetail(service, out var relatedElements);
                ColorRelatedElements(service, relatedElements);
                AddLabelDetailElements(relatedElements);
            }
        }

        /// <summary>
        /// Marks every detail item of each related element. The followed element gets an extra
        /// highlight where labels are allowed, and every item gets its kind. Items become
        /// footprints when their element is neither explicit nor dependent in the layered graph.
        /// </summary>
        private void ColorRelatedElements(IElement followMe, List<IElement> elements)
        {
            foreach (var element in elements)
            {
                List<IModelItem> items = null;
                if (element is ConfiguredNode gNode && MyGraphLinkElements.GetElementXFromGraph(gNode, ref items))
                    foreach (var item in items)
                    {
                        var nodeTag = item.Tag as DetailLinkTag;
                        if (nodeTag != null)
                        {
                            if (Equals(followMe, element))
                                if (nodeTag.LabelAllowed)
                                    nodeTag.ElementExtraHighlight = true;
                            nodeTag.EdgeStatus = DetailLinkTag.EnumEdgeStatus.eNode;
                            // Example: node N is related but absent from nodesInGraph and
                            // nodesFromGraph, so its detail items have AsFootprint set true.
                            nodeTag.AsFootprint = !nodesInGraph.Contains(gNode) && !nodesFromGraph.ContainsKey(gNode);
                        }
                    }
                if (element is ConfiguredLink gLink && MyGraphLinkElements.GetElementXFromGraph(gLink, ref items))
                    foreach (var item in items)
                    {
                        var linkTag = item.Tag as DetailLinkTag;
                        if (linkTag != null)
                        {
                            if (Equals(followMe, element))
                                if (linkTag.LabelAllowed)
                                    linkTag.ElementExtraHighlight = true;
                            linkTag.EdgeStatus = DetailLinkTag.EnumEdgeStatus.eLink;
                            linkTag.AsFootprint = !linksInGraph.Contains(gLink) && !linksFromGraph.ContainsKey(gLink);
                        }
                    }
                if (element is Connection conn && MyGraphLinkElements.GetElementXFromGraph(conn, ref items))
                    foreach (var item in items)
                    {
                        var connTag = item.Tag as DetailLinkTag;
                        if (connTag != null)
                        {
                            if (Equals(followMe, element))
                                if (connTag.LabelAllowed)
                                    connTag.ElementExtraHighlight = true;
                            connTag.EdgeStatus = DetailLinkTag.EnumEdgeStatus.eConnection;
                            connTag.AsFootprint = !connectionsInGraph.Contains(conn) && !connectionsFromGraph.ContainsKey(conn);
                        }
                    }
                if (element is Service service && MyGraphLinkElements.GetElementXFromGraph(service, ref items))
                    foreach (var item in items)
                    {
                        var serviceTag = item.Tag as DetailLinkTag;
                        if (serviceTag != null)
                        {
                            if (Equals(followMe, element))
                                if (serviceTag.LabelAllowed)
                                    serviceTag.ElementExtraHighlight = true;
                            serviceTag.EdgeStatus = DetailLinkTag.EnumEdgeStatus.eService;
                            serviceTag.AsFootprint = !servicesInGraph.Contains(service) && !servicesFromGraph.ContainsKey(service);
                        }
                    }
            }
        }

        private void AddLabelDetailElements(List<IElement> elements)
        {
            // Adds an alarm label and a name label to every detail edge whose tag allows labels.
            // The alarm label goes at the target end of a reversed edge and at the source end
            // otherwise.
            foreach (var element in elements)
            {
                List<IModelItem> items = null;
                if (element is ConfiguredNode node && MyGraphLinkElements.GetElementXFromGraph(node, ref items))
                    foreach (var item in items)
                    {
                        var tag = item.Tag as DetailLinkTag;
                        var edge = item as IEdge;
                        if (tag != null && edge != null && tag.LabelAllowed)
                        {
                            // Node alarm labels are added on every allowed edge without a
                            // dictionary check and are not registered in alarmIconsGraphElement.
                            // The node name label is added only once.
                            ItsLinkElementsGraphVM.AddLabel(edge,
                                tag.EdgeReversed ? NinePositionsEdgeLabelModel.TargetCentered : NinePositionsEdgeLabelModel.SourceCentered, alarmLabelStyleInDetail,
                                string.Empty, new ElementAlarmLabelTag(node));
                            if (!nameLabelsGraphElement.ContainsKey(node))
                            {
                                ILabel nameLabel = ItsLinkElementsGraphVM.AddLabel(edge, NinePositionsEdgeLabelModel.CenterCentered,
                                    detailBlackLabelStyle, node.GetShortName(), edge.Tag);
                                nameLabelsGraphElement.Add(node, nameLabel);
                            }
                        }
                    }

                if (element is ConfiguredLink link && MyGraphLinkElements.GetElementXFromGraph(link, ref items))
                    foreach (var item in items)
                    {
                        var tag = item.Tag as DetailLinkTag;
                        var edge = item as IEdge;
                        if (tag != null && edge != null && tag.LabelAllowed)
                        {
                            // Link, connection and service alarm labels are added once each,
                            // registered, and then set to the element's current status by
                            // GraphUpdateAlarm.
                            if (!alarmIconsGraphElement.ContainsKey(link))
                            {
                                var elementLabelTag = new ElementAlarmLabelTag(link);
                                ILabel label = ItsLinkElementsGraphVM.AddLabel(edge,
                                    tag.EdgeReversed ? NinePositionsEdgeLabelModel.TargetCentered : NinePositionsEdgeLabelModel.SourceCentered,
                                    alarmLabelStyleInDetail, string.Empty, elementLabelTag);
                                alarmIconsGraphElement.Add(link, label);
                                GraphUpdateAlarm(link);
                            }
                            if (!nameLabelsGraphElement.ContainsKey(link))
                            {
                                ILabel nameLabel = ItsLinkElementsGraphVM.AddLabel(edge, NinePositionsEdgeLabelModel.CenterCentered,
                                    detailBlackLabelStyle, link.GetElementName(), edge.Tag);
                                nameLabelsGraphElement.Add(link, nameLabel);
                            }
                        }
                    }

                if (element is Connection conn && MyGraphLinkElements.GetElementXFromGraph(conn, ref items))
                    foreach (var item in items)
                    {
                        var tag = item.Tag as DetailLinkTag;
                        var edge = item as IEdge;
                        if (tag != null && edge != null && tag.LabelAllowed)
                        {
                            if (!alarmIconsGraphElement.ContainsKey(conn))
                            {
                                var elementLabelTag = new ElementAlarmLabelTag(conn);
                                ILabel label = ItsLinkElementsGraphVM.AddLabel(edge,
                                    tag.EdgeReversed ? NinePositionsEdgeLabelModel.TargetCentered : NinePositionsEdgeLabelModel.SourceCentered,
                                    alarmLabelStyleInDetail, string.Empty, elementLabelTag);
                                alarmIconsGraphElement.Add(conn, label);
                                GraphUpdateAlarm(conn);
                            }
                            if (!nameLabelsGraphElement.ContainsKey(conn))
                            {
                                ILabel nameLabel = ItsLinkElementsGraphVM.AddLabel(edge, NinePositionsEdgeLabelModel.CenterCentered,
                                    detailBlackLabelStyle, conn.GetShortName(), edge.Tag);
                                nameLabelsGraphElement.Add(conn, nameLabel);
                            }
                        }
                    }

                if (element is Service service && MyGraphLinkElements.GetElementXFromGraph(service, ref items))     
                    foreach (var item in items)
                    {
                        var tag = item.Tag as DetailLinkTag;
                        var edge = item as IEdge;
                        if (tag != null && edge != null && tag.LabelAllowed)
                        {
                            if (!alarmIconsGraphElement.ContainsKey(service))
                            {
                                var elementLabelTag = new ElementAlarmLabelTag(service);
                                ILabel label = ItsLinkElementsGraphVM.AddLabel(edge,
                                    tag.EdgeReversed ? NinePositionsEdgeLabelModel.TargetCentered : NinePositionsEdgeLabelModel.SourceCentered,
                                    alarmLabelStyleInDetail, string.Empty, elementLabelTag);
                                alarmIconsGraphElement.Add(service, label);
                                GraphUpdateAlarm(service);
                            }
                            if (!nameLabelsGraphElement.ContainsKey(service))
                            {
                                ILabel nameLabel = ItsLinkElementsGraphVM.AddLabel(edge, NinePositionsEdgeLabelModel.CenterCentered,
                                    detailBlackLabelStyle, service.GetShortName(), edge.Tag);
                                nameLabelsGraphElement.Add(service, nameLabel);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// The label of the given element is only marked for re-render. Every other name label
        /// still showing is switched off and re-rendered. Called with no element, all showing
        /// labels are switched off.
        /// </summary>
        private void ClearCheckedNameLabels(IElement element = null)
        {
            foreach (var pair in nameLabelsGraphElement)
            {
                var dlTag = pair.Value.Tag as DetailLinkTag;
                if (dlTag != null)
                {
                    if (dlTag.ItsElement != null && element != null && Equals(element, dlTag.ItsElement))
                        dlTag.ReRenderElement = true;
                    else if (dlTag.ShowElement)
                    {
                        dlTag.ShowElement = false;
                        dlTag.ReRenderElement = true;
                    }
                }
            }

            ItsLinkElementsGraphVM.InvalidateDisplays();
        }


        private void ChangeLabelDetailElement(IElement element)
        {
            // Marks the element's name label for re-render, if it has one, and repaints both
            // graphs.
            if(nameLabelsGraphElement.ContainsKey(element))
            {
                ModelItemTag tag = nameLabelsGraphElement[element].Tag as ModelItemTag;
                if (tag != null)
                    tag.ReRenderElement = true;
            }

            ItsLayeredGraphVM.InvalidateDisplays();
            ItsLinkElementsGraphVM.InvalidateDisplays();
        }

        private void ElementFollowMe(IElement element)
        {
            if (element == null) return;
            // Each kind keeps its own follow-me field, while nodes, cards and ports share
            // deviceFollowMe. The helper receives the current value and returns the new one.
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    case AddressType.PortAddress:
                    case AddressType.CardAddress:
                    deviceFollowMe = CustomExtensions.ElementFollowMe(element, deviceFollowMe, null, MyGraphBase, false, true);
                    break;
                case AddressType.LinkAddress:
                    linkFollowMe = CustomExtensions.ElementFollowMe(element, linkFollowMe, null, MyGraphBase, true, true);
                    break;
                case AddressType.ExternalLanAddress:
                    connectionFollowMe = CustomExtensions.ElementFollowMe(element, connectionFollowMe, null, MyGraphBase, false, true);
                    break;
                case AddressType.ServiceAddress:
                    // For a service, the port groups of the nodes tagged for it are opened before
                    // the follow-me changes. Its ports are then followed and laid out.
                    List<IModelItem> items = new List<IModelItem>();
                    if (MyGraphLayered.GetElementXFromGraph(element, ref items))
                        foreach (var item in items)
                        {
                            NetworkNodeTag nodeTag = item.Tag as NetworkNodeTag;
                            if (nodeTag != null)
                                MyGraphLayered.OpenPortNodeGroup(nodeTag.ItsElement as ConfiguredNode);
                        }
                    serviceFollowMe = CustomExtensions.ElementFollowMe(element, serviceFollowMe, null, MyGraphBase, false, true);
                    MyGraphLayered.FollowServicePortsInGraph(serviceFollowMe as Service);
                    PortLayout();
                    break;
                case AddressType.ProtocolAddress:
                    protocolFollowMe = CustomExtensions.ElementFollowMe(element, protocolFollowMe, null, MyGraphBase, false, true);
                    break;
            }
        }

        private void ClearElementFollowMe()
        {
            // Passes each current follow-me value back through ElementFollowMe, one layer at a
            // time.
            ElementFollowMe(deviceFollowMe);
            ElementFollowMe(linkFollowMe);
            ElementFollowMe(connectionFollowMe);
            ElementFollowMe(serviceFollowMe);
            ElementFollowMe(protocolFollowMe);
        }

        // the selected node port, link etc has to be followed when deleted or name changed
        // if not followed then element is deleted either because deleted or out of the service
        private void ElementSelected(IElement element)
        {
            if (element == null) return;
            // Records the selection for the element's kind through the follow-me helper and the
            // matching row dictionary. Node, card, port and link selections clear the monitoring
            // control, while connections, services and protocols start monitoring when kept.
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    deviceSelected = CustomExtensions.ElementFollowMe(element, deviceSelected, deviceRowTag, true);
                    MonitoringControl = null; // 2021-07-06
                    break;
                case AddressType.CardAddress:
                    cardSelected = CustomExtensions.ElementFollowMe(element, cardSelected, deviceRowTag, true);
                    MonitoringControl = null; // 2021-07-06
                    break;
                case AddressType.PortAddress:
                    portSelected = CustomExtensions.ElementFollowMe(element, portSelected, deviceRowTag, true);
                    MonitoringControl = null; // 2021-07-06
                    break;
                case AddressType.LinkAddress:
                    linkSelected = CustomExtensions.ElementFollowMe(element, linkSelected, linkRowTag, true);
                    MonitoringControl = null; // 2021-07-06
                    break;
                case AddressType.ExternalLanAddress:
                    connectionSelected = CustomExtensions.ElementFollowMe(element, connectionSelected, connectionRowTag, true);
                    if (connectionSelected != null)
                    {
                        MonitorElement(element);
                    }
                    break;
                case AddressType.ServiceAddress:
                    // Like ElementFollowMe, a service opens the port groups of its nodes before
                    // the selection changes, then follows its ports.
                    List<IModelItem> items = new List<IModelItem>();
                    if (MyGraphLayered.GetElementXFromGraph(element, ref items))
                        foreach (var item in items)
                        {
                            NetworkNodeTag nodeTag = item.Tag as NetworkNodeTag;
                            if (nodeTag != null)
                                MyGraphLayered.OpenPortNodeGroup(nodeTag.ItsElement as ConfiguredNode);
                        }
                    serviceSelected = CustomExtensions.ElementFollowMe(element, serviceSelected, serviceRowTag, true);
                    if (serviceSelected != null)
                    {
                        MonitorElement(element);
                        MyGraphLayered.FollowServicePortsInGraph(serviceSelected as Service);
                    }
                    break;
                case AddressType.ProtocolAddress:
                    // Protocols use the protocol list's row tags in place of a dictionary of this
                    // class.
                    protocolSelected = CustomExtensions.ElementFollowMe(element, protocolSelected, ProtocolListVM.ProtocolRowTags, true);
                    if (protocolSelected != null)
                    {
                        MonitorElement(element);
                    }
                    break;
            }
        }

        private void ClearElementSelection()
        {
            // Passes every selection field back through ElementSelected in this fixed order, then
            // drops the monitoring control whatever kind was selected.
            ElementSelected(portSelected);
            ElementSelected(cardSelected);
            ElementSelected(deviceSelected);
            ElementSelected(linkSelected);
            ElementSelected(connectionSelected);
            ElementSelected(serviceSelected);
            ElementSelected(protocolSelected);
            MonitoringControl = null;  // 2021-07-06
        }

        private void MonitorElement(IElement element)
        {
            // Connections, services and protocols get a monitor built by their wizard from
            // monitoring data fetched with the user cookie. Other kinds, and failed fetches or
            // lookups, change nothing.
            if (element == null)
                return;
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.ExternalLanAddress:
                    // External connections and services show no monitor at all.
                    if (element.IsExternalElement)
                    {
                        MonitoringControl = null;
                        return;
                    }

                    MethodResult resOne;
                    MonitoringData dataOne =
                        GUIModel.Statics.IWCF_NC.GetMonitoringProperties(element.ElementAddress,
                        GUIModel.Statics.UserCookie, out resOne);
                    GuiWizard wizOne;
                    if (resOne.Success && GetGuiWizard(element.ElementAddress, out wizOne))
                    {
                        var infoOne = wizOne.GetWizardInfo() as IWizardToMiniAppInfo;
                        if (infoOne != null)
                        {
                            // The old connection monitor stops listening before being replaced.
                            // The new one gets ProtectionConnectionCommand so it can ask for the
                            // protection labels to be redrawn.
                            if (connectionMonitor != null)
                                connectionMonitor.RemovePropertyHandlers();
                            connectionMonitor =
                               infoOne.GetMonitoringControl(dataOne, element) as IConnectionMonitor;
                            if (connectionMonitor != null)
                            {
                                connectionMonitor.RefreshGraphCommand = ProtectionConnectionCommand;
                                MonitoringControl = connectionMonitor.MonitorBaseControl; // upcast to work with BaseControl
                            }
                        }
                    }
                    break;
                case AddressType.ServiceAddress:
                    if (element.IsExternalElement)
                    {
                        MonitoringControl = null;
                        return;
                    }

                    MethodResult res;
                    MonitoringData data = GUIModel.Statics.IWCF_NC.GetMonitoringProperties(element.ElementAddress,
                       GUIModel.Statics.UserCookie, out res);
                    GuiWizard wiz;
                    if (res.Success && GetGuiWizard(element.ElementAddress, out wiz))
                    {
                        // Services do not replace connectionMonitor, so ShowProtectionInGraph
                        // keeps using the last connection monitor.
                        var info = wiz.GetWizardInfo() as IWizardToMiniAppInfo;
                        if (info != null)
                        {
                            IElementMonitor monitor = info.GetMonitoringControl(data, element);
                            MonitoringControl = monitor.MonitorBaseControl; // upcast to work with BaseControl
                        } 
                    }
                    break;
                case AddressType.ProtocolAddress:
                    MethodResult resProt;
                    MonitoringData dataProt = GUIModel.Statics.IWCF_NC.GetMonitoringProperties(element.ElementAddress, GUIModel.Statics.UserCookie, out resProt);
                    if (resProt.Success && GetGuiWizard(element.ElementAddress, out GuiWizard wizProt))
                    {
                        // No external check applies to protocols. The wizard info is disposed
                        // after it has built the control, when it is disposable.
                        if (wizProt.GetWizardInfo() is IWizardToMiniAppInfo infoProt)
                        {
                            IElementMonitor monitor = infoProt.GetMonitoringControl(dataProt, element);
                            MonitoringControl = monitor.MonitorBaseControl; // upcast to work with BaseControl

                            if (infoProt is IDisposable d)
                                d.Dispose();
                        }
                    }
                    break;

            }
        }
        private void UpdateLinkConnServiceTable(List<IElement> links)
        {
            // Only ConfiguredLinks are counted. Each also counts the connections that contain it
            // and the services that contain those connections, one step per containing relation.
            foreach (IElement element in links)
            {
                ConfiguredLink link = element as ConfiguredLink;
                if (link != null)
                {
                    UpdateLinkTable(link, true);

                    // update node table to fill icons            
                    foreach (var conn in link.GetContainingElementsAsList())
                    {
                        Connection conn1 = conn as Connection;
                        if (conn1 != null)
                        {
                            UpdateConnTable(conn1, true);
                            foreach (var serv in conn1.GetContainingElementsAsList())
                            {
                                Service service1 = serv as Service;
                                if (service1 != null)
                                {
                                    UpdateServiceTable(service1, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void UpdateNodeTableWithLink(ConfiguredLink link, bool setOrReset)
        {
            // Counts the nodes owning the source and target ports of the link's edge. A link
            // missing from the layered graph counts nothing.
            IModelItem graphLink = null;
            if (MyGraphLayered.GetElementFromGraph(link, ref graphLink))
            {
                {
                    IEdge graphEdge = graphLink as IEdge;
                    ModelItemTag currentTag =
                        ((graphEdge?.SourcePort.Owner as INode)?.Tag as ModelItemTag);
                    if (currentTag?.ItsElement != null)
                        UpdateNodeTable(currentTag.ItsElement, setOrReset);

                    currentTag =
                        ((graphEdge?.TargetPort.Owner as INode)?.Tag as ModelItemTag);
                    if (currentTag?.ItsElement != null)
                        UpdateNodeTable(currentTag.ItsElement, setOrReset);
                }
            }
        }
        /// <summary>
        /// Reference count for dependent nodes. The first reference marks the row with
        /// SetIcon(false) and stores 1, and later ones only increment. A release decrements, and at
        /// 0 the icon is reset and the key removed. A node without a row is never counted.
        /// </summary>
        private void UpdateNodeTable(IElement element, bool setOrReset)
        {
            ConfiguredNode node = element as ConfiguredNode;
            if (node == null)
                return;
            // increase or decrease the counter every times the table is added to the graph
            if (setOrReset)
            {
                // Example: two selected links ending on node N give nodesFromGraph[N] 1, then 2.
                // Releasing one leaves 1 and the icon stays; releasing the other reaches 0 and
                // resets it.
                if (nodesFromGraph.ContainsKey(node))
                {
                    nodesFromGraph[node]++;
                    return;
                }
                if (deviceRowTag.ContainsKey(node))
                {
                    deviceRowTag[node].SetIcon(false);
                    nodesFromGraph.Add(node, 1);
                    return;
                }
            }
            else
            {
                if (nodesFromGraph.ContainsKey(node))
                {
                    nodesFromGraph[node]--;
                    if (nodesFromGraph[node] == 0 && deviceRowTag.ContainsKey(node))
                    {
                        deviceRowTag[node].ResetIcon();
                        nodesFromGraph.Remove(node);
                    }
                }
            }
        }

        private void UpdateLinkTable(ConfiguredLink link, bool setOrReset)
        {
            // Same counting rule for links: the first reference sets the dependent icon, and the
            // count must return to 0 before the icon is reset.
            if (setOrReset)
            {
                if (linksFromGraph.ContainsKey(link))
                {
                    linksFromGraph[link]++;
                    return;
                }
                if (linkRowTag.ContainsKey(link))
                {
                    linkRowTag[link].SetIcon(false);
                    linksFromGraph.Add(link, 1);
                    return;
                }
            }
            else
            {
                if (linksFromGraph.ContainsKey(link))
                {
                    linksFromGraph[link]--;
                    if (linksFromGraph[link] == 0 && linkRowTag.ContainsKey(link))
                    {
                        linkRowTag[link].ResetIcon();
                        linksFromGraph.Remove(link);
                    }
                }
            }
        }

        private void UpdateConnTable(Connection conn, bool setOrReset)
        {
            // Same counting rule for connections.
            if (setOrReset)
            {
                if (connectionsFromGraph.ContainsKey(conn))
                {
                    connectionsFromGraph[conn]++;
                    return;
                }
                if (connectionRowTag.ContainsKey(conn))
                {
                    connectionRowTag[conn].SetIcon(false);
                    connectionsFromGraph.Add(conn, 1);
                    return;
                }
            }
            else
            {
                if (connectionsFromGraph.ContainsKey(conn))
                {
                    connectionsFromGraph[conn]--;
                    if (connectionsFromGraph[conn] == 0 && connectionRowTag.ContainsKey(conn))
                    {
                        connectionRowTag[conn].ResetIcon();
                        connectionsFromGraph.Remove(conn);
                    }
                }
            }
        }

        private void UpdateServiceTable(Service serv, bool setOrReset)
        {
            // Same counting rule for services.
            if (setOrReset)
            {
                if (servicesFromGraph.ContainsKey(serv))
                {
                    servicesFromGraph[serv]++;
                    return;
                }
                if (serviceRowTag.ContainsKey(serv))
                {
                    serviceRowTag[serv].SetIcon(false);
                    servicesFromGraph.Add(serv, 1);
                    return;
                }
            }
            else
            {
                if (servicesFromGraph.ContainsKey(serv))
                {
                    servicesFromGraph[serv]--;
                    if (servicesFromGraph[serv] == 0 && serviceRowTag.ContainsKey(serv))
                    {
                        serviceRowTag[serv].ResetIcon();
                        servicesFromGraph.Remove(serv);
                    }
                }
            }
        }

        private void GraphUpdateAlarm(IElement element)
        {
            // Setting the tag's status makes the alarm label redraw. A layered-graph node for the
            // element is also marked for re-render before both graphs repaint.
            if (alarmIconsGraphElement.ContainsKey(element))
            {
                ElementAlarmLabelTag alarmTag = alarmIconsGraphElement[element].Tag as ElementAlarmLabelTag;
                if (alarmTag != null)
                    alarmTag.AlarmEnumLedStatus = element.ElementStatus; // forces label update in the graph
            }
            IModelItem graphNode = null;
            if (MyGraphBase.GetElementFromGraph(element, ref graphNode))
            {
                var nodeTag = graphNode.Tag as NetworkNodeTag;
                if (nodeTag != null)
                    nodeTag.ReRenderElement = true;
            }

            ItsLayeredGraphVM.InvalidateDisplays();
            ItsLinkElementsGraphVM.InvalidateDisplays();
        }

        private void ClearSelection(bool clearProtocolSelection = true)
        {
            // Empties all four table selections and the protocol list selection. Passing false
            // keeps the protocol list's selected row.
            DeviceElementsSelection.Clear();
            LinkElementsSelection.Clear();
            ConnectionElementsSelection.Clear();
            ServiceElementsSelection.Clear();
            ProtocolListVM.ProtocolsSelection.Clear();
            if (clearProtocolSelection)
                ProtocolListVM.SelectedProtocolRowTag = null;
        }

        #endregion

        #region Links
        public void NavigateToElement(Address elementAddress)
        {
            // Only service and connection addresses are handled. The wait lasts until both graphs
            // are initialised, and the row property is then set so the usual row-driven selection
            // runs.
            if(elementAddress.AddressType == AddressType.ServiceAddress)
            {
                Waiter.WaitFor(
                    () => linkGraphIsInitialized && layerGraphIsInitialized,
                    new Action(() =>
                    {
                        ServiceRowFollowMe = ServiceElements.FirstOrDefault(services => services.ItsElement.ElementAddress.Equals(elementAddress));
                    }), true, 100);
            }
            else if(elementAddress.AddressType == AddressType.ExternalLanAddress)
            {
                Waiter.WaitFor(
                    () => linkGraphIsInitialized && layerGraphIsInitialized,
                    new Action(() =>
                    {
                        ConnectionRowFollowMe = ConnectionElements.FirstOrDefault(connections => connections.ItsElement.ElementAddress.Equals(elementAddress));
                    }), true, 100);
            }
        }
        #endregion

        #region Context menu options
        protected virtual void OnDefaultGraphChanged(object sender, GraphChangedEventArgs e)
        {
            // Redraws without laying out and saving new elements, unlike the first draw in Load.
            RedrawGraph(false);
        }

        protected virtual void OnGraphLayoutChanged(object sender, GraphChangedEventArgs e)
        {
            string defaultLayout;
            // Redraws only when the changed graph is the default layout, compared without regard
            // to case.
            if (GraphsLayoutService.GetDefaultLayout(out defaultLayout))
            {
                // If default graph changes notify the listener to redraw it.
                if (e.GraphName.Equals(defaultLayout, StringComparison.OrdinalIgnoreCase))
                    RedrawGraph(false);
            }
        }

        private void RedrawGraph(bool layoutAndSaveNewElements)
        {
            // Nothing happens before a graph control exists. Off the UI thread the draw is queued
            // there and this method returns before it runs.
            if (MyGraphLayered.ItsGraphControl == null) return;
            Action action = new Action(() =>
            {
                ((IMyGraphBase)MyGraphLayered).DrawDefaultView(layoutAndSaveNewElements);
            });
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
                return;
            }
            action.Invoke();
        }

        private void OnProtocolSelected(object sender, ProtocolSelectedEventArgs protocolSelectedEventArgs)
        {

            selectionBusy = true;

            BlockSorting = true;
            IElement element = protocolSelectedEventArgs.Protocol;
            // A null protocol in the event reselects the current protocol, which SelectProtocol
            // treats as a second click and so clears. Example: with protocol P selected, a null
            // event leaves no protocol selected.
            SelectProtocol(element == null ? protocolSelected : element);
            BlockSorting = false;
            selectionBusy = false;
        }

        #endregion
        #endregion
    }

}
