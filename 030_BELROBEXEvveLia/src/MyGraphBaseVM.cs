/*
 * Keeps a yFiles graph in step with the network model and hands that graph to a graph control
 * supplied by the view. The constructor builds the graph, optionally wrapped in a folding manager,
 * and registers the layout mappers, default styles and input modes. Model elements enter through
 * GraphAddElement and GraphAddElements, which create nodes, edges and ports from per-type default
 * tags and record each one through UpdateElementsInGraph; the delete methods unmap items before
 * removing them from the graph. Graph events keep two-way tag maps for nodes, ports and edges
 * current, while the connection, service, follow-me and icon methods decorate items that are
 * already mapped. Layouts are saved and restored through the graphs layout service, covering node
 * positions, edge bend points and a background image. InitGraphModel or ConnectGraphModel must
 * attach a control before the zoom, selection and tooltip members can reach it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using yWorks.Canvas;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Grouping;
using yWorks.yFiles.Layout.Hierarchic.Incremental;
using yWorks.yFiles.Layout.Organic;
using yWorks.yFiles.Layout.Partial;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.PortLocationModels;

namespace BELROBEX.EvveLia
{
    public partial class MyGraphBaseVM : BaseControl, IMyGraphBase
    {
        #region Fields

        /// <summary>
        /// Layer numbers for IhlLayer values. AddConnectionInfo writes the literals 3, 2 and 1,
        /// which equal IHL_EDGE_LAYER, IHL_SWITCH_LAYER and IHL_PROTECTION_LAYER, so changing these
        /// constants alone does not change what that method assigns. The port and card layers share
        /// the value 4.
        /// </summary>
        public const int IHL_PROTOCOL_PORT_LAYER = 5;
        public const int IHL_PROTOCOL_CARD_LAYER = 4;
        public const int IHL_PORT_LAYER = 4;
        public const int IHL_EDGE_LAYER = 3;
        public const int IHL_SWITCH_LAYER = 2;
        public const int IHL_PROTECTION_LAYER = 1;

        /// <summary>
        /// Upper bound for BackgroundOpacity. The setter clamps any value into the range 0 to this
        /// value, so 1.5 becomes 1 and -0.2 becomes 0.
        /// </summary>
        public const double DefaultBackgroundOpacity = 1d;
        /// <summary>
        /// Base of the exponential background scale. SizeFactor is this value raised to
        /// BackgroundScale, so scale 0 gives 1, scale 2 gives 1.44 and scale -1 gives about 0.83.
        /// </summary>
        private const double BackgroundScaleMultiplier = 1.2;

        private string layoutName;
        /// <summary>
        /// Set once a control has received ItsGraphVM. InitGraphModel reads it to decide whether an
        /// old control must be detached first, and DisconnectGraphControl does nothing while it is
        /// false. Only RemoveGraphView resets it.
        /// </summary>
        private bool graphLoaded;
        private IGraph itsGraphVM;
        private bool viewIsChecked;
        private bool editIsChecked;
        /// <summary>
        /// Created only when folding is enabled and null otherwise. InitializeFoldingManager reads
        /// it, so the constructor assigns it before calling that method.
        /// </summary>
        private readonly FoldingManager manager;
        /// <summary>
        /// Transparent style that WrapGroupNodeStyles gives to group nodes of the folded graph.
        /// </summary>
        private INodeStyle groupNodeStyle;
        private bool legendVisible;
        private bool legendExtendedVisible;
        /// <summary>
        /// Copy of the undoEnabled constructor argument. When it is true, each attach to a control
        /// switches the undo engine of the underlying DefaultGraph on again.
        /// </summary>
        private readonly bool undo;
        private byte[] currentBackgroundImageByteArray;
        private int backgroundScale;
        private double backgroundOpacity = DefaultBackgroundOpacity;
        /// <summary>
        /// The single hover tooltip visual currently on the canvas. It is removed at the start of
        /// every hover change, so at most one exists at a time.
        /// </summary>
        private ICanvasObject toolTip;
        private bool backgroundVisible;
        /// <summary>
        /// Null means no explicit zoom; UpdateZoomFactorInGraph then fits the whole graph instead.
        /// </summary>
        private double? zoomFactor;
        /// <summary>
        /// Applied to the control's Center only when it has a value; null leaves the viewport where
        /// it is.
        /// </summary>
        private Point? centerPoint;

        #endregion

        #region EVENTS

        /// <summary>
        /// Raised after a control has been given the graph and the background has been added, but
        /// before the selection and click handlers and the viewer input mode are attached.
        /// </summary>
        public event EventHandler InitGraphModelDone;

        /// <summary>
        /// Raised for both selection and deselection, because one handler serves both control
        /// events; the event arguments carry the affected item.
        /// </summary>
        public event EventHandler GraphSelectionChanged;

        #endregion

        #region == Properties =================================

        #region irrelevant

        /// <summary>
        /// Passed to GetConfigInfo whenever default node, card, port and link tags are looked up,
        /// so it selects which configuration set supplies styles and sizes.
        /// </summary>
        protected BELROBEX.GUIModel.DllInfo.EnumInfoFor InfoFor
        {
            get;
            private set;
        }

        /// <summary>
        /// Name under which SaveView stores the layout and Redrawgraph and LayoutAndSaveNewElements
        /// load it. A blank name makes SaveView and Redrawgraph return false.
        /// </summary>
        public string LayoutName
        {
            get { return layoutName; }
            set
            {
                layoutName = value;
                OnPropertyChanged("LayoutName");
            }
        }

        /// <summary>
        /// Resolved from the static model on every access, so it reflects whatever model is current
        /// at call time.
        /// </summary>
        private static BELROBEX.GUIModel.IGraphsLayoutService GraphsLayoutService
        {
            get { return BELROBEX.GUIModel.Statics.ItsIModel.GraphsLayoutService; }
        }

        #endregion

        #region ElementsInGraph, 

        /// <summary>
        /// Primary lookup from a model element to the one graph item (node, edge or port) drawn for
        /// it. It is filled and emptied only through UpdateElementsInGraph, which keeps the first
        /// mapping and logs duplicates. Connection edges made by CreateEdgeforConnectionInGraph are
        /// kept elsewhere.
        /// </summary>
        public Dictionary<BELROBEX.GuiRD.IElement, IModelItem> ElementsInGraph { get; private set; } = new Dictionary<BELROBEX.GuiRD.IElement, IModelItem>();

        /// <summary>
        /// Elements shown through several items. AddServiceInfo records a service here with an
        /// empty list so that a second call returns early, and AddConnIconInGraph searches the list
        /// stored for a connection.
        /// </summary>
        protected Dictionary<BELROBEX.GuiRD.IElement, List<IModelItem>> ElementsXInGraph { get; private set; } = new Dictionary<BELROBEX.GuiRD.IElement, List<IModelItem>>();

        /// <summary>
        /// Edges carrying follow-me LSP data, per connection or service. While a key is present,
        /// the same element cannot be added again until the matching remove method runs.
        /// </summary>
        protected Dictionary<BELROBEX.GuiRD.IElement, List<IModelItem>> ElementsXFollowMeInGraph { get; private set; } = new Dictionary<BELROBEX.GuiRD.IElement, List<IModelItem>>();

        /// <summary>
        /// Indicator icon label per element, at most one each. Entries are dropped when their node
        /// or edge is removed, and by the icon and removal methods.
        /// </summary>
        protected Dictionary<BELROBEX.GuiRD.IElement, ILabel> IconsInGraph { get; private set; } = new Dictionary<BELROBEX.GuiRD.IElement, ILabel>();

        /// <summary>
        /// Data provider keys registered in the graph's mapper registry. Clear walks this list to
        /// unregister every mapper the constructor added.
        /// </summary>
        protected List<object> LayoutMappers { get; private set; } = new List<object>();

        #endregion

        #region background with Image

        /// <summary>
        /// Raw image bytes of the current background. Setting them also raises a change for
        /// HasBackgroundData, which is derived from them. FillLayoutInfo saves these bytes with the
        /// layout.
        /// </summary>
        public byte[] CurrentBackgroundImageByteArray
        {
            get { return currentBackgroundImageByteArray; }

            private set
            {
                currentBackgroundImageByteArray = value;
                OnPropertyChanged("CurrentBackgroundImageByteArray");
                OnPropertyChanged("HasBackgroundData");
            }
        }

        /// <summary>
        /// False for both a null array and a zero-length one.
        /// </summary>
        public bool HasBackgroundData
        {
            get { return CurrentBackgroundImageByteArray != null && CurrentBackgroundImageByteArray.Length > 0; }
        }

        public double BackgroundOpacity
        {
            get { return backgroundOpacity; }

            set
            {
                // Clamps the value into 0 to DefaultBackgroundOpacity before pushing it to the
                // image visual. The control is then invalidated so the change is redrawn.
                backgroundOpacity = Math.Min(Math.Max(value, 0), DefaultBackgroundOpacity);
                ImageVisualCreator.Opacity = BackgroundOpacity;
                if (ItsGraphControl != null)
                    ItsGraphControl.Invalidate();
                OnPropertyChanged("BackgroundOpacity");
            }
        }


        public int BackgroundScale
        {
            get { return backgroundScale; }

            set
            {
                // No range check applies. Each step up multiplies the size factor by
                // BackgroundScaleMultiplier and each step down divides by it, so a scale of 3
                // gives 1.728.
                backgroundScale = value;
                ImageVisualCreator.SizeFactor = Math.Pow(BackgroundScaleMultiplier, BackgroundScale);
                if (ItsGraphControl != null)
                    ItsGraphControl.Invalidate();
                OnPropertyChanged("BackgroundScale");
            }
        }

        /// <summary>
        /// Draws the background image. AddBackground places this single instance into the control's
        /// background group.
        /// </summary>
        protected BackgroundImageVisualCreator ImageVisualCreator { get; set; } = new BackgroundImageVisualCreator();

        #endregion

        #region binding

        /// <summary>
        /// Copied into the grouped graph's AutoAdjustGroupNodeBounds by the constructor and again
        /// each time a control is attached; the constructor sets it to true.
        /// </summary>
        protected bool AutoAdjustGroupNodeBounds
        {
            get; set;
        }

        /// <summary>
        /// Together with ViewIsChecked, lets Selection_ItemSelected turn viewport panning off while
        /// something is selected. It is true by default.
        /// </summary>
        protected bool BaseSelectionEnabled
        {
            get; set;
        }

        /// <summary>
        /// When true, attaching a control brings the edge and label groups to the front and stops
        /// edges being drawn behind grouped nodes. It is false by default.
        /// </summary>
        protected bool EdgesInFront
        {
            get;
            set;
        }

        #endregion

        #region Taging

        /// <summary>
        /// Forward and reverse maps between graph items and their ModelItemTags, kept in step by
        /// the graph event handlers and the Update...Mapping methods. The reverse maps let code
        /// find the node, port or edge that carries a given tag.
        /// </summary>
        public IMapper<INode, ModelItemTag> NodeTagMapping { get; private set; }

        public IMapper<ModelItemTag, INode> NodeTagOwnerMapping { get; private set; }

        public IMapper<IPort, ModelItemTag> PortTagMapping { get; private set; }

        public IMapper<ModelItemTag, IPort> PortTagOwnerMapping { get; private set; }

        public IMapper<IEdge, ModelItemTag> EdgeTagMapping { get; private set; }

        public IMapper<ModelItemTag, IEdge> EdgeTagOwnerMapping { get; private set; }

        #endregion

        #region mapper

        /// <summary>
        /// Layout mappers registered under layout data provider keys, so that layouters can read
        /// per-item settings. The four node mappers are created only when folding is enabled and
        /// stay null otherwise; the two port constraint mappers always exist.
        /// </summary>
        public IMapper<INode, ILayouter> GroupLayouterId
        {
            get; set;
        }

        public IMapper<INode, bool> PartialNodeLayouter
        {
            get; set;
        }

        public IMapper<INode, bool> ComponentNodeLayouter
        {
            get; set;
        }

        public IMapper<INode, string> CustomComponentNodeLayouter
        {
            get; set;
        }

        public IMapper<IEdge, PortConstraint> TargetPortMapper
        {
            get; set;
        }

        public IMapper<IEdge, PortConstraint> SourcePortMapper
        {
            get; set;
        }

        public IMapper<IEdge, bool> PartialBusLayouter
        {
            get; set;
        }

        public IMapper<IEdge, EdgeLayoutDescriptor> EdgeDescriptorMapper
        {
            get; set;
        }

        #endregion

        /// <summary>
        /// The control currently showing ItsGraphVM, or null when none is attached. Most view
        /// operations check for null and do nothing without a control.
        /// </summary>
        public AutomatableGraphControl ItsGraphControl
        {
            get; set;
        }

        public IGraph ItsGraphVM
        {
            get { return itsGraphVM; }
            private set { itsGraphVM = value; }
        }

        /// <summary>
        /// Grouping view of ItsGraphVM, fetched again each time a control is attached.
        /// InitDefaultStyles and ConfigureGroupNodeStyles read it, so it must be set before either
        /// runs.
        /// </summary>
        public IGroupedGraph ItsGroupedGraph
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by WrapGroupNodeStyles when the graph is a folded view; it stays null without
        /// folding.
        /// </summary>
        public IFoldedGraph ItsFoldedgraph
        {
            get;
            set;
        }

        /// <summary>
        /// Entries of the simple legend. FitExecute reserves 25 units of top inset for each entry.
        /// </summary>
        public ObservableCollection<string> LegendList { get; set; }

        public ObservableCollection<LegendListItem> LegendListExtended { get; set; }

        public bool LegendVisible
        {
            get { return legendVisible; }
            set { legendVisible = value; OnPropertyChanged("LegendVisible"); }
        }

        public bool LegendExtendedVisible
        {
            get { return legendExtendedVisible; }
            set { legendExtendedVisible = value; OnPropertyChanged("LegendExtendedVisible"); }
        }

        public bool CreatedOtherLayout
        {
            get; set;
        }

        /// <summary>
        /// Layout strategy; the constructor sets a LayoutDefault bound to this view model. Several
        /// methods run its ActionBeforeLayoutCommand first, and Redrawgraph and
        /// LayoutAndSaveNewElements also need it to implement ILayoutDefault.
        /// </summary>
        public ILayoutBase MyLayout
        {
            get; set;
        }

        /// <summary>
        /// With this flag set, InitGraphModel skips reattaching when it receives the control it
        /// already uses. LayoutAndSaveNewElementsOnReload then decides whether new elements are
        /// laid out on that short path.
        /// </summary>
        public bool SameGraphControlOnReload
        {
            get; set;
        }

        public bool LayoutAndSaveNewElementsOnReload
        {
            get; set;
        }

        /// <summary>
        /// The viewer mode is the one added to the control on attach. The editor mode is built and
        /// configured alongside it and is changed by the mode commands.
        /// </summary>
        public GraphViewerInputMode ViewerInputMode { get; protected set; }

        public GraphEditorInputMode EditorInputMode { get; protected set; }

        public bool SelectionIsChecked
        {
            get;
            set;
        }

        public bool ViewIsChecked
        {
            get { return viewIsChecked; }
            set { viewIsChecked = value; OnPropertyChanged("ViewIsChecked"); }
        }

        public bool EditIsChecked
        {
            get { return editIsChecked; }
            set { editIsChecked = value; OnPropertyChanged("EditIsChecked"); }
        }

        public ILabelStyle PortLabelStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Executed with a null parameter on every click on the control; it receives neither the
        /// click position nor the clicked item.
        /// </summary>
        public ICommand GraphClickCommand { get; set; }

        /// <summary>
        /// Setting it applies the zoom at once when a control is attached. InitGraphModel applies
        /// it again after attaching.
        /// </summary>
        public double? ZoomFactor
        {
            get { return zoomFactor; }

            set
            {
                zoomFactor = value;
                UpdateZoomFactorInGraph();
            }
        }

        public Point? CenterPoint
        {
            get { return centerPoint; }

            set
            {
                centerPoint = value;
                UpdateCenterPointInGraph();
            }
        }


        #region elementPairInGraph, howToAddConnectionInfo

        /// <summary>
        /// Y position for the next node made by CreateNodeInGraph. It starts at -100 and grows by
        /// 20 per node, so new nodes stack downward at x = 0 at -100, -80, -60 and so on.
        /// DeleteNodeInGraph steps it back, and RemoveGraphModel resets it to 0.
        /// </summary>
        private double yCreateNode = -100;

        /// <summary>
        /// Connection edges per (link, connection) pair, created by CreateEdgeforConnectionInGraph.
        /// A pair already present here is not created again.
        /// </summary>
        private readonly Dictionary<ElementPair, IEdge> elementPairInGraph = new Dictionary<ElementPair, IEdge>();

        /// <summary>
        /// Default AddInfo used when callers of the connection methods pass none.
        /// </summary>
        private readonly AddInfo howToAddConnectionInfo = new AddInfo();

        #endregion

        #endregion

        #region == Constructors ===============================================================

        /// <summary>
        /// Builds the graph, registers layout mappers and wires graph events and input modes. Order
        /// matters: ItsGroupedGraph is set before InitDefaultStyles reads its group defaults, and
        /// CreateInputModes runs before ConfigureInteraction changes those modes. InitDefaultStyles
        /// and CreateInputModes are virtual, so a derived override runs before the derived
        /// constructor body does.
        /// </summary>
        public MyGraphBaseVM(BELROBEX.GUIModel.DllInfo.EnumInfoFor infoFor = BELROBEX.GUIModel.DllInfo.EnumInfoFor.eDefaultEnabled, bool foldingEnabled = false, bool undoEnabled = false)
        {
            NodeTagMapping = new TagOwnerMapper<INode, ModelItemTag>();
            NodeTagOwnerMapping = new DictionaryMapper<ModelItemTag, INode>();

            PortTagMapping = new TagOwnerMapper<IPort, ModelItemTag>();
            PortTagOwnerMapping = new DictionaryMapper<ModelItemTag, IPort>();

            EdgeTagMapping = new TagOwnerMapper<IEdge, ModelItemTag>();
            EdgeTagOwnerMapping = new DictionaryMapper<ModelItemTag, IEdge>();

            LegendList = new ObservableCollection<string>();
            LegendListExtended = new ObservableCollection<LegendListItem>();

            InfoFor = infoFor;
            BaseSelectionEnabled = true;
            EdgesInFront = false;

            // Grouping is always supported; the undo engine only when requested.
            DefaultGraph graghVM = new DefaultGraph() { GroupingSupported = true, UndoEngineEnabled = undoEnabled };
            undo = undoEnabled;

            // now if we use folding we wrap up a folder around...
            if (foldingEnabled)
            {
                // With folding, ItsGraphVM is the managed view of the folding manager rather than
                // the DefaultGraph itself. Each layout mapper is registered on that view, and its
                // key is recorded in LayoutMappers so Clear can unregister it later.
                manager = new FoldingManager(graghVM);
                InitializeFoldingManager();
                ItsGraphVM = manager.CreateManagedView().Graph;
                WrapGroupNodeStyles();
                GroupLayouterId = new DictionaryMapper<INode, ILayouter>();
                ItsGraphVM.MapperRegistry.AddMapper(
                      RecursiveGroupLayouter.GroupNodeLayouterDpKey, GroupLayouterId);
                LayoutMappers.Add(RecursiveGroupLayouter.GroupNodeLayouterDpKey);
                PartialNodeLayouter = new DictionaryMapper<INode, bool>();
                ItsGraphVM.MapperRegistry.AddMapper(
                      PartialLayouter.PartialNodesDpKey, PartialNodeLayouter);
                LayoutMappers.Add(PartialLayouter.PartialNodesDpKey);
                ComponentNodeLayouter = new DictionaryMapper<INode, bool>();
                ItsGraphVM.MapperRegistry.AddMapper(
                      SmartOrganicLayouter.NodeSubsetDpKey, ComponentNodeLayouter);
                LayoutMappers.Add(SmartOrganicLayouter.NodeSubsetDpKey);
                CustomComponentNodeLayouter = new DictionaryMapper<INode, string>();
                ItsGraphVM.MapperRegistry.AddMapper(
                      ComponentLayouter.GivenComponentDpKey, CustomComponentNodeLayouter);
                LayoutMappers.Add(ComponentLayouter.GivenComponentDpKey);

            }
            else
            {
                // Without folding, the DefaultGraph is used directly and the group node styles are
                // applied at once.
                ItsGraphVM = graghVM;
                ItsGroupedGraph = ItsGraphVM.Get<IGroupedGraph>();
                // since we don't use folding, we need to set style right away.
                ConfigureGroupNodeStyles();
            }

            // The port constraint mappers are registered in both modes; AddConnectionInfo fills
            // them per edge.
            TargetPortMapper = new DictionaryMapper<IEdge, PortConstraint>();
            ItsGraphVM.MapperRegistry.AddMapper(
                  PortConstraintKeys.TargetPortConstraintDpKey, TargetPortMapper);
            LayoutMappers.Add(PortConstraintKeys.TargetPortConstraintDpKey);
            SourcePortMapper = new DictionaryMapper<IEdge, PortConstraint>();
            ItsGraphVM.MapperRegistry.AddMapper(
                  PortConstraintKeys.SourcePortConstraintDpKey, SourcePortMapper);
            LayoutMappers.Add(PortConstraintKeys.SourcePortConstraintDpKey);

            AutoAdjustGroupNodeBounds = true;
            // Fetched again here so that both branches end with a grouped graph before the bounds
            // flag and the default styles are applied.
            ItsGroupedGraph = ItsGraphVM.Get<IGroupedGraph>();
            ItsGroupedGraph.AutoAdjustGroupNodeBounds = this.AutoAdjustGroupNodeBounds;

            //register here the events
            ItsGraphVM.NodeCreated += ItsGraphVM_NodeCreated;
            // These handlers keep the tag maps current. OnDispose detaches the same six handlers.
            ItsGraphVM.NodeRemoved += ItsGraphVM_NodeRemoved;
            ItsGraphVM.PortAdded += ItsGraphVM_PortAdded;
            ItsGraphVM.PortRemoved += ItsGraphVM_PortRemoved;
            ItsGraphVM.EdgeCreated += ItsGraphVM_EdgeCreated;
            ItsGraphVM.EdgeRemoved += ItsGraphVM_EdgeRemoved;

            if (ItsGraphVM != null)
            {
                // Replaces the default selection decoration for nodes with NodeSelectionInstaller.
                ItsGraphVM.GetDecorator().NodeDecorator.SelectionDecorator.SetImplementation(new NodeSelectionInstaller());
            }

            InitDefaultStyles();
            CreateInputModes();
            ConfigureInteraction();
            MyLayout = new LayoutDefault(this);
            SameGraphControlOnReload = false;
            LayoutAndSaveNewElementsOnReload = false;
        }


        /// <summary>
        /// The graph teardown and Clear touch objects owned by the UI thread, so they run only on
        /// the dispatcher thread; the event handlers are detached on any thread. Any failure is
        /// logged and not rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                if (Application.Current != null && Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
                    RemoveGraphModel();

                //unregister from events, sometimes we have registered more then one time!
                ItsGraphVM.NodeCreated -= ItsGraphVM_NodeCreated;
                ItsGraphVM.NodeRemoved -= ItsGraphVM_NodeRemoved;
                ItsGraphVM.PortAdded -= ItsGraphVM_PortAdded;
                ItsGraphVM.PortRemoved -= ItsGraphVM_PortRemoved;
                ItsGraphVM.EdgeCreated -= ItsGraphVM_EdgeCreated;
                ItsGraphVM.EdgeRemoved -= ItsGraphVM_EdgeRemoved;

                // Clear is only reached with an attached control; without one there is nothing on
                // the canvas to release.
                if (Application.Current != null && Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread && this.ItsGraphControl != null)
                    Clear();
            }
            catch (Exception exp)
            {
                Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, exp.ToString());
            }
        }

        private delegate void ClearDelegate();

        /// <summary>
        /// Releases the control. When called off the UI thread it queues itself on the dispatcher
        /// and returns, so the work always happens on the UI thread. It clears highlights and input
        /// modes, detaches the selection handlers and unregisters every layout mapper before
        /// dropping the control reference.
        /// </summary>
        private void Clear()
        {
            // memory leak
            if (Application.Current != null)
            {
                if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
                {
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ClearDelegate(Clear));
                    return;
                }

                if (ItsGraphControl == null)
                    return;
                ItsGraphControl.HighlightPaintManager.ClearHighlights();
                ItsGraphControl.InputModes.Clear();
                ItsGraphControl.Selection.ItemSelected -= Selection_ItemSelected;
                ItsGraphControl.Selection.ItemDeselected -= Selection_ItemSelected;
                // Removes every mapper the constructor registered, using the keys it recorded.
                foreach (var layoutMapper in LayoutMappers)
                    ItsGraphVM.MapperRegistry.RemoveMapper(layoutMapper);
                ItsGraphControl = null;
            }
        }

        #endregion

        #region events mit mapping

        /// <summary>
        /// Drops the icon entry and both tag mappings of a removed node. Nodes without a
        /// ModelItemTag are ignored.
        /// </summary>
        private void ItsGraphVM_NodeRemoved(object source, ItemEventArgs<INode> evt)
        {
            var node = evt.Item;
            if (node == null)
                return;
            var itemTag = node.Tag as ModelItemTag;
            if (itemTag == null)
                return;
            if (itemTag.ItsElement != null && IconsInGraph.ContainsKey(itemTag.ItsElement))
            {
                IconsInGraph.Remove(itemTag.ItsElement);
            }
            NodeTagOwnerMapping.RemoveValue(itemTag);
            NodeTagMapping.RemoveValue(node);
        }

        /// <summary>
        /// Records both directions of the tag mapping for a new node that carries a ModelItemTag;
        /// other nodes are not mapped.
        /// </summary>
        private void ItsGraphVM_NodeCreated(object source, ItemEventArgs<INode> evt)
        {
            var itemTag = evt.Item.Tag as ModelItemTag;
            if (itemTag == null)
                return;
            NodeTagMapping[evt.Item] = itemTag;
            NodeTagOwnerMapping[itemTag] = evt.Item;
        }

        /// <summary>
        /// The forward mapping of the port is removed even when it has no ModelItemTag; the reverse
        /// one only when it has.
        /// </summary>
        private void ItsGraphVM_PortRemoved(object source, ItemEventArgs<IPort> evt)
        {
            var itemTag = evt.Item.Tag as ModelItemTag;
            if (itemTag != null)
                PortTagOwnerMapping.RemoveValue(itemTag);
            PortTagMapping.RemoveValue(evt.Item);
        }

        private void ItsGraphVM_PortAdded(object source, ItemEventArgs<IPort> evt)
        {
            var itemTag = evt.Item.Tag as ModelItemTag;
            if (itemTag != null)
                UpdatePortMapping(evt.Item, itemTag);
        }

        /// <summary>
        /// Like the node handler, drops the element's icon entry and both tag mappings. Edges
        /// without a ModelItemTag are skipped.
        /// </summary>
        private void ItsGraphVM_EdgeRemoved(object source, ItemEventArgs<IEdge> evt)
        {
            var itemTag = evt.Item.Tag as ModelItemTag;
            if (itemTag == null)
                return;
            if (itemTag.ItsElement != null && IconsInGraph.ContainsKey(itemTag.ItsElement))
            {
                IconsInGraph.Remove(itemTag.ItsElement);
            }
            EdgeTagOwnerMapping.RemoveValue(itemTag);
            EdgeTagMapping.RemoveValue(evt.Item);
        }

        private void ItsGraphVM_EdgeCreated(object source, ItemEventArgs<IEdge> evt)
        {
            var itemTag = evt.Item.Tag as ModelItemTag;
            if (itemTag != null)
                UpdateEdgeMapping(evt.Item, itemTag);
        }

        /// <summary>
        /// Writes both directions at once, so the forward and reverse maps agree for this node.
        /// </summary>
        public void UpdateNodeMapping(INode node, ModelItemTag itemtag)
        {
            NodeTagMapping[node] = itemtag;
            NodeTagOwnerMapping[itemtag] = node;
        }

        private void UpdatePortMapping(IPort port, ModelItemTag itemtag)
        {
            PortTagMapping[port] = itemtag;
            PortTagOwnerMapping[itemtag] = port;
        }

        public void UpdateEdgeMapping(IEdge edge, ModelItemTag itemtag)
        {
            EdgeTagMapping[edge] = itemtag;
            EdgeTagOwnerMapping[itemtag] = edge;
        }

        #endregion

        #region == Methods ========================================================================

        #region Initialisation, Events

        ICommand initGraphCommand;

        public ICommand InitGraphCommand
        {
            // The command is created on first read and reused afterwards.
            get { return initGraphCommand ?? (initGraphCommand = new RelayCommand<object>(InitGraphModel)); }
        }

        /// <summary>
        /// Entry point for the view's load event. It proceeds only when the event's original source
        /// is a MyGraphBase, then attaches that view's control; any error is both shown in a
        /// message box and logged.
        /// </summary>
        void InitGraphModel(object param)
        {
            var args = param as RoutedEventArgs;
            if (args == null)
                return;
            var graphBase = args.OriginalSource as MyGraphBase;
            if (graphBase == null)
                return;
            try
            {
                InitGraphModel(graphBase.graphControl);
            }
            catch (Exception exception)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + exception.Message);
                Common.Logging.LogException(exception, Common.KnownTracer.NetworkConfigurator);
            }
        }

        /// <summary>
        /// Strips an attached control: it detaches handlers and input modes, removes every canvas
        /// object in the input mode, focus, selection and background groups, and empties the
        /// selection and highlight models. Emptying the background group lets AddBackground add the
        /// image again on the next attach. Nothing happens while no graph is loaded.
        /// </summary>
        public void DisconnectGraphControl()
        {
            if (graphLoaded)
            {
                // disconnect old graphModel
                ItsGraphControl.Selection.ItemSelected -= Selection_ItemSelected;
                ItsGraphControl.Selection.ItemDeselected -= Selection_ItemSelected;
                ItsGraphControl.Mouse2DClicked -= ItsGraphControl_Mouse2DClicked;

                ItsGraphControl.InputModes.Clear();

                // Each group is copied to a list first, because removing a canvas object changes
                // the group being enumerated.
                var inputModeGroupItems = new List<ICanvasObject>();
                inputModeGroupItems.AddRange(ItsGraphControl.InputModeGroup);
                foreach (var objectToRemove in inputModeGroupItems)
                    objectToRemove.Remove();

                var focusGroupItems = new List<ICanvasObject>();
                focusGroupItems.AddRange(ItsGraphControl.FocusGroup);
                foreach (var objectToRemove in focusGroupItems)
                    objectToRemove.Remove();

                ItsGraphControl.SelectionPaintManager.SelectionModel.Clear();
                ItsGraphControl.FocusPaintManager.Enabled = false;

                var selectionGroupItems = new List<ICanvasObject>();
                selectionGroupItems.AddRange(ItsGraphControl.SelectionGroup);
                foreach (var objectToRemove in selectionGroupItems)
                    objectToRemove.Remove();

                var backgroundGroupItems = new List<ICanvasObject>();
                backgroundGroupItems.AddRange(ItsGraphControl.BackgroundGroup);
                foreach (var objectToRemove in backgroundGroupItems)
                    objectToRemove.Remove();

                ItsGraphControl.HighlightPaintManager.SelectionModel.Clear();
            }
        }

        /// <summary>
        /// Attaches a control without the reload shortcut of InitGraphModel. It neither restores an
        /// old highlight model nor applies ZoomFactor and CenterPoint. Exceptions are caught and
        /// shown in a message box.
        /// </summary>
        public void ConnectGraphModel(AutomatableGraphControl graphControl)
        {
            try
            {
                // connect new graphmodel
                ItsGraphControl = graphControl;

                if (this.EdgesInFront)
                {
                    ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
                    ItsGraphControl.GraphModelManager.EdgeLabelGroup.ToFront();
                    ItsGraphControl.GraphModelManager.NodeLabelGroup.ToFront();
                    ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
                }

                ItsGraphControl.Graph = ItsGraphVM;
                ItsGroupedGraph = ItsGraphVM.Get<IGroupedGraph>();
                ItsGroupedGraph.AutoAdjustGroupNodeBounds = AutoAdjustGroupNodeBounds;

                // Get yields the DefaultGraph when the graph exposes one. The undo engine is only
                // switched on here, never off.
                var graph = ItsGraphVM.Get<DefaultGraph>();
                if (graph != null)
                {
                    if (undo)
                        graph.UndoEngineEnabled = undo;
                }
                graphLoaded = true;

                ItsGraphControl.SelectionPaintManager.Enabled = true;

                AddBackground();

                // InitGraphModelDone fires before the selection and click handlers and the viewer
                // mode are attached.
                OnInitGraphModelDone();
                ItsGraphControl.Selection.ItemSelected += Selection_ItemSelected;
                ItsGraphControl.Selection.ItemDeselected += Selection_ItemSelected;
                ItsGraphControl.Mouse2DClicked += ItsGraphControl_Mouse2DClicked;
                ItsGraphControl.InputModes.Add(ViewerInputMode);
            }
            catch (Exception exception)
            {
                DXMessageBox.Show("SwapError {0}", exception.ToString());
            }
        }


        /// <summary>
        /// Attaches ItsGraphVM to a control. With a graph already loaded, it either takes the short
        /// path (same control and SameGraphControlOnReload set), or it detaches the old control
        /// while keeping that control's highlight selection model. That model is then handed to the
        /// new control.
        /// </summary>
        public void InitGraphModel(AutomatableGraphControl graphControl)
        {
            ISelectionModel<IModelItem> oldSelectionModel = null;
            if (graphLoaded)
            {
                if (SameGraphControlOnReload && Equals(ItsGraphControl, graphControl)) // cheap resync
                {
                    if (LayoutAndSaveNewElementsOnReload)
                        LayoutAndSaveNewElements();
                    return;
                }

                // disconnect old graphModel
                ItsGraphControl.InputModes.Clear();
                ItsGraphControl.Selection.ItemSelected -= Selection_ItemSelected;
                ItsGraphControl.Selection.ItemDeselected -= Selection_ItemSelected;
                ItsGraphControl.Mouse2DClicked -= ItsGraphControl_Mouse2DClicked;
                // Kept so the highlights shown on the old control carry over to the new one.
                oldSelectionModel = ItsGraphControl.HighlightPaintManager.SelectionModel;
            }
            // connect new graphmodel
            ItsGraphControl = graphControl;
            ItsGraphControl.FocusPaintManager.Enabled = false;

            if (this.EdgesInFront)
            {
                ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
                ItsGraphControl.GraphModelManager.EdgeLabelGroup.ToFront();
                ItsGraphControl.GraphModelManager.NodeLabelGroup.ToFront();
                ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
            }

            ItsGraphControl.Graph = ItsGraphVM;
            ItsGroupedGraph = ItsGraphVM.Get<IGroupedGraph>();
            ItsGroupedGraph.AutoAdjustGroupNodeBounds = this.AutoAdjustGroupNodeBounds;
            var graph = ItsGraphVM.Get<DefaultGraph>();
            if (graph != null)
            {
                if (undo)
                    graph.UndoEngineEnabled = undo;
            }
            // Without this step the new control would start with its own empty highlight model.
            if (oldSelectionModel != null)
                ItsGraphControl.HighlightPaintManager.SelectionModel = oldSelectionModel;
            graphLoaded = true;

            //added for not having gaps in the visual display
            ItsGraphControl.SelectionPaintManager.Enabled = true;

            AddBackground();

            OnInitGraphModelDone();
            ItsGraphControl.Selection.ItemSelected += Selection_ItemSelected;
            ItsGraphControl.Selection.ItemDeselected += Selection_ItemSelected;
            ItsGraphControl.Mouse2DClicked += ItsGraphControl_Mouse2DClicked;
            ItsGraphControl.InputModes.Add(ViewerInputMode);
            // Applied last, once the control holds the graph, so that a null ZoomFactor fits the
            // bounds of the loaded items.
            UpdateZoomFactorInGraph();
            UpdateCenterPointInGraph();
        }

        /// <summary>
        /// Marks the graph as not loaded, so the next InitGraphModel attaches from scratch and
        /// leaves the old control alone.
        /// </summary>
        public void RemoveGraphView()
        {
            graphLoaded = false;
            if (ItsGraphControl != null)
            {
                ItsGraphControl.InputModes.Clear();
                ItsGraphControl = null;
            }
        }

        #region Commands

        #region ZoomInCommand

        private ICommand zoomInCommand;

        public ICommand ZoomInCommand
        {
            get { return zoomInCommand ?? (zoomInCommand = new RelayCommand(ZoomInExecute)); }
        }

        /// <summary>
        /// One step of the control's mouse-wheel zoom. ZoomOutExecute divides by the same factor,
        /// so one step in followed by one step out returns to the start.
        /// </summary>
        private void ZoomInExecute()
        {
            if (ItsGraphControl != null)
                ItsGraphControl.Zoom *= ItsGraphControl.MouseWheelZoomFactor;
        }

        #endregion

        #region ZoomOutCommand

        private ICommand zoomOutCommand;

        public ICommand ZoomOutCommand
        {
            get { return zoomOutCommand ?? (zoomOutCommand = new RelayCommand(ZoomOutExecute)); }
        }

        private void ZoomOutExecute()
        {
            if (ItsGraphControl != null)
                ItsGraphControl.Zoom /= ItsGraphControl.MouseWheelZoomFactor;
        }

        #endregion

        #region FitCommand

        private ICommand fitCommand;

        public ICommand FitCommand
        {
            get { return fitCommand ?? (fitCommand = new RelayCommand(FitExecute)); }
        }

        /// <summary>
        /// Fits the graph with a top inset that leaves room for the legend: 25 units per legend
        /// entry, so three entries give an inset of 75.
        /// </summary>
        private void FitExecute()
        {
            if (ItsGraphControl != null)
            {
                var moveGraphHeight = (LegendList.Count) * 25;
                ItsGraphControl.FitGraphBounds(new InsetsD(0, moveGraphHeight, 0, 0));
            }
        }

        #endregion

        #region Rerender

        private ICommand rerenderCommand;

        public ICommand RerenderCommand
        {
            get { return rerenderCommand ?? (rerenderCommand = new RelayCommand(RerenderCommandExecute)); }
        }

        /// <summary>
        /// Flags every tagged node and edge for re-rendering so their styles are rebuilt. For
        /// network nodes it also empties both LsrPoints test lists.
        /// </summary>
        private void RerenderCommandExecute()
        {
            // set rerender flag to get a new layerStyle
            foreach (var node in ItsGraphVM.Nodes)
            {
                var modelItemTag = node.Tag as ModelItemTag;
                if (modelItemTag != null)
                    modelItemTag.ReRenderElement = true;
                var nodeTag = node.Tag as NetworkNodeTag;
                if (nodeTag != null)
                {
                    nodeTag.LsrPointsTest.Clear();
                    nodeTag.LsrPointsFollowMeTest.Clear();
                }
            }
            foreach (var edge in ItsGraphVM.Edges)
            {
                var linkTag = edge.Tag as ModelItemTag;
                if (linkTag != null)
                    linkTag.ReRenderElement = true;
            }
        }
        #endregion

        #region SelectionModeCommand

        private ICommand selectionModeCommand;

        public ICommand SelectionModeCommand
        {
            get { return selectionModeCommand ?? (selectionModeCommand = new RelayCommand<object>(param => SelectionModeChanged())); }
            set { selectionModeCommand = value; }
        }

        /// <summary>
        /// Switches to marquee selection of nodes. Panning and focus are off, and the editor mode
        /// is limited to moving and selecting nodes.
        /// </summary>
        private void SelectionModeChanged()
        {
            ViewerInputMode.MarqueeSelectionInputMode.Enabled = true;
            ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.Node;
            ViewerInputMode.MoveViewportInputMode.Enabled = false;
            ViewerInputMode.FocusableItems = GraphItemTypes.None;
            EditorInputMode.EdgeCreationAllowed = false;
            EditorInputMode.MovableItems = GraphItemTypes.Node;
            EditorInputMode.ClickableItems = GraphItemTypes.None;
            EditorInputMode.SelectableItems = GraphItemTypes.Node;
        }
        #endregion

        #region ViewModeCommand

        private ICommand viewModeCommand;

        public ICommand ViewModeCommand
        {
            get { return viewModeCommand ?? (viewModeCommand = new RelayCommand<object>(param => ViewModeCommandExecute())); }
            set { viewModeCommand = value; }
        }
        /// <summary>
        /// Runs the layout's ActionBeforeLayoutCommand first, then restores panning and lets nodes,
        /// labels and ports be moved and selected. ItsGraphControl is used without a null check, so
        /// a control must be attached.
        /// </summary>
        private void ViewModeCommandExecute()
        {
            if (MyLayout.ActionBeforeLayoutCommand != null)
                MyLayout.ActionBeforeLayoutCommand.Execute(null);

            ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            ViewerInputMode.MoveViewportInputMode.Enabled = true;
            EditorInputMode.EdgeCreationAllowed = false;
            EditorInputMode.MovableItems = GraphItemTypes.Node | GraphItemTypes.Label | GraphItemTypes.Port;
            EditorInputMode.ClickableItems = GraphItemTypes.None;
            EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Label | GraphItemTypes.Port;
            ItsGraphControl.SelectionPaintManager.Enabled = true;

        }
        #endregion

        #region EditModeCommand

        private ICommand editModeCommand;

        public ICommand EditModeCommand
        {
            get { return editModeCommand ?? (editModeCommand = new RelayCommand<object>(param => EditModeCommandExecute())); }
            set { editModeCommand = value; }
        }
        private void EditModeCommandExecute()
        {
        }

        #endregion

        #region Events

        private void OnGraphSelectionChanged(ItemEventArgs<IModelItem> evt)
        {
            if (GraphSelectionChanged != null)
			{
                GraphSelectionChanged(this, evt);
			}
        }

        private void OnInitGraphModelDone()
        {
            var handler = InitGraphModelDone;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Serves both ItemSelected and ItemDeselected. In view mode with base selection on, it
        /// turns panning off whenever the selection is non-empty and back on once the last item is
        /// deselected. The selection event is forwarded afterwards, and exceptions are logged.
        /// </summary>
        void Selection_ItemSelected(object source, ItemEventArgs<IModelItem> evt)
        {
            try
            {
                if (BaseSelectionEnabled && ViewIsChecked)
                {
                    // blocking MoveViewportInputMode if a node is selected
                    if (ItsGraphControl.Selection.Count == 0)
                        ViewerInputMode.MoveViewportInputMode.Enabled = true;
                    else
                        ViewerInputMode.MoveViewportInputMode.Enabled = false;
                }
                OnGraphSelectionChanged(evt);

            }
            catch (Exception exp)
            {
                Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "Selection_ItemSelected error: {0}", exp.ToString());
            }

        }

        void ItsGraphControl_Mouse2DClicked(object sender, Mouse2DEventArgs me)
        {
            if (GraphClickCommand != null)
                GraphClickCommand.Execute(null);
        }

        #endregion

        #region The Input & Display Models and other Graph Configurations

        /// <summary>
        /// Default look for new items: white shiny nodes of 100 by 100 with invisible ports, black
        /// solid edges with small circle arrows at both ends, and Arial labels. Group labels use a
        /// black size-10 face, which needs ItsGroupedGraph to be set already.
        /// </summary>
        protected virtual void InitDefaultStyles()
        {
            ItsGraphVM.NodeDefaults.Style = new ShinyPlateNodeStyle(Brushes.White);
            ItsGraphVM.NodeDefaults.Ports.Style = new InvisiblePortStyle();
            ItsGraphVM.NodeDefaults.Size = new SizeD(100, 100);
            // Ports stay on a node even when no edge uses them any more.
            ItsGraphVM.NodeDefaults.Ports.AutoCleanup = false;
            PolylineEdgeStyle edgeStyle = new PolylineEdgeStyle(new Pen(Brushes.Black, 1) { DashStyle = DashStyles.Solid })
            {
                TargetArrow = DefaultArrow.Create(ArrowType.Circle, yWorks.Canvas.Drawing.Pens.Black, Brushes.Black, 2),
                SourceArrow = DefaultArrow.Create(ArrowType.Circle, yWorks.Canvas.Drawing.Pens.Black, Brushes.Black, 2),
            };

            ItsGraphVM.EdgeDefaults.Style = edgeStyle;
            ILabelStyle simpleLabelStyle = new SimpleLabelStyle(new Typeface("Arial"), 8, Brushes.White);
            ItsGraphVM.EdgeDefaults.Labels.Style = simpleLabelStyle;

            ItsGraphVM.NodeDefaults.Labels.Style = simpleLabelStyle;
            ItsGroupedGraph.GroupNodeDefaults.Labels.Style = new SimpleLabelStyle(new Typeface("Arial"), 10, Brushes.Black);

            PortLabelStyle = new NetworkLabelStyle(new SimpleLabelStyle(new Typeface("Arial"), 8, Brushes.Black));
        }

        /// <summary>
        /// Both modes hover over every item type and share InputModeOnHoveredItemChanged, so
        /// tooltips behave alike in either mode. The method is virtual and runs from the
        /// constructor.
        /// </summary>
        protected virtual void CreateInputModes()
        {
            ViewerInputMode = new GraphViewerInputMode
            {
                ItemHoverInputMode = { HoverItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Port | GraphItemTypes.Label | GraphItemTypes.Bend }
            };
            ViewerInputMode.ItemHoverInputMode.HoveredItemChanged += InputModeOnHoveredItemChanged;

            EditorInputMode = new MyGraphEditorInputMode
            {
                ItemHoverInputMode = { HoverItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Port | GraphItemTypes.Label | GraphItemTypes.Bend }
            };
            EditorInputMode.ItemHoverInputMode.HoveredItemChanged += InputModeOnHoveredItemChanged;
        }

        /// <summary>
        /// Replaces the tooltip on each hover change. The previous tooltip is removed first; a new
        /// visual is then requested from the item's ModelItemTag, but only when the tag's
        /// ShowToolTip is set. Returns early without a control or a tag.
        /// </summary>
        protected void InputModeOnHoveredItemChanged(object sender, HoveredItemChangedEventArgs args)
        {
            if (toolTip != null)
            {
                toolTip.Remove();
                toolTip = null;
            }

            if (ItsGraphControl == null)
                return;
            var modelItem = args.Item;
            var tag = modelItem?.Tag as ModelItemTag;
            if (ItsGraphControl == null || tag == null || !tag.ShowToolTip)
                return;

            if (modelItem is ILabel)
            {
                var label = modelItem as ILabel;
                // For labels whose tag asks for it, the tooltip is requested for the label's owner
                // instead of the label.
                if (tag.ShowLabelToolTipFromOwner)
                    modelItem = label.Owner; // Show tooltips for owners
            }

            var toolTipVisual = tag.GetToolTip(ItsGraphControl, modelItem);
            if (toolTipVisual != null)
            {
                // The tooltip goes into the input mode group, which DisconnectGraphControl
                // empties.
                toolTip = ItsGraphControl.Add(toolTipVisual, 
                                              CanvasObjectDescriptor.Visual,
                                              ItsGraphControl.InputModeGroup);
            }
        }

        /// <summary>
        /// Starting interaction. The viewer pans and selects nodes, with clicks and context menus
        /// off. The editor cannot create nodes, edges or bends, has keyboard, panning, group
        /// resizing and marquee off, moves only nodes, and selects nodes and edges.
        /// </summary>
        private void ConfigureInteraction()
        {
            ViewerInputMode.ClickInputMode.Enabled = false;
            ViewerInputMode.ContextMenuInputMode.Enabled = false;
            ViewerInputMode.MoveViewportInputMode.Enabled = true;
            ViewerInputMode.SelectableItems = GraphItemTypes.Node;

            EditorInputMode.NodeCreationAllowed = false;
            EditorInputMode.EdgeCreationAllowed = false;
            EditorInputMode.BendCreationAllowed = false;
            EditorInputMode.KeyboardInputMode.Enabled = false;
            EditorInputMode.MoveViewportInputMode.Enabled = false;
            EditorInputMode.AdjustGroupNodeSizeAllowed = false;
            EditorInputMode.MarqueeSelectionInputMode.Enabled = false;

            EditorInputMode.MovableItems = GraphItemTypes.Node;
            EditorInputMode.ClickableItems = GraphItemTypes.None;
            EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Edge;
            EditorInputMode.MarqueeSelectableItems = GraphItemTypes.None;
        }
        #endregion

        #region layout network

        /// <summary>
        /// Forwards to MyLayout with its own third argument fixed to false and passes the fit
        /// choice through FitGraphBoundsAfterLayout instead. RerenderGraphAfterLayout is set after
        /// the call returns. Without a layout object nothing happens.
        /// </summary>
        public void DoCustomLayoutNetwork(ILayouter layout, int animationTime = 200, bool fitsGraphBounds = true)
        {
            if (MyLayout != null)
            {
                MyLayout.FitGraphBoundsAfterLayout = fitsGraphBounds;
                MyLayout.DoCustomLayoutNetwork(layout, animationTime, false);
                MyLayout.RerenderGraphAfterLayout = true;
            }
        }
        #endregion

        #region DrawDefaultViewCommand

        private ICommand drawDefaultViewCommand;

        public ICommand DrawDefaultViewCommand
        {
            get { return drawDefaultViewCommand ?? (drawDefaultViewCommand = new RelayCommand(() => DrawDefaultView())); }
        }

        /// <summary>
        /// With a stored default layout, this takes its name, flags all items for re-rendering,
        /// restores the stored positions, fits the view and optionally lays out elements missing
        /// from the store. Without a default layout, MyLayout runs its own full layout.
        /// </summary>
        public void DrawDefaultView(bool layoutAndSaveNewElements = true)
        {
            if (MyLayout.ActionBeforeLayoutCommand != null)
                MyLayout.ActionBeforeLayoutCommand.Execute(null);

            string layoutName;
            if (GraphsLayoutService.GetDefaultLayout(out layoutName))
            {
                LayoutName = layoutName;
                RerenderCommandExecute();
                Redrawgraph();
                FitCommand.Execute(null);
                if (layoutAndSaveNewElements)
                    LayoutAndSaveNewElements();
            }
            else
            {
                MyLayout.DoItsLayoutNetwork(100, true);
            }
        }
        #endregion

        #region background with Image

        /// <summary>
        /// Forwarded to the image visual and followed by a redraw. SetBackground sets it true after
        /// a successful load and false otherwise.
        /// </summary>
        public bool BackgroundVisible
        {
            get { return backgroundVisible; }
            set
            {
                backgroundVisible = value;
                ImageVisualCreator.BackgroundVisible = BackgroundVisible;
                if (ItsGraphControl != null)
                    ItsGraphControl.Invalidate();
                OnPropertyChanged("BackgroundVisible");
            }
        }

        #region ToggleBackground

        private ICommand toggleBackgroundCommand;

        public ICommand ToggleBackgroundCommand
        {
            // CanExecute follows ToggleBackgroundButtonEnabled, so the command is only available
            // once an image has been loaded into the visual.
            get { return toggleBackgroundCommand ?? (toggleBackgroundCommand = new RelayCommand(ToggleBackground, () => ToggleBackgroundButtonEnabled)); }
        }

        public bool ToggleBackgroundButtonEnabled
        {
            get { return ImageVisualCreator.IsBackgroundLoaded; }
        }

        private void ToggleBackground()
        {
            BackgroundVisible = !BackgroundVisible;
        }
        #endregion

        #endregion

        #region LayoutMenuCommandsExecute
        public event EventHandler LayoutEvent;

        #region LayoutGraphCommand

        ICommand layoutGraphCommand;

        public ICommand LayoutGraphCommand
        {
            get { return layoutGraphCommand ?? (layoutGraphCommand = new RelayCommand(LayoutGraphCommandExecute)); }
        }

        /// <summary>
        /// Only raises LayoutEvent; the layout itself is left to the subscribers.
        /// </summary>
        void LayoutGraphCommandExecute()
        {
            var handler = LayoutEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion
        #endregion

        #region Update...InGraph

        /// <summary>
        /// A set ZoomFactor is applied directly, while null fits the graph bounds instead. Without
        /// a control nothing happens, and InitGraphModel calls this again after attaching.
        /// </summary>
        public void UpdateZoomFactorInGraph()
        {
            if (ItsGraphControl == null)
                return;
            if (ZoomFactor.HasValue)
            {
                ItsGraphControl.Zoom = ZoomFactor.Value;
            }
            else
                ItsGraphControl.FitGraphBounds();
        }

        /// <summary>
        /// The nullable point is converted to the control's PointD type.
        /// </summary>
        private void UpdateCenterPointInGraph()
        {
            if (ItsGraphControl == null)
                return;
            if (CenterPoint.HasValue)
                ItsGraphControl.Center = (PointD)CenterPoint.Value;
        }


		#endregion

		#region Save&ReDraw

		protected BELROBEX.GUIModel.GraphLayoutInfo GetLayoutInfo()
		{
			var layoutInfo = new BELROBEX.GUIModel.GraphLayoutInfo();
			FillLayoutInfo(layoutInfo);
			return layoutInfo;
		}

		/// <summary>
		/// Gathers the background settings, the position and size of every node, and the path of
		/// every edge. Group nodes are keyed by their group element's ElementId and store opacity;
		/// other tagged nodes are keyed by ElementDatabaseId. Only the first item seen for a key is
		/// kept. Node size is stored as a Point holding width and height.
		/// </summary>
		protected virtual void FillLayoutInfo(BELROBEX.GUIModel.GraphLayoutInfo graphLayoutInfo)
		{
			graphLayoutInfo.BackgroundBytes = CurrentBackgroundImageByteArray;
			graphLayoutInfo.BackgroundScale = BackgroundScale;
			graphLayoutInfo.BackgroundOpacity = BackgroundOpacity;

			foreach (var node in ItsGraphVM.Nodes)
			{
				var groupNode = node.Tag as GroupNodeTag;
				if (groupNode != null)
				{
					var group = groupNode.ItsGroupNode;
					if (group != null && !graphLayoutInfo.GroupData.ContainsKey(group.ElementId))
					{
						graphLayoutInfo.GroupData.Add(group.ElementId, new BELROBEX.GUIModel.GraphLayoutInfo.GroupLayoutData() { Position = new Point(node.Layout.X, node.Layout.Y), Size = new Size(node.Layout.Width, node.Layout.Height), Opacity = groupNode.Opacity });
					}
				}
				else
				{
					var modelItemTag = node.Tag as ModelItemTag;
					if (modelItemTag != null)
					{
						var element = modelItemTag.ItsElement;
						if (element != null && !graphLayoutInfo.NodeData.ContainsKey(element.ElementDatabaseId))
						{
							graphLayoutInfo.NodeData.Add(element.ElementDatabaseId, new BELROBEX.GUIModel.GraphLayoutInfo.NodeLayoutData() { Position = new Point(node.Layout.X, node.Layout.Y), Size = new Point(node.Layout.Width, node.Layout.Height) });
						}
					}
				}
			}

			// Each link's list runs source port, bends, target port. An edge without bends gives
			// two points and one with two bends gives four; RedrawLinks reads them back in the
			// same order.
			foreach (var edge in ItsGraphVM.Edges)
			{
				var linkTag = edge.Tag as ModelItemTag;
				if (linkTag?.ItsElement == null)
					continue;
				// Several edges can share one link element; only the first one found is saved.
				if (graphLayoutInfo.LinkBendPoints.ContainsKey(linkTag.ItsElement.ElementId))
					continue;

				var bendPositions = new List<Point>();
				var sourcePosition = new Point(edge.SourcePort.Location.X, edge.SourcePort.Location.Y);
				bendPositions.Add(sourcePosition);
				foreach (var bend in edge.Bends)
				{
					var bendPosition = new Point(bend.Location.X, bend.Location.Y);
					bendPositions.Add(bendPosition);
				}
				var targetPosition = new Point(edge.TargetPort.Location.X, edge.TargetPort.Location.Y);
				bendPositions.Add(targetPosition);
				graphLayoutInfo.LinkBendPoints.Add(linkTag.ItsElement.ElementId, bendPositions);
			}
		}

		/// <summary>
		/// Saves under LayoutName and makes it the default when asked, or when no default exists
		/// yet. Returns false without a model, with a blank name, or when the service rejects the
		/// save.
		/// </summary>
		public bool SaveView(bool setAsDefaultLayout)
		{
			if (Statics.ItsIModelIsNull || string.IsNullOrWhiteSpace(LayoutName))
			{
				return false;
			}

			var layoutInfo = GetLayoutInfo();
			if (!GraphsLayoutService.SaveLayout(LayoutName, layoutInfo, true))
				return false;
			if (setAsDefaultLayout || !GraphsLayoutService.HasDefaultLayout())
				GraphsLayoutService.SetDefaultLayout(LayoutName, true);
			return true;
		}
		#endregion


		#region fold/unfold Groups

		/// <summary>
		/// Group style without folding: a sea-green panel whose 18-unit top inset leaves room for
		/// the label. The label text is right-aligned and stretched along the north edge. Returns
		/// early when no grouped graph is available.
		/// </summary>
		void ConfigureGroupNodeStyles()
        {
            if (ItsGroupedGraph == null)
                return;

            var resizableGroupColor = Colors.SeaGreen;
            ItsGroupedGraph.GroupNodeDefaults.Style =
                  new PanelNodeStyle(resizableGroupColor)
                  {
                      Insets = new InsetsD(5, 18, 5, 5),
                      LabelInsetsColor = resizableGroupColor
                  };

            // attach the default label style to the labels
            var labelStyle = new SimpleLabelStyle
            {
                TypefaceFormat = new TypefaceFormat
                {
                    TextAlignment = TextAlignment.Right
                }
            };

            ItsGroupedGraph.GroupNodeDefaults.Labels.Style = labelStyle;

            ItsGroupedGraph.GroupNodeDefaults.Labels.LabelModelParameter = InteriorStretchLabelModel.North;
        }

		/// <summary>
		/// With folding, group nodes get a transparent rounded rectangle with a zero-width
		/// transparent pen, so only their contents show.
		/// </summary>
		void WrapGroupNodeStyles()
		{
			var graph = ItsGraphVM.GetFoldedGraph();
			if (graph == null)
				return;
			ItsFoldedgraph = graph;
			groupNodeStyle =
				  new ShapeNodeStyle(ShapeNodeShape.RoundRectangle, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Transparent, 0d),
									 System.Windows.Media.Brushes.Transparent);

			graph.GroupedGraph.GroupNodeDefaults.Style = groupNodeStyle;
		}

		/// <summary>
		/// Runs after manager is created and before the constructor asks it for a managed view. It
		/// sets the initial size of dummy nodes to 20 by 20 and merges multiple dummy edges between
		/// the same nodes.
		/// </summary>
		void InitializeFoldingManager()
		{

			// Create converters to configure how dummy nodes and edges are
			// represented in the master graph.

			// Use the default dummy node converter with a larger size so that there is place for bend markers to appear at dummy nodes
			var dummyNodeConverter = new DefaultDummyNodeConverter();
			dummyNodeConverter.InitialSize = new System.Nullable<yWorks.Canvas.Geometry.Structs.SizeD>(new yWorks.Canvas.Geometry.Structs.SizeD(20, 20));
			manager.DummyNodeConverter = dummyNodeConverter;
			// Merge multiple edges between master graph node
			var mergingDummyEdgeConverter = new MergingDummyEdgeConverter();
			manager.DummyEdgeConverter = mergingDummyEdgeConverter;
			manager.DummyEdgeConverter = mergingDummyEdgeConverter;
		}
		#endregion fold/unfold Groups

		#region Dictionary Updates
		#region OwnTaggedElementsInGraph

		/// <summary>
		/// Adds an edge for a configured link with a LinkAddress. When both end ports are already
		/// mapped, the edge joins those ports; otherwise it joins the end nodes, which must both be
		/// mapped. Returns false for an already mapped link, missing ports or nodes, an unknown
		/// type, or any other address type.
		/// </summary>
		protected virtual bool CreateLinkInGraph(BELROBEX.GUIModel.ConfiguredLink link)
		{
			if (ElementsInGraph.ContainsKey(link))
				return false;

			var linkNeedsPorts = false;
			if (link.ElementAddress is BELROBEX.Common.LinkAddress)
			{
				if (link.SourcePort == null || link.TargetPort == null)
				{
					Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "CreatLink ports not found");
					return false;
				}

				if (!ElementsInGraph.ContainsKey(link.SourcePort))
					linkNeedsPorts = true;
				if (!ElementsInGraph.ContainsKey(link.TargetPort))
					linkNeedsPorts = true;

				// The default link tag comes from the type information of the source port, not of
				// the link. The copy gets source and target tags before the edge is created.
				BELROBEX.GUIModel.DllInfo dllInfo = null;
				if (!Statics.ItsIModel.GetDllInfoForType(link.SourcePort.ElementType, ref dllInfo))
					return false;
				var defaultLinkTag =
					((IDefaultData)dllInfo.GetConfigInfo(InfoFor)).LinkTag.GetCopy(link);

				if (!linkNeedsPorts)
				{
					var SourcePort = ElementsInGraph[link.SourcePort] as IPort;
					var TargetPort = ElementsInGraph[link.TargetPort] as IPort;
					defaultLinkTag.SourceTag = SourcePort?.Tag as ModelItemTag;
					defaultLinkTag.TargetTag = TargetPort?.Tag as ModelItemTag;

					var edge = ItsGraphVM.CreateEdge(SourcePort, TargetPort,
													 defaultLinkTag.DefaultLinkStyle, defaultLinkTag);

					UpdateElementsInGraph(link, edge);
					return true;
				}

				if (link.SourceNode == null || link.TargetNode == null)
					return false;

				if (!ElementsInGraph.ContainsKey(link.SourceNode))
					return false;

				if (!ElementsInGraph.ContainsKey(link.TargetNode))
					return false;

				var sourceNode = ElementsInGraph[link.SourceNode] as INode;
				var targetNode = ElementsInGraph[link.TargetNode] as INode;

				defaultLinkTag.SourceTag = sourceNode?.Tag as ModelItemTag;
				defaultLinkTag.TargetTag = targetNode?.Tag as ModelItemTag;

				var edge2 = ItsGraphVM.CreateEdge(sourceNode, targetNode,
												 defaultLinkTag.DefaultLinkStyle, defaultLinkTag);

				UpdateElementsInGraph(link, edge2);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Measured links are drawn node to node. Each endpoint's grandparent address is looked up
		/// as a measured node, and both nodes must already be in the graph. Returns false on
		/// duplicates, missing nodes or an unknown type.
		/// </summary>
		protected virtual bool CreateMeasuredLinkInGraph(BELROBEX.GUIModel.MeasuredLink link)
		{
			if (ElementsInGraph.ContainsKey(link))
				return false;

			if (link.ElementAddress is BELROBEX.Common.LinkAddress)
			{
				var linkAdd = (BELROBEX.Common.LinkAddress)link.ElementAddress;
				var medSourceNodes = Statics.ItsIModel.ModelGetMeasuredElement<BELROBEX.GUIModel.MeasuredNode>((BELROBEX.Common.Address)linkAdd.FirstEndPoint.ParentAddress.ParentAddress);
				var medTargetNodes = Statics.ItsIModel.ModelGetMeasuredElement<BELROBEX.GUIModel.MeasuredNode>((BELROBEX.Common.Address)linkAdd.SecondEndPoint.ParentAddress.ParentAddress);
				if (medSourceNodes == null || medTargetNodes == null)
				{
					Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Measured nodes not found for dcn link");
					return false;
				}

				if (!ElementsInGraph.ContainsKey(medSourceNodes))
					return false;
				if (!ElementsInGraph.ContainsKey(medTargetNodes))
					return false;

				BELROBEX.GUIModel.DllInfo dllInfo = null;
				if (!Statics.ItsIModel.GetDllInfoForType(medSourceNodes.ElementType, ref dllInfo))
					return false;
				var defaultLinkTag =
					((IDefaultData)dllInfo.GetConfigInfo(InfoFor)).LinkTag.GetCopy(link);

				var sourceNode = ElementsInGraph[medSourceNodes] as INode;
				var targetNode = ElementsInGraph[medTargetNodes] as INode;

				defaultLinkTag.SourceTag = sourceNode?.Tag as ModelItemTag;
				defaultLinkTag.TargetTag = targetNode?.Tag as ModelItemTag;

				var edge = ItsGraphVM.CreateEdge(sourceNode, targetNode,
												 defaultLinkTag.DefaultLinkStyle, defaultLinkTag);

				UpdateElementsInGraph(link, edge);
				return true;
			}

			return false;
		}

        /// <summary>
        /// Unmaps the link before removing its edge. A mapped item that is not an edge is left
        /// alone, and false is returned.
        /// </summary>
        protected virtual bool DeleteLinkInGraph(BELROBEX.GuiRD.IElement link)
        {
            if (!ElementsInGraph.ContainsKey(link))
                return false;
            var edge = ElementsInGraph[link] as IEdge;
            if (edge != null)
            {
                UpdateElementsInGraph(link, null);
                ItsGraphVM.Remove(edge);
                return true;
            }
            return false;
        }

		/// <summary>
		/// Creates a model for the node store element with the right size and location.
		/// </summary>
		/// <param name="node"></param>
		protected virtual bool CreateNodeInGraph(BELROBEX.GuiRD.IElement node)
			{

				// Duplicates return false. The node gets its type's default size and style and is
				// placed at x = 0 on the current yCreateNode row, which then moves down by 20.
				if (ElementsInGraph.ContainsKey(node))
					return false;

				BELROBEX.GUIModel.DllInfo dllInfo = null;
				if (!Statics.ItsIModel.GetDllInfoForType(node.ElementType, ref dllInfo))
					return false;
				var defaultTag =
					((IDefaultData)dllInfo.GetConfigInfo(InfoFor)).NodeTag;
				var newTag = defaultTag.GetCopy(node);

				var size = defaultTag.DefaultNodeStyle.NodeSize;
				var groupNode = ItsGraphVM.CreateNode(new RectD(0, yCreateNode, size.Width, size.Height), defaultTag.DefaultNodeStyle.ItsStyle, newTag);

				yCreateNode += 20;

				UpdateElementsInGraph(node, groupNode);

				return true;
			}

		/// <summary>
		/// A card now gets its own node in the graph, not longer integrated in the node.
		/// </summary>
		/// <param name="card"></param>
		protected virtual bool CreateCardInGraph(BELROBEX.GuiRD.IElement card)
		{

			// The card's default tag depends on whether the slot container of its parent node is
			// high capacity. Every card is created at -300, -220 and left for a layout to place.
			if (ElementsInGraph.ContainsKey(card))
				return false;

			BELROBEX.GUIModel.DllInfo dllInfo = null;
			if (!Statics.ItsIModel.GetDllInfoForType(card.ElementType, ref dllInfo))
				return false;
			var slotContainer = card.Parent as BELROBEX.GUIModel.ConfiguredNode;
			var highCapacity = slotContainer != null && slotContainer.SlotContainer.IsHighCapacityNode;
			var defaultTag =
				((IDefaultData)dllInfo.GetConfigInfo(InfoFor, highCapacity)).CardTag;
			var newTag = defaultTag.GetCopy(card);

			var size = defaultTag.DefaultNodeStyle.NodeSize;
			var groupNode = ItsGraphVM.CreateNode(new RectD(-300, -220, size.Width, size.Height), defaultTag.DefaultNodeStyle.ItsStyle, newTag);

			UpdateElementsInGraph(card, groupNode);

			return true;
		}

		protected virtual bool DeleteNodeInGraph(BELROBEX.GuiRD.IElement node)
		{

			// Before the node is removed, every port and every edge at it that carries a
			// ModelItemTag is unmapped, so no dictionary entry points to an item about to
			// disappear. Ports are collected first and removed after the edge pass.
			if (!ElementsInGraph.ContainsKey(node))
				return false;

			var groupNode = ElementsInGraph[node] as INode;
			if (groupNode == null)
				return false;
			// fixes CrossThreadException, because an event iteration is running
			if (MyLayout.ActionBeforeLayoutCommand != null)
				MyLayout.ActionBeforeLayoutCommand.Execute(null);

			var portsInNode = new List<IPort>();
			foreach (IPort port in ((IPortOwner)groupNode).Ports)
			{
				var portTag = port.Tag as ModelItemTag;
				if (portTag != null)
				{
					UpdateElementsInGraph(portTag.ItsElement, null);
				}

				portsInNode.Add(port);
			}

			foreach (var edge in itsGraphVM.EdgesAt((IPortOwner)groupNode))
			{
				var linkTag = edge.Tag as ModelItemTag;
				if (linkTag != null)
				{
					UpdateElementsInGraph(linkTag.ItsElement, null);
				}
			}

			foreach (var port in portsInNode)
				ItsGraphVM.Remove(port);

			// Steps the row back by 20 only when the result stays at or above zero; from the
			// starting -100 it stays where it is.
			if (yCreateNode >= 20)
				yCreateNode -= 20;
			UpdateElementsInGraph(node, null);
			ItsGraphVM.Remove(groupNode);
			return true;
		}

		protected virtual bool DeleteNodeInGraph(BELROBEX.GUIModel.ConfiguredCard card)
		{

			// Unlike the general overload, the card's ports and edges are not unmapped before the
			// card is removed.
			if (!ElementsInGraph.ContainsKey(card))
				return false;

			var groupNode = ElementsInGraph[card] as INode;
			if (groupNode != null)
			{
				UpdateElementsInGraph(card, null);
				ItsGraphVM.Remove(groupNode);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Return all links between the two nodes of the given pair.
		/// </summary>
		/// <param name="elementPair">The pair of nodes.</param>
		/// <returns></returns>
		private List<BELROBEX.GuiRD.IElement> LinkEdgeBetween(ElementPair elementPair)
        {
            // Collects the distinct link elements of edges that join the pair's two nodes. It
            // scans the edges at each node in turn and compares the owner tags at both ends with
            // the other node's tag. Returns an empty list when either node is unmapped, is not a
            // node, or lacks a DefaultElementTag.
            List < BELROBEX.GuiRD.IElement > linkEdge = new List<BELROBEX.GuiRD.IElement>();
            if(!ElementsInGraph.ContainsKey(elementPair.First))
                return linkEdge;
            if (!ElementsInGraph.ContainsKey(elementPair.Second))
                return linkEdge;

            INode nodeView_1 = ElementsInGraph[elementPair.First] as INode;
            INode nodeView_2 = ElementsInGraph[elementPair.Second] as INode;

            if (nodeView_1 == null || nodeView_2 == null)
                return linkEdge;

            var tag1 = nodeView_1.Tag as DefaultElementTag;
            var tag2 = nodeView_2.Tag as DefaultElementTag;

            if (tag1 == null || tag2 == null)
                return linkEdge;

            var callnodePortsEdges = ItsGraphVM.EdgesAt(nodeView_1);

            foreach (var link in callnodePortsEdges)
            {
                var tagS = link.SourcePort.Owner.Tag as DefaultElementTag;
                var tagT = link.TargetPort.Owner.Tag as DefaultElementTag;
                if ((tagS != null && tagS.Equals(tag2)) || (tagT != null && tagT.Equals(tag2)))
                {
                    var defaultLinkTag = link.Tag as DefaultLinkTag;
                    if ((defaultLinkTag != null) && (!linkEdge.Contains(defaultLinkTag.ItsElement)))
                    {
                        linkEdge.Add(defaultLinkTag.ItsElement);
                    }
                }
             }
            ////now check the other way around
            var callnodePortsEdges2 = ItsGraphVM.EdgesAt(nodeView_2);
            foreach (var link in callnodePortsEdges2)
            {
                var tagS = link.SourcePort.Owner.Tag as DefaultElementTag;
                var tagT = link.TargetPort.Owner.Tag as DefaultElementTag;
                if ((tagS != null && tagS.Equals(tag1)) || (tagT != null && tagT.Equals(tag1)))
                {
                    var defaultLinkTag = link.Tag as DefaultLinkTag;
                    if ((defaultLinkTag != null) && (!linkEdge.Contains(defaultLinkTag.ItsElement)))
                    {
                        linkEdge.Add(defaultLinkTag.ItsElement);
                    }
                }
            }

            return linkEdge;
        }

		/// <summary>
		/// Creates a dedicated edge for one connection along one link, keyed by the (link,
		/// connection) pair and kept out of ElementsInGraph. The edge joins the nodes that own the
		/// link's end ports. Returns false when the pair exists or when ports, nodes or type
		/// information are missing.
		/// </summary>
		private bool CreateEdgeforConnectionInGraph(BELROBEX.GUIModel.ConfiguredLink link, BELROBEX.GUIModel.Connection conn, ref IEdge linkConnEdge)
		{

			ElementPair elementPair = new ElementPair(link, conn, "");
			if (elementPairInGraph.ContainsKey(elementPair))
				return false;

			if (!(link.ElementAddress is BELROBEX.Common.LinkAddress))
				return false;
			var linkAddr = (BELROBEX.Common.LinkAddress)link.ElementAddress;

			var sourcePort = Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>((BELROBEX.Common.Address)linkAddr.FirstEndPoint);
			var targetPort = Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>((BELROBEX.Common.Address)linkAddr.SecondEndPoint);

			if (sourcePort == null || targetPort == null)
			{
				Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "CreatLink ports not found");
				return false;
			}

			BELROBEX.GUIModel.DllInfo dllInfo = null;
			if (!Statics.ItsIModel.GetDllInfoForType(sourcePort.ElementType, ref dllInfo))
				return false;
			var defaultLinkTag =
				((IDefaultData)dllInfo.GetConfigInfo(InfoFor)).LinkTag.GetCopy(link);

			if (sourcePort.Parent == null || sourcePort.GetNode() == null || targetPort.Parent == null || targetPort.GetNode() == null)
				return false;
			var sourceNodeId = sourcePort.GetNode();
			var targetNodeId = targetPort.GetNode();
			if (!ElementsInGraph.ContainsKey(sourceNodeId))
				return false;
			if (!ElementsInGraph.ContainsKey(targetNodeId))
				return false;

			var sourceNode = ElementsInGraph[sourceNodeId] as INode;
			var targetNode = ElementsInGraph[targetNodeId] as INode;

			defaultLinkTag.SourceTag = sourceNode?.Tag as ModelItemTag;
			defaultLinkTag.TargetTag = targetNode?.Tag as ModelItemTag;

			defaultLinkTag.LinkConnection = conn;

			// After creation, both ports of the new edge get tags naming the model ports, and the
			// edge is stored under the pair. linkConnEdge is written only on this path.
			linkConnEdge = ItsGraphVM.CreateEdge(sourceNode, targetNode,
												 defaultLinkTag.DefaultLinkStyle, defaultLinkTag);

			((yWorks.Support.ITagOwner)linkConnEdge.SourcePort).Tag = new ModelItemTag {ItsElement = sourcePort};
			((yWorks.Support.ITagOwner)linkConnEdge.TargetPort).Tag = new ModelItemTag {ItsElement = targetPort};


			elementPairInGraph.Add(elementPair, linkConnEdge);

			return true;
		}
        #endregion

        #region OwnTaggedElementXInGraph
        /// <summary>
        /// Add the IndicatorIcon to the given element (configured link, node, card)
        /// </summary>
        /// <returns></returns>
        private ILabel AddNodeIconInGraph(BELROBEX.GuiRD.IElement element, MyIconLabelStyle style)
        {
            // One icon per element. Returns null when the element is not mapped or already has an
            // icon. The icon is a label with empty text on the element's node.
            IModelItem elementView = null;
            if (!GetElementFromGraph(element, ref elementView))
                return null;

            if (IconsInGraph.ContainsKey(element))
                return null;

            ILabel indicatorIcon = ItsGraphVM.AddLabel(elementView as INode, style.MyIconLabelModelParameter, style, "");
            IconsInGraph.Add(element, indicatorIcon);
            return indicatorIcon;
        }

        /// <summary>
        /// Add the IndicatorIcon to the given element (configured link, node, card)
        /// </summary>
        /// <returns></returns>
        private ILabel AddLinkIconInGraph(BELROBEX.GuiRD.IElement element, MyIconLabelStyle style)
        {
            IModelItem elementView = null;
            if (!GetElementFromGraph(element, ref elementView))
                return null;

            if (IconsInGraph.ContainsKey(element))
                return null;

            ILabel indicatorIcon = ItsGraphVM.AddLabel(elementView as IEdge, style.MyIconLabelModelParameter, style, "");
            IconsInGraph.Add(element, indicatorIcon);
            return indicatorIcon;
        }

		/// <summary>
		/// Add the IndicatorIcon to the given element (configured link, node, card)
		/// </summary>
		/// <returns></returns>
        private ILabel AddConnIconInGraph(BELROBEX.GuiRD.IElement element, MyIconLabelStyle style)
		{
			// Puts the icon on one of the connection's several views: the one whose partial
			// element address matches the connection link that touches the first edge node.
			// Returns null when the element is not a connection, has no recorded views or already
			// has an icon, or when no wizard, connection info, matching link or matching view is
			// found.
			var conn = element as BELROBEX.GUIModel.Connection;
			if (conn == null)
				return null;
            List<IModelItem> elementViews = null;
            if (!GetElementXFromGraph(conn, ref elementViews))
                return null;

            if (IconsInGraph.ContainsKey(element))
                return null;
			var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardByAddressTypeAndUsage(element.ElementAddress, GuiWizard.EnumWizardUsage.UsedInBothFemAndXtran);
			if (wizard == null) return null;
			var connInfo = wizard.GetConnectionInfo();
			if (connInfo == null) return null;

			var connEdgeNode = Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredNode>((BELROBEX.Common.Address)connInfo.ConnEdgeNodes[0]);
            BELROBEX.Common.LinkAddress elementAddress = null;
            // Takes the first connection link with either end on the first edge node. Addresses
            // are later compared by their string form.
            foreach (var linkAddress in connInfo.ConnLinks)
            {
				var firstPort = Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.FirstEndPoint);
				var secondPort = Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.SecondEndPoint);
				if (Equals(firstPort.GetNode(), connEdgeNode))
				{
                    elementAddress = linkAddress;
					break;
				}
				if (Equals(secondPort.GetNode(), connEdgeNode))
				{
					elementAddress = linkAddress;
					break;
				}
			}
			if (elementAddress == null)
				return null;
            foreach (var view in elementViews)
            {
                var defaultDataTag = view.Tag as DefaultConnTag;
                if (defaultDataTag == null)
                    continue;
                if (((Common.Address)defaultDataTag.PartialElement.ElementAddress).ToString() == ((Common.Address)elementAddress).ToString())
                {
                    ILabel indicatorIcon = ItsGraphVM.AddLabel(view as IEdge, style.MyIconLabelModelParameter, style, "");
                    IconsInGraph.Add(element, indicatorIcon);
                    return indicatorIcon;
                }
            }
            return null;

		}

		#endregion

		#region Labeling
		private void AddNodeBaseControlInGraph(BELROBEX.GuiRD.IElement element, BELROBEX.GuiRD.BaseControl baseControl)
        {
            // Attaches the control as a label anchored at offset 20, 20 in the node layout. The
            // BaseControlLabelTag keeps the style and the control together.
            IModelItem elementView = null;
            if (!GetElementFromGraph(element, ref elementView))
                return;

            ILabelStyle labelStyle = new MyBaseControlLabelStyle();
            var label = ItsGraphVM.AddLabel(elementView as INode, FreeNodeLabelModel.Instance.CreateNodeLayoutAnchored(new PointD(20, 20), 0), labelStyle, "", new BaseControlLabelTag(labelStyle, baseControl));
        }

        private void AddLinkBaseControlInGraph(BELROBEX.GuiRD.IElement element, BELROBEX.GuiRD.BaseControl baseControl)
        {
            // Edge variant of the above, centered on the edge.
            IModelItem elementView = null;
            if (!GetElementFromGraph(element, ref elementView))
                return;

            ILabelStyle labelStyle = new MyBaseControlLabelStyle();
            var label = ItsGraphVM.AddLabel(elementView as IEdge, NinePositionsEdgeLabelModel.CenterCentered, labelStyle, "", new BaseControlLabelTag(labelStyle, baseControl));
        }

        private void RemoveLinkBaseControlInGraph(BELROBEX.GuiRD.IElement element)
        {
            // Removes every label on the edge, whatever it shows. The labels are copied first so
            // the collection is not changed while it is enumerated.
            IModelItem elementView = null;
            if (!GetElementFromGraph(element, ref elementView))
                return;

            var edge = elementView as IEdge;
            if (edge == null)
                return;

            List<ILabel> labelsToRemove = new List<ILabel>();
            foreach (var label in edge.Labels)
            {
                labelsToRemove.Add(label);
            }
            foreach (var label in labelsToRemove)
            {
                ItsGraphVM.Remove(label);
            }
        }
        #endregion

        #region Tagged... General
        #region portadded,node added

        /// <summary>
        /// Adds graph ports for the Port elements in the list to a node or card that is already
        /// mapped to a graph node. Other element kinds in the list are skipped. Each port starts at
        /// the node center and is mapped with UpdateElementsInGraph. Nothing happens when the owner
        /// is not mapped to a node.
        /// </summary>
        public void GraphAddElements(BELROBEX.GuiRD.IElement element, List<BELROBEX.GuiRD.IElement> elements)
        {
            var node = element as BELROBEX.GUIModel.ConfiguredNode;
            var card = element as BELROBEX.GUIModel.ConfiguredCard;
            if (node != null)
            {
                IModelItem elementView = null;
                if (!GetElementFromGraph(element, ref elementView) || !(elementView is INode))
                    return; 

                foreach (var portElement in elements)
                {
                    //configured ports 
                    if (!(portElement is BELROBEX.GUIModel.Port))
                        continue;
					BELROBEX.GUIModel.DllInfo dllInfo = null;
					if (!Statics.ItsIModel.GetDllInfoForType(portElement.ElementType, ref dllInfo))
						continue;
					// The node branch skips a port whose configuration is not IDefaultData.
					var defaultTag = dllInfo.GetConfigInfo(InfoFor) as IDefaultData;
                    if (defaultTag == null) 
                        continue;
                    var newTag = defaultTag.PortTag.GetCopy(portElement);
                    var configuredPort = ItsGraphVM.AddPort(elementView as INode, NodeScaledPortLocationModel.NodeCenterAnchored,
                                                              defaultTag.PortTag.DefaultPortStyle, newTag);
                    UpdateElementsInGraph(portElement, configuredPort);
                }
            }
            else if (card != null)
            {
                IModelItem elementView = null;
                if (!GetElementFromGraph(card, ref elementView) || !(elementView is INode))
                    return;

                foreach (var portElement in elements)
                {
                    //configured ports 
                    if (!(portElement is BELROBEX.GUIModel.Port))
                        continue;
					BELROBEX.GUIModel.DllInfo dllInfo = null;
					if (!Statics.ItsIModel.GetDllInfoForType(portElement.ElementType, ref dllInfo))
						continue;
					var defaultTag =
						((IDefaultData)dllInfo.GetConfigInfo(InfoFor));
                    var newTag = defaultTag.PortTag.GetCopy(portElement);
                    var configuredPort = ItsGraphVM.AddPort(elementView as INode, NodeScaledPortLocationModel.NodeCenterAnchored,
                                                              defaultTag.PortTag.DefaultPortStyle, newTag);
                    UpdateElementsInGraph(portElement, configuredPort);
                }
            }
        }
		/// <summary>
		/// Add the given element (configured link) to the graph
		/// </summary>
		/// <returns></returns>
		public virtual bool GraphAddElement(BELROBEX.GuiRD.IElement element)
			{
				// Dispatches on the first cast that succeeds, in the order configured node, card,
				// measured node, configured link, measured link; any other element returns false.
				// Measured nodes share CreateNodeInGraph with configured nodes.
				var node = element as BELROBEX.GUIModel.ConfiguredNode;
				var card = element as BELROBEX.GUIModel.ConfiguredCard;
				var mNode = element as BELROBEX.GUIModel.MeasuredNode;
				var link = element as BELROBEX.GUIModel.ConfiguredLink;
				var mLink = element as BELROBEX.GUIModel.MeasuredLink;

				if (node != null)
				{
					return CreateNodeInGraph(node);
				}
				else if (card != null)
				{
					return CreateCardInGraph(card);
				}
				else if (mNode != null)
				{
					return CreateNodeInGraph(mNode);
				}
				else if (link != null)
				{
					return CreateLinkInGraph(link);
				}
				else if (mLink != null)
				{
					return CreateMeasuredLinkInGraph(mLink);
				}
				return false;
			}

            /// <summary>
            /// Add the given element (configured link) to the graph, incl. its piority and current ports (if node)
            /// </summary>
            /// <returns></returns>
            public bool GraphAddElement(BELROBEX.GuiRD.IElement element, ref IModelItem item)
            {
                // Returns whether the element is mapped after the attempt. The result is therefore
                // also true when the element was already present and nothing was added, and item
                // is set in that case too.
                GraphAddElement(element);
                bool tmp = GetElementFromGraph(element, ref item);

                return tmp;
            }
		#endregion        
		/// <summary>
		/// Remove the corresponding graph node,edge from the graph.
		/// </summary>
		/// <returns></returns>
		/// 
		public virtual bool GraphRemoveElement(BELROBEX.GuiRD.IElement element)
			{
				// Routes to the matching delete method using the same kind of casts. Afterwards it
				// drops any icon entry for the element, whether or not the removal succeeded. The
				// card variable binds to the ConfiguredCard overload of DeleteNodeInGraph, the
				// others to the general one.
				var removed = false;
				var node = element as BELROBEX.GUIModel.ConfiguredNode;
				var mnode = element as BELROBEX.GUIModel.MeasuredNode;
				var link = element as BELROBEX.GUIModel.ConfiguredLink;
				var mlink = element as BELROBEX.GUIModel.MeasuredLink;
				var card = element as BELROBEX.GUIModel.ConfiguredCard;
				if (node != null)
				{
					removed = DeleteNodeInGraph(node);
				}
				else if (mnode != null)
				{
					removed = DeleteNodeInGraph(mnode);
				}
				else if (card != null)
				{
					removed = DeleteNodeInGraph(card);
				}
				else if (link != null)
				{
					removed = DeleteLinkInGraph(link);
				}
				else if (mlink != null)
				{
					removed = DeleteLinkInGraph(mlink);
				}
				if (IconsInGraph.ContainsKey(element))
				{
					IconsInGraph.Remove(element);
				}
				return removed;
			}

        /// <summary>
        /// Mapping between store element and the corresponding graph element. Workflow: call GraphX.. first  here should already be existent elements bevause they were already mapped once
        /// </summary>
        /// <param name="element"></param>
        /// <param name="modelItem">If the modelItem is null remove from dict</param>
        public void UpdateElementsInGraph(BELROBEX.GuiRD.IElement element, IModelItem modelItem = null)
        {
            // A non-null item adds a mapping; a null one removes it. An existing key is never
            // overwritten: the first mapping stays and the attempt is logged, as is the removal of
            // an absent key. Links are logged as "Link", other elements by address.
            if (modelItem != null)
            {
                if (!ElementsInGraph.ContainsKey(element))
                {
                    ElementsInGraph.Add(element, modelItem);
                }
                else
                    Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "Try to add the same element {0} to the graph", (element is BELROBEX.GUIModel.ConfiguredLink ? "Link" : element.ElementAddress.ToString()));
            } 
            else
            {
                if (ElementsInGraph.ContainsKey(element))
                    ElementsInGraph.Remove(element);
                else
                    Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "Try to remove element {0} from the graph (not in dict)", (element is BELROBEX.GUIModel.ConfiguredLink ? "Link" : element.ElementAddress.ToString()));
            }
        }

        public bool ElementInGraph(BELROBEX.GuiRD.IElement element)
        {
            if (element == null)
                return false;
            
            return ElementsInGraph.ContainsKey(element);
          
        }

        
        /// <summary>
        /// The ref parameter is written only on success, so callers keep their initial value when
        /// false is returned. A null element returns false.
        /// </summary>
        public virtual bool GetElementFromGraph(BELROBEX.GuiRD.IElement element, ref IModelItem elementView)
        {
            if (element == null)
                return false;
            if (!ElementsInGraph.ContainsKey(element))
                return false;

            elementView = ElementsInGraph[element];
            return true;
        }

        public bool GetElementXFromGraph(BELROBEX.GuiRD.IElement element, ref List<IModelItem> elementViews)
        {
            if (!ElementsXInGraph.ContainsKey(element))
                return false;

            elementViews = ElementsXInGraph[element];
            return true;
        }
		/// <summary>
		/// Looks up connection edges by the pair built from the two elements, made the same way as
		/// in CreateEdgeforConnectionInGraph.
		/// </summary>
		public bool GetElementPairFromGraph(BELROBEX.GuiRD.IElement element1, BELROBEX.GuiRD.IElement element2, ref IModelItem elementView)
		{
			if (element1 == null || element2 == null)
				return false;
			var elementPair = new ElementPair(element1, element2, "");
			if (!elementPairInGraph.ContainsKey(elementPair))
				return false;

			elementView = elementPairInGraph[elementPair];
			return true;
		}

		public bool GetElementXFollowMeFromGraph(BELROBEX.GuiRD.IElement element, ref List<IModelItem> elementViews)
        {
            if (!ElementsXFollowMeInGraph.ContainsKey(element))
                return false;

            elementViews = ElementsXFollowMeInGraph[element];
            return true;
        }
        #endregion

        #region RemoveGraphModel

        /// <summary>
        /// Empties the graph and every lookup kept beside it: layouters, highlights (skipped under
        /// unit tests), graph items, all dictionaries and both legends. Node rows then restart at 0
        /// rather than at the constructor's -100.
        /// </summary>
        public virtual void RemoveGraphModel()
        {
            MyLayout.ClearLayouters();
            if (ItsGraphControl != null && !Statics.UnitTesting)
            {
                ItsGraphControl.HighlightPaintManager.ClearHighlights();
            }

            ItsGraphVM.Clear();


            ElementsInGraph.Clear();
            ElementsXInGraph.Clear();
            ElementsXFollowMeInGraph.Clear();
            elementPairInGraph.Clear();
            IconsInGraph.Clear();

            //YPosition for new Nodes set to 0
            yCreateNode = 0;
            LegendList.Clear();
            LegendVisible = false;
            LegendListExtended.Clear();
            LegendExtendedVisible = false;
        }
        #endregion

        /// <summary>
        /// Sets the same text on every label of the mapped item, including icon and control labels,
        /// and flags its tag for re-rendering.
        /// </summary>
        public virtual void UpdateElementLabels(BELROBEX.GuiRD.IElement element, string labelText)
        {
            IModelItem elementView = null;
            if (GetElementFromGraph(element, ref elementView))
            {
                if (elementView.Tag is ModelItemTag)
                {
                    (elementView.Tag as ModelItemTag).ReRenderElement = true;
                }
                var labeledItem = elementView as ILabeledItem;
                if (labeledItem != null)
                {
                    foreach (var label in labeledItem.Labels)
                    {
                        ItsGraphVM.SetLabelText(label, labelText);
                    }
                }
            }
        }

        #region connections

        /// <summary>
        /// Options for the connection methods. The defaults enable end nodes, color connections and
        /// show ring redundancy; the sub-ring brush is set but takes effect only once OverrideBrush
        /// is true.
        /// </summary>
        public class AddInfo
        {
            public bool Redundant { get; set; }

            public bool EnableNodes { get; set; }

            public bool ConnectionColor { get; set; }

            public bool AsSubRing { get; set; }

            public bool OverrideBrush { get; set; }

            public Brush ItsOverrideBrush { get; set; }

            public bool AsConnectionForNetwork { get; set; }

            public bool ShowRingRedundant { get; set; }

            public bool ConnectionSelected { get; set; }

            public AddInfo()
            {
                Redundant = false;
                EnableNodes = true;
                ConnectionColor = true;
                AsSubRing = false;
                OverrideBrush = false;
                ItsOverrideBrush = MyBrushes.SubRingBrush();
                AsConnectionForNetwork = false;
                ShowRingRedundant = true;
                ConnectionSelected = false;
            }
        }

        /// <summary>
        /// Draws a connection on separate per-link edges. Each mapped end node has its enable and
        /// connection counts raised, and for every LSP link a dedicated edge is created once per
        /// (link, connection) pair and colored. inNode and outNode tell whether each end lies on
        /// one of the connection's end nodes. Displays are refreshed at the end.
        /// </summary>
        public void AddConnection(BELROBEX.NetworkConfigurator.ServiceWizard.DAO.ConnectionInfo connectionInfo, AddInfo addInfo = null)
        {
            if (connectionInfo == null)
                return;

            var conn = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Connection>(connectionInfo.ConnAddress);
            if (conn == null)
                return;

           
            // The caller's options win; otherwise the shared default AddInfo is used.
            var hti = addInfo ?? howToAddConnectionInfo;

            foreach (var elementAddress in connectionInfo.ConnEdgeNodes)
            {
                var node = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredNode>(elementAddress);
                IModelItem nodeView = null;
                if (node == null || !GetElementFromGraph(node, ref nodeView))
                    continue;
                var networkNodeTag = nodeView.Tag as NetworkNodeTag;
                if (networkNodeTag == null)
                    continue;
                if (hti.EnableNodes)
                    networkNodeTag.AddEnable();
                networkNodeTag.AddConnection();
            }
            foreach (var lsp in connectionInfo.LSPs)
            {
                foreach (var linkAddress in lsp.Links)
                {
                    var networkLink = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredLink>(linkAddress);
                    var firstEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.FirstEndPoint);
                    var secondEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.SecondEndPoint);
                    IEdge connectionEdge = null;

                    // Links whose connection edge already exists are skipped here, so repeated
                    // calls do not add the coloring again.
                    if (CreateEdgeforConnectionInGraph(networkLink, conn, ref connectionEdge))
                    {
                        var networkLinkTag = connectionEdge.Tag as NetworkLinkTag;
                        if (networkLinkTag == null)
                            continue;
                        var inNode = connectionInfo.ConnEdgeNodes.Contains(firstEndPoint.GetNode().ElementAddress);
                        var outNode = connectionInfo.ConnEdgeNodes.Contains(secondEndPoint.GetNode().ElementAddress);
                        // Brush choice: the override brush first, then red for protection LSPs,
                        // otherwise the normal coloring.
                        if (hti.OverrideBrush)
                            networkLinkTag.AddBrushConnectionInfo(inNode, outNode, hti.ItsOverrideBrush);
                        else if (lsp.IsProtection)
                            networkLinkTag.AddRedConnectionInfo(inNode, outNode);
                        else
                            networkLinkTag.AddConnectionInfo(inNode, outNode, false);
                        networkLinkTag.IsRingRedundant = (hti.ShowRingRedundant && lsp.IsRingRedundant(connectionInfo));
                        if (!networkLinkTag.LspInfoList.Contains(lsp))
                            networkLinkTag.LspInfoList.Add(lsp);
                        IModelItem sourceNodeView = null;
                        IModelItem targetNodeView = null;
                        if (GetElementFromGraph(firstEndPoint.GetNode(), ref sourceNodeView))
                            networkLinkTag.SourceTag = sourceNodeView.Tag as ModelItemTag;
                        if (GetElementFromGraph(secondEndPoint.GetNode(), ref targetNodeView))
                            networkLinkTag.TargetTag = targetNodeView.Tag as ModelItemTag;
                    }
                }
            }
            InvalidateDisplays();
        }

        /// <summary>
        /// Decorates the existing link edges instead of adding new ones. End nodes become layer 3,
        /// and switch nodes of each LSP that are still at layer 0 become 1 for protection or 2
        /// otherwise, so a layer set earlier is kept. Port constraints are then derived from the
        /// layers at each link's ends.
        /// </summary>
        public void AddConnectionInfo(BELROBEX.NetworkConfigurator.ServiceWizard.DAO.ConnectionInfo connectionInfo, AddInfo addInfo = null)
        {
            if (connectionInfo == null)
                return;

            var hti = addInfo ?? howToAddConnectionInfo;

            foreach (var elementAddress in connectionInfo.ConnEdgeNodes)
            {
                var node = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredNode>(elementAddress);
                IModelItem nodeView = null;
                if (node == null || !GetElementFromGraph(node, ref nodeView))
                    continue;
                var networkNodeTag = nodeView.Tag as NetworkNodeTag;
                if (networkNodeTag == null)
                    continue;
                if (hti.EnableNodes)
                    networkNodeTag.AddEnable();
                networkNodeTag.AddConnection();
                networkNodeTag.IhlLayer = 3;
            }
            // A connection made of exactly one link and no LSPs is marked on that link, with both
            // ends on the east side.
            if (connectionInfo.LSPs.Count == 0 && connectionInfo.ConnLinks.Count == 1)
            {
                var linkAddress = connectionInfo.ConnLinks[0];
                var networkLink = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredLink>(linkAddress);
                IModelItem view = null;
                if (networkLink != null && GetElementFromGraph(networkLink, ref view))
                {
					TargetPortMapper[view as IEdge] = PortConstraint.Create(PortSide.East, false);
                    SourcePortMapper[view as IEdge] = PortConstraint.Create(PortSide.East, false);
                    var networkLinkTag = view.Tag as NetworkLinkTag;
                    if (networkLinkTag != null)
                    {
                        networkLinkTag.AddConnection(true, true);
                    }

                }
            }
            foreach (var lsp in connectionInfo.LSPs)
            {
                foreach (var elementAddress in lsp.SwitchNodes)
                {
                    var node = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredNode>(elementAddress);
                    IModelItem nodeView = null;
                    if (node != null && GetElementFromGraph(node, ref nodeView))
                    {
                        var networkNodeTag = nodeView.Tag as NetworkNodeTag;
                        if (networkNodeTag != null)
                        {
                            if (networkNodeTag.IhlLayer == 0)
                                networkNodeTag.IhlLayer = lsp.IsProtection ? 1 : 2;
                        }
                    }
                }
                foreach (var linkAddress in lsp.Links)
                {
                    var networkLink = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredLink>(linkAddress);
                    var firstEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.FirstEndPoint);
                    var secondEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.SecondEndPoint);
                    IModelItem networkLinkView = null;
                    if (networkLink != null && GetElementFromGraph(networkLink, ref networkLinkView))
                    {
                        var networkLinkTag = networkLinkView.Tag as NetworkLinkTag;
                        if (networkLinkTag != null)
                        {
                            // The edge always gets the override brush from the options, even when
                            // another coloring is chosen below.
                            networkLinkTag.EdgeOverrideBrush = hti.ItsOverrideBrush;
                            var inNode = connectionInfo.ConnEdgeNodes.Contains(firstEndPoint.GetNode().ElementAddress);
                            var outNode = connectionInfo.ConnEdgeNodes.Contains(secondEndPoint.GetNode().ElementAddress);
                            // Coloring order: AsConnectionForNetwork counts the link as a network
                            // connection without coloring it. Otherwise, if ConnectionColor is
                            // set, the override brush comes first, then sub-ring, then protection
                            // or redundant, and finally the normal coloring.
                            if (hti.AsConnectionForNetwork)
                                networkLinkTag.AddConnection(inNode, outNode);
                            else if (hti.ConnectionColor)
                            {
                                if (hti.OverrideBrush)
                                    networkLinkTag.AddBrushConnectionInfo(inNode, outNode, hti.ItsOverrideBrush);
                                else if (hti.AsSubRing)
                                    networkLinkTag.AddConnectionInfo(inNode, outNode, true);
                                else if (lsp.IsProtection || hti.Redundant)
                                    networkLinkTag.AddRedConnectionInfo(inNode, outNode);
                                else
                                    networkLinkTag.AddConnectionInfo(inNode, outNode, false);
                            }
                            networkLinkTag.IsRingRedundant = hti.ShowRingRedundant && lsp.IsRingRedundant(connectionInfo);
                            if (!networkLinkTag.LspInfoList.Contains(lsp))
                                networkLinkTag.LspInfoList.Add(lsp);
                            IModelItem sourceNodeView = null;
                            IModelItem targetNodeView = null;
                            if (GetElementFromGraph(firstEndPoint.GetNode(), ref sourceNodeView))
                                networkLinkTag.SourceTag = sourceNodeView.Tag as ModelItemTag;
                            if (GetElementFromGraph(secondEndPoint.GetNode(), ref targetNodeView))
                                networkLinkTag.TargetTag = targetNodeView.Tag as ModelItemTag;
                        }
                    }
                }
            }
            // Second pass once all layers are known. Both ends at layer 3 put both ports east; a
            // first end at 3 and a second end not at 3 puts the target north and the source east;
            // the reverse puts the target east and the source north. Links between two nodes that
            // are not end nodes get no constraint here.
            foreach (var lspInfo in connectionInfo.LSPs)
            {
                foreach (var linkAddress in lspInfo.Links)
                {
                    var networkLink =
                        Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredLink>(linkAddress);
                    IModelItem networkLinkView = null;
                    if (networkLink != null && GetElementFromGraph(networkLink, ref networkLinkView))
                    {
                        var firstEndPoint =
                            Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.FirstEndPoint);
                        var secondEndPoint =
                            Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.SecondEndPoint);
						if (firstEndPoint.Parent == null || firstEndPoint.GetNode() == null || secondEndPoint.Parent == null || secondEndPoint.GetNode() == null)
						   continue;
                        var node1 = (firstEndPoint.GetNode()) as BELROBEX.GUIModel.ConfiguredNode;
                        var node2 = (secondEndPoint.GetNode()) as BELROBEX.GUIModel.ConfiguredNode;
                        if (node1 != null && node2 != null)
                        {
                            IModelItem nodeView1 = null;
                            NetworkNodeTag datatag1 = null;
                            if (GetElementFromGraph(node1, ref nodeView1))
                                datatag1 = nodeView1.Tag as NetworkNodeTag;
                            IModelItem nodeView2 = null;
                            NetworkNodeTag datatag2 = null;
                            if (GetElementFromGraph(node2, ref nodeView2))
                                datatag2 = nodeView2.Tag as NetworkNodeTag;
                            if (datatag1 != null && datatag2 != null)
                            {
                                if (datatag1.IhlLayer == 3 && datatag2.IhlLayer == 3)
                                {
                                TargetPortMapper[(networkLinkView as IEdge)] = PortConstraint.Create(PortSide.East, false);
                                    SourcePortMapper[(networkLinkView as IEdge)] = PortConstraint.Create(PortSide.East, false);

                                }
                                if (datatag1.IhlLayer == 3 && datatag2.IhlLayer != 3)
                                {
                                TargetPortMapper[(networkLinkView as IEdge)] = PortConstraint.Create(PortSide.North, false);
                                    SourcePortMapper[(networkLinkView as IEdge)] = PortConstraint.Create(PortSide.East, false);
                                }
                                if (datatag1.IhlLayer != 3 && datatag2.IhlLayer == 3)
                                {
                                TargetPortMapper[(networkLinkView as IEdge)] = PortConstraint.Create(PortSide.East, false);
                                    SourcePortMapper[(networkLinkView as IEdge)] = PortConstraint.Create(PortSide.North, false);
                                }
                            }
                        }
                    }
                }
            }
            InvalidateDisplays();
        }

        /// <summary>
        /// Undoes AddConnection or AddConnectionInfo. End node counts are lowered and the nodes
        /// flagged for re-rendering, and the LSP is dropped from each link's list.
        /// </summary>
        public void RemoveConnectionInfo(BELROBEX.NetworkConfigurator.ServiceWizard.DAO.ConnectionInfo connectionInfo, bool redundant = false, bool enableNodes = true, bool asConnectionInNetwork = false)
        {
            if (connectionInfo == null)
                return;

            foreach (var elementAddress in connectionInfo.ConnEdgeNodes)
            {
                var node = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredNode>(elementAddress);
                IModelItem nodeView = null;
                if (node == null || !GetElementFromGraph(node, ref nodeView))
                    continue;
                var networkNodeTag = nodeView.Tag as NetworkNodeTag;
                if (networkNodeTag == null)
                    continue;
                if (enableNodes)
                    networkNodeTag.RemoveEnable();
                networkNodeTag.RemoveConnection();
                networkNodeTag.ReRenderElement = true;
            }
            foreach (var LSP in connectionInfo.LSPs)
            {
                foreach (var linkAddress in LSP.Links)
                {
                    var networkLink = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredLink>(linkAddress);
                    var firstEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.FirstEndPoint);
                    var secondEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.SecondEndPoint);
                    IModelItem connectionEdge = null;
                    if (networkLink != null && GetElementFromGraph(networkLink, ref connectionEdge) && firstEndPoint != null && secondEndPoint != null)
                    {
                        var networkLinkTag = connectionEdge.Tag as NetworkLinkTag;
                        if (networkLinkTag != null)
                        {
                            var inNode = connectionInfo.ConnEdgeNodes.Contains(firstEndPoint.GetNode().ElementAddress);
                            var outNode = connectionInfo.ConnEdgeNodes.Contains(secondEndPoint.GetNode().ElementAddress);
                            // Removal order: asConnectionInNetwork first, then point-to-point
                            // topologies disable the edge outright, then redundant, then the
                            // normal removal.
                            if (asConnectionInNetwork)
                                networkLinkTag.RemoveConnection(inNode, outNode);
                            else if (connectionInfo.TopologyType == NCDefinitions.TopologyTypes.Point2Point)
                                networkLinkTag.DisableEdge();
                            else if (redundant)
                                networkLinkTag.RemoveRedConnectionInfo(inNode, outNode);
                            else
                                networkLinkTag.RemoveConnectionInfo(inNode, outNode);
                            if (networkLinkTag.LspInfoList.Contains(LSP))
                                networkLinkTag.LspInfoList.Remove(LSP);
                        }
                    }
                }
            }
            InvalidateDisplays();
        }

        /// <summary>
        /// Marks each mapped link of each LSP with that LSP as its follow-me data and records the
        /// distinct edges for the connection. This needs an attached control and connection data,
        /// and an already recorded connection is left alone. A link that appears in several LSPs
        /// keeps the last one.
        /// </summary>
        public void AddConnectionFollowMeInfo(BELROBEX.GuiRD.IElement element)
        {
            var conn = element as BELROBEX.GUIModel.Connection;
            if (conn == null || ElementsXFollowMeInGraph.ContainsKey(conn))
                return;
            if (conn.ConnectionInfoFromDataHandler == null)
                return;
            if (ItsGraphControl == null)
                return;

            List<IModelItem> edges = new List<IModelItem>();

            foreach (var LSP in conn.ConnectionInfoFromDataHandler.LSPs)
            {
                foreach (var linkAddress in LSP.Links)
                {
                    var networkLink = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredLink>(linkAddress);
                    var firstEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.FirstEndPoint);
                    var secondEndPoint = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(linkAddress.SecondEndPoint);
                    IModelItem networkLinkView = null;
                    if (networkLink != null && GetElementFromGraph(networkLink, ref networkLinkView))
                    {
                        if (!edges.Contains(networkLinkView))
                            edges.Add(networkLinkView);
                        DefaultLinkTag datatag = networkLinkView.Tag as DefaultLinkTag;
                        if (datatag != null)
                        {
                            datatag.LspInfoFollowMe = LSP;
                            IModelItem sourceNodeView = null;
                            IModelItem targetNodeView = null;
                            if (GetElementFromGraph(firstEndPoint.GetNode(), ref sourceNodeView))
                                datatag.SourceTag = sourceNodeView.Tag as ModelItemTag;
                            if (GetElementFromGraph(secondEndPoint.GetNode(), ref targetNodeView))
                                datatag.TargetTag = targetNodeView.Tag as ModelItemTag;
                        }
                    }
                }
            }

            ElementsXFollowMeInGraph.Add(conn, edges);
        }

        /// <summary>
        /// Clears the follow-me LSP of every link edge of the connection and forgets its record.
        /// Connections that were never recorded are ignored.
        /// </summary>
        public void RemoveConnectionFollowMeInfo(BELROBEX.GuiRD.IElement element)
        {
            var conn = element as BELROBEX.GUIModel.Connection;
            if (conn == null)
                return;

            if (ElementsXFollowMeInGraph.ContainsKey(conn))
            {
                foreach (var LSP in conn.ConnectionInfoFromDataHandler.LSPs)
                {
                    foreach (var linkAddress in LSP.Links)
                    {
                        var networkLink = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredLink>(linkAddress);
                        IModelItem networkLinkView = null;
                        if (networkLink != null && GetElementFromGraph(networkLink, ref networkLinkView))
                        {
                            DefaultLinkTag datatag = networkLinkView.Tag as DefaultLinkTag;
                            if (datatag != null)
                                datatag.LspInfoFollowMe = null;
                        }
                    }
                }
                ElementsXFollowMeInGraph.Remove(conn);
            }
        }

        #region service

        /// <summary>
        /// Shows a service by applying AddConnectionInfo to each selected connection's
        /// XTRANConnectionInfo and giving the nodes of selected ports the service border. The empty
        /// list stored afterwards only records that the service is shown, so a second call returns
        /// early.
        /// </summary>
        public void AddServiceInfo(BELROBEX.GuiRD.IElement element, AddInfo addInfo = null)
        {
            var service = element as BELROBEX.GUIModel.Service;
            if (service == null || ElementsXInGraph.ContainsKey(service))
                return;
            var datahandler = service.GetDatahandler(false) as BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler;
            if (datahandler == null)
                return;
            foreach (var elementAddress in datahandler.SelectedConnections)
            {
                var conn = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Connection>(elementAddress);
                if (conn == null)
                    continue;
                var datahandler2 = conn.GetDatahandler(false) as BELROBEX.NetworkConfigurator.ServiceWizard.ConnectionWizardDataHandler;
                if (datahandler2 == null)
                    continue;
                AddConnectionInfo(datahandler2.XTRANConnectionInfo, addInfo);
            }

            foreach (var elementAddress in datahandler.SelectedPorts)
            {
                var port = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(elementAddress);
                IModelItem nodeView = null;
                if (port?.Parent == null || !GetElementFromGraph(port.GetNode(), ref nodeView))
                    continue;
                var networkNodeTag = nodeView.Tag as NetworkNodeTag;
                if (networkNodeTag != null)
                    networkNodeTag.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eService;
            }

            ElementsXInGraph.Add(service, new List<IModelItem>());

            InvalidateDisplays();
        }

        /// <summary>
        /// Mirror of AddServiceInfo: it removes the connection info with non-redundant,
        /// enable-nodes settings and returns the port nodes to the normal border.
        /// </summary>
        public void RemoveServiceInfo(BELROBEX.GuiRD.IElement element)
        {
            var service = element as BELROBEX.GUIModel.Service;
            if (service == null || !ElementsXInGraph.ContainsKey(service))
                return;
            var datahandler = service.GetDatahandler(false) as BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler;
            if (datahandler == null)
                return;
            foreach (var elementAddress in datahandler.SelectedConnections)
            {
                var conn = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Connection>(elementAddress);
                if (conn == null)
                    continue;
                var datahandler2 = conn.GetDatahandler(false) as BELROBEX.NetworkConfigurator.ServiceWizard.ConnectionWizardDataHandler;
                if (datahandler2 == null)
                    continue;
				this.RemoveConnectionInfo(datahandler2.XTRANConnectionInfo, false, true, false);
            }

            foreach (var elementAddress in datahandler.SelectedPorts)
            {
                var port = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(elementAddress);
                IModelItem nodeView = null;
                if (port?.Parent == null || !GetElementFromGraph(port.GetNode(), ref nodeView))
                    continue;
                var networkNodeTag = nodeView.Tag as NetworkNodeTag;
                if (networkNodeTag != null)
                    networkNodeTag.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eNormal;
            }

            ElementsXInGraph.Remove(service);

            InvalidateDisplays();

        }

        /// <summary>
        /// Adds follow-me data for each selected connection and records under the service the union
        /// of their edges, each edge once.
        /// </summary>
        public void AddServiceFollowMeInfo(BELROBEX.GuiRD.IElement element)
        {
            var service = element as BELROBEX.GUIModel.Service;
            if (service == null || ElementsXFollowMeInGraph.ContainsKey(service))
                return;
            var datahandler = service.GetDatahandler(false) as BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler;
            if (datahandler == null)
                return;

            List<IModelItem> edges = new List<IModelItem>();

            foreach (var elementAddress in datahandler.SelectedConnections)
            {
                var conn = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Connection>(elementAddress);
                if (conn == null)
                    continue;
                AddConnectionFollowMeInfo(conn);
                List<IModelItem> edgesTmp = null;
                if (GetElementXFollowMeFromGraph(conn, ref edgesTmp))
                    foreach (var edge in edgesTmp)
                        if (!edges.Contains(edge))
                            edges.Add(edge);
            }
            ElementsXFollowMeInGraph.Add(service, edges);

            InvalidateDisplays();
        }

        /// <summary>
        /// Removes the follow-me data of each selected connection, including one that was recorded
        /// on its own before the service, then forgets the service record.
        /// </summary>
        public void RemoveServiceFollowMeInfo(BELROBEX.GuiRD.IElement element)
        {
            var service = element as BELROBEX.GUIModel.Service;
            if (service == null || !ElementsXFollowMeInGraph.ContainsKey(service))
                return;
            var datahandler = service.GetDatahandler(false) as BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler;
            if (datahandler == null)
                return;

            foreach (var elementAddress in datahandler.SelectedConnections)
            {
                var conn = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Connection>(elementAddress);
                if (conn == null)
                    continue;
                RemoveConnectionFollowMeInfo(conn);
            }

            ElementsXFollowMeInGraph.Remove(service);

            InvalidateDisplays();
        }

        /// <summary>
        /// The keys are copied with ToList because both remove methods change the dictionary. Each
        /// key is passed to both methods, and the one whose type does not match returns at once.
        /// </summary>
        public void ClearFollowMeInfo()
        {
            foreach (var element in ElementsXFollowMeInGraph.Keys.ToList())
            {
                RemoveConnectionFollowMeInfo(element);
                RemoveServiceFollowMeInfo(element);
            }
        }

        public void InvalidateDisplays()
        {
            itsGraphVM.InvalidateDisplays();
        }

        #endregion
        #endregion

        #region drawing, saving, redrawing graph

        /// <summary>
        /// Adds the image visual only when the background group is empty, so repeated attaches do
        /// not stack copies of it.
        /// </summary>
        private void AddBackground()
        {
            // #3745 there's only one background group allowed...
            if (ItsGraphControl.BackgroundGroup.Count == 0)
                ItsGraphControl.Add(ImageVisualCreator, CanvasObjectDescriptor.Instance, ItsGraphControl.BackgroundGroup);
        }

        /// <summary>
        /// Restores the named layout: background opacity, scale and image first, then node
        /// positions and link bends. It needs a non-blank LayoutName, a MyLayout that implements
        /// ILayoutDefault, and a stored layout; otherwise it returns false.
        /// </summary>
        public bool Redrawgraph()
        {
            ILayoutDefault layout = MyLayout as ILayoutDefault;

            if (string.IsNullOrWhiteSpace(LayoutName) || layout == null)
                return false;

            BELROBEX.GUIModel.GraphLayoutInfo layoutData = GraphsLayoutService.LoadLayout(LayoutName);
            if (layoutData == null)
                return false;

            BackgroundOpacity = layoutData.BackgroundOpacity;
            BackgroundScale = layoutData.BackgroundScale;
            SetBackground(layoutData.BackgroundBytes);

            RedrawElements(layoutData);

            if (ItsGraphControl != null)
                ItsGraphControl.Invalidate();

            return true;
        }

        /// <summary>
        /// Virtual, so derived views can restore more data; the base restores node positions first,
        /// then link bends.
        /// </summary>
        protected virtual void RedrawElements(BELROBEX.GUIModel.GraphLayoutInfo graphLayoutInfo)
        {
            // restore node
            RedrawNodes(graphLayoutInfo.NodeData);

            // restore links
            RedrawLinks(graphLayoutInfo.LinkBendPoints);
        }

        /// <summary>
        /// Compares the graph's contents with the stored layout and runs a partial layout, with 300
        /// as the animation argument, only for nodes and links the store does not know. Without a
        /// stored layout, every mapped node and link counts as new. Layout errors are logged and
        /// swallowed.
        /// </summary>
        public void LayoutAndSaveNewElements()
        {
            ILayoutDefault layout = MyLayout as ILayoutDefault;
            if (layout == null)
                return;

            var graphLayoutInfoModuleData = GraphsLayoutService.LoadLayout(LayoutName) ?? new BELROBEX.GUIModel.GraphLayoutInfo();
            var newNodes = GetNewNodes(graphLayoutInfoModuleData.NodeData.Keys);
            var newLinks = GetNewLinks(graphLayoutInfoModuleData.LinkBendPoints);

            if (newNodes.Count > 0 || newLinks.Count > 0)
            {
                try
                {
                    layout.DoItsLayoutPartialForNewNodesLinks(newNodes, newLinks, 300, true);
                }
                catch (Exception exp)
                {
                    Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "Error during layout: LayoutAndSaveNewElements {0}", exp.ToString());

                }
            }
        }

        /// <summary>
        /// Only positions are restored; each node keeps its current size. Stored ids with no
        /// configured node, and nodes missing from the graph, are skipped.
        /// </summary>
        private void RedrawNodes(Dictionary<int, BELROBEX.GUIModel.GraphLayoutInfo.NodeLayoutData> nodeData)
        {
            var modelNodes = Statics.ItsIModel.GetConfiguredNodes().ToDictionary(n => n.ElementDatabaseId);
            foreach (var id2NodeData in nodeData)
            {
                if (modelNodes.ContainsKey(id2NodeData.Key))
                {
                    var node = modelNodes[id2NodeData.Key];
                    IModelItem nodeView = null;
                    if (GetElementFromGraph(node, ref nodeView))
                    {

                        var graphModelNode = nodeView as INode;
                        if (graphModelNode != null)
                        {
                            ItsGraphVM.SetBounds(graphModelNode, new RectD(new PointD(id2NodeData.Value.Position.X, id2NodeData.Value.Position.Y), new SizeD(graphModelNode.Layout.Width, graphModelNode.Layout.Height)));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Removes every bend in the graph first, then rebuilds bends for stored links that are
        /// mapped, have at least two points, and whose edge has both ports. Edges without a stored
        /// entry are left without bends.
        /// </summary>
        protected virtual void RedrawLinks(Dictionary<long, List<Point>> links)
        {
            var linksToRemove = new List<IBend>();
            foreach (var bend in itsGraphVM.Bends)
            {
                linksToRemove.Add(bend);
            }
            foreach (var linkToRemove in linksToRemove)
            {
                ItsGraphVM.Remove(linkToRemove);
            }
            foreach (var link2Pos in links)
            {
                var link = BELROBEX.GUIModel.Statics.ItsIModel.GetConfiguredLinksById(link2Pos.Key);
                if (link == null)
                    continue;
                IModelItem linkView = null;
                if (GetElementFromGraph(link, ref linkView))
                {
                    if (link2Pos.Value.Count <= 1)
                        continue;

                    var edge = linkView as IEdge;
                    if (edge != null && edge.SourcePort != null && edge.TargetPort != null)
                    {
                        RedrawLink(edge, link2Pos);
                    }
                }
            }
        }

        /// <summary>
        /// The first and last stored points move the source and target ports, and the points in
        /// between become bends in order. For example, source, b1, b2, target with distinct points
        /// moves both ports and adds b1 at index 0 and b2 at index 1.
        /// </summary>
        protected virtual void RedrawLink(IEdge edge, KeyValuePair<long, List<Point>> bendPositions)
        {
            ItsGraphVM.SetLocation(edge.SourcePort, new PointD(bendPositions.Value.First()));
            ItsGraphVM.SetLocation(edge.TargetPort, new PointD(bendPositions.Value.Last()));

            var copylist = new List<Point>(bendPositions.Value);
            copylist.Remove(bendPositions.Value.First());
            copylist.Remove(bendPositions.Value.Last());
            int count = 0;
            foreach (var pos in copylist)
            {
                ItsGraphVM.AddBend(edge, count, new PointD(pos));
                count++;
            }


        }
        /// <summary>
        /// A mapped element with a node address counts as new when no stored id resolves to a
        /// configured node with an equal address.
        /// </summary>
        private List<BELROBEX.GuiRD.IElement> GetNewNodes(IEnumerable<int> nodeIds)
        {
            var storedNodes = new List<BELROBEX.GuiRD.IElement>();
            foreach (var nodeId in nodeIds)
            {
                var node = BELROBEX.GUIModel.Statics.ItsIModel.GetConfiguredNodeById(nodeId);
                if (node != null)
                    storedNodes.Add(node);
            }
            //get node/old stored nodes:
            var newNodes = new List<BELROBEX.GuiRD.IElement>();
            foreach (var elementInGraph in ElementsInGraph)
            {
                if (elementInGraph.Key.ElementAddress.AddressType != BELROBEX.Common.AddressType.NodeAddress)
					continue;

                if (!storedNodes.Any(nodeInDb => nodeInDb.ElementAddress.Equals(elementInGraph.Key.ElementAddress)))
                    newNodes.Add(elementInGraph.Key);
            }
            return newNodes;
        }

        /// <summary>
        /// Finds the mapped links that have no stored entry. When there are some, links stored with
        /// zero points between the same node pairs are added to them, so those links are laid out
        /// again as well.
        /// </summary>
        private List<BELROBEX.GuiRD.IElement> GetNewLinks(Dictionary<long, List<Point>> links)
        {
            var linkStore = new Dictionary<BELROBEX.GuiRD.IElement, int>();

            foreach (var link2Pos in links)
            {
                var link = BELROBEX.GUIModel.Statics.ItsIModel.GetConfiguredLinksById(link2Pos.Key);
                if (link == null)
                    continue;
                linkStore.Add(link, link2Pos.Value.Count);
            }

            //get links
            var newLinks = new List<BELROBEX.GuiRD.IElement>();
            
            foreach (var elementInGraph in ElementsInGraph)
            {
                if (elementInGraph.Key.ElementAddress.AddressType != BELROBEX.Common.AddressType.LinkAddress)
                    continue;
                if (!linkStore.Any(linkInDb => linkInDb.Key.ElementAddress.Equals(elementInGraph.Key.ElementAddress)))
                    newLinks.Add(elementInGraph.Key);
            }
            if (newLinks.Count == 0)
                return newLinks;

            // For each node pair of a link stored with zero points, gathers every link between
            // those nodes in the graph that is also stored with zero points.
            var buggyLinks = new Dictionary<ElementPair, List<BELROBEX.GuiRD.IElement>>();
            foreach (var linkS in linkStore)
            {
                if (linkS.Value != 0)
                    continue;
                var eP = new ElementPair(linkS.Key.GetSourceNodeFromLink(), linkS.Key.GetTargetNodeFromLink(), "");
                if (buggyLinks.ContainsKey(eP))
                    continue;

                var linkEdges = LinkEdgeBetween(eP);
                var buggy = new List<BELROBEX.GuiRD.IElement>();
                foreach (var linkEdge in linkEdges)
                {
                    if (linkStore.ContainsKey(linkEdge) && linkStore[linkEdge] == 0)
                        buggy.Add(linkEdge);

                }
                buggyLinks[eP] = buggy;
            }

            // Node pairs of the new links, each pair once, and only when both ends are known.
            var newLinksEP = new List<ElementPair>();
            foreach (var link in newLinks)
            {
                var eP = new ElementPair(link.GetSourceNodeFromLink(), link.GetTargetNodeFromLink(), "");
                if (eP.First != null && eP.Second != null && !newLinksEP.Contains(eP))
                    newLinksEP.Add(eP);
            }
            foreach (var linkEP in newLinksEP)
            {
                if (buggyLinks.ContainsKey(linkEP))
                    newLinks.AddRange(buggyLinks[linkEP]);
            }
            return newLinks;
        }

        /// <summary>
        /// Null clears and hides the background; any other bytes are loaded into the visual and
        /// shown. If loading throws, a translated message names the layout, and the background is
        /// cleared and hidden, so the bytes are dropped as well. The control is redrawn in every
        /// case.
        /// </summary>
        public void SetBackground(byte[] backgroundBytes)
        {
            CurrentBackgroundImageByteArray = backgroundBytes;
            if (CurrentBackgroundImageByteArray != null)
            {
                try
                {
                    ImageVisualCreator.Init(CurrentBackgroundImageByteArray);
                    BackgroundVisible = true;
                }
                catch (Exception)
                {
                    // clear background data, the image could not be loaded
                    DXMessageBox.Show(string.Format(GuiTranslation.Translate("CVLoadBackgroundFailedText", ModuleType.MainApp), LayoutName), GuiTranslation.Translate("CVLoadBackgroundFailedTitle", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Error);
                    CurrentBackgroundImageByteArray = null;
                    ImageVisualCreator.Clear();
                    BackgroundVisible = false;
                }
            }
            else
            {
                ImageVisualCreator.Clear();
                BackgroundVisible = false;
            }
            if (ItsGraphControl != null)
                ItsGraphControl.Invalidate();
        }
		#endregion

		#region Icon
		/// <summary>
		/// Nodes and cards get node icons, links get edge icons and external LAN addresses get
		/// connection icons. Other address types and null elements return null.
		/// </summary>
		public ILabel GraphAddIcon(BELROBEX.GuiRD.IElement element, MyIconLabelStyle style)
		{
			if (element == null)
				return null;

			switch (element.ElementAddress.AddressType)
			{
				case Common.AddressType.NodeAddress:
					return AddNodeIconInGraph(element, style);

				case Common.AddressType.CardAddress:
					return AddNodeIconInGraph(element, style);

				case Common.AddressType.LinkAddress:
					return AddLinkIconInGraph(element, style);

				case Common.AddressType.ExternalLanAddress:
					return AddConnIconInGraph(element, style);

				default:
					return null;
			}
		}

        /// <summary>
        /// Restyles an existing icon only after checking that it is recorded, that its element is
        /// mapped, and that the mapped node or edge still holds that label. Each failed check is
        /// logged and ends the call.
        /// </summary>
        public void GraphUpdateIcon(BELROBEX.GuiRD.IElement element, ILabelStyle style)
        {
            if (element == null)
                return;

            if (!IconsInGraph.ContainsKey(element))
            {
                Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "GraphBase: GraphUpdateIcon, element icon not in graph {0}", element.ElementAddress.ToString());
                return;
            }

            var icon = IconsInGraph[element];
            
            if (!ElementsInGraph.ContainsKey(element))
            {
                Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "GraphBase: GraphUpdateIcon, element not in graph {0}", element.ElementAddress.ToString());
                return;
            }

            IModelItem elementModelItem = null;
            if (GetElementFromGraph(element, ref elementModelItem))
            {
                var node = elementModelItem as INode;
                if (node != null)
                {
                    if (!node.Labels.Contains(icon))
                    {
                        Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "GraphBase: GraphUpdateIcon, node has not that label {0}", element.ElementAddress.ToString());
                        return;
                    }
                }
                var edge = elementModelItem as IEdge;
                if (edge != null)
                {
                    if (!edge.Labels.Contains(icon))
                    {
                        Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "GraphBase: GraphUpdateIcon, link has not that label {0}", element.ElementAddress.ToString());
                        return;
                    }
                }
            }

            ItsGraphVM.SetStyle(icon, style);
        }

        /// <summary>
        /// Makes the same checks as GraphUpdateIcon, then removes the label and its entry. An
        /// element without an icon returns quietly.
        /// </summary>
        public void GraphRemoveIcon(BELROBEX.GuiRD.IElement element)
        {
            if (element == null)
                return;

            if (!IconsInGraph.ContainsKey(element))
                return;

            var icon = IconsInGraph[element];

            if (!ElementsInGraph.ContainsKey(element))
            {
                Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "GraphBase: GraphRemoveIcon, element not in graph {0}", element.ElementAddress.ToString());
                return;
            }

            IModelItem elementModelItem = null;
            if (GetElementFromGraph(element, ref elementModelItem))
            {
                var node = elementModelItem as INode;
                if (node != null)
                {
                    if (!node.Labels.Contains(icon))
                    {
                        Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "GraphBase: GraphRemoveIcon, node has not that label {0}", element.ElementAddress.ToString());
                        return;
                    }
                }
                var edge = elementModelItem as IEdge;
                if (edge != null)
                {
                    if (!edge.Labels.Contains(icon))
                    {
                        Common.Logging.Write(Common.KnownTracer.NetworkConfigurator, Common.TracingLevel.Error, "GraphBase: GraphRemoveIcon, link has not that label {0}", element.ElementAddress.ToString());
                        return;
                    }
                }
            }

            ItsGraphVM.Remove(icon);
            IconsInGraph.Remove(element);
        }

        /// <summary>
        /// Removes the labels of icons whose element is still mapped, then empties the dictionary
        /// for all elements.
        /// </summary>
        public void GraphRemoveAllIcons()
        {
            foreach (var icon in IconsInGraph)
            {
                IModelItem elementModelItem = null;
                if (GetElementFromGraph(icon.Key, ref elementModelItem))
                {
                    var iconlabel = IconsInGraph[icon.Key];
                    ItsGraphVM.Remove(iconlabel);
                }
            }
            IconsInGraph.Clear();
        }

        public bool GraphContainsIcon(BELROBEX.GuiRD.IElement element)
        {
            return IconsInGraph.ContainsKey(element);
        }


        #endregion Icon

        #region BaseControl
        /// <summary>
        /// Only nodes and links get a control label; cards and other address types are ignored.
        /// </summary>
        public void GraphAddBaseControl(BELROBEX.GuiRD.IElement element, BELROBEX.GuiRD.BaseControl baseControl)
        {
            switch (element.ElementAddress.AddressType)
            {
                case Common.AddressType.NodeAddress:
			 		AddNodeBaseControlInGraph(element, baseControl);
                    break;

                case Common.AddressType.LinkAddress:
                    AddLinkBaseControlInGraph(element, baseControl);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only links have their labels removed here; nodes and cards keep theirs.
        /// </summary>
        public void GraphRemoveBaseControl(BELROBEX.GuiRD.IElement element)
        {
            switch (element.ElementAddress.AddressType)
            {
				case Common.AddressType.NodeAddress:
                case Common.AddressType.CardAddress:
					break;

                case Common.AddressType.LinkAddress:
                    RemoveLinkBaseControlInGraph(element);
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region ZoomInOnElement
        /// <summary>
        /// A mapped element is zoomed to directly. Otherwise the element is tried as a connection,
        /// then checked as a service and as a protocol.
        /// </summary>
        public void ZoomInOnElement(BELROBEX.GuiRD.IElement element)
        {
            if (element == null)
                return;

            IModelItem modelItem = null;
            if (GetElementFromGraph(element, ref modelItem))
            {
                ZoomInOnModelItem(modelItem);
                return;
            }

            var connection = element as BELROBEX.GUIModel.Connection;
            if (connection != null)
            {
                ZoomInOnConnection(connection);
                return;
            }

            var service = element as BELROBEX.GUIModel.Service;
            if (service != null)
            {
                ZoomInOnService(service);
            }

            var protocol = element as BELROBEX.GUIModel.Protocol;
            if (protocol != null)
            {
                ZoomInOnProtocol(protocol);
            }
        }

        /// <summary>
        /// Edges are framed by 1 by 1 rectangles at both ports and at every bend, merged into one
        /// bounding box.
        /// </summary>
        private void ZoomInOnModelItem(IModelItem modelItem)
        {
            var node = modelItem as INode;
            var edge = modelItem as IEdge;

            if (node != null)
            {
                ZoomInOnRect(node.Layout.ToRectD());
                return;
            }

            if (edge != null)
            {
                var listOfRects = new List<RectD>
                {
                    new RectD(edge.SourcePort.Location.X, edge.SourcePort.Location.Y, 1, 1),
                    new RectD(edge.TargetPort.Location.X, edge.TargetPort.Location.Y, 1, 1)
                };
                listOfRects.AddRange(edge.Bends.Select(b => new RectD(b.Location.X, b.Location.Y, 1, 1)));

                ZoomInOnRect(GetBoundingBox(listOfRects));
            }
        }

        /// <summary>
        /// Below zoom 0.5 the view zooms to the rectangle and then fixes the zoom at 0.8; at 0.5 or
        /// more it only scrolls as far as needed to make the rectangle visible. Without a control
        /// nothing happens.
        /// </summary>
        private void ZoomInOnRect(RectD rect)
        {
            if (ItsGraphControl == null)
                return;

            // zoom level is far away from element!
            if (ItsGraphControl.Zoom < 0.5)
            {
                ItsGraphControl.ZoomTo(rect);
                ItsGraphControl.Zoom = 0.8;
            }
            else
            {
                ItsGraphControl.EnsureVisible(rect);
            }
        }

        /// <summary>
        /// Frames every mapped node of the connection. When no node is mapped, the box is a default
        /// empty rectangle.
        /// </summary>
        private void ZoomInOnConnection(BELROBEX.GUIModel.Connection connection)
        {
            var listOfRects = new List<RectD>();

            foreach (var elementAddress in connection.ConnectionInfoFromDataHandler.GetConnNodes())
            {
                var node = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.ConfiguredNode>(elementAddress);
                if (node == null)
                    continue;

                IModelItem nodeView = null;
                if (!GetElementFromGraph(node, ref nodeView))
                    continue;

                var graphNode = nodeView as INode;
                if (graphNode == null)
                    continue;

                listOfRects.Add(graphNode.Layout.ToRectD());
            }

            ZoomInOnRect(GetBoundingBox(listOfRects));
        }

        /// <summary>
        /// Zooms to each connection the service uses in turn, so each call may move the view again.
        /// </summary>
        private void ZoomInOnService(BELROBEX.GUIModel.Service service)
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
            if (wizard == null) return;

            var wizardToModel = wizard.GetWizardInfo() as BELROBEX.GUIModel.IWizardToModelInfo;
            if (wizardToModel == null) return;

            // get nodes via connection
            foreach (var connection in wizardToModel.GetUsedConnectionsExtraInfoForService(service.GetItsWizardData()))
            {
                ZoomInOnConnection(connection.Key);
            }
        }

        /// <summary>
        /// Frames the nodes reported by the protocol's wizard info and disposes that info object
        /// after use. Returns early when either the info or the wizard data is missing.
        /// </summary>
        private void ZoomInOnProtocol(BELROBEX.GUIModel.Protocol protocol)
        {
            var protocolToMiniApp = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(protocol.GetType().Name)?.GetWizardInfo() as ProtocolWizardToMiniAppInfo;
            var wizardData = protocol.GetItsWizardData();
            if (protocolToMiniApp == null || wizardData == null)
                return;

            var listOfRects = new List<RectD>();

            var involvedNodes = protocolToMiniApp.GetInvolvedNodes(wizardData);
            foreach (var node in involvedNodes)
            {
                IModelItem nodeView = null;
                if (!GetElementFromGraph(node, ref nodeView))
                    continue;

                var graphNode = nodeView as INode;
                if (graphNode == null)
                    continue;

                listOfRects.Add(graphNode.Layout.ToRectD());
            }

            ZoomInOnRect(GetBoundingBox(listOfRects));

            ((IDisposable)protocolToMiniApp).Dispose();
        }
        #endregion ZoomInOnElement

        #region misc

        /// <summary>
        /// Gets bounding rectangle of some points. Used for zoom in on elements in NE Manager.
        /// </summary>
        public static RectD GetBoundingBox(List<RectD> points)
        {
            // Union of the rectangles: (0,0,1,1) and (10,5,1,1) give (0,0,11,6). A null or empty
            // list gives a default rectangle.
            if (points == null || points.Count == 0)
            {
                return new RectD();
            }

            double minX = points[0].MinX;
            double maxX = points[0].MaxX;
            double minY = points[0].MinY;
            double maxY = points[0].MaxY;

            foreach (var pos in points.Skip(1))
            {
                minX = Math.Min(minX, pos.MinX);
                maxX = Math.Max(maxX, pos.MaxX);
                minY = Math.Min(minY, pos.MinY);
                maxY = Math.Max(maxY, pos.MaxY);
            }

            return new RectD(minX, minY, maxX - minX, maxY - minY);
        }
        #endregion misc

        #endregion
        #endregion
        #endregion
        #endregion
    }
}
