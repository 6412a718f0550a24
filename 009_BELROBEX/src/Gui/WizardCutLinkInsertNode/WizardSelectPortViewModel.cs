/*
 * Drives the wizard page where the user wires ports of the inserted node to ports of existing
 * nodes across the link being cut. LoadPage runs a model wizard step to fetch the available ports,
 * adds the cut link's type to the palette and collects the ports that may never be used. When the
 * graph model is ready, LinkCreation_InitGraphModelDone fills the node table and draws a
 * crossed-out fake edge for the cut link plus fake edges for pairs already chosen. Clicks open a
 * node and then start an edge from one of its ports; each finished edge becomes a PortMapping in
 * PortTerminationList, and the page is valid at exactly two. Deleting selected fake edges removes
 * their mappings and frees their ports, and every change marks two later wizard pages for
 * reloading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting.Native;
using GalaSoft.MvvmLight.Command;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;
using yWorks.yFiles.UI.LabelModels;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
    public class WizardSelectPortViewModel : WizardBasePageViewModel
    {
        #region private fields
        /// <summary>
        /// Cached wrapper around the wizard data; the DataHandler getter replaces it whenever the
        /// wizard's data object changes.
        /// </summary>
        private CutLinkInsertNodeWizardDataHandler dataHandler;
        /// <summary>
        /// Ports of configured nodes that are neither cut-link ports nor available connection
        /// ports, filled by GetLanAndLinkPorts; such ports never get ActionAllowed through the
        /// link-type rule.
        /// </summary>
        private List<IElement> unavailablePorts = new List<IElement>();
        private List<IElement> linkPorts = new List<IElement>();
        /// <summary>
        /// Draws and tracks the fake edges for the cut link and the chosen port pairs; it is
        /// created in LinkCreation_InitGraphModelDone, and its CanSelectFakeEdges values decide
        /// which edges can become selectable.
        /// </summary>
        private FakeEdgeDrawer myEdges;
        private string sourceCreatedLink;
        private string targetCreatedLink;
        private string sourceDeletedLinks;
        private string targetDeletedLinks;
        /// <summary>
        /// Backing field of SelectedLinkType; it stays null until a link type is assigned, which
        /// makes the link-type rule in UpdateTableAndGraphWithSelectedType yield false.
        /// </summary>
        private SelectTypeRowTag selectedLink;
        /// <summary>
        /// The one table row currently highlighted; NodeTreeGridHighlight clears it before setting
        /// another and toggles it off when the same element is chosen twice.
        /// </summary>
        private ElementRowTag linkCreationRowHighlighted;
        /// <summary>
        /// Last result of ElementFollowMe, handed back to the next call so the previous follow-me
        /// element can be cleared.
        /// </summary>
        private IElement elementFollowMe;
        /// <summary>
        /// Places port-name labels at the source and target ends of edges in AddLabels.
        /// </summary>
        private RotatedSideSliderEdgeLabelModel labelModel;

        private ElementRowTag nodeRowFollowMe;

        /// <summary>
        /// Maps each table node element to its row; FillTable rebuilds it, and it links graph nodes
        /// to rows for highlighting, follow-me and the row's ElementSelected flag.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> linkCreationRowsChecked = new Dictionary<IElement, ElementRowTag>();
        private ICommand actionBeforeLayoutCommand;

        /// <summary>
        /// MyCloseNodeCommand
        /// </summary>
        private ICommand myCloseNodeCommand;

        /// <summary>
        /// DeleteLinksCommand
        /// </summary>
        private ICommand deleteLinksCommand;
        /// <summary>
        /// Set only when a fake edge is selected while edit mode is on; any other edge selection
        /// and DeleteLinks clear it, and CanDeleteLinks also requires edit mode.
        /// </summary>
        private bool canDeleteLinks;

        /// <summary>
        /// LinkOnTopCommand
        /// </summary>
        private ICommand linkOnTopCommand;

        /// <summary>
        /// LinkLabelsCommand
        /// </summary>
        private ICommand linkLabelsCommand;

        /// <summary>
        /// LinkEditModeCommand
        /// </summary>
        private ICommand linkEditModeCommand;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Creates the graph view model first because the event handlers, the layout command and
        /// the input configuration all attach to it; InitTables must run before LoadPage, which
        /// adds to LinkTypes.
        /// </summary>
        public WizardSelectPortViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            this.MyGraphLinkCreation = new GraphTwoStylesVM();
            // The graph is filled only when this event fires, not in the constructor.
            this.MyGraphLinkCreation.InitGraphModelDone += this.LinkCreation_InitGraphModelDone;
            // Before each layout run the currently open node is closed.
            this.MyGraphLinkCreation.MyLayout.ActionBeforeLayoutCommand = this.ActionBeforeLayoutCommand;

            this.MyGraphLinkCreation.GraphSelectionChanged += this.LinkCreation_GraphSelectionChanged;

            this.labelModel = new RotatedSideSliderEdgeLabelModel(2, 0, false, true);

            this.LinkCreationConfigureInteraction();
            this.InitTables();

            this.InitBars();
        }

        /// <summary>
        /// Disposes the graph and detaches both handlers; any exception is logged instead of being
        /// rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                this.MyGraphLinkCreation.Dispose();
                this.MyGraphLinkCreation.InitGraphModelDone -= this.LinkCreation_InitGraphModelDone;
                this.MyGraphLinkCreation.GraphSelectionChanged -= this.LinkCreation_GraphSelectionChanged;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }
        #endregion

        #region properties
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardCutLinkInsertNodeSelectPort", ModuleType.Wizard); }
        }

        /// <summary>
        /// Exactly two port pairs are required: one or three mappings both leave the page invalid.
        /// </summary>
        public override bool IsValid()
        {
            return this.DataHandler.PortTerminationList.Count == 2;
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
        /// Loads once per page-load flag: a page already marked loaded returns at once, and a
        /// failed model step returns without setting the flag, so the next call tries again.
        /// </summary>
        public override void LoadPage()
        {
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            this.DataHandler.WizardStep = CutLinkInsertNodeWizardStep.RetrieveAvailableConnectionPorts;
            MethodResult result;
            // Runs the RetrieveAvailableConnectionPorts step on the current wizard data; the
            // returned data is only used when the step reports success.
            var wizardRes = Statics.ItsIModel.WizardStep(this.DataHandler.WizardData, out result);
            if (!result.Success)
            {
                return;
            }

            // Replacing the wizard data makes the DataHandler getter build a new handler on its
            // next access, so the port lists below come from the new data.
            this.ItsGuiWizard.WizardData = wizardRes;

            this.InitPalette();

            // Passes the cut-link ports and the available connection ports so every other port can
            // be listed as unavailable.
            this.GetLanAndLinkPorts(this.DataHandler.AvailableCutLinkPorts, this.DataHandler.AvailableConnectionPorts);

            // The loaded flag is set last, after the palette and port lists are ready.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
        }

        public override void PageLoaded()
        {
            // Clears the wait cursor that NextPage set.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Rebuilds the handler when none exists yet or when its WizardData is no longer the
        /// wizard's current data, e.g. after LoadPage stores a step result.
        /// </summary>
        private CutLinkInsertNodeWizardDataHandler DataHandler
        {
            get
            {
                if ((this.dataHandler == null) || (this.dataHandler.WizardData != this.ItsGuiWizard.WizardData))
                {
                    this.dataHandler = new CutLinkInsertNodeWizardDataHandler(this.ItsGuiWizard.WizardData);
                }

                return this.dataHandler;
            }
        }
        /// <summary>
        /// Returns the same instance as MyGraphLinkCreation; the class uses both names for it.
        /// </summary>
        public GraphTwoStylesVM MyGraphBase
        {
            get
            {
                return this.MyGraphLinkCreation;
            }
        }
        public GraphTwoStylesVM MyGraphLinkCreation
        {
            get;
            private set;
        }
        public IGraph ItsLinkCreationGraphVM
        {
            get
            {
                return this.MyGraphLinkCreation.ItsGraphVM;
            }
        }
        public ObservableCollection<ElementRowTag> SelectionForLinkElements
        {
            get;
            private set;
        }
        public ObservableCollection<ElementRowTag> SelectionForLinkElementsSelection
        {
            get;
            set;
        }
        public string SourceCreatedLink
        {
            get { return this.sourceCreatedLink; }
            set { this.sourceCreatedLink = value; this.OnPropertyChanged("SourceCreatedLink"); }
        }
        public string TargetCreatedLink
        {
            get { return this.targetCreatedLink; }
            set { this.targetCreatedLink = value; this.OnPropertyChanged("TargetCreatedLink"); }
        }
        public string SourceDeletedLinks
        {
            get { return this.sourceDeletedLinks; }
            set { this.sourceDeletedLinks = value; this.OnPropertyChanged("SourceDeletedLinks"); }
        }
        public string TargetDeletedLinks
        {
            get { return this.targetDeletedLinks; }
            set { this.targetDeletedLinks = value; this.OnPropertyChanged("TargetDeletedLinks"); }
        }
        public ObservableCollection<SelectTypeRowTag> LinkTypes
        {
            get;
            private set;
        }
        /// <summary>
        /// A null value is ignored, so the previous type stays selected; any other value, even the
        /// current one, recomputes port and edge states before notifying.
        /// </summary>
        public SelectTypeRowTag SelectedLinkType
        {
            get { return this.selectedLink;}
            set
            {
                if(value == null)
                {
                    return;
                }
                this.selectedLink = value;
                this.UpdateTableAndGraphWithSelectedType();
                this.OnPropertyChanged("SelectedLinkType");
            }
        }
        /// <summary>
        /// Assigning null stores null but leaves the current follow-me element in place.
        /// </summary>
        public ElementRowTag NodeRowFollowMe
        {
            get
            {
                return this.nodeRowFollowMe;
            }

            set
            {
                this.nodeRowFollowMe = value;
                if (this.nodeRowFollowMe != null)
                {
                    this.SetElementFollowMe(this.nodeRowFollowMe.ItsElement);
                }
            }
        }
        public ObservableCollection<CheckItemVM> GraphOptions
        {
            get;
            set;
        }

        public string CreateLinkInfo
        {
            get
            {
                return GuiTranslation.Translate("ECGroupFrameCreateLinkInfo");
            }
        }
        public string DeleteLinkInfo
        {
            get
            {
                return GuiTranslation.Translate("ECGroupFrameDeleteLinkInfo");
            }
        }
        public string LinkInfoSource
        {
            get
            {
                return GuiTranslation.Translate("ECGroupFrameLinkInfoSource");
            }
        }
        public string LinkInfoTarget
        {
            get
            {
                return GuiTranslation.Translate("ECGroupFrameLinkInfoTarget");
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Adds one palette entry, built from the runtime type name of the configured cut link and
        /// that name's translation.
        /// </summary>
        private void InitPalette()
        {
            var configuredLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(this.DataHandler.CutLinkAddress);
            var linkName = configuredLink.GetType().Name;
            this.LinkTypes.Add(new SelectTypeRowTag(linkName, GuiTranslation.Translate(linkName, ModuleType.MainApp), null));
        }

        /// <summary>
        /// LinkInfo starts with false and LinkOnTop with true, matching the graph state set up at
        /// init: no labels are added, and edges are brought to the front.
        /// </summary>
        private void InitBars()
        {
            this.GraphOptions = new ObservableCollection<CheckItemVM> {
        new CheckItemVM("LinkInfo", this.LinkLabelsCommand, false),
        new CheckItemVM("LinkOnTop", this.LinkOnTopCommand, true)
      };
        }

        /// <summary>
        /// Creates the bound collections once; later methods only clear or add to them.
        /// </summary>
        private void InitTables()
        {
            this.SelectionForLinkElements = new ObservableCollection<ElementRowTag>();

            this.SelectionForLinkElementsSelection = new ObservableCollection<ElementRowTag>();

            this.LinkTypes = new ObservableCollection<SelectTypeRowTag>();
        }

        /// <summary>
        /// Builds the page's graph in a fixed order: edit mode and the editor input mode first,
        /// then a cleared graph model, then the fake-edge drawer, which FillTable's link-type
        /// selection needs. Any exception is shown in a message box and logged.
        /// </summary>
        private void LinkCreation_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                this.EditModeCommandExecute();

                // Install the input mode.
                this.MyGraphLinkCreation.ItsGraphControl.InputModes.Add(this.MyGraphLinkCreation.EditorInputMode);

                this.MyGraphBase.GraphRemoveAllIcons();

                this.MyGraphBase.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                // The model is removed so each init rebuilds the graph from scratch, which is why
                // the existing port pairs are redrawn below.
                this.MyGraphBase.RemoveGraphModel();

                // The drawer is created after the model is removed, so the one it replaces loses
                // no edges still in use.
                this.myEdges = new FakeEdgeDrawer(this.MyGraphBase, this.DataHandler.CutLinkAddress);
                this.FillTable(this.DataHandler.InvolvedNodes);

                this.MyGraphLinkCreation.ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
                this.MyGraphLinkCreation.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;

                // Select the "insert node" node
                var insertNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(this.DataHandler.InsertNodeAddress);
                // Marks the node being inserted as selected in the graph.
                insertNode.SetElementSelection(this.MyGraphBase, true);

                var link = new PortMapping(this.DataHandler.CutLinkAddress as LinkAddress);
                // The cut link is drawn with false as its flag and crossed out; the chosen pairs
                // below get true, the same flag CreateFakeEdge passes for new pairs.
                this.myEdges.CreateFakeEdge(link, false);
                this.myEdges.AddRedCross(link);

                // Redraws pairs already in PortTerminationList, e.g. when the user comes back to
                // this page.
                this.myEdges.CreateFakeEdge(this.DataHandler.PortTerminationList, true);

                // The default view is only drawn when the graph has nodes.
                if (this.ItsLinkCreationGraphVM.Nodes.Count() > 0)
                {
                    this.MyGraphLinkCreation.DrawDefaultView(true);
                }
                // Selecting the type again after the fake edges exist lets
                // UpdateTableAndGraphWithSelectedType include them; the call in FillTable ran
                // before they were drawn.
                if (this.LinkTypes.Count > 0)
                {
                    this.SelectedLinkType = this.LinkTypes[0];
                }

            }
            catch (Exception ex)
            {
                DXMessageBox.Show(System.Windows.Application.Current.MainWindow, "LinkCreation_InitGraphModelDone: " + ex.Message);
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error, "CutLinkInsertNodeWizard.WizardSelectPortViewModel.LinkCreation_InitGraphModelDone: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Clears both shown addresses and the selected state of every node tag when the user
        /// aborts a drag.
        /// </summary>
        private void MyCreateEdgeInputMode_EdgeCreationCancelled(object sender, EventArgs e)
        {
            this.SourceCreatedLink = string.Empty;
            this.TargetCreatedLink = string.Empty;

            foreach (var nodeView in this.MyGraphLinkCreation.ItsGraphVM.Nodes)
            {
                var tag = nodeView.Tag as DefaultElementTag;
                if (tag != null)
                {
                    tag.ElementSelectedStatus = false;
                }
            }
        }

        /// <summary>
        /// Shows the hovered target port's address, but only after a source was set by a port
        /// click, so hovering before that changes nothing.
        /// </summary>
        private void MyCreateEdgeInputMode_TargetCandidateUpdate(object sender, EventArgs e)
        {
            var itemEventArgs = e as ItemEventArgs<IPort>;

            if (itemEventArgs == null || itemEventArgs.Item == null)
            {
                return;
            }

            // Looks up the port's element through PortTagMapping rather than the port's own Tag.
            var tag = this.MyGraphLinkCreation.PortTagMapping[itemEventArgs.Item] as ModelItemTag;
            //ensure no tag on targetPort
            if (tag != null && tag.ItsElement != null && this.SourceCreatedLink != "")
            {
                this.TargetCreatedLink = tag.ItsElement.ElementAddress.ToString();
            }
        }

        /// <summary>
        /// Turns an edge the user drew into a port pair. Edges that already carry a Tag, and edges
        /// whose ends lack a mapped port element, are left untouched.
        /// </summary>
        private void ItsEquipmentGraphVM_EdgeCreated(object source, ItemEventArgs<IEdge> evt)
        {
            var edge = evt.Item;
            if( edge == null || edge.Tag!=null)
            {
                return;
            }

            var sourcePort = this.MyGraphLinkCreation.PortTagMapping[edge.SourcePort] as TwoStylesPortTag;
            var targetPort = this.MyGraphLinkCreation.PortTagMapping[edge.TargetPort] as TwoStylesPortTag;

            if( (sourcePort == null) || (sourcePort.ItsElement == null) || (targetPort == null) || (targetPort.ItsElement == null) )
            {
                return;
            }

            // The drawn edge is always removed; a kept pair is shown as a fake edge instead.
            this.ItsLinkCreationGraphVM.Remove(edge);

            this.SourceCreatedLink = "";
            this.TargetCreatedLink = "";

            this.MyGraphLinkCreation.CloseTheOpenNode();

            // Clears the selected state of every node tag, as a cancelled drag does.
            this.MyGraphLinkCreation.ItsGraphVM.Nodes.Select(
            nodeView => nodeView.Tag).OfType<DefaultElementTag>().ForEach(
            nodeTag =>
              {
                  nodeTag.ElementSelectedStatus = false;
              });
            // Both ends on one node is rejected after the cleanup above; this path also skips
            // marking later pages for reload.
            if (sourcePort.ItsElement.GetNode().ElementAddress.Equals(targetPort.ItsElement.GetNode().ElementAddress))
            {
                return;
            }

            IElement insertedNode;
            IElement originalNode;
            // The end on the inserted node becomes PortOnInsertedNode whatever the drag direction.
            // Example: dragging from port A of an existing node to port B of the inserted node
            // gives inserted B and existing A. If neither end is on the inserted node, the target
            // end is taken as the inserted one.
            if(sourcePort.ItsElement.GetNode().ElementAddress.Equals(this.DataHandler.InsertNodeAddress))
            {
                insertedNode = sourcePort.ItsElement;
                originalNode = targetPort.ItsElement;
            }
            else
            {
                insertedNode = targetPort.ItsElement;
                originalNode = sourcePort.ItsElement;
            }
            PortMapping portPair = new PortMapping { PortOnExistingNode = originalNode.ElementAddress, PortOnInsertedNode = insertedNode.ElementAddress };

            // The pair is stored only when the fake edge could be drawn.
            if (this.CreateFakeEdge(portPair))
            {
                this.DataHandler.PortTerminationList.Add(portPair);

                // The inserted node stays selectable while fewer than two pairs exist: with one
                // pair Count < 2 is true, after the second it is false.
                this.SetCanSelectNode(portPair.PortOnInsertedNode.NodeAddress, this.DataHandler.PortTerminationList.Count < 2);
            }

            // Later pages are marked for reload even when no pair was added.
            InvalidateDependendWizardPages();
        }

        /// <summary>handle the change of the selection</summary>
        private void LinkCreation_GraphSelectionChanged(object sender, EventArgs e)
        {
            // Selection events without an item are ignored; exceptions are only logged.
            try
            {
                var ea = e as ItemEventArgs<IModelItem>;

                if (ea == null)
                {
                    return;
                }

                var node = ea.Item as INode;
                var edge = ea.Item as IEdge;


                // In edit mode a selected node is deselected at once; outside edit mode, selecting
                // a node highlights its table row.
                if ((node != null) && (this.MyGraphLinkCreation.EditIsChecked) )
                {
                    // the user can't select a node in edit mode
                    this.MyGraphLinkCreation.EditorInputMode.SetSelected(node, false);
                }

                if ((node != null)&& (!this.MyGraphLinkCreation.EditIsChecked))
                {
                    var tag = node.Tag as ModelItemTag;
                    if (tag == null || tag.ItsElement == null)
                    {
                        return;
                    }

                    // Nodes with no table row are ignored.
                    if (this.linkCreationRowsChecked.ContainsKey(tag.ItsElement))
                    {
                        this.NodeTreeGridHighlight(this.linkCreationRowsChecked[tag.ItsElement]);
                    }
                }
                else if (edge != null)
                {
                    // Every edge event first resets the shown addresses and the delete flag, so a
                    // deselected edge leaves nothing deletable.
                    canDeleteLinks = false;
                    this.SourceCreatedLink = "";
                    this.TargetCreatedLink = "";

                    var linkTag = edge.Tag as NetworkLinkTag;

                    // Edges left in the plain link state are ignored completely.
                    if ((linkTag != null) && (linkTag.EdgeStatus == NetworkLinkTag.EnumEdgeStatus.eLink))
                    {
                        // do not process links that can't be selected
                        return;
                    }

                    // A selectable edge is set to eSelectableLink before the selection check, so a
                    // deselected edge ends in that state.
                    if ((linkTag != null) && (linkTag.CanSelectEdge))
                    {
                        linkTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eSelectableLink;
                    }

                    // Only an edge that is still selected fills the addresses below.
                    if (!this.MyGraphLinkCreation.ItsGraphControl.SelectionPaintManager.SelectionModel.IsSelected(edge))
                    {
                        // fake link is not selected
                        return;
                    }

                    // Reads the end elements from the ports' own Tags, which must be ModelItemTag
                    // instances.
                    var sourceTag = edge.SourcePort.Tag as ModelItemTag;
                    var targetTag = edge.TargetPort.Tag as ModelItemTag;

                    if ((sourceTag == null) || (targetTag == null))
                    {
                        return;
                    }

                    this.SourceCreatedLink = sourceTag.ItsElement.ElementAddress.ToString();
                    this.TargetCreatedLink = targetTag.ItsElement.ElementAddress.ToString();
                    // Deletion becomes possible only when the edge is selected in edit mode.
                    canDeleteLinks = this.MyGraphLinkCreation.EditIsChecked;

                    // A selected selectable edge is set back to eLink, so a later event for the
                    // same edge returns early at the eLink check.
                    if ((linkTag != null) && (linkTag.CanSelectEdge))
                    {
                        linkTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLink;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error, "Selection_ItemSelected error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Handles clicks in edit mode only. A closed node is opened if enabled; a click on a port
        /// of an open node starts edge creation from it; a click on an open node away from any port
        /// goes to AutomaticOpenCloseNode again.
        /// </summary>
        private void ClickInputMode_Clicked(object sender, ClickEventArgs e)
        {
            if (this.MyGraphLinkCreation.EditIsChecked == false)
                return;

            var node =
                (this.MyGraphLinkCreation.EditorInputMode.FindItem( e.Location, GraphItemTypes.Node) ) as INode;
            var port =
                (this.MyGraphLinkCreation.EditorInputMode.FindItem( e.Location, GraphItemTypes.Port) ) as IPort;

            if (node != null && !this.MyGraphLinkCreation.IsOpenNode(node))
            {
                var selectedTag = node.Tag as DefaultElementTag;
                // Disabled nodes, whose ports allow no action, are not opened.
                if (selectedTag == null || selectedTag.ItsElement == null || !selectedTag.NodeEnabledStatus)
                    return;

                this.MyGraphLinkCreation.AutomaticOpenCloseNode(selectedTag.ItsElement, true);
              
            }
            else if (port != null && node != null && this.MyGraphLinkCreation.IsOpenNode(node))
            {
                TwoStylesPortTag portTag = port.Tag as TwoStylesPortTag;
                if (portTag == null)
                    return;

                // ActionAllowed comes from UpdateTableAndGraphWithSelectedType and is cleared by
                // SetPortUnAvailable, so used ports cannot start a new edge.
                if (!portTag.ActionAllowed)
                    return;
                
                (this.MyGraphLinkCreation.EditorInputMode.CreateEdgeInputMode).DoStartEdgeCreation(new DefaultPortCandidate(port));
                this.MyGraphLinkCreation.CloseTheOpenNode();

                DefaultElementTag tag = node.Tag as DefaultElementTag;
                if (tag != null)
                    tag.ElementSelectedStatus = true;

                ModelItemTag nodeViewTag = this.MyGraphLinkCreation.PortTagMapping[port] as ModelItemTag;
                if (nodeViewTag != null && nodeViewTag.ItsElement != null)
                    this.SourceCreatedLink = nodeViewTag.ItsElement.ElementAddress.ToString();
            }
            else if (port == null & node!=null && this.MyGraphLinkCreation.IsOpenNode(node))
            {
                var selectedTag = node.Tag as ModelItemTag;
                if (selectedTag == null || selectedTag.ItsElement == null)
                    return;

                this.MyGraphLinkCreation.AutomaticOpenCloseNode(selectedTag.ItsElement, true);
            }
        }
        #endregion

        #region graph actions
        /// <summary>
        /// Gets the ActionBeforeLayoutCommand.
        /// </summary>
        public ICommand ActionBeforeLayoutCommand
        {
            // Each command is created on first access and cached, so bindings always get the same
            // instance.
            get
            {
                return this.actionBeforeLayoutCommand ??
                       (this.actionBeforeLayoutCommand =
                        new RelayCommand<object>(param => this.ActionBeforeLayout()));
            }
        }

        /// <summary>
        /// Gets the MyCloseNodeCommand.
        /// </summary>
        public ICommand MyCloseNodeCommand
        {
            get
            {
                if (this.myCloseNodeCommand == null)
                {
                    this.myCloseNodeCommand = new RelayCommand<object>(param => this.MyCloseNode(param));
                }

                return this.myCloseNodeCommand;
            }
        }

        /// <summary>
        /// Gets the DeleteLinksCommand.
        /// </summary>
        public ICommand DeleteLinksCommand
        {
            get
            {
                return this.deleteLinksCommand ??
                       (this.deleteLinksCommand =
                        new RelayCommand<object>(param => this.DeleteLinks(), param => this.CanDeleteLinks));
            }
        }
        /// <summary>
        /// Requires both a selected fake edge and edit mode to be on.
        /// </summary>
        private bool CanDeleteLinks
        {
            get
            {
                return this.canDeleteLinks && this.MyGraphLinkCreation.EditIsChecked;
            }
        }
        /// <summary>
        /// Gets the LinkOnTopCommand.
        /// </summary>
        public ICommand LinkOnTopCommand
        {
            get
            {
                return this.linkOnTopCommand ??
                       (this.linkOnTopCommand = new RelayCommand<object>(param => this.LinkOnTopCommandExecute(param)));
            }
        }
        /// <summary>
        /// Gets the LinkLabelsCommand.
        /// </summary>
        public ICommand LinkLabelsCommand
        {
            get
            {
                return this.linkLabelsCommand ??
                       (this.linkLabelsCommand = new RelayCommand<object>(param => this.LinkLabelsCommandExecute(param)));
            }
        }

        /// <summary>
        /// Gets the LinkEditModeCommand.
        /// </summary>
        public ICommand LinkEditModeCommand
        {
            get
            {
                return this.linkEditModeCommand ??
                       (this.linkEditModeCommand = new RelayCommand<object>(param => this.EditModeCommandExecute()));
            }
        }
        #endregion

        #region graph actions private
        private void ActionBeforeLayout()
        {
            this.MyGraphLinkCreation.CloseTheOpenNode();
        }

        /// <summary>
        /// Closes the node named by the parameter's tag and turns viewport moving back on;
        /// parameters of any other type are ignored.
        /// </summary>
        private void MyCloseNode(object param)
        {
            var tag = param as TwoStylesTag;
            if (tag == null)
            {
                return;
            }

            this.MyGraphLinkCreation.CloseNode(tag);
            this.MyGraphLinkCreation.ViewerInputMode.MoveViewportInputMode.Enabled = true;
        }

        /// <summary>
        /// Removes the pair of each selected edge, with the source end taken as the existing port
        /// and the target end as the inserted port. List.Remove matches by Equals, so the rebuilt
        /// pair has to compare equal to the stored one.
        /// </summary>
        private void DeleteLinks()
        {
            // also reset the values
            this.SourceCreatedLink = "";
            this.TargetCreatedLink = "";

            // no deletion possible without a selected link
            canDeleteLinks = false;

            // close open nodes
            this.MyGraphLinkCreation.CloseTheOpenNode();

            // The loop only collects the pairs; the fake edges are removed afterwards, so the
            // SelectedEdges enumeration is not disturbed.
            List<PortMapping> removedLinks = new List<PortMapping>();
            foreach (var edge in this.MyGraphLinkCreation.ItsGraphControl.Selection.SelectedEdges)
            {
                var sourcePort = edge.SourcePort.Tag as TwoStylesPortTag;
                var targetPort = edge.TargetPort.Tag as TwoStylesPortTag;

                if (sourcePort != null && targetPort != null)
                {
                    PortMapping portPair = new PortMapping { PortOnInsertedNode = targetPort.ItsElement.ElementAddress, PortOnExistingNode = sourcePort.ItsElement.ElementAddress };
                    this.DataHandler.PortTerminationList.Remove(portPair);
                    removedLinks.Add(portPair);
                    InvalidateDependendWizardPages();
                }
            }
            // Each removal also frees both ports and re-enables both nodes.
            removedLinks.ForEach(RemoveFakeEdge);
        }

        /// <summary>
        /// The parameter must be a boxed bool, or the cast throws. True draws edges in front of
        /// grouped nodes; false draws them behind.
        /// </summary>
        private void LinkOnTopCommandExecute(object param)
        {
            if ((bool)param)
            {
                this.MyGraphLinkCreation.ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
                this.MyGraphLinkCreation.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
            }
            else
            {
                this.MyGraphLinkCreation.ItsGraphControl.GraphModelManager.EdgeGroup.ToBack();
                this.MyGraphLinkCreation.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = true;
            }
            this.MyGraphLinkCreation.ItsGraphControl.InvalidateVisual();
        }

        /// <summary>
        /// Handles the LinkLabelsCommand command.
        /// </summary>
        /// <param name="param">
        /// Command parameter.
        /// </param>
        private void LinkLabelsCommandExecute(object param)
        {
            // Same bool parameter rule; labels are gathered into a list first because removing
            // them while iterating edge.Labels would change that collection.
            if ((bool)param)
            {
                foreach (IEdge edge in this.ItsLinkCreationGraphVM.Edges)
                {
                    this.AddLabels(edge);
                }
            }
            else
            {
                List<ILabel> labelsToRemove = new List<ILabel>();
                foreach (IEdge edge in this.ItsLinkCreationGraphVM.Edges)
                {
                    foreach (ILabel l in edge.Labels)
                    {
                        labelsToRemove.Add(l);
                    }
                }
                foreach (ILabel l in labelsToRemove)
                {
                    this.ItsLinkCreationGraphVM.Remove(l);
                }
            }
            // Redraws the default view after labels were added or removed.
            this.MyGraphLinkCreation.DrawDefaultView(true);
        }

        /// <summary>
        /// Adds each end's card port name as a label at that end of the edge; an end without a
        /// ModelItemTag element gets no label.
        /// </summary>
        private void AddLabels(IEdge edge)
        {
            var sourceTag = edge.SourcePort.Tag as ModelItemTag;
            var targetTag = edge.TargetPort.Tag as ModelItemTag;

            ILabelModelParameter labelModelCarrierParamSource = labelModel.CreateParameterFromSource(0, 0, false);
            GenericLabelModel sourceLabelModel = new GenericLabelModel(labelModelCarrierParamSource);

            ILabelModelParameter labelModelCarrierParamTarget = labelModel.CreateParameterFromTarget(0, 0, false);
            GenericLabelModel targetLabelModel = new GenericLabelModel(labelModelCarrierParamTarget);

            if (sourceTag != null && sourceTag.ItsElement != null)
            {
                this.ItsLinkCreationGraphVM.AddLabel((ILabeledItem)edge, labelModelCarrierParamSource, sourceTag.ItsElement.GetCardPortName());
            }
            if (targetTag != null && targetTag.ItsElement != null)
            {
                this.ItsLinkCreationGraphVM.AddLabel((ILabeledItem)edge, labelModelCarrierParamTarget, targetTag.ItsElement.GetCardPortName());
            }
        }

        /// <summary>
        /// Handles the LinkEditModeCommand command.
        /// </summary>
        private void EditModeCommandExecute()
        {

            // Only switches edit mode on; no code here turns it off.
            this.MyGraphLinkCreation.EditIsChecked = true;

            this.MyGraphLinkCreation.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            this.MyGraphLinkCreation.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            this.MyGraphLinkCreation.ViewerInputMode.MoveViewportInputMode.Enabled = true;

            this.MyGraphLinkCreation.EditorInputMode.EdgeCreationAllowed = true;
            this.MyGraphLinkCreation.EditorInputMode.MovableItems = GraphItemTypes.None;
            // Ports are clickable so ClickInputMode_Clicked can find them, but only nodes and
            // edges are selectable.
            this.MyGraphLinkCreation.EditorInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Port | GraphItemTypes.Edge;

            this.MyGraphLinkCreation.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Edge;

            this.MyGraphLinkCreation.ItsGraphControl.SelectionPaintManager.Enabled = true;

        }
        #endregion

        #region some private methods

        /// <summary>
        /// Configures the InputMode
        /// </summary>
        private void LinkCreationConfigureInteraction()
        {
            // assign edit mode command
            this.MyGraphLinkCreation.EditModeCommand = this.LinkEditModeCommand;

            // Enables edge creation and disables keyboard input on the editor input mode.
            this.MyGraphLinkCreation.EditorInputMode.EdgeCreationAllowed = true;
            this.MyGraphLinkCreation.EditorInputMode.KeyboardInputMode.Enabled = false;

            // Edges may only end on offered port candidates, have no bends and are not orthogonal;
            // the two handlers keep the shown source and target addresses up to date.
            var createEdgeInputMode = new MyCreateEdgeInputMode
            {
                CaptureInputWithMutex = true,
                BendCreationAllowed = false,
                ConnectToCandidatesOnly = true,
                ShowPortCandidates = true
            };
            createEdgeInputMode.EdgeCreationCancelled += this.MyCreateEdgeInputMode_EdgeCreationCancelled;
            createEdgeInputMode.TargetCandidateUpdate += this.MyCreateEdgeInputMode_TargetCandidateUpdate;
            createEdgeInputMode.OrthogonalEdgeCreation = false;
            this.MyGraphLinkCreation.EditorInputMode.CreateEdgeInputMode = createEdgeInputMode;

            this.MyGraphLinkCreation.EditorInputMode.AutoRemoveEmptyLabels = false;

            // Highlight for selections
            this.ItsLinkCreationGraphVM.GetDecorator().EdgeDecorator.SelectionDecorator.SetImplementation(new MyEdgeHighlightInstaller(MyBrushes.TransparentLabelBrush()));

            // Each node gets a TwoStylesPortCandidateProvider, which decides the ports offered
            // while drawing an edge.
            this.ItsLinkCreationGraphVM.GetDecorator().NodeDecorator.PortCandidateProviderDecorator.SetFactory(node => new TwoStylesPortCandidateProvider(node));

            // Every edge added to the graph passes through ItsEquipmentGraphVM_EdgeCreated.
            this.ItsLinkCreationGraphVM.EdgeCreated += this.ItsEquipmentGraphVM_EdgeCreated;
            // disable double-click-zoom in editor input mode
            this.MyGraphLinkCreation.EditorInputMode.ClickInputMode = null;
            // The new click mode drives opening nodes and starting edges from ports.
            var clickInputMode = new ClickInputMode();
            clickInputMode.Clicked += this.ClickInputMode_Clicked;
            this.MyGraphLinkCreation.EditorInputMode.Add(clickInputMode);
        }

        /// <summary>
        /// Adds the detail node if needed and then looks it up; nodeView is reset to null first, so
        /// it stays null when the lookup finds nothing.
        /// </summary>
        private void AddNodeInGraph(IElement node, ref IModelItem nodeView)
        {
            // add the GuiNode in the graph if not jet exist
            this.MyGraphLinkCreation.AddDetailNodeInGraph(node);

            // find added node in the graph
            nodeView = null;
            this.MyGraphLinkCreation.GetElementFromGraph(node, ref nodeView);
        }

        /// <summary>
        /// Rebuilds the table and the element-to-row map from the involved node addresses and adds
        /// each node to the graph. A node address listed twice makes Dictionary.Add throw if both
        /// lookups return equal elements.
        /// </summary>
        private void FillTable(List<Address> nodes)
        {
            // all row elements
            this.SelectionForLinkElements.Clear();
            this.linkCreationRowsChecked.Clear();

            foreach (var nodeAddress in nodes)
            {
                var node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress);
                // Rows start with ElementSelectedEnable set to false.
                var tag = new ElementRowTag(node, null, false, false, string.Empty, string.Empty)
                {
                    ElementSelectedEnable = false
                };
                this.SelectionForLinkElements.Add(tag);

                // mapping from element to ElementRowTag, for information of the open nodes
                this.linkCreationRowsChecked.Add(node, tag);

                IModelItem result = null;
                this.AddNodeInGraph(node, ref result);
            }

            // Applies the first link type so ports and nodes get their enabled states at once.
            if (this.LinkTypes.Count > 0)
            {
                this.SelectedLinkType = this.LinkTypes[0];
            }
        }

        /// <summary>
        /// Recomputes which ports, nodes and edges the user may act on. A port is forced allowed
        /// when it is an unused cut-link port; otherwise it is allowed when a type is selected, the
        /// port is unused, the type is valid for it and it is in neither port list. Example: a
        /// cut-link port already in InvolvedPorts fails both tests and is disabled.
        /// </summary>
        private void UpdateTableAndGraphWithSelectedType()
        {
            var usedPorts = this.DataHandler.InvolvedPorts;
            // all nodes
            foreach (var nodeView in this.MyGraphLinkCreation.ItsGraphVM.Nodes)
            {
                bool atLeastOneActionAllowed = false;
                // all ports
                foreach (var portView in nodeView.Ports)
                {
                    var tag = portView.Tag as TwoStylesPortTag;

                    if (tag != null)
                    {
                        tag.ForceActionAllowed = this.DataHandler.AvailableCutLinkPorts.Contains(tag.ItsElement.ElementAddress) && !usedPorts.Contains(tag.ItsElement.ElementAddress);
                        tag.ActionAllowed = tag.ForceActionAllowed;

                        tag.ActionAllowed |= (this.SelectedLinkType != null) &&
                                             !usedPorts.Contains(tag.ItsElement.ElementAddress) &&
                                             Statics.ItsIModel.GuiNetworkElementFactory.IsValidLinkForPort(this.SelectedLinkType.Id, tag.ItsElement.ElementType) &&
                                             !this.unavailablePorts.Contains(tag.ItsElement) && !this.linkPorts.Contains(tag.ItsElement);
                        if (tag.ActionAllowed)
                        {
                            atLeastOneActionAllowed = true;
                        }
                    }
                }

                // Binding im Grid aktualisieren
                DefaultElementTag nodeTag = nodeView.Tag as DefaultElementTag;
                if (nodeTag != null)
                {
                    // A node is enabled and selectable only if at least one of its ports allows an
                    // action; its table row mirrors that.
                    nodeTag.NodeEnabledStatus = atLeastOneActionAllowed;
                    nodeTag.CanSelectThisNode = atLeastOneActionAllowed;

                    if (this.linkCreationRowsChecked.ContainsKey(nodeTag.ItsElement))
                    {
                        this.linkCreationRowsChecked[nodeTag.ItsElement].ElementSelected = atLeastOneActionAllowed;
                    }
                }
            }

            // Every tagged edge is reset to a plain, unselectable link; only fake edges listed in
            // CanSelectFakeEdges whose element type equals the selected type's Id, ignoring case,
            // become selectable.
            foreach (var edgeView in this.MyGraphLinkCreation.ItsGraphVM.Edges)
            {
                var linkTag = edgeView.Tag as NetworkLinkTag;
                if (linkTag != null)
                {
                    var eg = linkTag.ItsElement.ElementType;
                    linkTag.CanSelectEdge = false;
                    linkTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLink;

                    if (this.SelectedLinkType != null && this.myEdges.CanSelectFakeEdges.Values.Contains(edgeView) && string.Equals(eg, this.SelectedLinkType.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        linkTag.CanSelectEdge = true;
                        linkTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eSelectableLink;
                    }
                }
            }

            if (this.MyGraphLinkCreation.ItsGraphControl != null)
            {
                // Any old selection is cleared because the selectable edges may have changed.
                this.MyGraphLinkCreation.ItsGraphControl.SelectionPaintManager.SelectionModel.Clear();
            }

            this.ItsLinkCreationGraphVM.InvalidateDisplays();
        }

        #endregion

        /// <summary>
        /// Follows the given element in the graph and keeps the returned element for the next call;
        /// a null element changes nothing.
        /// </summary>
        private void SetElementFollowMe(IElement element, bool clearCurrent = true)
        {
            if (element == null)
            {
                return;
            }

            this.elementFollowMe = element.ElementFollowMe(
            this.elementFollowMe,
            this.linkCreationRowsChecked,
            this.MyGraphBase,
            false,
            clearCurrent);
        }

        /// <summary>
        /// Choosing the highlighted row again removes its highlight; otherwise the old highlight is
        /// cleared and the new row and its graph node are highlighted. Elements not in the graph
        /// are ignored.
        /// </summary>
        private void NodeTreeGridHighlight(ElementRowTag rowTag)
        {
            if (rowTag.ItsElement == null)
            {
                return;
            }

            if (this.linkCreationRowHighlighted != null &&
                this.linkCreationRowHighlighted.ItsElement == rowTag.ItsElement)
            {
                this.NodeTreeGridClearHighlight();
                return;
            }

            if (!this.MyGraphLinkCreation.ElementInGraph(rowTag.ItsElement))
            {
                return;
            }

            this.NodeTreeGridClearHighlight();

            this.linkCreationRowHighlighted = rowTag;
            rowTag.RowHighlighted = true;

            IModelItem linkCreationNodeItem = null;

            if (this.MyGraphLinkCreation.GetElementFromGraph(rowTag.ItsElement, ref linkCreationNodeItem))
            {
                this.MyGraphLinkCreation.ItsGraphControl.HighlightPaintManager.AddHighlight(linkCreationNodeItem);
            }
        }

        /// <summary>
        /// If the highlighted element is no longer in the graph, the row keeps its flag and the
        /// field stays set.
        /// </summary>
        private void NodeTreeGridClearHighlight()
        {
            if (this.linkCreationRowHighlighted == null)
            {
                return;
            }

            if (!this.MyGraphLinkCreation.ElementInGraph(this.linkCreationRowHighlighted.ItsElement))
            {
                return;
            }

            this.linkCreationRowHighlighted.RowHighlighted = false;

            IModelItem linkCreationNodeItem = null;

            if (this.MyGraphBase.ItsGraphControl != null &&
                this.MyGraphBase.GetElementFromGraph(this.linkCreationRowHighlighted.ItsElement, ref linkCreationNodeItem))
            {
                this.MyGraphLinkCreation.ItsGraphControl.HighlightPaintManager.RemoveHighlight(linkCreationNodeItem);
            }

            this.linkCreationRowHighlighted = null;
        }

        /// <summary>
        /// Lists every port two child levels below each configured node and removes the cut-link
        /// and available ports. Example: a node with ports P1, P2 and P3, where P1 is on the cut
        /// link and P2 is available, leaves only P3. Except also drops duplicate addresses, and the
        /// shared result of GetListChildren is not checked.
        /// </summary>
        private void GetLanAndLinkPorts(List<Address> cutLinkPorts, List<Address> availablePorts)
        {
            MethodResult result = MethodResult.OK;
            var remainingPorts =
                Statics.ItsIModel.GetConfiguredNodes()
                       .OfType<ConfiguredNode>()
                       .SelectMany(n => n.GetListChildren(ref result))
                       .SelectMany(m => m.GetListChildren(ref result))
                       .OfType<Port>()
                       .Select(p => p.ElementAddress)
                       .Except(cutLinkPorts)
                       .Except(availablePorts);

            // ToList runs the lazy query; addresses whose lookup yields no element are dropped by
            // OfType.
            this.unavailablePorts = remainingPorts.Select(p => Statics.ItsIModel.ModelGetConfiguredElement<Port>(p))
                                                  .OfType<IElement>()
                                                  .ToList();
        }

        /// <summary>
        /// Marks the LSP node and LSP label pages as not loaded, so their LoadPage rebuilds content
        /// from the changed port pairs.
        /// </summary>
        private void InvalidateDependendWizardPages()
        {
            //Invalidate dependend wizard pages
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectModifyLspNodeViewModel).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectLspLabelViewModel).Name), false);
        }

        /// <summary>
        /// Creates the fake-edge and updates its layout.
        /// </summary>
        private bool CreateFakeEdge(PortMapping mapping)
        {
            if (this.myEdges.CreateFakeEdge(mapping, true))
            {
                this.SetPortUnAvailable(mapping.PortOnExistingNode);
                this.SetPortUnAvailable(mapping.PortOnInsertedNode);
                this.SetCanSelectNode(mapping.PortOnExistingNode.NodeAddress, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Blocks the port and draws it highlighted with a port highlight installer; the port must
        /// be in the graph, since the item is used without a null check.
        /// </summary>
        private void SetPortUnAvailable(Address portAddr)
        {
            var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddr);
                            
            IModelItem item = null;
            this.MyGraphBase.GetElementFromGraph(port, ref item);
            var tag = item.Tag as TwoStylesPortTag;
            if(tag != null)
            {
                tag.ForceActionAllowed = false;
                tag.ActionAllowed = false;

                this.MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(item as IPort, new PortHighlightInstaller());
                this.MyGraphBase.ItsGraphControl.HighlightPaintManager.AddHighlight(item);
            }
        }

        /// <summary>
        /// Reverses SetPortUnAvailable: allows actions again and removes the highlight; ports not
        /// in the graph are skipped.
        /// </summary>
        private void SetPortAvailable(Address portAddr)
        {
            var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddr);

            IModelItem item = null;
            this.MyGraphBase.GetElementFromGraph(port, ref item);
            if (item != null)
            {
                var tag = item.Tag as TwoStylesPortTag;
                if (tag != null)
                {
                    tag.ForceActionAllowed = true;
                    tag.ActionAllowed = true;

                    this.MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(item as IPort, null);
                    this.MyGraphBase.ItsGraphControl.HighlightPaintManager.RemoveHighlight(item);
                }
            }
        }

        /// <summary>
        /// Removes the fake-edge and makes its ports and nodes available again.
        /// </summary>
        private void RemoveFakeEdge(PortMapping mapping)
        {
            if (this.myEdges.RemoveFakeEdge(mapping))
            {
                this.SetPortAvailable(mapping.PortOnExistingNode);
                this.SetPortAvailable(mapping.PortOnInsertedNode);
                this.SetCanSelectNode(mapping.PortOnExistingNode.NodeAddress, true);
                this.SetCanSelectNode(mapping.PortOnInsertedNode.NodeAddress, true);
            }
        }

        /// <summary>
        /// Sets both the enabled and the selectable flag of the node's tag; nodes not in the graph
        /// are left alone.
        /// </summary>
        private void SetCanSelectNode(Address nodeAddr, bool canSelect)
        {
            var node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddr);
            IModelItem item = null;
            this.MyGraphBase.GetElementFromGraph(node, ref item);
            if (item != null)
            {
                var tag = item.Tag as DefaultElementTag;
                if (tag != null)
                {
                    tag.NodeEnabledStatus = canSelect;
                    tag.CanSelectThisNode = canSelect;
                }
            }
        }
    }
}
