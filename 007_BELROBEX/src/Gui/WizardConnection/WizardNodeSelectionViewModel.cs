/*
 * Runs the wizard page where the user picks the network nodes for a connection, showing them both
 * in a grid of row tags and in a graph. LoadPage builds one row per configured node found among
 * the wizard data's available nodes and marks the rows already selected. When the graph model
 * finishes initialising, the page may draw every node and link, and for a ring reconfiguration it
 * draws the master ring with its child connections. Graph clicks, row commands and the select and
 * deselect commands all go through ElementSelected. That method keeps elementSelected, the row
 * tags, the graph's selection marks and the data handler's SelectedNodes in step. NextPage
 * validates a reconfiguration and, when the graph's node set changed, copies the drawn nodes into
 * the wizard's NodesInGraph.
 */
using BELROBEX.NetworkConfigurator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardConnection;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardConnection
{
    public class WizardNodeSelectionViewModel : WizardBasePageViewModel, ICommonUnitTest
    {
        /// <summary>
        /// Element that currently has the follow-me focus, or null. SetElementFollowMe sets it and
        /// ClearElementFollowMe resets it, and the select and deselect commands act on it as well
        /// as on the grid selection.
        /// </summary>
        private IElement elementFollowMe;
        /// <summary>
        /// Elements currently selected on this page. Only ElementSelected and LoadPage change it,
        /// so it matches the wizard data's selected nodes for the elements listed here.
        /// </summary>
        private List<IElement> elementSelected = new List<IElement>();
        /// <summary>
        /// Maps each configured node element found in LoadPage to its grid row. It is rebuilt on
        /// every LoadPage and is the membership test for graph clicks, removal and the row updates.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Backing field for NodeRowFollowMe. The add and remove commands also pass it to
        /// GetSelection.
        /// </summary>
        ElementRowTag nodeRowFollowMe;
        /// <summary>
        /// Result of the last validation step. It starts true and is read by IsSuccess.
        /// </summary>
        bool success = true;
        /// <summary>
        /// Filled through the ref argument of DoValidStep and returned by PageMessage.
        /// </summary>
        string pageMessage;
        ICommand addGraphCommand;
        ICommand removeGraphCommand;
        ICommand selectCommand;
        ICommand selectNodeCommand;
        ICommand deselectNodeCommand;
        ICommand editModeCommand;

        public IMyGraphBase MyGraphBase { get { return MyGraphNodeSelection; } }
        public IMyGraphBase MyGraphNodeSelection { get; private set; }
        public IGraph ItsNodeSelectionGraphVM { get { return MyGraphNodeSelection.ItsGraphVM; } }
        public ObservableCollection<ElementRowTag> NodeSelectionElements { get; set; }
        public ObservableCollection<ElementRowTag> NodeSelectionElementsSelection { get; set; }
        /// <summary>
        /// Setting a row moves the follow-me focus to its element, clearing the previous focus.
        /// Setting null only stores null and leaves the current focus in place.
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
            }
        }

        /// <summary>
        /// Order matters here. The graph must exist before the event is subscribed and before
        /// ConfigureInteraction reads its input modes and decorator. InitTables creates the
        /// collections that LoadPage clears.
        /// </summary>
        public WizardNodeSelectionViewModel(GuiWizard gWiz) : base(gWiz)
        {
            MyGraphNodeSelection = new GraphDefaultLayerVM(false);
            MyGraphNodeSelection.InitGraphModelDone += NodeSelectionGraph_InitGraphModelDone;
            ConfigureInteraction();
            InitTables();
        }

        /// <summary>
        /// Detaches both handlers before disposing the graph. Any exception is logged and not
        /// rethrown.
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
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("TitleWizardNodeSelection"); }
        }

        /// <summary>
        /// Checks only the count of selected nodes against the topology. For example, Point2Point
        /// with 3 nodes gives false, Ring or LinkAggregation with 1 node gives false, and
        /// Point2Point with 2 nodes gives true. Any other topology is valid with any count, even 0.
        /// </summary>
        public override bool IsValid()
        {
            ConnectionWizardDataHandler wizHand = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            // A point to point ring needs exactly two nodes.

            if (wizHand.SelectedNodes.Count != 2 && wizHand.SelectedTopology == (int)NCDefinitions.TopologyTypes.Point2Point)
            {
                return false;
            }

            // For ring and link aggregation there needs to be at least two nodes.

            if (wizHand.SelectedNodes.Count < 2)
            {
                if (wizHand.SelectedTopology == (int)NCDefinitions.TopologyTypes.Ring || wizHand.SelectedTopology == (int)NCDefinitions.TopologyTypes.LinkAggregation)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }
        public override string PageMessage()
        {
            return pageMessage;
        }

        public override void LoadPage()
        {
            // The loaded flag is set at the end of NodeSelectionGraph_InitGraphModelDone, not
            // here. ElementSelected never resets this page's own flag.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }
            ConnectionWizardDataHandler wizardDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            NodeSelectionElements.Clear();
            // elementSelected is cleared too, so a rebuild that runs after a reset of the loaded
            // flag does not add the same elements again.
            elementSelected.Clear();
            elementRowTag.Clear();

            // Addresses with no configured node are skipped. The ContainsKey check keeps two
            // addresses resolving to the same element from giving two rows.
            foreach (Address address in wizardDataHandler.AvailableNodes)
            {
                IElement element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                if (element != null && !elementRowTag.ContainsKey(element))
                {
                    ElementRowTag erTag = new ElementRowTag(element);
                    // Every row gets the shared SelectCommand, whose CanExecute accepts only XTran
                    // rows.
                    erTag.SelectCommand = SelectCommand;
                    if (wizardDataHandler.SelectedNodes.Contains(address))
                    {
                        erTag.ElementSelected = true;
                        elementSelected.Add(erTag.ItsElement);
                    }
                    else
                    {
                        erTag.ElementSelected = false;
                    }
                    NodeSelectionElements.Add(erTag);
                    elementRowTag.Add(element, erTag);
                }
            }
        }

        public override void PageLoaded()
        {
            // Clears the wait cursor that NextPage sets.
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// When the node set in the graph has not changed, the graph node list of the wizard is
        /// left untouched. A ring reconfiguration is checked either way.
        /// </summary>
        public override void NextPage()
        {
            success = true;
            Mouse.OverrideCursor = Cursors.Wait;

            GuiConnectionWizard gcWiz = this.ItsGuiWizard as GuiConnectionWizard;
            if (gcWiz == null)
            {
                return;
            }
            ConnectionWizardDataHandler wizardDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
            if (wizardDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.RingReconfiguration)
            {
                success = (this.ItsGuiWizard as GuiConnectionWizard).DoValidStep(ConnectionWizardDataHandler.ConnectionWizardStep.ReconfigRingSelectInteractionNodes, ref pageMessage);
                if (!success)
                {
                    return;
                }
            }
            // NrNodesInGraphChanged is set by the automatic draw and by the add and remove
            // commands. Without it, the wizard's NodesInGraph list stays as it was.
            if (!gcWiz.NrNodesInGraphChanged)
            {
                return;
            }

            gcWiz.NodesInGraph.Clear();
            // Only row elements that are drawn in the graph are recorded.
            foreach (KeyValuePair<IElement, ElementRowTag> nodes in elementRowTag)
            {
                if (MyGraphBase.ElementInGraph(nodes.Key))
                {
                    gcWiz.NodesInGraph.Add(nodes.Key);
                }
            }
        }
        public override PageVisibility IsPageVisible
        {
            get
            {
                // During a modify action the page is always disabled. Otherwise the base decides.
                if (ItsGuiWizard.ModifyAction)
                {
                    return PageVisibility.Disabled;
                }
                return base.IsPageVisible;
            }
        }

        /// <summary>
        /// Returns 1 for ring reconfiguration and 2 for every other topology.
        /// </summary>
        public override int GetPrevPageDiff()
        {
            ConnectionWizardDataHandler wizardDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
            if (wizardDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.RingReconfiguration)
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// Both collections must exist before LoadPage or any command runs, because they are
        /// cleared and enumerated without null checks.
        /// </summary>
        private void InitTables()
        {
            NodeSelectionElements = new ObservableCollection<ElementRowTag>();
            NodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
        }

        /// <summary>
        /// Edit mode and the input mode are applied on every graph initialisation, before the
        /// loaded check. Drawing runs only while the page's loaded flag is unset. The flag is set
        /// only after drawing completes, so an exception leaves it unset, shows a message box and
        /// is logged.
        /// </summary>
        private void NodeSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                EditModeCommandExecute();
                MyGraphNodeSelection.ItsGraphControl.InputModes.Add(MyGraphNodeSelection.EditorInputMode);

                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                {
                    return;
                }

                // Starts from an empty graph so a redraw does not stack on leftovers from an
                // earlier initialisation.
                MyGraphNodeSelection.GraphRemoveAllIcons();
                MyGraphNodeSelection.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                MyGraphNodeSelection.RemoveGraphModel();
                ConnectionWizardDataHandler wizardDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

                GuiConnectionWizard gcWiz = this.ItsGuiWizard as GuiConnectionWizard;
                // Draw an initial graph with all nodes when requested
                if (gcWiz != null && gcWiz.DrawAutomaticAllNodes)
                {
                    // Draws every row element that is a ConfiguredNode, with its selection state
                    // taken from the wizard data. Links are then added through AddLink, which
                    // keeps only those whose two end nodes are drawn.
                    foreach (var element in elementRowTag)
                    {
                        ConfiguredNode node = element.Key as ConfiguredNode;
                        if (node != null)
                        {
                            bool selected = wizardDataHandler.SelectedNodes.Contains(node.ElementAddress);

                            AddNodeInGraph(node, selected);
                        }
                    }
                    MethodResult result = MethodResult.OK;
                    List<IElement> links = Statics.ItsIModel.GetConfiguredLinks(ref result);
                    foreach (IElement link in links)
                    {
                        AddLink(link);
                    }
                    MyGraphNodeSelection.DrawDefaultView();
                    // Marks the node set as changed so NextPage records the automatically drawn
                    // nodes.
                    gcWiz.NrNodesInGraphChanged = true;
                }

                // If it is a reconfiguration show the selected ring

                if (wizardDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.RingReconfiguration)
                {
                    // Looks up the master ring connection by the address stored in the wizard
                    // data. When it or its connection info is missing, nothing is drawn for it.
                    Connection con = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(wizardDataHandler.MasterRing);
                    if (con != null && con.ConnectionInfoFromDataHandler != null)
                    {
                        MyGraphBase.AddConnectionInfo(con.ConnectionInfoFromDataHandler);

                        // Also add subtrails
                        foreach (IElement element in con.GetItsChildrenElementsAsList())
                        {
                            // The elements should be connections between subnetworks
                            Connection child = element as Connection;
                            // Only child connections whose data handler is a
                            // ConnectionWizardDataHandler are drawn, with OverrideBrush set on
                            // their add info.
                            if (child != null && child.GetDatahandler(false) is ConnectionWizardDataHandler)
                            {
                                MyGraphBaseVM.AddInfo info = new MyGraphBaseVM.AddInfo();
                                info.OverrideBrush = true;
                                MyGraphBase.AddConnectionInfo(child.ConnectionInfoFromDataHandler, info);
                            }
                        }
                    }
                }
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Acts only on graph nodes whose tag is a ModelItemTag with an element that has a grid row
        /// and is XTran. Such a click toggles the element's selection and makes that row the only
        /// entry in the grid selection collection.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                yWorks.yFiles.UI.Model.INode nodeModelItem = e.Item as yWorks.yFiles.UI.Model.INode;
                if (nodeModelItem == null)
                {
                    return;
                }
                ModelItemTag modelItemTag = nodeModelItem.Tag as ModelItemTag;
                if (modelItemTag == null || modelItemTag.ItsElement == null)
                {
                    return;
                }
                if (!elementRowTag.ContainsKey(modelItemTag.ItsElement))
                {
                    return;
                }
                if (modelItemTag.ItsElement.ElementFamilyType != ElementFamilyType.XTran)
                {
                    return;
                }
                ElementSelected(modelItemTag.ItsElement);
                NodeSelectionElementsSelection.Clear();
                NodeSelectionElementsSelection.Add(elementRowTag[modelItemTag.ItsElement]);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Selection_ItemSelected error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Created lazily once and reused for every binding.
        /// </summary>
        public ICommand AddGraphCommand
        {
            get
            {
                if (addGraphCommand == null)
                {
                    addGraphCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            AddGraphCommandExecute();
                        });
                }
                return addGraphCommand;
            }
        }
        /// <summary>
        /// Adds the chosen rows' nodes to the graph, skipping rows already checked. It then adds
        /// every configured link with GraphAddElement directly, without the endpoint check used by
        /// AddLink. NrNodesInGraphChanged is set only when at least one ConfiguredNode was added.
        /// </summary>
        private void AddGraphCommandExecute()
        {
            MethodResult result = MethodResult.OK;
            // Read once before the loop, so every node drawn here takes its selection mark from
            // the list as it stood at the start.
            List<Address> selectedNodes = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData).SelectedNodes;
            GuiConnectionWizard gcWiz = this.ItsGuiWizard as GuiConnectionWizard;
            foreach (ElementRowTag erTag in NodeSelectionElementsSelection.GetSelection(nodeRowFollowMe))
            {
                if (erTag.RowIsChecked)
                {
                    continue;
                }

                ConfiguredNode node = erTag.ItsElement as ConfiguredNode;
                if (node != null)
                {
                    bool selected = selectedNodes.Contains(node.ElementAddress);

                    AddNodeInGraph(node, selected);
                    if (gcWiz != null)
                    {
                        gcWiz.NrNodesInGraphChanged = true;
                    }
                }
            }
            List<IElement> links = Statics.ItsIModel.GetConfiguredLinks(ref result);
            foreach (IElement link in links)
            {
                MyGraphNodeSelection.GraphAddElement(link);
            }
            MyGraphNodeSelection.DrawDefaultView();

            // Clear focus
            ClearElementFollowMe();
        }
        public ICommand RemoveGraphCommand
        {
            get
            {
                if (removeGraphCommand == null)
                {
                    removeGraphCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            RemoveGraphCommandExecute();
                        });
                }
                return removeGraphCommand;
            }
        }
        /// <summary>
        /// Each chosen row that is in the row map loses the follow-me focus if it holds it. Only a
        /// graph item whose tag is a DefaultElementTag is removed, and then its row is unchecked
        /// and the node-set change is flagged.
        /// </summary>
        private void RemoveGraphCommandExecute()
        {
            GuiConnectionWizard gcWiz = this.ItsGuiWizard as GuiConnectionWizard;
            foreach (ElementRowTag erTag in NodeSelectionElementsSelection.GetSelection(nodeRowFollowMe))
            {
                if (elementRowTag.ContainsKey(erTag.ItsElement))
                {
                    // If element is in autofocus then switch off
                    if (elementFollowMe != null && (elementFollowMe == erTag.ItsElement))
                    {
                        ClearElementFollowMe();
                    }
                    IModelItem modelItem = null;
                    if (MyGraphNodeSelection.GetElementFromGraph(erTag.ItsElement, ref modelItem))
                    {
                        // Only remove items from graph that was added automatically i.e. not connections between subnetworks
                        if (modelItem.Tag is DefaultElementTag)
                        {
                            MyGraphNodeSelection.GraphRemoveElement(erTag.ItsElement);
                            elementRowTag[erTag.ItsElement].RowChecked(false);
                            if (gcWiz != null)
                            {
                                gcWiz.NrNodesInGraphChanged = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Can execute only for a non-null row whose element is XTran.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return selectCommand ?? (selectCommand = new RelayCommand<ElementRowTag>(SelectCommandExecute,
                    rowTag => rowTag != null && rowTag.ItsElement.ElementFamilyType == ElementFamilyType.XTran));
            }
        }

        /// <summary>
        /// Toggles the row's element and focuses it with clearCurrent set to false, so the previous
        /// focus is not cleared first.
        /// </summary>
        private void SelectCommandExecute(ElementRowTag rowTag)
        {
            if (rowTag == null || rowTag.ItsElement == null)
            {
                return;
            }

            ElementSelected(rowTag.ItsElement);
            SetElementFollowMe(rowTag.ItsElement, false);
        }

        public ICommand SelectNodeCommand
        {
            get
            {
                return selectNodeCommand ?? (selectNodeCommand = new RelayCommand(SelectNode, () => CanSelectOrDeselectNode));
            }
        }

        /// <summary>
        /// True when any grid-selected row or the focused element is XTran. SelectNodeCommand and
        /// DeselectNodeCommand share it.
        /// </summary>
        private bool CanSelectOrDeselectNode => 
            NodeSelectionElementsSelection.Any(n => n.ItsElement.ElementFamilyType == ElementFamilyType.XTran) ||
            elementFollowMe?.ElementFamilyType == ElementFamilyType.XTran;

        /// <summary>
        /// Selects and never deselects, because each ElementSelected call is guarded by a Contains
        /// check. For example, when the focused element is also in the grid selection, it is
        /// selected first and then skipped in the loop, so it is not toggled back off.
        /// </summary>
        private void SelectNode()
        {
            if (elementFollowMe != null &&
                elementFollowMe.ElementFamilyType == ElementFamilyType.XTran &&
                !elementSelected.Contains(elementFollowMe))
            {
                ElementSelected(elementFollowMe);
            }

            foreach (var row in NodeSelectionElementsSelection.Where(n => n.ItsElement.ElementFamilyType == ElementFamilyType.XTran))
            {
                if (row.ItsElement != null && !elementSelected.Contains(row.ItsElement))
                {
                    ElementSelected(row.ItsElement);
                }
            }
            MyGraphNodeSelection.ItsGraphVM.InvalidateDisplays();
        }

        public ICommand DeselectNodeCommand
        {
            get
            {
                return deselectNodeCommand ?? (deselectNodeCommand = new RelayCommand(DeselectNode, () => CanSelectOrDeselectNode));
            }
        }

        /// <summary>
        /// Mirror of SelectNode. It toggles only elements that are currently selected, so each
        /// element is deselected at most once even when it is both focused and grid-selected.
        /// </summary>
        private void DeselectNode()
        {
            if (elementFollowMe != null &&
                elementFollowMe.ElementFamilyType == ElementFamilyType.XTran &&
                elementSelected.Contains(elementFollowMe))
            {
                ElementSelected(elementFollowMe);
            }

            foreach (var row in NodeSelectionElementsSelection.Where(n => n.ItsElement.ElementFamilyType == ElementFamilyType.XTran))
            {
                if (row.ItsElement != null && elementSelected.Contains(row.ItsElement))
                {
                    ElementSelected(row.ItsElement);
                }
            }

            MyGraphNodeSelection.ItsGraphVM.InvalidateDisplays();
        }

        public ICommand EditModeCommand
        {
            get
            {
                if (editModeCommand == null)
                {
                    editModeCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            EditModeCommandExecute();
                        });
                }
                return editModeCommand;
            }
        }

        /// <summary>
        /// Lets the user click nodes but not move, select or marquee-select items, while the
        /// viewport can still be panned. Selection painting is turned off, so the selection shown
        /// is the one set through SetElementSelection.
        /// </summary>
        private void EditModeCommandExecute()
        {
            MyGraphNodeSelection.EditIsChecked = true;
            MyGraphNodeSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphNodeSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            MyGraphNodeSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;
            MyGraphNodeSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphNodeSelection.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            MyGraphNodeSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;

            MyGraphNodeSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
        }

        private void ConfigureInteraction()
        {
            MyGraphNodeSelection.EditModeCommand = this.EditModeCommand;
            // Installs the follow-me highlight for nodes in the graph's node decorator.
            ItsNodeSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            // Detached again in OnDispose.
            MyGraphNodeSelection.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }

        /// <summary>
        /// After adding, the node's NetworkNodeTag is enabled and selectable only when the node is
        /// XTran, and it carries the given selection state. The matching grid row is set to the
        /// same state.
        /// </summary>
        private void AddNodeInGraph(IElement node, bool nodeSelected)
        {
            MyGraphNodeSelection.GraphAddElement(node);
            IModelItem modelItem = null;
            if (MyGraphNodeSelection.GetElementFromGraph(node, ref modelItem))
            {
                NetworkNodeTag nnTag = modelItem.Tag as NetworkNodeTag;
                if (nnTag != null)
                {
                    nnTag.NodeEnabledStatus = node.ElementFamilyType == ElementFamilyType.XTran;
                    nnTag.CanSelectThisNode = node.ElementFamilyType == ElementFamilyType.XTran ;
                    nnTag.ElementSelectedStatus = nodeSelected;
                }
                if (elementRowTag.ContainsKey(node))
                {
                    elementRowTag[node].ElementSelected = nodeSelected;
                }
            }
        }
        /// <summary>
        /// Skips links without a LinkAddress, and links where either end port is missing or its
        /// node is not drawn. Otherwise each port is added under its node first, then the link.
        /// </summary>
        private void AddLink(IElement link)
        {
            LinkAddress linkAddress = link.ElementAddress as LinkAddress;
            if (linkAddress == null)
            {
                return;
            }

            Port firstEndPoint = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            Port secondEndPoint = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
            if (firstEndPoint != null && MyGraphBase.ElementInGraph(firstEndPoint.GetNode()) &&
                secondEndPoint != null && MyGraphBase.ElementInGraph(secondEndPoint.GetNode()))
            {
                MyGraphBase.GraphAddElements(firstEndPoint.GetNode(), new List<IElement> { firstEndPoint });
                MyGraphBase.GraphAddElements(secondEndPoint.GetNode(), new List<IElement> { secondEndPoint });
                MyGraphBase.GraphAddElement(link);
            }
        }
        /// <summary>
        /// Toggles one element. For an unselected element, its row, its graph selection and
        /// elementSelected are all set, and its address is added to the wizard data. For a selected
        /// element, the same steps are undone.
        /// </summary>
        private void ElementSelected(IElement element)
        {
            ConnectionWizardDataHandler wizardDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
            if (elementSelected.Contains(element))
            {
                if (elementRowTag.ContainsKey(element))
                {
                    elementRowTag[element].ElementSelected = false;
                }
                element.SetElementSelection(MyGraphNodeSelection, false);
                elementSelected.Remove(element);
                wizardDataHandler.RemoveSelectedNodes(element.ElementAddress);
            }
            else
            {
                if (elementRowTag.ContainsKey(element))
                {
                    elementRowTag[element].ElementSelected = true;
                }
                element.SetElementSelection(MyGraphNodeSelection, true);
                elementSelected.Add(element);
                wizardDataHandler.AddSelectedNodes(element.ElementAddress);
            }
            if (MyGraphNodeSelection.ItsGraphControl != null)
            {
                MyGraphNodeSelection.ItsGraphControl.UpdateVisual();
            }

            // Make sure the selected connection status is updated if user navigate back
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardLinkSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);

            // For ring reconfiguration, each toggle re-runs the interaction-node step with false
            // as its third argument, updating success and pageMessage.
            if (wizardDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.RingReconfiguration)
            {
                success = (this.ItsGuiWizard as GuiConnectionWizard).DoValidStep(ConnectionWizardDataHandler.ConnectionWizardStep.ReconfigRingSelectInteractionNodes, ref pageMessage, false);
            }
        }
        /// <summary>
        /// Null is ignored. The new follow-me element is whatever the ElementFollowMe extension
        /// returns for the current focus and row map, and the graph then zooms to the element
        /// passed in.
        /// </summary>
        private void SetElementFollowMe(IElement element, bool clearCurrent = true)
        {
            if (element == null)
            {
                return;
            }
            elementFollowMe = element.ElementFollowMe(this.elementFollowMe, this.elementRowTag, this.MyGraphBase, false, clearCurrent);
            MyGraphNodeSelection.ZoomInOnElement(element);
        }

        /// <summary>
        /// Clears the focus marks through the row map and the graph, then forgets the element. It
        /// does nothing when no element has the focus.
        /// </summary>
        private void ClearElementFollowMe()
        {
            if (elementFollowMe == null)
            {
                return;
            }
            elementFollowMe.ClearElementFollowMe(this.elementRowTag, MyGraphBase);
            elementFollowMe = null;
        }
    }
}
