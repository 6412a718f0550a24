/*
 * Lets the user pick a source node and a destination node of the selected service, from a table or
 * by clicking the graph, then finds the routes between them and picks one; the selection is
 * written into the assurance's measurement config data, cast to T. LoadPage rebuilds the node
 * table when the service has changed, and the graph's InitGraphModelDone handler draws the graph
 * and restricts interaction to node clicks. Row commands and graph clicks go through
 * ElementSelected, then CheckValidNodeSelectionAndFindRoute, which either shows a message and
 * deletes the routes or runs a wizard step to list them. These methods share nodeSelected, the two
 * row-tag dictionaries, routeSelectedIndex, isValid and pageMessage. The two closed subclasses at
 * the end bind T to the Lm and Dm config types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.LmDmWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using yWorks.Canvas;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Model;
using DevExpress.Xpf.Core;
using BELROBEX.IocContainer;

namespace BELROBEX.Gui.LmDmAssurance
    {
    // In order to be able to use the same Gui for both Lm and Dm; page widgets bound to properties in some single class, in that
    // case WizardSelectNodePageVM class; some members are defined in Network Monitor MeasurementConfigData, for some logical
    // reason it is decided to not contain both LI and DM configuration data in one measurement config data class; so generic 
    // type T is used, there related specific settings are got/set from/to measurement config data.
    public class WizardSelectNodePageVM<T> : AssuranceBasePageViewModel where T : ILmDmMeasurementConfigData
        {
        #region Private members
        /// <summary>
        /// Element currently highlighted by follow-me; it is replaced by the value that
        /// ElementFollowMe returns and reset to null by ClearElementFollowMe.
        /// </summary>
        IElement nodeFollowMe;
        ElementRowTag nodeRowFollowMe;
        /// <summary>
        /// Maps each node shown in the node table to its row; most lookups check ContainsKey first,
        /// and its keys are the nodes passed to NodesSelectable when the graph model is ready.
        /// </summary>
        Dictionary<IElement, ElementRowTag> nodeRowTags = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Key into routeRowTags of the chosen route, or -1 when no route is chosen;
        /// SetMeasurementParameters copies a route only when this is not -1.
        /// </summary>
        int routeSelectedIndex;
        /// <summary>
        /// Service whose nodes fill the table; LoadPage compares it with the config data's service
        /// to decide whether to rebuild the page.
        /// </summary>
        GUIModel.Service selectedService;
        /// <summary>
        /// Route rows keyed by the 0-based index that GetAllPathsBetweenNodes assigns in
        /// PossibleRoutes order.
        /// </summary>
        Dictionary<int, LmDmRouteRowTag> routeRowTags = new Dictionary<int, LmDmRouteRowTag>();
        LmDmRouteRowTag routeRowFollowMe;
        /// <summary>
        /// Selected nodes in the order they were selected, never more than two because
        /// ElementSelected refuses a third; CheckAddNodeSelection reads entry 0 to choose the
        /// second node's role.
        /// </summary>
        List<IElement> nodeSelected = new List<IElement>();

        /// <summary>
        /// IsValid and PageMessage return these two fields; every selection step sets them again.
        /// </summary>
        bool isValid;
        string pageMessage; 
        /// <summary>
        /// Draws the service, route and source/destination icons on MyGraphBase, using the config
        /// data handed to it in the constructor.
        /// </summary>
        ILmDmGraph lmDmGraph;

        ICommand selectNodeCommand;
        ICommand sourceDestCommand;
        ICommand selectRouteCommand;
        ICommand editModeCommand;
        ICommand layoutGraphCommand; 
        #endregion Private members

        #region Properties
        /// <summary>
        /// Same instance as MyGraphNodeSelection, under a second name used when talking to
        /// lmDmGraph and the follow-me helpers.
        /// </summary>
        public IGraphDefaultLayer MyGraphBase { get { return MyGraphNodeSelection; } }
        public IGraphDefaultLayer MyGraphNodeSelection { get; private set; }

        public ObservableCollection<AssuranceNodeRowTag> NodeElements { get; private set; }
        public ObservableCollection<AssuranceNodeRowTag> NodeElementsSelection { get; set; }

        /// <summary>
        /// Setting a row highlights its element in the graph through SetElementFollowMe without
        /// selecting it; a null row only clears NodeElementsSelection.
        /// </summary>
        public ElementRowTag NodeRowFollowMe
            {
            get { return nodeRowFollowMe; }
            set
                {
                nodeRowFollowMe = value;
                if (nodeRowFollowMe != null)
                    {
                    SetElementFollowMe(nodeRowFollowMe.ItsElement);
                    }
                NodeElementsSelection.Clear();
                }
            }

        public ObservableCollection<LmDmRouteRowTag> Routes { get; private set; }
        public ObservableCollection<LmDmRouteRowTag> RoutesSelection { get; set; }
        public LmDmRouteRowTag RouteRowFollowMe
            {
            get { return routeRowFollowMe; }
            set
                {
                // Setting the already highlighted row again toggles it off: the row and its graph
                // route lose the highlight and nothing is followed. With a different row the
                // previous highlight is dropped first, so at most one route is highlighted.
                if (routeRowFollowMe != null && routeRowFollowMe.Index == value.Index)
                    {// can be toggled, if same then just toggle off; at least one must have been selected
                    routeRowFollowMe.RowHighlighted = false;

                    lmDmGraph.RouteFollowMe(routeRowFollowMe.RouteInfo, false);

                    routeRowFollowMe = null;
                    RoutesSelection.Clear();
                    }
                else
                    {// if previously selected a node in table, set all others not selected and scroll into view
                    // A previous row is only present when a different one is being highlighted;
                    // both the row flag and the graph route are turned off before the switch.
                    if (routeRowFollowMe != null)
                        {// commit off previous
                        routeRowFollowMe.RowHighlighted = false;
                        lmDmGraph.RouteFollowMe(routeRowFollowMe.RouteInfo, false);
                        }

                    routeRowFollowMe = value;
                    routeRowFollowMe.RowHighlighted = true;
                    lmDmGraph.RouteFollowMe(routeRowFollowMe.RouteInfo, true);

                    RoutesSelection.Clear();
                    }
                }
            }

        #endregion Properties

        // NodeRowTag Command
        // Node table double click - elements selection; automatically sets SourceDest
        // Node table radio button - set source or destination
        // LspRowTag Command
        #region Constructor
        public WizardSelectNodePageVM(IGuiAssurance gAss) : base(gAss)
            {
            // The graph layer comes from the container with folding enabled; it must exist before
            // lmDmGraph is created because lmDmGraph receives it as "graphBase".
            MyGraphNodeSelection = IoContainer.Container.GetInstanceOf<IGraphDefaultLayer>(
                new Dictionary<string, object> { { "foldingEnabled", true } });
            // Graph setup is deferred to this handler, since input modes and drawing need the
            // graph model to be initialised.
            MyGraphNodeSelection.InitGraphModelDone += NodeSelectionGraph_InitGraphModelDone;

            // The (T)(object) cast throws InvalidCastException when the assurance's config data is
            // not a T, so each subclass must run with the matching Lm or Dm config data.
            lmDmGraph = IoContainer.Container.GetInstanceOf<ILmDmGraph>(new Dictionary<string, object>
                { {"graphBase", MyGraphBase},
                  {"configData", (T)(object)ItsGuiAssurance.MeasurementConfigData}
                });

            // interactions
            ConfigureInteraction();

            InitTables();

            // must set IsCustomPage = true, to prevent ...
            // step over first page
            IsCustomPage = true;
            // This page moves on to the next wizard page.
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
            }

        /// <summary>
        /// Unhooks the handlers attached in the constructor and in ConfigureInteraction, then
        /// disposes the graph; any failure is only logged as a warning, so disposal never throws.
        /// </summary>
        protected override void OnDispose()
            {
            try
                {
                MyGraphNodeSelection.InitGraphModelDone -= NodeSelectionGraph_InitGraphModelDone;
                MyGraphNodeSelection.EditorInputMode.ItemClicked -= EditorInputMode_ItemClicked;
                MyGraphNodeSelection.Dispose();
                }
            catch (Exception ex)
                {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, ex);
                }
            }

        /// <summary>
        /// Order matters: edit-mode limits are set before the editor input mode is added, and nodes
        /// are made selectable only after DrawInitGraph has drawn them. Errors are shown in a
        /// message box and logged, not rethrown.
        /// </summary>
        void NodeSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
            {
            try
                {
                EditModeCommandExecute();
                MyGraphNodeSelection.ItsGraphControl.InputModes.Add(MyGraphNodeSelection.EditorInputMode);

                lmDmGraph.DrawInitGraph();
                lmDmGraph.NodesSelectable(nodeRowTags.Keys.ToList());
                lmDmGraph.AddMeasurementInfo();
                }
            catch (Exception ex)
                {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
                }
            }

        /// <summary>
        /// Clicks on edges or other items, and nodes whose tag is not a ModelItemTag with an
        /// element, are ignored. ElementSelected returns false when a third node is refused, and
        /// then no validation runs.
        /// </summary>
        void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
            {
            try
                {
                // Look for clicked node
                INode node = e.Item as INode;
                if (node == null)
                    {
                    return;
                    }
                ModelItemTag tag = node.Tag as ModelItemTag;
                if (tag == null || tag.ItsElement == null)
                    {
                    return;
                    }
                if (ElementSelected(tag.ItsElement))
                    {
                    CheckValidNodeSelectionAndFindRoute();
                    }
                }
            catch (Exception ex)
                {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Selection_ItemSelected error: {0}", ex);
                }
            }

        #endregion Constructor

        #region Wizard Interface Members
        public override string DisplayName
            {
            get { return GuiTranslation.Translate("TitleWizardAssuranceSelectNodes", ModuleType.NetworkMonitor); }
            }

        public override bool IsValid()
            {
            return isValid;
            }

        /// <summary>
        /// An empty string is returned whenever the page is valid, even if a message is still
        /// stored.
        /// </summary>
        public override string PageMessage()
            {
            if (!isValid)
                return pageMessage;
            return string.Empty;
            }

        public override bool IsSuccess()
            {
            return true;
            }

        // if service selection changed then reload
        public override void LoadPage()
            {
            // Role labels are stored on the row type statically on every load; position 0 is
            // source and 1 is destination, matching the SourceDestIndex values used below.
            AssuranceNodeRowTag.SourceDestSelection = new List<string>
                {
                GuiTranslation.Translate("AssuranceWizardSourceNode", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("AssuranceWizardDestNode", ModuleType.NetworkMonitor)
                };

            // When the service has not changed, the earlier node and route selection is kept as it
            // is.
            if (selectedService == ((ILmDmMeasurementConfigData)ItsGuiAssurance.MeasurementConfigData).SelectedService)
                return;

            selectedService = ((ILmDmMeasurementConfigData)ItsGuiAssurance.MeasurementConfigData).SelectedService;

            // A new service invalidates the earlier choice: no nodes, no route (-1), and the page
            // is invalid until two nodes and a route are chosen.
            nodeSelected.Clear();
            routeSelectedIndex = -1;
            isValid = false;

            FillNodeTable();
            }

        public override void PageLoaded()
            {
            // Clears any wait cursor set while the page was loading.
            Mouse.OverrideCursor = null;
            }

        // made within WizardVM
        public override void NextPage()
            {
            // Both NextPage and PrevPage write the current choice into the config data, so going
            // back keeps it too.
            SetMeasurementParameters();
            }

        // made within WizardVM
        public override void PrevPage()
            {
            SetMeasurementParameters();
            }

        public override bool IsPreviousPageValid()
            {
            return true;
            }

        /// <summary>
        /// The collections are created once; later code only clears and refills them, so bound
        /// views keep the same instances.
        /// </summary>
        void InitTables()
            {
            NodeElements = new ObservableCollection<AssuranceNodeRowTag>();
            NodeElementsSelection = new ObservableCollection<AssuranceNodeRowTag>();
            Routes = new ObservableCollection<LmDmRouteRowTag>();
            RoutesSelection = new ObservableCollection<LmDmRouteRowTag>();
            }
        #endregion Wizard Interface Members

        #region Buttons
        public ICommand SelectNodeCommand
            {// should both fill element in tag as well highlight table row
            get
                {
                // Created on first use and cached; the same command instance is handed to every
                // node row.
                return selectNodeCommand ?? (selectNodeCommand = new RelayCommand<object>(param =>
                {
                    SelectNodeCommandExecute(param);
                }
                ));
                }
            }

        /// <summary>
        /// Path for a click on a node row. Only when ElementSelected accepts the toggle is the
        /// element followed, without clearing the current highlight, and the selection checked
        /// again.
        /// </summary>
        void SelectNodeCommandExecute(object param)
            {
            if (!(param is ElementRowTag))
                {// should not happen
                return;
                }
            var assuranceElemRowTag = param as ElementRowTag;
            if (assuranceElemRowTag.ItsElement == null)
                {// should not happen
                return;
                }
            if (ElementSelected(assuranceElemRowTag.ItsElement))
                {// do validations
                SetElementFollowMe(assuranceElemRowTag.ItsElement, false);
                CheckValidNodeSelectionAndFindRoute();
                }
            }

        public ICommand SourceDestCommand
            {
            get
                {
                return sourceDestCommand ?? (sourceDestCommand = new RelayCommand<object>(param =>
                {
                    SourceDestCommandExecute(param);
                }
                ));
                }
            }

        /// <summary>
        /// Runs when a row's source/destination choice is used; the selection is checked again and
        /// the element's icon is redrawn from the row's current SourceDestIndex.
        /// </summary>
        void SourceDestCommandExecute(object param)
            {
            if (!(param is AssuranceNodeRowTag))
                {// should not happen
                return;
                }
            AssuranceNodeRowTag assuranceNodeRowTag = param as AssuranceNodeRowTag;
            if (assuranceNodeRowTag.ItsElement == null)
                {// should not happen
                return;
                }
            CheckValidNodeSelectionAndFindRoute();
            // icon is drawn both for highlighter and selection/marquee
            lmDmGraph.RemoveSourceDestIcon(assuranceNodeRowTag.ItsElement);
            lmDmGraph.AddSourceDestIcon(assuranceNodeRowTag.ItsElement, assuranceNodeRowTag.SourceDestIndex);
            }

        public ICommand SelectRouteCommand
            {
            get
                {
                return selectRouteCommand ?? (selectRouteCommand = new RelayCommand<object>(param =>
                {
                    SelectRouteCommandExecute(param);
                }
                ));
                }
            }

        /// <summary>
        /// ClearAllRoutes sets routeSelectedIndex to -1 first, so RouteSelected always takes its
        /// select branch here; for example, with route 2 chosen, clicking route 2 again leaves it
        /// chosen and the page valid.
        /// </summary>
        void SelectRouteCommandExecute(object param)
            {
            if (!(param is LmDmRouteRowTag))
                {// should not happen
                return;
                }
            LmDmRouteRowTag routeRowTag = param as LmDmRouteRowTag;

            // only one can be selected at a time, so deselect all
            ClearAllRoutes();
            RouteSelected(routeRowTag);
            }

        public ICommand EditModeCommand
            {
            get
                {
                return editModeCommand ?? (editModeCommand = new RelayCommand<object>(
                           param => { EditModeCommandExecute(); }
                           )
                       );
                }
            }

        // only element selection enabled
        void EditModeCommandExecute()
            {
            MyGraphNodeSelection.EditIsChecked = true;
            MyGraphNodeSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphNodeSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            MyGraphNodeSelection.ViewerInputMode.MoveViewportInputMode.Enabled = false;
            MyGraphNodeSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphNodeSelection.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            MyGraphNodeSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;
            MyGraphNodeSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
            }

        public ICommand LayoutGraphCommand
            {
            get
                {
                return layoutGraphCommand ?? (layoutGraphCommand = new RelayCommand<object>(
                           param => { LayoutGraphCommandExecute(); }
                           )
                       );
                }
            }

        void LayoutGraphCommandExecute()
            {
            lmDmGraph.Layout();
            }
        #endregion Buttons

        #region Private functions

        /// <summary>
        /// ItemClicked is subscribed here and unsubscribed in OnDispose.
        /// </summary>
        void ConfigureInteraction()
            {
            MyGraphNodeSelection.EditModeCommand = EditModeCommand;

            MyGraphNodeSelection.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
            }

        /// <summary>
        /// Set by WizardPageSelectService
        /// </summary>
        internal GUIModel.Service SelectedService
            {
            get { return selectedService; }
            set { selectedService = value; }
            }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on an element that is already present;
        /// FillNodeTable checks ContainsKey before calling this.
        /// </summary>
        internal void AddNodeToTable(IElement element)
            {
            var nodeRowTag = new AssuranceNodeRowTag(element, SelectNodeCommand, SourceDestCommand);
            NodeElements.Add(nodeRowTag);
            nodeRowTags.Add(element, nodeRowTag);
            }

        internal ElementRowTag GetNodeRowTag(IElement element)
            {
            if (nodeRowTags.ContainsKey(element))
                return nodeRowTags[element];
            return null;
            }

        /// <summary>
        /// The label shows the index plus one, so route 0 appears as number 1, while the row and
        /// the dictionary keep the 0-based index.
        /// </summary>
        internal void AddRouteToTable(int index, RouteBetweenNodes route)
            {
            // if there are more than one route, display about all of them, for example graph must be illustrated according
            // selected; site to site should be client-side-LSP-server-side
            LmDmRouteRowTag rowTag = new LmDmRouteRowTag(GuiTranslation.Translate("LmDmPossibleRoute", ModuleType.NetworkMonitor) + " " + (index+1),
                index, route);
            rowTag.SelectCommand = SelectRouteCommand;
            Routes.Add(rowTag);
            // Add throws on a duplicate index; GetAllPathsBetweenNodes clears routeRowTags before
            // refilling.
            routeRowTags.Add(index, rowTag);
            }

        internal LmDmRouteRowTag GetRouteRowTag(int index)
            {
            if (routeRowTags.ContainsKey(index))
                return routeRowTags[index];
            return null;
            }

        /// <summary>
        /// A node is listed only when it both owns one of the service's selected ports and is an
        /// edge node of one of the service's used connections. With no service the old table stays;
        /// once cleared, any failed lookup below leaves the table empty.
        /// </summary>
        void FillNodeTable()
            {
            if (selectedService == null)
                {
                return;
                }
            NodeElements.Clear();
            nodeRowTags.Clear();
            // The service wizard is looked up by the runtime type name of the service object.
            GuiWizard guiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(selectedService.GetType().Name);
            if (guiWizard == null)
                {
                return;
                }
            IWizardToModelInfo serviceWizard = guiWizard.GetWizardInfo() as IWizardToModelInfo;
            if (serviceWizard == null)
                {
                return;
                }
            ServiceWizardDataHandler dataHandler = selectedService.GetDatahandler(false) as ServiceWizardDataHandler;
            if (dataHandler == null)
                {// not selected nodes
                return;
                }
            // Distinct nodes that own the service's selected ports; ports not found in the
            // configured model are skipped.
            List<IElement> nodes = new List<IElement>();
            foreach (Address address in dataHandler.SelectedPorts)
                {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(address);
                if (port == null)
                    {
                    continue;
                    }
                IElement node = port.GetNode();
                if (!nodes.Contains(node))
                    {
                    nodes.Add(node);
                    }
                }
            List<Connection> connections = serviceWizard.GetUsedConnectionsForService((WCFWizardData)selectedService.GetItsWizardData());
            foreach (Connection connection in connections)
                {
                if (connection.ConnectionInfoFromDataHandler != null)
                    {
                    foreach (Address address in connection.ConnectionInfoFromDataHandler.ConnEdgeNodes)
                        {
                        ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                        if (node != null && nodes.Contains(node))
                            {// element exist in configuration and configured; may need to handle also sim and construction
                            if (!nodeRowTags.ContainsKey(node))
                                {
                                AddNodeToTable(node);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Builds a fresh data handler with the service and the roles taken from the rows (0
        /// source, 1 destination, -1 ignored), runs wizard step 3 in the model and loads the
        /// result. On failure the first error is logged and the route table is left unchanged; on
        /// success it is rebuilt from PossibleRoutes.
        /// </summary>
        void GetAllPathsBetweenNodes()
            {
            MethodResult result = new MethodResult(MethodResult.OK);
            LmDmDataHandler dataHandler = new LmDmDataHandler(typeof(BELROBEX.LmDmWizard.LmDmWizard).Name);
            dataHandler.Service = (selectedService == null ? null : selectedService.ElementAddress);
            foreach (IElement item in nodeSelected)
                {
                if (nodeRowTags.ContainsKey(item))
                    {
                    if ((nodeRowTags[item] as AssuranceNodeRowTag).SourceDestIndex == 0)
                        {
                        dataHandler.SourceNode = item.ElementAddress;
                        }
                    else if ((nodeRowTags[item] as AssuranceNodeRowTag).SourceDestIndex == 1)
                        {
                        dataHandler.DestinationNode = item.ElementAddress;
                        }
                    }
                }
            dataHandler.WizardData.WizardStep = 3;
            WCFWizardData wizData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);
            if (!result.Success)
                {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "LmDmWizard GetAllPathsBetweenNodes step failure: {0}.", result.Errors[0].ErrorText);
                return;
                }
            dataHandler.LoadWizardData(wizData);
            Routes.Clear();
            routeRowTags.Clear();
            int i = 0;
            foreach (RouteBetweenNodes route in dataHandler.PossibleRoutes)
                {
                AddRouteToTable(i, route);
                i++;
                }
            }

        /// <summary>
        /// Toggles one element and returns true, except when two other nodes are already selected,
        /// where it returns false. Example: with A and B selected, C is refused and its row
        /// unchecked; clicking A deselects it, leaving one node. A graph node with no table row is
        /// not added but still returns true.
        /// </summary>
        bool ElementSelected(IElement element)
            {
            if (!nodeSelected.Contains(element) && nodeSelected.Count == 2)
                {// two nodes already selected, not valid with a third
                if (nodeRowTags.ContainsKey(element))
                    {
                    // The refused element's row is set back to unselected so the table does not
                    // show a third selection.
                    nodeRowTags[element].ElementSelected = false;
                    }
                return false;
                }

            if (nodeSelected.Contains(element))
                {// deselect
                if (nodeRowTags.ContainsKey(element))
                    {
                    nodeRowTags[element].ElementSelected = false;
                    CheckRemoveNodeSelection(nodeRowTags[element] as AssuranceNodeRowTag);
                    }
                // On deselect the graph selection is removed even when the element has no row.
                element.SetElementSelection(MyGraphNodeSelection, false);
                nodeSelected.Remove(element);
                }
            else
                {// select
                if (nodeRowTags.ContainsKey(element))
                    {
                    nodeRowTags[element].ElementSelected = true;
                    CheckAddNodeSelection(nodeRowTags[element] as AssuranceNodeRowTag);
                    // The role is assigned before the element joins nodeSelected, because
                    // CheckAddNodeSelection counts only the nodes selected earlier.
                    element.SetElementSelection(MyGraphNodeSelection, true);
                    nodeSelected.Add(element);
                    }
                }
            // Repaints the graph so selection changes show at once.
            if (MyGraphNodeSelection.ItsGraphControl != null)
                MyGraphNodeSelection.ItsGraphControl.InvalidateVisual();
            return true;
            }

        /// <summary>
        /// Selecting the current index deselects it and leaves the page invalid with a prompt to
        /// pick a route; any other row becomes the chosen route, is marked in the graph and makes
        /// the page valid.
        /// </summary>
        void RouteSelected(LmDmRouteRowTag rowTag)
            {
            if (routeSelectedIndex == rowTag.Index)
                {// unselect
                rowTag.ElementSelected = false;
                routeSelectedIndex = -1;
                isValid = false;
                pageMessage = GuiTranslation.Translate("AssuranceWizardSelectLsp", ModuleType.NetworkMonitor);
                }
            else
                {// select
                rowTag.ElementSelected = true;
                lmDmGraph.RouteSelected(rowTag.RouteInfo, true);
                routeSelectedIndex = rowTag.Index;
                isValid = true;
                pageMessage = string.Empty;
                }
            }

        /// <summary>
        /// Resets route state while keeping the rows: the page becomes invalid, the follow-me
        /// highlight is dropped, no route is chosen, and every row and graph route is unmarked.
        /// </summary>
        void ClearAllRoutes()
            {
            isValid = false;
            if (routeRowFollowMe != null)
                {
                routeRowFollowMe.RowHighlighted = false;
                lmDmGraph.RouteFollowMe(routeRowFollowMe.RouteInfo, false);
                routeRowFollowMe = null;
                }
            routeSelectedIndex = -1;
            foreach (LmDmRouteRowTag lspRowTag in Routes)
                {
                lspRowTag.ElementSelected = false;
                lmDmGraph.RouteSelected(lspRowTag.RouteInfo, false);
                }
            }

        /// <summary>
        /// Like ClearAllRoutes, but also empties the route table and its dictionary.
        /// </summary>
        void DeleteAllRoutes()
            {
            ClearAllRoutes();
            Routes.Clear();
            routeRowTags.Clear();
            }

        /// <summary>
        /// Called before the element is added, so nodeSelected.Count is the number already
        /// selected. With none, the node becomes source (0). With one, it takes the opposite role
        /// of that node; for example, if the first was switched to destination (1), the new one
        /// becomes source (0).
        /// </summary>
        void CheckAddNodeSelection(AssuranceNodeRowTag nodeRowTag)
            {
            if (nodeRowTag == null)
                {
                return;
                }
            if (nodeSelected.Count != 1)
                {// first node selected; default is index = 0, source
                nodeRowTag.SourceDestIndex = 0;
                }
            else if ((nodeSelected.Count == 1) && nodeRowTags.ContainsKey(nodeSelected[0]))
                {
                AssuranceNodeRowTag tag = nodeRowTags[nodeSelected[0]] as AssuranceNodeRowTag;
                if (tag != null)
                    {// second node selected; set it as destination
                    if (tag.SourceDestIndex == 0)
                        nodeRowTag.SourceDestIndex = 1; // destination
                    else
                        nodeRowTag.SourceDestIndex = 0; // source
                    }
                }
            // icon is drawn both for highlighter and selection/marquee
            lmDmGraph.AddSourceDestIcon(nodeRowTag.ItsElement, nodeRowTag.SourceDestIndex);
            }

        /// <summary>
        /// Index -1 means no role; such rows are skipped when source and destination are copied
        /// out.
        /// </summary>
        void CheckRemoveNodeSelection(AssuranceNodeRowTag nodeRowTag)
            {
            if (nodeRowTag == null)
                {
                return;
                }
            nodeRowTag.SourceDestIndex = -1;
            // icon is drawn both for highlighter and selection/marquee
            lmDmGraph.RemoveSourceDestIcon(nodeRowTag.ItsElement);
            }

        /// <summary>
        /// A non-empty pageMessage means the selection is unusable. Fewer than two nodes or two
        /// nodes with the same role delete all routes. Otherwise routes are fetched: exactly one is
        /// chosen automatically and makes the page valid, while zero or several leave the page
        /// invalid with a prompt to pick a route.
        /// </summary>
        void CheckValidNodeSelectionAndFindRoute()
            {
            pageMessage = string.Empty;
            if (nodeSelected.Count == 2)
                {// two nodes selected; ensured correct types
                // If either selected node lacks a row, no message is set and route search still
                // runs.
                if (nodeRowTags.ContainsKey(nodeSelected[0]) && nodeRowTags.ContainsKey(nodeSelected[1]))
                    {
                    AssuranceNodeRowTag tag0 = nodeRowTags[nodeSelected[0]] as AssuranceNodeRowTag;
                    AssuranceNodeRowTag tag1 = nodeRowTags[nodeSelected[1]] as AssuranceNodeRowTag;
                    if (tag0 != null && tag1 != null)
                        {
                        if (tag0.SourceDestIndex == 0 && tag1.SourceDestIndex == 0)
                            {
                            pageMessage = GuiTranslation.Translate("AssuranceWizardSelectADestNode", ModuleType.NetworkMonitor);
                            }
                        if (tag0.SourceDestIndex == 1 && tag1.SourceDestIndex == 1)
                            {
                            pageMessage = GuiTranslation.Translate("AssuranceWizardSelectASourceNode", ModuleType.NetworkMonitor);
                            }
                        }
                    }
                }
            else
                {
                pageMessage = GuiTranslation.Translate("AssuranceWizardSelectTwoNodes", ModuleType.NetworkMonitor);
                }
            // Clearing the routes here keeps a stale route from staying chosen after the node
            // selection becomes invalid.
            if (!string.IsNullOrEmpty(pageMessage))
                {// If not all validations counted for above when chosen, clear all and show message;
                // done in here at once, otherwise could block HandleGuiChanges.
                isValid = false;
                DeleteAllRoutes();
                return;
                }
            // else validations OK then run wizard step to find valid ales between selected nodes
            GetAllPathsBetweenNodes();
            if (Routes.Count == 1)
                {// if one route between nodes then set valid already at this point
                // ClearAllRoutes resets routeSelectedIndex to -1, so RouteSelected then selects
                // route 0 rather than toggling it off.
                ClearAllRoutes();
                RouteSelected(Routes[0]);
                isValid = true;
                pageMessage = string.Empty;
                }
            else
                {
                pageMessage = GuiTranslation.Translate("AssuranceWizardSelectLsp", ModuleType.NetworkMonitor);
                isValid = false;
                }
            }

        /// <summary>
        /// Source, destination and route are reset to null first so that values from an earlier
        /// choice never remain; then they are set again from the row roles and from the chosen
        /// route, if its index is still in the table.
        /// </summary>
        void SetMeasurementParameters()
            {
            T configData = (T)(object)ItsGuiAssurance.MeasurementConfigData;
            configData.SelectedService = selectedService;
            // The config data is fetched and cast again before each assignment, so each write goes
            // to the object the assurance currently holds.
            configData = (T)(object)ItsGuiAssurance.MeasurementConfigData;
            configData.SourceNode = null;
            configData = (T)(object)ItsGuiAssurance.MeasurementConfigData;
            configData.DestNode = null;
            configData = (T)(object)ItsGuiAssurance.MeasurementConfigData;
            configData.SetRoute(null);

            foreach (IElement node in nodeSelected)
                {
                if (nodeRowTags.ContainsKey(node))
                    {
                    if ((nodeRowTags[node] as AssuranceNodeRowTag).SourceDestIndex == 0)
                        {
                        configData = (T)(object)ItsGuiAssurance.MeasurementConfigData;
                        configData.SourceNode = node;
                        }
                    else if ((nodeRowTags[node] as AssuranceNodeRowTag).SourceDestIndex == 1)
                        {
                        configData = (T)(object)ItsGuiAssurance.MeasurementConfigData;
                        configData.DestNode = node;
                        }
                    }
                }
            // A route is written only when one is chosen and its index still exists in
            // routeRowTags.
            if (routeSelectedIndex != -1)
                {
                if (routeRowTags.ContainsKey(routeSelectedIndex))
                    {// take lsp info then taken from wizard lsp step done within wizard framework
                    configData = (T)(object)ItsGuiAssurance.MeasurementConfigData;
                    configData.SetRoute(routeRowTags[routeSelectedIndex].RouteInfo);
                    }
                }
            }

        /// <summary>
        /// This will just select/highlight node for the selection made from table, not really selecting node in graph, and validating fired yet;
        /// however setting this to true, this will be set false after clicked. This is for quick visibility if forgot to look table row
        /// highlighting; so in table selection this row will be highlighted
        /// Novice then will also become accustomed to check the graph for the highlighted element selection
        /// </summary>
        /// <param name="element"></param>
        /// <param name="clearCurrent"></param>
        void SetElementFollowMe(IElement element, bool clearCurrent = false)
            {
            if (element == null)
                {
                return;
                }

            // The helper receives the previous follow-me element and returns the new one, which is
            // kept here so the next call can replace its highlight.
            nodeFollowMe = element.ElementFollowMe(
                nodeFollowMe,
                nodeRowTags,
                MyGraphBase,
                false,
                clearCurrent);
            }

        /// <summary>
        /// Removes the follow-me highlight from the graph and rows and forgets the element; does
        /// nothing when no element is followed.
        /// </summary>
        void ClearElementFollowMe()
            {
            if (nodeFollowMe == null)
                {
                return;
                }

            nodeFollowMe.ClearElementFollowMe(
                nodeRowTags,
                MyGraphBase,
                false);

            nodeFollowMe = null;
            }

        #endregion Private functions
        }
    // due to namespace, handled as child; would need to handle different gui version - assurance as inherited from this class, and 
    // children.
    public class LmWizardSelectNodePageVM : WizardSelectNodePageVM<LmMeasurementConfigData>
        {
        /// <summary>
        /// Binds T to the Lm config data type; the assurance's config data must be of that type.
        /// </summary>
        public LmWizardSelectNodePageVM(IGuiAssurance assurance) : base(assurance)
            {
            }
        }
    /// <summary>
    /// Binds T to the Dm config data type, with the same requirement on the assurance's config
    /// data.
    /// </summary>
    public class DmWizardSelectNodePageVM : WizardSelectNodePageVM<DmMeasurementConfigData>
        {
        public DmWizardSelectNodePageVM(IGuiAssurance assurance) : base(assurance)
            {
            }
        }
    }
