/*
 * Abstract wizard page model that shows configured nodes both as grid rows and on a graph, and
 * lets subclasses decide which nodes can be picked and what a pick selects. The constructor builds
 * the graph view model, hooks its model-ready event and the click handler, and creates the row
 * collection. LoadPage fills the rows and the nodeRowTag map. When the graph model is ready, those
 * same entries are drawn as nodes, links are added and the page is marked loaded. If that event
 * fires before LoadPage, nothing is drawn but the page is still marked loaded, so LoadPage then
 * returns early. Grid clicks and graph node clicks both end in ElementSelected, which clears every
 * selection and reapplies the list from GetElementSelected.
 */
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Subclasses must supply the selectable addresses and should override GetElementSelected; with
    /// the default, any click on an enabled node deselects everything.
    /// </summary>
    public abstract class WizardNodeSelectorViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Links each displayed element to its grid row and is shared by the grid, the graph
        /// drawing and the selection logic; Dictionary.Add in LoadPage throws if the same element
        /// is listed twice.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> nodeRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Cached handler behind DataHandler; read only through that property so it is rebuilt for
        /// new wizard data.
        /// </summary>
        private GlueLinkWizardDataHandler dataHandler;
        /// <summary>
        /// Passed back into CustomExtensions.ElementFollowMe on each call and replaced by its
        /// result.
        /// </summary>
        private IElement elementFollowMe;
        private ElementRowTag nodeRowFollowMe;

        /// <summary>
        /// Rows and nodes whose address is not in this list are still shown, but they are disabled
        /// and clicking them does nothing.
        /// </summary>
        protected abstract List<Address> GetNodesAvailableToSelect();

        public IMyGraphBase MyGraphBase => MyGraphNodeSelection;
        public IMyGraphBase MyGraphNodeSelection { get; private set; }
        public IGraph ItsNodeSelectionGraphVM => MyGraphNodeSelection.ItsGraphVM;
        public ObservableCollection<ElementRowTag> NodeSelectionElements { get; set; }

        public WizardNodeSelectorViewModel(GuiWizard gWiz) : base(gWiz)
        {
            MyGraphNodeSelection = new GraphDefaultLayerVM(false);
            // Subscribed before ConfigureInteraction so the first model-ready notification reaches
            // this page.
            MyGraphNodeSelection.InitGraphModelDone += NodeSelectionGraph_InitGraphModelDone;

            ConfigureInteraction();
            // Creates the collection that LoadPage clears, so it has to run in the constructor.
            InitTables();
        }

        protected override void OnDispose()
        {
            try
            {
                // Detaches both handlers added in the constructor path before disposing the graph;
                // any failure is only logged at Debug level.
                MyGraphNodeSelection.InitGraphModelDone -= NodeSelectionGraph_InitGraphModelDone;
                MyGraphNodeSelection.EditorInputMode.ItemClicked -= EditorInputMode_ItemClicked;
                MyGraphNodeSelection.Dispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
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

        #region Data Handlers

        protected GlueLinkWizardDataHandler DataHandler
        {
            get
            {
                // Rebuilds the handler when none exists yet or when the wizard's WizardData
                // differs from the one it was built with.
                if (dataHandler == null ||  dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new GlueLinkWizardDataHandler(ItsGuiWizard.WizardData);
                }
                return dataHandler;
            }
        }

        protected virtual void SetupDatahandler() { }

        #endregion

        public override void LoadPage()
        {
            // Revisiting an already loaded page keeps the existing rows and their selection state.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            // Both the row list and the map are emptied so a reload does not leave stale rows or
            // hit duplicate keys.
            NodeSelectionElements.Clear();
            nodeRowTag.Clear();

            // Lets a subclass prepare its data before the node lists below are queried.
            SetupDatahandler();

            List<IElement> nodesToDisplay = GetNodesToDisplayOnGraph();
            List<Address> nodesSelected = GetNodesSelected();
            List<Address> nodesAvailable = GetNodesAvailableToSelect();

            // Example: a node whose address is in nodesSelected but not in nodesAvailable gets a
            // row that is checked but cannot be changed.
            foreach (var item in nodesToDisplay)
            {
                ElementRowTag elementRowTag = new ElementRowTag(item)
                {
                    SelectCommand = SelectCommand,
                    ElementSelected = nodesSelected.Contains(item.ElementAddress),
                    ElementSelectedEnable = nodesAvailable.Contains(item.ElementAddress)
                };
                NodeSelectionElements.Add(elementRowTag);
                nodeRowTag.Add(item, elementRowTag);
            }
        }

        public override void PageLoaded()
        {
            // Clears any application-wide cursor override so the normal cursor returns once the
            // page is shown.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
        }

        protected virtual List<IElement> GetNodesToDisplayOnGraph()
        {
            // By default every configured node is displayed and, through GetNodesSelected, none is
            // preselected.
            return Statics.ItsIModel.GetConfiguredNodes();
        }
        protected virtual List<Address> GetNodesSelected()
        {
            return new List<Address>();
        }

        protected virtual List<IElement> GetLinksToDisplayOnGraph()
        {
            MethodResult result = MethodResult.OK;
            // The result code filled in by the model is not checked here.
            return Statics.ItsIModel.GetConfiguredLinks(ref result);
        }
        protected virtual List<Address> GetLinksSelected()
        {
            return new List<Address>();
        }

        #region Init Tables

        private void InitTables()
        {
            NodeSelectionElements = new ObservableCollection<ElementRowTag>();
        }

        #endregion
        #region Node Selection Grid

        private void NodeSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // Edit restrictions and the editor input mode are applied every time the event
                // fires, before the loaded check, so interaction works on a revisit too.
                EditModeCommandExecute();
                MyGraphNodeSelection.ItsGraphControl.InputModes.Add(this.MyGraphNodeSelection.EditorInputMode);

                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                {
                    return;
                }

                // Icons, highlights and the old model are cleared before the graph is rebuilt from
                // nodeRowTag.
                MyGraphNodeSelection.GraphRemoveAllIcons();
                MyGraphNodeSelection.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                MyGraphNodeSelection.RemoveGraphModel();

                // Only ConfiguredNode keys are drawn; other elements exist only as grid rows.
                foreach (var item in nodeRowTag)
                {
                    if (item.Key is ConfiguredNode)
                    {
                        AddNodeInGraph((ConfiguredNode)item.Key, nodeRowTag[item.Key].ElementSelected.Value, nodeRowTag[item.Key].ElementSelectedEnable);
                    }
                }

                List<IElement> linkList = GetLinksToDisplayOnGraph();
                List<Address> linkSelected = GetLinksSelected();

                // First() throws when GlueLinkList is empty; the catch below then shows the
                // message and the page is not marked loaded.
                var fakeEdgeDrawer = new FakeEdgeDrawer(MyGraphBase, DataHandler.GlueLinkList.First());
                fakeEdgeDrawer.AddLink(DataHandler.NewLinkAddress);
                foreach (var link in linkList)
                {
                    // Links are added only after all nodes, because AddLinkInGraph needs both port
                    // nodes to be on the graph already.
                    AddLinkInGraph(link, linkSelected.Contains(link.ElementAddress));
                }
                fakeEdgeDrawer.AddRedCross(linkList);

                MyGraphNodeSelection.DrawDefaultView(true);

                // Marked loaded only after a successful build, so a failed build is retried the
                // next time the event fires.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Only clicks on tagged model nodes count; borders, intervals and other items are ignored.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                // check if the node is tagged (node on graphic model, not border or intervals)
                var node = e.Item as INode;
                if (node == null)
                {
                    return;
                }

                var mit = node.Tag as ModelItemTag;
                if (mit == null || mit.ItsElement == null)
                {
                    return;
                }

                // ElementSelected looks the element up in nodeRowTag; an element without a row
                // throws, which is caught here and logged at Debug level.
                ElementSelected(mit.ItsElement);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Selection_ItemSelected error: {0}", ex.ToString());
            }
        }

        #endregion

        #region NodeSelection

        ICommand selectCommand;

        public ICommand SelectCommand
        {
            get
            {
                // Created once and shared by every row built in LoadPage.
                return selectCommand ?? (selectCommand = new RelayCommand<object>(SelectCommandExecute));
            }
        }

        private void SelectCommandExecute(Object param)
        {
            var rowTag = param as ElementRowTag;

            if (rowTag == null || rowTag.ItsElement == null)
            {
                return;
            }

            // Grid path: selects the row's element, then moves follow-me to it without clearing
            // the current one.
            ElementSelected(rowTag.ItsElement);
            SetElementFollowMe(rowTag.ItsElement, false);
        }

        public ElementRowTag NodeRowFollowMe
        {
            get
            {
                return nodeRowFollowMe;
            }
            set
            {
                // Setting null only stores null; the current follow-me element stays as it was.
                nodeRowFollowMe = value;
                if (nodeRowFollowMe != null)
                {
                    SetElementFollowMe(nodeRowFollowMe.ItsElement);
                }
            }
        }

        #endregion

        #region EditMode

        ICommand editModeCommand;

        public ICommand EditModeCommand
        {
            get
            {
                // Assigned to the graph's EditModeCommand in ConfigureInteraction so the graph's
                // edit button reapplies the same restrictions.
                return editModeCommand ?? (editModeCommand = new RelayCommand<object>(
                    param =>
                    {
                        EditModeCommandExecute();
                    }));
            }
        }

        /// <summary>
        /// Leaves node clicking and viewport panning as the only interactions; clicks reach
        /// EditorInputMode_ItemClicked instead of changing the graph's own selection.
        /// </summary>
        private void EditModeCommandExecute()
        {
            // we're limited to the select button
            MyGraphNodeSelection.EditIsChecked = true;
            // no select, no multi select - Selection is not enabled because SelectableItems set to 0
            MyGraphNodeSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphNodeSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            // pan allowed
            MyGraphNodeSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;
            // no move
            MyGraphNodeSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            // click, yes - MoveUnselectedInputMode switch to Click has NodeClicked event
            MyGraphNodeSelection.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            // no select - Selection is not enabled because SelectableItems set to 0
            MyGraphNodeSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;

            // disable Selection paintable for extra visual
            MyGraphNodeSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
        }

        #endregion

        /// <summary>
        /// Configure Interaction for the node selection graph in this WizardPage
        /// </summary>
        private void ConfigureInteraction()
        {
            // enter button to get full mode (MoveUnSelectedSelectEdit)
            MyGraphNodeSelection.EditModeCommand = EditModeCommand;
            //cursor change on node when my mouse pass on it
            ItsNodeSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());

            // edit:use EditorInputMode as an inputMode in graph control to get ItemClicked working
            MyGraphNodeSelection.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }

        #region Add Nodes and Links in drawing

        /// <summary>
        /// The node is added first and then looked up again, because its tag only exists on the
        /// graph model item.
        /// </summary>
        private void AddNodeInGraph(IElement node, bool nodeSelected, bool canSelectNode)
        {
            MyGraphNodeSelection.GraphAddElement(node);

            IModelItem modelNode = null;
            if (MyGraphNodeSelection.GetElementFromGraph(node, ref modelNode))
            {
                NetworkNodeTag networkNodeTag = ((ITagOwner)modelNode).Tag as NetworkNodeTag;
                if (networkNodeTag != null)
                {
                    // Enabled and selectable status both come from canSelectNode, so the graph
                    // matches the row's ElementSelectedEnable.
                    networkNodeTag.NodeEnabledStatus = canSelectNode;
                    networkNodeTag.CanSelectThisNode = canSelectNode;
                    networkNodeTag.ElementSelectedStatus = nodeSelected;
                }

                if (nodeRowTag.ContainsKey(node))
                {
                    // Keeps the grid row in step with the state just drawn.
                    nodeRowTag[node].ElementSelected = nodeSelected;
                }
            }
        }

        /// <summary>
        /// Anything that is not a ConfiguredLink with a LinkAddress is skipped.
        /// </summary>
        private void AddLinkInGraph(IElement link, bool edgeSelected)
        {
            ConfiguredLink cLink = link as ConfiguredLink;
            if (cLink == null)
            {
                return;
            }

            LinkAddress lAddress = link.ElementAddress as LinkAddress;
            if (lAddress == null)
            {
                return;
            }

            Port Port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lAddress.FirstEndPoint);
            Port Port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lAddress.SecondEndPoint);

            // Example: if the second port's node is not on the graph, neither port nor the link is
            // added, and the tag lookup below finds nothing.
            if (Port1 != null && MyGraphBase.ElementInGraph(Port1.GetNode()))
            {
                if (Port2 != null && MyGraphBase.ElementInGraph(Port2.GetNode()))
                {
                    // Ports are added to their nodes before the link that connects them.
                    MyGraphBase.GraphAddElements(Port1.GetNode(), new List<IElement> { Port1 });
                    MyGraphBase.GraphAddElements(Port2.GetNode(), new List<IElement> { Port2 });
                    MyGraphBase.GraphAddElement(link);
                }
            }

            IModelItem lType = null;
            if (MyGraphBase.GetElementFromGraph(link, ref lType))
            {
                //color the link in green that is in the term
                NetworkLinkTag networkLinkTag = ((ITagOwner)lType).Tag as NetworkLinkTag;
                if (networkLinkTag != null)
                {
                    // Internal links become eConnectionInfo when selected, otherwise eLink;
                    // external links keep the status they were drawn with.
                    if (!cLink.IsExternalElement)
                    {
                        networkLinkTag.EdgeStatus = edgeSelected ? NetworkLinkTag.EnumEdgeStatus.eConnectionInfo : NetworkLinkTag.EnumEdgeStatus.eLink;
                    }
                }
            }
        }

        #endregion
        #region SelectionBehavior

        /// <summary>
        /// Both callers in this class pass no second argument, so nDeselectSelect is null here.
        /// Every element returned by GetElementSelected must have a row in nodeRowTag, or the
        /// indexer throws.
        /// </summary>
        void ElementSelected(IElement element, bool? nDeselectSelect = null)
        {
            // A disabled row blocks the whole operation, so the current selection is left
            // untouched.
            if (!nodeRowTag[element].ElementSelectedEnable)
            {
                return;
            }
            // Clears all rows and graph selection first, so a null or empty result leaves nothing
            // selected.
            foreach (var item in nodeRowTag)
            {
                item.Value.ElementSelected = false;
                item.Key.SetElementSelection(MyGraphNodeSelection, false);
            }

            List<IElement> elementsSelectedList = GetElementSelected(element, nDeselectSelect);
            if (elementsSelectedList != null)
            {
                foreach (var selectedElement in elementsSelectedList)
                {
                    nodeRowTag[selectedElement].ElementSelected = true;
                    selectedElement.SetElementSelection(MyGraphNodeSelection, true);
                }
            }
            // Redraw so the graph shows the new selection state.
            MyGraphNodeSelection.ItsGraphVM.InvalidateDisplays();
        }

        /// <summary>
        /// Get the list of element to select
        /// </summary>
        protected virtual List<IElement> GetElementSelected(IElement element, bool? nDeselectSelect)
        {
            // Returns the elements to mark as selected after a click on element.
            return null;
        }

        #endregion

        #region FollowMe
        private void SetElementFollowMe(IElement element, bool clearCurrent = true)
        {
            if (element == null)
            {
                return;
            }

            // clearCurrent is false for grid clicks and true, by default, when NodeRowFollowMe is
            // set.
            elementFollowMe = CustomExtensions.ElementFollowMe(element, elementFollowMe, nodeRowTag, MyGraphBase, false, clearCurrent);
        }
        #endregion
    }
}
