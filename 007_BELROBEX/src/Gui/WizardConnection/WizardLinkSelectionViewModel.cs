namespace BELROBEX.Gui.WizardConnection
{
    using BELROBEX.NetworkConfigurator;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using yWorks.Canvas;
    using yWorks.Canvas.Model;
    using yWorks.yFiles.UI;
    using yWorks.yFiles.UI.LabelModels;
    using yWorks.yFiles.UI.Model;
    using yWorks.Support;
    using DevExpress.Xpf.Core;
    
    using GalaSoft.MvvmLight.Command;

    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.EvveLia;
    using BELROBEX.EvveLia.ViewModel.HelperClasses;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.ServiceWizard;
    using BELROBEX.WizardConnection;

    /// <summary>
    /// This class implements the logic of the wizard page "Link Selection".
    /// </summary>
    public class WizardLinkSelectionViewModel : WizardBasePageViewModel, ICommonUnitTest
    {
        /// <summary>
        /// Only used for unit test
        /// </summary>
        private bool success;

        /// <summary>
        /// Only used for unit test
        /// </summary>
        private string pageMessage;

        /// <summary>
        /// The element moved by mouse (follow-me)
        /// </summary>
        private IElement elementFollowMe;

        /// <summary>
        /// The node row (follow-me)
        /// </summary>
        private ElementRowTag nodeRowFollowMe;

        /// <summary>
        /// The Link selected (follow-me)
        /// </summary>
        private IElement linkFollowMe;
        private ElementRowTag linkRowFollowMe;

        /// <summary>
        /// The definition for selected node
        /// </summary>
        private MyIconLabelStyle selectNodeStyle;

        /// <summary>
        /// The definition for selected link
        /// </summary>
        private MyIconLabelStyle selectEdgeStyle;

        /// <summary>
        /// The command for add the graph
        /// </summary>
        private ICommand addGraphCommand;

        /// <summary>
        /// The command for remove the graph
        /// </summary>
        private ICommand removeGraphCommand;

        /// <summary>
        /// Selection for the nodes grid
        /// </summary>
        private ICommand selectCommand;

        /// <summary>
        /// Selection for the link grid
        /// </summary>
        private ICommand selectLinkCommand;

        /// <summary>
        /// Deselect for the link grid
        /// </summary>
        private ICommand deselectLinkCommand;

        /// <summary>
        /// Edit mode command
        /// </summary>
        private ICommand editModeCommand;

        /// <summary>
        /// Gets MyGraphBase
        /// </summary>
        public IMyGraphBase MyGraphBase 
        {
            get
            {
                return this.MyGraphLinkSelection;
            }
        }

        /// <summary>
        /// Gets Link selection graph
        /// </summary>
        public IMyGraphBase MyGraphLinkSelection { get; private set; }

        /// <summary>
        /// Gets Link selection itsGraphVM
        /// </summary>
        public IGraph ItsLinkSelectionGraphVM
        {
            get
            {
                return MyGraphLinkSelection.ItsGraphVM;
            }
        }

        /// <summary>
        /// gets or sets the node selection table
        /// </summary>
        public ObservableCollection<ElementRowTag> NodeSelectionElements { get; set; }

        /// <summary>
        /// Gets or set the selected node from node selection table
        /// </summary>
        public ObservableCollection<ElementRowTag> NodeSelectionElementsSelection { get; set; }

        /// <summary>
        /// gets or sets the link selection table
        /// </summary>
        public ObservableCollection<LinkRowTag> LinkSelectionElements { get; private set; }

        /// <summary>
        /// Gets or sets the selected link from link selection table
        /// </summary>
        public ObservableCollection<LinkRowTag> LinkSelectionElementsSelection { get; set; }

        /// <summary>
        /// Gets or sets the node row follow me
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
                    this.ElementFollowMe(nodeRowFollowMe.ItsElement);
                }
                NodeSelectionElementsSelection.Clear();
            }
        }

        public ElementRowTag LinkRowFollowMe 
        {
            get
            {
                return linkRowFollowMe;
            }
            set
            {
                linkRowFollowMe = value;
                if (linkRowFollowMe != null)
                {
                    this.LinkFollowMe(linkRowFollowMe.ItsElement);
                }
                LinkSelectionElementsSelection.Clear();
            } 
        }

        /// <summary>
        /// Link selected list, defined the paths
        /// </summary>
        private readonly List<IElement> linkSelected = new List<IElement>();

        /// <summary>
        /// Elements and its grid representation
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Links and its grid representation
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> linkRowTag = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardLinkSelectionViewModel"/> class.
        /// </summary>
        /// <param name="gWiz">the wizard data</param>
        public WizardLinkSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            this.MyGraphLinkSelection = new GraphDefaultLayerVM(false);
            // The graph raises InitGraphModelDone once its model exists; the handler below fills
            // it, so the subscription must be made before anything can trigger initialisation.
            this.MyGraphLinkSelection.InitGraphModelDone += this.LinkSelectionGraph_InitGraphModelDone;

            // Must run after MyGraphLinkSelection is created, because it reads
            // ItsLinkSelectionGraphVM and subscribes to EditorInputMode.ItemClicked, which
            // OnDispose later unsubscribes.
            this.NodeSelectConfigureInteraction();
            this.InitGraphIcons();

            // The collections are created last; the row setters NodeRowFollowMe and
            // LinkRowFollowMe call Clear on them, so neither may be set before this call.
            this.InitTables();
        }

        /// <summary>
        /// This method is to be called when this control does not need anymore
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                // Handlers are removed before the graph is disposed so that no late event reaches
                // this page while it is being torn down.
                this.MyGraphLinkSelection.InitGraphModelDone -= this.LinkSelectionGraph_InitGraphModelDone;

                this.MyGraphLinkSelection.EditorInputMode.ItemClicked -= this.EditorInputMode_ItemClicked;
                this.MyGraphLinkSelection.Dispose();

                // Row tags are owned by this page and disposed here; any exception is only logged,
                // so disposal never throws to the caller.
                foreach (ElementRowTag value in this.elementRowTag.Values)
                {
                    value.Dispose();
                }

                foreach (ElementRowTag value in this.linkRowTag.Values)
                {
                    value.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the name for this element (to be used by the Gui)
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardLinkSelection", ModuleType.Wizard);
            }
        }
        
        /// <summary>
        /// Checks the inputs and validates them (at least one link must be selected)
        /// </summary>
        /// <returns>True if values are valid</returns>
        public override bool IsValid()
        {
            // The page only counts as valid while at least one link is in linkSelected; an empty
            // selection blocks moving on.
            return this.linkSelected.Count > 0;
        }

        /// <summary>
        /// Checks the inputs and validates them in the previous page
        /// </summary>
        /// <returns>True if values are valid</returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// This method supports the unit test: gives back the status Success
        /// </summary>
        /// <returns>returns the success value</returns>
        public override bool IsSuccess()
        {
            return this.success;
        }

        /// <summary>
        /// Load the content for this page
        /// </summary>
        public override void LoadPage()
        {
            // if the content is already loaded, we do not need to do it again
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }
            
            ConnectionWizardDataHandler cwDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            // Node selection
            List<Address> nodesInPath = cwDataHandler.SelectedNodes;

            // Tables and lookup dictionaries are cleared together so that every row in a table has
            // exactly one entry in its dictionary.
            this.NodeSelectionElements.Clear();
            this.elementRowTag.Clear();

            this.LinkSelectionElements.Clear();
            this.linkRowTag.Clear();
            this.linkSelected.Clear();

            // Node first: that's simpler for user...
            foreach (Address address in cwDataHandler.AvailableNodes)
            {
                var node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                // Addresses that resolve to no node are skipped, and a node listed twice gets only
                // one row, because Dictionary.Add would throw on a duplicate key.
                if (node == null || this.elementRowTag.ContainsKey(node))
                {
                    continue;
                }

                // The node check box is read-only here; a node's checked state only reflects
                // whether it is already part of the selected path.
                ElementRowTag newRow = new ElementRowTag(node, null) 
                { 
                    ElementSelectedEnable = false
                };

                if (nodesInPath.Contains(address))
                {
                    newRow.ElementSelected = true;
                }
                else
                {
                    newRow.ElementSelected = false;
                }

                this.NodeSelectionElements.Add(newRow);
                this.elementRowTag.Add(node, newRow);
            }

            // Link selection 
            List<Address> linksInPath = cwDataHandler.SelectedLinks;
            var linkResult = MethodResult.OK;
            foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref linkResult))
            {
                var linkelement = element as ConfiguredLink;

                // Do not display links between nodes and external node
                if (linkelement == null || linkelement.IsExternalElement || linkRowTag.ContainsKey(element))
                {
                    continue;
                }

                LinkRowTag newRow = new LinkRowTag(element, null);
                newRow.ElementDisplayName = element.GetElementName();
                newRow.SelectCommand = this.SelectCommand;

                // Links already stored in the wizard data are pre-selected and also placed in
                // linkSelected, so IsValid is true on re-entry when an earlier choice exists.
                if (linksInPath.Contains(element.ElementAddress as LinkAddress))
                {
                    linkSelected.Add(element);
                    newRow.ElementSelected = true;
                }
                else
                {
                    newRow.ElementSelected = false;
                }

                this.LinkSelectionElements.Add(newRow);
                this.linkRowTag.Add(element, newRow);
            }
        }

        /// <summary>
        /// Is done after the page is shown and updated
        /// (this is the default implementation)
        /// </summary>
        public override void PageLoaded()
        {
            // Resets any wait cursor that was set while the page was being prepared.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Validates the link selection step of the wizard
        /// </summary>
        public override void NextPage()
        {
            // The step result and message are kept in the fields that IsSuccess reports to unit
            // tests.
            success = (this.ItsGuiWizard as GuiConnectionWizard).DoValidStep(ConnectionWizardDataHandler.ConnectionWizardStep.SelectedLinksInPath, ref pageMessage, true);
        }

        /// <summary>
        /// Indicates if there will be a follow page
        /// </summary>
        /// <returns>+1 moves to the next page while +2 moves on 2 pages next</returns>
        public override int GetNextPageDiff()
        {
            // The page to skip to depends on the topology chosen on an earlier page, read fresh
            // from the wizard data.
            NCDefinitions.TopologyTypes selectedTopo = (NCDefinitions.TopologyTypes)(new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData)).SelectedTopology;

            // Broadcast tree and disjunct topologies jump two pages ahead, past the page that
            // follows this one.
            if (selectedTopo == NCDefinitions.TopologyTypes.Mesh  || selectedTopo == NCDefinitions.TopologyTypes.SubRing)
            {
                return 2;
            }

            // With protection turned off, the following page is skipped as well; only protection
            // on with another topology returns 1.
            if (!(this.ItsGuiWizard as GuiConnectionWizard).ProtectionOnOff)
            {
                return 2; 
            }

            return 1;
        }

        /// <summary>
        /// Indicate if the page is visible on the wizard graph (disabled while modifying)
        /// </summary>
        public override PageVisibility IsPageVisible
        {
            get
            {
                // While an existing connection is being modified, this page is shown as disabled
                // in the wizard graph.
                if (this.ItsGuiWizard.ModifyAction)
                {
                    return PageVisibility.Disabled;
                }

                return base.IsPageVisible;
            }
        }

        /// <summary>
        /// Initialize wizard input grid
        /// </summary>
        private void InitTables()
        {
            this.NodeSelectionElements = new ObservableCollection<ElementRowTag>();
            this.NodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();

            this.LinkSelectionElements = new ObservableCollection<LinkRowTag>();
            this.LinkSelectionElementsSelection = new ObservableCollection<LinkRowTag>();
        }

        /// <summary>
        /// Initializes the icon used for selected node and link
        /// </summary>
        private void InitGraphIcons()
        {
            // The empty string means the icon label carries no text; nodes get the gray icon at
            // the top, edges the plain icon at the centre.
            this.selectNodeStyle = new MyIconLabelStyle(MyIcons.SelectedGrayIcon(), InteriorLabelModel.North, "");

            this.selectEdgeStyle = new MyIconLabelStyle(MyIcons.SelectedIcon(), NinePositionsEdgeLabelModel.CenterCentered, "");
        }

       /// <summary>
        /// After the graph is initialized we can resize the visual
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event arguments</param>
        private void LinkSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // Interaction settings are applied on every initialisation, even when the content
                // is already loaded, because the graph control is new each time.
                this.EditModeCommandExecute();

                MyGraphLinkSelection.ItsGraphControl.InputModes.Add(MyGraphLinkSelection.EditorInputMode);

                // if the content is already loaded, we do not need to do it again
                if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                {
                    return;
                }

                // remove all icons from level nodes
                this.MyGraphLinkSelection.GraphRemoveAllIcons();

                // remove all highlights
                ((GraphControl)MyGraphLinkSelection.ItsGraphControl).HighlightPaintManager.ClearHighlights();

                // remove all element entries and fields
                this.MyGraphLinkSelection.RemoveGraphModel();

                ConnectionWizardDataHandler cwDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
                List<Address> nodesInPath = (cwDataHandler.SelectedNodes);

                // Add nodes not used by it
                bool autoDrawNecessary = false;
                var gwiz = this.ItsGuiWizard as GuiConnectionWizard;
                if (gwiz != null)
                {
                    // Each node the wizard keeps in its graph is added; a node not yet present
                    // means a new layout is needed.
                    foreach (IElement element in gwiz.NodesInGraph)
                    {
                        if (!MyGraphLinkSelection.ElementInGraph(element))
                        {
                            autoDrawNecessary = true;
                        }
                        
                        bool nodeSelected = cwDataHandler.SelectedNodes.Contains(element.ElementAddress);
                        this.AddNodeInGraph(element, nodeSelected);
                    }
                }

                // Nodes of the selected path are added too, always with the selected state, even
                // if the loop above already added them unselected.
                foreach (Address address in nodesInPath)
                {
                    IElement node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                    if (node != null)
                    {
                        if (!MyGraphLinkSelection.ElementInGraph(node))
                        {
                            autoDrawNecessary = true;
                        }
                        
                        this.AddNodeInGraph(node, true);
                    }
                }

                
                var linkResult = MethodResult.OK;
                // Links are added after all nodes, because AddLinkInGraph only draws a link whose
                // two end nodes are already in the graph.
                foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref linkResult))
                {
                    // A link whose address is not a LinkAddress gives null here and is handled as
                    // not selected.
                    bool linkSelected = cwDataHandler.SelectedLinks.Contains(element.ElementAddress as LinkAddress); 

                    this.AddLinkInGraph(element, linkSelected);
                }

                // For a disjunct topology the master ring and its wizard-created child connections
                // are overlaid as context; the children are drawn with their own brush.
                if (cwDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.SubRing)
                {
                    Connection masterTrail = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(cwDataHandler.MasterRing);
                    if (masterTrail != null && masterTrail.ConnectionInfoFromDataHandler != null)
                    {
                        this.MyGraphBase.AddConnectionInfo(masterTrail.ConnectionInfoFromDataHandler, null);

                        foreach (IElement child in masterTrail.GetItsChildrenElementsAsList())
                        {
                            Connection cfConnection = child as Connection;
                            if (cfConnection != null && cfConnection.GetDatahandler(false) is ConnectionWizardDataHandler)
                            {
                                var ai = new MyGraphBaseVM.AddInfo { OverrideBrush = true };
                                this.MyGraphBase.AddConnectionInfo(cfConnection.ConnectionInfoFromDataHandler, ai);
                            }
                        }
                    }
                }

                // Layout is redrawn only when a node was missing, so positions the user already
                // sees stay as they were.
                if (autoDrawNecessary)
                {
                    // only draw if necessary
                    this.MyGraphLinkSelection.DrawDefaultView(true);
                }

                // The page is marked loaded only after a full build; an exception skips this, so
                // the next initialisation tries again.
                this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            }
            catch (Exception ex)
            {
                // Errors are both shown to the user and logged, since a failed build leaves the
                // graph empty.
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }
        
        /// <summary>
        /// Handles events on the link selection graph
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the ItemEventArgs</param>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                // Only edges react to a click; nodes and other items are ignored.
                IEdge tmpEdge = e.Item as IEdge;
                if (tmpEdge == null)
                {
                    return;
                }

                ModelItemTag myTag = tmpEdge.Tag as ModelItemTag;
                // An edge counts only if its tag carries a Link element; other edges, such as
                // those without a tag, do nothing.
                if (myTag == null || myTag.ItsElement == null || myTag.ItsElement.ElementFamilyType != ElementFamilyType.XTran)
                {
                    return;
                }

                // Each click toggles the link between selected and not selected.
                this.LinkSelected(myTag.ItsElement);

            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Selection_ItemSelected error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Gets the command to add node to the graph
        /// </summary>
        public ICommand AddGraphCommand
        {
            get
            {
                if (addGraphCommand == null)
                {
                    addGraphCommand = new RelayCommand<object>((param) =>
                    {
                        AddGraphCommandExecute();
                    });
                }

                return addGraphCommand;
            }
        }

        /// <summary>
        /// Method overrides the definition of AddGraph
        /// </summary>
        private void AddGraphCommandExecute()
        {
            var links = MethodResult.OK;
            ConnectionWizardDataHandler cwDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
            List<Address> nodesInPath = cwDataHandler.SelectedNodes;
            // The selection falls back to the follow-me row, so the command also works on the row
            // currently tracked by the pointer.
            foreach (ElementRowTag rowtag in this.NodeSelectionElementsSelection.GetSelection(nodeRowFollowMe))
            {
                // Rows already checked are skipped; their node is already in the graph.
                if (rowtag.RowIsChecked)
                {
                    continue;
                }

                ConfiguredNode cn = rowtag.ItsElement as ConfiguredNode;
                if (cn != null)
                {
                    bool nodeSelected = nodesInPath.Contains(cn.ElementAddress);

                    this.AddNodeInGraph(cn, nodeSelected);
                }
            }

            // All links are re-offered after the nodes are added, because links whose second end
            // node just arrived can only now be drawn.
            foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref links))
            {
                bool linkSelected = cwDataHandler.SelectedLinks.Contains(element.ElementAddress as LinkAddress);
                this.AddLinkInGraph(element, linkSelected);
            }

            // Layout is always redrawn here so that the newly added nodes get positions.
            this.MyGraphLinkSelection.DrawDefaultView(true);

            // The follow-me highlight is cleared because the layout changed under it.
            this.ClearElementFollowMe();
        }

        /// <summary>
        /// Gets the command to remove nodes from the graph
        /// </summary>
        public ICommand RemoveGraphCommand
        {
            get
            {
                if (removeGraphCommand == null)
                {
                    removeGraphCommand = new RelayCommand<object>((param) =>
                    {
                        RemoveGraphCommandExecute();
                    });
                }

                return removeGraphCommand;
            }
        }

        /// <summary>
        /// Method overrides the definition of RemoveGraph
        /// </summary>
        private void RemoveGraphCommandExecute()
        {
            ConnectionWizardDataHandler cwDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            // A tracked link is cleared first, since removing nodes may remove that link from the
            // graph.
            if (linkFollowMe != null)
            {
                this.ClearLinkFollowMe();
            }

            foreach (ElementRowTag rowtag in this.NodeSelectionElementsSelection.GetSelection(nodeRowFollowMe))
            {
                // Nodes of the selected path are never removed, nor nodes without a table row.
                if (!this.elementRowTag.ContainsKey(rowtag.ItsElement) || cwDataHandler.SelectedNodes.Contains(rowtag.ItsElement.ElementAddress))
                {
                    continue;
                }
                
                // Only non connected nodes can be deleted
                if (elementFollowMe != null && elementFollowMe == rowtag.ItsElement)
                {
                    this.ClearElementFollowMe();
                }

                IModelItem modelElement = null;
                // Only elements that still carry the default tag are removed from the graph, and
                // their row is unchecked.
                if (MyGraphLinkSelection.GetElementFromGraph(rowtag.ItsElement, ref modelElement) && ((ITagOwner)modelElement).Tag is DefaultElementTag)
                {
                    MyGraphLinkSelection.GraphRemoveElement(rowtag.ItsElement);
                    this.elementRowTag[rowtag.ItsElement].RowChecked(false);
                }
            }
        }

        /// <summary>
        /// Gets the command to select links in the graph
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
               // The command is enabled only for a non-null row whose element is a link.
               return selectCommand ?? (selectCommand = new RelayCommand<ElementRowTag>(this.SelectCommandExecute, rowTag => (rowTag != null) && (rowTag.ItsElement.ElementFamilyType == ElementFamilyType.XTran)));
            }
        }
        
        /// <summary>
        /// The selected link (change status: green <-> red)
        /// </summary>
        /// <param name="rowTag">the row tag</param>
        private void SelectCommandExecute(ElementRowTag rowTag)
        {
            if (rowTag == null || rowTag.ItsElement == null)
            {
                return;
            }

            this.LinkSelected(rowTag.ItsElement);
        }

        /// <summary>
        /// Gets the command to select links in the graph
        /// </summary>
        public ICommand SelectLinkCommand
        {
            get
            {
                return selectLinkCommand ?? (selectLinkCommand = new RelayCommand(this.SelectLink, () => this.CanSelectOrDeselectLink));
            }
        }

        /// <summary>
        /// Gets a value indicating whether link can be selected or deselected
        /// </summary>
        private bool CanSelectOrDeselectLink
        {
            get
            {
                // Enabled when the table selection holds a link, or when the pointer tracks a
                // link.
                if (this.LinkSelectionElementsSelection.Any(n => n.ItsElement.ElementFamilyType == ElementFamilyType.XTran))
                {
                    return true;
                }

                return linkFollowMe != null && linkFollowMe.ElementFamilyType == ElementFamilyType.XTran;
            }
        }

        /// <summary>
        /// Method overrides the definition of SelectLink
        /// </summary>
        private void SelectLink()
        {
            // Selecting is additive: links already selected are skipped, because LinkSelected
            // toggles and would otherwise deselect them.
            if (this.linkFollowMe != null && this.linkFollowMe.ElementFamilyType == ElementFamilyType.XTran && !this.linkSelected.Contains(this.linkFollowMe))
            {
                this.LinkSelected(linkFollowMe);
            }

            foreach (LinkRowTag tag in this.LinkSelectionElementsSelection.Where(l => l.ItsElement.ElementFamilyType == ElementFamilyType.XTran))
            {
                if (tag.ItsElement != null && !this.linkSelected.Contains(tag.ItsElement))
                {
                    this.LinkSelected(tag.ItsElement);
                }
            }
        }

        /// <summary>
        /// Gets the command to deselect links in the graph
        /// </summary>
        public ICommand DeselectLinkCommand
        {
            get
            {
                return deselectLinkCommand ?? (deselectLinkCommand = new RelayCommand(this.DeselectLink, () => this.CanSelectOrDeselectLink));
            }
        }

        /// <summary>
        /// Method overrides the definition of DeselectLink
        /// </summary>
        private void DeselectLink()
        {
            // Mirror of SelectLink: only links currently selected are passed on, so the toggle
            // always deselects.
            if (this.linkFollowMe != null && this.linkFollowMe.ElementFamilyType == ElementFamilyType.XTran && this.linkSelected.Contains(this.linkFollowMe))
            {
                this.LinkSelected(linkFollowMe);
            }

            foreach (LinkRowTag tag in this.LinkSelectionElementsSelection.Where(l => l.ItsElement.ElementFamilyType == ElementFamilyType.XTran))
            {
                if (tag.ItsElement != null && this.linkSelected.Contains(tag.ItsElement))
                {
                    this.LinkSelected(tag.ItsElement);
                }
            }
        }

        /// <summary>
        /// Gets the command to activate edit mode
        /// </summary>
        public ICommand EditModeCommand
        {
            get
            {
                if (editModeCommand == null)
                {
                    editModeCommand = new RelayCommand<object>((param) =>
                    {
                        EditModeCommandExecute();
                    });
                }

                return editModeCommand;
            }
        }

        /// <summary>
        /// The execute of EditModeCommand
        /// </summary>
        private void EditModeCommandExecute()
        {
            this.MyGraphLinkSelection.EditIsChecked = true;

            // Marquee selection is switched off; users change links only by clicking edges, while
            // panning stays available.
            MyGraphLinkSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphLinkSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;

            MyGraphLinkSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;

            // Nothing can be moved or selected in the editor and only edges are clickable, so the
            // graph layout cannot be changed on this page.
            MyGraphLinkSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphLinkSelection.EditorInputMode.ClickableItems = GraphItemTypes.Edge;
            MyGraphLinkSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;
            ((GraphControl)(MyGraphLinkSelection.ItsGraphControl)).SelectionPaintManager.Enabled = false;
        }

        /// <summary>
        /// Node selection: configure interaction not editable or not selectable
        /// </summary>
        private void NodeSelectConfigureInteraction()
        {
            // edit mode event
            this.MyGraphLinkSelection.EditModeCommand = this.EditModeCommand;

            // nodes follow me
            ItsLinkSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            // Edges get a follow-me highlight brush, while nodes get a highlight installer.
            ItsLinkSelectionGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));

            this.MyGraphLinkSelection.EditorInputMode.ItemClicked += this.EditorInputMode_ItemClicked;
        }

        /// <summary>
        /// Add node in the compress graph and update status in selection table
        /// </summary>
        /// <param name="node">the node element</param>
        /// <param name="nodeSelected">the status</param>
        private void AddNodeInGraph(IElement node, bool nodeSelected)
        {
            // The node is added first; its tag only exists once it is in the graph.
            MyGraphLinkSelection.GraphAddElement(node);
            IModelItem modelElement = null;
            if (MyGraphLinkSelection.GetElementFromGraph(node, ref modelElement))
            {
                NetworkNodeTag tag = ((ITagOwner)modelElement).Tag as NetworkNodeTag;
                if (tag != null)
                {
                    // The same flag sets both the enabled and selected state, so only path nodes
                    // look active.
                    tag.NodeEnabledStatus = nodeSelected;
                    tag.ElementSelectedStatus = nodeSelected;
                }
            }

            // Graph-only nodes without a table row are allowed; only existing rows are updated.
            if (this.elementRowTag.ContainsKey(node))
            {
                this.elementRowTag[node].ElementSelected = nodeSelected;
            }
        }

        /// <summary>
        /// Add link in the compress graph
        /// </summary>
        /// <param name="link">the link element</param>
        /// <param name="edgeSelected">the status</param>
        private void AddLinkInGraph(IElement link, bool edgeSelected)
        {
            ConfiguredLink configuredLink = link as ConfiguredLink;
            if (configuredLink == null)
            {
                return;
            }

            LinkAddress linkAddress = link.ElementAddress as LinkAddress;
            if (linkAddress == null)
            {
                return;
            }

            Port port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            Port port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
            // A link is drawn only when both endpoint ports resolve and both end nodes are already
            // in the graph; otherwise the call is skipped and the link is added later once its end
            // nodes arrive.
            if (port1 != null && this.MyGraphBase.ElementInGraph(port1.GetNode()) && port2 != null && this.MyGraphBase.ElementInGraph(port2.GetNode()))
            {
                this.MyGraphBase.GraphAddElements(port1.GetNode(), new List<IElement> { port1 });
                this.MyGraphBase.GraphAddElements(port2.GetNode(), new List<IElement> { port2 });
                this.MyGraphBase.GraphAddElement(link);
            }

            IModelItem modelElement = null;
            if (MyGraphLinkSelection.GetElementFromGraph(link, ref modelElement))
            {
                NetworkLinkTag tag = ((ITagOwner)modelElement).Tag as NetworkLinkTag;
                if (tag != null)
                {
                    // External links, or elements that are not of the Link family, stay in the
                    // graph but are hidden and cannot be clicked.
                    if (configuredLink.IsExternalElement || configuredLink.ElementFamilyType != ElementFamilyType.XTran)
                    {
                        tag.CanSelectEdge = false;
                        tag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eDisabled;
                    }
                    else
                    {
                        tag.CanSelectEdge = true;
                        tag.EdgeStatus = edgeSelected ? NetworkLinkTag.EnumEdgeStatus.eConnection : NetworkLinkTag.EnumEdgeStatus.eSelectableLink;
                    }
                }
            }
        }

        /// <summary>
        /// Click a link proceed to exchange its color
        /// </summary>
        /// <param name="element">the link selected</param>
        private void LinkSelected(IElement element)
        {
            ConnectionWizardDataHandler cwDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
            // This method toggles: a link in linkSelected is removed from the table, the graph and
            // the wizard data, otherwise it is added to all three, keeping them in step.
            if (linkSelected.Contains(element))
            {
                if (this.linkRowTag.ContainsKey(element))
                {
                    this.linkRowTag[element].ElementSelected = false;
                }

                element.SetEdgeStatus(this.MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eSelectableLink);
                linkSelected.Remove(element);
                cwDataHandler.RemoveSelectedLinks(element.ElementAddress as LinkAddress);
            }
            else
            {
                if (this.linkRowTag.ContainsKey(element))
                {
                    this.linkRowTag[element].ElementSelected = true;
                }

                element.SetEdgeStatus(this.MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eConnection);
                linkSelected.Add(element);
                cwDataHandler.AddSelectedLinks(element.ElementAddress as LinkAddress);
            }

            // invalidate the displays
            this.MyGraphLinkSelection.ItsGraphVM.InvalidateDisplays();

            // update summary page
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        /// <summary>
        /// Moves by mouse an element
        /// </summary>
        /// <param name="element">the element which is moved</param>
        private void ElementFollowMe(IElement element)
        {
            if (element == null)
            {
                return;
            }

             // The helper returns the new tracked element and takes the old one, so it can reset
             // the previously highlighted element.
             elementFollowMe = element.ElementFollowMe(elementFollowMe, this.elementRowTag, this.MyGraphBase);
        }

        /// <summary>
        /// Clear the default color for element moved
        /// </summary>
        private void ClearElementFollowMe()
        {
            if (elementFollowMe == null)
            {
                return;
            }

            elementFollowMe.ClearElementFollowMe(this.elementRowTag, this.MyGraphBase);
            // Reset to null so that a later clear does nothing and a new track starts fresh.
            elementFollowMe = null;            
        }

        /// <summary>
        /// Moves by mouse an element
        /// </summary>
        /// <param name="element">the element which is moved</param>
        private void LinkFollowMe(IElement element)
        {
            if (element == null)
            {
                return;
            }

            // Links are tracked separately from nodes, using the link rows, so that both
            // highlights can exist at once.
            linkFollowMe = element.ElementFollowMe(linkFollowMe, this.linkRowTag, this.MyGraphBase);
        }

        /// <summary>
        /// Clear the default color for element moved
        /// </summary>
        private void ClearLinkFollowMe()
        {
            if (linkFollowMe == null)
            {
                return;
            }

            linkFollowMe.ClearElementFollowMe(this.linkRowTag, this.MyGraphBase);
            linkFollowMe = null;
        }
    }
}
