/*
 * Builds and drives the bandwidth detail popup for one configured link as a yFiles graph. Draw
 * resolves the link's two end nodes. For each direction it adds pairs of small start and end nodes
 * joined by bandwidth edges: one pair per service, one per connection, one for DCN and one for the
 * link total. It also adds a large node per end, joined to its side by an overview edge that
 * carries a usage percentage. Node and edge tags are published through the graph's mapper
 * registry, and linkLayouter positions everything using the BandwidthScale that Draw or BwValue
 * sets. Clickable name labels are remembered so SelectCommandExecute can open their element
 * through showExtraElementCommand and move the viewport, and ChangeElementLabel can rename labels
 * later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.TxcareFeatureToggles;
using yWorks.Canvas;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.Util.Geom;
using BELROBEX.Common;
using DevExpress.Xpf.Core;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// ViewModel for the link details popup.
    /// </summary>
    public class GraphPopupVM : BaseControl
    {

        /// <summary>
        /// Owns the graph control, its graph and its editor input mode. It is created once in the
        /// constructor and disposed in OnDispose.
        /// </summary>
        public GraphDefaultVM MyGraphBase { get; private set; }

        public IGraph ItsBaseGraphVM
        {
            get
            {
                // Shortcut to MyGraphBase's graph. Draw creates every node, edge and label through
                // it, and ChangeElementLabel rewrites label text through it.
                return MyGraphBase.ItsGraphVM;
            }
        }

        #region values for graph
        /// <summary>
        /// Tag of every node that Draw creates, keyed by node. Each Draw replaces it with a fresh
        /// mapper registered under the name MyBanwidthLinkTags. RefreshEdgeCenter reads it back to
        /// get the bounding box of a clicked edge's source node.
        /// </summary>
        IMapper<INode, BanwidthLinkTag> nodeMapper = new DictionaryMapper<INode, BanwidthLinkTag>();
        /// <summary>
        /// Tags of the two overview edges that join each end node to its link pair. Each Draw
        /// replaces it and registers it under MyEdgeCropLength.
        /// </summary>
        IMapper<IEdge, BanwidthOverviewLinkTag> edgeCropMapper = new DictionaryMapper<IEdge, BanwidthOverviewLinkTag>();
        Dictionary<ILabel, IElement> labelCommands = new Dictionary<ILabel, IElement>(); // Here we memorise which label should lead to a command
        Dictionary<IElement, List<ILabel>> elementLabels = new Dictionary<IElement, List<ILabel>>(); // Here we memorise elements label to change name when they are changed, edit link detail if we changed a name

        /// <summary>
        /// Separate instances of the same style type. Draw always gives the start node of a pair
        /// sourceNodeStyle and the end node targetNodeStyle.
        /// </summary>
        INodeStyle sourceNodeStyle;
        INodeStyle targetNodeStyle;
        /// <summary>
        /// Style of the two large 200 by 100 nodes that stand for the link's end nodes.
        /// </summary>
        INodeStyle nodeStyle;

        IEdgeStyle myBandwidthEdgeStyle;
        /// <summary>
        /// Used for both overview edges; each BanwidthOverviewLinkTag created in Draw is also given
        /// this same instance.
        /// </summary>
        IEdgeStyle nodeLinkEdgeStyle;

        ILabelStyle servLabelStyle;
        /// <summary>
        /// Drawn with a transparent pen, so the edge joining the two end nodes is not visible.
        /// </summary>
        IEdgeStyle nodenodeEdgeStyle;
        /// <summary>
        /// Both name label styles receive SelectCommand. Reading it in InitStyleAndModels creates
        /// the command, so the styles and the property share one instance.
        /// </summary>
        ILabelStyle connLabelStyle;

        ILabelStyle servBwLabelStyle;
        ILabelStyle linkBwLabelStyle;
        ILabelStyle nodeLinkLabelStyle;

        /// <summary>
        /// Exterior models with 40 units of insets: north for forward service and DCN figures,
        /// south for the reverse side.
        /// </summary>
        GenericLabelModel serviceBWLabelModel;
        GenericLabelModel serviceReverseBWLabelModel;

        /// <summary>
        /// Same north and south positions with 200 units of insets, used for the link totals on the
        /// end nodes and for the L1 capacity text.
        /// </summary>
        GenericLabelModel linkBWLabelModel;
        GenericLabelModel linkReverseBWLabelModel;

        /// <summary>
        /// Places forward service and connection names above and to the left of their edge, at
        /// distance 100. Reverse-side names are centred instead.
        /// </summary>
        GenericLabelModel connServiceNameLabelModel;
        /// <summary>
        /// Slider model along an overview edge; Draw places each percentage label with
        /// CreateParameterFromTarget(0, 1).
        /// </summary>
        RotatedSliderEdgeLabelModel nodeLinkLabelModel;

        /// <summary>
        /// Command to open the connetion details in the overview.
        /// </summary>
        private ICommand showExtraElementCommand;
        /// <summary>
        /// In case of start deatailed with selecting an connection, we save the selected link here to open the link details with intial links selected later.
        /// </summary>
        private ConfiguredLink selectedLink;
        /// <summary>
        /// Layouter for arraging the nodes and edges, it also invaidates the graph that the Styles and Labelmodels are redrawn.
        /// </summary>
        MyDetailLinkLayouter linkLayouter = new MyDetailLinkLayouter();
        #endregion

        #region values from Xaml
        /// <summary>
        /// Written only through BwValue. ReDraw copies it into linkLayouter.BandwidthScale, in
        /// place of the scale that Draw computed.
        /// </summary>
        private double bwValue;
        /// <summary>
        /// the set value for adding some constant amount of bandwidth.
        /// </summary>
        public double BwValue
        {
            get
            {
                return bwValue;
            }
            set
            {
                bwValue = value;
                // Every assignment triggers a relayout, but ReDraw does nothing until Draw has set
                // itsElement.
                ReDraw();
            }
        }

        private ICommand selectCommand;
        /// <summary>
        /// Command for selecting an label
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                // Created lazily on first read. InitStyleAndModels reads it during construction,
                // so the instance exists before any label style uses it.
                if (selectCommand == null)
                {
                    selectCommand = new RelayCommand<ILabel>(param => SelectCommandExecute(param));
                }
                return selectCommand;
            }
        }

        /// <summary>
        /// Element of the last Draw call that passed its null checks. It is set even when Draw
        /// returns early afterwards, so ReDraw also runs after such a call.
        /// </summary>
        private IElement itsElement;
        /// <summary>
        /// Backing field for LocalFitCommand, created on first read.
        /// </summary>
        private ICommand localFitCommand;
        #endregion

        /// <summary>
        /// ViewModel for the link details popup.
        /// </summary>
        /// <param name="showExtraElementCommand">The Command to open the connetion details in the overview.</param>
        public GraphPopupVM(ICommand showExtraElementCommand)
        {
            MyGraphBase = new GraphDefaultVM(false, false);
            // Subscribed before any model can load. Every later model initialisation therefore
            // adds the input mode and runs the layout.
            MyGraphBase.InitGraphModelDone += ElementsGraph_InitGraphModelDone;
            MyGraphBase.SameGraphControlOnReload = true;
            this.showExtraElementCommand = showExtraElementCommand;

            // Must run before Draw, which uses these styles and models without null checks.
            InitStyleAndModels();
            // Switches the editor input mode to a read-only setup before the first model arrives.
            GraphConfigureInteraction();
        }

        protected override void OnDispose()
        {
            // Unhooks the event before MyGraphBase is disposed. Any exception during cleanup is
            // logged at Information level and not rethrown.
            try
            {
                MyGraphBase.InitGraphModelDone -= ElementsGraph_InitGraphModelDone;
                if (nodeMapper != null)
                {
                    // Mappers are removed by the registry names Draw used, not by instance.
                    MyGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper("MyBanwidthLinkTags");
                }
                if (edgeCropMapper != null)
                {
                    MyGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper("MyEdgeCropLength");
                }
                MyGraphBase.Dispose();
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "OnDispose {0}: {1}", this.GetType().Name, e.ToString());
            }
        }

        #region init and set graph
        /// <summary>
        /// a function for initlializing the styles and labelmodels.
        ///  </summary>
        private void InitStyleAndModels()
        {
            // Style of the extra nodes between the links
            nodeStyle = new ShapeNodeStyle(ShapeNodeShape.RoundRectangle, new Pen(Brushes.Black, 4), Brushes.White);
            // Sourcesite style for the extra nodes between the links
            this.sourceNodeStyle = new MyBandwidthNodeStyle();
            // Targetside style for the extra nodes between the links
            this.targetNodeStyle = new MyBandwidthNodeStyle();
            // Style for bandwidth - the nodes between groups of links -style
            this.myBandwidthEdgeStyle = new MyBandwidthEdgeStyle();

            // Edge Style for the arrow beween the node items
            IArrow arrow = new Arrow() { Scale = 8, Type = ArrowType.EllipseGeo, Pen = new Pen(Brushes.Black, 2), Brush = Brushes.Black, CropLength = 0 };
            // The ellipse arrow with scale 8 and a 2-unit pen is handed to the overview edge style
            // together with 20 and DefaultArrow.None.
            nodeLinkEdgeStyle = new MyBandwidthOverviewEdgeStyle(20, DefaultArrow.None, arrow);

            nodenodeEdgeStyle = new PolylineEdgeStyle(new Pen(Brushes.Transparent, 0.5));

            // Labelmodel for the slider along the crossing edge and its style
            nodeLinkLabelStyle = new MyBandwidthPercLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 40, Brushes.Black));
            // The percentage text on each overview edge uses this slider model with 40-point
            // Arial.
            nodeLinkLabelModel = new RotatedSliderEdgeLabelModel(0, 0, false, true);

            // Styles and Labelmodels for commands
            servLabelStyle = new MyBandwdithLabelStyle(this.SelectCommand, new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 30, Brushes.Black));
            connLabelStyle = new MyBandwdithLabelStyle(this.SelectCommand, new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 30, Brushes.Black));

            // Styles and Labelmodels for bandwidth labels
            var clickableLabelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 25, Brushes.White);
            // Bandwidth figures are white text over a hover brush: service and DCN figures at size
            // 25, link totals at size 40.
            servBwLabelStyle = new MyHooverLabelStyle(clickableLabelStyle, MyBrushes.TransparentHooverLabelBrush());

            var clickableLinkLabelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 40, Brushes.White);
            linkBwLabelStyle = new MyHooverLabelStyle(clickableLinkLabelStyle, MyBrushes.TransparentHooverLabelBrush());

            // Insets of 40 keep service figures away from their small node; link totals use 200
            // below.
            ExteriorLabelModel exteriorLabelModel = new ExteriorLabelModel() { Insets = new InsetsD(40) };

            serviceBWLabelModel = new GenericLabelModel(exteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.North));
            serviceReverseBWLabelModel = new GenericLabelModel(exteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.South));

            ExteriorLabelModel linkLabelModel = new ExteriorLabelModel() { Insets = new InsetsD(200) };
            linkBWLabelModel = new GenericLabelModel(linkLabelModel.CreateParameter(ExteriorLabelModel.Position.North));
            linkReverseBWLabelModel = new GenericLabelModel(linkLabelModel.CreateParameter(ExteriorLabelModel.Position.South));

            NinePositionsEdgeLabelModel centerModel = new NinePositionsEdgeLabelModel { Distance = 100 };
            // Above and Left are flags combined into one of the nine positions: above the edge,
            // toward its left end.
            connServiceNameLabelModel = new GenericLabelModel(centerModel.CreateParameter(NinePositionsEdgeLabelModel.Position.Above | NinePositionsEdgeLabelModel.Position.Left));
        }

        private void ElementsGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // we need it after inital model creation otherwise the old graph get displayed and mapper are not set the new one
                MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);
                // Runs linkLayouter on the freshly loaded model, passing 200 and false as they
                // stand. Draw and ReDraw pass 0 instead.
                this.MyGraphBase.DoCustomLayoutNetwork(linkLayouter, 200, false);
            }
            catch (Exception ex)
            {
                // Failures are shown over the main window and logged, not rethrown.
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Opens the details of the element behind the clicked label and highlights it,
        /// a second click on a highlighted label returns to the link details.
        /// </summary>
        /// <param name="edgeLabelView">the clicked label</param>
        private void SelectCommandExecute(ILabel edgeLabelView)
        {
            // Labels without a ModelItemTag are ignored. In Draw only the forward service and
            // connection name labels get one, so clicks on reverse names, DCN or figures end here.
            if (edgeLabelView == null)
            {
                return;
            }

            ModelItemTag tag = edgeLabelView.Tag as ModelItemTag;
            if (tag == null)
            {
                return;
            }

            // Second click on an already highlighted label returns to the link details.
            if (tag.ElementExtraHighlight)
            {
                // For a link element only the label is re-rendered; no command runs and the
                // highlights stay as they are.
                if (tag.ItsElement is ConfiguredLink)
                {
                    tag.ReRenderElement = true;
                    this.MyGraphBase.InvalidateDisplays();
                    return;
                }
                // Without a link saved by Draw there are no details to return to, so nothing
                // changes.
                if (selectedLink == null)
                {
                    return;
                }
                // Reopens the link saved by Draw, then clears every highlight. The clicked tag's
                // own flag is now false, so the refresh below fits the whole graph instead of
                // zooming.
                showExtraElementCommand.Execute(selectedLink);
                foreach (KeyValuePair<ILabel, IElement> labelCommand in labelCommands)
                {
                    ModelItemTag labelTag = labelCommand.Key.Tag as ModelItemTag;
                    if (labelTag != null)
                    {
                        labelTag.ElementExtraHighlight = false;
                    }
                }
            }
            else
            {
                // First click opens the element stored for this label, if any, then makes this
                // label the only highlighted one.
                if (labelCommands.ContainsKey(edgeLabelView))
                {
                    showExtraElementCommand.Execute(labelCommands[edgeLabelView]);
                }
                foreach (KeyValuePair<ILabel, IElement> labelCommand in labelCommands)
                {
                    ModelItemTag labelTag = labelCommand.Key.Tag as ModelItemTag;
                    if (labelTag != null)
                    {
                        labelTag.ElementExtraHighlight = false;
                    }
                }
                // Set after the loop, which also cleared this label's flag, so it ends up true.
                // The refresh below then zooms toward its edge.
                tag.ElementExtraHighlight = true;
            }

            this.MyGraphBase.InvalidateDisplays();
            // Draw puts the clickable name labels on edges; a label owned by a node skips the
            // viewport change.
            IEdge ownerEdge = edgeLabelView.Owner as IEdge;
            if (ownerEdge != null)
            {
                RefreshEdgeCenter(ownerEdge, tag.ElementExtraHighlight);
            }
        }

        /// <summary>
        /// Command for an ignorant fit to bounds which takes the Node boundingboxes into account
        /// </summary>
        public ICommand LocalFitCommand
        {
            get
            {
                return localFitCommand ?? (localFitCommand = new RelayCommand(() => LocalFitCommandExecute()));
            }
        }
        /// <summary>
        /// Runs a LayoutExecutor with an EmptyLayouter, so node positions stay as they are and only
        /// the viewport animates to the graph bounds with 20 units of insets. The 1 ms duration
        /// makes the move practically instant, and UpdateContentRect set to false leaves the
        /// content rectangle untouched.
        /// </summary>
        private void LocalFitCommandExecute()
        {
            EmptyLayouter layouter = new EmptyLayouter();
            var lxc = new LayoutExecutor(this.MyGraphBase.ItsGraphControl, layouter)
            {
                AnimateViewport = true,
                EasedAnimation = true,
                RunInThread = true,
                TargetBoundsInsets = new InsetsD(20.0),
                UpdateContentRect = false,
                Duration = TimeSpan.FromMilliseconds(1)
            };

            lxc.Start();
        }
        #endregion

        /// <summary>
        /// Function for customising the interaction of the control elements
        /// </summary>
        private void GraphConfigureInteraction()
        {
            // Nothing can be clicked, selected or moved through the editor input mode, and
            // tooltips are offered only for ports and edges. The label styles are handed
            // SelectCommand separately.
            this.MyGraphBase.EditorInputMode.ClickableItems = global::yWorks.yFiles.UI.Model.GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.SelectableItems = global::yWorks.yFiles.UI.Model.GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.MovableItems = global::yWorks.yFiles.UI.Model.GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.ToolTipItems = global::yWorks.yFiles.UI.Model.GraphItemTypes.Port | global::yWorks.yFiles.UI.Model.GraphItemTypes.Edge;
            ((AbstractConcurrentInputMode)(this.MyGraphBase.EditorInputMode)).Enabled = true;
        }

        /// <summary>
        /// we can adjust the bandwidth and redraw it
        /// </summary>
        private void ReDraw()
        {
            // itsElement stays null until Draw runs, so BwValue changes made before then lay
            // nothing out.
            if (itsElement == null)
            {
                return;
            }

            // Uses the raw BwValue as scale and relayouts with false as the last argument, where
            // Draw passes true.
            linkLayouter.BandwidthScale = this.bwValue;
            this.MyGraphBase.DoCustomLayoutNetwork(linkLayouter, 0, false);
        }

        #region draw Function
        /// <summary>
        /// main function to draw a graph
        /// </summary>
        /// <param name="element">for which we are drawing</param>
        /// <param name="detailLinkData">information about the services</param>
        public void Draw(IElement element, WCFWizardData detailLinkData)
        {
            // Both arguments must be non-null; otherwise the current graph stays as it is.
            if (element == null || detailLinkData == null)
            {
                return;
            }
            // Stored before the link checks below, so a later ReDraw runs even if this element
            // turns out not to be a drawable link.
            this.itsElement = element;
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(detailLinkData);

            // The old model is removed first, so every early return below leaves the popup without
            // the previous drawing.
            MyGraphBase.RemoveGraphModel();
            // The priority abbreviation entry is always added to the legend; the HQoS entry only
            // when FeatureHQos is enabled.
            MyGraphBase.LegendList.Add(GuiTranslation.Translate("LinkDetailGraphPriorityShort", ModuleType.MainApp) + " = " + GuiTranslation.Translate("LinkDetailGraphPriority", ModuleType.MainApp));
            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureHQos>())
            {
                MyGraphBase.LegendList.Add(GuiTranslation.Translate("LinkDetailGraphHQosPriorityShort", ModuleType.MainApp) + " = " + GuiTranslation.Translate("LinkDetailGraphHQosPriority", ModuleType.MainApp));
            }
            MyGraphBase.LegendVisible = true;

            // Both lookups refer to labels of the old graph. They are emptied so clicks and
            // renames only reach labels created below.
            labelCommands.Clear();
            elementLabels.Clear();

            // Fresh mappers are registered under the same names on each call, so lookups never see
            // nodes or edges from an earlier drawing.
            MyGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper("MyBanwidthLinkTags");
            nodeMapper = new DictionaryMapper<INode, BanwidthLinkTag>();
            MyGraphBase.ItsGraphVM.MapperRegistry.AddMapper("MyBanwidthLinkTags", nodeMapper);

            MyGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper("MyEdgeCropLength");
            edgeCropMapper = new DictionaryMapper<IEdge, BanwidthOverviewLinkTag>();
            MyGraphBase.ItsGraphVM.MapperRegistry.AddMapper("MyEdgeCropLength", edgeCropMapper);

            // First I draw the lines between the two Nodes
            ConfiguredLink configuredLink = element as ConfiguredLink;
            LinkAddress addres = configuredLink?.ElementAddress as LinkAddress;

            // check if this link has ports
            if (configuredLink == null || addres == null)
            {
                return;
            }

            // Both end points are resolved through the model. Drawing stops on a missing port, a
            // port without a parent, or a node that is not a ConfiguredNode.
            Port sourcePort = global::BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(addres.FirstEndPoint);
            Port targetPort = global::BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(addres.SecondEndPoint);
            ConfiguredNode sourceNode = sourcePort != null && sourcePort.Parent != null ? sourcePort.GetNode() as ConfiguredNode : null;
            ConfiguredNode targetNode = targetPort != null && targetPort.Parent != null ? targetPort.GetNode() as ConfiguredNode : null;
            if (sourceNode == null || targetNode == null)
            {
                return;
            }

            /// addition up the forward bandwidth of all connections
            double linkAddedUpBw = 0;

            /// first initialize the downchain bandwidth which is added on both sides
            double dcnBw = dataHandler.GetReservedBandwidth(element.ElementAddress) is null ? 0 : ((double)dataHandler.GetReservedBandwidth(element.ElementAddress).Value) / 1000;
            // dcnBw is the reserved value divided by 1000, and this text divides by 1000 again. A
            // reserved value of 2,000,000 gives a dcnBw of 2000 and the text 2.0 with the
            // translated Mbps unit. Both sides show this same text.
            string dCNBwText = String.Format("{0:N1} {1}", dcnBw / 1000, GuiTranslation.Translate("Mbps", ModuleType.Common));

            // First pass: the forward direction (true), drawn for the source node. A connection
            // the model cannot resolve is skipped and adds nothing to linkAddedUpBw; an unresolved
            // service likewise adds nothing to its connection's total.
            foreach (var connectionInLink in dataHandler.GetDetailedBandwidthProfilePerService(configuredLink.ElementAddress, true))
            {
                Connection connection = global::BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connectionInLink.Key);
                if (connection != null)
                {
                    double connectionTotalUsedBw = 0;

                    foreach (var service in connectionInLink.Value)
                    {
                        Service itsService = global::BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Service>(service.Key);
                        if (itsService != null)
                        {
                            // Each service CIR is divided by 1000 and summed into its connection's
                            // total. For example, CIRs of 2000 and 500 give 2 and 0.5, so the
                            // connection carries 2.5.
                            double serviceBW = service.Value.Cir / 1000;
                            connectionTotalUsedBw += serviceBW;

                            // Two equal tags, the second marked IsSource false, become the start
                            // and end of one pair. Their two 5 by 5 nodes are joined by a
                            // bandwidth edge that carries the start tag.
                            BanwidthLinkTag sourceBW = new BanwidthLinkTag(serviceBW, BanwidthLinkTag.EnumEdgeType.eService, itsService, connection, false);
                            BanwidthLinkTag targetBW = new BanwidthLinkTag(serviceBW, BanwidthLinkTag.EnumEdgeType.eService, itsService, connection, false) { IsSource = false };
                            INode servBwStartNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, sourceBW);
                            INode servBwEndNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, targetBW);

                            // Every node Draw creates is also entered in nodeMapper. That is how
                            // its tag is found through the registry name and by RefreshEdgeCenter.
                            this.nodeMapper[servBwStartNode] = sourceBW;
                            this.nodeMapper[servBwEndNode] = targetBW;

                            var vitualEdge = this.ItsBaseGraphVM.CreateEdge(servBwStartNode, servBwEndNode, this.myBandwidthEdgeStyle, sourceBW);

                            // Only forward name labels get a ModelItemTag and a labelCommands
                            // entry, which makes them the labels SelectCommandExecute reacts to.
                            ModelItemTag serviceTag = new ModelItemTag(itsService);
                            var serviceNameLabel = this.ItsBaseGraphVM.AddLabel(vitualEdge, this.connServiceNameLabelModel.CreateDefaultParameter(), this.servLabelStyle, itsService.GetShortName(), serviceTag);
                            this.labelCommands.Add(serviceNameLabel, itsService);
                            this.SaveElementLabel(itsService, serviceNameLabel);

                            // Fractional values show three decimals and whole ones none. For
                            // example, 2.5 gives 2.500 and 3 gives 3, each followed by the
                            // translated unit.
                            string serviceLabelText = (serviceBW - (int)serviceBW) > 0 ? string.Format("{0:N3} {1}", serviceBW, GuiTranslation.Translate("Mbps", ModuleType.Common))
                                : string.Format("{0:N0} {1}", serviceBW, GuiTranslation.Translate("Mbps", ModuleType.Common));

                            // Services without HQoS get their priority added; on the forward side
                            // it comes after the figure.
                            if (!itsService.UseHQos)
                            {
                                serviceLabelText += $" / {GuiTranslation.Translate("LinkDetailGraphPriorityShort", ModuleType.MainApp)}{itsService.ServicePriorityFromDatahandler}";
                            }
                            // The forward figure sits north of the pair's end node.
                            this.ItsBaseGraphVM.AddLabel(servBwEndNode, this.serviceBWLabelModel.CreateDefaultParameter(), this.servBwLabelStyle, serviceLabelText);
                        }
                    }
                    // Added after all services, so the forward link total is the sum of the
                    // service CIRs of all resolved connections.
                    linkAddedUpBw += connectionTotalUsedBw;

                    // Connection pairs repeat the service pattern, using the summed value and the
                    // link as second reference.
                    BanwidthLinkTag connectionBwStart = new BanwidthLinkTag(connectionTotalUsedBw, BanwidthLinkTag.EnumEdgeType.eConnection, connection, configuredLink, false);
                    BanwidthLinkTag connectionBwEnd = new BanwidthLinkTag(connectionTotalUsedBw, BanwidthLinkTag.EnumEdgeType.eConnection, connection, configuredLink, false) { IsSource = false };
                    INode connectionBwStartNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, connectionBwStart);
                    INode connectionBwEndNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, connectionBwEnd);
                    this.nodeMapper[connectionBwStartNode] = connectionBwStart;
                    this.nodeMapper[connectionBwEndNode] = connectionBwEnd;

                    var connectionEdge = this.ItsBaseGraphVM.CreateEdge(connectionBwStartNode, connectionBwEndNode, this.myBandwidthEdgeStyle, connectionBwStart);

                    ModelItemTag conTag = new ModelItemTag(connection);
                    string conLabelName = connection.GetShortName();
                    // HQoS connections show their application priority, appended to the short
                    // name.
                    if (connection.UseHQos)
                    {
                        conLabelName += $" / {GuiTranslation.Translate("LinkDetailGraphHQosPriorityShort", ModuleType.MainApp)}{connection.HQosApplicationPriority}";
                    }
                    var connectionLabel = this.ItsBaseGraphVM.AddLabel(
                        connectionEdge,
                        this.connServiceNameLabelModel.CreateDefaultParameter(),
                        this.connLabelStyle,
                        conLabelName,
                        conTag);
                    labelCommands.Add(connectionLabel, connection);
                    SaveElementLabel(connection, connectionLabel);
                }
            }

            // The DCN pair divides dcnBw by 1000 again for its tags; with the 2000 example above,
            // each tag holds 2.
            BanwidthLinkTag dcnSourceTag = new BanwidthLinkTag(dcnBw / 1000, BanwidthLinkTag.EnumEdgeType.eDcn, configuredLink, null, false);
            BanwidthLinkTag dcnTargetTag = new BanwidthLinkTag(dcnBw / 1000, BanwidthLinkTag.EnumEdgeType.eDcn, configuredLink, null, false) { IsSource = false };
            var sourceNodeSource = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, dcnSourceTag);
            var sourceNodeTarget = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, dcnTargetTag);
            this.nodeMapper[sourceNodeSource] = dcnSourceTag;
            this.nodeMapper[sourceNodeTarget] = dcnTargetTag;
            var dcnEdge = this.ItsBaseGraphVM.CreateEdge(sourceNodeSource, sourceNodeTarget, this.myBandwidthEdgeStyle, dcnSourceTag);
            // The DCN figure sits north of the end node, and the translated DCN name is centred on
            // the edge. Neither label has a ModelItemTag.
            this.ItsBaseGraphVM.AddLabel(sourceNodeTarget, this.serviceBWLabelModel.CreateDefaultParameter(), this.servBwLabelStyle, dCNBwText);
            this.ItsBaseGraphVM.AddLabel(dcnEdge, NinePositionsEdgeLabelModel.CenterCentered, this.connLabelStyle, GuiTranslation.Translate("DCN", ModuleType.MainApp));
            // This DCN start node later carries the L1 capacity label.
            var beforeMiddleNode = sourceNodeSource;

            /// addition up the backward bandwidth of all connections
            double linkAddedUpBwReverse = 0;
            // The forward link pair carries the forward total and the source node as its
            // reference.
            BanwidthLinkTag linkSourceTag = new BanwidthLinkTag(linkAddedUpBw, BanwidthLinkTag.EnumEdgeType.eLink, configuredLink, sourceNode, false);
            BanwidthLinkTag linkTargetTag = new BanwidthLinkTag(linkAddedUpBw, BanwidthLinkTag.EnumEdgeType.eLink, configuredLink, sourceNode, false) { IsSource = false };
            INode linkSourceNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, linkSourceTag);
            INode linkTargetNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, linkTargetTag);
            this.nodeMapper[linkSourceNode] = linkSourceTag;
            this.nodeMapper[linkTargetNode] = linkTargetTag;
            this.ItsBaseGraphVM.CreateEdge(linkSourceNode, linkTargetNode, this.myBandwidthEdgeStyle, linkSourceTag);

            // Saved for SelectCommandExecute, which reopens this link on a second click of a
            // highlighted label.
            this.selectedLink = configuredLink; // save link as value to start link details afterwards

            INode beforeCenterNode;
            {
                /// Draw the main node
                BanwidthLinkTag nodeTag = new BanwidthLinkTag(linkAddedUpBw, BanwidthLinkTag.EnumEdgeType.eNode, sourceNode, null, false);
                // Large node for the source end. Its name label is kept in elementLabels for
                // renames but is not added to labelCommands.
                beforeCenterNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 200, 100), this.nodeStyle, nodeTag);
                nodeMapper[beforeCenterNode] = nodeTag;

                var nameLabel = this.ItsBaseGraphVM.AddLabel(
                    beforeCenterNode,
                    InteriorLabelModel.West,
                    this.connLabelStyle,
                    sourceNode.GetShortName());
                this.SaveElementLabel(sourceNode, nameLabel);
            }

            // totalbandwidth adds the data handler's forward CIR to dcnBw; the text then divides
            // the sum by 1000.
            double totalbandwidth = dataHandler.GetTotalUsedForwardBandwidth(configuredLink.ElementAddress, true).Cir + dcnBw;
            // An L2 capacity missing in the data handler counts as 0.
            double linkL2Bw = dataHandler.GetLinkCapacityL2(configuredLink.ElementAddress) is null ? 0 : ((double)dataHandler.GetLinkCapacityL2(configuredLink.ElementAddress).Value) / 1000;
            // With a known L2 capacity the label reads used over capacity, otherwise only used.
            // For example, a total of 5000 and L2 of 10000 show 5.000 and 10.000, each with the
            // translated unit.
            string bwText = linkL2Bw > 0 ? string.Format("{0:N3} {2} / {1:N3} {2}", totalbandwidth / 1000, linkL2Bw / 1000, GuiTranslation.Translate("Mbps", ModuleType.Common))
                    : string.Format("{0:N3} {1}", totalbandwidth / 1000, GuiTranslation.Translate("Mbps", ModuleType.Common));
            this.ItsBaseGraphVM.AddLabel(
                beforeCenterNode,
                linkBWLabelModel.CreateDefaultParameter(),
                linkBwLabelStyle,
                bwText);

            double linkL1Bw = dataHandler.GetLinkCapacityL1(configuredLink.ElementAddress) is null ? 0 : ((double)dataHandler.GetLinkCapacityL1(configuredLink.ElementAddress).Value) / 1000;
            // The L1 capacity is shown only when the L2 capacity is known; otherwise an empty
            // label is still added.
            string text = linkL2Bw > 0 ? string.Format("{0:N0} {1}", linkL1Bw, GuiTranslation.Translate("Mbps", ModuleType.Common)) : string.Empty;
            this.ItsBaseGraphVM.AddLabel(
                beforeMiddleNode,
                linkReverseBWLabelModel.CreateDefaultParameter(),
                linkBwLabelStyle,
                text);

            BanwidthOverviewLinkTag overviewSource = new BanwidthOverviewLinkTag(this.nodeLinkEdgeStyle) { ItsElement = element };
            // Usage in percent, or 0 when there is no L2 capacity, so nothing is divided by zero.
            // A total of 5000 over 10000 gives 50.
            double percentage = (linkL2Bw != 0 ? (totalbandwidth * 100) / linkL2Bw : 0);
            overviewSource.SetBandwidth(percentage);

            // Overview edge from the source end node to the forward link pair. Its tag also goes
            // into edgeCropMapper and to its percentage label, whose text is empty.
            var vitualEdgetoNode1 = this.ItsBaseGraphVM.CreateEdge(beforeCenterNode, linkSourceNode, this.nodeLinkEdgeStyle, overviewSource);
            this.edgeCropMapper[vitualEdgetoNode1] = overviewSource;
            this.ItsBaseGraphVM.AddLabel(vitualEdgetoNode1, this.nodeLinkLabelModel.CreateParameterFromTarget(0, 1), this.nodeLinkLabelStyle, "", overviewSource);


            /***First make all the services of the other direction for the second Node******/
            foreach (var connectionInLink in dataHandler.GetDetailedBandwidthProfilePerService(configuredLink.ElementAddress, false))
            {
                // Second pass: the reverse direction (false) for the target node. It follows the
                // forward steps with true as the last tag argument, but names are centred, carry
                // no ModelItemTag, are not added to labelCommands, and priorities come before the
                // figures.
                Connection connection = global::BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connectionInLink.Key);
                if (connection != null)
                {
                    double connectionTotalUsedBw = 0;

                    foreach (var service in connectionInLink.Value)
                    {
                        Service itsService = global::BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Service>(service.Key);
                        if (itsService != null)
                        {
                            double serviceBW = service.Value.Cir / 1000;
                            connectionTotalUsedBw += serviceBW;

                            BanwidthLinkTag sourceBW = new BanwidthLinkTag(serviceBW, BanwidthLinkTag.EnumEdgeType.eService, itsService, connection, true);
                            BanwidthLinkTag targetBW = new BanwidthLinkTag(serviceBW, BanwidthLinkTag.EnumEdgeType.eService, itsService, connection, true) { IsSource = false };
                            INode servBwStartNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, sourceBW);
                            INode servBwEndNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, targetBW);
                            this.nodeMapper[servBwStartNode] = sourceBW;
                            this.nodeMapper[servBwEndNode] = targetBW;

                            var vitualEdge = this.ItsBaseGraphVM.CreateEdge(servBwStartNode, servBwEndNode, this.myBandwidthEdgeStyle, sourceBW);
                            var serviceNameLabel = this.ItsBaseGraphVM.AddLabel(vitualEdge, NinePositionsEdgeLabelModel.CenterCentered, this.servLabelStyle, itsService.GetShortName());

                            this.SaveElementLabel(itsService, serviceNameLabel);

                            string serviceLabelText = (serviceBW - (int)serviceBW) > 0 ? string.Format("{0:N3} {1}", serviceBW, GuiTranslation.Translate("Mbps", ModuleType.Common))
                                : string.Format("{0:N0} {1}", serviceBW, GuiTranslation.Translate("Mbps", ModuleType.Common));

                            if (!itsService.UseHQos)
                            {
                                serviceLabelText = $"{GuiTranslation.Translate("LinkDetailGraphPriorityShort", ModuleType.MainApp)}{itsService.ServicePriorityFromDatahandler}" + $" / {serviceLabelText}";
                            }

                            // Reverse figures sit south of the pair's start node, mirroring the
                            // forward side.
                            this.ItsBaseGraphVM.AddLabel(servBwStartNode, this.serviceReverseBWLabelModel.CreateDefaultParameter(), this.servBwLabelStyle, serviceLabelText);
                        }
                    }

                    BanwidthLinkTag connectionBwStart = new BanwidthLinkTag(connectionTotalUsedBw, BanwidthLinkTag.EnumEdgeType.eConnection, connection, configuredLink, true);
                    BanwidthLinkTag connectionBwEnd = new BanwidthLinkTag(connectionTotalUsedBw, BanwidthLinkTag.EnumEdgeType.eConnection, connection, configuredLink, true) { IsSource = false };
                    INode connectionBwStartNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, connectionBwStart);
                    INode connectionBwEndNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, connectionBwEnd);
                    this.nodeMapper[connectionBwStartNode] = connectionBwStart;
                    this.nodeMapper[connectionBwEndNode] = connectionBwEnd;

                    var connectionEdge = this.ItsBaseGraphVM.CreateEdge(connectionBwStartNode, connectionBwEndNode, this.myBandwidthEdgeStyle, connectionBwStart);
                    string conLabelName = connection.GetShortName();
                    if (connection.UseHQos)
                    {
                        conLabelName = $"{GuiTranslation.Translate("LinkDetailGraphHQosPriorityShort", ModuleType.MainApp)}{connection.HQosApplicationPriority}" + $" / {conLabelName}";
                    }

                    var connectionLabel = this.ItsBaseGraphVM.AddLabel(
                        connectionEdge,
                        NinePositionsEdgeLabelModel.CenterCentered,
                        this.connLabelStyle,
                        conLabelName);
                    this.SaveElementLabel(connection, connectionLabel);
                    // Unlike the forward pass, this total is added after the connection label is
                    // created; the result is the same sum.
                    linkAddedUpBwReverse += connectionTotalUsedBw;
                }
            }

            // The reverse DCN pair uses the same dcnBw values and the same text as the forward
            // pair.
            BanwidthLinkTag dcnSourceTagReverse = new BanwidthLinkTag(dcnBw / 1000, BanwidthLinkTag.EnumEdgeType.eDcn, configuredLink, null, true);
            BanwidthLinkTag dcnTargetTagReverse = new BanwidthLinkTag(dcnBw / 1000, BanwidthLinkTag.EnumEdgeType.eDcn, configuredLink, null, true) { IsSource = false };
            var sourceNodeSourceReverse = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, dcnSourceTagReverse);
            var sourceNodeTargetReverse = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, dcnTargetTagReverse);
            this.nodeMapper[sourceNodeSourceReverse] = dcnSourceTagReverse;
            this.nodeMapper[sourceNodeTargetReverse] = dcnTargetTagReverse;
            var dcnEdgeReverse = this.ItsBaseGraphVM.CreateEdge(sourceNodeSourceReverse, sourceNodeTargetReverse, this.myBandwidthEdgeStyle, dcnSourceTagReverse);
            this.ItsBaseGraphVM.AddLabel(sourceNodeSourceReverse, this.serviceReverseBWLabelModel.CreateDefaultParameter(), this.servBwLabelStyle, dCNBwText);
            this.ItsBaseGraphVM.AddLabel(dcnEdgeReverse, NinePositionsEdgeLabelModel.CenterCentered, this.connLabelStyle, GuiTranslation.Translate("DCN", ModuleType.MainApp));

            INode afterCenterNode = null;
            {
                // Reverse link pair, with the reverse total and the target node as reference.
                BanwidthLinkTag linkSourceTagReverse = new BanwidthLinkTag(linkAddedUpBwReverse, BanwidthLinkTag.EnumEdgeType.eLink, configuredLink, targetNode, true);
                BanwidthLinkTag linkTargetTagReverse = new BanwidthLinkTag(linkAddedUpBwReverse, BanwidthLinkTag.EnumEdgeType.eLink, configuredLink, targetNode, true) { IsSource = false };
                INode linkSourceNodeReverse = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.sourceNodeStyle, linkSourceTagReverse);
                INode linkTargetNodeReverse = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 5, 5), this.targetNodeStyle, linkTargetTagReverse);
                this.nodeMapper[linkSourceNodeReverse] = linkSourceTagReverse;
                this.nodeMapper[linkTargetNodeReverse] = linkTargetTagReverse;
                this.ItsBaseGraphVM.CreateEdge(linkSourceNodeReverse, linkTargetNodeReverse, this.myBandwidthEdgeStyle, linkSourceTagReverse);

                BanwidthLinkTag nodeTag = new BanwidthLinkTag(linkAddedUpBwReverse, BanwidthLinkTag.EnumEdgeType.eNode, targetNode, null, true);
                // Target end node. Its name is centred, while the source node's name sits at the
                // west border.
                afterCenterNode = this.ItsBaseGraphVM.CreateNode(new RectD(0, 0, 200, 100), this.nodeStyle, nodeTag);
                nodeMapper[afterCenterNode] = nodeTag;

                var nameLabel = this.ItsBaseGraphVM.AddLabel(
                    afterCenterNode,
                    InteriorLabelModel.Center,
                    this.connLabelStyle,
                    targetNode.GetShortName());

                this.SaveElementLabel(targetNode, nameLabel);

                // Reverse used bandwidth is computed as on the forward side; the capacity is the
                // same L2 value, read again.
                double linkTotalForwardBandwidth = dataHandler.GetTotalUsedForwardBandwidth(configuredLink.ElementAddress, false).Cir + dcnBw;
                double linkCapacity = dataHandler.GetLinkCapacityL2(configuredLink.ElementAddress) is null ? 0 : ((double)dataHandler.GetLinkCapacityL2(configuredLink.ElementAddress).Value) / 1000;

                string bwLabelText = linkCapacity > 0 ? string.Format("{0:N3} {2} / {1:N3} {2}", linkTotalForwardBandwidth / 1000, linkCapacity / 1000, GuiTranslation.Translate("Mbps", ModuleType.Common))
                    : string.Format("{0:N3} {1}", linkTotalForwardBandwidth / 1000, GuiTranslation.Translate("Mbps", ModuleType.Common));
                this.ItsBaseGraphVM.AddLabel(
                    afterCenterNode,
                    linkReverseBWLabelModel.CreateDefaultParameter(),
                    linkBwLabelStyle,
                    bwLabelText);

                BanwidthOverviewLinkTag overviewTarget = new BanwidthOverviewLinkTag(this.nodeLinkEdgeStyle) { ItsElement = targetNode };
                // Same percentage rule as on the forward edge: 0 when there is no capacity.
                double secondPercentage = (linkCapacity != 0 ? linkTotalForwardBandwidth * 100 / linkCapacity : 0);
                overviewTarget.SetBandwidth(secondPercentage);

                var vitualEdgetoNode2 = this.ItsBaseGraphVM.CreateEdge(afterCenterNode, linkTargetNodeReverse, this.nodeLinkEdgeStyle, overviewTarget);
                this.edgeCropMapper[vitualEdgetoNode2] = overviewTarget;
                this.ItsBaseGraphVM.AddLabel(vitualEdgetoNode2, this.nodeLinkLabelModel.CreateParameterFromTarget(0, 1), this.nodeLinkLabelStyle, "", overviewTarget);
                // Invisible edge joining the two end nodes, added last and without a tag.
                this.ItsBaseGraphVM.CreateEdge(beforeCenterNode, afterCenterNode, this.nodenodeEdgeStyle);
            }

            /*******************************END OF SIDE TWO*************************************************/

            // writing the information into the layouter and doing the layout afterwards
            linkLayouter.BandwidthScale = Math.Max((linkAddedUpBw + dcnBw / 1000), (linkAddedUpBwReverse + dcnBw / 1000)) / 250;
            // The scale above is the larger side total plus the DCN tag value, divided by 250. For
            // example, forward 400, reverse 100 and dcnBw 2000 give max(402, 102) / 250 = 1.608. A
            // forward total of 0 forces the scale to 0, whatever the reverse side holds.
            if (linkAddedUpBw == 0)
            {
                linkLayouter.BandwidthScale = 0;
            }

            // Lays out with 0 and true; ReDraw passes false as its last argument.
            this.MyGraphBase.DoCustomLayoutNetwork(linkLayouter, 0, true);
        }
        #endregion

        public void ChangeElementLabel(IElement element)
        {

            // Elements that Draw did not label are ignored.
            if (!this.elementLabels.ContainsKey(element))
            {
                return;
            }

            foreach (ILabel vm in this.elementLabels[element])
            {
                // Replaces the whole text of each saved label with the element's current
                // GetElementName, then redraws once after the loop.
                this.ItsBaseGraphVM.SetLabelText(vm, element.GetElementName());
            }

            this.ItsBaseGraphVM.InvalidateDisplays();
        }

        /// <summary>
        /// function to save every label so that we can change the text if the elements name
        /// changes (should be used with the mailbox for element changes)
        /// </summary>
        /// <param name="element"></param>
        /// <param name="labelView"></param>
        private void SaveElementLabel(IElement element, ILabel labelView)
        {
            // Save the vm in a Dictionary or add it
            if (elementLabels.ContainsKey(element))
            {
                // One element can own several labels; for example, a connection with services in
                // both directions gets a name label on each side.
                elementLabels[element].Add(labelView);
            }
            else
            {
                List<ILabel> list = new List<ILabel>();
                list.Add(labelView);
                elementLabels.Add(element, list);
            }
        }

        /// <summary>
        /// function for opening link details of a new element, so that all slider will start in 
        /// the center of the new clicked element when it has relation to the opening link detail
        /// </summary>
        /// <param name="newCenterEdge">the new edge from which we get the center</param>
        /// <param name="zoom">to decide if we zoom in or not</param>
        private void RefreshEdgeCenter(IEdge newCenterEdge, bool zoom)
        {
            // For the clickable edges from Draw, this source node is the start node of a service
            // or connection pair, whose tag is in nodeMapper.
            var soNode = newCenterEdge.GetSourceNode();
            // Without a source node every offset stays 0.
            double newX = 0, newY = 0, oldX = 0, oldY = 0, oldWidth = 0;
            if (soNode != null)
            {
                BanwidthLinkTag tag = nodeMapper[soNode];
                // A missing NodeSourceLocation counts as 0 on both axes.
                newX = tag.NodeSourceLocation?.X ?? 0;
                newY = tag.NodeSourceLocation?.Y ?? 0;
                oldX = tag.BoundingBox.X;
                oldY = tag.BoundingBox.Y;
                oldWidth = tag.BoundingBox.Height;
            }

            EmptyLayouter layouter = new EmptyLayouter();
            var lxc = new LayoutExecutor(this.MyGraphBase.ItsGraphControl, layouter)
            {
                AnimateViewport = true,
                EasedAnimation = true,
                RunInThread = true
            };
            // if we zoom in we want to have the new link in the middle otherwise we fit whole bounds
            if (zoom)
            {
                // Zooming uses negative insets built from the offsets between NodeSourceLocation
                // and the bounding box origin. With NodeSourceLocation (300, 80) and origin (100,
                // 50), the first two insets are -200 and -30; the third is fixed at -1500, and the
                // last is -(height / 1.5 - 80).
                lxc.TargetBoundsInsets = new InsetsD(-(newX - oldX), -(newY - oldY), -1500, -(oldWidth / 1.5 - newY));
            }
            else
            {
                // Without zoom the whole graph is fitted with 20 units of insets, as in
                // LocalFitCommandExecute.
                lxc.TargetBoundsInsets = new InsetsD(20.0);
            }

            lxc.UpdateContentRect = false;
            // Half a second of eased viewport animation; the EmptyLayouter leaves node positions
            // unchanged.
            lxc.Duration = TimeSpan.FromMilliseconds(500);

            lxc.Start();
        }
    }
}
