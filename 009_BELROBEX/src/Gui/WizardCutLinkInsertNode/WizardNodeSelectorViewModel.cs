/*
 * A wizard page base that shows network nodes both as rows in a table and on a graph, and lets the
 * user pick nodes by clicking in either place. The constructor builds the graph view model, hooks
 * its init-done and click events and creates the row collection. LoadPage fills the rows and the
 * shared element-to-row map from overridable queries, and the graph init handler later walks that
 * map to draw nodes, then links, then any cut-link marker. Table clicks (SelectCommand) and graph
 * clicks (ItemClicked) both end in ElementSelected, which clears every row and graph selection and
 * applies the set returned by GetElementSelected. A per-page "content loaded" flag on the wizard
 * stops both LoadPage and the graph drawing from rebuilding once the page has been drawn.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Controls;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
    public abstract class WizardNodeSelectorViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Cached handler; the DataHandler property replaces it when the wizard's data changes.
        /// </summary>
        private CutLinkInsertNodeWizardDataHandler dataHandler;
        /// <summary>
        /// Last element returned by ElementFollowMe, handed back on the next call as the previous
        /// follow-me element.
        /// </summary>
        private IElement elementFollowMe;
        private ElementRowTag nodeRowFollowMe;
        private ICommand selectCommand;
        private ICommand editModeCommand;
        
        /// <summary>
        /// Same object as MyGraphNodeSelection under a second name; link and cut-link drawing use
        /// this one.
        /// </summary>
        public IMyGraphBase MyGraphBase
        {
            get { return MyGraphNodeSelection; }
        }

        public IMyGraphBase MyGraphNodeSelection { get; private set; }

        public IGraph ItsNodeSelectionGraphVM
        {
            get { return MyGraphNodeSelection.ItsGraphVM; }
        }

        /// <summary>
        /// Rows bound to the table; created by InitTables, then cleared and refilled by LoadPage.
        /// </summary>
        public ObservableCollection<ElementRowTag> NodeSelectionElements { get; set; }

        #region NodeRowFollowMe

        public ElementRowTag NodeRowFollowMe
        {
            get { return nodeRowFollowMe; }
            // Storing a row also moves the follow-me highlight to its element, clearing the
            // current one; storing null only stores.
            set
            {
                nodeRowFollowMe = value;
                if (nodeRowFollowMe != null)
                {
                    this.SetElementFollowMe(nodeRowFollowMe.ItsElement);
                }
            }
        }

        protected CutLinkInsertNodeWizardDataHandler DataHandler
        {
            get
            {
                // Rebuilt when none exists yet or when the wizard's WizardData is not the instance
                // it was built with, so reads never go to stale data.
                if (dataHandler == null || dataHandler.WizardData != this.ItsGuiWizard.WizardData)
                {
                    dataHandler = new CutLinkInsertNodeWizardDataHandler(this.ItsGuiWizard.WizardData);
                }
                return dataHandler;
            }
        }

        #endregion

        /// <summary>
        /// Maps each displayed element to its table row; keys come from GetNodesToDisplayOnGraph,
        /// and Dictionary.Add throws if the same element appears twice.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> nodeRowTag = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// The graph view model must exist before ConfigureInteraction uses it, and InitTables must
        /// create the collection before LoadPage clears it.
        /// </summary>
        public WizardNodeSelectorViewModel(GuiWizard gWiz) : base(gWiz)
        {
            #region Node Selection Model
            this.MyGraphNodeSelection = new GraphDefaultLayerVM();
            this.MyGraphNodeSelection.InitGraphModelDone += NodeSelectionGraph_InitGraphModelDone;
            #endregion

            ConfigureInteraction();

            InitTables();
        }
        
        /// <summary>
        /// Both handlers are removed before the graph is disposed; any exception is only logged as
        /// a warning.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                this.MyGraphNodeSelection.InitGraphModelDone -= NodeSelectionGraph_InitGraphModelDone;
                this.MyGraphNodeSelection.EditorInputMode.ItemClicked -= EditorInputMode_ItemClicked;
                this.MyGraphNodeSelection.Dispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Hook run by LoadPage after the tables are cleared and before the node queries, so a
        /// subclass can prepare the state those queries read.
        /// </summary>
        protected virtual void SetupDatahandler()
        {
            
        }

        public override void LoadPage()
        {
            // The flag is set at the end of the graph drawing; once set, the rows are not rebuilt,
            // so a revisited page keeps its current selection.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                return;

            // Both are cleared so a repeated load neither duplicates rows nor makes Dictionary.Add
            // throw.
            NodeSelectionElements.Clear();
            nodeRowTag.Clear();

            SetupDatahandler();

            // Get Nodes list, which have to be dispalyed on the graph
            List<IElement> nodes = GetNodesToDisplayOnGraph();

            List<Address> nodesSelected = GetNodesSelected();
            List<Address> nodesAvailable = GetNodesAvailableToSelect();
            foreach (var node in nodes)
            {
                // Example: a node whose address is in the selected list but not in the available
                // list shows as selected, yet ElementSelected ignores clicks on it.
                ElementRowTag nodeRow = new ElementRowTag(node)
                {
                    SelectCommand = this.SelectCommand,
                    ElementSelected = nodesSelected.Contains(node.ElementAddress),
                    ElementSelectedEnable = nodesAvailable.Contains(node.ElementAddress)
                };
                NodeSelectionElements.Add(nodeRow);
                nodeRowTag.Add(node, nodeRow);
            }
        }

        public override void PageLoaded()
        {
            // Resets any cursor override once the page is shown.
            Mouse.OverrideCursor = null;
        }
        
        public override void NextPage()
        {
            
        }

        #region Selection one element in Graph

        /// <summary>
        /// Edit mode and the input mode are set up on every init, but the drawing below runs only
        /// until the page is marked loaded.
        /// </summary>
        private void NodeSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                EditModeCommandExecute();

                this.MyGraphNodeSelection.ItsGraphControl.InputModes.Add(this.MyGraphNodeSelection.EditorInputMode);
                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                    return;

                // Icons, highlights and the old graph model are removed so the redraw starts from
                // an empty graph.
                this.MyGraphNodeSelection.GraphRemoveAllIcons();

                this.MyGraphNodeSelection.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                this.MyGraphNodeSelection.RemoveGraphModel();

                //diaplays nodes
                foreach (var keyValuePair in nodeRowTag)
                {
                    // Only ConfiguredNode keys are drawn; other element types keep a row but get
                    // no graph node.
                    ConfiguredNode node = keyValuePair.Key as ConfiguredNode;
                    if (node != null)
                    {
                        this.AddNodeInGraph(node, nodeRowTag[node].ElementSelected.Value, nodeRowTag[node].ElementSelectedEnable);
                    }
                }

                // Links come after nodes because AddLinkInGraph adds an edge only when both end
                // nodes are already in the graph.
                List<IElement> links = GetLinksToDisplayOnGraph();
                List<Address> linksSelected = GetLinksSelected();
                foreach (IElement link in links)
                {
                    AddLinkInGraph(link, linksSelected.Contains(link.ElementAddress));
                }

                //CutLink and error ports signification
                if (DataHandler.CutLinkAddress != null)
                {
                    FakeEdgeDrawer redCross = new FakeEdgeDrawer(MyGraphBase, DataHandler.CutLinkAddress);
                    ConfiguredLink link = Statics.ItsIModel.GetConfiguredLink(DataHandler.CutLinkAddress as LinkAddress);
                    IModelItem item = null;
                    MyGraphBase.GetElementFromGraph(link, ref item);
                    redCross.AddRedCross(item as IEdge);
                    if (DataHandler.PortTerminationList.Any())
                    {
                        redCross.AddLink(DataHandler.PortTerminationList, true);

                        PortMapping portMappingFailed = new PortMapping(DataHandler.CutLinkAddress as LinkAddress);
                        redCross.AddLink(portMappingFailed, false);
                        redCross.AddRedCross(portMappingFailed);
                    }
                }

                MyGraphNodeSelection.DrawDefaultView(true);

                // Marked loaded only after drawing succeeds; an exception skips this, is shown in
                // a message box and logged, and the next init draws again.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Only nodes whose tag is a ModelItemTag with an element lead to selection; edges and
        /// other items are ignored.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                INode node = e.Item as INode;
                if (node == null)
                    return;
                
                ModelItemTag modelTag = node.Tag as ModelItemTag;
                if (modelTag == null || modelTag.ItsElement == null)
                    return;

                ElementSelected(modelTag.ItsElement);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Selection_ItemSelected error: {0}", ex.ToString());
            }
        }
        #endregion
        #region command
        public ICommand SelectCommand
        {
            get
            {
                // Created once on first use; LoadPage gives this same instance to every row.
                return selectCommand ?? (selectCommand = new RelayCommand<object>(SelectCommandExecute));
            }
        }

        /// <summary>
        /// Table path: select, then move follow-me to the row's element without clearing the
        /// current one.
        /// </summary>
        private void SelectCommandExecute(object param)
        {
            ElementRowTag elementRow = param as ElementRowTag;
            if (elementRow == null || elementRow.ItsElement == null)
                return;

            ElementSelected(elementRow.ItsElement);
            SetElementFollowMe(elementRow.ItsElement, false);
        }

        public ICommand EditModeCommand
        {
            get { return editModeCommand ?? (editModeCommand = new RelayCommand<object>((param) => { this.EditModeCommandExecute(); })); }
        }

        /// <summary>
        /// Puts the graph in click-only mode: no marquee, moving or item selection, only nodes
        /// clickable, viewport panning allowed; selection painting is off because selection is
        /// shown through SetElementSelection instead.
        /// </summary>
        private void EditModeCommandExecute()
        {
            this.MyGraphNodeSelection.EditIsChecked = true;
            this.MyGraphNodeSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            this.MyGraphNodeSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            this.MyGraphNodeSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;
            this.MyGraphNodeSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            this.MyGraphNodeSelection.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            this.MyGraphNodeSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;
            this.MyGraphNodeSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
        }
        #endregion

        private void ConfigureInteraction()
        {
            this.MyGraphNodeSelection.EditModeCommand = EditModeCommand;

            // Node highlights on this graph are rendered by NodeHighlightFollowMeInstaller, which
            // the follow-me calls rely on.
            this.ItsNodeSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            this.MyGraphNodeSelection.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }

        /// <summary>
        /// Adds a node into the node graph
        /// </summary>
        /// <param name="node">Node in the UI Model</param>
        private void AddNodeInGraph(IElement node, bool nodeSelected, bool canSelectNode)
        {
            // After adding, the graph item is looked up; a NetworkNodeTag gets canSelectNode for
            // both its enabled and selectable status, and the row's selection is set to match.
            this.MyGraphNodeSelection.GraphAddElement(node);
            IModelItem modelItem = null;
            if (this.MyGraphNodeSelection.GetElementFromGraph(node, ref modelItem))
            {
                NetworkNodeTag editTag = modelItem.Tag as NetworkNodeTag;
                if (editTag != null)
                {
                    editTag.NodeEnabledStatus = canSelectNode;
                    editTag.CanSelectThisNode = canSelectNode;
                    editTag.ElementSelectedStatus = nodeSelected;
                }

                if (nodeRowTag.ContainsKey(node))
                {
                    nodeRowTag[node].ElementSelected = nodeSelected;
                }
            }
        }

        /// <summary>
        /// Adds a current link to the node graph and its remot Nodes
        /// </summary>
        private void AddLinkInGraph(IElement link, bool edgeSelected)
        {
            // Elements that are not a ConfiguredLink or lack a LinkAddress are skipped.
            ConfiguredLink confLink = link as ConfiguredLink;
            if (confLink == null)
                return;

            LinkAddress linkAddress = link.ElementAddress as LinkAddress;
            if (linkAddress == null)
                return;
           
            //Ports are nedded to draw the edge
            Port firstPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            Port secondPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
          
            //Draw the edge between the corresponding nodes from "firstPort" and "secondPort"
            if (firstPort != null && MyGraphBase.ElementInGraph(firstPort.GetNode()) &&
                secondPort != null && MyGraphBase.ElementInGraph(secondPort.GetNode()))
            {
                MyGraphBase.GraphAddElements(firstPort.GetNode(), new List<IElement> {firstPort});
                MyGraphBase.GraphAddElements(secondPort.GetNode(), new List<IElement> {secondPort});
                MyGraphBase.GraphAddElement(link);
            }
            IModelItem edgeItem = null;
            // The lookup runs even if no edge was added just now; a selected link gets
            // eConnectionInfo, others eLink, and external links keep their status.
            if (MyGraphBase.GetElementFromGraph(link, ref edgeItem))
            {
                NetworkLinkTag editTag = edgeItem.Tag as NetworkLinkTag;
                if (editTag != null && !confLink.IsExternalElement)
                { 
                    editTag.EdgeStatus = edgeSelected ? NetworkLinkTag.EnumEdgeStatus.eConnectionInfo : NetworkLinkTag.EnumEdgeStatus.eLink;
                }
            }
        }

        /// <summary>
        ///  Checks if the Nodes and the Edges selection values are valid
        /// </summary>
        /// <param name="nDeselectSelect">null: do not care else true or false</param>
        private void ElementSelected(IElement element, bool? nDeselectSelect = null)
        {
            // an element that may not be selected is ignored
            if (nodeRowTag[element].ElementSelectedEnable == false)
            {
                return;
            }

            // First clear all selections 
            foreach (var keyValuePair in nodeRowTag)
            {
                keyValuePair.Value.ElementSelected = false;
                keyValuePair.Key.SetElementSelection(MyGraphNodeSelection, false);
            }

            // Secondly select the correct element add to the element list 
            List<IElement> elementSelected = GetElementSelected(element, nDeselectSelect);
            if (elementSelected != null)
            {
                foreach (IElement item in elementSelected)
                {
                    nodeRowTag[item].ElementSelected = true;
                    item.SetElementSelection(MyGraphNodeSelection, true);
                }
            }

            // Lastly Paint the graph
            this.MyGraphNodeSelection.ItsGraphVM.InvalidateDisplays();
        }

        /// <summary>
        /// Default returns null, so a click only clears the selection unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual List<IElement> GetElementSelected(IElement element, bool? nDeselectSelect)
        {
            return null;
        }

        private void SetElementFollowMe(IElement element, bool clearCurrent = true)
        {
            if (element == null)
                return;

            // The result is stored so it becomes the previous element on the next call.
            elementFollowMe = element.ElementFollowMe(elementFollowMe, this.nodeRowTag, MyGraphBase, false, clearCurrent);
        }

        #region Elements for Dispaly

        /// <summary>
        /// Defaults: every configured node is shown and none starts selected.
        /// </summary>
        protected virtual List<IElement> GetNodesToDisplayOnGraph()
        {
            return Statics.ItsIModel.GetConfiguredNodes();
        }

        protected virtual List<Address> GetNodesSelected()
        {
            return new List<Address>();
        }

        protected virtual List<IElement> GetLinksToDisplayOnGraph()
        {
            // The result code filled in by GetConfiguredLinks is not checked.
            MethodResult retVal = MethodResult.OK;
            return Statics.ItsIModel.GetConfiguredLinks(ref retVal);
        }

        protected virtual List<Address> GetLinksSelected()
        {
            return new List<Address>();
        }
        #endregion
        
        /// <summary>
        /// Addresses of nodes the user may toggle; rows for nodes missing from this list are
        /// disabled.
        /// </summary>
        protected abstract List<Address> GetNodesAvailableToSelect();
        
        #region Init tables 
        private void InitTables()
        {
            // Created here, before any LoadPage, which only clears and refills it.
            NodeSelectionElements = new ObservableCollection<ElementRowTag>();
        }
        #endregion   
    }
}
