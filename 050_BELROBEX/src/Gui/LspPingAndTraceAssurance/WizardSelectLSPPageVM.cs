/*
 * Lets the user pick two nodes of the connection held in the shared measurement config data, mark
 * one as source and one as destination, and then choose an LSP between them. Clicks on graph nodes
 * and row commands in the node grid both go through ElementSelected, which caps the selection at
 * two nodes and gives each one a source/destination index. CheckValidNodeSelection then asks the
 * model's wizard step to check the pair and, on success, FillLspTable asks for the possible LSPs
 * and lists the matching ones from the connection's data handler. Choosing an LSP highlights its
 * links in the graph and sets the tunnel values that make the page valid. SetMeasurementParameters
 * writes the connection, nodes and LSP choice back into the config data on either page change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;
using BELROBEX.LspPingAndTraceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using yWorks.Support;

// ReSharper disable once CheckNamespace
namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class WizardSelectLSPPageVM<T> : AssuranceBasePageViewModel where T : ILspPingAndTraceMeasurementConfigData
    {
        #region Events (+ eventhandlers)

        #endregion

        #region Members

        #region Diagram fields

        /// <summary>
        /// Alias for the node-selection layer; this is the instance handed to the graph helper as
        /// "graphBase" and to the follow-me helper.
        /// </summary>
        public IGraphDefaultLayer MyGraphBase => MyGraphNodeSelection;

        public IGraphDefaultLayer MyGraphNodeSelection { get; private set; }

        /// <summary>
        /// Result of the last ElementFollowMe call; it is passed back in on the next call so the
        /// helper receives the previously followed element.
        /// </summary>
        private IElement nodeFollowMe;

        #endregion

        #region DataGrid fields

        /// <summary>
        /// One row per entry in nodeRowTags; the two are filled together by AddNodeToTable and
        /// cleared together by FillNodeTable.
        /// </summary>
        public ObservableCollection<AssuranceNodeRowTag> NodeElements { get; private set; }

        public ObservableCollection<AssuranceNodeRowTag> NodeElementsSelection { get; set; }

        /// <summary>
        /// Element-to-row lookup used to flip a row's checked state and read its SourceDestIndex;
        /// its keys are also the nodes made selectable in the graph once the model is ready.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> nodeRowTags = new Dictionary<IElement, ElementRowTag>();

        private ElementRowTag nodeRowFollowMe;
        /// <summary>
        /// Setting the focused row moves the follow-me to its element (a null row skips that step)
        /// and clears the grid's selection collection in every case.
        /// </summary>
        public ElementRowTag NodeRowFollowMe
        {
            get
            {
                return nodeRowFollowMe;
            }
            set
            {
                nodeRowFollowMe = value;
                if (nodeRowFollowMe != null)
                {
                    SetElementNodeFollowMe(nodeRowFollowMe.ItsElement);
                }
                NodeElementsSelection.Clear();
            }
        }

        #endregion

        #region DataGrid LSP fields

        public ObservableCollection<AssuranceLspRowTag> Lsps { get; private set; }

        /// <summary>
        /// Rows keyed by LSPInfo instance; FillLspTable reads its count to decide whether to
        /// auto-select, and DeleteAllLsps clears it with the other LSP collections.
        /// </summary>
        private Dictionary<LSPInfo, AssuranceLspRowTag> lspRowTags = new Dictionary<LSPInfo, AssuranceLspRowTag>();

        public ObservableCollection<AssuranceLspRowTag> LspSelection { get; set; }

        private AssuranceLspRowTag lspSelected;
        /// <summary>
        /// Order matters: the old LSP is unhighlighted while lspSelected still points at it, then
        /// the new one is highlighted; swapping the steps would leave the old links marked. The
        /// redraw is skipped when no graph control is attached.
        /// </summary>
        public AssuranceLspRowTag LspSelected
        {
            get
            {
                return lspSelected;
            }
            set
            {
                UnHighLightLsp();
                lspSelected = value;
                HighLightLsp();
                if (MyGraphNodeSelection.ItsGraphControl != null)
                {
                    MyGraphNodeSelection.ItsGraphControl.UpdateVisual();
                }
                LspSelection.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Nodes currently selected, in click order, never more than two; list position does not
        /// decide source or destination, the rows' SourceDestIndex does.
        /// </summary>
        private List<IElement> nodeSelected = new List<IElement>();
        /// <summary>
        /// Links whose edge status is set to connection info for the highlighted LSP;
        /// UnHighLightLsp saves a copy into tempSelection and resets them.
        /// </summary>
        private List<IElement> linkSelected = new List<IElement>();
        private Connection selectedConnection;

        /// <summary>
        /// isValid is the page's answer to IsValid; pageMessage is only reported while the page is
        /// invalid.
        /// </summary>
        private bool isValid;
        private string pageMessage;

        private ILspPingAndTraceGraph lspPingAndTraceGraph;

        /// <summary>
        /// Tunnel values of the chosen LSP, copied into the config data on page change; reset to
        /// empty, null and 0 whenever no LSP is chosen.
        /// </summary>
        private string selectedTunnelIndex = string.Empty;
        private LSPInfo selectedLspInfo = null;
        private int selectedFullTunnelId = 0;

        /// <summary>
        /// Listed LSPs keyed by LspId; AddLspToTable drops any LSPInfo whose id is already present,
        /// and highlighting looks rows up through this id.
        /// </summary>
        private Dictionary<int, LSPInfo> lspInfos = new Dictionary<int, LSPInfo>();

        /// <summary>
        /// Set by CheckValidNodeSelection from the rows' indices; FillLspTable reads their
        /// addresses, so it only works after a two-node check.
        /// </summary>
        private IElement sourceNode;
        private IElement destNode;

        /// <summary>
        /// Per-LSP copy of linkSelected, saved when the LSP is unhighlighted and restored when it
        /// is highlighted again.
        /// </summary>
        private Dictionary<LSPInfo, List<IElement>> tempSelection = new Dictionary<LSPInfo, List<IElement>>();

        /// <summary>
        /// Row whose check box is currently on; SelectLspCommandExecute unchecks it before reading
        /// a new click, so at most one LSP row stays checked.
        /// </summary>
        private AssuranceLspRowTag lspSelectedInHandler = null;

        #endregion

        #region Constructor

        /// <summary>
        /// The layer must exist before the graph helper is built, since it is passed in as
        /// "graphBase"; ConfigureInteraction then hooks ItemClicked on that layer, and InitTables
        /// creates the collections every later fill uses. The config data is cast to T here and
        /// throughout, so a config object of another type fails at that cast.
        /// </summary>
        public WizardSelectLSPPageVM(IGuiAssurance gAss)
            : base(gAss)
        {
            MyGraphNodeSelection = IoContainer.Container.GetInstanceOf<IGraphDefaultLayer>(new Dictionary<string, object> { { "foldingEnabled", true } });
            MyGraphNodeSelection.InitGraphModelDone += NodeSelectionGraph_InitGraphModelDone;

            lspPingAndTraceGraph = IoContainer.Container.GetInstanceOf<ILspPingAndTraceGraph>(new Dictionary<string, object>
            {
                { "graphBase", MyGraphBase },
                { "configData", (T)base.ItsGuiAssurance.MeasurementConfigData }
            });

            ConfigureInteraction();

            InitTables();

            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
        }

        #endregion

        #region IDisposable

        #region IDisposable Support
        /// <summary>
        /// Detaches the two handlers attached in the constructor before disposing the layer; any
        /// exception is logged and not rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphNodeSelection.InitGraphModelDone -= NodeSelectionGraph_InitGraphModelDone;
                MyGraphNodeSelection.EditorInputMode.ItemClicked -= EditorInputMode_ItemClicked;
                MyGraphNodeSelection.Dispose();
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }
        #endregion

        #endregion

        #region Diagram events

        /// <summary>
        /// Runs when the layer's graph model is ready: forces edit mode, adds the editor input
        /// mode, draws the graph and marks nodes selectable. Only nodes already in nodeRowTags at
        /// this moment are passed as selectable, so the node table must be filled by then. Any
        /// error is shown in a message box and logged.
        /// </summary>
        private void NodeSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                EditModeCommandExecute();
                MyGraphNodeSelection.ItsGraphControl.InputModes.Add(MyGraphNodeSelection.EditorInputMode);
                lspPingAndTraceGraph.DrawInitGraph();
                lspPingAndTraceGraph.NodesSelectable(nodeRowTags.Keys.ToList());
                lspPingAndTraceGraph.AddMeasurementInfo();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// A click on a graph node toggles its selection just like a row click; non-node items and
        /// nodes without a tag or element are ignored. Validation runs only when the toggle was
        /// accepted, which is false when a third node is clicked.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                var node = e.Item as INode;
                if (node == null)
                {
                    return;
                }

                var nodeTag = node.Tag as ModelItemTag;
                if (nodeTag == null || nodeTag.ItsElement == null)
                {
                    return;
                }

                if (ElementSelected(nodeTag.ItsElement))
                {
                    CheckValidNodeSelection();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Selection_ItemSelected error: {0}", ex.ToString());
            }
        }

        #endregion

        #region AssuranceBasePageViewModel

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardAssuranceSelectNodes", ModuleType.Wizard); }
        }

        /// <summary>
        /// True only after SetSelectedLsp has accepted a non-null LSP; every node or LSP reset sets
        /// it back to false.
        /// </summary>
        public override bool IsValid()
        {
            return isValid;
        }

        public override string PageMessage()
        {
            return isValid ? string.Empty : pageMessage;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// SourceDestSelection is static, so this list is shared by all node rows and rebuilt on
        /// each load. State is reset only when the config data holds a different connection than
        /// the one last seen, so returning with the same connection keeps the earlier choices.
        /// lspSelected is set directly here, bypassing its setter, so no unhighlighting or redraw
        /// happens.
        /// </summary>
        public override void LoadPage()
        {
            AssuranceNodeRowTag.SourceDestSelection = new List<string>
            {
                GuiTranslation.Translate("AssuranceWizardSourceNode", ModuleType.Wizard),
                GuiTranslation.Translate("AssuranceWizardDestNode", ModuleType.Wizard)
            };
            if (selectedConnection != ((T)base.ItsGuiAssurance.MeasurementConfigData).SelectedConnection)
            {
                selectedConnection = ((T)base.ItsGuiAssurance.MeasurementConfigData).SelectedConnection;
                nodeSelected.Clear();
                FillNodeTable();
                lspSelected = null;
                lspRowTags.Clear();
                lspSelectedInHandler = null;
                selectedLspInfo = null;
                selectedTunnelIndex = string.Empty;
                selectedFullTunnelId = 0;
                isValid = false;
                Lsps.Clear();
            }
        }

        public override void PageLoaded()
        {
            // Clears any application-wide cursor override so the normal cursor shows once the page
            // is up.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Both directions store the page's choices, so the config data reflects this page even
        /// when the user goes back.
        /// </summary>
        public override void NextPage()
        {
            SetMeasurementParameters();
        }

        public override void PrevPage()
        {
            SetMeasurementParameters();
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        #endregion

        #region Table init/fill

        /// <summary>
        /// Must run before any fill, since every later Add and Clear works on these collections.
        /// </summary>
        private void InitTables()
        {
            NodeElements = new ObservableCollection<AssuranceNodeRowTag>();
            NodeElementsSelection = new ObservableCollection<AssuranceNodeRowTag>();

            Lsps = new ObservableCollection<AssuranceLspRowTag>();
            LspSelection = new ObservableCollection<AssuranceLspRowTag>();
        }

        #region Element selection
        private ICommand selectNodeCommand;
        public ICommand SelectNodeCommand
        {
            get
            {
                // Created once and cached; the same instance is handed to every node row by
                // AddNodeToTable.
                return selectNodeCommand ?? (selectNodeCommand = new RelayCommand<object>(
                    (param) =>
                    {
                        SelectNodeCommandExecute(param);
                    }));
            }
        }
        /// <summary>
        /// Row-side toggle; unlike a graph click, an accepted toggle also moves the follow-me to
        /// the element before validating.
        /// </summary>
        private void SelectNodeCommandExecute(object param)
        {
            var p = param as ElementRowTag;
            if (p == null || p.ItsElement == null)
            {
                return;
            }

            if (ElementSelected(p.ItsElement))
            {
                SetElementNodeFollowMe(p.ItsElement);
                CheckValidNodeSelection();
            }
        }
        #endregion

        #region LSP selection
        private ICommand selectLspCommand;
        public ICommand SelectLspCommand
        {
            get
            {
                return selectLspCommand ?? (selectLspCommand = new RelayCommand<object>(
                    (param) =>
                    {
                        SelectLspCommandExecute(param);
                    }));
            }
        }

        /// <summary>
        /// The previous row is unchecked first, then the clicked row's state is read. Example:
        /// clicking the row that is already checked unchecks it in the first step, so its
        /// ElementSelected reads false and the LSP choice is cleared. Highlighting is not touched
        /// here; that follows the LspSelected setter.
        /// </summary>
        private void SelectLspCommandExecute(object param)
        {
            if (lspSelectedInHandler != null)
            {
                lspSelectedInHandler.ElementSelected = false;
            }
            var p = param as AssuranceLspRowTag;
            if (p == null)
            {
                return;
            }

            // The decision reads the checked state of the row passed in.
            if (p.ElementSelected == true)
            {
                SetSelectedLsp(p.LSPInfo);
                lspSelectedInHandler = p;
            }
            else
            {
                SetSelectedLsp(null);
            }

        }

        #region Source/dest node
        private ICommand sourceDestCommand;
        public ICommand SourceDestCommand
        {
            get
            {
                return sourceDestCommand ?? (sourceDestCommand = new RelayCommand<object>(
                    (param) =>
                    {
                        SourceDestCommandExecute(param);
                    }));
            }
        }
        /// <summary>
        /// After the source/destination choice of a row changes, the pair is checked again (which
        /// may refill the LSP table) and the node's icon is replaced with one for its new index.
        /// </summary>
        private void SourceDestCommandExecute(object param)
        {
            var p = param as AssuranceNodeRowTag;
            if (p == null || p.ItsElement == null)
            {
                return;
            }

            CheckValidNodeSelection();
            lspPingAndTraceGraph.RemoveSourceDestIcon(p.ItsElement);
            lspPingAndTraceGraph.AddSourceDestIcon(p.ItsElement, p.SourceDestIndex);
        }
        #endregion

        #endregion

        #region Graph interaction
        private ICommand editModeCommand;
        public ICommand EditModeCommand
        {
            get
            {
                return editModeCommand ?? (editModeCommand = new RelayCommand<object>(
                    (param) =>
                    {
                        EditModeCommandExecute();
                    }));
            }
        }
        /// <summary>
        /// Only nodes are clickable, which raises ItemClicked; marquee, panning, moving, graph
        /// selection and selection painting are off, since this view model keeps the selection
        /// itself.
        /// </summary>
        private void EditModeCommandExecute()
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

        private ICommand layoutGraphCommand;
        public ICommand LayoutGraphCommand
        {
            get
            {
                return layoutGraphCommand ?? (layoutGraphCommand = new RelayCommand<object>(
                    (param) =>
                    {
                        LayoutGraphCommandExecute();
                    }));
            }
        }
        /// <summary>
        /// Delegates layout to the graph helper; no selection state changes.
        /// </summary>
        private void LayoutGraphCommandExecute()
        {
            lspPingAndTraceGraph.Layout();
        }

        private void ConfigureInteraction()
        {
            MyGraphNodeSelection.EditModeCommand = EditModeCommand;
            MyGraphNodeSelection.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }
        #endregion

        internal Connection SelectedConnection
        {
            get { return selectedConnection; }
            set { selectedConnection = value; }
        }

        /// <summary>
        /// Adds a row only once per element; each row gets the shared select and source/destination
        /// commands.
        /// </summary>
        internal void AddNodeToTable(IElement element)
        {
            if (!nodeRowTags.ContainsKey(element))
            {
                var newElementRowTag = new AssuranceNodeRowTag(element, SelectNodeCommand, SourceDestCommand);
                NodeElements.Add(newElementRowTag);
                nodeRowTags.Add(element, newElementRowTag);
            }
        }

        /// <summary>
        /// Returns null for an element that has no row.
        /// </summary>
        internal ElementRowTag GetNodeRowTag(IElement element)
        {
            return nodeRowTags.ContainsKey(element) ? nodeRowTags[element] : null;
        }

        /// <summary>
        /// Duplicates are judged by LspId, not by instance; lspInfos, Lsps and lspRowTags are
        /// always added to together.
        /// </summary>
        internal void AddLspToTable(LSPInfo lspInfo)
        {
            if (!lspInfos.ContainsKey(lspInfo.LspId))
            {
                var newLspRowTag = new AssuranceLspRowTag(lspInfo.GetName(), lspInfo, SelectLspCommand);
                Lsps.Add(newLspRowTag);
                lspInfos.Add(lspInfo.LspId, lspInfo);
                lspRowTags.Add(lspInfo, newLspRowTag);
            }
        }

        /// <summary>
        /// Clears all LSP state first, then returns silently with an empty table if the data
        /// handler, the wizard lookup or the wizard step fails. It needs sourceNode and destNode,
        /// which CheckValidNodeSelection sets before calling it. Rows follow the order of the
        /// possible LSPs: possible ids 3 and 7 against connection LSPs 7, 3 and 9 give rows 3 then
        /// 7; id 9 is left out.
        /// </summary>
        private void FillLspTable()
        {
            var methodResult = MethodResult.OK;
            if (selectedConnection == null)
            {
                return;
            }
            DeleteAllLsps();

            var connectionDataHandler = selectedConnection.GetDatahandler(false) as ConnectionWizardDataHandler;
            if (connectionDataHandler == null)
            {
                return;
            }

            var prepareWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(selectedConnection.GetType().Name);
            if (prepareWizard == null)
            {
                return;
            }

            var lspPingAndTraceDataHandler = new LspPingAndTraceDataHandler(LspPingAndTraceWizard.LspPingAndTraceWizard.WizardType);
            lspPingAndTraceDataHandler.WizardStep = LspPingAndTraceDataHandler.LspPingAndTraceWizardStep.GetPossibleLsps;
            lspPingAndTraceDataHandler.SourceNode = sourceNode.ElementAddress;
            lspPingAndTraceDataHandler.DestinationNode = destNode.ElementAddress;
            lspPingAndTraceDataHandler.Connection = selectedConnection.ElementAddress;

            var cpwData = Statics.ItsIModel.WizardStep(lspPingAndTraceDataHandler.WizardData, out methodResult);
            if (methodResult.Success)
            {
                lspPingAndTraceDataHandler = new LspPingAndTraceDataHandler(cpwData);
                foreach (var pLsp in lspPingAndTraceDataHandler.PossibleLsps)
                {
                    foreach (var lspInfo in connectionDataHandler.XTRANConnectionInfo.LSPs)
                    {
                        if (lspInfo.LspId == pLsp.LspId)
                        {
                            AddLspToTable(lspInfo);
                        }
                    }
                }

                // highlight only if one
                if (lspRowTags.Count == 1)
                {
                    lspRowTags.First().Value.ElementSelected = true;
                    lspSelected = lspRowTags.First().Value;
                    HighLightLsp();
                    SetSelectedLsp(lspRowTags.First().Key);
                }
            }
        }

        /// <summary>
        /// Starts invalid; if the data handler is unavailable it returns with the earlier tunnel
        /// values left as they were. For a non-null LSP, lspSelectedInHandler takes the highlighted
        /// row, which the command handler then overwrites with the clicked row.
        /// </summary>
        private void SetSelectedLsp(LSPInfo lspInfo)
        {
            isValid = false;
            var connectionDataHandler = selectedConnection.GetDatahandler(false) as ConnectionWizardDataHandler;
            if (connectionDataHandler == null)
            {
                return;
            }

            selectedLspInfo = lspInfo;
            if (lspInfo == null)
            {
                selectedTunnelIndex = string.Empty;
                selectedFullTunnelId = 0;
                isValid = false;
                lspSelectedInHandler = null;
            }
            else
            {
                lspSelectedInHandler = lspSelected;
                selectedTunnelIndex = lspInfo.TunnelIndex;
                selectedFullTunnelId = lspInfo.MegId;
                isValid = true;
            }
        }

        /// <summary>
        /// Unhighlighting must run before lspInfos is cleared, because UnHighLightLsp looks the LSP
        /// up there by id and would skip the link reset otherwise.
        /// </summary>
        private void DeleteAllLsps()
        {
            UnHighLightLsp();
            lspInfos.Clear();
            tempSelection.Clear();
            linkSelected.Clear();
            ClearAllLsps();
            Lsps.Clear();
            lspRowTags.Clear();
        }

        /// <summary>
        /// Drops the highlighted row without the setter, so links are not reset here; DeleteAllLsps
        /// unhighlights before calling this.
        /// </summary>
        private void ClearAllLsps()
        {
            isValid = false;
            if (lspSelected != null)
            {
                lspSelected.RowHighlighted = false;
                lspSelected = null;
            }
        }

        #endregion

        /// <summary>
        /// Rows are rebuilt from the handler's SelectedNodes addresses, and addresses that do not
        /// resolve to an element are skipped. With no connection it returns before clearing, so old
        /// rows stay; if the wizard lookup or handler fails, the table ends empty.
        /// </summary>
        private void FillNodeTable()
        {
            if (selectedConnection == null)
            {
                return;
            }
            NodeElements.Clear();
            nodeRowTags.Clear();

            var prepareWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(selectedConnection.GetType().Name);
            if (prepareWizard == null)
            {
                return;
            }

            var connectionDataHandler = selectedConnection.GetDatahandler(false) as ConnectionWizardDataHandler;
            if (connectionDataHandler == null)
            {
                return;
            }
            foreach (var address in connectionDataHandler.SelectedNodes)
            {
                var iElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(address);
                if (iElement != null)
                {
                    AddNodeToTable(iElement);
                }
            }
        }

        /// <summary>
        /// Toggle with a cap of two: a third new element is unchecked and false is returned.
        /// Otherwise the element is removed or added, and CheckAddNodeSelection runs before the
        /// add, so it sees only the other nodes. An element without a row changes nothing but still
        /// returns true.
        /// </summary>
        private bool ElementSelected(IElement element)
        {
            if (!nodeSelected.Contains(element) && nodeSelected.Count == 2)
            {
                if (nodeRowTags.ContainsKey(element))
                {
                    nodeRowTags[element].ElementSelected = false;
                }
                return false;
            }

            if (nodeSelected.Contains(element))
            {
                if (nodeRowTags.ContainsKey(element))
                {
                    nodeRowTags[element].ElementSelected = false;
                    CheckRemoveNodeSelection(nodeRowTags[element] as AssuranceNodeRowTag);
                    element.SetElementSelection(MyGraphNodeSelection, false);
                    nodeSelected.Remove(element);
                }
            }
            else
            {
                if (nodeRowTags.ContainsKey(element))
                {
                    nodeRowTags[element].ElementSelected = true;
                    CheckAddNodeSelection(nodeRowTags[element] as AssuranceNodeRowTag);
                    element.SetElementSelection(MyGraphNodeSelection, true);
                    nodeSelected.Add(element);
                }
            }

            if (MyGraphNodeSelection.ItsGraphControl != null)
            {
                MyGraphNodeSelection.ItsGraphControl.InvalidateVisual();
            }

            return true;
        }

        /// <summary>
        /// Example: the first node (count 0) gets index 0, the source; the second gets the opposite
        /// of the first, so 1 if the first is still 0, or 0 if the user switched the first to 1. A
        /// count of two cannot reach here, because ElementSelected refuses a third node.
        /// </summary>
        private void CheckAddNodeSelection(AssuranceNodeRowTag nodeRowTag)
        {
            if (nodeRowTag == null)
            {
                return;
            }

            if (nodeSelected.Count != 1)
            {
                nodeRowTag.SourceDestIndex = 0;
            }
            else if (nodeSelected.Count == 1 && nodeRowTags.ContainsKey(nodeSelected[0]))
            {
                var nextRowTag = nodeRowTags[nodeSelected[0]] as AssuranceNodeRowTag;
                if (nextRowTag != null)
                {
                    nodeRowTag.SourceDestIndex = nextRowTag.SourceDestIndex == 0 ? 1 : 0;
                }
            }

            lspPingAndTraceGraph.AddSourceDestIcon(nodeRowTag.ItsElement, nodeRowTag.SourceDestIndex);
        }

        /// <summary>
        /// Index -1 marks a row as neither source nor destination, so SetMeasurementParameters
        /// skips it.
        /// </summary>
        private void CheckRemoveNodeSelection(AssuranceNodeRowTag nodeRowTag)
        {
            if (nodeRowTag == null)
            {
                return;
            }

            nodeRowTag.SourceDestIndex = -1;

            lspPingAndTraceGraph.RemoveSourceDestIcon(nodeRowTag.ItsElement);
        }

        /// <summary>
        /// Any message set below clears the LSPs and invalidates the page at the end. Fewer or more
        /// than two nodes gives the select-two message; equal indices give a missing destination or
        /// source message. Even then source and destination are still derived and the wizard step
        /// runs: with both at 0, row 0 becomes source and row 1 destination, and any LSPs filled
        /// are deleted again because the message is set. On failure, the first error's text becomes
        /// the message.
        /// </summary>
        private void CheckValidNodeSelection()
        {
            pageMessage = string.Empty;
            if (nodeSelected.Count == 2)
            {
                var methodResult = MethodResult.OK;

                if (nodeRowTags.ContainsKey(nodeSelected[0]) && nodeRowTags.ContainsKey(nodeSelected[1]))
                {
                    var row0Tag = nodeRowTags[nodeSelected[0]] as AssuranceNodeRowTag;
                    var row1Tag = nodeRowTags[nodeSelected[1]] as AssuranceNodeRowTag;

                    if (row0Tag != null && row1Tag != null)
                    {

                        if (row0Tag.SourceDestIndex == 0 && row1Tag.SourceDestIndex == 0)
                        {
                            pageMessage = GuiTranslation.Translate("AssuranceWizardSelectADestNode", ModuleType.Wizard);
                        }

                        if (row0Tag.SourceDestIndex == 1 && row1Tag.SourceDestIndex == 1)
                        {
                            pageMessage = GuiTranslation.Translate("AssuranceWizardSelectASourceNode", ModuleType.Wizard);
                        }

                        sourceNode = row0Tag.SourceDestIndex == 0 ? row0Tag.ItsElement : row1Tag.ItsElement;
                        destNode = row0Tag.SourceDestIndex == 1 ? row0Tag.ItsElement : row1Tag.ItsElement;

                        var lspPingAndTraceDataHandler = new LspPingAndTraceDataHandler(LspPingAndTraceWizard.LspPingAndTraceWizard.WizardType);
                        lspPingAndTraceDataHandler.WizardStep = LspPingAndTraceDataHandler.LspPingAndTraceWizardStep.CheckNodeSelection;
                        lspPingAndTraceDataHandler.SourceNode = sourceNode.ElementAddress;
                        lspPingAndTraceDataHandler.DestinationNode = destNode.ElementAddress;
                        lspPingAndTraceDataHandler.Connection = selectedConnection.ElementAddress;
                        lspPingAndTraceDataHandler.LspId = -1;

                        var cpwData = Statics.ItsIModel.WizardStep(lspPingAndTraceDataHandler.WizardData, out methodResult);
                        if (!methodResult.Success)
                        {
                            pageMessage = methodResult.Errors[0].ErrorText;
                        }
                        else
                        {
                            lspPingAndTraceDataHandler.WizardData = cpwData;
                            FillLspTable();
                        }
                    }
                }
            }
            else
            {
                pageMessage = GuiTranslation.Translate("AssuranceWizardSelectTwoNodes", ModuleType.Wizard);
            }

            if (!string.IsNullOrEmpty(pageMessage))
            {
                DeleteAllLsps();
                isValid = false;
            }
        }

        /// <summary>
        /// Linear search of the connection's LSPs by id; returns null when no id matches.
        /// </summary>
        private LSPInfo GetLspInfo(int lspId)
        {
            foreach (var c in selectedConnection.ConnectionInfoFromDataHandler.LSPs)
            {
                if (c.LspId == lspId)
                {
                    return c;
                }
            }

            return null;
        }

        /// <summary>
        /// All earlier values are cleared first (null nodes, LSP id -1, destination not an LSR), so
        /// nothing stale survives a changed selection. A row with index 0 becomes the source and
        /// one with 1 the destination; if both rows share an index, the later node in nodeSelected
        /// wins and the other end stays null. LSP values are written only when one is chosen.
        /// </summary>
        private void SetMeasurementParameters()
        {
            // remove all existent nodes
            ((T)base.ItsGuiAssurance.MeasurementConfigData).SelectedConnection = selectedConnection;
            ((T)base.ItsGuiAssurance.MeasurementConfigData).SourceNode = null;
            ((T)base.ItsGuiAssurance.MeasurementConfigData).DestNode = null;
            ((T)base.ItsGuiAssurance.MeasurementConfigData).SetSelectedLspInfo(-1);
            ((T)base.ItsGuiAssurance.MeasurementConfigData).SetDestNodeIsLsr(false);

            // set new values
            foreach (var node in nodeSelected)
            {
                if (nodeRowTags.ContainsKey(node))
                {
                    if ((nodeRowTags[node] as AssuranceNodeRowTag).SourceDestIndex == 0)
                    {
                        ((T)base.ItsGuiAssurance.MeasurementConfigData).SourceNode = node;
                    }
                    else if ((nodeRowTags[node] as AssuranceNodeRowTag).SourceDestIndex == 1)
                    {
                        ((T)base.ItsGuiAssurance.MeasurementConfigData).DestNode = node;
                    }
                }
            }

            if (selectedLspInfo != null)
            {
                ((T)base.ItsGuiAssurance.MeasurementConfigData).SetSelectedLspInfo(selectedLspInfo.LspId);
                ((T)base.ItsGuiAssurance.MeasurementConfigData).SetSelectedTunnelIndex(selectedTunnelIndex);
                ((T)base.ItsGuiAssurance.MeasurementConfigData).SetSelectedTunnelIdentifier(selectedFullTunnelId);
            }
        }

        #region Node follow me

        /// <summary>
        /// A null element is ignored; the helper gets the previously followed element and the row
        /// lookup, and its result is kept for the next call.
        /// </summary>
        private void SetElementNodeFollowMe(IElement element, bool clearCurrent = false)
        {
            if (element == null)
            {
                return;
            }

            nodeFollowMe = element.ElementFollowMe(nodeFollowMe, nodeRowTags, MyGraphBase, false, clearCurrent);
        }

        #endregion

        #region Lsp follow me

        /// <summary>
        /// The row highlight is cleared even when the LSP id is no longer in lspInfos, but the
        /// links are then left as they are. Each link is found in the graph either directly or as a
        /// pair with the connection, and its following is turned off.
        /// </summary>
        private void UnHighLightLsp()
        {
            if (lspSelected == null)
            {
                return;
            }
            lspSelected.RowHighlighted = false;
            if (!lspInfos.ContainsKey(lspSelected.LSPInfo.LspId))
            {
                return;
            }
            var lspInfo = lspInfos[lspSelected.LSPInfo.LspId];
            foreach (var link in lspInfo.Links)
            {
                var cLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                IModelItem item = null;
                if (cLink != null)
                {
                    if (MyGraphNodeSelection.GetElementFromGraph(cLink, ref item) ||
                        MyGraphNodeSelection.GetElementPairFromGraph(cLink, selectedConnection, ref item))
                    {
                        var linkTag = (item as ITagOwner).Tag as NetworkLinkTag;
                        if (linkTag != null)
                        {
                            linkTag.FollowElement = false;
                        }
                    }
                }
            }

            // The copy matters: after HighLightLsp, linkSelected is the very list stored in
            // tempSelection, so clearing it below without copying first would empty the saved
            // entry too.
            var tempList = new List<IElement>();
            tempList.AddRange(linkSelected);
            if (tempSelection.ContainsKey(lspInfo))
            {
                tempSelection[lspInfo] = tempList;
            }
            else
            {
                tempSelection.Add(lspInfo, tempList);
            }

            foreach (var element in linkSelected)
            {
                element.SetEdgeStatus(MyGraphNodeSelection, NetworkLinkTag.EnumEdgeStatus.eLink);
            }
            linkSelected.Clear();
        }

        /// <summary>
        /// Mirror of UnHighLightLsp: marks the row, turns on following for each link edge, then
        /// restores this LSP's saved links and marks their edges as connection info. linkSelected
        /// becomes the saved list itself, not a copy.
        /// </summary>
        private void HighLightLsp()
        {
            if (lspSelected == null)
            {
                return;
            }
            lspSelected.RowHighlighted = true;
            if (!lspInfos.ContainsKey(lspSelected.LSPInfo.LspId))
            {
                return;
            }
            var lspInfo = lspInfos[lspSelected.LSPInfo.LspId];
            foreach (var link in lspInfos[lspSelected.LSPInfo.LspId].Links)
            {
                var cLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                IModelItem item = null;
                if (cLink != null)
                {
                    if (MyGraphNodeSelection.GetElementFromGraph(cLink, ref item) ||
                        MyGraphNodeSelection.GetElementPairFromGraph(cLink, selectedConnection, ref item))
                    {
                        var linkTag = (item as ITagOwner).Tag as NetworkLinkTag;
                        if (linkTag != null)
                        {
                            linkTag.FollowElement = true;
                        }
                    }
                }
            }

            if (tempSelection.ContainsKey(lspInfo))
            {
                linkSelected = tempSelection[lspInfo];
                foreach (var element in linkSelected)
                {
                    element.SetEdgeStatus(MyGraphNodeSelection, NetworkLinkTag.EnumEdgeStatus.eConnectionInfo);
                }
            }
        }

        #endregion
    }
}
