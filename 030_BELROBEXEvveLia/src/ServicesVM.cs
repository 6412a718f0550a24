/*
 * Keeps three tables (configured links, connections and services) and three graphs in step with
 * the model. The graphs are a link overview that labels each link with its bandwidth usage, an
 * element graph that a wizard draws for the selected connection or service, and a popup with link
 * detail. Load fills the tables through AddElement, fetches link usage through a service wizard
 * step, draws the overview and then subscribes to model changes. Model notifications are moved
 * onto the UI thread and then update rows, graph items and bandwidth labels. Every selection, from
 * tables or graph clicks, goes through ElementSelected, which clears the previous selection and
 * rebuilds highlighting, graphs and the properties panel. The Green, Orange and Red thresholds
 * stay at least 10 apart and are pushed into every bandwidth tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.View;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using Connection = BELROBEX.GUIModel.Connection;
using Service = BELROBEX.GUIModel.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using Extensions = BELROBEX.GUIModel.Extensions;
using BELROBEX.NetworkConfigurator.Service;
using yWorks.Canvas.Geometry.Structs;
using static BELROBEX.NetworkConfigurator.WanLink;
using System.Windows.Threading;

namespace BELROBEX.EvveLia
{
    public class ServicesVM : MiniAppVM, IViewModelUpdate
    {
        /// <summary>
        /// ElementSelected sets at most one of the three type-specific fields, because it first
        /// nulls all of them through ClearElementSelection. selectedElement keeps the last element
        /// passed to ElementSelected and is not cleared by ClearElementSelection.
        /// </summary>
        private IElement linkSelected;
        private IElement connectionSelected;
        private IElement serviceSelected;
        private IElement selectedElement;

        /// <summary>
        /// Table row for each configured link. Rows are added by AddElement and removed by
        /// DeleteElement; the ContainsKey checks there keep one row per link.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> linkRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Bandwidth label that GraphAddLink put on each link's overview edge. Besides being drawn,
        /// this map is what GraphAddLink checks to avoid adding a link twice, and what
        /// RefreshBandwidthValues walks to update the labels.
        /// </summary>
        private Dictionary<IElement, ILabel> linkBwLabels=new Dictionary<IElement, ILabel>();
        /// <summary>
        /// Property contents whose PropertyChanged this view model subscribed to in GraphAddLink.
        /// They are kept so the handlers can be detached again in GraphRemoveLink and OnDispose.
        /// </summary>
        private Dictionary<IElement, GuiBaseContent> propertyForLinkCapacity = new Dictionary<IElement, GuiBaseContent>();
        private Dictionary<IElement, GuiBaseContent> propertyForDcnBandwdith = new Dictionary<IElement, GuiBaseContent>();

        /// <summary>
        /// Connections currently drawn on the overview by ShowConnection. It stops the same
        /// connection from being added twice while ring and sub-ring relatives are walked.
        /// ShowElementOnLinkOverviewGraph empties it after removing their drawings.
        /// </summary>
        private List<Connection> connectionsInGraph=new List<Connection>();

        /// <summary>
        /// Turns a sub-ring's SubRingId into the brush ShowConnection uses to colour it.
        /// </summary>
        private SubRingConverter subRingConverter = new SubRingConverter();
        /// <summary>
        /// Wizard info that drew the current element graph. Assign it through MiniAppInfo so the
        /// previous instance is disposed.
        /// </summary>
        private IWizardToMiniAppInfo miniAppInfo;

        private Dictionary<IElement, ElementRowTag> connectionRowTag = new Dictionary<IElement, ElementRowTag>();
        private Dictionary<IElement, ElementRowTag> serviceRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Backing field for both LinkVisible and LayoutCustomization.
        /// </summary>
        private bool linkVisible = false;
        private BaseControl propertiesControl;
        /// <summary>
        /// Stays false while Load fills the tables, so AddElement does not refetch bandwidth data
        /// for every row. Load sets it true once everything is drawn.
        /// </summary>
        private bool refresh = false;
        /// <summary>
        /// Result of the getDetailedLinkUsage wizard step. It is null until a fetch succeeds, and a
        /// failed fetch leaves the previous value in place.
        /// </summary>
        WCFWizardData wizardDataDetailedLinkUsage;

        private MyBandwdithOverviewLabelStyle edgeBwLabelStyle;
        ILabelStyle edgeExternalLabelStyle;
        RotatedSliderEdgeLabelModel edgeLabelModel;

        /// <summary>
        /// Created on first use by LabelLayouterCommandExecute and reused after that.
        /// </summary>
        MyLabelLayouter percLabelLayouter;
        /// <summary>
        /// Set when the selected connection runs over exactly one external link. It disables modify
        /// and delete, and ClearElementSelection resets it.
        /// </summary>
        bool autoCreatedConnection = false;
        /// <summary>
        /// Usage thresholds in percent, passed to every BanwidthOverviewLinkTag. The property
        /// setters keep green + 10 &lt;= orange and orange + 10 &lt;= red.
        /// </summary>
        double greenValue = 30;
        double orangeValue = 60;
        double redValue = 80;
        /// <summary>
        /// AddElement and DeleteElement set this false while they run. Table selection changes
        /// caused by adding or removing rows then only clear the table selection and do not select
        /// an element.
        /// </summary>
        bool allowClick=true;

        /// <summary>
        /// Builds the three graph view models and wires their InitGraphModelDone events, then
        /// prepares tables, resources, label styles and input behaviour. ConfigureInteraction has
        /// to come after the graphs are created, because it changes their input modes and
        /// decorators.
        /// </summary>
        public ServicesVM(IAppControlFactory mainFactory, IAppInterface appInterface) : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Services;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);

            MyGraphElement = new GraphDefaultLayerVM(true);
            MyGraphElement.InitGraphModelDone += ServiceGraph_InitGraphModelDone;
            MyGraphElement.SameGraphControlOnReload = true;

            MyGraphLinkOverview = new GraphLinkBwOverviewVM();
            MyGraphLinkOverview.InitGraphModelDone += LinkOverviewGraph_InitGraphModelDone;
            MyGraphLinkOverview.SameGraphControlOnReload = true;
            MyGraphLinkOverview.LayoutAndSaveNewElementsOnReload = true;

            // The popup receives ShowElementCommand so that actions in the popup can show an
            // element on the overview.
            MyGraphPopupLinkDetail = new GraphPopupVM(ShowElementCommand);

            InitTables();
            InitResources();
            InitStyles();
            ConfigureInteraction();
        }

        #region Properties

        /// <summary>
        /// The setter disposes the outgoing wizard info, when it is disposable, before storing the
        /// new one. This releases the previous element drawing on each redraw.
        /// </summary>
        private IWizardToMiniAppInfo MiniAppInfo
        {
            get { return miniAppInfo; }
            set
            {
                (MiniAppInfo as IDisposable)?.Dispose();
                miniAppInfo = value;
            }
        }

        /// <summary>
        /// Shortcut to the model's layout service. Load subscribes to its events and OnDispose
        /// unsubscribes.
        /// </summary>
        private static IGraphsLayoutService GraphsLayoutService
        {
            get { return Statics.ItsIModel.GraphsLayoutService; }
        }

        protected string Name { get; private set; }

        public IMyGraphBase MyGraphElement { get; private set; }

        public IGraph ItsServiceGraphVM
        {
            get { return MyGraphElement.ItsGraphVM; }
        }

        public IMyGraphBase MyGraphLinkOverview { get; private set; }

        /// <summary>
        /// Alias of the link overview graph. LinkVisible raises a change for it so bindings on
        /// MyGraphBase refresh.
        /// </summary>
        public IMyGraphBase MyGraphBase
        {
            get { return MyGraphLinkOverview; }
        }

        public GraphPopupVM MyGraphPopupLinkDetail { get; set; }

        public RangeObservableCollection<LinkRowTag> LinkElements { get; private set; }

        public RangeObservableCollection<LinkRowTag> LinkElementsSelection { get; set; }

        public RangeObservableCollection<OverviewConnectionRowTag> AllConnections { get; private set; }

        public RangeObservableCollection<OverviewConnectionRowTag> AllConnectionsSelection { get; private set; }

        public RangeObservableCollection<OverviewServiceRowTag> AllServices { get; private set; }

        public RangeObservableCollection<OverviewServiceRowTag> AllServicesSelection { get; private set; }

        /// <summary>
        /// Setting a new control disposes the old one first. It also raises
        /// PropertiesControlVisible, which is derived from whether a control is present.
        /// </summary>
        public BaseControl PropertiesControl
        {
            get { return propertiesControl; }
            private set
            {
                PropertiesControl?.Dispose();
                propertiesControl = value;
                OnPropertyChanged("PropertiesControl");
                OnPropertyChanged("PropertiesControlVisible");
            }
        }

        /// <summary>
        /// Also raises MyGraphBase so views bound to the overview graph re-read it when switching
        /// between link and element views.
        /// </summary>
        public bool LinkVisible
        {
            get { return linkVisible; }
            set
            {
                linkVisible = value;
                OnPropertyChanged("LinkVisible");
                OnPropertyChanged("MyGraphBase");
            }
        }

        /// <summary>
        /// The getter returns the row of the selected link, or null when no link is selected or the
        /// link has no row. Setting null is ignored, so clearing the table selection does not clear
        /// the app's selection.
        /// </summary>
        public ElementRowTag LinkRowFollowMe
        {
            get
            {
                if (linkSelected != null && linkRowTag.ContainsKey(linkSelected))
                {
                    return linkRowTag[linkSelected];
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    ElementSelected(value.ItsElement);
                }
            }
        }

        /// <summary>
        /// Shares linkVisible with LinkVisible. Setting either property changes the value of the
        /// other, but each setter only raises its own change notification.
        /// </summary>
        public bool LayoutCustomization
        {
            get { return linkVisible; }
            set
            {
                linkVisible = value;
                OnPropertyChanged("LayoutCustomization");
            }
        }

        #endregion

        /// <summary>
        /// Runs once; later calls return at once. Bandwidth data is fetched first so the overview
        /// drawn in InitGraphModel can label links. refresh stays false during the three table
        /// fills, so each added link or service does not refetch usage. Subscribe comes last, so
        /// model notifications only arrive after the tables exist.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                return true;
            }
            GetBandwidthValues();
            FillLinkTable();
            FillConnectionTable();
            FillServiceTable();
            LinkVisible = true;
            InitGraphModel();
            GraphsLayoutService.DefaultGraphChanged += OnDefaultGraphChanged;
            GraphsLayoutService.GraphLayoutChanged += OnGraphLayoutChanged;
            refresh = true;
            Subscribe();
            return true;
        }

        /// <summary>
        /// Undoes everything Load and GraphAddLink attached: panels, wizard info, property
        /// handlers, layout service events, graph models and link rows. The whole sequence is
        /// inside one try block, so an exception is logged and the remaining cleanup steps are
        /// skipped.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
                if (PropertiesControl != null)
                {
                    PropertiesControl.Dispose();
                }
                if (MiniAppInfo != null)
                {
                    (MiniAppInfo as IDisposable)?.Dispose();
                }
                // Detaches the capacity and DCN bandwidth handlers that GraphAddLink attached for
                // each link.
                foreach (var propertyCpacity in propertyForLinkCapacity)
                {
                    propertyCpacity.Value.PropertyChanged -= LinkCapacityProperty_PropertyChanged;
                }
                foreach (var propertyBandwidth in propertyForDcnBandwdith)
                {
                    propertyBandwidth.Value.PropertyChanged -= DcnBandwidthPropertyPropertyChanged;
                }
                GraphsLayoutService.DefaultGraphChanged -= OnDefaultGraphChanged;
                GraphsLayoutService.GraphLayoutChanged -= OnGraphLayoutChanged;

                MyGraphElement.Dispose();
                MyGraphElement.InitGraphModelDone -= ServiceGraph_InitGraphModelDone;
                MyGraphLinkOverview.Dispose();
                MyGraphLinkOverview.InitGraphModelDone -= LinkOverviewGraph_InitGraphModelDone;
                MyGraphPopupLinkDetail.Dispose();

                // Link rows are the only rows disposed here. The connection and service maps are
                // just cleared.
                foreach (KeyValuePair<IElement, ElementRowTag> pair in linkRowTag)
                {
                    pair.Value.Dispose();
                }

                linkRowTag.Clear();
                connectionRowTag.Clear();
                serviceRowTag.Clear();
                linkBwLabels.Clear();
                propertyForLinkCapacity.Clear();
                propertyForDcnBandwdith.Clear();
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e);
            }
        }

        #region InitGraph and styles

        /// <summary>
        /// Each table gets a second collection holding its selected rows. The selection logic
        /// clears these collections so that only one table shows a selection.
        /// </summary>
        private void InitTables()
        {
            LinkElements = new RangeObservableCollection<LinkRowTag>();
            LinkElementsSelection = new RangeObservableCollection<LinkRowTag>();

            AllConnections = new RangeObservableCollection<OverviewConnectionRowTag>();
            AllConnectionsSelection = new RangeObservableCollection<OverviewConnectionRowTag>();

            AllServices = new RangeObservableCollection<OverviewServiceRowTag>();
            AllServicesSelection = new RangeObservableCollection<OverviewServiceRowTag>();
 
        }

        /// <summary>
        /// Merges the XAML resources of the connection and service wizards into the application
        /// resources. The Contains check stops a second merge when the dictionary is already
        /// present, and a missing wizard is skipped.
        /// </summary>
        private void InitResources()
        {
            var controlValueWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("ConnectionWizard");
            if (controlValueWizard != null)
            {
                ResourceDictionary rd = Application.Current.Resources;
                if (!rd.MergedDictionaries.Contains(controlValueWizard.WizardXamlResourceDict))
                {
                    rd.MergedDictionaries.Add(controlValueWizard.WizardXamlResourceDict);
                }
            }

            var serviceWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("ServiceWizard");
            if (serviceWizard != null)
            {
                ResourceDictionary rd = Application.Current.Resources;
                if (!rd.MergedDictionaries.Contains(serviceWizard.WizardXamlResourceDict))
                {
                    rd.MergedDictionaries.Add(serviceWizard.WizardXamlResourceDict);
                }
            }

            // The field starts false, so this setter call takes the change path and sets the
            // element column to star width with a minimum of 100.
            MyGraphElementVisible = true;
        }

        /// <summary>
        /// Creates the label model and the two styles shared by every bandwidth label GraphAddLink
        /// creates. Internal links use the bandwidth style; external links use the cloud style
        /// sized 20 by 20.
        /// </summary>
        private void InitStyles()
        {
            edgeBwLabelStyle = new MyBandwdithOverviewLabelStyle();
            edgeLabelModel = new RotatedSliderEdgeLabelModel(0, 0, false, true);
            edgeExternalLabelStyle = new MyCloudLabelStyle(new SizeD(20, 20));

        }

        /// <summary>
        /// Runs when the element graph's model is ready and adds its editor input mode to the graph
        /// control. A failure is shown in a message box and logged.
        /// </summary>
        private void ServiceGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                MyGraphElement.ItsGraphControl.InputModes.Add(MyGraphElement.EditorInputMode);
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Each initialisation of the overview graph model leads to a full redraw through
        /// InitGraphModel.
        /// </summary>
        private void LinkOverviewGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            InitGraphModel();
        }

        /// <summary>
        /// Called from Load and each time the overview graph model is initialised. It adds the
        /// input mode once, draws nodes, links and labels, restores the previous selection through
        /// the matching follow-me setter, and then redraws with layout and save enabled.
        /// </summary>
        private void InitGraphModel()
        {
            try
            {
                // Comparing the nullable result with false means a missing graph control skips the
                // add, and an input mode already present is not added a second time on reload.
                if (MyGraphLinkOverview.ItsGraphControl?.InputModes.Contains(MyGraphLinkOverview.EditorInputMode) == false)
                {
                    MyGraphLinkOverview.ItsGraphControl.InputModes.Add(MyGraphLinkOverview.EditorInputMode);
                }
                DrawLinkOverviewGraph();

                // Setting a follow-me property calls ElementSelected again, so highlighting and
                // the panels are rebuilt for the restored selection.
                if (selectedElement != null)
                {
                    if (linkSelected != null && linkRowTag.ContainsKey(linkSelected))
                    {
                        LinkRowFollowMe = linkRowTag[linkSelected];
                    }
                    else if (connectionSelected != null && connectionRowTag.ContainsKey(connectionSelected))
                    {
                        ConnectionRowFollowMe = connectionRowTag[connectionSelected];
                    }
                    else if (serviceSelected != null && serviceRowTag.ContainsKey(serviceSelected))
                    {
                        ServiceRowFollowMe = serviceRowTag[serviceSelected];
                    }
                }
                RedrawGraph(true);
            }
            catch (Exception e)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + e.Message);
                Logging.LogException(e, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Handles clicks on overview edges and on their bandwidth labels; both carry the same
        /// BanwidthOverviewLinkTag. Clicks on items without that tag, or whose element is not a
        /// ConfiguredLink, are ignored.
        /// </summary>
        private void LinkOverviewGraph_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            var edge = e.Item as IEdge;
            var label = e.Item as ILabel;
            BanwidthOverviewLinkTag tag = null;
            if (edge != null)
            {
                tag = edge.Tag as BanwidthOverviewLinkTag;
            }
            else if (label != null)
            {
                tag = label.Tag as BanwidthOverviewLinkTag;
            }
            if (tag == null)
            {
                return;
            }
            var confLink = tag.ItsElement as ConfiguredLink;
            if (confLink == null)
            {
                return;
            }
            ElementSelected(confLink);
            // ElementSelected does not raise this change itself, so the link table is told here
            // that its current row changed.
            OnPropertyChanged("LinkRowFollowMe");
        }

        #endregion

        #region Network Settings

        /// <summary>
        /// Created on first use. CanNetworkSettings always allows it.
        /// </summary>
        public ICommand NetworkSettingsCommand
        {
            get
            {
                return networkSettingsCommand ?? (networkSettingsCommand = new RelayCommand(() =>
                {
                    NetworkSettingsCommandExecute();
                }, () => CanNetworkSettings));
            }
        }

        private bool CanNetworkSettings
        {
            get { return true; }
        }

        /// <summary>
        /// Opens a resizable tool window around a new NetworkSettingsVM, with only a Close button.
        /// </summary>
        private void NetworkSettingsCommandExecute()
        {
            var viewModel = new NetworkSettingsVM();
            var settingsView = new ToolWindowViewModel(BELROBEX.GuiRD.GuiTranslation.Translate("NetworkSettingTitle", ModuleType.MainApp), viewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResizeWithGrip); 
            settingsView.AddButtonsLevel("", false, false, BELROBEX.GuiRD.GuiTranslation.Translate("ECButtonClose"), true, true);
            settingsView.ShowWindow(Statics.MainWindow);
        }

        #endregion
     
        #region Connections

        public ICommand CreateConnectionCommand
        {
            get
            {
                return createConnectionCommand ?? (createConnectionCommand = new RelayCommand<object>(param => CreateConnection()));
            }
        }

        /// <summary>
        /// Reuses the wizard instance held by the factory and resets it for a new connection: not
        /// modify, not delete, previous data cleared. The new connection reaches the table later
        /// through AddElement. It is selected there only when
        /// Statics.UpdateServiceMiniAppElementCreatedByThisClient is set.
        /// </summary>
        private void CreateConnection()
        {
            var controlValueWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("ConnectionWizard");
            if (controlValueWizard != null)
            {
                controlValueWizard.AppControlFactory = MainFactory;
                controlValueWizard.ModifyAction = false;
                controlValueWizard.DeleteAction = false;
                controlValueWizard.ClearData = true;
                var wizardView = new  WizardDialogViewModel(controlValueWizard, Statics.Icon);
                wizardView.ShowWindow(AppInterface.GetGuiMainWindow());
                // Forces a full collection after the dialog, as every wizard command in this class
                // does.
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: ConnectionWizard Not Found");

            }
        }

        /// <summary>
        /// Backing fields for MyGraphElementVisible and for commands that their properties create
        /// on first use.
        /// </summary>
        private bool myGraphElementVisible=false;
        private ICommand staticMacTableCommand;
        private ICommand stickyMacCommand;
        private ICommand macTableCommand;
        private ICommand createServiceCommand;
        private ICommand modifyServiceCommand;
        private ICommand deleteServiceCommand;
        private ICommand loadScenariosCommand;
        private ICommand elementLayoutCommand;
        private ICommand showElementCommand;
        private ICommand gcCommand;
        /// <summary>
        /// Rows last set through the connection and service follow-me properties. They are returned
        /// as stored and are not cleared by ClearElementSelection.
        /// </summary>
        private ElementRowTag connectionRowFollowMe;
        private ElementRowTag serviceRowFollowMe;
        private ICommand actionAfterLayoutCommand;
        private ICommand labelLayouterCommand;
        private ICommand networkSettingsCommand;
        private ICommand createConnectionCommand;
        private ICommand modifyConnectionCommand;
        private ICommand deleteConnectionCommand;

        /// <summary>
        /// Only acts on a real change. Hiding collapses the element column to 0 pixels; showing
        /// restores star width with a minimum of 100. On a change it redraws the element graph for
        /// the current selection, because DrawMyGraphElement does nothing while the graph is
        /// hidden.
        /// </summary>
        public bool MyGraphElementVisible
        {
            get { return myGraphElementVisible; }
            set
            {
                if (myGraphElementVisible != value)
                {
                    myGraphElementVisible = value;
                    if (myGraphElementVisible)
                    {
                        MyGraphElementColumnWidth = new GridLength(1, GridUnitType.Star);
                        MyGraphElementMinWidth = 100;
                    }
                    else
                    {
                        MyGraphElementColumnWidth = new GridLength(0, GridUnitType.Pixel);
                        MyGraphElementMinWidth = 0;
                    }
                    OnPropertyChanged("MyGraphElementVisible");
                    OnPropertyChanged("MyGraphElementColumnWidth");
                    OnPropertyChanged("MyGraphElementMinWidth");


                    // selectedElement can also be a link, in which case the element graph is not
                    // redrawn.
                    if (selectedElement is Service)
                    {
                        DrawMyGraphElement(selectedElement as Service);
                    }
                    else if (selectedElement is Connection)
                    {
                        DrawMyGraphElement(selectedElement as Connection);
                    }
                }
            }
        }

        /// <summary>
        /// Plain auto properties without their own notification; MyGraphElementVisible raises their
        /// changes.
        /// </summary>
        public int MyGraphElementMinWidth { get; set; }

        public GridLength MyGraphElementColumnWidth { get; set; }

        #endregion
        #region Connections

        public ICommand ModifyConnectionCommand
        {
            get
            {
                return modifyConnectionCommand ?? (modifyConnectionCommand = new RelayCommand<object>(param => ModifyConnection(), param => CanModifyConnection));
            }
        }

        /// <summary>
        /// False for a connection built on a single external link (autoCreatedConnection);
        /// otherwise a connection must be selected.
        /// </summary>
        private bool CanModifyConnection
        {
            get
            {
                if (autoCreatedConnection)
                {
                    return false;
                }
                return connectionSelected != null;
            }
        }

        /// <summary>
        /// Looks up the wizard for the selected connection's address through GetGuiWizard and opens
        /// it in modify mode on that address. When no wizard is found, nothing happens.
        /// </summary>
        private void ModifyConnection()
        {
            if (connectionSelected == null)
            {
                return;
            }
            GuiWizard serviceWizard;
            if (GetGuiWizard(connectionSelected.ElementAddress, out serviceWizard))
            {
                serviceWizard.AppControlFactory = MainFactory;
                serviceWizard.ModifyAction = true;
                serviceWizard.ClearData = false;
                serviceWizard.ElementAddress = connectionSelected.ElementAddress;
                var wizardView = new WizardDialogViewModel(serviceWizard, Statics.Icon);
                wizardView.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
        }

        public ICommand DeleteConnectionCommand
        {
            get
            {
                return deleteConnectionCommand ?? (deleteConnectionCommand = new RelayCommand<object>(param => DeleteConnection(), param => CanDeleteConnection));
            }
        }

        private bool CanDeleteConnection
        {
            get
            {
                if (autoCreatedConnection)
                {
                    return false;
                }
                return connectionSelected != null;
            }
        }

        private void DeleteConnection()
        {
            if (connectionSelected == null)
            {
                return;
            }
            // ShowDeleteWindow leads to BWDeleteElement. The row itself is removed later, in
            // DeleteElement, when the model reports the deletion.
            ShowDeleteWindow(connectionSelected);
            GcCommandExecute();
        }

        /// <summary>
        /// Starts a background worker that deletes the connection or service by address with the
        /// user's cookie, and reports completion to the load control. Other element types start
        /// nothing.
        /// </summary>
        protected override void BWDeleteElement(IElement element, LoadControlViewModel loadControlVM)
        {
            var conn = element as Connection;
            var service = element as Service;
            {
                if (conn != null)
                {
                    var bw = new BWDeleteConnection(element.ElementAddress, Statics.UserCookie);
                    bw.BwDoneEvent += loadControlVM.BwGetNodesDoneEvent;
                    bw.RunWorkerAsync();
                }
                else if (service != null)
                {
                    var bw = new BWDeleteService(element.ElementAddress, Statics.UserCookie);
                    bw.BwDoneEvent += loadControlVM.BwGetNodesDoneEvent;
                    bw.RunWorkerAsync();
                }
            }
        }
        #endregion

        #region Services

        public ICommand CreateServiceCommand
        {
            get
            {
                return createServiceCommand ?? (createServiceCommand = new RelayCommand<object>(param => CreateService()));
            }
        }

        /// <summary>
        /// Same reset as CreateConnection, and also clears ElementAddress so the wizard is not
        /// aimed at an earlier service.
        /// </summary>
        private void CreateService()
        {
            var controlValueWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("ServiceWizard");
            if (controlValueWizard != null)
            {
                controlValueWizard.AppControlFactory = MainFactory;
                controlValueWizard.ModifyAction = false;
                controlValueWizard.DeleteAction = false;
                controlValueWizard.ElementAddress = null;
                controlValueWizard.ClearData = true;
                var wizardView = new WizardDialogViewModel(controlValueWizard, Statics.Icon);
                wizardView.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: ServiceWizard Not Found");
            }
        }

        public ICommand ModifyServiceCommand
        {
            get
            {
                return modifyServiceCommand ?? (modifyServiceCommand = new RelayCommand<object>(param => ModifyService(), param => CanModifyService));
            }
        }

        /// <summary>
        /// Child services cannot be modified or deleted from here. Any other selected element is
        /// allowed.
        /// </summary>
        private bool CanModifyService
        {
            get
            {
                var service = serviceSelected as Service;
                if (service != null && service.IsChildService)
                {
                    return false;
                }
                return serviceSelected != null;
            }
        }

        /// <summary>
        /// The wizard is cleared and re-initialised before the modify settings and target address
        /// are applied, so old wizard data does not carry into the dialog.
        /// </summary>
        private void ModifyService()
        {
            if (serviceSelected == null)
            {
                return;
            }
            GuiWizard serviceWizard;
            if (GetGuiWizard(serviceSelected.ElementAddress, out serviceWizard))
            {
                serviceWizard.ClearData = true;
                serviceWizard.InitGuiWizard();
                serviceWizard.AppControlFactory = MainFactory;
                serviceWizard.ModifyAction = true;
                serviceWizard.ElementAddress = serviceSelected.ElementAddress;
                var wizardView = new WizardDialogViewModel(serviceWizard, Statics.Icon);
                wizardView.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
        }

        public ICommand DeleteServiceCommand
        {
            get
            {
                return deleteServiceCommand ?? (deleteServiceCommand = new RelayCommand<object>(param => DeleteService(), param => CanDeleteService));
            }
        }

        private bool CanDeleteService
        {
            get
            {
                var service = serviceSelected as Service;
                if (service != null && service.IsChildService)
                {
                    return false;
                }
                return serviceSelected != null;
            }
        }

        private void DeleteService()
        {
            if (serviceSelected == null)
            {
                return;
            }
            ShowDeleteWindow(serviceSelected);
            GcCommandExecute();
        }


        public ICommand LoadScenariosCommand
        {
            get
            {
                return loadScenariosCommand ?? (loadScenariosCommand = new RelayCommand<object>(param => LoadScenarios(), param => CanLoadScenarios));
            }
        }

        private bool CanLoadScenarios
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// ShowLoadWindow comes from the base class; CanLoadScenarios always allows it.
        /// </summary>
        void LoadScenarios()
        {
            ShowLoadWindow();
        }

        #endregion

        #region Selection

        public bool PropertiesControlVisible
        {
            get { return PropertiesControl != null; }
        }

        /// <summary>
        /// While allowClick is false, table changes made by AddElement or DeleteElement only clear
        /// the connection table selection. Otherwise a non-null row selects its element and clears
        /// the service table selection, so only one of the two tables shows a selected row. Null is
        /// stored but does not clear the app's selection.
        /// </summary>
        public ElementRowTag ConnectionRowFollowMe
        {
            get
            {
                return connectionRowFollowMe;
            }
            set
            {
                if(!allowClick)
                {
                   AllConnectionsSelection.Clear();
                    return;
                }
                connectionRowFollowMe = value;
                if (value != null)
                {
                    ElementSelected(value.ItsElement);
                    AllServicesSelection.Clear();
                }
            }
        }

        public ElementRowTag ServiceRowFollowMe
        {
            get
            {
                return serviceRowFollowMe;
            }
            set
            {
                if (!allowClick)
                {
                    AllServicesSelection.Clear();
                    return;
                }
                serviceRowFollowMe = value;
                if (value != null)
                {
                    ElementSelected(value.ItsElement);
                    AllConnectionsSelection.Clear();
                }
            }
        }

        public ICommand ElementLayoutCommand
        {
            get
            {
                return elementLayoutCommand ?? (elementLayoutCommand = new RelayCommand(ElementLayoutCommandExecute));
            }
        }

        /// <summary>
        /// Lays out the element graph again through the wizard info that drew it. It needs both a
        /// selection and a current MiniAppInfo.
        /// </summary>
        private void ElementLayoutCommandExecute()
        {
            if (selectedElement == null)
            {
                return;
            }
            if (MiniAppInfo != null)
            {
                MiniAppInfo.LayoutGraph();
            }
        }

        public ICommand ShowElementCommand
        {
            get
            {
                return showElementCommand ?? (showElementCommand = new RelayCommand<IElement>(ShowElementCommandExecute));
            }
        }

        /// <summary>
        /// Runs from the popup graph. After resetting the overview to the element, it refreshes the
        /// selected link's label, when that link has one.
        /// </summary>
        private void ShowElementCommandExecute(IElement element)
        {
            ShowElementOnLinkOverviewGraph(element);
            if (linkSelected != null && linkBwLabels.ContainsKey(linkSelected))
            {
                (linkBwLabels[linkSelected].Tag as BanwidthOverviewLinkTag).SetBandwidth();
            }
        }

        /// <summary>
        /// Resets the overview, then shows one element on it. First it clears the graph selection,
        /// disables every tagged edge, greys every tagged node with a normal border and removes
        /// every drawn connection. A null element or a link enables all nodes and the bandwidth
        /// labels again and empties the element graph. A connection is drawn with its ring
        /// relatives, and a service with the connections it uses and its port nodes.
        /// </summary>
        private void ShowElementOnLinkOverviewGraph(IElement element = null)
        {
            if (MyGraphLinkOverview.ItsGraphControl != null)
            {
                MyGraphLinkOverview.ItsGraphControl.Selection.Clear();
            }

            foreach (IEdge edge in MyGraphLinkOverview.ItsGraphVM.Edges)
            {
                var bwTag = edge.Tag as BanwidthOverviewLinkTag;
                if (bwTag != null)
                {
                    bwTag.DisableEdge();
                }
            }

            foreach (INode node in MyGraphLinkOverview.ItsGraphVM.Nodes)
            {
                var tag = node.Tag as NetworkNodeTag;
                if (tag != null)
                {
                    tag.NodeEnabledStatus = false;
                    tag.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eNormal;
                }
            }
            // connectionsInGraph must be emptied here; otherwise ShowConnection would see these
            // connections as already drawn and skip them.
            foreach (Connection conn in connectionsInGraph)
            {
                MyGraphLinkOverview.RemoveConnectionFollowMeInfo(conn);
                MyGraphLinkOverview.RemoveConnectionInfo(conn.ConnectionInfoFromDataHandler, false, true, false);
                }
            connectionsInGraph.Clear();

            var conn1 = element as Connection;
            var service = element as Service;
            var configLink = element as ConfiguredLink;
            if (configLink != null || element == null)
            {
                foreach (INode node in MyGraphLinkOverview.ItsGraphVM.Nodes)
                {
                    var tag = node.Tag as NetworkNodeTag;
                    if (tag != null)
                    {
                        tag.NodeEnabledStatus = true;
                    }
                }
                // Internal links get their bandwidth display back. An external link's label
                // switches to the external display only when that link is the element being shown;
                // other external links stay disabled.
                foreach (var labelTags in linkBwLabels)
                {
                    var bwTag = labelTags.Value.Tag as BanwidthOverviewLinkTag;
                    var confLink = labelTags.Key as ConfiguredLink;
                    if (confLink != null && bwTag != null)
                    {
                        if (!confLink.IsExternalElement)
                        {
                            bwTag.SetBandwidth();
                        }
                        else
                        {
                            if (configLink != null
                                && confLink.IsExternalElement
                                && configLink.Equals(confLink))
                            {
                                bwTag.SetExternalLink();
                            }
                        }
                    }
                }
                // The element graph only shows connections and services, so it is emptied in the
                // link view.
                MyGraphElement.RemoveGraphModel();
            }
            else if (conn1 != null)
            {
                var howToAddInfo = new MyGraphBaseVM.AddInfo();
                howToAddInfo.ConnectionSelected = true;
                ShowConnection(conn1, howToAddInfo);
                MyGraphBase.ZoomInOnElement(conn1);
                DrawMyGraphElement(conn1);
                
            }
            else if (service != null)
            {
                // The wizard is found by the service's type name. If there is no wizard or no
                // model info, the method returns here, so the reset overview is not invalidated on
                // that path.
                var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
                if (wizard == null)
                {
                    return;
                }
                var miniAppInfo = wizard.GetWizardInfo() as IWizardToModelInfo;
                if (miniAppInfo == null)
                {
                    return;
                }
                // Maps each connection the service uses to a flag that is passed on as the
                // Redundant drawing option.
                var connections = miniAppInfo.GetUsedConnectionsExtraInfoForService(service.GetItsWizardData());
                foreach (KeyValuePair<Connection, bool> conn in connections)
                {
                    var howToAddInfo = new MyGraphBaseVM.AddInfo();
                    howToAddInfo.Redundant = conn.Value;
                    ShowConnection(conn.Key, howToAddInfo);
                }
                var serviceDataHandler = new ServiceWizardDataHandler(service.GetItsWizardData());
                // Gives a service border to each node owning one of the service's selected ports.
                // Ports without a parent, and nodes not in the overview, are skipped.
                foreach (Address portAddress in serviceDataHandler.SelectedPorts)
                {
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                    IModelItem item = null;
                    if (port != null && port.Parent != null)
                    {
                        if (MyGraphLinkOverview.GetElementFromGraph(port.GetNode(), ref item))
                        {
                            var tag = item.Tag as NetworkNodeTag;
                            if (tag != null)
                            {
                                tag.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eService;
                            }
                        }
                    }

                }

                DrawMyGraphElement(service);
                MyGraphBase.ZoomInOnElement(service);
            }
            if (MyGraphLinkOverview.ItsGraphControl != null)
            {
                MyGraphLinkOverview.ItsGraphControl.Invalidate();
            }
        }

        /// <summary>
        /// Draws one connection on the overview. Nothing happens for null, for a connection without
        /// data-handler info, or for one already in connectionsInGraph; that check also ends the
        /// recursion through ring relatives. ConnectionSelected is set only for the directly
        /// selected connection, so the ring and children added below do not expand their relatives
        /// again.
        /// </summary>
        private void ShowConnection(Connection conn, MyGraphBaseVM.AddInfo howToAddInfo)
        {
            if (conn == null)
            {
                return;
            }
            if (conn.ConnectionInfoFromDataHandler == null)
            {
                return;
            }
            if (connectionsInGraph.Contains(conn))
            {
                return;
            }
            // A connection with no LSPs and exactly one link is drawn on that link: its edge tag
            // switches to the external display and receives the connection info.
            if (conn.ConnectionInfoFromDataHandler.LSPs.Count == 0 && conn.ConnectionInfoFromDataHandler.ConnLinks.Count == 1)
            {
                ConfiguredLink link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(conn.ConnectionInfoFromDataHandler.ConnLinks[0]);
                IModelItem item = null;
                if (MyGraphLinkOverview.GetElementFromGraph(link, ref item))
                {
                    var tag = item.Tag as BanwidthOverviewLinkTag;
                    if (tag != null)
                    {
                        tag.SetExternalLink();
                        tag.AddConnectionInfo(true, true, false);
                    }
                }
            }
            if (howToAddInfo.ConnectionSelected)
            {
                // For a selected ring, each child connection is added with AsSubRing false. Any
                // child with SubRing topology is then coloured by the sub-ring branch below.
                if (conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Ring)
                {
                    foreach (var child in conn.GetItsChildrenElementsAsList())
                    {
                        var childConn = child as Connection;
                        if (childConn != null)
                        {
                            var childHowToAddInfo = new MyGraphBaseVM.AddInfo();
                            childHowToAddInfo.AsSubRing = false;
                            ShowConnection(childConn, childHowToAddInfo);
                        }
                    }
                }
                else if (conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                {
                    // For a selected sub-ring, its master ring is drawn with the connection layer
                    // brush, and every child of that ring is added as a sub-ring.
                    var connDataHandler = conn.GetDatahandler() as ConnectionWizardDataHandler;
                    if (connDataHandler != null)
                    {
                        Connection ring = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connDataHandler.MasterRing);
                        if (ring != null)
                        {
                            var ringHowToAddInfo = new MyGraphBaseVM.AddInfo();
                            ringHowToAddInfo.AsSubRing = true;
                            ringHowToAddInfo.OverrideBrush = true;
                            ringHowToAddInfo.ItsOverrideBrush = MyBrushes.ConnectionLayerBrush();
                            ShowConnection(ring, ringHowToAddInfo);
                            foreach (var child in ring.GetItsChildrenElementsAsList())
                            {
                                var childConn = child as Connection;
                                if (childConn != null)
                                {
                                    var childHowToAddInfo = new MyGraphBaseVM.AddInfo();
                                    childHowToAddInfo.AsSubRing = true;
                                    ShowConnection(childConn, childHowToAddInfo);
                                }
                            }
                        }
                    }
                }
            }
            // A SubRing-topology connection that reaches this point without AsSubRing gets its
            // colour from its row's SubRingId, and is registered for follow-me highlighting.
            // Example: a ring whose children have rows with SubRingId 0 and 1 gets two children
            // drawn with the converter's brushes for 0 and 1. A sub-ring without a row uses -1.
            if (!howToAddInfo.AsSubRing)
            {
                if (conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                {
                    var subRingId = -1;
                    if (connectionRowTag.ContainsKey(conn))
                    {
                        subRingId = ((OverviewConnectionRowTag)connectionRowTag[conn]).SubRingId;
                    }
                    howToAddInfo.AsSubRing = true;
                    howToAddInfo.OverrideBrush = false;
                    howToAddInfo.ItsOverrideBrush = subRingConverter.Convert<Brush>(subRingId, null, null);

                    MyGraphLinkOverview.AddConnectionFollowMeInfo(conn);
                    conn.SetElementFollowMe(MyGraphLinkOverview, true);
                }
            }
            MyGraphLinkOverview.AddConnectionInfo(conn.ConnectionInfoFromDataHandler, howToAddInfo);
            // Recorded after drawing; ShowElementOnLinkOverviewGraph uses this list to remove the
            // drawing again.
            connectionsInGraph.Add(conn);
        }
        public ICommand GcCommand
        {
            get
            {
                return gcCommand ?? (gcCommand = new RelayCommand(GcCommandExecute));
            }
        }

        /// <summary>
        /// Blocking full collection, then a wait for pending finalizers, then a second collection
        /// that reclaims objects released by those finalizers.
        /// </summary>
        private void GcCommandExecute()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }
        #endregion
        #region Layout

        public ICommand ActionAfterLayoutCommand
        {
            get
            {
                return actionAfterLayoutCommand ?? (actionAfterLayoutCommand = new RelayCommand<object>(param =>
                {
                    ActionAfterLayout(param);
                }));
            }
        }

        /// <summary>
        /// Turns the element graph's after-layout action off so it runs once, then fits the graph
        /// into view.
        /// </summary>
        private void ActionAfterLayout(Object param)
        {
            MyGraphElement.MyLayout.DoActionAfterLayout = false;
            MyGraphElement.FitCommand.Execute(null);

        }
        #endregion

        #region WIZARDS
        public ICommand StaticMacTableCommand
        {
            get
            {
                return staticMacTableCommand ?? (staticMacTableCommand = new RelayCommand(StaticMacTableCommandExecute));
            }
        }

        /// <summary>
        /// Opens the static MAC table wizard in create mode. Afterwards it rebuilds the properties
        /// panel of the selected service, so the panel shows data the wizard may have changed.
        /// </summary>
        private void StaticMacTableCommandExecute()
        {
            var controlValueWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiStaticMacTableWizard");
            if (controlValueWizard != null)
            {
                controlValueWizard.AppControlFactory = MainFactory;
                controlValueWizard.ModifyAction = false;
                controlValueWizard.DeleteAction = false;
                controlValueWizard.ElementAddress = null;
                controlValueWizard.ClearData = true;
                var wizardView = new WizardDialogViewModel(controlValueWizard, Statics.Icon);
                wizardView.WizardTitle = BELROBEX.GuiRD.GuiTranslation.Translate("GuiStaticMacTableWizard",ModuleType.Wizard);
                wizardView.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();

                var service = serviceSelected as Service;
                if (service != null)
                {
                    GetPropertiesControl(service, service.GetDatahandler());
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: StaticMacTableWizard Not Found");

            }
        }

        public ICommand StickyMacCommand
        {
            get
            {
                return stickyMacCommand ?? (stickyMacCommand = new RelayCommand(StickyMacCommandExecute));
            }
        }

        /// <summary>
        /// Same pattern for the sticky MAC wizard, including the properties refresh for a selected
        /// service.
        /// </summary>
        private void StickyMacCommandExecute()
        {
            var controlValueWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiXtranStickyMacWizard");
            if (controlValueWizard != null)
            {
                controlValueWizard.AppControlFactory = MainFactory;
                controlValueWizard.ModifyAction = false;
                controlValueWizard.DeleteAction = false;
                controlValueWizard.ElementAddress = null;
                controlValueWizard.ClearData = true;
                var wizardView = new WizardDialogViewModel(controlValueWizard, Statics.Icon);
                wizardView.WizardTitle = BELROBEX.GuiRD.GuiTranslation.Translate("StickyMacWizard",ModuleType.Wizard);
                wizardView.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();

                var service = serviceSelected as Service;
                if (service != null)
                {
                    GetPropertiesControl(service, service.GetDatahandler());
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: StickyMacWizard Not Found");

            }
        }

        public ICommand MacTableCommand
        {
            get
            {
                return macTableCommand ?? (macTableCommand = new RelayCommand(MacTableCommandExecute));
            }
        }

        /// <summary>
        /// Same pattern for the MAC limit wizard, without refreshing the properties panel.
        /// </summary>
        private void MacTableCommandExecute()
        {
            var controlValueWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiXtranMacLimitWizard");
            if (controlValueWizard != null)
            {
                controlValueWizard.AppControlFactory = MainFactory;
                controlValueWizard.ModifyAction = false;
                controlValueWizard.DeleteAction = false;
                controlValueWizard.ElementAddress = null;
                controlValueWizard.ClearData = true;
                var wizardView = new WizardDialogViewModel(controlValueWizard, Statics.Icon);
                wizardView.WizardTitle = BELROBEX.GuiRD.GuiTranslation.Translate("MacLimitWizard",ModuleType.Wizard);
                wizardView.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: MacLimitWizard Not Found");

            }
        }

        public ICommand LabelLayouterCommand
        {
            get
            {
                return labelLayouterCommand ?? (labelLayouterCommand = new RelayCommand(LabelLayouterCommandExecute));
            }
        }

        /// <summary>
        /// Lays out the overview with the label layouter, creating it on first use. RedrawGraph
        /// calls this after every default-view draw.
        /// </summary>
        private void LabelLayouterCommandExecute()
        {
            if (percLabelLayouter == null)
            {
                percLabelLayouter=new MyLabelLayouter(false,true);
            }
            MyGraphLinkOverview.DoCustomLayoutNetwork( percLabelLayouter, 200,true);
        }
        #endregion
        #region INTERACTION

        /// <summary>
        /// Element graph: nothing is clickable; nodes and labels are selectable and movable; group
        /// nodes can resize. Overview graph: edges and edge labels are clickable, which feeds
        /// LinkOverviewGraph_ItemClicked; only labels can be selected or moved. Both graphs
        /// highlight through follow-me installers and the follow-me edge brush.
        /// </summary>
        private void ConfigureInteraction()
        {
            MyGraphElement.ViewIsChecked = true;
            MyGraphElement.EditorInputMode.ClickableItems = GraphItemTypes.None;                  // default, non-interactive
            MyGraphElement.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.NodeLabel | GraphItemTypes.EdgeLabel;
            MyGraphElement.EditorInputMode.MovableItems = GraphItemTypes.Node | GraphItemTypes.NodeLabel | GraphItemTypes.EdgeLabel;
            MyGraphElement.EditorInputMode.NavigationInputMode.AutoGroupNodeAlignmentPolicy = NodeAlignmentPolicy.TopCenter;
            MyGraphElement.EditorInputMode.AdjustGroupNodeSizeAllowed = true;
            MyGraphElement.ItsGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            MyGraphElement.ItsGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));

            MyGraphLinkOverview.ViewIsChecked = true;
            MyGraphLinkOverview.EditorInputMode.ClickableItems = GraphItemTypes.Edge | GraphItemTypes.EdgeLabel;
            MyGraphLinkOverview.EditorInputMode.SelectableItems = GraphItemTypes.NodeLabel | GraphItemTypes.EdgeLabel;
            MyGraphLinkOverview.EditorInputMode.MovableItems = GraphItemTypes.NodeLabel | GraphItemTypes.EdgeLabel;
            MyGraphLinkOverview.ItsGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            MyGraphLinkOverview.ItsGraphVM.GetDecorator().LabelDecorator.HighlightDecorator.SetImplementation(new LabelHighlightFollowMeInstaller());
            MyGraphLinkOverview.ItsGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));
            MyGraphLinkOverview.EditorInputMode.ItemClicked += LinkOverviewGraph_ItemClicked;
        }

        /// <summary>
        /// May be called from a model thread. Off the UI thread it queues the two-argument
        /// overload, with the element's parent, at normal priority and returns without waiting.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SERVICE miniapp: ElementNameChanged {0}", element.ElementAddress.ToString());
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    (ElementNameChangedDelegate)ElementNameChanged, element.Parent, element);
                return;
            }
            ElementNameChanged(element.Parent, element);
        }

        /// <summary>
        /// Under unit testing it updates directly, without checking the dispatcher thread.
        /// Otherwise it moves the work to the UI thread the same way as ElementNameChanged.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SERVICE miniapp: ElementUpdated {0}", element.ElementAddress.ToString());
			if (Statics.UnitTesting)
            {
                UpdateElement(element.Parent, element);
                return;
            }
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (UpdateElementDelegate)UpdateElement, element.Parent, element);
                return;
            }
            UpdateElement(element.Parent, element);
        }

        /// <summary>
        /// Required by the interface; log lines are ignored here.
        /// </summary>
        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        /// <summary>
        /// Registers for node, configured-model and link notifications. Load calls this last.
        /// </summary>
        public void Subscribe()
        {
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
        }

        public void UnSubscribe()
        {
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
        }

        #endregion

        #region Handle Elements

        /// <summary>
        /// The base class passes batches of added children with their parent; each child is handled
        /// on its own.
        /// </summary>
        protected override void ProcessUnhandledAddedElements(List<MiniAppVM.AddedElementsData> unhandledAddedElements)
        {
            foreach (var data in unhandledAddedElements)
            {
                foreach (IElement element in data.ChildElements)
                {
                    AddElement(data.ParentElement, element);
                }
            }
        }
 
        /// <summary>
        /// Adds one model element according to its address type. allowClick is false for the whole
        /// call and is set true again at the end. Nodes go only into the overview. Links get one
        /// table row and one overview edge, and usage is refreshed after Load. Connections and
        /// services become rows, parented to a master ring or a parent service when they have one.
        /// </summary>
        private void AddElement(IElement parentElement, IElement childElement)
        {
            allowClick = false;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "AddElement {0}", childElement.ElementAddress.ToString());

            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (!MyGraphLinkOverview.ElementInGraph(childElement))
                    {
                        MyGraphLinkOverview.GraphAddElement(childElement);
                    }
                    break;
                case AddressType.LinkAddress:
                    {
                        // The row is built before the duplicate check, but it only enters the
                        // table and map when the link has no row yet.
                        var rowTag = new LinkRowTag(childElement, null);
                        if (!linkRowTag.ContainsKey(childElement))
                        {
                            LinkElements.Add(rowTag);
                            linkRowTag.Add(childElement, rowTag);
                        }
                        if (!MyGraphLinkOverview.ElementInGraph(childElement))
                        {
                            GraphAddLink(childElement);
                            if (refresh)
                            {
                                RefreshBandwidthValues();
                            }
                        }
                    }
                    break;

                case AddressType.ExternalLanAddress:
                {
                    // Connections reported as children of a service are skipped, so they do not
                    // show up as extra rows.
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ServiceAddress)
                    {
                        var rowTag = new OverviewConnectionRowTag(childElement);
                        var connDataHandler = ((Connection)childElement).GetDatahandler() as ConnectionWizardDataHandler;
                        Connection parent = null;
                        if (connDataHandler != null && connDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.SubRing && connDataHandler.MasterRing != null)
                        {
                            parent = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connDataHandler.MasterRing);
                            rowTag.ItsParentElement = parent;
                            rowTag.ParentId = connDataHandler.MasterRing.ToString();
                        }
                        if (!connectionRowTag.ContainsKey(childElement))
                        {
                            AllConnections.Add(rowTag);
                            connectionRowTag.Add(childElement, rowTag);
                        }
                        // Renumbers the sub-rings of the master ring in child order, counting only
                        // children that have rows. Example: children A (row), B (no row), C (row)
                        // get A = 0 and C = 1, and ShowConnection turns those numbers into
                        // colours.
                        if (parent != null)
                        {
                            int subRingId = 0;
                            foreach (IElement child in parent.GetItsChildrenElementsAsList())
                            {
                                var childConn = child as Connection;
                                if (childConn != null && connectionRowTag.ContainsKey(childConn))
                                {
                                    ((OverviewConnectionRowTag)connectionRowTag[childConn]).SubRingId = subRingId;
                                    subRingId++;
                                }
                            }
                        }
                        // A connection this client just created is selected once, and the flag is
                        // cleared so later additions are not selected. allowClick is set true
                        // first so the resulting table selection is kept.
                        if (refresh && Statics.UpdateServiceMiniAppElementCreatedByThisClient)
                        {
                            allowClick = true;
                            Statics.UpdateServiceMiniAppElementCreatedByThisClient = false;
                            ElementSelected(childElement);
                        }
                    }
                }
                    break;

                case AddressType.ServiceAddress:
                {
                    // Services reported as children of a connection are skipped.
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ExternalLanAddress)
                    {
                        var rowTag = new OverviewServiceRowTag(childElement);
                        var service = childElement as Service;
                        if (service != null && service.IsChildService && service.ParentServiceAddress != null)
                        {
                            rowTag.ItsParentElement = Statics.ItsIModel.ModelGetConfiguredElement<Service>(service.ParentServiceAddress);
                            rowTag.ParentId = service.ParentServiceAddress.ToString();
                        }
                        if (!serviceRowTag.ContainsKey(childElement))
                        {
                            AllServices.Add(rowTag);
                            serviceRowTag.Add(childElement, rowTag);
                        }
                        // After Load, a new service can change link usage, so labels are
                        // refreshed. If this client created the service, the service is selected
                        // and linkSelected becomes null; otherwise a selected link is selected
                        // again so its popup shows the new usage.
                        if (refresh)
                        {
                            RefreshBandwidthValues();
                            if (Statics.UpdateServiceMiniAppElementCreatedByThisClient)
                            {
                                Statics.UpdateServiceMiniAppElementCreatedByThisClient = false;
                                ElementSelected(childElement);

                            }
                            if (linkSelected != null)
                            {
                                ElementSelected(linkSelected);
                            }
                        }
                    }
                }
                    break;

                case AddressType.GenericAddress:
                    break;
                case AddressType.Unknown:
                    break;
            }
            allowClick = true;
        }


        /// <summary>
        /// Mirrors ProcessUnhandledAddedElements for deleted elements.
        /// </summary>
        protected override void ProcessUnhandledDeletedElements(List<DeletedElementsData> unhandledDeletedElements)
        {
            foreach (var data in unhandledDeletedElements)
            {
                foreach (IElement element in data.ChildElements)
                {
                    DeleteElement(data.ParentElement, element);
                }
            }
        }

        /// <summary>
        /// Removes one model element according to its address type, with allowClick false for the
        /// whole call. A deleted selected connection or service resets the view to the link
        /// overview. A deleted service also refreshes usage and re-selects a selected link.
        /// </summary>
        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            allowClick = false;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DeleteTunnel begin: element {0}", childElement.ElementAddress.ToString());
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (MyGraphLinkOverview.ElementInGraph(childElement))
                    {
                        MyGraphLinkOverview.GraphRemoveElement(childElement);
                    }
                    break;
                case AddressType.LinkAddress:
                {
                    if (linkRowTag.ContainsKey(childElement))
                    {
                        // linkSelected is cleared before the row and edge are removed, so no later
                        // step refers to the deleted link as selected.
                        if (Equals(linkSelected, childElement))
                        {
                            linkSelected = null;
                        }
                        LinkElements.Remove((LinkRowTag)linkRowTag[childElement]);
                        linkRowTag.Remove(childElement);
                    }
                    if (MyGraphLinkOverview.ElementInGraph(childElement))
                    {
                        GraphRemoveLink(childElement);
                    }
                }
                    break;
                case AddressType.ExternalLanAddress:
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ServiceAddress)
                    {
                        if (connectionRowTag.ContainsKey(childElement))
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DeleteTunnel: element {0}", childElement.ElementAddress.ToString());
                            AllConnections.Remove((OverviewConnectionRowTag)connectionRowTag[childElement]);
                            connectionRowTag.Remove(childElement);
                            // Matched by address, not by reference. Removing the selected
                            // connection empties both detail graphs and the properties panel and
                            // goes back to the link view.
                            if (!Equals(connectionSelected, null)
                                && connectionSelected.ElementAddress.Equals(childElement.ElementAddress))
                            {
                                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DeleteTunnel Clear Graph: element {0}", childElement.ElementAddress.ToString());
                                MyGraphElement.RemoveGraphModel();
                                MyGraphPopupLinkDetail.MyGraphBase.RemoveGraphModel();
                                PropertiesControl = null;
                                ShowElementOnLinkOverviewGraph();
                                LinkVisible = true;
                                connectionSelected = null;
                            }
                        }
                    }
                    break;
                case AddressType.ServiceAddress:
                    if (parentElement == null || parentElement.ElementAddress.AddressType != AddressType.ExternalLanAddress)
                    {
                        if (serviceRowTag.ContainsKey(childElement))
                        {
                            AllServices.Remove((OverviewServiceRowTag)serviceRowTag[childElement]);
                            serviceRowTag.Remove(childElement);
                            if (!Equals(serviceSelected, null)
                                && serviceSelected.ElementAddress.Equals(childElement.ElementAddress))
                            {
                                MyGraphElement.RemoveGraphModel();
                                MyGraphPopupLinkDetail.MyGraphBase.RemoveGraphModel();
                                PropertiesControl = null;
                                ShowElementOnLinkOverviewGraph();
                                LinkVisible = true;
                                serviceSelected = null;
                            }
                        }
                        // Runs even when the service had no row, since a deletion can change link
                        // usage.
                        if (refresh)
                        {
                            RefreshBandwidthValues();

                            if (linkSelected != null)
                            {
                                ElementSelected(linkSelected);
                            }
                        }
                    }
                    break;
                case AddressType.GenericAddress:
                    break;
                case AddressType.Unknown:
                    break;
            }
            allowClick = true;
        }

        /// <summary>
        /// Reacts to updated connections and services. The row is refreshed, and a selected element
        /// is selected again so graphs and properties rebuild. For services, usage is refreshed
        /// first and child rows get their parent id again. Afterwards, if the link view shows a
        /// selected link, it is selected again to show current usage.
        /// </summary>
        private void UpdateElement(IElement parentelement, IElement element)
        {
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.ExternalLanAddress:
                {
                    if (connectionRowTag.ContainsKey(element))
                    {
                        connectionRowTag[element].UpdateRow();
                    }
                    if (connectionSelected != null && connectionSelected.Equals(element))
                    {
                        ElementSelected(element);
                    }
                }
                    break;
                case AddressType.ServiceAddress:
                {
                    RefreshBandwidthValues();
                    if (serviceRowTag.ContainsKey(element))
                    {
                        serviceRowTag[element].UpdateRow();
                    }
                    if (serviceSelected != null && serviceSelected.Equals(element))
                    {
                        ElementSelected(element);
                    }
                    UpdateServiceTree(parentelement, element);
                }
                    break;
            }
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.ExternalLanAddress:
                case AddressType.ServiceAddress:
                    {
                    if (LinkVisible)
                    {
                        if (linkSelected != null)
                        {
                            ElementSelected(linkSelected);
                        }
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// Updates names after a rename. Nodes are marked for re-rendering in both graphs, rows
        /// refresh their Id from the address and their display name, and a ring's child rows get
        /// the new ring address as ParentId. A selected connection rebuilds its properties panel.
        /// The popup label is updated for every element type.
        /// </summary>
        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SER VM ElementNameChanged {0} {1}", childElement.ElementAddress.ToString(), childElement.ElementStatus);
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                {
                    IModelItem item = null;
                    if (MyGraphLinkOverview.GetElementFromGraph(childElement, ref item))
                    {
                        var tag = item.Tag as ModelItemTag;
                        if (tag != null)
                        {
                            tag.ReRenderElement = true;
                        }
                        MyGraphLinkOverview.InvalidateDisplays();
                    }
                    if (MyGraphElement.GetElementFromGraph(childElement, ref item))
                    {
                        var tag = item.Tag as ModelItemTag;
                        if (tag != null)
                        {
                            tag.ReRenderElement = true;
                        }
                        MyGraphElement.InvalidateDisplays();
                    }
                }
                    break;
                case AddressType.LinkAddress:
                {
                    if (linkRowTag.ContainsKey(childElement))
                    {
                        linkRowTag[childElement].UpdateElementDisplayName();
                    }
                }
                    break;
                case AddressType.ExternalLanAddress:
                {
                    if (connectionRowTag.ContainsKey(childElement))
                    {
                        connectionRowTag[childElement].Id = childElement.ElementAddress.ToString();
                        connectionRowTag[childElement].UpdateElementDisplayName();
                    }
                    var conn = childElement as Connection;
                    if (conn != null)
                    {
                        var connDataHandler = conn.GetDatahandler() as ConnectionWizardDataHandler;
                        if (connDataHandler != null && connDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.Ring)
                        {
                            foreach (var child in conn.GetItsChildrenElementsAsList())
                            {
                                if (connectionRowTag.ContainsKey(child))
                                {
                                    connectionRowTag[child].ParentId = childElement.ElementAddress.ToString();
                                }
                            }
                        }
                    }
                    if (connectionSelected != null && connectionSelected.Equals(childElement))
                    {
                        var service = childElement as Connection;
                        if (service != null)
                        {
                            GetPropertiesControl(service, service.GetDatahandler());
                        }
                    }
                }
                    break;
                case AddressType.ServiceAddress:
                {
                    if (serviceRowTag.ContainsKey(childElement))
                    {
                        serviceRowTag[childElement].Id = childElement.ElementAddress.ToString();
                        serviceRowTag[childElement].UpdateElementDisplayName();

                    }
                }
                    break;
                case AddressType.GenericAddress:
                    break;
                case AddressType.Unknown:
                    break;
            }
            MyGraphPopupLinkDetail.ChangeElementLabel(childElement);
        }

        /// <summary>
        /// Points each child service row at the parent service's current address and refreshes its
        /// display name.
        /// </summary>
        private void UpdateServiceTree(IElement parentElement, IElement childElement)
        {
            var service = childElement as Service;
            if (service != null)
            {
                if (service.IsParentService)
                {
                    foreach (var child in service.GetItsChildrenElementsAsList())
                    {
                        if (serviceRowTag.ContainsKey(child))
                        {
                            serviceRowTag[child].ParentId = service.ElementAddress.ToString();
                            serviceRowTag[child].UpdateElementDisplayName();
                        }
                    }
                }
            }
        }
        #endregion

        #region TABLE.GRAPH

        /// <summary>
        /// A change of the default graph redraws without layout or saving.
        /// </summary>
        protected virtual void OnDefaultGraphChanged(object sender, GraphChangedEventArgs e)
        {
            RedrawGraph(false);
        }

        /// <summary>
        /// Redraws only when the changed layout is the one shown as default, compared
        /// case-insensitively. Without a default layout nothing happens.
        /// </summary>
        protected virtual void OnGraphLayoutChanged(object sender, GraphChangedEventArgs e)
        {
            string nameOfLayoutToDisplay;
            if (GraphsLayoutService.GetDefaultLayout(out nameOfLayoutToDisplay))
            {
                if (e.GraphName.Equals(nameOfLayoutToDisplay, StringComparison.OrdinalIgnoreCase))
                {
                    RedrawGraph(false);
                }
            }
        }

        /// <summary>
        /// Does nothing until the overview has a graph control. The redraw draws the default view,
        /// then lays out labels; off the UI thread it is queued and this method returns at once.
        /// </summary>
        private void RedrawGraph(bool layoutAndSaveNewElements)
        {
            if (MyGraphLinkOverview.ItsGraphControl == null)
            {
                return;
            }
            Action redraw = () =>

                  {
                      MyGraphLinkOverview.DrawDefaultView(layoutAndSaveNewElements);
                      LabelLayouterCommandExecute();
                  };
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, redraw);
                return;
            }
            redraw();
        }
 
        #endregion

        #region FILLING TABLES

        /// <summary>
        /// Change notifications are held back while rows are added in bulk and turned on again at
        /// the end. If the model call fails, the table stays empty.
        /// </summary>
        private void FillLinkTable()
        {
            LinkElements.SuppressNotifications = true;
            var methodResult = MethodResult.OK;
            IList<IElement> configuredLinkElements = Statics.ItsIModel.GetConfiguredLinks(ref methodResult);
            if (methodResult.Success)
            {
                foreach (IElement element in configuredLinkElements)
                {
                    AddElement(null, element);
                }
            }
            LinkElements.SuppressNotifications = false;
        }

        /// <summary>
        /// Only connections with TUNNEL or SLAN subtype become rows.
        /// </summary>
        private void FillConnectionTable()
        {
            AllConnections.SuppressNotifications = true;
            ICollection<IElement> connections = Statics.ItsIModel.GetConnections();
            foreach (IElement connection in connections)
            {
                if (connection.ElementAddress.AddressSubtype == AddressSubtypes.TUNNEL
                    || connection.ElementAddress.AddressSubtype == AddressSubtypes.SLAN)
                {
                    AddElement(null, connection);
                }
            }
            AllConnections.SuppressNotifications = false;
        }

        /// <summary>
        /// Every service the model returns is passed to AddElement. Services whose parent is a
        /// connection are skipped there.
        /// </summary>
        private void FillServiceTable()
        {
            AllServices.SuppressNotifications = true;
            ICollection<IElement> services = Statics.ItsIModel.GetServices();
            foreach (IElement service in services)
            {
                AddElement(null, service);
            }
            AllServices.SuppressNotifications = false;
        }
        #endregion
        #region BANDWIDTH 
        /// <summary>
        /// Runs the service wizard's getDetailedLinkUsage step on a new data handler. The result is
        /// stored for labels and the popup. A failure is logged and the stored result stays as it
        /// was.
        /// </summary>
        private void GetBandwidthValues()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GetBandwidthValues");
            MethodResult methodResult;
            var dataHandler = new ServiceWizardDataHandler("ServiceWizard");
            dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getDetailedLinkUsage;
            var wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + BELROBEX.GuiRD.GuiTranslation.Translate(methodResult.ToString()));
                return;
            }
            wizardDataDetailedLinkUsage = wizardData;
        }


        /// <summary>
        /// Does nothing until usage data exists. It adds every configured node, then every link,
        /// and sets each label from the link details. GraphAddLink skips links that already have a
        /// label, so repeated calls do not duplicate them.
        /// </summary>
        private void DrawLinkOverviewGraph()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DrawLinkOverviewGraph");
            if (wizardDataDetailedLinkUsage == null)
            {
                return;
            }

            var serviceWizardDataHandler = new ServiceWizardDataHandler(wizardDataDetailedLinkUsage);
            foreach (IElement node in Statics.ItsIModel.GetConfiguredNodes())
            {
                MyGraphLinkOverview.GraphAddElement(node);
            }
            var methodResult = MethodResult.OK;
            foreach (IElement link in Statics.ItsIModel.GetConfiguredLinks(ref methodResult))
            {
                GraphAddLink(link);
            }

            Dictionary<Address, LinkDetailForGui> linkInfo;
            serviceWizardDataHandler.GetLinkDetail(out linkInfo);

            foreach (var labelTags in linkBwLabels)
            {
                var bwTag = labelTags.Value.Tag as BanwidthOverviewLinkTag;
                SetBandwidthLabel(linkInfo, labelTags.Key, bwTag);
            }
        }

        /// <summary>
        /// Adds one configured link to the overview with a bandwidth label, then subscribes once to
        /// its capacity and DCN bandwidth properties. External links get a disabled edge and the
        /// cloud label; internal links first receive the current thresholds. The property
        /// subscriptions happen even if no label could be created.
        /// </summary>
        private void GraphAddLink(IElement element)
        {
            if (linkBwLabels.ContainsKey(element))
            {
                return;
            }

            var link = element as ConfiguredLink;
            if (link == null)
            {
                return;
            }
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GraphAddLink: link {0}", link.ElementAddress.ToString());
            MyGraphLinkOverview.GraphAddElement(link);

            IModelItem item = null;
            ConfiguredLink confLink = null;
            if (MyGraphLinkOverview.GetElementFromGraph(link, ref item))
            {
                var tag = item.Tag as BanwidthOverviewLinkTag;

                IEdge edge = item as IEdge;
                if (edge != null && tag != null)
                {
                    if (link.IsExternalElement)
                    {
                        tag.DisableEdge();

                        // The label's Tag is the edge's tag, so later updates through the label
                        // change the state shared with the edge.
                        var bwLabel = MyGraphLinkOverview.ItsGraphVM.AddLabel((ILabeledItem)edge, edgeLabelModel.CreateParameterFromSource(0, 0.5), edgeExternalLabelStyle, "", tag);
                        linkBwLabels.Add(link, bwLabel);
                    }
                    else
                    {
                        tag.SetBandwidthLevels(greenValue, orangeValue, redValue);
                        tag.SetBandwidth();
                        var bwLabel = MyGraphLinkOverview.ItsGraphVM.AddLabel((ILabeledItem)edge, edgeLabelModel.CreateParameterFromSource(0, 0.5), edgeBwLabelStyle, "", tag);
                        linkBwLabels.Add(link, bwLabel);
                    }
                }
            }
            confLink = link;

            if (!propertyForLinkCapacity.ContainsKey(confLink))
            {
                var capacity = confLink.GetProperty("", "", "LinkCapacityProperty");
                if (capacity != null)
                {
                    capacity.GuiBaseContent.PropertyChanged += LinkCapacityProperty_PropertyChanged;
                    propertyForLinkCapacity.Add(confLink, capacity.GuiBaseContent);
                }
            }

            if (!propertyForDcnBandwdith.ContainsKey(confLink))
            {
                var bandwidth = confLink.GetProperty("", "", typeof(LinkDcnBandwidthProfileProperty).Name);
                if (bandwidth != null)
                {
                    bandwidth.GuiBaseContent.PropertyChanged += DcnBandwidthPropertyPropertyChanged;
                    propertyForDcnBandwdith.Add(confLink, bandwidth.GuiBaseContent);
                }
            }
        }

        /// <summary>
        /// Moves itself onto the UI thread, then follows sender, ParentProperty and Element to the
        /// changed link, stopping at any null or non-link. A capacity change refreshes usage,
        /// applies the thresholds to every tag again, and re-selects the link when it is the
        /// selected one.
        /// </summary>
        private void LinkCapacityProperty_PropertyChanged(object sender, EventArgs e)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "LinkCapacityProperty_PropertyChanged");
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Property_ChangedDelegate)LinkCapacityProperty_PropertyChanged, sender, e);
                return;
            }
            var property = sender as GuiBaseContent;
            if (property == null)
            {
                return;
            }

            var actualValue = property.ParentProperty;
            if (actualValue == null)
            {
                return;
            }

            var changedElement = actualValue.Element;
            if (changedElement == null)
            {
                return;
            }


            var confLink = changedElement as ConfiguredLink;

            if (confLink == null)
            {
                return;
            }

            RefreshBandwidthValues();

            SetBandwidthLevels();

            if (linkSelected != null  && linkSelected.Equals(confLink))
            {
                ElementSelected(confLink);
            }
        }


        /// <summary>
        /// Refreshes usage before checking the sender, so any change notification leads to a new
        /// fetch. Afterwards the popup is rebuilt when the changed property belongs to the selected
        /// link.
        /// </summary>
        private void DcnBandwidthPropertyPropertyChanged(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Property_ChangedDelegate)DcnBandwidthPropertyPropertyChanged, sender, e);
                return;
            }
            RefreshBandwidthValues();

            var property = sender as GuiBaseContent;
            if (property != null && property.ParentProperty != null)
            {
                if (linkSelected != null && property.ParentProperty.Element.Equals(linkSelected))
                {
                    ElementSelected(linkSelected);
                }
            }
        }

        /// <summary>
        /// Undoes GraphAddLink: clears the popup and highlight when this link is selected, removes
        /// the label, detaches both property handlers and finally removes the edge.
        /// </summary>
        private void GraphRemoveLink(IElement link)
        {
            if (linkSelected != null && linkSelected == link)
            {
                MyGraphPopupLinkDetail.MyGraphBase.RemoveGraphModel();
                MyGraphLinkOverviewHighlight(link, false);
            }
            if (linkBwLabels.ContainsKey(link))
            {
                MyGraphLinkOverview.ItsGraphVM.Remove(linkBwLabels[link]);
                linkBwLabels.Remove(link);
            }
            if (propertyForLinkCapacity.ContainsKey(link))
            {
                propertyForLinkCapacity[link].PropertyChanged -= LinkCapacityProperty_PropertyChanged;
                propertyForLinkCapacity.Remove(link);
            }
            if (propertyForDcnBandwdith.ContainsKey(link))
            {
                propertyForDcnBandwdith[link].PropertyChanged -= DcnBandwidthPropertyPropertyChanged;
                propertyForDcnBandwdith.Remove(link);
            }
            MyGraphLinkOverview.GraphRemoveElement(link);
        }

        /// <summary>
        /// Fetches usage again and updates each label, then repaints the overview. A failed fetch
        /// falls back to the previous data; if no fetch has ever succeeded, nothing is updated.
        /// </summary>
        private void RefreshBandwidthValues()
        {
            GetBandwidthValues();
            if (wizardDataDetailedLinkUsage == null)
            {
                return;
            }

            var serviceWizardDataHandler = new ServiceWizardDataHandler(wizardDataDetailedLinkUsage);

            Dictionary<Address, LinkDetailForGui> linkInfo;
            serviceWizardDataHandler.GetLinkDetail(out linkInfo);

            foreach (var labelTags in linkBwLabels)
            {
                var bwTag = labelTags.Value.Tag as BanwidthOverviewLinkTag;
                SetBandwidthLabel(linkInfo, labelTags.Key, bwTag);
            }
            MyGraphLinkOverview.InvalidateDisplays();
        }

        /// <summary>
        /// Sets a link label to the larger of the forward and reverse usage in percent. Worked
        /// example: LinkCapacityL2 1,000,000 gives 1000 after integer division, and reserved 50,000
        /// gives 50. A forward CIR of 200 then yields (200 + 50) * 100 / 1000 = 25. A link missing
        /// from linkInfo uses capacity 1, no reservation and an empty profile.
        /// </summary>
        private void SetBandwidthLabel(Dictionary<Address, LinkDetailForGui> linkInfo, IElement element, BanwidthOverviewLinkTag linkTag)
        {
            var confLink = element as ConfiguredLink;
            if (confLink == null)
            {
                return;
            }
            if (confLink.IsExternalElement)
            {
                return;
            }
            if (linkTag == null)
            {
                return;
            }

            var found = linkInfo.ContainsKey(element.ElementAddress);

            long linkCapacity = found ? linkInfo[element.ElementAddress].LinkCapacityL2/1000 : 1;
            double linkDvSwitchBandwidth = found ? linkInfo[element.ElementAddress].LinkReservedBandwidths/1000 : 0;
            double bandwidthOutgoing = ((found ? linkInfo[element.ElementAddress].TotalForwardBandwidthProfile : new BandwidthProfile()).Cir + linkDvSwitchBandwidth) * 100 / linkCapacity;
            double bandwidthIncoming = ((found ? linkInfo[element.ElementAddress].TotalReverseBandwidthProfile : new BandwidthProfile()).Cir + linkDvSwitchBandwidth) * 100 / linkCapacity;
            linkTag.SetBandwidth(Math.Max(bandwidthOutgoing, bandwidthIncoming));
        }

        /// <summary>
        /// Pushes the current thresholds to the tags and redraws them: internal links in the
        /// overview, and in the popup the labels of internal links and of nodes. Each graph is
        /// repainted once after its loop.
        /// </summary>
        private void SetBandwidthLevels()
        {
            foreach (IEdge edge in MyGraphLinkOverview.ItsGraphVM.Edges)   // Iterate the edges of the graph
            {
                var bwTag = edge.Tag as BanwidthOverviewLinkTag;
                if (bwTag != null)
                {
                    var confLink = bwTag.ItsElement as ConfiguredLink;
                    if (confLink != null && !confLink.IsExternalElement)
                    {
                        bwTag.SetBandwidthLevels(greenValue, orangeValue, redValue);
                        bwTag.SetBandwidth();
                    }
                }
            }
            MyGraphLinkOverview.InvalidateDisplays();

            foreach (ILabel label in MyGraphPopupLinkDetail.MyGraphBase.ItsGraphVM.EdgeLabels)
            {
                var bwTag = label.Tag as BanwidthOverviewLinkTag;
                if (bwTag != null)
                {
                    var confLink = bwTag.ItsElement as ConfiguredLink;
                    if (confLink != null && !confLink.IsExternalElement)
                    {
                        bwTag.SetBandwidthLevels(greenValue, orangeValue, redValue);
                        bwTag.SetBandwidth();
                    }

                    if (bwTag.ItsElement is ConfiguredNode)
                    {
                        bwTag.SetBandwidthLevels(greenValue, orangeValue, redValue);
                        bwTag.SetBandwidth();
                    }

                }
            }
            MyGraphPopupLinkDetail.MyGraphBase.InvalidateDisplays();
        }

        /// <summary>
        /// Rejects values under 10 or at or above orange, re-raising the change so the bound
        /// control shows the old value again. Otherwise green is capped at orange - 10. Example
        /// with orange 60: 45 is kept, 55 becomes 50 and 65 is rejected.
        /// </summary>
        public double GreenValue
        {
            get { return greenValue; }
            set
            {
                if (value >= orangeValue || value < 10)
                {
                    OnPropertyChanged("GreenValue");
                    return;
                }
                if (value + 10 <= orangeValue)
                {
                    greenValue = value;
                }
                else
                {
                    greenValue = orangeValue - 10;
                }
                SetBandwidthLevels();
                OnPropertyChanged("GreenValue");
            }
        }

        /// <summary>
        /// Rejects values at or below green or at or above red. Otherwise orange is kept 10 away
        /// from both. Example with green 30 and red 80: 50 stays, 35 becomes 40 and 75 becomes 70.
        /// Because the other setters keep red - green at 20 or more, the two adjustments never
        /// apply together.
        /// </summary>
        public double OrangeValue
        {
            get { return orangeValue; }
            set
            {
                if (value <= greenValue || value >= redValue)
                {
                    OnPropertyChanged("OrangeValue");
                    return;
                }
                if (value - 10 >= greenValue && value + 10 <= redValue)
                {
                orangeValue = value;
                }
                else if (value - 10 < greenValue)
                {
                    orangeValue = greenValue + 10;
                }
                else
                {
                    orangeValue = redValue - 10;

                }
                SetBandwidthLevels();
                OnPropertyChanged("OrangeValue");
            }
        }

        /// <summary>
        /// Rejects values at or below orange; values less than 10 above orange become orange + 10.
        /// Example with orange 60: 65 becomes 70 and 90 is kept. There is no upper limit.
        /// </summary>
        public double RedValue
        {
            get { return redValue; }
            set
            {
                if (value <= orangeValue)
                {
                    OnPropertyChanged("RedValue");
                    return;
                }
                if (value - 10 >= orangeValue)
                {
                    redValue = value;
                }
                else
                {
                    redValue = orangeValue + 10;
                }
                SetBandwidthLevels();
                OnPropertyChanged("RedValue");
            }
        }
        #endregion

        #region RH.ELEMENT PROPERTIES
        /// <summary>
        /// Builds the properties panel from the element's wizard. Without a handler the panel stays
        /// as it is; an external connection clears it. The wizard info is given the element graph
        /// before it builds the control, and the setter disposes the previous control.
        /// </summary>
        private void GetPropertiesControl(ElementGui element, WizardDataHandler handler)
        {
            if (handler == null)
            {
                return;
            }

            if (element.IsExternalElement && element.ElementAddress.AddressType == AddressType.ExternalLanAddress)
            {
                PropertiesControl = null;
                return;
            }
            GuiWizard serviceWizard;
            if (GetGuiWizard(element.ElementAddress, out serviceWizard))
            {
                var serviceWizardInfo = serviceWizard.GetWizardInfo() as IWizardToMiniAppInfo;
                if (serviceWizardInfo != null)
                {
                    serviceWizardInfo.GraphBaseVM = MyGraphElement;
                    // Synchronously runs an empty action at Background priority, which lets queued
                    // dispatcher work of higher priority run before the panel is built.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(() => { return; }), System.Windows.Threading.DispatcherPriority.Background);
                    PropertiesControl = serviceWizardInfo.GetPropertiesControl(handler.WizardData);
                }
            }

        }

        /// <summary>
        /// Element Selection Methods
        /// </summary>
        /// <param name="element"></param>
        private void ElementSelected(IElement element)
        {
            // Stored for every element, even types that match no branch below; for those nothing
            // else changes. Each matching branch first clears the previous selection and empties
            // the element graph through ClearElementSelection, then highlights the row, records
            // the element and redraws the overview for it.
            selectedElement = element;
            var connection1 = element as Connection;
            var service = element as Service;
            var configLink = element as ConfiguredLink;
            if (connection1 != null)
            {
                ClearElementSelection(element);
                if (connectionRowTag.ContainsKey(element))
                {
                    connectionRowTag[element].RowHighlighted = true;
                }
                connectionSelected = element;
                var connDataHandler = connection1.GetDatahandler() as ConnectionWizardDataHandler;

                // A connection whose data handler lists exactly one link that is external counts
                // as auto-created, which disables modify and delete.
                if (connDataHandler != null && connDataHandler.XTRANConnectionInfo !=null && connDataHandler.XTRANConnectionInfo.ConnLinks.Count == 1)
                {
                    ConfiguredLink link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(connDataHandler.XTRANConnectionInfo.ConnLinks[0]);
                    if (link.IsExternalElement)
                    {
                        autoCreatedConnection = true;
                    }
                }
                ShowElementOnLinkOverviewGraph(element);
                GetPropertiesControl(connection1, connection1.GetDatahandler());
                // Connections and services switch to the element view; links switch back to the
                // link view.
                LinkVisible = false;
            }
            else if (service != null)
            {
                ClearElementSelection(element);
                if (serviceRowTag.ContainsKey(element))
                {
                    serviceRowTag[element].RowHighlighted = true;
                }
                serviceSelected = element;
                ShowElementOnLinkOverviewGraph(element);
                GetPropertiesControl(service, service.GetDatahandler());
                LinkVisible = false;
            }
            else if (configLink != null)
            {
                ClearElementSelection(element);
                if (linkRowTag.ContainsKey(element))
                {
                    linkRowTag[element].RowHighlighted = true;
                }
                linkSelected = element;
                // The link table's selection collection is rebuilt to hold only this link's row,
                // when it has one.
                LinkElementsSelection.Clear();
                if (linkRowTag.ContainsKey(element))
                {
                    LinkElementsSelection.Add((LinkRowTag)linkRowTag[element]);
                }
                MyGraphLinkOverviewHighlight(configLink, true);
                if (!configLink.IsExternalElement)
                {
                    // Internal links get a popup drawn from the current usage data and fresh
                    // thresholds; external links leave the popup empty.
                    MyGraphPopupLinkDetail.Draw(configLink, wizardDataDetailedLinkUsage);
                    SetBandwidthLevels();
                }
                else
                {
                    MyGraphPopupLinkDetail.MyGraphBase.RemoveGraphModel();
                }
                
                ShowElementOnLinkOverviewGraph(element);
                PropertiesControl = null;
                LinkVisible = true;
                MyGraphBase.ZoomInOnElement(configLink);
            }
        }

        /// <summary>
        /// Draws the connection's wizard graph into the element graph, without extra labels. It
        /// does nothing while the element graph is hidden or has no control. Assigning MiniAppInfo
        /// disposes the previous wizard info.
        /// </summary>
        private void DrawMyGraphElement(Connection conn)
        {
            if (!MyGraphElementVisible)
            {
                return;
            }
            if (MyGraphElement.ItsGraphControl == null)
            {
                return;
            }
            GuiWizard conWizard;
            if (GetGuiWizard(conn.ElementAddress, out conWizard))
            {
                MiniAppInfo = conWizard.GetWizardInfo() as IWizardToMiniAppInfo;
                if (MiniAppInfo != null && conn.GetItsWizardData() != null)
                {
                    MiniAppInfo.AddExtraLabels = false;
                    MiniAppInfo.RetrieveGraph(MyGraphElement, conn.GetItsWizardData());
                }
            }
        }

        /// <summary>
        /// Same as the connection overload, and then adds service-specific information to the
        /// drawing through IServiceWizardToMiniAppInfo.
        /// </summary>
        private void DrawMyGraphElement(Service service)
        {
            if (!MyGraphElementVisible)
            {
                return;
            }
            if (MyGraphElement.ItsGraphControl == null)
            {
                return;
            }
            GuiWizard serviceWizard;
            if (GetGuiWizard(service.ElementAddress, out serviceWizard))
            {
                MiniAppInfo = serviceWizard.GetWizardInfo() as IWizardToMiniAppInfo;
                if (MiniAppInfo != null && service.GetItsWizardData() != null)
                {
                    MiniAppInfo.RetrieveGraph(MyGraphElement, service.GetItsWizardData());
                    var serviceInfo = MiniAppInfo as IServiceWizardToMiniAppInfo;
                    serviceInfo.AddInfoToElement(service);
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds or removes the highlight on a link's bandwidth label, not on its edge. The
        /// selection model check avoids adding the same highlight twice or removing one that is
        /// absent. Only items tagged DefaultLinkTag that have a label are affected.
        /// </summary>
        private void MyGraphLinkOverviewHighlight(IElement link, bool highlight)
        {
            if (MyGraphElement.ItsGraphControl == null)
            {
                return;
            }
            IModelItem item = null;
            if (MyGraphLinkOverview.GetElementFromGraph(link, ref item))
            {
                var tag = item.Tag as DefaultLinkTag;
                if (tag != null)
                {
                    if (linkBwLabels.ContainsKey(link))
                    {
                        if (highlight)
                        {
                            if (!MyGraphLinkOverview.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(linkBwLabels[link]))
                            {
                                MyGraphLinkOverview.ItsGraphControl.HighlightPaintManager.AddHighlight(linkBwLabels[link]);
                            }
                        }
                        else
                        {
                            if (MyGraphLinkOverview.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(linkBwLabels[link]))
                            {
                                MyGraphLinkOverview.ItsGraphControl.HighlightPaintManager.RemoveHighlight(linkBwLabels[link]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes row highlights and the link label highlight, resets autoCreatedConnection,
        /// disposes the wizard info when a service was selected, and empties all three table
        /// selections. The element graph model is removed only when an element is passed in.
        /// </summary>
        private void ClearElementSelection(IElement element = null)
        {
            if (linkSelected != null)
            {
                if (linkRowTag.ContainsKey(linkSelected))
                {
                    linkRowTag[linkSelected].RowHighlighted = false;
                }
                MyGraphLinkOverviewHighlight(linkSelected, false);
                linkSelected = null;
            }
            if (connectionSelected != null)
            {
                if (connectionRowTag.ContainsKey(connectionSelected))
                {
                    connectionRowTag[connectionSelected].RowHighlighted = false;
                }
                connectionSelected = null;
                autoCreatedConnection = false;
            }
            if (serviceSelected != null)
            {
                if (serviceRowTag.ContainsKey(serviceSelected))
                {
                    serviceRowTag[serviceSelected].RowHighlighted = false;
                }
                if (MiniAppInfo != null)
                {
                    (MiniAppInfo as IDisposable)?.Dispose();
                }
                serviceSelected = null;
            }
            LinkElementsSelection.Clear();
            AllConnectionsSelection.Clear();
            AllServicesSelection.Clear();

            if (element != null)
            {
                MyGraphElement.RemoveGraphModel();
            }
        }

        #region DELEGATES


        /// <summary>
        /// Typed delegates that Dispatcher.BeginInvoke needs. The cast also picks the two-argument
        /// ElementNameChanged overload over the one-argument one.
        /// </summary>
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        private delegate void UpdateElementDelegate(IElement parent, IElement child);

        private delegate void Property_ChangedDelegate(object sender, EventArgs e);

        #endregion
    }
}
