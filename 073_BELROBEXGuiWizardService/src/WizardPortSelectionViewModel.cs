/*
 * Drives a wizard page where the user picks service ports, either in a tree grid of rows or in a
 * graph of nodes whose ports open on click. HandleFreePorts runs a model step to find the free
 * ports and builds one row per node, optional card and port, all keyed in elementRowTag; when the
 * graph model is ready, nodes and links are drawn from those rows. Graph clicks, grid commands and
 * row commands all reach ElementSelected, which toggles a port in elementSelected, the data
 * handler, the graph and the row states, then re-validates and marks later pages for rebuilding.
 * Validation and E-Tree port modes run as numbered wizard steps in the model, and on success the
 * returned data replaces the wizard's data.
 */
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.LanWan;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Abstract Page that contains the logic of the port slection graph and the management of the port selection elements
    /// </summary>
    public abstract class WizardPortSelectionViewModel : WizardBasePageViewModel
    {
        #region Graph adn View Model

        /// <summary>
        /// Provides access to the your graph view model.
        /// </summary>
        public GraphTwoStylesVM MyGraphBase
        {
            // Returns the same graph view model as MyGraphPortSelection, so code that uses either
            // name works on one graph.
            get { return MyGraphPortSelection; }
        }

        /// <summary>
        /// Provides access to the node selection graph view model.
        /// </summary>
        /// <returns></returns>
        public GraphTwoStylesVM MyGraphPortSelection { get; private set; }

        /// <summary>
        /// Provides access to the ycollection view model of the graph.
        /// </summary>
        /// <returns></returns>
        public IGraph ItsPortSelectionGraphVM { get { return MyGraphPortSelection.ItsGraphVM; } }

        #endregion

        #region Tree seup
        /// <summary>
        /// Provides access to the ObservableCollection for grid node selection in the view.
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<ServiceWizardSelectionRowTag> PortSelectionElements { get; private set; }

        /// <summary>
        /// Provides access to the ObservableCollection for grid node selection in the view.
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<ServiceWizardSelectionRowTag> PortSelectionElementsSelection { get; set; }

        /// <summary>
        /// Backing field of NodeRowFollowMe; AddGraphCommandExecute and RemoveGraphCommandExecute
        /// read it directly when they ask the grid selection for its rows.
        /// </summary>
        private ServiceWizardSelectionRowTag nodeRowFollowMe;
        /// <summary>
        /// Gets the tree node follow me.
        /// </summary>
        public ServiceWizardSelectionRowTag NodeRowFollowMe
        {
            get { return nodeRowFollowMe; }
            set
            {
                // The row is stored before following it, so even a null value clears the field,
                // though only a non-null row is followed.
                nodeRowFollowMe = value;
                if (nodeRowFollowMe != null)
                {
                    ElementFollowMe(nodeRowFollowMe);

                    // Choosing a node row clears the grid's multi-selection, so SelectPort and
                    // DeselectPort then act only on the followed row.
                    if (nodeRowFollowMe.ItsElement != null && nodeRowFollowMe.ItsElement.ElementAddress.AddressType == AddressType.NodeAddress)
                    {
                        PortSelectionElementsSelection.Clear();
                    }
                }
            }
        }
        #endregion

        #region Selection elements

        /// <summary>
        /// Row currently followed in the grid and graph; CanSelectPort and CanDeselectPort need it
        /// to hold a Port, and ElementFollowMe or ClearElementFollowMe replace or drop it.
        /// </summary>
        private ServiceWizardSelectionRowTag tsElementFollowMe;

        /// <summary>
        /// Gets or sets the tree node follow me.
        /// </summary>
        public ServiceWizardSelectionRowTag TsElementFollowMe
        {
            get { return tsElementFollowMe; }
            set
            {
                tsElementFollowMe = value;
                // Raises the change so the grid can update the highlighted row and re-query the
                // port select and deselect commands.
                OnPropertyChanged("TsElementFollowMe");
            }
        }

        #endregion

        #region Multiple selection

        /// <summary>
        /// While true, CheckPortETreeMode returns at once, so IsSuccess keeps the result of
        /// DoCheckValidPortSelection.
        /// </summary>
        private bool multipleSelection;

        /// <summary>
        /// Gets whether this page supports multiselection or not.
        /// </summary>
        public virtual bool MultipleSelection
        {
            get { return multipleSelection; }
            set
            {
                multipleSelection = value;
                OnPropertyChanged("MultipleSelection");
            }
        }

        #endregion

        /// <summary>
        /// Gets whether the cards are shown as rows in the tree.
        /// </summary>
        public virtual bool DisplayCardsInTree
        {
            // False here, so cards get no rows and ports hang directly under their node's row;
            // derived pages return true to add a card level.
            get { return false; }
        }

        /// <summary>
        /// Ports selected on this page, one entry per port; ElementSelected adds and removes them,
        /// and AddNodeInGraph or HandleFreePorts fill it from rows already marked selected.
        /// </summary>
        private readonly List<IElement> elementSelected = new List<IElement>();
        /// <summary>
        /// Every row of the grid keyed by its element: nodes, cards when shown and ports. NextPage
        /// also copies these keys to the wizard's node list.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Row objects made during one HandleFreePorts run; it is cleared at the start of that run,
        /// so it only stops one element from getting two row objects within a pass.
        /// </summary>
        private readonly Dictionary<IElement, ServiceWizardSelectionRowTag> availablePorts = new Dictionary<IElement, ServiceWizardSelectionRowTag>();
        /// <summary>
        /// Elements two levels above the selected ports (their node), used to set those node rows
        /// to the indeterminate state.
        /// </summary>
        private readonly List<IElement> selectedNodes = new List<IElement>();
        /// <summary>
        /// Direct parents of the selected ports (their card), used to set those card rows to the
        /// indeterminate state.
        /// </summary>
        private readonly List<IElement> selectedCards = new List<IElement>();

        /// <summary>
        /// Creates new instance of the <see cref="WizardPortSelectionViewModel" />.
        /// </summary>
        /// <param name="gWiz"></param>
        protected WizardPortSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // The graph must exist before ConfigureInteraction, which reaches its decorators and
            // input modes through ItsPortSelectionGraphVM.
            MyGraphPortSelection = new GraphTwoStylesVM();
            // The graph model is built later; this handler fills the graph and sets edit mode once
            // that happens.
            MyGraphPortSelection.InitGraphModelDone += PortSelectionGraph_InitGraphModelDone;
            MyGraphPortSelection.MyLayout.ActionBeforeLayoutCommand = ActionBeforeLayoutCommand;
            ConfigureInteraction();

            InitGraphIcons();
            // The row collections are created here, after the graph setup, and are reused for the
            // life of the page; HandleFreePorts only clears them.
            InitTables();
        }

        /// <summary>
        /// Gets the data handler used to store the port selection.
        /// </summary>
        protected abstract IServiceWizardDataHandler GetDataHandler();

        /// <summary>
        /// Builds a new handler over whatever WizardData the wizard holds at that moment, so every
        /// read sees the latest data returned by a wizard step.
        /// </summary>
        private DatahandlerServiceWizardEthernet TheDatahandlerServiceWizardEthernet
        {
            get { return new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData); }
        }

        protected override void OnDispose()
        {
            try
            {
                // The graph is disposed before the handlers are detached; any exception from
                // either is logged so page disposal carries on.
                MyGraphPortSelection.Dispose();
                MyGraphPortSelection.InitGraphModelDone -= PortSelectionGraph_InitGraphModelDone;
                MyGraphPortSelection.EditorInputMode.ClickInputMode.Clicked -= ClickInputMode_Clicked;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardPortSelection"); }
        }

        /// <summary>
        /// Requires at least two selected ports in the wizard data; with one or none the page is
        /// not valid.
        /// </summary>
        public override bool IsValid()
        {
            var handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);

            if (handler.SelectedPorts.Count < 2)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Message from the last check; DoCheckValidPortSelection fills it by ref and
        /// CheckPortETreeMode replaces it with the step's aggregated errors.
        /// </summary>
        private string pageMessage;
        public override string PageMessage()
        {
            return pageMessage;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Result of the last check; set by DoCheckValidPortSelection and then overwritten by
        /// CheckPortETreeMode unless multiple selection is on.
        /// </summary>
        private bool isValid;
        public override bool IsSuccess()
        {
            // Shows a wait cursor while the two checks run in the model, then restores the default
            // cursor.
            Mouse.OverrideCursor = Cursors.Wait;

            // Runs the port check first, then the E-Tree step, so isValid and pageMessage end with
            // the E-Tree step's values when that step runs.
            DoCheckValidPortSelection();

            CheckPortETreeMode();

            Mouse.OverrideCursor = null;

            return isValid;
        }

        public override void LoadPage()
        {
            // Once PageLoaded has marked the page loaded, only the E-Tree columns are refreshed;
            // rows, selection and graph stay as they are.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                UpdatePortEtreeModes();

                return;
            }

            // Order matters: index 0 holds the Root text and index 1 the Leaf text, and the E-Tree
            // methods below use these indexes.
            ETreeComboBoxItems.ETreeModes = new List<string>() { GuiTranslation.Translate(PortETreeMode.Root.ToString()), GuiTranslation.Translate(PortETreeMode.Leaf.ToString())};

            HandleFreePorts();
            // The graph model is dropped so the graph is rebuilt over the new rows instead of
            // keeping items from before.
            MyGraphPortSelection.RemoveGraphModel();
            UpdatePortEtreeModes();
        }

        private void UpdatePortEtreeModes()
        {
            var serviceWizardDataHandlerEthernet = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);

            // Reads the mode map once per load; only rows whose element address has an entry get
            // an enabled E-Tree combo.
            foreach (var entry in PortSelectionElements)
            {
                if (entry.ItsElement != null)
                {
                    if (serviceWizardDataHandlerEthernet.PortsETreeModes.ContainsKey(entry.ItsElement.ElementAddress))
                    {
                        entry.ETreeEnabled = true;

                        // Leaf maps to combo index 1 and any other stored mode to index 0,
                        // matching the list order built in LoadPage.
                        if (serviceWizardDataHandlerEthernet.PortsETreeModes[entry.ItsElement.ElementAddress] == PortETreeMode.Leaf)
                        {
                            entry.ETreeIndication = ETreeComboBoxItems.ETreeModes[1];
                            entry.ETreeIndex = 1;
                        }
                        else
                        {
                            entry.ETreeIndication = ETreeComboBoxItems.ETreeModes[0];
                            entry.ETreeIndex = 0;
                        }
                    }
                    else
                    {
                        // Ports with no stored mode get a disabled combo; their last text and
                        // index stay as they were.
                        entry.ETreeEnabled = false;
                    }
                }
            }
        }

        private void HandleFreePorts()
        {
            // The result is replaced by the out value of WizardStep, so this starting value is
            // never read.
            var result = new MethodResult(MethodResult.OK);

            var handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            // Step 1 is set on the wizard data before the model runs it; the step's output is the
            // data with the free ports.
            handler.WizardData.WizardStep = 1;
            var freePortsOut = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

            // On failure the first error is logged and the old wizard data is kept, so rows are
            // built from the previous free-port lists.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard FindFreePorts step failure: {0}.", result.Errors[0].ErrorText);
            }
            else
            {
                ItsGuiWizard.WizardData = freePortsOut;
            }

            // Reloads the handler so AvailablePorts and SelectedPorts below reflect the data just
            // stored.
            handler.LoadWizardData(ItsGuiWizard.WizardData);

            // Every collection is emptied before rebuilding, so rows, selection and cache never
            // mix with a previous run.
            PortSelectionElements.Clear();
            PortSelectionElementsSelection.Clear();
            elementRowTag.Clear();
            elementSelected.Clear();
            availablePorts.Clear();

            // Node rows are added first, so port rows can test that their node has a row before
            // being added.
            var nodes = Statics.ItsIModel.GetConfiguredNodes();

            foreach (var node in nodes)
            {
                // A null node is skipped and a node seen twice gets only one row, as elementRowTag
                // is checked first.
                if (node != null && !elementRowTag.ContainsKey(node))
                {
                    ServiceWizardSelectionRowTag entry;

                    if (availablePorts.ContainsKey(node))
                    {
                        entry = availablePorts[node];
                    }
                    else
                    {
                        entry = new ServiceWizardSelectionRowTag(node, GetMasterSlaveUpdateCommand(), GetETreeUpdateCommand());
                        availablePorts.Add(node, entry);
                    }

                    // Node rows start unchecked, their checkbox disabled and three-state; later
                    // the node becomes indeterminate if any of its ports is selected.
                    entry.ElementSelected = false;
                    entry.ElementSelectedEnable = false;
                    entry.ElementSelectedThreestate = true;
                    PortSelectionElements.Add(entry);
                    elementRowTag.Add(node, entry);
                }
            }

            // Card rows are built only for cards that hold an available port, so a card with no
            // free port has no row.
            if (DisplayCardsInTree)
            {
                foreach (var nAd in handler.AvailablePorts)
                {
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(nAd);

                    if (port != null)
                    {
                        // The port's parent is treated as the card; its own parent, the node, is
                        // passed as the row's parent element.
                        var card = port.Parent;

                        ServiceWizardSelectionRowTag entry;

                        if (availablePorts.ContainsKey(card))
                        {
                            entry = availablePorts[card];
                        }
                        else
                        {
                            entry = new ServiceWizardSelectionRowTag(card, null, null, card.Parent);
                            availablePorts.Add(card, entry);
                        }

                        entry.ElementSelected = false;
                        entry.ElementSelectedEnable = false;
                        entry.ElementSelectedThreestate = true;
                        // A card reached through several ports is added to the grid and the row
                        // map only once.
                        if (!elementRowTag.ContainsKey(card))
                        {
                            PortSelectionElements.Add(entry);
                            elementRowTag.Add(card, entry);
                        }
                    }
                }
            }

            // Port rows are added only when the port's grandparent, the node, already has a row;
            // back-end ports never get a row.
            foreach (var address in handler.AvailablePorts)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(address);

                if (port != null && port.Parent != null && elementRowTag.ContainsKey(port.Parent.Parent))
                {
                    if (!port.IsBackEndPort())
                    {
                        ServiceWizardSelectionRowTag entry;

                        if (availablePorts.ContainsKey(port))
                        {
                            entry = availablePorts[port];
                        }
                        else
                        {
                            // With cards shown the port row hangs under its card, otherwise
                            // directly under the node.
                            IElement cardOrPort = DisplayCardsInTree ? port.Parent : port.Parent.Parent;
                            entry = new ServiceWizardSelectionRowTag(port, GetMasterSlaveUpdateCommand(), GetETreeUpdateCommand(), cardOrPort) { ElementDisplayName = port.GetCardPortName() };
                            availablePorts.Add(port, entry);
                        }

                        entry.ElementSelected = false;
                        // Each port row's select command toggles that port through
                        // SelectCommandExecute.
                        entry.SelectCommand = SelectCommand;
                        PortSelectionElements.Add(entry);

                        // Ports already in the wizard's selection start checked and are put into
                        // elementSelected, so the graph and toggles agree with the data.
                        if (handler.SelectedPorts.Contains(address))
                        {
                            entry.ElementSelected = true;
                            elementSelected.Add(port);
                        }

                        elementRowTag.Add(port, entry);
                    }
                }
            }

            // Node and card lists are rebuilt from the saved selection; each element is added once
            // even if several of its ports are selected.
            selectedNodes.Clear();
            foreach (var address in handler.SelectedPorts)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(address);

                // Back-end ports and ports without a parent do not make their node or card
                // indeterminate.
                if (port != null && port.Parent != null && !port.IsBackEndPort() && !selectedNodes.Contains(port.Parent.Parent))
                {
                    selectedNodes.Add(port.Parent.Parent);
                }
            }

            selectedCards.Clear();
            foreach (var address in handler.SelectedPorts)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(address);

                if (port != null && port.Parent != null && !port.IsBackEndPort() && !selectedCards.Contains(port.Parent))
                {
                    selectedCards.Add(port.Parent);
                }
            }

            // A null ElementSelected is the indeterminate state of a three-state checkbox: some,
            // not all, children selected.
            foreach (var node in selectedNodes)
            {
                if (elementRowTag.ContainsKey(node))
                {
                    elementRowTag[node].ElementSelected = null;
                }
            }

            foreach (var card in selectedCards)
            {
                if (elementRowTag.ContainsKey(card))
                {
                    elementRowTag[card].ElementSelected = null;
                }
            }

            // Re-checks the selection at once, which also adds default back-end ports when the
            // service needs them.
            DoCheckValidPortSelection();
        }

        public override void PageLoaded()
        {
            // Marks this page loaded so the next LoadPage takes the short path until
            // ReloadOtherPages or another page marks it unloaded.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            GuiServiceWizard guiServiceWizard = ItsGuiWizard as GuiServiceWizard;
            // The open node is closed before leaving, so the graph is not left with a node
            // expanded.
            MyGraphPortSelection.CloseTheOpenNode();

            // The wizard's node list is replaced only when nodes were added to or removed from the
            // graph since the last time.
            if (!guiServiceWizard.NrNodesInGraphChanged)
            {
                return;
            }

            guiServiceWizard.NodesInGraph.Clear();

            // Every key of elementRowTag is copied, so nodes, cards and ports with rows all go to
            // the list, not only elements drawn in the graph.
            foreach (KeyValuePair<IElement, ElementRowTag> entry in elementRowTag)
            {
                guiServiceWizard.NodesInGraph.Add(entry.Key);
            }
        }

        public override int GetNextPageDiff()
        {
            // Returns a step of 2, skipping one page, when the wizard is a GuiServiceWizard with
            // IsVlanBasedIcoEthernet set; otherwise 1.
            if (ItsGuiWizard is GuiServiceWizard guiServiceWizard && guiServiceWizard.IsVlanBasedIcoEthernet)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        public override void PrevPage()
        {
            // Closes the open node before going back, as NextPage does.
            MyGraphPortSelection.CloseTheOpenNode();
        }

        #region port selection initialization methods

        /// <summary>
        /// Initialize tables.
        /// </summary>
        void InitTables()
        {
            // Created once; HandleFreePorts clears and refills them, so bindings to these
            // instances stay valid.
            PortSelectionElements = new ObservableCollection<ServiceWizardSelectionRowTag>();
            PortSelectionElementsSelection = new ObservableCollection<ServiceWizardSelectionRowTag>();
        }

        /// <summary>
        /// Method used for initalization of icons that will be displayed on the graph view.
        /// </summary>
        private void InitGraphIcons()
        {
        }
        #endregion

        #region port selection graph events

        /// <summary>
        /// Initialize the Node selection View Model GraphBase when its graph model is done.
        /// </summary>
        /// <param name="sender">The instance on which the method is called.</param>
        /// <param name="e">Event arguments.</param>
        void PortSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // Edit mode must be set first so the click handler, which returns unless
                // EditIsChecked, reacts to clicks.
                EditModeCommandExecute();
                // The editor input mode is added only if missing, so it is never installed twice
                // on the control.
                if (!MyGraphPortSelection.ItsGraphControl.InputModes.Contains(MyGraphPortSelection.EditorInputMode))
                {
                    MyGraphPortSelection.ItsGraphControl.InputModes.Add(MyGraphPortSelection.EditorInputMode);
                }
                // Edges are drawn over nodes and group nodes, then the control is redrawn with the
                // new order.
                MyGraphPortSelection.ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
                MyGraphPortSelection.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
                MyGraphPortSelection.ItsGraphControl.InvalidateVisual();

                ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
                GuiServiceWizard guiServiceWizard = ItsGuiWizard as GuiServiceWizard;
                // When the wizard asks to draw all nodes, every node row is placed in the graph;
                // card and port rows fail the cast and are skipped.
                if (guiServiceWizard != null && guiServiceWizard.DrawAutomaticAllNodes)
                {
                    foreach (var entry in elementRowTag)
                    {
                        ConfiguredNode configuredNode = entry.Key as ConfiguredNode;
                        if (configuredNode != null)
                        {
                            AddNodeInGraph(configuredNode, dataHandler);
                        }
                    }

                    MethodResult result = MethodResult.OK;
                    // All configured links are added after the nodes so their end points already
                    // exist in the graph.
                    var configuredLinks = Statics.ItsIModel.GetConfiguredLinks(ref result);
                    foreach (var element in configuredLinks)
                    {
                        MyGraphPortSelection.GraphAddElement(element);
                    }

                    MyGraphPortSelection.DrawDefaultView(true);

                    // Flags the node set as changed so NextPage copies the rows to the wizard's
                    // node list.
                    guiServiceWizard.NrNodesInGraphChanged = true;
                }
                // The hook for derived pages runs before CheckL3Ports disables ports that conflict
                // with the current selection.
                ExtraOnGraphLoaded();
                CheckL3Ports();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Handle the clicked event.
        /// </summary>
        /// <param name="sender">The instance on which the method is called.</param>
        /// <param name="e">Event arguments.</param>
        private void ClickInputMode_Clicked(object sender, ClickEventArgs e)
        {
            try
            {
                // Clicks do nothing unless edit mode is on.
                if (!MyGraphPortSelection.EditIsChecked)
                {
                    return;
                }

                // A click can hit a node and one of its ports at once; both are looked up at the
                // same location.
                INode node = MyGraphPortSelection.EditorInputMode.FindItem(
                    e.Location, GraphItemTypes.Node) as INode;
                IPort port = MyGraphPortSelection.EditorInputMode.FindItem(
                    e.Location, GraphItemTypes.Port) as IPort;

                // A derived page can take over a click by returning true here, which stops the
                // default handling.
                if (ExtraOnClick(node, port))
                {
                    return;
                }

                // A click on a closed node opens it; its ports can only be picked once it is open.
                if (node != null &&
                    !MyGraphPortSelection.IsOpenNode(node))
                {
                    OpenNode(node);
                    return;
                }

                // With the node open, a click on a port toggles that port's selection.
                if (node != null &&
                    port != null &&
                    MyGraphPortSelection.IsOpenNode(node))
                {
                    PortSelection(node, port);
                    return;
                }

                // A click on an open node but not on a port closes it; a click on empty space
                // matches no case and does nothing.
                if (port == null & node != null &&
                    MyGraphPortSelection.IsOpenNode(node))
                {
                    CloseNode(node);
                }
            }
            catch (Exception exception)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ClickException {0})", exception.ToString());
            }
        }

        #endregion

        #region Graph workspace Interaction

        private ICommand actionBeforeLayoutCommand;

        public ICommand ActionBeforeLayoutCommand
        {
            get
            {
                // Created once and reused; the constructor hands this instance to the graph
                // layout.
                if (actionBeforeLayoutCommand == null)
                {
                    actionBeforeLayoutCommand = new RelayCommand<object>(param => ActionBeforeLayout());
                }

                return actionBeforeLayoutCommand;
            }
        }

        protected virtual void ActionBeforeLayout()
        {
            // Closes the open node before the graph is laid out.
            MyGraphBase.CloseTheOpenNode();
        }

        private ICommand showPortModeSettingsWizardCommand;

        public ICommand ShowPortModeSettingsWizardCommand
        {
            get
            {
                return
                    showPortModeSettingsWizardCommand ??
                    (showPortModeSettingsWizardCommand =
                        new RelayCommand(ShowPortModeSettingsWizardCommandExecute,
                            ShowPortModeSettingsWizardCommandCanExecute));
            }
        }

        protected virtual bool ShowPortModeSettingsWizardCommandCanExecute()
        {
            return true;
        }

        private void ShowPortModeSettingsWizardCommandExecute()
        {
            // The settings wizard is found by type name; if it is not found only an error is
            // logged.
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(typeof(LanWanWizard).Name);

            if (wizard != null)
            {
                // A new data handler gives the settings wizard its own data, cleared below, so it
                // does not change this wizard's data.
                LanWanWizardDataHandler handler = new LanWanWizardDataHandler();
                wizard.WizardData = handler.WizardData;
                wizard.AppControlFactory = ItsGuiWizard.AppControlFactory;
                wizard.ModifyAction = false;
                wizard.ClearData = false;
                wizard.PrevButtonEnabled = false;
                wizard.WizardData.ClearAllData();

                WizardDialogViewModel wdViewModel = new WizardDialogViewModel(wizard, Statics.Icon);
                // Starts the dialog at page 2 with previous disabled, so the user cannot step back
                // past that page.
                wdViewModel.ItsWizardControlViewModel.SetPageNumber(2);
                wdViewModel.ItsWizardControlViewModel.WizardPageTitle = GuiTranslation.Translate("SettingsWizard") + " -";
                wdViewModel.WizardTitle = GuiTranslation.Translate("SettingsWizard");

                wdViewModel.ShowWindow(Statics.MainWindow);

                // Once ShowWindow returns, the free ports are recomputed, since the settings may
                // change which ports are available.
                HandleFreePorts();
                MyGraphPortSelection.ItsGraphControl.HighlightPaintManager.ClearHighlights();

                ServiceWizardDataHandler newHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
                // Node status and icons are refreshed from the new available nodes; a node loses
                // its icon when none of its ports is selected.
                foreach (INode node in MyGraphPortSelection.ItsGraphVM.Nodes)
                {
                    TwoStylesTag tag = node.Tag as TwoStylesTag;
                    if (tag != null)
                    {
                        tag.NodeEnabledStatus = newHandler.AvailableNodes.Contains(tag.ItsElement.ElementAddress);
                        if (CheckNodeIconRemove(tag.ItsElement))
                        {
                            MyGraphBase.GraphRemoveIcon(tag.ItsElement);
                        }
                    }
                }

                foreach (IPort port in MyGraphPortSelection.ItsGraphVM.Ports)
                {
                    TwoStylesPortTag tag = port.Tag as TwoStylesPortTag;
                    if (tag != null)
                    {
                        // A port can be acted on only if it is still available; ports in
                        // elementSelected are marked selected again.
                        tag.ActionAllowed = newHandler.AvailablePorts.Contains(tag.ItsElement.ElementAddress);
                        if (elementSelected.Contains(tag.ItsElement))
                        {
                            tag.PortIsSelected = true;
                        }
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Connection Wizard Not Found");
            }
        }

        #endregion

        #region protected overridable methods

        private ICommand addGraphCommand;

        /// <summary>
        /// Add the selected elements in the grid to the workspace.
        /// </summary>
        public ICommand AddGraphCommand
        {
            get
            {
                if (addGraphCommand == null)
                {
                    addGraphCommand = new RelayCommand<object>(param => AddGraphCommandExecute());
                }

                return addGraphCommand;
            }
        }

        private void AddGraphCommandExecute()
        {
            MethodResult error = MethodResult.OK;
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            GuiServiceWizard guiServiceWizard = ItsGuiWizard as GuiServiceWizard;
            // Only rows not yet checked are added, and only nodes; card and port rows in the
            // selection are skipped.
            foreach (ServiceWizardSelectionRowTag elementRowTag in PortSelectionElementsSelection.GetSelection(nodeRowFollowMe))
            {
                if (!elementRowTag.RowIsChecked)
                {
                    ConfiguredNode configuredNode = elementRowTag.ItsElement as ConfiguredNode;
                    if (configuredNode != null)
                    {
                        AddNodeInGraph(configuredNode, dataHandler);

                        if (guiServiceWizard != null)
                        {
                            guiServiceWizard.NrNodesInGraphChanged = true;
                        }
                    }
                }
            }

            // Links are added for all configured links after the new nodes, then the default view
            // is redrawn.
            var configuredLinks = Statics.ItsIModel.GetConfiguredLinks(ref error);
            foreach (var element in configuredLinks)
            {
                MyGraphPortSelection.GraphAddElement(element);
            }

            MyGraphPortSelection.DrawDefaultView(true);
            // The followed row is cleared after adding, so its highlight does not stay on.
            ClearElementFollowMe();
        }

        private ICommand removeGraphCommand;

        /// <summary>
        /// Remove the selected elements in the grid from the workspace.
        /// </summary>
        public ICommand RemoveGraphCommand
        {
            get
            {
                if (removeGraphCommand == null)
                {
                    removeGraphCommand = new RelayCommand<object>(param => RemoveGraphCommandExecute());
                }

                return removeGraphCommand;
            }
        }

        private void RemoveGraphCommandExecute()
        {
            GuiServiceWizard guiServiceWizard = ItsGuiWizard as GuiServiceWizard;

            // Rows whose element has no row entry are skipped.
            foreach (ServiceWizardSelectionRowTag elementRowTag in PortSelectionElementsSelection.GetSelection(nodeRowFollowMe))
            {
                if (elementRowTag.ItsElement != null && this.elementRowTag.ContainsKey(elementRowTag.ItsElement))
                {
                    // Rows with ElementSelected true are kept in the graph; rows with false or
                    // null go on to removal.
                    if (elementRowTag.ElementSelected != true)
                    {
                        // If the followed row is being removed, its highlight and node icon are
                        // cleared first.
                        if (TsElementFollowMe != null && TsElementFollowMe == elementRowTag)
                        {
                            ClearElementFollowMe();
                        }

                        IModelItem modelItem = null;

                        // Only graph items whose tag is a DefaultElementTag are removed; other
                        // items stay.
                        if (MyGraphPortSelection.GetElementFromGraph(elementRowTag.ItsElement, ref modelItem) &&
                            modelItem.Tag is DefaultElementTag)
                        {
                            MyGraphPortSelection.GraphRemoveElement(elementRowTag.ItsElement);
                            // The row is unchecked after removal so it can be added to the graph
                            // again.
                            this.elementRowTag[elementRowTag.ItsElement].RowChecked(false);

                            if (guiServiceWizard != null)
                            {
                                guiServiceWizard.NrNodesInGraphChanged = true;
                            }
                        }
                    }
                }
            }
        }

        private ICommand selectCommand;

        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    selectCommand = new RelayCommand<object>(param => SelectCommandExecute(param));
                }

                return selectCommand;
            }
        }

        protected virtual void SelectCommandExecute(object param)
        {
            // Anything other than a row holding an element is ignored.
            if (!(param is ServiceWizardSelectionRowTag portRowTag) || portRowTag.ItsElement == null)
            {
                return;
            }

            ElementSelected(portRowTag.ItsElement);
        }

        private ICommand selectPortCommand;

        public ICommand SelectPortCommand
        {
            get
            {
                return selectPortCommand ?? (selectPortCommand =
                    new RelayCommand(SelectPort, CanSelectPort));
            }
        }

        /// <summary>
        /// True only when the followed row holds a Port; nodes and cards cannot be selected this
        /// way.
        /// </summary>
        protected virtual bool CanSelectPort()
        {
            if (tsElementFollowMe == null)
            {
                return false;
            }

            return tsElementFollowMe.ItsElement != null &&
                (tsElementFollowMe.ItsElement is Port);
        }

        protected virtual void SelectPort()
        {
            // The followed port is toggled only when not yet selected, so this command never
            // deselects it.
            if (TsElementFollowMe != null && !elementSelected.Contains(TsElementFollowMe.ItsElement))
            {
                ElementSelected(TsElementFollowMe.ItsElement);
            }

            // Grid-selected ports are toggled without finishing actions so validation runs once at
            // the end, not once per port.
            foreach (var portSelection in PortSelectionElementsSelection)
            {
                if (portSelection.ItsElement is Port && !elementSelected.Contains(portSelection.ItsElement))
                {
                    ElementSelected(portSelection.ItsElement, true, false);
                }
            }

            // A single pass of validation, redraw and page reload covers all ports changed by the
            // loop.
            FinishingActionsAfterElementSelected();
        }

        private ICommand deselectPortCommand;

        public ICommand DeselectPortCommand
        {
            get
            {
                return deselectPortCommand ?? (deselectPortCommand =
                    new RelayCommand(DeselectPort, CanDeselectPort));
            }
        }

        protected virtual bool CanDeselectPort()
        {
            if (tsElementFollowMe == null)
            {
                return false;
            }

            return tsElementFollowMe.ItsElement != null &&
                (tsElementFollowMe.ItsElement is Port);
        }

        protected virtual void DeselectPort()
        {
            // Mirrors SelectPort: only ports already selected are toggled, so this command never
            // selects a port.
            if (TsElementFollowMe != null && elementSelected.Contains(TsElementFollowMe.ItsElement))
            {
                ElementSelected(TsElementFollowMe.ItsElement);
            }

            foreach (var portSelection in PortSelectionElementsSelection)
            {
                if (portSelection.ItsElement is Port && elementSelected.Contains(portSelection.ItsElement))
                {
                    ElementSelected(portSelection.ItsElement, true, false);
                }
            }

            FinishingActionsAfterElementSelected();
        }

        private ICommand editModeCommand;

        public ICommand EditModeCommand
        {
            get
            {
                if (editModeCommand == null)
                {
                    editModeCommand = new RelayCommand<object>(param => EditModeCommandExecute());
                }

                return editModeCommand;
            }
        }

        /// <summary>
        /// Switch to edit mode.
        /// </summary>
        private void EditModeCommandExecute()
        {
            // Restricts the graph to panning and clicks on nodes and ports; nothing can be moved,
            // marquee-selected or selected with the keyboard.
            MyGraphPortSelection.EditIsChecked = true;
            MyGraphPortSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphPortSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            MyGraphPortSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;
            MyGraphPortSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphPortSelection.EditorInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Port;
            MyGraphPortSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;
            MyGraphPortSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
            MyGraphPortSelection.EditorInputMode.KeyboardInputMode.Enabled = false;
        }

        private ICommand macTableCommand;

        public ICommand MacTableCommand
        {
            get
            {
                return macTableCommand ?? (macTableCommand = new RelayCommand(MacTableCommandExecute, MacTableCommandCanExecute));
            }
        }

        protected virtual bool MacTableCommandCanExecute()
        {
            return true;
        }

        private void MacTableCommandExecute()
        {
            // The MAC limit wizard is found by name; if missing, an error is logged and nothing
            // else happens.
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiXtranMacLimitWizard");
            if (wizard == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: MacLimitWizard Not Found");
                return;
            }

            // No element address and ClearData set, so the dialog starts with empty data.
            wizard.AppControlFactory = ItsGuiWizard.AppControlFactory;
            wizard.ModifyAction = false;
            wizard.ElementAddress = null;
            wizard.ClearData = true;

            WizardDialogViewModel dialog = new WizardDialogViewModel(wizard, Statics.Icon);
            dialog.WizardTitle = GuiTranslation.Translate("MacLimitWizard");
            dialog.ShowWindow(Statics.MainWindow);

            // Re-checks the selection after the dialog, since MAC limits can change whether the
            // selection passes.
            DoCheckValidPortSelection();
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Configure the graph editor interaction like nodes, edges and other behavior.
        /// </summary>
        private void ConfigureInteraction()
        {
            // Wires the edit mode command into the graph so the graph can call it.
            MyGraphPortSelection.EditModeCommand = EditModeCommand;
            // Hides the edge intersection decorator for ports whose tag has CropEdgeOnPort set;
            // the tag decides per port when edges are drawn.
            ItsPortSelectionGraphVM.GetDecorator().PortDecorator.EdgeIntersectionDecorator.HideImplementation((port) =>
            {
                TwoStylesPortTag tag = port.Tag as TwoStylesPortTag;
                return tag != null && tag.CropEdgeOnPort;
            });
            // Nodes are highlighted by NodeHighlightFollowMeInstaller.
            ItsPortSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            // The click handler is attached here and detached in OnDispose.
            MyGraphPortSelection.EditorInputMode.ClickInputMode.Clicked += ClickInputMode_Clicked;
        }

        private void AddNodeInGraph(IElement node, ServiceWizardDataHandler dataHandler)
        {
            // A node already in the graph is left as it is, so the method can be called again for
            // the same node.
            if (MyGraphPortSelection.ElementInGraph(node))
            {
                return;
            }

            // After adding, the node is looked up again; if it cannot be found, ports and
            // selection are not set.
            MyGraphPortSelection.AddDetailNodeInGraph(node);

            IModelItem graphNode = null;
            if (!MyGraphPortSelection.GetElementFromGraph(node, ref graphNode))
            {
                return;
            }

            TwoStylesTag nodeTag = graphNode.Tag as TwoStylesTag;
            if (nodeTag != null)
            {
                // The node is enabled only if the wizard data lists its address among available
                // nodes.
                nodeTag.NodeEnabledStatus = dataHandler.AvailableNodes.Contains(node.ElementAddress);
                nodeTag.CanSelectThisNode = true; 
            }

            INode visualNode = graphNode as INode;
            if (visualNode == null)
            {
                return;
            }

            foreach (var port in visualNode.Ports)
            {
                TwoStylesPortTag portTag = port.Tag as TwoStylesPortTag;
                if (portTag != null)
                {
                    Port portInfo = portTag.ItsElement as Port;
                    if (portInfo != null)
                    {
                        // A port whose parent is also a Port stands for that parent, so
                        // availability and selection are checked on the parent port.
                        var portElement = !(portInfo.Parent is Port) ? portInfo : portInfo.Parent;

                        // Only available ports are made clickable and linked back to this graph.
                        if (dataHandler.AvailablePorts.Contains(portElement.ElementAddress))
                        {
                            portTag.ActionAllowed = true;
                            portTag.MyGraphBase = MyGraphBase;
                        }

                        // Ports whose rows are already checked are drawn selected and put into
                        // elementSelected, each at most once.
                        if (this.elementRowTag.ContainsKey(portElement))
                        {
                            bool? isSelected = elementRowTag[portElement].ElementSelected;
                            if (isSelected == true)
                            {
                                portTag.PortIsSelected = true;
                                if (!elementSelected.Contains(portElement))
                                {
                                    elementSelected.Add(portElement);
                                }
                            }
                        }
                    }
                }
            }

            if (this.elementRowTag.ContainsKey(node))
            {
                var nodeRowTag = this.elementRowTag[node];
                // An indeterminate node row means some of its ports are selected, so the node is
                // shown selected in the graph.
                if (nodeRowTag.ElementSelected == null)
                {
                    node.SetElementSelection(MyGraphBase, true);
                }
            }
        }

        /// <summary>
        /// Communicate to other pages, and to the WizardData (via the PortInformation object) when a port is selected.
        /// Perform aditional actions if necessary.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="portBased">A null value shows that this is a card or node based travering</param>
        protected virtual void ElementSelected(IElement element, bool? portBased = true, bool performFinishingActions = true)
        {
            // Toggles one port. portBased true also updates the handler's selection and E-Tree
            // modes; false or null changes only this page's state.
            IServiceWizardDataHandler handler = GetDataHandler();

            // Elements without a parent and grandparent are ignored, as the node is found two
            // levels up.
            if (element.Parent == null || element.Parent.Parent == null)
            {
                return;
            }

            // A sub-port whose parent is a Port is handled through that parent; anything that is
            // not a Port ends in null and is ignored below.
            Port port =
                (element.Parent is Port ? element.Parent : element) as
                    Port;

            // For LAG ports the node comes from GetNode, since a LAG is not placed two levels
            // below its node.
            bool isLag = port != null && port.IsLag;

            var confNode = isLag ? port.GetNode() as ConfiguredNode : element.Parent.Parent as ConfiguredNode;

            if (confNode == null || port == null)
            {
                return;
            }

            // With portBased null, a port already in the list is removed here first, so the check
            // below then takes the add branch.
            if (portBased == null && elementSelected.Contains(port))
            {
                elementSelected.Remove(port);
                UpdateEtreePortModeElementRemoved(port);
            }

            // A port already in the list is deselected, any other port is selected.
            if (elementSelected.Contains(port))
            {
                elementSelected.Remove(port);

                if (portBased == true)
                {
                    handler.RemoveSelectedPorts(port.ElementAddress);
                    UpdateEtreePortModeElementRemoved(port);
                }
                // Graph ports are updated for this port, or for every member port of a LAG.
                UpdateGraphWithPortSelection(port, false, isLag);

                // Rows are set only when their state differs, so a row not already unchecked is
                // unchecked.
                if (elementRowTag.ContainsKey(port) && elementRowTag[port].ElementSelected != false)
                {
                    elementRowTag[port].ElementSelected = false;
                }

                // The node is deselected in the graph and its row cleared only when none of its
                // ports in the graph is still selected.
                if (CheckNodeIconRemove(confNode))
                {
                    confNode.SetElementSelection(MyGraphBase, false);
                    if (elementRowTag.ContainsKey(confNode))
                    {
                        elementRowTag[confNode].ElementSelected = false;
                    }
                }

                // With cards shown, the card row is cleared once no child port of the card is
                // selected.
                if (DisplayCardsInTree && CheckCardIconRemove(port.Parent))
                {
                    if (elementRowTag.ContainsKey(port.Parent))
                    {
                        elementRowTag[port.Parent].ElementSelected = false;
                    }
                }

                // Re-enables ports that were blocked by this port on the same card.
                CheckL3SelectableElements(port, false);
            }
            else
            {
                elementSelected.Add(port);

                // Only port-based selections are saved to the handler; a new port gets the Leaf
                // E-Tree mode.
                if (portBased == true)
                {
                    handler.AddSelectedPorts(port.ElementAddress);
                    UpdateEtreePortModeElementAdded(port);
                }
                UpdateGraphWithPortSelection(port, true, isLag);

                if (elementRowTag.ContainsKey(port) && elementRowTag[port].ElementSelected == false)
                {
                    // An unchecked row becomes true for port-based selection, otherwise takes
                    // portBased's value (false or null).
                    elementRowTag[port].ElementSelected = portBased == true ? true : portBased;
                }

                // The node row becomes indeterminate and the node is shown selected in the graph.
                if (elementRowTag.ContainsKey(confNode))
                {
                    elementRowTag[confNode].ElementSelected = null;
                    confNode.SetElementSelection(MyGraphBase, true);
                }

                // With cards shown, the card row also becomes indeterminate.
                if (DisplayCardsInTree && elementRowTag.ContainsKey(port.Parent))
                {
                    elementRowTag[port.Parent].ElementSelected = null;
                }

                // Disables ports on the same card that cannot be combined with this port.
                CheckL3SelectableElements(port, true);
            }

            // Callers that toggle several ports pass false here and call
            // FinishingActionsAfterElementSelected once at the end.
            if (performFinishingActions)
            {
                FinishingActionsAfterElementSelected();
            }
        }

        /// <summary>
        /// Check valid port selection and set the graph port display based on the current selection.
        /// </summary>
        private void FinishingActionsAfterElementSelected()
        {
            // Validation runs before the redraw, so the graph and message show the new state;
            // later pages are then marked for rebuilding.
            ActionOnPortSelection();

            MyGraphPortSelection.ItsGraphVM.InvalidateDisplays();
            ReloadOtherPages();
        }

        /// <summary>
        /// Allow extra actions when the ports change.
        /// </summary>
        protected virtual void ActionOnPortSelection()
        {
            // Re-validates only while a message is shown, so the message updates or goes away as
            // soon as the selection changes.
            if (!string.IsNullOrWhiteSpace(PageMessage()))
            {
                IsSuccess();
            }
        }

        /// <summary>
        /// Check if the selection was done correctly
        /// </summary>
        protected virtual void DoCheckValidPortSelection()
        {
            // The message from the check is written into pageMessage by ref.
            isValid = (ItsGuiWizard as GuiServiceWizard).DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.checkValidPortSelection, ref pageMessage, false);
            var dataHandler = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            // When the service needs back-end ports, defaults are added through further model
            // steps right after the check.
            if (dataHandler.NeedsBackEndPorts)
            {
                AddDefaultBackEndPorts();
            }
        }

        protected virtual void ReloadOtherPages()
        {
            // The page right after this one is looked up by this page's own type name, plus one.
            // It is marked unloaded so it rebuilds from the new selection.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name) + 1, false);
            // The pages of the three named view model types are also marked unloaded, so they
            // reload from the changed selection.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardQosParamsPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXtranSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        /// <summary>
        /// Select the element row in the grid and highlight it in the graph.
        /// </summary>
        /// <param name="tsElementRowTag">Row of the element to highlight.</param>
        private void ElementFollowMe(ServiceWizardSelectionRowTag tsElementRowTag)
        {
            if (tsElementRowTag == null)
            {
                return;
            }

            // The node is found from the row's element; a row without an element or node is not
            // followed.
            ConfiguredNode confNode = tsElementRowTag.ItsElement?.GetNode() as ConfiguredNode;

            if (confNode == null)
            {
                return;
            }

            // The previous followed node is passed in with the row map and graph; the returned
            // element tells whether following succeeded.
            IElement newTsElementFollowMe = confNode.ElementFollowMe(TsElementFollowMe?.ItsElement?.GetNode() as ConfiguredNode, elementRowTag, MyGraphBase);

            // If following fails the followed row is cleared, otherwise the new row is stored.
            TsElementFollowMe = newTsElementFollowMe == null ? null : tsElementRowTag;
            // The graph zooms to the node in both cases.
            MyGraphPortSelection.ZoomInOnElement(confNode);
        }

        /// <summary>
        /// Clear the element row in the grid and highlight in the graph.
        /// </summary>
        private void ClearElementFollowMe()
        {
            if (TsElementFollowMe == null)
            {
                return;
            }

            // The row is unhighlighted first; with no graph control the method stops there and the
            // followed row stays set.
            TsElementFollowMe.RowHighlighted = false;

            if (MyGraphBase.ItsGraphControl == null)
            {
                return;
            }

            ConfiguredNode confNode = TsElementFollowMe.ItsElement?.GetNode() as ConfiguredNode;

            if (confNode == null)
            {
                return;
            }

            // Removes the follow-me icon from the node and clears the followed row.
            MyGraphBase.GraphRemoveIcon(confNode);
            TsElementFollowMe = null;
        }

        private bool CheckNodeIconRemove(IElement element) //Check if any port selected so we can leave the icon for the node open
        {
            // An element not found in the graph counts as having no selected ports.
            IModelItem graphNode = null;
            if (MyGraphPortSelection.GetElementFromGraph(element, ref graphNode))
            {
                INode visualNode = graphNode as INode;
                if (visualNode == null)
                {
                    return false;
                }

                // Any graph port whose element is selected keeps the node shown as selected.
                foreach (var port in visualNode.Ports)
                {
                    ModelItemTag portTag = port.Tag as ModelItemTag;
                    if (portTag != null && portTag.ItsElement != null && elementSelected.Contains(portTag.ItsElement))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckCardIconRemove(IElement card) //Check if any port selected so we can leave the card selected
        {
            // Checks every port below the card, not only those drawn in the graph.
            foreach (var port in card.GetAllChildsOfType(AddressType.PortAddress))
            {
                if (elementSelected.Contains(port))
                {
                    return false;
                }
            }

            return true;
        }

        private void UpdateGraphWithPortSelection(IElement element, bool select, bool isLag = false)
        {
            List<IElement> toUpdate = new List<IElement>();

            // For a LAG, each member port in the graph is updated and the LAG element itself is
            // not; otherwise just the one element.
            if (isLag)
            {
                toUpdate = element.GetAllChildsOfType(AddressType.PortAddress);
            }
            else
            {
                toUpdate.Add(element);
            }

            foreach (var port in toUpdate)
            {
                IModelItem graphItem = null;
                if (MyGraphPortSelection.GetElementFromGraph(port, ref graphItem))
                {
                    TwoStylesPortTag portTag = graphItem.Tag as TwoStylesPortTag;
                    if (portTag != null)
                    {
                        portTag.PortIsSelected = select;
                    }
                }
            }
        }

        protected ElementRowTag GetRowTag(IElement el)
        {
            // Returns null for elements without a row, which callers check with a type pattern or
            // null check.
            if (elementRowTag.ContainsKey(el))
            {
                return elementRowTag[el];
            }

            return null;
        }

        protected virtual bool OpenNode(INode nodeView)
        {
            DefaultElementTag nodeTag = nodeView.Tag as DefaultElementTag;
            // Disabled nodes and nodes without an element cannot be opened.
            if (nodeTag == null || nodeTag.ItsElement == null || !nodeTag.NodeEnabledStatus)
            {
                return false;
            }

            // The same call opens or closes the node; the click handler decides which case
            // applies.
            MyGraphPortSelection.AutomaticOpenCloseNode(nodeTag.ItsElement);

            return true;
        }

        protected virtual bool PortSelection(INode nodeView, IPort portView)
        {
            TwoStylesPortTag portTag = portView.Tag as TwoStylesPortTag;
            // A port can be toggled only when its tag allows it; unavailable and blocked ports are
            // ignored.
            if (portTag == null || portTag.ItsElement == null || !portTag.ActionAllowed)
            {
                return false;
            }

            // The row is followed before toggling so the grid and graph highlight the clicked
            // port.
            ServiceWizardSelectionRowTag portRowTag = GetRowTag(portTag.ItsElement) as ServiceWizardSelectionRowTag;
            ElementFollowMe(portRowTag);
            ElementSelected(portTag.ItsElement);

            return true;
        }

        protected virtual bool CloseNode(INode nodeView)
        {
            DefaultElementTag nodeTag = nodeView.Tag as DefaultElementTag;

            // Unlike OpenNode, a disabled node can still be closed.
            if (nodeTag == null || nodeTag.ItsElement == null)
            {
                return false;
            }

            MyGraphPortSelection.AutomaticOpenCloseNode(nodeTag.ItsElement);

            return true;
        }

        protected virtual bool ExtraOnClick(INode nodeView, IPort portView)
        {
            // Returns false so the default click handling runs; derived pages return true to
            // handle a click themselves.
            return false;
        }

        /// <summary>
        /// Return the node element that is related with the port element passed.
        /// </summary>
        /// <param name="elementRowTag"></param>
        /// <returns></returns>
        protected virtual ConfiguredNode GetRelatedNode(ServiceWizardSelectionRowTag elementRowTag)
        {
            return null;
        }

        protected virtual void ExtraOnGraphLoaded()
        {
        }
        #endregion

        #region ETree

        public virtual bool ETreeEnabled
        {
            // Reads through a fresh handler, so the value follows the current wizard data.
            get { return TheDatahandlerServiceWizardEthernet.ETreeEnabled; }
        }

        private void UpdateEtreePortModeElementRemoved(IElement element)
        {
            if (!ETreeEnabled)
            {
                return;
            }

            // Removes the port's mode from the map, then disables the row combos.
            TheDatahandlerServiceWizardEthernet.PortsETreeModes.Remove(element.ElementAddress);

            UpdateETreePortModeTag(false, element);
        }

        private void UpdateEtreePortModeElementAdded(IElement element)
        {
            if (!ETreeEnabled)
            {
                return;
            }

            // A newly selected port always starts as Leaf.
            TheDatahandlerServiceWizardEthernet.PortsETreeModes[element.ElementAddress] = PortETreeMode.Leaf;

            UpdateETreePortModeTag(true, element);
        }

        private void UpdateETreePortModeTag(bool enabled, IElement element)
        {
            // The followed port row is set to Leaf (index 1, matching LoadPage's list) and its
            // combo enabled or disabled with the port.
            if (TsElementFollowMe?.ItsElement is Port)
            {
                TsElementFollowMe.ETreeIndication = ETreeComboBoxItems.ETreeModes[1];
                TsElementFollowMe.ETreeIndex = 1;
                TsElementFollowMe.ETreeEnabled = enabled;
            }

            // The port's own row gets the same state, so it is set again if it is also the
            // followed row.
            if (GetRowTag(element) is ServiceWizardSelectionRowTag elementPageRowTag)
            {
                elementPageRowTag.ETreeIndication = ETreeComboBoxItems.ETreeModes[1];
                elementPageRowTag.ETreeIndex = 1;
                elementPageRowTag.ETreeEnabled = enabled;
            }
        }

        public virtual ICommand GetETreeUpdateCommand()
        {
            return ETreeModeUpdateCommand;
        }

        private ICommand eTreeUpdateCommand;

        public ICommand ETreeModeUpdateCommand
        {
            // Rows call this command with themselves as the parameter when their E-Tree combo
            // changes.
            get { return eTreeUpdateCommand ?? (eTreeUpdateCommand = new RelayCommand<ServiceWizardSelectionRowTag>(ETreeModeUpdate)); }
        }

        private void ETreeModeUpdate(ServiceWizardSelectionRowTag rowTag)
        {
            if (rowTag.ItsElement == null)
            {
                return;
            }

            // Index -1 means nothing is chosen in the combo, so the stored mode stays.
            if (rowTag.ETreeIndex == -1)
            {
                return;
            }

            // The combo index is shifted by one and compared with Leaf's enum value; any other
            // index stores Root.
            if (rowTag.ETreeIndex + 1 == (int)PortETreeMode.Leaf)
            {
                TheDatahandlerServiceWizardEthernet.PortsETreeModes[rowTag.ItsElement.ElementAddress] = PortETreeMode.Leaf;
            }
            else
            {
                TheDatahandlerServiceWizardEthernet.PortsETreeModes[rowTag.ItsElement.ElementAddress] = PortETreeMode.Root;
            }

            CheckPortETreeMode();
        }

        #endregion

        #region PortETreeMode

        private void CheckPortETreeMode()
        {
            // Skipped while multiple selection is on; isValid and pageMessage then keep the values
            // from DoCheckValidPortSelection.
            if (MultipleSelection)
            {
                return;
            }

            MethodResult error = MethodResult.OK;

            // Step 23 is set through a fresh handler and run by the model on the wizard's current
            // data.
            TheDatahandlerServiceWizardEthernet.WizardData.WizardStep = 23;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out error);
            // The message is taken before the success check, so a failed step leaves its errors
            // for PageMessage.
            pageMessage = error.GetAggregatedLocalizedErrorMessages();

            if (!error.Success)
            {
                isValid = false;
                return;
            }

            // Only a successful step replaces the wizard data and marks the page valid.
            ItsGuiWizard.WizardData = wizardData;
            isValid = true;
        }
        #endregion

        #region masterslave

        #region Masterslave file

        /// <summary>
        /// Gets whether the master/slave indication is available.
        /// </summary>
        public virtual bool HasMasterSlaveInd
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the command that updates the master/slave indication of a row.
        /// </summary>
        public virtual ICommand GetMasterSlaveUpdateCommand()
        {
            // No master/slave command here, so rows get a null command unless a derived page
            // overrides this.
            return null;
        }

        #endregion

        #region VlanBased
        /// <summary>
        /// Gets whether the service is based on port VLANs.
        /// </summary>
        public bool HasPortVlan
        {
            get
            {
                // Read through a fresh handler over the current data; the L3 port rules below also
                // check this flag.
                return TheDatahandlerServiceWizardEthernet.VlanBased;
            }
        }

        #endregion

        #endregion

        private void EnableDisableTwoStylesPortTag(IElement element, bool enable = true)
        {
            Port port = element as Port;

            // A LAG is handled by applying the same state to each member port, then to the LAG
            // itself.
            if (port != null && port.IsLag)
            {
                var childs = port.GetAllChildsOfType(AddressType.PortAddress);
                foreach (var child in childs)
                {
                    EnableDisableTwoStylesPortTag(child, enable);
                }
            }

            IModelItem graphItem = null;
            // Only a graph port whose tag holds this very element is changed; elements not in the
            // graph are skipped.
            if (MyGraphPortSelection.GetElementFromGraph(element, ref graphItem))
            {
                TwoStylesPortTag portTag = graphItem.Tag as TwoStylesPortTag;
                if (portTag != null && portTag.ItsElement.Equals(element))
                {
                    portTag.ActionAllowed = enable;
                }
            }
        }

        private void CheckL3SelectableElements(IElement element, bool select)
        {
            Port port = element as Port;

            // The card is found as the load owner of the port's parent; the rules apply only to
            // ports on a ConfiguredCard in a VLAN-based service.
            var cardElement = element.Parent.GetLoadOwner() as ConfiguredCard;

            if (port == null || cardElement == null || !TheDatahandlerServiceWizardEthernet.VlanBased)
            {
                return;
            }

            // Front-end and back-end ports on one card exclude the card's other ports, and the
            // other way round.
            if (port.IsBackEndPort() || port.IsFrontEndPort())
            {
                if (select)
                {
                    // Example: selecting a front-end port disables both the row checkbox and the
                    // graph port of every other non-front, non-back port on its card.
                    foreach (var el in elementRowTag)
                    {
                        var portVisual = el.Key as Port;

                        if (portVisual != null && portVisual.Parent.GetLoadOwner().Equals(cardElement) &&
                            !portVisual.IsFrontEndPort() && !portVisual.IsBackEndPort())
                        {
                            el.Value.ElementSelectedEnable = false;
                            EnableDisableTwoStylesPortTag(portVisual, false);
                        }
                    }
                }
                else
                {
                    // While any front-end port on the card is still selected, the other ports stay
                    // disabled.
                    foreach (var el in elementRowTag)
                    {
                        Port portVisual = el.Key as Port;

                        if (portVisual != null && portVisual.Parent.GetLoadOwner().Equals(cardElement) &&
                            portVisual.IsFrontEndPort() && el.Value.ElementSelected == true)
                        {
                            return;
                        }
                    }

                    // With no selected front-end port left on the card, its other ports are
                    // enabled again in the grid and graph.
                    foreach (var el in elementRowTag)
                    {
                        var portVisual = el.Key as Port;

                        if (portVisual != null && portVisual.Parent.GetLoadOwner().Equals(cardElement) &&
                            !portVisual.IsFrontEndPort() && !portVisual.IsBackEndPort())
                        {
                            el.Value.ElementSelectedEnable = true;
                            EnableDisableTwoStylesPortTag(portVisual, true);
                        }
                    }
                }
            }
            else
            {
                // A plain port being selected disables the front-end ports on its card.
                if (select)
                {
                    foreach (var el in elementRowTag)
                    {
                        var portVisual = el.Key as Port;

                        if (portVisual != null && portVisual.Parent.GetLoadOwner().Equals(cardElement) &&
                            portVisual.IsFrontEndPort())
                        {
                            el.Value.ElementSelectedEnable = false;
                            EnableDisableTwoStylesPortTag(portVisual, false);
                        }
                    }
                }
                else
                {
                    // Deselecting a plain port enables the front-end ports on its card again.
                    foreach (var el in elementRowTag)
                    {
                        var portVisual = el.Key as Port;

                        if (portVisual != null && portVisual.Parent.GetLoadOwner().Equals(cardElement) &&
                            portVisual.IsFrontEndPort())
                        {
                            el.Value.ElementSelectedEnable = true;
                            EnableDisableTwoStylesPortTag(portVisual, true);
                        }
                    }
                }
            }
        }

        private void CheckL3Ports()
        {
            // Applied only to VLAN-based services, on graph load, to the ports selected so far.
            if (!TheDatahandlerServiceWizardEthernet.VlanBased)
            {
                return;
            }

            var cardsToCheck = new List<IElement>();
            // Each card is handled once, through the first selected port found on it.
            foreach (var element in elementSelected)
            {
                var port = element as Port;

                if (port != null && !cardsToCheck.Contains(port.Parent))
                {
                    cardsToCheck.Add(port.Parent);

                    // A selected virtual port disables every other port on its card.
                    if (port.IsVirtualPort())
                    {
                        foreach (var child in port.Parent.GetAllChildsOfType(AddressType.PortAddress))
                        {
                            if (!child.Equals(port))
                            {
                                if (elementRowTag.ContainsKey(child))
                                {
                                    elementRowTag[child].ElementSelectedEnable = false;
                                }

                                EnableDisableTwoStylesPortTag(child, false);
                            }
                        }
                    }
                    else
                    {
                        // A selected non-virtual port disables only the virtual ports on its card.
                        foreach (var child in port.Parent.GetAllChildsOfType(AddressType.PortAddress))
                        {
                            if (!child.Equals(port))
                            {
                                var childPort = child as Port;

                                if (childPort != null && childPort.IsVirtualPort())
                                {
                                    if (elementRowTag.ContainsKey(childPort))
                                    {
                                        elementRowTag[childPort].ElementSelectedEnable = false;
                                    }

                                    EnableDisableTwoStylesPortTag(childPort, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddDefaultBackEndPorts()
        {
            // Runs steps 2, 24 and 26 in order; each successful result replaces the wizard data
            // and reloads the handler before the next step.
            DatahandlerServiceWizardEthernet handler = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            handler.WizardData.WizardStep = 2;
            MethodResult result;
            // A failed step keeps the previous data, and the next step still runs on it.
            WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (result.Success)
            {
                ItsGuiWizard.WizardData = newWizardData;
                handler.LoadWizardData(ItsGuiWizard.WizardData);
            }

            // The step number is set on the handler's data object, which may differ from the one
            // just stored in the wizard.
            handler.WizardData.WizardStep = 24;
            newWizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (result.Success)
            {
                ItsGuiWizard.WizardData = newWizardData;
                handler.LoadWizardData(ItsGuiWizard.WizardData);
            }

            // The last step runs on the data left by step 24, or by step 2 if step 24 failed.
            handler.WizardData.WizardStep = 26;
            newWizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (result.Success)
            {
                ItsGuiWizard.WizardData = newWizardData;
                handler.LoadWizardData(ItsGuiWizard.WizardData);
            }
        }
    }
}
