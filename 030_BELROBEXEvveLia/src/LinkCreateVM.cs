/*
 * Drives a link-editing view: a grid of configured nodes sits beside a graph, and the user opens a
 * node, clicks a port to start an edge and drops it on a candidate port to ask the model for a
 * link of the selected type. The constructor wires the graph's input modes and events, fills the
 * table and graph with every configured node, collects the ports that count as LAN ports or
 * already carry a link, selects the first link type and then subscribes to model changes. A drawn
 * edge is not kept: ItsEquipmentGraphVM_EdgeCreated removes it and calls
 * Statics.ItsIModel.CreateLink, and the link comes back through ElementsAdded. The selected link
 * type decides, through UpdateTableAndGraphWithSelectedType, which ports, nodes, grid rows and
 * existing edges are enabled. lanPorts and linkPorts feed that decision and are kept in step as
 * links are added or deleted.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.TxcareFeatureToggles;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.Support;
using System.Windows.Threading;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using System.Data.Common;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Implements IViewModelUpdate, so the model pushes element additions and deletions here; those
    /// callbacks may arrive on any thread and are marshalled to the WPF dispatcher before the graph
    /// is touched.
    /// </summary>
    public class LinkCreateVM: GuiRD.BaseControl, GUIModel.IViewModelUpdate
    {
        /// <summary>
        /// Address strings of the source and target ports, either of the link being drawn or of the
        /// selected edge; they are reset to empty when a drag ends, is cancelled, a link is deleted
        /// or another edge is selected.
        /// </summary>
        private string sourceCreatedLink;
        private string targetCreatedLink;
        private string sourceDeletedLinks;
        private string targetDeletedLinks;

        /// <summary>
        /// Backing field for SelectedLinkType; its Id is passed to CreateLink, checked against each
        /// port's element type and compared, ignoring case, with the element type of existing
        /// edges.
        /// </summary>
        private SelectTypeRowTag selectedLink;

        /// <summary>
        /// Row whose node is currently highlighted in the graph; at most one row is highlighted at
        /// a time, and null means none.
        /// </summary>
        private ElementRowTag linkCreationRowHighlighted;

        /// <summary>
        /// Maps each node element in the graph to its grid row. FillTable fills it for every
        /// configured node, and the add and remove commands keep it in step with the graph;
        /// Dictionary.Add throws on a duplicate key, which is why AddGraphCommandExecute checks
        /// ContainsKey first.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> linkCreationRowsChecked = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Ports treated as LAN ports: the elements reported by the LanWanWizard data, plus L2/L3
        /// front-end ports found in the graph. A port is allowed for a type only when its
        /// membership here matches what that type requires.
        /// </summary>
        private List<BELROBEX.GuiRD.IElement> lanPorts = new List<BELROBEX.GuiRD.IElement>();
        /// <summary>
        /// Ports that already sit at an end of a configured link; a port listed here is never
        /// allowed for a new link.
        /// </summary>
        private List<BELROBEX.GuiRD.IElement> linkPorts = new List<BELROBEX.GuiRD.IElement>();

        /// <summary>
        /// Element returned by the last CustomExtensions.ElementFollowMe call; it is passed back on
        /// the next call as the previous element.
        /// </summary>
        private IElement elementFollowMe;

        /// <summary>
        /// Built once in the constructor; AddLabels derives from it one parameter for the source
        /// end and one for the target end of an edge.
        /// </summary>
        private RotatedSideSliderEdgeLabelModel labelModel;

        /// <summary>
        /// Signatures used to queue model callbacks to the dispatcher with BeginInvoke, keeping
        /// their argument lists.
        /// </summary>
        private delegate void UpdateElementDelegate(IElement parent, IElement child);
        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);
        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);

        /// <summary>
        /// Order matters: InitTables creates the collections that InitPalette and FillTable fill.
        /// FillTable puts the nodes in the graph before GetLanAndLinkPorts scans their ports.
        /// Selecting the first type then computes the port permissions from both port lists, and
        /// Subscribe runs last, once the view is fully built.
        /// </summary>
        public LinkCreateVM()
        {
            MyGraphLinkCreation = new GraphTwoStylesVM();
            MyGraphLinkCreation.InitGraphModelDone += LinkCreation_InitGraphModelDone;

            // Lets the layout run ActionBeforeLayout, which closes any open node before a layout
            // starts.
            MyGraphLinkCreation.MyLayout.ActionBeforeLayoutCommand = this.ActionBeforeLayoutCommand;

            MyGraphLinkCreation.GraphSelectionChanged += LinkCreation_GraphSelectionChanged;

            labelModel = new RotatedSideSliderEdgeLabelModel(2, 0, false, true);

            LinkCreationConfigureInteraction();
            InitTables();
            InitBars();
            InitPalette();

            FillTable();

            GetLanAndLinkPorts();

            // LinkTypes[0] is always the 1G type, because InitPalette adds it first. The setter
            // skips a value equal to the current one, so later assignments of the same type do not
            // recompute the state.
            if(LinkTypes.Count > 0)
            {
                SelectedLinkType = LinkTypes[0];
            }

            Subscribe();
        }
        /// <summary>
        /// Disposes the graph and detaches the two graph handlers; any exception is logged with the
        /// class name and is not rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphLinkCreation.Dispose();
                MyGraphLinkCreation.InitGraphModelDone -= LinkCreation_InitGraphModelDone;
                MyGraphLinkCreation.GraphSelectionChanged -= LinkCreation_GraphSelectionChanged;
            }
            catch(Exception e)
            {
                Common.Logging.Write(Common.KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, e.ToString());
            }
        }

        /// <summary>
        /// Returns the same object as MyGraphLinkCreation; SetElementFollowMe and
        /// NodeTreeGridClearHighlight reach the graph through this name.
        /// </summary>
        public GraphTwoStylesVM MyGraphBase
        {
            get
            {
                return MyGraphLinkCreation;
            }
        }

        public GraphTwoStylesVM MyGraphLinkCreation { get; private set; }

        public yWorks.yFiles.UI.Model.IGraph ItsLinkCreationGraphVM
        {
            get
            {
                return MyGraphLinkCreation.ItsGraphVM;
            }
        }

        /// <summary>
        /// One row per configured node, filled once by FillTable while notifications are
        /// suppressed.
        /// </summary>
        public RangeObservableCollection<ElementRowTag> SelectionForLinkElements { get; private set; }

        /// <summary>
        /// Rows the user has selected in the grid; AddGraphCommandExecute and
        /// RemoveGraphCommandExecute work on these.
        /// </summary>
        public RangeObservableCollection<ElementRowTag> SelectionForLinkElementsSelection { get; set; }

        public string SourceCreatedLink
        {
            get
            {
                return this.sourceCreatedLink;
            }

            set
            {
                this.sourceCreatedLink = value;
                OnPropertyChanged("SourceCreatedLink");
            }
        }

        public string TargetCreatedLink
        {
            get
            {
                return this.targetCreatedLink;
            }

            set
            {
                this.targetCreatedLink = value;
                OnPropertyChanged("TargetCreatedLink");
            }
        }

        public string SourceDeletedLinks
        {
            get
            {
                return this.sourceDeletedLinks;
            }

            set
            {
                this.sourceDeletedLinks = value;
                OnPropertyChanged("SourceDeletedLinks");
            }
        }

        public string TargetDeletedLinks
        {
            get
            {
                return this.targetDeletedLinks;
            }

            set
            {
                this.targetDeletedLinks = value;
                OnPropertyChanged("TargetDeletedLinks");
            }
        }

        public ObservableCollection<SelectTypeRowTag> LinkTypes { get; private set; }

        /// <summary>
        /// A null value, or one equal to the current type, is ignored; any other value is stored
        /// and the port, node, row and edge states are recomputed for it.
        /// </summary>
        public SelectTypeRowTag SelectedLinkType
        {
            get
            {
                return selectedLink;
            }
            set
            {
                if (value == null || value.Equals(this.SelectedLinkType))
                    return;

                selectedLink = value;

                UpdateTableAndGraphWithSelectedType();
            }
        }

        /// <summary>
        /// Adds the types in a fixed order. The 40G type is added only when the high-capacity
        /// feature toggle is enabled, so the number of entries depends on that toggle.
        /// </summary>
        private void InitPalette()
        {
            LinkTypes.Add(new SelectTypeRowTag("LANWAN1GLink",
                GuiTranslation.Translate("LANWAN1GLink", ModuleType.MainApp), null));
            LinkTypes.Add(new SelectTypeRowTag("LANWAN10GLink",
                GuiTranslation.Translate("LANWAN10GLink", ModuleType.MainApp), null));
            if(TxcareFeatureToggle.IsFeatureEnabled<FeatureHighCapacity>())
            {
                LinkTypes.Add(new SelectTypeRowTag("LANWAN40GLink",
                    GuiTranslation.Translate("LANWAN40GLink", ModuleType.MainApp), null));
            }
            LinkTypes.Add(new SelectTypeRowTag("OLSE1WanLink",
                GuiTranslation.Translate("OLSE1WanLink", ModuleType.MainApp), null));
            LinkTypes.Add(new SelectTypeRowTag("MonitoredLink",
                GuiTranslation.Translate("MonitoredLink", ModuleType.MainApp), null));
        }

        public ObservableCollection<CheckItemVM> GraphOptions { get; set; }

        /// <summary>
        /// Order matters: AddElement reads GraphOptions[0] as the link-label option, so LinkInfo
        /// must stay first. Labels start off and links start on top, which matches the state
        /// LinkCreation_InitGraphModelDone sets up.
        /// </summary>
        private void InitBars()
        {
            GraphOptions = new ObservableCollection<CheckItemVM>();
            GraphOptions.Add(new CheckItemVM("LinkInfo", LinkLabelsCommand, false));
            GraphOptions.Add(new CheckItemVM("LinkOnTop", LinkOnTopCommand, true));
        }

        /// <summary>
        /// Must run before InitPalette and FillTable, which add to these collections.
        /// </summary>
        private void InitTables()
        {
            SelectionForLinkElements = new RangeObservableCollection<ElementRowTag>();
            SelectionForLinkElementsSelection = new RangeObservableCollection<ElementRowTag>();
            LinkTypes = new ObservableCollection<SelectTypeRowTag>();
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

        /// <summary>
        /// Runs when the graph model is ready: it enters edit mode, adds the editor input mode,
        /// draws edges in front of grouped nodes and adds each configured link as a selectable
        /// edge. The default view is drawn only when the graph has nodes, and any exception is
        /// shown to the user in a message box.
        /// </summary>
        private void LinkCreation_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                this.EditModeCommandExecute();
                MyGraphLinkCreation.ItsGraphControl.InputModes.Add(MyGraphLinkCreation.EditorInputMode);
                ((ICanvasObject)MyGraphLinkCreation.ItsGraphControl.GraphModelManager.EdgeGroup).ToFront();
                MyGraphLinkCreation.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
                // Each link is first marked as a selectable edge;
                // UpdateTableAndGraphWithSelectedType later disables and greys out the edges whose
                // type differs from the selected one.
                IList<IElement> links = Statics.ItsIModel.GetConfiguredLinks(ref result);
                foreach (IElement link in links)
                {
                    MyGraphLinkCreation.GraphAddElement(link);
                    CustomExtensions.SetEdgeStatus(link, MyGraphLinkCreation, NetworkLinkTag.EnumEdgeStatus.eSelectableLink);
                    CustomExtensions.SetEdgeCanBeSelected(link, MyGraphLinkCreation, true);
                }

                if (ItsLinkCreationGraphVM.Nodes.Count() > 0)
                {
                    MyGraphLinkCreation.DrawDefaultView(true);
                }

                // The setter returns early when this type is already selected, so the state is
                // recomputed here only if another type was selected.
                if (LinkTypes.Count > 0)
                {
                    SelectedLinkType = LinkTypes[0];
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(System.Windows.Application.Current.MainWindow, "LinkCreation_InitGraphModelDone: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs when a drag started from a port is abandoned. It clears the source and target text
        /// and unmarks every node, including the one ClickInputMode_Clicked flagged as the source
        /// node.
        /// </summary>
        private void MyCreateEdgeInputMode_EdgeCreationCancelled(object sender, EventArgs e)
        {
            this.SourceCreatedLink = string.Empty;
            this.TargetCreatedLink = string.Empty;

            foreach (INode node in MyGraphLinkCreation.ItsGraphVM.Nodes)
            {
                DefaultElementTag nodeTag = node.Tag as DefaultElementTag;
                if (nodeTag != null)
                {
                    nodeTag.ElementSelectedStatus = false;
                }
            }
        }

        /// <summary>
        /// Shows the address of the port the drag is hovering as the target, but only while a
        /// source address is set. The event arguments must carry a port, otherwise the call does
        /// nothing.
        /// </summary>
        private void MyCreateEdgeInputMode_TargetCandidateUpdate(object sender, EventArgs e)
        {
            ItemEventArgs<IPort> args = e as ItemEventArgs<IPort>;
            if (args == null || args.Item == null)
            {
                return;
            }

            ModelItemTag myPortTag = MyGraphLinkCreation.PortTagMapping[args.Item];
            if (myPortTag != null && myPortTag.ItsElement != null && this.SourceCreatedLink != "")
            {
                this.TargetCreatedLink = myPortTag.ItsElement.ElementAddress.ToString();
            }
        }
        private void ItsEquipmentGraphVM_EdgeCreated(object source, yWorks.Canvas.Model.ItemEventArgs<yWorks.yFiles.UI.Model.IEdge> evt)
        {
            // The new created edge has to be deleted from the model
            // Create the link in the model -> MSE makes it visible in the graph
            IEdge edge = evt.Item;
            if (edge == null)
            {
                return;
            }

            // Check if an edge tag had been created in LinkCreation_GraphSelectionChanged, if yes it was a selected existing link
            if (edge.Tag != null)
            {
                return;
            }

            // With no selected type the handler returns before the edge is removed or a link is
            // requested.
            if (this.SelectedLinkType == null)
            {
                return;
            }

            // Remove the edge directly
            ModelItemTag myFrom = MyGraphLinkCreation.PortTagMapping[edge.SourcePort];
            ModelItemTag myTo = MyGraphLinkCreation.PortTagMapping[edge.TargetPort];
            // Only when both port ends resolve to model elements is the drawn edge removed, the
            // text and node marks reset and CreateLink called with the two port addresses and the
            // selected type's Id; otherwise the edge is left as drawn.
            if (myFrom != null && myFrom.ItsElement != null && myTo != null && myTo.ItsElement != null)
            {
                ItsLinkCreationGraphVM.Remove(edge);
                this.SourceCreatedLink = "";
                this.TargetCreatedLink = "";
                MyGraphLinkCreation.CloseTheOpenNode();

                foreach (INode visualNode in MyGraphLinkCreation.ItsGraphVM.Nodes)
                {
                    DefaultElementTag nodeTag = visualNode.Tag as DefaultElementTag;
                    if (nodeTag != null)
                    {
                        nodeTag.ElementSelectedStatus = false;
                    }
                }

                Statics.ItsIModel.CreateLink(myFrom.ItsElement.ElementAddress,
                                        myTo.ItsElement.ElementAddress,
                                        this.SelectedLinkType.Id);
            }
        }

        /// <summary>
        /// In edit mode a selected node is deselected at once, so only edges stay selected there.
        /// Outside edit mode, selecting a node toggles the highlight of its grid row. Selecting an
        /// edge fills the source and target text from its port tags, and deletion is enabled only
        /// in edit mode.
        /// </summary>
        private void LinkCreation_GraphSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                ItemEventArgs<IModelItem> args = e as ItemEventArgs<IModelItem>;
                if (args == null)
                {
                    return;
                }

                INode selectednode = args.Item as INode;
                IEdge selectedEdge = args.Item as IEdge;
                if (selectednode != null && MyGraphLinkCreation.EditIsChecked)
                {
                    this.MyGraphLinkCreation.EditorInputMode.SetSelected(selectednode, false);
                }
                if (selectednode != null && !MyGraphLinkCreation.EditIsChecked)
                {
                    ModelItemTag selectTag = selectednode.Tag as ModelItemTag;
                    if (selectTag == null || selectTag.ItsElement == null)
                    {
                        return;
                    }

                    if (this.linkCreationRowsChecked.ContainsKey(selectTag.ItsElement))
                    {
                        NodeTreeGridHighlight(linkCreationRowsChecked[selectTag.ItsElement]);
                    }
                }
                else if (selectedEdge != null)
                {
                    // Deletion is switched off first, so an edge that fails any of the checks
                    // below leaves DeleteLinksCommand disabled.
                    canDeleteLinks = false;
                    this.SourceCreatedLink = "";
                    this.TargetCreatedLink = "";

                    NetworkLinkTag myTag = selectedEdge.Tag as NetworkLinkTag;
                    // A selectable edge is first reset to eSelectableLink and is set to eLink
                    // further down only if it is really selected, so eLink marks the current edge.
                    // Edges of other types, whose CanSelectEdge is false, keep their disabled
                    // status.
                    if (myTag != null && myTag.CanSelectEdge)
                    {
                        myTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eSelectableLink;
                    }

                    // Nothing more is done for an edge that the selection model does not report as
                    // selected.
                    if (!MyGraphLinkCreation.ItsGraphControl.SelectionPaintManager.SelectionModel.IsSelected(selectedEdge))
                    {
                        return;
                    }

                    ModelItemTag sourceTag = selectedEdge.SourcePort.Tag as ModelItemTag;
                    ModelItemTag targetTag = selectedEdge.TargetPort.Tag as ModelItemTag;
                    if (sourceTag == null || targetTag == null)
                    {
                        return;
                    }

                    this.SourceCreatedLink = sourceTag.ItsElement.ElementAddress.ToString();
                    this.TargetCreatedLink = targetTag.ItsElement.ElementAddress.ToString();
                    // CanDeleteLinks checks edit mode again when the command queries it, so
                    // leaving edit mode disables deletion even after this is set.
                    canDeleteLinks = MyGraphLinkCreation.EditIsChecked;

                    if (myTag != null && myTag.CanSelectEdge)
                    {
                        myTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLink;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Logging.Write(Common.KnownTracer.GUI, TracingLevel.Error, "Selection_ItemSelected error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Acts only in edit mode and covers three cases. A click on a node that is not open goes
        /// to AutomaticOpenCloseNode, if the node is enabled. A click on a port of an open node
        /// starts an edge from that port, if the selected type allows it. A click on an open node
        /// away from its ports goes to AutomaticOpenCloseNode as well.
        /// </summary>
        private void ClickInputMode_Clicked(object sender, ClickEventArgs e)
        {
            if (!MyGraphLinkCreation.EditIsChecked)
            {
                return;
            }

            // The node and the port are looked up separately at the click point; the port case
            // below needs both of them, and the node must be open.
            INode hitNode = MyGraphLinkCreation.EditorInputMode.FindItem(e.Location, new GraphItemTypes[] { GraphItemTypes.Node }) as INode;
            IPort hitPort = MyGraphLinkCreation.EditorInputMode.FindItem(e.Location, new GraphItemTypes[] { GraphItemTypes.Port }) as IPort;

            if (hitNode != null && !MyGraphLinkCreation.IsOpenNode(hitNode))
            {
                DefaultElementTag nodeTag = hitNode.Tag as DefaultElementTag;
                // NodeEnabledStatus is false when no port of the node allows the selected type, so
                // such a node cannot be opened from a click.
                if (nodeTag == null || nodeTag.ItsElement == null
                    || nodeTag.NodeEnabledStatus == false)
                {
                    return;
                }
                MyGraphLinkCreation.AutomaticOpenCloseNode(nodeTag.ItsElement, true);
                return;
            }
            if (hitPort != null && hitNode != null && MyGraphLinkCreation.IsOpenNode(hitNode))
            {
                TwoStylesPortTag portTag = hitPort.Tag as TwoStylesPortTag;
                if (portTag == null)
                {return;}

                // ActionAllowed is set by UpdateTableAndGraphWithSelectedType; ports of another
                // kind, ports already used by a link and ports with the wrong LAN status are
                // refused here.
                if (!portTag.ActionAllowed)
                {return;}

                // Starts the drag from this port and then closes the node. The node is marked as
                // the source node, and the mark is cleared again by EdgeCreationCancelled or
                // ItsEquipmentGraphVM_EdgeCreated.
                this.MyGraphLinkCreation.EditorInputMode.CreateEdgeInputMode.DoStartEdgeCreation(new DefaultPortCandidate(hitPort));
                MyGraphLinkCreation.CloseTheOpenNode();

                DefaultElementTag nodeTag = hitNode.Tag as DefaultElementTag;
                if (nodeTag != null)
                {
                    nodeTag.ElementSelectedStatus = true;
                }
                ModelItemTag myTag = MyGraphLinkCreation.PortTagMapping[hitPort];
                if (myTag != null && myTag.ItsElement != null)
                {
                    this.SourceCreatedLink = myTag.ItsElement.ElementAddress.ToString();
                }
            }
            else if (hitPort == null && hitNode != null && MyGraphLinkCreation.IsOpenNode(hitNode))
            {
                ModelItemTag nodeTag = hitNode.Tag as ModelItemTag;
                if (nodeTag == null || nodeTag.ItsElement == null)
                {
                    return;
                }
                MyGraphLinkCreation.AutomaticOpenCloseNode(nodeTag.ItsElement, true);
                return;
            }
        }
        /// <summary>
        /// Like every command in this class, it is created on first read and cached, so the graph
        /// and the bindings always get the same instance.
        /// </summary>
        private ICommand actionBeforeLayoutCommand;
        public ICommand ActionBeforeLayoutCommand
        {
            get
            {
                if (this.actionBeforeLayoutCommand == null)
                {
                    this.actionBeforeLayoutCommand = new RelayCommand<object>((param) => this.ActionBeforeLayout());
                }
                return this.actionBeforeLayoutCommand;
            }
        }
        private void ActionBeforeLayout()
        {
            MyGraphLinkCreation.CloseTheOpenNode();
        }

        private ICommand addGraphCommand;
        public ICommand AddGraphCommand
        {
            get
            {
                if (this.addGraphCommand == null)
                {
                    this.addGraphCommand = new RelayCommand<object>((param) => this.AddGraphCommandExecute());
                }
                return this.addGraphCommand;
            }
        }
        /// <summary>
        /// Adds each selected row whose element is not yet in linkCreationRowsChecked and is a
        /// ConfiguredNode, marks the row as checked and puts the node in the graph. All configured
        /// links are then added again and the default view is redrawn.
        /// </summary>
        private void AddGraphCommandExecute()
        {
            MethodResult result = MethodResult.OK;
            foreach (ElementRowTag rowTag in SelectionForLinkElementsSelection)
            {
                // FillTable already puts every configured node in the dictionary, so only rows
                // removed earlier by RemoveGraphCommandExecute are added back here.
                if (!linkCreationRowsChecked.ContainsKey(rowTag.ItsElement))
                {
                    GUIModel.ConfiguredNode node = rowTag.ItsElement as GUIModel.ConfiguredNode;
                    if (node != null)
                    {
                        rowTag.RowChecked(true);
                        linkCreationRowsChecked.Add(rowTag.ItsElement, rowTag);

                        IModelItem nodeView = null;
                        AddNodeInGraph(node, ref nodeView);
                    }
                }
            }

            SelectedLinkType = selectedLink;

            // Add border routed links
            IList<IElement> links = Statics.ItsIModel.GetConfiguredLinks(ref result);
            foreach (IElement link in links)
            {
                MyGraphLinkCreation.GraphAddElement(link);
            }

            MyGraphLinkCreation.DrawDefaultView(true);
        }

        /// <summary>
        /// Fits the graph into the control each time the view is shown.
        /// </summary>
        protected override void OnViewShown()
        {
            MyGraphLinkCreation.ItsGraphControl.FitGraphBounds();
        }

        private ICommand myCloseNodeCommand;
        public ICommand MyCloseNodeCommand
        {
            get
            {
                if (this.myCloseNodeCommand == null)
                {
                    this.myCloseNodeCommand = new RelayCommand<object>((param) => this.MyCloseNode(param));
                }
                return this.myCloseNodeCommand;
            }
        }
        /// <summary>
        /// Closes the node whose tag is the command parameter and turns viewport panning back on; a
        /// parameter of any other type is ignored.
        /// </summary>
        private void MyCloseNode(object param)
        {
            TwoStylesTag tag = param as TwoStylesTag;
            if (tag == null)
            { return; }
            MyGraphLinkCreation.CloseNode(tag);
            this.MyGraphLinkCreation.ViewerInputMode.MoveViewportInputMode.Enabled = true;
        }

        private ICommand removeGraphCommand;
        public ICommand RemoveGraphCommand
        {
            get
            {
                if (this.removeGraphCommand == null)
                {
                    this.removeGraphCommand = new RelayCommand<object>((param) => this.RemoveGraphCommandExecute());
                }
                return this.removeGraphCommand;
            }
        }
        /// <summary>
        /// Clears the highlight first, so it never points at a node that is about to leave the
        /// graph. Only rows whose graph item carries a DefaultElementTag are removed; each one is
        /// unchecked and dropped from the dictionary, so AddGraphCommandExecute can add it back
        /// later.
        /// </summary>
        private void RemoveGraphCommandExecute()
        {
            NodeTreeGridClearHighlight();

            foreach (ElementRowTag rowTag in SelectionForLinkElementsSelection)
            {
                if (linkCreationRowsChecked.ContainsKey(rowTag.ItsElement))
                {
                    IModelItem node = null;
                    if (MyGraphLinkCreation.GetElementFromGraph(rowTag.ItsElement, ref node))
                    {
                        object test = ((ITagOwner)node).Tag as DefaultElementTag;
                        if (test is DefaultElementTag)
                        {
                            MyGraphLinkCreation.GraphRemoveElement(rowTag.ItsElement);
                            linkCreationRowsChecked[rowTag.ItsElement].RowChecked(false);
                            linkCreationRowsChecked.Remove(rowTag.ItsElement);
                        }
                    }
                }
            }
        }

        private ICommand nodeTreeGridSelectionChangedCommand;
        public ICommand NodeTreeGridSelectionChangedCommand
        {
            get
            {
                if (this.nodeTreeGridSelectionChangedCommand == null)
                {
                    this.nodeTreeGridSelectionChangedCommand = new RelayCommand<object>((param) => this.NodeTreeGridSelectionChanged(param));
                }
                return this.nodeTreeGridSelectionChangedCommand;
            }
        }
        /// <summary>
        /// Acts only when exactly one ElementRowTag is selected in a TableView; an empty selection,
        /// several selected rows or another source does nothing.
        /// </summary>
        private void NodeTreeGridSelectionChanged(object param = null)
        {
            GridSelectionChangedEventArgs args = param as GridSelectionChangedEventArgs;
            if (args == null)
            {return;}

            TableView sourceView = args.Source as TableView;
            if (sourceView == null)
            {return;}

            if (sourceView.DataControl.SelectedItems.Count != 1)
            {return;}

           ElementRowTag elementRowTag = sourceView.DataControl.SelectedItems[0] as ElementRowTag;
            if (elementRowTag == null)
            {return;}
            SetElementFollowMe(elementRowTag.ItsElement);
        }

        private ICommand deleteLinksCommand;
        public ICommand DeleteLinksCommand
        {
            get
            {
                if (this.deleteLinksCommand == null)
                {
                    this.deleteLinksCommand = new RelayCommand<object>((param) => this.DeleteLinks(), (param) => this.CanDeleteLinks);

                }
                return this.deleteLinksCommand;
            }
        }
        /// <summary>
        /// Set in LinkCreation_GraphSelectionChanged when a selected edge has tags on both ports,
        /// and reset when a link is deleted or another edge is selected.
        /// </summary>
        private bool canDeleteLinks;
        private bool CanDeleteLinks
        {
            get
            {
                return canDeleteLinks && MyGraphLinkCreation.EditIsChecked;
            }
        }
        /// <summary>
        /// After the user confirms, this clears the link text, disables deletion, closes any open
        /// node and asks the model to delete each selected edge by its two port addresses. The
        /// edges are not removed from the graph here; DeleteElement does that when the model
        /// reports the deletion.
        /// </summary>
        private void DeleteLinks()
        {
            if (DXMessageBox.Show(GuiTranslation.Translate("ECDeleteLinkText", ModuleType.MainApp), GuiTranslation.Translate("ECDeleteNodeQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                this.SourceCreatedLink = "";
                this.TargetCreatedLink = "";
                canDeleteLinks = false;
                MyGraphLinkCreation.CloseTheOpenNode();

                // True only when at most one edge is selected; for example, with three selected
                // edges each of the three DeleteLink calls gets false.
                bool syncModel = MyGraphLinkCreation.ItsGraphControl.Selection.SelectedEdges.Count <= 1;

                foreach (IEdge edge in MyGraphLinkCreation.ItsGraphControl.Selection.SelectedEdges)
                {
                    ModelItemTag sourceTag = edge.SourcePort.Tag as ModelItemTag;
                    ModelItemTag targetTag = edge.TargetPort.Tag as ModelItemTag;
                    if (sourceTag != null && targetTag != null)
                    {
                        Statics.ItsIModel.DeleteLink(sourceTag.ItsElement.ElementAddress, targetTag.ItsElement.ElementAddress, syncModel);
                    }
                }
            }
        }

        private ICommand linkOnTopCommand;
        public ICommand LinkOnTopCommand
        {
            get
            {
                if (this.linkOnTopCommand == null)
                {
                    this.linkOnTopCommand = new RelayCommand<object>((param) => this.LinkOnTopCommandExecute(param));
                }
                return this.linkOnTopCommand;
            }
        }
        /// <summary>
        /// The parameter is the option's checked state and is unboxed directly, so it must be a
        /// bool. True raises the edge group and draws edges over grouped nodes, false lowers it and
        /// draws them behind; the control is redrawn in both cases.
        /// </summary>
        private void LinkOnTopCommandExecute(object param)
        {
            if ((bool)param)
            {
                ((ICanvasObject)MyGraphLinkCreation.ItsGraphControl.GraphModelManager.EdgeGroup).ToFront();
                MyGraphLinkCreation.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
                MyGraphLinkCreation.ItsGraphControl.InvalidateVisual();
            }
            else
            {
                ((ICanvasObject)MyGraphLinkCreation.ItsGraphControl.GraphModelManager.EdgeGroup).ToBack();
                MyGraphLinkCreation.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = true;
                MyGraphLinkCreation.ItsGraphControl.InvalidateVisual();
            }
        }

        private ICommand linkLabelsCommand;
        public ICommand LinkLabelsCommand
        {
            get
            {
                if (this.linkLabelsCommand == null)
                {
                    this.linkLabelsCommand = new RelayCommand<object>((param) => this.LinkLabelsCommandExecute(param));
                }
                return this.linkLabelsCommand;
            }
        }
        /// <summary>
        /// The parameter is the LinkInfo checked state and must be a bool. When on, port-name
        /// labels are added to every edge; when off, all edge labels are removed.
        /// </summary>
        private void LinkLabelsCommandExecute(object param)
        {
            if ((bool)param)
            {
                foreach (IEdge edge in ItsLinkCreationGraphVM.Edges)
                {
                    AddLabels(edge);
                }
            }
            else
            {
                // Labels are first collected into a list, because removing them while enumerating
                // edge.Labels would change the collection being enumerated.
                List<ILabel> labels = new List<ILabel>();
                foreach (IEdge edge in ItsLinkCreationGraphVM.Edges)
                {
                    foreach (ILabel label in edge.Labels)
                    {
                        labels.Add(label);
                    }
                }
                foreach(ILabel label in labels)
                {
                    ItsLinkCreationGraphVM.Remove(label);
                }
            }

            // Redraws the default view so the added or removed labels are laid out.
            MyGraphLinkCreation.DrawDefaultView(true);
        }
        /// <summary>
        /// Puts the card-port name of the source element at the source end and that of the target
        /// element at the target end, each with its own parameter from labelModel. An end with a
        /// missing tag or element gets no label.
        /// </summary>
        private void AddLabels(IEdge edge)
        {
            ModelItemTag sourceTag = edge.SourcePort.Tag as ModelItemTag;
            ModelItemTag targetTag = edge.TargetPort.Tag as ModelItemTag;
            ILabelModelParameter sourceLabelModelParameter = labelModel.CreateParameterFromSource(0, 0, false);
            ILabelModel sourceLabelModel = new GenericLabelModel(sourceLabelModelParameter);
            ILabelModelParameter targetLabelModelParameter = labelModel.CreateParameterFromTarget(0, 0, false);
            ILabelModel targetLabelModel = new GenericLabelModel(targetLabelModelParameter);

            if (sourceTag != null && sourceTag.ItsElement != null)
            {
                ItsLinkCreationGraphVM.AddLabel(edge, sourceLabelModelParameter, sourceTag.ItsElement.GetCardPortName());
            }

            if (targetTag != null && targetTag.ItsElement != null)
            {
                ItsLinkCreationGraphVM.AddLabel(edge, targetLabelModelParameter, targetTag.ItsElement.GetCardPortName());
            }

        }

        private ICommand linkEditModeCommand;
        public ICommand LinkEditModeCommand
        {
            get
            {
                if (this.linkEditModeCommand == null)
                {
                    this.linkEditModeCommand = new RelayCommand<object>((param) => this.EditModeCommandExecute());
                }
                return this.linkEditModeCommand;
            }
        }
        /// <summary>
        /// Enters edit mode: marquee selection is off, panning is on, edges may be created but
        /// nothing may be moved, and only nodes and edges are selectable, while ports stay
        /// clickable for ClickInputMode_Clicked.
        /// </summary>
        private void EditModeCommandExecute()
        {
            MyGraphLinkCreation.EditIsChecked = true;

            MyGraphLinkCreation.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphLinkCreation.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            MyGraphLinkCreation.ViewerInputMode.MoveViewportInputMode.Enabled = true;

            MyGraphLinkCreation.EditorInputMode.EdgeCreationAllowed = true;
            MyGraphLinkCreation.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphLinkCreation.EditorInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Port;
            MyGraphLinkCreation.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Edge;
            MyGraphLinkCreation.ItsGraphControl.SelectionPaintManager.Enabled = true;
        }

        /// <summary>
        /// Replaces the default edge creation with a MyCreateEdgeInputMode that draws no bends and
        /// may only end on a port candidate, hooks its cancel and target-hover events, and swaps
        /// the editor's click mode for one routed to ClickInputMode_Clicked.
        /// </summary>
        private void LinkCreationConfigureInteraction()
        {
            MyGraphLinkCreation.EditModeCommand = LinkEditModeCommand;

            // Allow dragging the handles,and the possibility to create edges
            MyGraphLinkCreation.EditorInputMode.EdgeCreationAllowed = true;
            ((MainInputMode)MyGraphLinkCreation.EditorInputMode).KeyboardInputMode.Enabled = false;

            var createEdgeInputMode = new MyCreateEdgeInputMode
            {
                CaptureInputWithMutex = true,
                BendCreationAllowed = false,
                ConnectToCandidatesOnly = true,
                ShowPortCandidates = true
            };

            // Subscribe to the EdgeCreationCancelled event to be able to update an old highlighted target port
            createEdgeInputMode.EdgeCreationCancelled += this.MyCreateEdgeInputMode_EdgeCreationCancelled;
            createEdgeInputMode.TargetCandidateUpdate += this.MyCreateEdgeInputMode_TargetCandidateUpdate;
            this.MyGraphLinkCreation.EditorInputMode.CreateEdgeInputMode = createEdgeInputMode;

            createEdgeInputMode.OrthogonalEdgeCreation = false;

            MyGraphLinkCreation.EditorInputMode.AutoRemoveEmptyLabels = false;

            // requires IPortDecorator.getCroppedRenderBoundInfoDecorator() != null.
            this.ItsLinkCreationGraphVM.GetDecorator().PortDecorator.EdgeIntersectionDecorator.HideImplementation(port =>
                {
                    // Hides the edge-intersection implementation for ports whose TwoStylesPortTag
                    // has CropEdgeOnPort set; all other ports keep the default.
                    var myPortTag = port.Tag as TwoStylesPortTag;
                    return myPortTag != null && myPortTag.CropEdgeOnPort;
                });


            // Set highlight transparent in grid rendering
            this.ItsLinkCreationGraphVM.GetDecorator().EdgeDecorator.SelectionDecorator.SetImplementation(new MyEdgeHighlightInstaller(MyBrushes.TransparentLabelBrush()));
            this.ItsLinkCreationGraphVM.GetDecorator().PortDecorator.SelectionDecorator.HideImplementation();
            this.ItsLinkCreationGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(new PortHighlightInstaller());


            // Each node gets its port candidates from a TwoStylesPortCandidateProvider; because
            // ConnectToCandidatesOnly is set, a drag can only end on one of them.
            this.ItsLinkCreationGraphVM.GetDecorator().NodeDecorator.PortCandidateProviderDecorator.SetFactory(node => new TwoStylesPortCandidateProvider(node));


            // The handler returns at once for any edge that already carries a tag and acts only on
            // untagged edges.
            this.ItsLinkCreationGraphVM.EdgeCreated += this.ItsEquipmentGraphVM_EdgeCreated;

            ((MainInputMode)MyGraphLinkCreation.EditorInputMode).ClickInputMode = null;
            // The editor's own click mode was set to null just above, so clicks reach
            // ClickInputMode_Clicked through this mode.
            ClickInputMode myClickInputMode = new ClickInputMode();
            myClickInputMode.Clicked += ClickInputMode_Clicked;
            ((MultiplexingInputMode)MyGraphLinkCreation.EditorInputMode).Add(myClickInputMode);
        }

        /// <summary>
        /// Adds the detail view of the node and returns its graph item through nodeView. It returns
        /// false, leaving nodeView null, when the item cannot be found afterwards; the callers here
        /// ignore the return value.
        /// </summary>
        private bool AddNodeInGraph(IElement node, ref IModelItem nodeView)
        {
            MyGraphLinkCreation.AddDetailNodeInGraph(node);
            nodeView = null;
            if (!MyGraphLinkCreation.GetElementFromGraph(node, ref nodeView))
            {return false;}

            return true;
        }

        /// <summary>
        /// Notifications are suppressed during the bulk fill and turned back on afterwards. Each
        /// configured node gets a row whose selection is disabled, is put in the graph and is
        /// recorded in linkCreationRowsChecked; a node listed twice would make Dictionary.Add
        /// throw.
        /// </summary>
        private void FillTable()
        {
            SelectionForLinkElements.SuppressNotifications = true;

            List<IElement> nodes = Statics.ItsIModel.GetConfiguredNodes();
            SelectionForLinkElements.Clear();
            foreach (IElement node in nodes)
            {
                ElementRowTag rowTag = new ElementRowTag(node, null, false, false);
                rowTag.ElementSelectedEnable = false;
                SelectionForLinkElements.Add(rowTag);
                linkCreationRowsChecked.Add(node, rowTag);
                IModelItem nodeView = null;
                AddNodeInGraph(node, ref nodeView);
            }
            SelectionForLinkElements.SuppressNotifications = false;
        }

        /// <summary>
        /// A port is allowed only if a type is selected, the factory accepts that type for the
        /// port's element type, its membership in lanPorts equals what the type needs, and no link
        /// uses it yet. For example, for a type that needs a LAN port, a port in lanPorts passes
        /// unless it is also in linkPorts. Elements that are not Port objects need no LAN port, so
        /// they pass only when they are not in lanPorts.
        /// </summary>
        private void UpdateTableAndGraphWithSelectedType()
        {
            foreach (INode visualNode in MyGraphLinkCreation.ItsGraphVM.Nodes)
            {
                bool aNodeActionIsAllowed = false;
                foreach (IPort visualPort in visualNode.Ports)
                {
                    TwoStylesPortTag portTag = visualPort.Tag as TwoStylesPortTag;
                    if (portTag != null)
                    {
                        var myPort = portTag.ItsElement as Port;
                        bool needLan = false;
                        if(myPort != null)
                        {
                            needLan = myPort.IsLanPortRequiredForLinkType(SelectedLinkType?.Id);
                        }
                        portTag.ActionAllowed = SelectedLinkType != null
                            && Statics.ItsIModel.GuiNetworkElementFactory.IsValidLinkForPort(SelectedLinkType.Id, portTag.ItsElement.ElementType)
                            && (lanPorts.Contains(portTag.ItsElement) == needLan)
                            && !linkPorts.Contains(portTag.ItsElement);
                        if (portTag.ActionAllowed)
                        {
                            aNodeActionIsAllowed = true;
                        }
                    }
                }

                DefaultElementTag nodeTag = visualNode.Tag as DefaultElementTag;
                if (nodeTag != null)
                {
                    // A node with no allowed port is disabled and cannot be selected, and its grid
                    // row is set to match.
                    nodeTag.NodeEnabledStatus = aNodeActionIsAllowed;
                    nodeTag.CanSelectThisNode = aNodeActionIsAllowed;
                    if (linkCreationRowsChecked.ContainsKey(nodeTag.ItsElement))
                    {
                        linkCreationRowsChecked[nodeTag.ItsElement].ElementSelected = aNodeActionIsAllowed;
                    }
                }
            }

            //disabled edge status
            foreach (IEdge visualEdge in MyGraphLinkCreation.ItsGraphVM.Edges)
            {
                NetworkLinkTag myEdgeTag = visualEdge.Tag as NetworkLinkTag;
                if (myEdgeTag != null)
                {
                    string linkType = myEdgeTag.ItsElement.ElementType;
                    myEdgeTag.CanSelectEdge = false;
                    myEdgeTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eDisabled;
                    // An existing edge is selectable only if its element type equals the selected
                    // type's Id, ignoring case; every other edge is shown as eDisabled.
                    if (SelectedLinkType != null && string.Equals(linkType, this.SelectedLinkType.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        myEdgeTag.CanSelectEdge = true;
                        myEdgeTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eSelectableLink;
                    }
                }
            }

            // Any current selection is cleared after the statuses change; the null check covers
            // calls made when the graph control does not exist.
            if (MyGraphLinkCreation.ItsGraphControl != null)
            {
                MyGraphLinkCreation.ItsGraphControl.SelectionPaintManager.SelectionModel.Clear();
            }
            ItsLinkCreationGraphVM.InvalidateDisplays();
        }

        /// <summary>
        /// A null element is ignored; the previous follow-me element is passed in and the element
        /// returned replaces it.
        /// </summary>
        private void SetElementFollowMe(IElement element, bool clearCurrent = true)
        {
            if (element == null)
                return;

            elementFollowMe = CustomExtensions.ElementFollowMe(
                element, elementFollowMe, linkCreationRowsChecked, MyGraphBase, false, clearCurrent);
        }

        /// <summary>
        /// Works as a toggle: a second call for the highlighted row's element clears the highlight.
        /// Otherwise, if the element is in the graph, the old highlight is cleared and both the row
        /// and its graph item are highlighted.
        /// </summary>
        private void NodeTreeGridHighlight(ElementRowTag rowTag)
        {
            if (rowTag.ItsElement == null)
            {return;}

            if (linkCreationRowHighlighted != null && linkCreationRowHighlighted.ItsElement == rowTag.ItsElement)
            {
                NodeTreeGridClearHighlight();
                return;
            }

            if (!MyGraphLinkCreation.ElementInGraph(rowTag.ItsElement))
            {return;}

            NodeTreeGridClearHighlight();

            linkCreationRowHighlighted = rowTag;
            rowTag.RowHighlighted = true;

            IModelItem nodeView = null;
            if (MyGraphLinkCreation.GetElementFromGraph(rowTag.ItsElement, ref nodeView))
            {
                MyGraphLinkCreation.ItsGraphControl.HighlightPaintManager.AddHighlight(nodeView);
            }
        }

        /// <summary>
        /// Returns without change, leaving linkCreationRowHighlighted set, when the highlighted
        /// element is no longer in the graph; otherwise it turns off the row and graph highlight
        /// and forgets the row.
        /// </summary>
        private void NodeTreeGridClearHighlight()
        {
            if (linkCreationRowHighlighted == null)
            {return;}

            if (!MyGraphLinkCreation.ElementInGraph(linkCreationRowHighlighted.ItsElement))
            { return; }

            linkCreationRowHighlighted.RowHighlighted = false;

            IModelItem nodeView = null;
            if (this.MyGraphBase.ItsGraphControl != null)
            {
                if (MyGraphBase.GetElementFromGraph(linkCreationRowHighlighted.ItsElement, ref nodeView))
                {
                    MyGraphLinkCreation.ItsGraphControl.HighlightPaintManager.RemoveHighlight(nodeView);
                }
            }
            linkCreationRowHighlighted = null;
        }

        /// <summary>
        /// Must run after FillTable, since it scans the ports of nodes that are already in the
        /// graph. lanPorts is replaced by the wizard's involved elements when its data can be
        /// retrieved and is then extended with L2/L3 front-end ports that are not yet listed;
        /// linkPorts gets both ends of every configured link.
        /// </summary>
        private void GetLanAndLinkPorts()
        {
            GuiWizard guiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("LanWanWizard");
            if (guiWizard != null)
            {
                WCFWizardData data;
                if (guiWizard.RetrieveData(out data))
                {
                    lanPorts = guiWizard.GetInvolvedElements(data);
                }
            }

            foreach (INode visualNode in MyGraphLinkCreation.ItsGraphVM.Nodes)
            {
                foreach (IPort visualPort in visualNode.Ports)
                {
                    TwoStylesPortTag portTag = visualPort.Tag as TwoStylesPortTag;
                    if (portTag != null)
                    {
                        Port myPort = portTag.ItsElement as Port;
                        if (myPort != null && myPort.IsL2L3Port() && myPort.IsFrontEndPort() && !lanPorts.Contains(myPort))
                        {
                            lanPorts.Add(myPort);
                        }
                    }
                }
            }

            {
                MethodResult result = MethodResult.OK;
                IList<IElement> links = Statics.ItsIModel.GetConfiguredLinks(ref result);
                foreach (IElement link in links)
                {
                    AddLinkPorts(link);
                }
            }
        }

        /// <summary>
        /// Expects the link address to be a LinkAddress. Each end is looked up as a configured Port
        /// and added only once; an end that does not resolve to a Port is skipped.
        /// </summary>
        private void AddLinkPorts(IElement link)
        {
            Port portA = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as Common.LinkAddress).FirstEndPoint);
            Port portB = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as Common.LinkAddress).SecondEndPoint);
            if (portA != null && !linkPorts.Contains(portA))
            {
                linkPorts.Add(portA);
            }
            if (portB != null && !linkPorts.Contains(portB))
            {
                linkPorts.Add(portB);
            }
        }

        /// <summary>
        /// Mirrors AddLinkPorts: each end that resolves to a Port is dropped from linkPorts, so it
        /// can be offered for a new link again.
        /// </summary>
        private void RemoveLinkPorts(IElement link)
        {
            Port portA = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as Common.LinkAddress).FirstEndPoint);
            Port portB = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as Common.LinkAddress).SecondEndPoint);
            if (portA != null && linkPorts.Contains(portA))
            {
                linkPorts.Remove(portA);
            }
            if (portB != null && linkPorts.Contains(portB))
            {
                linkPorts.Remove(portB);
            }
        }

        #region ChangeInterface

        /// <summary>
        /// Only calls made off the UI thread are queued, to UpdateElement; a call on the UI thread
        /// does nothing here.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateElementDelegate(this.UpdateElement), element.Parent, element);
            }
        }

        public void ElementNameChanged(IElement element)
        {
            // only used on this level of view at creation
        }

        /// <summary>
        /// Model callbacks may come from any thread. Off the UI thread the work is queued with
        /// BeginInvoke and this method returns at once; on the UI thread the elements are added
        /// directly.
        /// </summary>
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new AddElementsDelegate(this.AddElements), parentElement, childElements);
                return;
            }
            AddElements(parentElement, childElements);
        }

        /// <summary>
        /// Uses the same thread rule as ElementsAdded, queueing DeleteElements off the UI thread
        /// and calling it directly on it.
        /// </summary>
        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DeleteElementsDelegate(this.DeleteElements), parentElement, childElements);
                return;
            }
            DeleteElements(parentElement, childElements);
        }

        /// <summary>
        /// Registers for configured model changes, configured link changes and state changes;
        /// UnSubscribe removes the same three subscriptions.
        /// </summary>
        public void Subscribe()
        {
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.SubscribeStateChanges(this);
        }

        public void UnSubscribe()
        {
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        #endregion
        #region ElementChanges
        private void AddElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (IElement element in childElements)
            {
                AddElement(parentElement, element);
            }
        }

        /// <summary>
        /// Only ConfiguredLink children matter; anything else is ignored. The link is drawn as a
        /// selectable edge and its ports are marked as used, then all states are recomputed so
        /// those ports are no longer offered. When the LinkInfo option, GraphOptions[0], is
        /// checked, the new edge also gets port labels.
        /// </summary>
        private void AddElement(IElement parentElement, IElement childElement)
        {
            ConfiguredLink link = childElement as ConfiguredLink;
            if (link == null)
                {return;}

            MyGraphLinkCreation.GraphAddElement(link);
            CustomExtensions.SetEdgeStatus(link, MyGraphLinkCreation, NetworkLinkTag.EnumEdgeStatus.eSelectableLink);
            CustomExtensions.SetEdgeCanBeSelected(link, MyGraphLinkCreation, true);

            AddLinkPorts(link);
            UpdateTableAndGraphWithSelectedType();

            if (GraphOptions[0].CheckItemIsChecked)
            {
                IModelItem linkItem = null;
                if (MyGraphLinkCreation.GetElementFromGraph(link, ref linkItem))
                {
                    AddLabels(linkItem as IEdge);
                }
            }
        }

        /// <summary>
        /// Runs DeleteElement for each child, in list order.
        /// </summary>
        private void DeleteElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (IElement element in childElements)
            {
                DeleteElement(parentElement, element);
            }
        }

        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            // Elements that are not in the graph are ignored. After the removal the states are
            // recomputed, so ports freed by RemoveLinkPorts become available again when the
            // selected type allows them.
            if (!MyGraphLinkCreation.ElementInGraph(childElement))
            { return; }

            // Only link elements are removed from the graph and free their ports; any other element
            // still runs through the refresh below.
            if (childElement.ElementAddress.AddressType == AddressType.LinkAddress)
            {
                MyGraphLinkCreation.GraphRemoveElement(childElement);
                RemoveLinkPorts(childElement);
            }

            UpdateTableAndGraphWithSelectedType();
            SelectedLinkType = selectedLink;
        }

        public void UpdateElement(IElement parentElement, IElement childElement)
        {
        }

        #endregion

    }
}
