using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;

using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Hierarchic.Incremental;
using yWorks.yFiles.Layout.Grouping;
using yWorks.yFiles.Layout.Partial;
using yWorks.yFiles.Layout.Router;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.PortLocationModels;

using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.Gui.WizardService;

using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using INode = yWorks.yFiles.UI.Model.INode;

namespace BELROBEX.WizardService
{
    /// <summary>
    /// Implements IServiceWizardToMiniAppInfo for services. Public members either draw
    /// (RetrieveGraph, RetrieveMultipleGraph) or adjust what was drawn (QoS labels, check signs,
    /// enable state). Several virtual hooks return empty or placeholder results here so that
    /// derived classes can override them.
    /// </summary>
    public class GuiServiceInfo : IServiceWizardToMiniAppInfo, IDisposable
    {
        /// <summary>
        /// Layout mode that Layout switches on. AddConnectionInGraph only moves it forward: from mp
        /// to ring or subring, and from ring to subring. ClearGraph, DrawProtocolGraph and
        /// DrawMultipleGraph set it back to mp.
        /// </summary>
        private enum LayoutType
        {
            mp,
            ring,
            subring
        }

        /// <summary>
        /// Wizard data of the service being drawn. RetrieveGraph and both GetUsedConnections
        /// methods replace it, so calling any of them changes the data that later drawing reads.
        /// </summary>
        protected ServiceWizardDataHandler ServiceDataHandler { get; set; }

        /// <summary>
        /// Pivot group node per card or network node element, filled through
        /// AddElementsInServiceGraph so each element gets only one group. Port nodes of that
        /// element are parented to it. ClearGraph empties it.
        /// </summary>
        private readonly Dictionary<IElement, IModelItem> elementsInServiceGraph = new Dictionary<IElement, IModelItem>();

        /// <summary>
        /// Node label model for port QoS labels outside ring layouts: the default position is north
        /// at inset 10, with extra north positions at insets 25 and 40.
        /// </summary>
        private GenericLabelModel myPortQosLabelModel;
        /// <summary>
        /// Edge label models for LSP QoS labels near the source or target end. InitLabelModels
        /// builds them, and SetLspQosLabels and Layout rebuild them with more positions. They are
        /// read through MySourceQosEdgeLabelModel and MyTargetQosEdgeLabelModel.
        /// </summary>
        private GenericLabelModel mySourceQosEdgeLabelModel;
        private GenericLabelModel myTargetQosEdgeLabelModel;
        /// <summary>
        /// Edge label models for the source and target port names on LSP edges, each with a single
        /// position at ratio 0.1 from its end.
        /// </summary>
        private GenericLabelModel mySourcePortNameLabelModel;
        private GenericLabelModel myTargetPortNameLabelModel;
        /// <summary>
        /// Interior south label model for the red back-end port name that AddSelectedPort draws
        /// inside card nodes.
        /// </summary>
        private GenericLabelModel myBePortNameLabelModel;

        /// <summary>
        /// Port QoS label model used in ring layouts and for back-end ports: south at inset 10,
        /// with an alternative south position at inset 25.
        /// </summary>
        private GenericLabelModel myPortRingQosLabelModel;
        /// <summary>
        /// Ring variants of the LSP QoS edge label models, each with six fixed positions (ratios
        /// 0.1, 0.2 and 0.3 on either side). They are chosen when qosEdgeLabelModelAsRing is set.
        /// </summary>
        private GenericLabelModel mySourceRingQosEdgeLabelModel;
        private GenericLabelModel myTargetRingQosEdgeLabelModel;

        /// <summary>
        /// Set by SetLspQosLabels from the topology of the connection it processed last; true when
        /// that connection is a ring. Decides which model pair MySourceQosEdgeLabelModel and
        /// MyTargetQosEdgeLabelModel return.
        /// </summary>
        private bool qosEdgeLabelModelAsRing;

        /// <summary>
        /// QoS label currently shown for each port. SetPortQosLabel uses it to remove the old label
        /// before adding a new one, and SetFollowQosLabel uses it to restyle the label.
        /// </summary>
        private readonly Dictionary<Port, ILabel> portQosLabelViews = new Dictionary<Port, ILabel>();
        /// <summary>
        /// QoS label per LSP end (port plus LSP id). Used like portQosLabelViews, and also to keep
        /// a replaced label at its previous position.
        /// </summary>
        private readonly Dictionary<LspPortKey, ILabel> lspQosLabelViews = new Dictionary<LspPortKey, ILabel>();
        /// <summary>
        /// Central service-name labels of LSP edges, kept so ServiceNameChanged can update their
        /// text. Cleared at the start of each protocol or multiple drawing and by
        /// ClearServiceLabels.
        /// </summary>
        private readonly List<ILabel> serviceLabelsInProtocolGraph = new List<ILabel>();

        /// <summary>
        /// True once any added connection has Ring topology. It selects group-node placement in
        /// AddSelectedPort and the south label model in SetPortQosLabel. ClearGraph resets it.
        /// </summary>
        protected bool RingLayout { get; set; }

        /// <summary>
        /// Layout element of the graph view, taken from GraphBaseVM.MyLayout in Layout. If the cast
        /// gives null, no layout runs.
        /// </summary>
        private ILayoutElement serviceLayouter;
        /// <summary>
        /// When false, SetLspQosLabels and AddPortQosLabels add no QoS labels and no legend
        /// entries. True by default.
        /// </summary>
        public bool AddExtraLabels { get; set; }

        /// <summary>
        /// When false, Drawgraph draws only nodes and links, with no port or card nodes and no port
        /// QoS labels.
        /// </summary>
        public bool DrawPorts { get; set; }

        /// <summary>
        /// Gives the service's links a connection colour: AddLink upgrades disabled links to
        /// eConnection, and AddConnectionInGraph passes the flag to AddConnectionInfo.
        /// </summary>
        public bool ConnectionColorOnLink { get; set; }

        /// <summary>
        /// 20 pt Arial style for the service name in the middle of LSP edges, set by
        /// InitLabelModels.
        /// </summary>
        protected ILabelStyle BusLabelStyle { get; set; }
        
        /// <summary>
        /// 10 pt black Arial label style created by InitLabelModels; protected so derived classes
        /// can read it.
        /// </summary>
        protected ILabelStyle MutipleBusLabelStyle { get; set; }
        
        /// <summary>
        /// Style given to the port tags that RetrievePortInfo creates.
        /// </summary>
        protected PortAsNodeStyle BasePortAsNodeStyle { get; private set; }

        /// <summary>
        /// Shared style for ordinary port nodes that AddSelectedPorts adds to the normal service
        /// view.
        /// </summary>
        public PortAsNodeStyle ExtendedPortAsNodeStyle { get; private set; }

        /// <summary>
        /// Shared style for back-end ports drawn as cards, used by RetrievePortInfo and
        /// AddSelectedPorts.
        /// </summary>
        public CardAsNodeStyle CardAsNodeStyle { get; private set; }

        /// <summary>
        /// When false, DrawMultipleGraph leaves the LSP edge label and tooltip empty, even for a
        /// single service.
        /// </summary>
        public bool ServiceLabelVisible { get; set; } = true;

        /// <summary>
        /// Port QoS label format: bandwidth / burst size. SetPortQosLabel writes each value as '-'
        /// when it is zero.
        /// </summary>
        private const string QOSPORTLABELSTRING = "[1]{0} / {1}";
        /// <summary>
        /// Four-line LSP QoS label: policer useful bandwidth, then bandwidth / burst size, then
        /// shaper useful bandwidth, then advanced bandwidth / burst size. SetLspPortQosLabel sets
        /// the argument order.
        /// </summary>
        private const string QOSADVANCEDLABELSTRING = "[1]{4} \r\n[2]{0} / {1}\r\n[3]{5} \r\n[4]{2} / {3}";

        public const int MINPACKETSIZE = 64;
        public const int MAXPACKETSIZE = 9238;

        /// <summary>
        /// Ring-layout group node per network node, created by AddGroupNode. Drawgraph clears it
        /// before adding ports.
        /// </summary>
        private readonly Dictionary<IElement, INode> groupNodes = new Dictionary<IElement, INode>();

        /// <summary>
        /// Map from edge to ProtocolEdgeTag, registered under the key MyBus. It is replaced on each
        /// protocol or multiple drawing, and each LSP edge gets its tag here.
        /// </summary>
        private IMapper<IEdge, ProtocolEdgeTag> myBusRouter = new DictionaryMapper<IEdge, ProtocolEdgeTag>();
        /// <summary>
        /// Layout descriptor for edges that join card or port nodes to their parent node: first and
        /// last segments at least 20, minimum distance 10, not orthogonal. InitStyles builds it and
        /// every such edge shares this one instance.
        /// </summary>
        private EdgeLayoutDescriptor portAsNodeEdgeLayoutDescriptor;

        /// <summary>
        /// Used by DrawMultipleGraph: each connection with the services that use it, so the LSPs of
        /// a shared connection are drawn once.
        /// </summary>
        private Dictionary<Connection, List<Service>> connections = new Dictionary<Connection, List<Service>>();
        /// <summary>
        /// Edge styles for LSP edges: protocolEdgeStyle in the protocol view, and in the multiple
        /// view when ConnectionsOrServicePipeGraph is set; testEdgeStyle otherwise in the multiple
        /// view.
        /// </summary>
        private IEdgeStyle protocolEdgeStyle;
        private IEdgeStyle testEdgeStyle;

        /// <summary>
        /// Cloud-style label style and below-edge label model for the empty label that AddLink puts
        /// on external links.
        /// </summary>
        private ILabelStyle edgeExternalLabelStyle;
        private GenericLabelModel myExternalEdgeLabelModel;

        /// <summary>
        /// By default ports are drawn, extra labels are added and links are coloured. Style objects
        /// are created here; label models and edge styles are created only in InitGraph.
        /// </summary>
        public GuiServiceInfo()
        {
            DrawPorts = true;
            AddExtraLabels = true;
            ConnectionColorOnLink = true;
            BasePortAsNodeStyle = new PortAsNodeStyle();
            ExtendedPortAsNodeStyle = new ExtendedPortAsNodeStyle();
            CardAsNodeStyle = new CardAsNodeStyle();
        }

        /// <summary>
        /// Current layout mode; stays mp until a ring or sub-ring connection is added.
        /// </summary>
        private LayoutType layoutType;

        /// <summary>
        /// Guards InitGraph so label models and styles are built once per instance.
        /// </summary>
        private bool initGraphDone;

        /// <summary>
        /// Idempotent: the first call builds label models and styles, and later calls return at
        /// once. RetrieveGraph, RetrieveMultipleGraph and RetrievePortInfo call it before anything
        /// else.
        /// </summary>
        protected void InitGraph()
        {
            if (initGraphDone)
            {
                return;
            }
            initGraphDone = true;
            InitLabelModels();
            InitStyles();
        }

        /// <summary>
        /// Builds every GenericLabelModel field. In each one, the parameter passed to the
        /// constructor is the default that CreateDefaultParameter returns; parameters added
        /// afterwards are alternative positions.
        /// </summary>
        private void InitLabelModels()
        {
            // Three exterior models with growing insets (10, 25, 40) let port labels sit at
            // increasing distance from the node. The interior model with inset 1 sits just inside
            // it.
            ExteriorLabelModel exteriorLhout = new ExteriorLabelModel { Insets = new InsetsD(10) };
            ExteriorLabelModel exterior2Lhout = new ExteriorLabelModel { Insets = new InsetsD(25) };
            ExteriorLabelModel exterior3Lhout = new ExteriorLabelModel { Insets = new InsetsD(40) };
            InteriorLabelModel interiorLhout = new InteriorLabelModel { Insets = new InsetsD(1) };

            // The bus style wraps a 20 pt Arial text style in ProtocolBusLabelStyle.
            BusLabelStyle = new ProtocolBusLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 20, System.Windows.Media.Brushes.Black));
            MutipleBusLabelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, System.Windows.Media.Brushes.Black);

            myPortRingQosLabelModel = new GenericLabelModel(exteriorLhout.CreateParameter(ExteriorLabelModel.Position.South));
            myPortRingQosLabelModel.AddParameter(exterior2Lhout.CreateParameter(ExteriorLabelModel.Position.South));

            myPortQosLabelModel = new GenericLabelModel(exteriorLhout.CreateParameter(ExteriorLabelModel.Position.North));
            myPortQosLabelModel.AddParameter(exterior2Lhout.CreateParameter(ExteriorLabelModel.Position.North));
            myPortQosLabelModel.AddParameter(exterior3Lhout.CreateParameter(ExteriorLabelModel.Position.North));
            myBePortNameLabelModel = new GenericLabelModel(interiorLhout.CreateParameter(InteriorLabelModel.Position.South));

            // Slider model at distance 3 from the edge, with angle 0 and auto rotation off. Its
            // parameters sit on segment 0 at ratio 0.1 from the source (or the target), once on
            // each side of the edge.
            RotatedSideSliderEdgeLabelModel sourceQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(3, 0, false, false);
            mySourceQosEdgeLabelModel = new GenericLabelModel(sourceQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, false));
            mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, true));
            RotatedSideSliderEdgeLabelModel targetQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(3, 0, false, false);
            myTargetQosEdgeLabelModel = new GenericLabelModel(targetQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, false));
            myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, true));

            // Adds ratios 0.2 and about 0.3 on both sides. The loop stops because adding 0.1 three
            // times in floating point gives a value just above 0.4, so each model ends with six
            // positions.
            for (double offset = 0.2; offset < 0.4; offset += 0.1)
            {
                mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, offset, false));
                mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, offset, true));
                myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, offset, false));
                myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, offset, true));
            }

            // Port-name models sit at distance 1 with auto rotation on, with one position each at
            // ratio 0.1 from their end.
            RotatedSideSliderEdgeLabelModel sourcePortNameLabelModel = new RotatedSideSliderEdgeLabelModel(1, 0, false, true);
            mySourcePortNameLabelModel = new GenericLabelModel(sourcePortNameLabelModel.CreateParameterFromSource(0, 0.1, false));

            RotatedSideSliderEdgeLabelModel targetPortNameLabelModel = new RotatedSideSliderEdgeLabelModel(1, 0, false, true);
            myTargetPortNameLabelModel = new GenericLabelModel(targetPortNameLabelModel.CreateParameterFromTarget(0, 0.1, false));

            // Ring QoS models use distance 2 with auto rotation on. Ratios 0.1, 0.2 and 0.3 are
            // listed explicitly for each side, giving exactly six positions.
            RotatedSideSliderEdgeLabelModel sourceRingQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(2, 0, false, true);
            mySourceRingQosEdgeLabelModel = new GenericLabelModel(sourceRingQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, false));
            mySourceRingQosEdgeLabelModel.AddParameter(sourceRingQosEdgeLabelModel.CreateParameterFromSource(0, 0.2, false));
            mySourceRingQosEdgeLabelModel.AddParameter(sourceRingQosEdgeLabelModel.CreateParameterFromSource(0, 0.3, false));
            mySourceRingQosEdgeLabelModel.AddParameter(sourceRingQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, true));
            mySourceRingQosEdgeLabelModel.AddParameter(sourceRingQosEdgeLabelModel.CreateParameterFromSource(0, 0.2, true));
            mySourceRingQosEdgeLabelModel.AddParameter(sourceRingQosEdgeLabelModel.CreateParameterFromSource(0, 0.3, true));
            RotatedSideSliderEdgeLabelModel targetRingQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(2, 0, false, true);
            myTargetRingQosEdgeLabelModel = new GenericLabelModel(targetRingQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, false));
            myTargetRingQosEdgeLabelModel.AddParameter(targetRingQosEdgeLabelModel.CreateParameterFromTarget(0, 0.2, false));
            myTargetRingQosEdgeLabelModel.AddParameter(targetRingQosEdgeLabelModel.CreateParameterFromTarget(0, 0.3, false));
            myTargetRingQosEdgeLabelModel.AddParameter(targetRingQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, true));
            myTargetRingQosEdgeLabelModel.AddParameter(targetRingQosEdgeLabelModel.CreateParameterFromTarget(0, 0.2, true));
            myTargetRingQosEdgeLabelModel.AddParameter(targetRingQosEdgeLabelModel.CreateParameterFromTarget(0, 0.3, true));

            // External links get one label position, below the edge.
            NinePositionsEdgeLabelModel ninePositionsEdgeLabelModel = new NinePositionsEdgeLabelModel();
            myExternalEdgeLabelModel = new GenericLabelModel(ninePositionsEdgeLabelModel.CreateParameter(NinePositionsEdgeLabelModel.Position.Below));
        }

        /// <summary>
        /// Creates the two LSP edge styles, the external-link label style and the shared
        /// port-as-node layout descriptor. Called once, from InitGraph.
        /// </summary>
        private void InitStyles()
        {
            protocolEdgeStyle = new MyProtocolEdgeStyle();
            testEdgeStyle = new MyMultipleServiceEdgeStyle();

            // The adapter draws the cloud node style behind a 10 pt Arial text, with 20 units of
            // inset around the text.
            edgeExternalLabelStyle = new NodeStyleLabelStyleAdapter(MyStyles.CloudNodeStyle(), new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, System.Windows.Media.Brushes.Black))
            {
                LabelStyleInsets = new InsetsD(20)
            };

            portAsNodeEdgeLayoutDescriptor = new EdgeLayoutDescriptor
            {
                MinimumFirstSegmentLength = 20,
                MinimumLastSegmentLength = 20,
                OrthogonallyRouted = false,
                MinimumDistance = 10
            };
        }

        /// <summary>
        /// Graph view model that all drawing works on; the drawing methods expect it to be set.
        /// ItsGraphVM reads through it without a null check.
        /// </summary>
        public IMyGraphBase GraphBaseVM { get; set; }
        public IGraph ItsGraphVM => GraphBaseVM.ItsGraphVM;

        /// <summary>
        /// Full redraw of one service: InitGraph, keep the view, wrap the wizard data in a new
        /// ServiceWizardDataHandler, then CreateGraph clears the graph and draws either the
        /// protocol view or the normal view.
        /// </summary>
        public virtual void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            InitGraph();

            this.GraphBaseVM = graphBaseVm;
            ServiceDataHandler = new ServiceWizardDataHandler(wizardData);

            CreateGraph();
        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public void RetrieveTypeGraph(IMyGraphBase graphBaseVm)
        {
        }

        /// <summary>
        /// The monitoring data is ignored here; the monitoring view is the same drawing that
        /// RetrieveGraph makes.
        /// </summary>
        public virtual void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData,
            MonitoringData monitoringData)
        {
            RetrieveGraph(graphBaseVm, wizardData);
        }

        /// <summary>
        /// Draws several services into one protocol-style graph. ServiceDataHandler is not set
        /// here, because DrawMultipleGraph reads each service's own data handler. ClearGraph runs
        /// first and needs GraphBaseVM.
        /// </summary>
        public virtual void RetrieveMultipleGraph(IMyGraphBase graphBaseVm, List<IElement> services)
        {
            InitGraph();
            this.GraphBaseVM = graphBaseVm;

            ClearGraph();
            DrawMultipleGraph(services);
        }

        /// <summary>
        /// Casts the monitoring data to ServiceMonitoringData; data of any other type throws
        /// InvalidCastException.
        /// </summary>
        public virtual IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            ServiceMonitor monitor = new ServiceMonitor((ServiceMonitoringData)data);
            return monitor;
        }

        /// <summary>
        /// Builds the properties view model from the wizard data and the current graph view,
        /// passing true as the third argument.
        /// </summary>
        public virtual BaseControl GetPropertiesControl(WCFWizardData data)
        {
            ServicePropertiesControlVM propertiesVM = new ServicePropertiesControlVM(data, GraphBaseVM, true);

            return propertiesVM;
        }

        /// <summary>
        /// No actions are offered: a placeholder label view model is returned, and
        /// GetActionControlAllowed always reports false.
        /// </summary>
        public BaseControl GetActionControl(IElement element)
        {
            return new LabelControlViewModel("NotImplemented");
        }

        public void GetActionControlAllowed(IElement element, out bool allowed)
        {
            allowed = false;
        }

        /// <summary>
        /// Virtual so derived classes can add steps; the base version only runs Layout.
        /// </summary>
        public virtual void LayoutGraph()
        {
            Layout();
        }

        /// <summary>
        /// Resolves each selected connection address through the model and returns the connections
        /// found, in selection order; unresolved addresses are skipped. Side effect:
        /// ServiceDataHandler is replaced by a handler for wizardData.
        /// </summary>
        public virtual List<Connection> GetUsedConnectionsForService(WCFWizardData wizardData)
        {
            List<Connection> retConnections = new List<Connection>();

            // create ServiceWizardDataHandler
            ServiceDataHandler = new ServiceWizardDataHandler(wizardData);

            foreach (BELROBEX.Common.Address myAdress in ServiceDataHandler.SelectedConnections)
            {
                Connection conn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(myAdress);
                if (conn != null)
                {
                    retConnections.Add(conn);
                }
            }

            return retConnections;
        }

        /// <summary>
        /// Same lookup as GetUsedConnectionsForService, but every connection maps to false.
        /// Dictionary.Add throws ArgumentException if two addresses resolve to the same connection.
        /// </summary>
        public virtual Dictionary<Connection, bool> GetUsedConnectionsExtraInfoForService(WCFWizardData wizardData)
        {
            Dictionary<Connection, bool> retConnections = new Dictionary<Connection, bool>();

            // create ServiceWizardDataHandler
            ServiceDataHandler = new ServiceWizardDataHandler(wizardData);

            foreach (BELROBEX.Common.Address myAdress in ServiceDataHandler.SelectedConnections)
            {
                Connection conn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(myAdress);
                if (conn != null)
                {
                    retConnections.Add(conn, false);
                }
            }

            return retConnections;
        }

        /// <summary>
        /// These three virtual hooks return an empty map or -1 in this class; derived classes may
        /// override them.
        /// </summary>
        public virtual Dictionary<BELROBEX.Common.Address, string> GetTdmServiceCounterData(WCFWizardData wizardData)
        {
            return new Dictionary<BELROBEX.Common.Address, string>();
        }

        public virtual Dictionary<BELROBEX.Common.Address, string> GetSerialEthernetServiceCounterData(WCFWizardData wizardData)
        {
            return new Dictionary<BELROBEX.Common.Address, string>();
        }

        public virtual int GetEthernetServiceVlanId(WCFWizardData wizardData)
        {
            return -1;
        }

        /// <summary>
        /// Returns the ring or the standard source-end QoS model depending on
        /// qosEdgeLabelModelAsRing. It is read when a label is created, so the choice follows the
        /// last connection that SetLspQosLabels processed.
        /// </summary>
        public GenericLabelModel MySourceQosEdgeLabelModel=>qosEdgeLabelModelAsRing
            ? mySourceRingQosEdgeLabelModel
            : mySourceQosEdgeLabelModel;

        public GenericLabelModel MyTargetQosEdgeLabelModel => qosEdgeLabelModelAsRing
            ? myTargetRingQosEdgeLabelModel
            : myTargetQosEdgeLabelModel;

        /// <summary>
        /// When true, CreateGraph draws the protocol view and Layout uses ServiceAsProtocolLayout.
        /// </summary>
        public bool ProtocolGraph { get; set; }

        /// <summary>
        /// Lets cards implementing ISwitchCard, and their ports, into the protocol views; otherwise
        /// they are filtered out.
        /// </summary>
        public bool Layer3VisibleInProtocolGraph { get; set; }

        /// <summary>
        /// Lets ports on switch cards into the multiple-service graph, provided they are not
        /// back-end ports.
        /// </summary>
        public bool Layer3PortVisibleInProtocolGraph { get; set; }

        /// <summary>
        /// Switch card nodes get AddEnable and the protocol port style on their link port, so they
        /// can be marked and enabled like ports.
        /// </summary>
        public bool Layer3CardSelectableInProtocolGraph { get; set; }

        /// <summary>
        /// Also selects the protocol layout in Layout, and protocolEdgeStyle for LSP edges in the
        /// multiple view.
        /// </summary>
        public bool ConnectionsOrServicePipeGraph { get; set; }

        /// <summary>
        /// Sets or clears the check sign on the protocol ports of a drawn element. Does nothing
        /// when there is no view or the element was never drawn.
        /// </summary>
        public void CheckElementInProtocolGraph(IElement element, bool isChecked)
        {
            if (GraphBaseVM == null)
            {
                return;
            }

            IModelItem elementItem = null;
            if (!GraphBaseVM.GetElementFromGraph(element, ref elementItem))
            {
                return;
            }

            IPort port = elementItem as IPort;

            // A port element carries the sign on its own tag.
            if (port != null && port.Tag is ProtocolPortTag tag)
            {
                    tag.SetExtraVisual(isChecked ?
                        ProtocolPortTag.EnumExtraVisual.CheckSign :
                        ProtocolPortTag.EnumExtraVisual.None);
            }

            // get the port for the parent
            INode node = elementItem as INode;
            // A node element gets the sign on every one of its ports that has a ProtocolPortTag;
            // its other ports are left as they are.
            if (node != null)
            {
                foreach (IPort iPort in node.Ports)
                {
                    ProtocolPortTag protocolPortTag = iPort.Tag as ProtocolPortTag;
                    if (protocolPortTag != null)
                    {
                        protocolPortTag.SetExtraVisual(isChecked
                            ? ProtocolPortTag.EnumExtraVisual.CheckSign
                            : ProtocolPortTag.EnumExtraVisual.None);
                    }
                }
            }
        } // CheckElementInProtocolGraph

        /// <summary>
        /// Enables or disables a drawn element. For a port, both its ProtocolPortTag and the
        /// NetworkNodeTag of its owner node, if present, get the new status. Elements not in the
        /// graph are ignored.
        /// </summary>
        public void EnableElementInProtocolGraph(IElement element, bool enabled)
        {
            if (GraphBaseVM == null)
            {
                return;
            }

            IModelItem elementItem = null;
            if (!GraphBaseVM.GetElementFromGraph(element, ref elementItem))
            {
                return;
            }

            IPort port = elementItem as IPort;

            if (port != null)
            {
                ProtocolPortTag tag = port.Tag as ProtocolPortTag;
                if (tag != null)
                {
                    tag.PortEnabled = enabled;
                }

                INode node = port.Owner as INode;
                if (node != null)
                {
                    NetworkNodeTag nodeTag = node.Tag as NetworkNodeTag;
                    if (nodeTag != null)
                    {
                        nodeTag.NodeEnabledStatus = enabled;
                    }
                }
            }

            // get the parent's tag
            INode nodeN = elementItem as INode;
            // A node element changes only its own tag; its ports keep their state.
            if (nodeN != null)
            {
                NetworkNodeTag nodeTag = nodeN.Tag as NetworkNodeTag;
                if (nodeTag != null)
                {
                    nodeTag.NodeEnabledStatus = enabled;
                }
            }
        } // EnableElementInProtocolGraph

        /// <summary>
        /// Builds a tag per distinct selected port of a Service without drawing anything:
        /// CardAsNodeTag for back-end ports and PortAsNodeTag otherwise, both disabled. Input that
        /// is not a Service, or a handler without selected ports, gives an empty map.
        /// </summary>
        public virtual Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, bool addInfo = false)
        {
            InitGraph();
            Dictionary<Port, NetworkNodeTag> retDict = new Dictionary<Port, NetworkNodeTag>();

            Service serviceElem = serviceElement as Service;
            if (serviceElem == null)
                return retDict;

            // The GetDatahandler(false) result must be a ServiceWizardDataHandler; other handler
            // types give an empty result.
            ServiceWizardDataHandler datahandler = serviceElem.GetDatahandler(false) as ServiceWizardDataHandler;
            if (datahandler?.SelectedPorts == null)
                return retDict;

            foreach (BELROBEX.Common.Address myAddress in datahandler.SelectedPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(myAddress);
                // ContainsKey keeps duplicate addresses of the same port from throwing in Add.
                if (port != null && !retDict.ContainsKey(port))
                {
                    if (port.IsBackEndPort())
                    {
                        CardAsNodeTag tag = new CardAsNodeTag(CardAsNodeStyle, false)
                        {
                            ItsElement = port
                        };
                        retDict.Add(port, tag);
                    }
                    else
                    {
                        PortAsNodeTag tag = new PortAsNodeTag(BasePortAsNodeStyle, false)
                        {
                            ItsElement = port
                        };
                        retDict.Add(port, tag);
                    }
                }
            }

            return retDict;
        } // RetrievePortInfo

        public virtual void AddInfoToElement(IElement serviceElement)
        {
        }

        /// <summary>
        /// Renames every stored service label to the service's short name. Only labels still in
        /// serviceLabelsInProtocolGraph change; the list is emptied by ClearServiceLabels and at
        /// the start of each protocol or multiple drawing.
        /// </summary>
        public void ServiceNameChanged(Service serviceElement)
        {
            if (GraphBaseVM == null)
            {
                return;
            }

            foreach (ILabel label in serviceLabelsInProtocolGraph)
            {
                ItsGraphVM.SetLabelText(label, serviceElement.GetShortName());
            }
        }

        /// <summary>
        /// Only forgets the stored labels: they stay in the graph but no longer follow renames.
        /// </summary>
        public void ClearServiceLabels()
        {
            serviceLabelsInProtocolGraph.Clear();
        }

        /// <summary>
        /// Clears the graph, then picks the drawing path. The protocol path lays itself out inside
        /// DrawProtocolGraph, so only the normal path calls Layout here.
        /// </summary>
        protected void CreateGraph()
        {
            ClearGraph();

            if (ProtocolGraph)
            {
                DrawProtocolGraph();
            }
            else
            {
                Drawgraph();
                Layout();
            }
        }

        /// <summary>
        /// Draws the protocol view of the current service: nodes per connection (or per local
        /// port), LSP edges, cards and then ports. It then disables inserted ports and lays out the
        /// graph.
        /// </summary>
        protected void DrawProtocolGraph()
        {
            if (ServiceDataHandler == null || GraphBaseVM == null)
            {
                return;
            }

            // Mappers are removed and re-added with fresh dictionaries, so the layouter reads only
            // data from this drawing and not from an earlier one.
            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(
                HierarchicLayouter.EdgeLayoutDescriptorDpKey);
            GraphBaseVM.EdgeDescriptorMapper = new DictionaryMapper<IEdge, EdgeLayoutDescriptor>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(HierarchicLayouter.EdgeLayoutDescriptorDpKey, GraphBaseVM.EdgeDescriptorMapper);

            // MyBus carries each LSP edge's ProtocolEdgeTag, and the BusRouter subset marks which
            // edges the bus router handles.
            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper("MyBus");
            myBusRouter = new DictionaryMapper<IEdge, ProtocolEdgeTag>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper("MyBus", myBusRouter);
            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(BusRouter.EdgeSubsetDpKey);
            GraphBaseVM.PartialBusLayouter = new DictionaryMapper<IEdge, bool>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(BusRouter.EdgeSubsetDpKey,
                GraphBaseVM.PartialBusLayouter);

            // Service labels are collected again during this drawing.
            serviceLabelsInProtocolGraph.Clear();

            // No connections means a local service; its nodes come from the created service's
            // selected ports.
            if (ServiceDataHandler.SelectedConnections.Count == 0) // local service
            {
                // create a service in the protocol graph because no connections were created
                Service localService = Statics.ItsIModel.ModelGetConfiguredElement<Service>(
                    ServiceDataHandler.CreatedService);

                AddNoConnectionsServiceForProtocolGraph(localService);
            }
            else
            {
                foreach (BELROBEX.Common.Address conn in ServiceDataHandler.SelectedConnections)
                {
                    Connection myConn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(conn);
                    AddConnectionForProtocolGraph(myConn);
                }
            }

            // Cards must be drawn before ports, because AddSelectedPortsForProtocolGraph finds
            // each port's anchor by looking up its card.
            AddSelectedCardsForProtocolGraph();
            AddSelectedPortsForProtocolGraph();

            // disable the temporary inserted ports
            foreach (BELROBEX.Common.Address inserted in ServiceDataHandler.InsertedPorts)
            {
                Port insertedElem = Statics.ItsIModel.ModelGetConfiguredElement<Port>(inserted);
                if (insertedElem != null)
                {
                    EnableElementInProtocolGraph(insertedElem, false);
                }
            }

            // Protocol drawings always lay out as mp, without ring grouping.
            RingLayout = false;
            layoutType = LayoutType.mp;
            Layout();
        } // DrawProtocolGraph

        /// <summary>
        /// Adds one connection's edge nodes. For each LSP it adds a port on the source node and one
        /// on the destination node, joined by a bus-routed edge with service and port-name labels.
        /// Connections without connection info are skipped.
        /// </summary>
        protected virtual void AddConnectionForProtocolGraph(Connection conn)
        {
            if (conn?.ConnectionInfoFromDataHandler == null)
            {
                return;
            }

            // create the nodes, this helps the layouter
            foreach (BELROBEX.Common.Address nodeAddress in conn.ConnectionInfoFromDataHandler.ConnEdgeNodes)
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress);
                if (node != null)
                {
                    // Nodes are enabled and put on IhlLayer 3 so they count for the graph bounds.
                    GraphBaseVM.GraphAddElement(node);
                    IModelItem modelItemNode = null;
                    if (GraphBaseVM.GetElementFromGraph(node, ref modelItemNode))
                    {
                        NetworkNodeTag tagNode = modelItemNode.Tag as NetworkNodeTag;
                        // this way the node is taken into account for the graph bounds
                        if (tagNode != null)
                        {
                            tagNode.NodeEnabledStatus = true;
                            tagNode.IhlLayer = 3;
                        }
                    }
                }
            }

            foreach (LSPInfo lSPInfo in conn.ConnectionInfoFromDataHandler.LSPs)
            {
                IPort sendPort = null;
                Port sourcePort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lSPInfo.SourcePort);
                IModelItem modelItemP1 = null;
                if (sourcePort != null && GraphBaseVM.GetElementFromGraph(sourcePort.GetNode(), ref modelItemP1))
                {
                    // A new centre-anchored port is added for each LSP end, so one node can hold
                    // several LSP ports.
                    sendPort = ItsGraphVM.AddPort(modelItemP1 as INode,
                        NodeScaledPortLocationModel.NodeCenterAnchored,
                        MyStyles.ProtocolPortStyle(),
                        new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None));

                    // Links the model port to this graph port; CheckElementInProtocolGraph and
                    // EnableElementInProtocolGraph later find ports through GetElementFromGraph.
                    GraphBaseVM.UpdateElementsInGraph(sourcePort, sendPort);
                }

                IPort receivePort = null;
                Port destPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lSPInfo.DestinationPort);
                IModelItem modelItemP2 = null;
                if (destPort != null && GraphBaseVM.GetElementFromGraph(destPort.GetNode(), ref modelItemP2))
                {
                    receivePort = ItsGraphVM.AddPort(modelItemP2 as INode,
                        NodeScaledPortLocationModel.NodeCenterAnchored,
                        MyStyles.ProtocolPortStyle(),
                        new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None));

                    GraphBaseVM.UpdateElementsInGraph(destPort, receivePort);
                }

                // The edge is created only when both ends were found in the graph.
                if (sendPort != null && receivePort != null)
                {
                    ProtocolEdgeTag edgeTag = new ProtocolEdgeTag(sourcePort)
                    {
                        ToolTip = ServiceDataHandler.ServiceName
                    };
                    IEdge edge = ItsGraphVM.CreateEdge(sendPort, receivePort, protocolEdgeStyle, edgeTag);
                    // Marks the edge for the bus router and registers its tag under MyBus.
                    GraphBaseVM.PartialBusLayouter[edge] = true;
                    myBusRouter[edge] = edgeTag;
                    // Both ends get a weak (false) south-side constraint, so LSP edges tend to
                    // leave and enter their nodes from below.
                    GraphBaseVM.TargetPortMapper[edge] = PortConstraint.Create(PortSide.South, false);
                    GraphBaseVM.SourcePortMapper[edge] = PortConstraint.Create(PortSide.South, false);

                    // Centre label with the service name, stored for ServiceNameChanged; the
                    // port-name labels go near each end.
                    ILabel serviceLabel = ItsGraphVM.AddLabel(edge, NinePositionsEdgeLabelModel.CenterCentered,
                        BusLabelStyle,
                        ServiceDataHandler.ServiceName,
                        edgeTag);
                    serviceLabelsInProtocolGraph.Add(serviceLabel);
                    ItsGraphVM.AddLabel(edge, mySourcePortNameLabelModel.CreateDefaultParameter(),
                        MyStyles.WhiteLabelStyle(), sourcePort.GetCardPortName());
                    ItsGraphVM.AddLabel(edge, myTargetPortNameLabelModel.CreateDefaultParameter(),
                        MyStyles.WhiteLabelStyle(), destPort.GetCardPortName());
                }
            }
        }

        /// <summary>
        /// Local service: adds each distinct node that holds a selected port, enabled and on
        /// IhlLayer 3. No edges are drawn, and nothing happens without a ServiceWizardData.
        /// </summary>
        protected virtual void AddNoConnectionsServiceForProtocolGraph(Service service)
        {
            if (service == null)
            {
                return;
            }

            ServiceWizardData serviceData = service.GetItsWizardData() as ServiceWizardData;
            if (serviceData == null)
            {
                return;
            }

            // create the nodes, this helps the layouter
            foreach (BELROBEX.Common.Address myAddress in serviceData.SelectedPorts.Select(p => p.NodeAddress).Distinct())
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(myAddress);
                if (node != null)
                {
                    GraphBaseVM.GraphAddElement(node);
                    IModelItem modelItemNode = null;
                    if (GraphBaseVM.GetElementFromGraph(node, ref modelItemNode))
                    {
                        NetworkNodeTag tagNode = modelItemNode.Tag as NetworkNodeTag;
                        // this way the node is taken into account for the graph bounds
                        if (tagNode != null)
                        {
                            tagNode.NodeEnabledStatus = true;
                            tagNode.IhlLayer = 3;
                        }
                    }
                }
            }
        } // AddNoConnectionsServiceForProtocolGraph

        /// <summary>
        /// Adds one small card node per distinct card that carries a selected port, linked to its
        /// network node. For a child service, the parent service's inserted ports also count.
        /// </summary>
        protected virtual void AddSelectedCardsForProtocolGraph()
        {
            // Copied so that adding the parent's ports leaves the handler's own list untouched.
            List<BELROBEX.Common.Address> allAddresses = new List<BELROBEX.Common.Address>(ServiceDataHandler.SelectedPorts);
            if (ServiceDataHandler.IsChildService)
            {
                // The parent address is read only from a DatahandlerServiceWizardEthernet; for
                // other handler types iPipeService is null.
                DatahandlerServiceWizardEthernet iPipeData = ServiceDataHandler as DatahandlerServiceWizardEthernet;
                Address iPipeService = iPipeData?.ParentService;

                Service mySer = Statics.ItsIModel.ModelGetConfiguredElement<Service>(iPipeService);
                if (mySer != null)
                {
                    ServiceWizardDataHandler anotherDatahandler =
                        new ServiceWizardDataHandler(mySer.GetItsWizardData());
                    allAddresses.AddRange(anotherDatahandler.InsertedPorts);
                }
            }

            List<ConfiguredCard> myCards = new List<ConfiguredCard>();
            foreach (BELROBEX.Common.Address myAddress in allAddresses.Distinct())
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(myAddress);
                // Switch cards are skipped unless Layer3VisibleInProtocolGraph is set; the
                // Contains check keeps one entry per card.
                if (port?.Parent is ConfiguredCard card && !myCards.Contains(card))
                {
                    if (Layer3VisibleInProtocolGraph)
                    {
                        myCards.Add(card);
                    }
                    else if (!(card is ISwitchCard))
                    {
                        myCards.Add(card);
                    }
                }
            }

            // Sorting by name gives a stable placement order.
            myCards.Sort(Statics.ElementNameCompare); // sorted, otherwise there is no order
            foreach (ConfiguredCard card in myCards)
            {
                // A fresh style per card with DrawText off, so each card node has its own style
                // object.
                CardAsNodeStyle tempStyle = new CardAsNodeStyle { DrawText = false };
                CardAsNodeTag tag = new CardAsNodeTag(tempStyle, false)
                {
                    ItsElement = card,
                    IhlLayer = 4
                };
                ConfiguredNode node = card.Parent as ConfiguredNode;
                IModelItem modelItemNode = null;

                if (node != null && GraphBaseVM.GetElementFromGraph(node, ref modelItemNode))
                {
                    INode nodeToAdd = modelItemNode as INode;
                    // The card is drawn only when its network node is in the graph with a
                    // NetworkNodeTag.
                    if (nodeToAdd?.Tag is NetworkNodeTag) // only if the node has an element, i.e. only when it's drawn
                    {
                        // next a card element
                        if (card is ISwitchCard && Layer3CardSelectableInProtocolGraph)
                        {
                            // Only selectable switch cards get AddEnable; every drawn card gets
                            // AddService.
                            tag.AddEnable();
                        }

                        tag.AddService();
                        SizeD mySizeD = tempStyle.NodeSize;
                        // The card node is placed at the network node's top-left position; the
                        // layout moves it later.
                        INode newNode = GraphBaseVM.ItsGraphVM.CreateNode(
                            new RectD(new PointD(nodeToAdd.Layout.X, nodeToAdd.Layout.Y), mySizeD), tempStyle, tag);
                        GraphBaseVM.UpdateElementsInGraph(card, newNode);

                        ModelItemTag newTag = new ModelItemTag(card);
                        // The edge runs from the card node to the network node.
                        IEdge newEdge = GraphBaseVM.ItsGraphVM.CreateEdge(newNode,nodeToAdd, MyStyles.PortAsNodeEdgeStyle(), newTag);

                        if (card is ISwitchCard && Layer3CardSelectableInProtocolGraph)
                        {
                            ItsGraphVM.SetStyle(newEdge.SourcePort, MyStyles.ProtocolPortStyle());
                        }

                        // The edge's source port represents the card, tagged so check signs and
                        // enable state can be set on it.
                        newEdge.SourcePort.Tag = new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None)
                        {
                            ItsElement = card
                        };

                        // AddSelectedPortsForProtocolGraph looks the card up and needs this IPort
                        // as the result; its Owner is the card node that port nodes attach to.
                        GraphBaseVM.UpdateElementsInGraph(card, newEdge.SourcePort);
                        GraphBaseVM.EdgeDescriptorMapper[newEdge] = portAsNodeEdgeLayoutDescriptor;
                    }
                }
            }
        } // AddSelectedCardsForProtocolGraph

        /// <summary>
        /// Adds one port node per selected port, each under a pivot group for its card and linked
        /// to the card node. Back-end ports are left out, and so are ports on switch cards unless
        /// Layer3VisibleInProtocolGraph is set. LAG ports come after ordinary ones.
        /// </summary>
        protected virtual void AddSelectedPortsForProtocolGraph()
        {
            List<BELROBEX.Common.Address> allAddresses = new List<BELROBEX.Common.Address>(ServiceDataHandler.SelectedPorts);
            if (ServiceDataHandler.IsChildService)
            {
                DatahandlerServiceWizardEthernet iPipeData = ServiceDataHandler as DatahandlerServiceWizardEthernet;
                BELROBEX.Common.Address iPipeService = iPipeData?.ParentService;

                Service mySer = Statics.ItsIModel.ModelGetConfiguredElement<Service>(iPipeService);
                if (mySer != null)
                {
                    ServiceWizardDataHandler anotherDatahandler =
                        new ServiceWizardDataHandler(mySer.GetItsWizardData());
                    allAddresses.AddRange(anotherDatahandler.InsertedPorts);
                }
            }

            List<Port> ports = new List<Port>();
            List<Port> lags = new List<Port>();

            foreach (BELROBEX.Common.Address myAddress in allAddresses.Distinct())
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(myAddress);
                if (port != null)
                {
                    ConfiguredCard card = port.Parent as ConfiguredCard;

                    // Ports without a card parent are kept.
                    if (card == null || !(card is ISwitchCard) || Layer3VisibleInProtocolGraph)
                    {
                        if (!port.IsBackEndPort())
                        {
                            if(port.IsLag)
                                lags.Add(port);
                            else
                                ports.Add(port);
                        }
                    }
                }
            }
            // Each list is sorted by name, then the LAGs are appended, so LAG nodes come last.
            ports.Sort(Statics.ElementNameCompare); // sorted, otherwise there will be no order
            lags.Sort(Statics.ElementNameCompare);
            ports.AddRange(lags);

            foreach (Port port in ports)
            {
                // Each port node gets its own ExtendedPortAsNodeStyle instance.
                PortAsNodeStyle tempStyle = new ExtendedPortAsNodeStyle();

                // The tag is built through the virtual GetPortAsNodeTag, disabled and on IhlLayer
                // 5.
                PortAsNodeTag tag = GetPortAsNodeTag(port, tempStyle, false, 5);

                IModelItem modelItemP = null;
                ConfiguredNode node = port.Parent?.Parent as ConfiguredNode;
                // The port's grandparent must be a ConfiguredNode, and its card must already be
                // drawn.
                if (node != null && GraphBaseVM.GetElementFromGraph(port.Parent, ref modelItemP))
                {
                    // The card lookup must give the link port registered in
                    // AddSelectedCardsForProtocolGraph; its Owner is the card node the port node
                    // attaches to. Any other result skips the port.
                    IPort modelItemPort = modelItemP as IPort;
                    INode nodeAddPortTo = modelItemPort?.Owner as INode;

                    if (nodeAddPortTo != null)
                    {
                        // first add the port to the node
                        tag.AddEnable();
                        tag.AddService();
                        SizeD mySizeD = tempStyle.NodeSize;
                        INode node2 = GraphBaseVM.ItsGraphVM.CreateNode(
                            new RectD(
                                new PointD(nodeAddPortTo.Layout.X, nodeAddPortTo.Layout.Y),
                                mySizeD)
                            , tempStyle, tag);

                        // create a helper pivot node
                        if (!elementsInServiceGraph.ContainsKey(port.Parent))
                        {
                            // One pivot group per card, marked false for the partial layouter and
                            // laid out by ServicePortGroupLayouter; all port nodes of that card
                            // share it.
                            INode pivotNode = GraphBaseVM.ItsGroupedGraph.CreateGroupNode();
                            GraphBaseVM.PartialNodeLayouter[pivotNode] = false;
                            AddElementsInServiceGraph(port.Parent, pivotNode);
                            ModelItemTag myTag = new ModelItemTag(@"group" + port.Parent.ElementAddress)
                            {
                                IhlLayer = 5
                            };
                            pivotNode.Tag = myTag;
                            GraphBaseVM.GroupLayouterId[pivotNode] = new ServicePortGroupLayouter();
                        }

                        // The dictionary entry exists here, either just created or created by an
                        // earlier port of the same card.
                        GraphBaseVM.ItsGroupedGraph.SetParent(node2, elementsInServiceGraph[port.Parent] as INode);

                        ModelItemTag newTag = new ModelItemTag(port);
                        IEdge newEdge = GraphBaseVM.ItsGraphVM.CreateEdge(node2, nodeAddPortTo, MyStyles.PortAsNodeEdgeStyle(), newTag);
                        ItsGraphVM.SetStyle(newEdge.SourcePort, MyStyles.ProtocolPortStyle());
                        newEdge.SourcePort.Tag = new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None){ItsElement = port};

                        // Links the model port to the new edge's source port, which is the item
                        // that check and enable calls act on.
                        GraphBaseVM.UpdateElementsInGraph(port, newEdge.SourcePort);
                        GraphBaseVM.EdgeDescriptorMapper[newEdge] = portAsNodeEdgeLayoutDescriptor;
                    }
                }
            }
        } // AddSelectedPortsForProtocolGraph

        /// <summary>
        /// Virtual factory for port tags, so derived classes can supply another tag type.
        /// </summary>
        protected virtual PortAsNodeTag GetPortAsNodeTag(Port port, PortAsNodeStyle style, bool enabled, int ihlLayer)
        {
            return new PortAsNodeTag(style, enabled)  { ItsElement = port, IhlLayer = ihlLayer};
        }

        /// <summary>
        /// Empties the port and label bookkeeping, removes the graph model and every graph item,
        /// and resets the layout mode to mp without ring grouping. GraphBaseVM must be set.
        /// </summary>
        public void ClearGraph()
        {
            elementsInServiceGraph.Clear();
            portQosLabelViews.Clear();
            lspQosLabelViews.Clear();
            GraphBaseVM.RemoveGraphModel();
            GraphBaseVM.ItsGroupedGraph.Graph.Clear();
            RingLayout = false;
            layoutType = LayoutType.mp;
        }

        /// <summary>
        /// Normal service view: re-registers the layout mappers, draws connections with their
        /// links, adds LSP QoS labels, calls DrawLocalService when nothing was drawn, marks the
        /// network nodes for the partial layouter, and adds port nodes and port QoS labels.
        /// </summary>
        protected void Drawgraph()
        {
            if (ServiceDataHandler == null || GraphBaseVM == null)
            {
                return;
            }

            // Fresh mappers for group layouters, partial nodes and edge layout descriptors, so
            // entries from an earlier drawing are dropped.
            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(
                RecursiveGroupLayouter.GroupNodeLayouterDpKey);
            GraphBaseVM.GroupLayouterId = new DictionaryMapper<INode, ILayouter>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(RecursiveGroupLayouter.GroupNodeLayouterDpKey, GraphBaseVM.GroupLayouterId);

            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialNodesDpKey);
            GraphBaseVM.PartialNodeLayouter = new DictionaryMapper<INode, bool>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(PartialLayouter.PartialNodesDpKey,
                GraphBaseVM.PartialNodeLayouter);

            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(
                HierarchicLayouter.EdgeLayoutDescriptorDpKey);
            GraphBaseVM.EdgeDescriptorMapper = new DictionaryMapper<IEdge, EdgeLayoutDescriptor>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(HierarchicLayouter.EdgeLayoutDescriptorDpKey,
                GraphBaseVM.EdgeDescriptorMapper);

            // first the lines
            foreach (BELROBEX.Common.Address conn in ServiceDataHandler.SelectedConnections)
            {
                // All connections are added before any label, because SetLspQosLabels chooses
                // label models from layoutType, which is final only after every connection has
                // updated it. The labels attach to edges that this first pass creates.
                Connection myConn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(conn);

                if (myConn != null)
                {
                    AddConnectionInGraph(myConn);
                }
            }

            // next the labels of the lines
            foreach (BELROBEX.Common.Address conn in ServiceDataHandler.SelectedConnections)
            {
                Connection myConn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(conn);

                if (myConn != null)
                {
                    SetLspQosLabels(myConn, false);
                }
            }

            // add an extra node, when drawing nodes from the mini app
            if (GraphBaseVM.ItsGraphVM.Nodes.Count == 0)
            {
                // DrawLocalService does nothing in this class; derived classes can draw here when
                // no connection produced a node.
                DrawLocalService();
            }

            // Every node drawn so far (the network nodes) is marked false for the partial
            // layouter; pivot groups that AddSelectedPort adds later are marked true.
            foreach (INode node in GraphBaseVM.ItsGraphVM.Nodes)
            {
                GraphBaseVM.PartialNodeLayouter[node] = false;
            }

            // groupNodes is cleared before ports are added, so ring group nodes are built fresh.
            if (DrawPorts)
            {
                groupNodes.Clear();
                AddSelectedPorts();

                Service service =
                    Statics.ItsIModel.ModelGetConfiguredElement<Service>(ServiceDataHandler.ResultingAddress);

                // Port QoS labels are skipped for child services; a service that cannot be
                // resolved still gets them.
                if (service == null || !service.IsChildService)
                {
                    AddPortQosLabels(); //AcBandWidth and AcBurstSize
                }
            }
        }

        /// <summary>
        /// Draws a link only when both end ports resolve and both end nodes are already in the
        /// graph. The end ports are added to their nodes before the link itself.
        /// </summary>
        protected void AddLink(ConfiguredLink link)
        {
            if (link == null)
            {
                return;
            }

            LinkAddress linkAddress = link.ElementAddress as LinkAddress;
            if (linkAddress == null)
            {
                return;
            }

            Port p1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            Port p2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);

            if (p1 != null && GraphBaseVM.ElementInGraph(p1.GetNode()) &&
                p2 != null && GraphBaseVM.ElementInGraph(p2.GetNode()))
            {
                GraphBaseVM.GraphAddElements(p1.GetNode(), new List<IElement> { p1 });
                GraphBaseVM.GraphAddElements(p2.GetNode(), new List<IElement> { p2 });
                GraphBaseVM.GraphAddElement(link);
                IModelItem edgeItem = null;
                if (!GraphBaseVM.GetElementFromGraph(link, ref edgeItem))
                {
                    return;
                }

                NetworkLinkTag tag = edgeItem.Tag as NetworkLinkTag;

                // External links get an empty label whose cloud style is drawn below the edge.
                if (link.IsExternalElement)
                {
                    GraphBaseVM.ItsGraphVM.AddLabel(edgeItem as IEdge, myExternalEdgeLabelModel.CreateDefaultParameter(), edgeExternalLabelStyle, "");
                }

                // Only a disabled link changes: it becomes eConnection when ConnectionColorOnLink
                // is set. Any other status is left alone.
                if (tag != null && tag.EdgeStatus == NetworkLinkTag.EnumEdgeStatus.eDisabled)
                {
                    tag.EdgeStatus = ConnectionColorOnLink
                        ? NetworkLinkTag.EnumEdgeStatus.eConnection
                        : NetworkLinkTag.EnumEdgeStatus.eDisabled;
                }
            }
        }

        /// <summary>
        /// Adds one connection: its nodes, its links and its connection info, then updates
        /// RingLayout and layoutType from its topology. hitless is passed on as Redundant.
        /// </summary>
        protected void AddConnectionInGraph(Connection conn, bool hitless = false)
        {
            if (conn == null || conn.ConnectionInfoFromDataHandler == null)
            {
                return;
            }

            foreach (BELROBEX.Common.Address myAddress in conn.ConnectionInfoFromDataHandler.GetConnNodes())
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(myAddress);
                if (node != null)
                {
                    GraphBaseVM.GraphAddElement(node);
                }
            }

            // AddLink returns on a null link, so unresolved link addresses draw nothing.
            foreach (LinkAddress linkAddress in conn.ConnectionInfoFromDataHandler.ConnLinks)
            {
                ConfiguredLink connLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(linkAddress);
                AddLink(connLink);
            }

            MyGraphBaseVM.AddInfo addSomeInfo = new MyGraphBaseVM.AddInfo
            {
                Redundant = hitless, ConnectionColor = ConnectionColorOnLink
            };

            //check for a child ring and get MasterRing 
            if (conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing)
            {
                // For a sub-ring, the brush comes from the sub-ring's position among its master
                // ring's children.
                ConnectionWizardDataHandler masterhandler = conn.GetDatahandler(false) as ConnectionWizardDataHandler;
                if (masterhandler != null)
                {
                    Connection masterconn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(masterhandler.MasterRing);
                    if (masterconn != null)
                    {
                        List<IElement> children = masterconn.GetItsChildrenElementsAsList();  //get all the children and their index.
                        if (children.Contains(conn))
                        {
                            addSomeInfo.OverrideBrush = true;
                            // Example: the child at index 2 uses SubRingBrushes()[2] when that
                            // list has at least 3 brushes; otherwise it uses Bisque.
                            addSomeInfo.ItsOverrideBrush = MyBrushes.SubRingBrushes().Count > children.IndexOf(conn) ? MyBrushes.SubRingBrushes()[children.IndexOf(conn)] : System.Windows.Media.Brushes.Bisque; //get the correct brush
                        }
                    }
                }
            }

            GraphBaseVM.AddConnectionInfo(conn.ConnectionInfoFromDataHandler, addSomeInfo);


            // Once true, it stays true until ClearGraph.
            RingLayout = RingLayout || conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Ring;

            // layoutType only moves forward: mp becomes ring or subring, ring becomes subring, and
            // subring stays. Example: ring then subring gives subring, and subring then ring also
            // gives subring.
            switch (layoutType)
            {
                case LayoutType.mp:
                    if (conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Ring)
                    {
                        layoutType = LayoutType.ring;
                    }
                    else if (conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                    {
                        layoutType = LayoutType.subring;
                    }

                    break;
                case LayoutType.ring:
                    if (conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                    {
                        layoutType = LayoutType.subring;
                    }

                    break;
            }
        } // AddConnection

        /// <summary>
        /// Adds a QoS label at both ends of each LSP of a connection, unless AddExtraLabels is off
        /// or the connection has no info.
        /// </summary>
        protected void SetLspQosLabels(Connection conn, bool hitless)
        {
            if (!AddExtraLabels)
            {
                return;
            }

            if (conn.ConnectionInfoFromDataHandler == null)
            {
                return;
            }

            // The standard QoS models are rebuilt on each call. In mp mode their offsets run from
            // 0.2 towards 1, so labels can spread along the edge; in other modes only 0.2 and
            // about 0.3 are added, as in InitLabelModels.
            RotatedSideSliderEdgeLabelModel sourceQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(3, 0, false, false);
            mySourceQosEdgeLabelModel = new GenericLabelModel(sourceQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, false));
            mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, true));
            RotatedSideSliderEdgeLabelModel targetQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(3, 0, false, false);
            myTargetQosEdgeLabelModel = new GenericLabelModel(targetQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, false));
            myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, true));

            for (double offset = 0.2; offset < (layoutType == LayoutType.mp ? 1 : 0.4); offset += 0.1)
            {
                mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, offset, false));
                mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, offset, true));
                myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, offset, false));
                myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, offset, true));
            }

            // Overwritten for each connection, so with several connections the last one decides
            // which models MySourceQosEdgeLabelModel and MyTargetQosEdgeLabelModel return.
            qosEdgeLabelModelAsRing = conn.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Ring;

            // add extra advanced info
            foreach (LSPInfo lspInfo in conn.ConnectionInfoFromDataHandler.LSPs)
            {
                // Hitless connections treat every LSP as protection.
                bool isProtection = lspInfo.IsProtection || hitless;

                Port sourcePort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lspInfo.SourcePort);
                Port destPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lspInfo.DestinationPort);

                if (sourcePort != null && destPort != null)
                {
                    ConfiguredNode sourcePortNode = sourcePort.GetNode() as ConfiguredNode;
                    ConfiguredNode destPortNode = destPort.GetNode() as ConfiguredNode;

                    if (sourcePortNode != null && destPortNode != null)
                    {
                        // Settings are looked up per direction: fromSB for source node to
                        // destination node, and toSB for the reverse.
                        LspQosSettings fromSB =
                            ServiceDataHandler.GetLspQosSettings(sourcePortNode.ElementAddress,
                                destPortNode.ElementAddress,
                                isProtection);
                        LspQosSettings toSB = ServiceDataHandler.GetLspQosSettings(
                            destPortNode.ElementAddress, sourcePortNode.ElementAddress, isProtection);

                        if (fromSB != null && toSB != null)
                        {
                            // The label at the destination end pairs the forward policer with the
                            // reverse shaper; the label at the source end below uses the opposite
                            // pairing.
                            BandwidthProfile profileBandwidthB = fromSB.GetPolicerGrossBandwidthProfile();
                            BandwidthProfile profileBandwidthA = toSB.GetShaperGrossBandwidthProfile();

                            QosData qosDataSourcePort = new QosData(profileBandwidthB, profileBandwidthA, null, isProtection, true)
                            {
                                PolicerUsefulBandwidthProfile = fromSB.GetPolicerUsefulBandwidthProfile(),
                                ShaperUsefulBandwidthProfile = toSB.GetShaperUsefulBandwidthProfile()
                            };
                            // Created with follow false, so the white label style is used.
                            SetLspPortQosLabel(new LspPortKey(destPort, lspInfo.LspId), qosDataSourcePort, false);

                            BandwidthProfile profileBandwidthB2 = toSB.GetPolicerGrossBandwidthProfile();
                            BandwidthProfile profileBandwidthA2 = fromSB.GetShaperGrossBandwidthProfile();

                            QosData qosDataTargetPort = new QosData(profileBandwidthB2, profileBandwidthA2, null, isProtection, true)
                            {
                                PolicerUsefulBandwidthProfile = toSB.GetPolicerUsefulBandwidthProfile(),
                                ShaperUsefulBandwidthProfile = fromSB.GetShaperUsefulBandwidthProfile()
                            };
                            SetLspPortQosLabel(new LspPortKey(sourcePort, lspInfo.LspId), qosDataTargetPort, false);
                        }
                    }
                }
            }
        } // SetLspQosLabels

        /// <summary>
        /// Hook for drawing a service that produced no nodes; empty here.
        /// </summary>
        protected virtual void DrawLocalService()
        {
        }

        /// <summary>
        /// Adds port nodes for the normal view. Ports without a card are kept; ports on switch
        /// cards are kept only when they are back-end ports. Back-end ports are drawn as their card
        /// and other ports as port nodes, both on IhlLayer 4.
        /// </summary>
        protected virtual void AddSelectedPorts()
        {
            List<Port> ports = new List<Port>();
            List<Port> lags = new List<Port>();
            foreach (BELROBEX.Common.Address portAddress in ServiceDataHandler.SelectedPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);

                if (port != null)
                {
                    ConfiguredCard card = port.Parent as ConfiguredCard;

                    if (card == null || !(card is ISwitchCard) || port.IsBackEndPort())
                    {
                        if (port.IsLag)
                            lags.Add(port);
                        else
                            ports.Add(port);
                    }
                }
            }
            // Sorted by name, with LAGs last.
            ports.Sort(Statics.ElementNameCompare);
            lags.Sort(Statics.ElementNameCompare);
            ports.AddRange(lags);

            foreach (Port port in ports)
            {
                if (port.IsBackEndPort())
                {
                    CardAsNodeTag cardTag = new CardAsNodeTag(CardAsNodeStyle, false)
                    {
                        ItsElement = port,
                        IhlLayer = 4
                    };

                    // When the back-end port's card has an extension child card, that child is
                    // passed on so the card node is drawn wider.
                    ConfiguredCard extensionCard = null;
                    ConfiguredCard cardPort = port.Parent as ConfiguredCard;
                    if (cardPort != null && cardPort is IExtensionParentCard)
                    {
                        extensionCard = (cardPort as IExtensionParentCard).GetExtensionChildCard();
                    }

                    // The card is passed with l3Card true, so AddSelectedPort takes the card's
                    // parent as the network node.
                    AddSelectedPort(port.Parent, cardTag, true, extensionCard);
                }
                else
                {
                    PortAsNodeTag portTag = new PortAsNodeTag(ExtendedPortAsNodeStyle, false)
                    {
                        ItsElement = port,
                        IhlLayer = 4
                    };

                    // Ordinary ports use the shared ExtendedPortAsNodeStyle from the constructor.
                    AddSelectedPort(port, portTag);
                }
            }
        }

        /// <summary>
        /// Adds four legend entries and shows the legend, then adds a QoS label for each port that
        /// has an AC bandwidth, built from that bandwidth alone. Nothing happens when
        /// AddExtraLabels is false.
        /// </summary>
        protected virtual void AddPortQosLabels()
        {
            if (!AddExtraLabels)
            {
                return;
            }

            GraphBaseVM.LegendList.Add(
                GuiTranslation.Translate("ServiceWizardAcBandWidth", ModuleType.Wizard));
            GraphBaseVM.LegendList.Add(GuiTranslation.Translate("ServiceWizardAcBurstSize", ModuleType.Wizard));
            GraphBaseVM.LegendList.Add(
                GuiTranslation.Translate("ServiceWizardAcBandWidthAdvanced", ModuleType.Wizard));
            GraphBaseVM.LegendList.Add(
                GuiTranslation.Translate("ServiceWizardAcBurstSizeAdvanced", ModuleType.Wizard));

            GraphBaseVM.LegendVisible = true;

            // Unresolved port addresses are dropped; the labels are added in a second pass.
            Dictionary<IElement, QosData> qosData = new Dictionary<IElement, QosData>();
            foreach (var kvp in ServiceDataHandler.PortAcBandwidths)
            {
                // extra advanced bandwidth and burstsize can not be set for ingress ports on creation
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(kvp.Key);
                if (port != null)
                {
                    // Only the AC bandwidth profile is given; the second profile is
                    // BandwidthProfile.Empty, and follow false selects the white style.
                    QosData data = new QosData(kvp.Value, BandwidthProfile.Empty, null, false, true);
                    qosData.Add(port, data);
                }
            }

            foreach (KeyValuePair<IElement, QosData> qosDatum in qosData)
            {
                SetPortQosLabel(qosDatum.Key, qosDatum.Value, false);
            }
        }

        /// <summary>
        /// Ring-layout grouping: creates one panel group node per element (the node itself, or a
        /// card's parent when isCard), placed at that node, linked to it by an edge and laid out by
        /// MyPortInGroupLayouter(80, 80). Repeated calls for the same element, and elements not in
        /// the graph, do nothing.
        /// </summary>
        private void AddGroupNode(IElement groupElement, bool isCard = false)
        {
            if (groupElement == null || groupNodes.ContainsKey(groupElement))
            {
                return;
            }

            IModelItem modelItemShelfGroup = null;
            IElement shelfOrNode = isCard ? groupElement.Parent : groupElement;
            if (!GraphBaseVM.GetElementFromGraph(shelfOrNode, ref modelItemShelfGroup))
            {
                return;
            }

            INode shelfOrNodeNode = modelItemShelfGroup as INode;
            if (shelfOrNodeNode == null)
            {
                return;
            }

            PanelNodeStyle shelfNodeStyle = new PanelNodeStyle(System.Windows.Media.Colors.DimGray)
            {
                Insets = new InsetsD(30),
                LabelInsetsColor = System.Windows.Media.Colors.DarkGray
            };
            GroupPortsTag tag = new GroupPortsTag
            {
                ItsElement = groupElement
            };
            INode n1 = ItsGraphVM.CreateNode(new RectD(new PointD(shelfOrNodeNode.Layout.X, shelfOrNodeNode.Layout.Y),
                    new SizeD(20, 20)),
                shelfNodeStyle, tag);
            groupNodes.Add(groupElement, n1);
            // The group node is marked true in ComponentNodeLayouter.
            GraphBaseVM.ComponentNodeLayouter[n1] = true;
            GraphBaseVM.GroupLayouterId[n1] = new MyPortInGroupLayouter(80, 80);
            ItsGraphVM.CreateEdge(n1, shelfOrNodeNode);
        }

        /// <summary>
        /// Draws one port, or a back-end port's card when l3Card is true, as a node beside its
        /// network node, then groups it: into a ring group node under RingLayout, otherwise into a
        /// pivot group with a link edge to the network node.
        /// </summary>
        protected void AddSelectedPort(IElement portOrCard, NetworkNodeTag portTag, bool l3Card = false,
           ConfiguredCard extensionCard = null)
        {
            IModelItem modelItemP = null;
            // With l3Card the element is a card whose parent is the node; otherwise it is a port
            // whose grandparent is the node.
            ConfiguredNode node = l3Card
                ? portOrCard?.Parent as ConfiguredNode
                : portOrCard?.Parent?.Parent as ConfiguredNode;
            if (node == null || !GraphBaseVM.GetElementFromGraph(node, ref modelItemP))
            {
                return;
            }

            INode nodeNode = modelItemP as INode;
            if (nodeNode == null)
            {
                return;
            }

            // Nodes without a NetworkNodeTag are not extended.
            if (!(nodeNode.Tag is NetworkNodeTag))
            {
                return;
            }

            // first add the port to the node
            portTag.AddEnable();
            // The tag is enabled and marked as part of the service before the node is created.
            portTag.AddService();
            // SizeD is a struct, so widening it here changes only this node: an extension card is
            // 10 units wider than its style's node size.
            SizeD mySizeD = portTag.DefaultNodeStyle.NodeSize;
            if (extensionCard != null)
            {
                CardAsNodeTag cardTag = portTag as CardAsNodeTag;
                if (cardTag != null)
                {
                    cardTag.ExtensionCard = true;
                }

                mySizeD.Width += 10;
            }
            INode node2 = ItsGraphVM.CreateNode(new RectD(new PointD(nodeNode.Layout.X, nodeNode.Layout.Y), mySizeD),
                portTag.DefaultNodeStyle.ItsStyle, portTag);
            // Links the port or card to its new node.
            GraphBaseVM.UpdateElementsInGraph(portOrCard, node2);

            // In ring layout no link edge is drawn; the group node holds the port node.
            if (RingLayout)
            {
                AddGroupNode(node, false);
                if (groupNodes.ContainsKey(node))
                {
                    GraphBaseVM.ItsGroupedGraph.SetParent(node2, groupNodes[node]);
                }
            }
            else // line layout with a hierarchy
            {
                //here we add a new Pivotnode only when the next node is not in the Dictionary
                if (!elementsInServiceGraph.ContainsKey(node))
                {
                    // One pivot group per network node, marked true for the partial layouter and
                    // laid out by ServicePortGroupLayouter; later ports of the same node join it.
                    INode pivotNode = GraphBaseVM.ItsGroupedGraph.CreateGroupNode();
                    GraphBaseVM.PartialNodeLayouter[pivotNode] =
                        true;
                    AddElementsInServiceGraph(node, pivotNode);
                        ModelItemTag myTag = new ModelItemTag(@"group" + node.ElementAddress)
                        {
                            IhlLayer = 4
                            };
                    pivotNode.Tag = myTag;
                    GraphBaseVM.GroupLayouterId[pivotNode] = new ServicePortGroupLayouter();
                }

                GraphBaseVM.ItsGroupedGraph.SetParent(node2, elementsInServiceGraph[node] as INode);

                // Link edge from the port node to the network node, starting disabled with the
                // service mark and using the shared port-as-node descriptor.
                NetworkLinkTag newTag = new NetworkLinkTag(new MyLayerEdgeStyle(), NetworkLinkTag.EnumEdgeStatus.eDisabled) { ItsElement = portOrCard };
                newTag.AddService(true, false);
                IEdge newEdge = GraphBaseVM.ItsGraphVM.CreateEdge(node2, nodeNode, newTag.DefaultLinkStyle, newTag);
                GraphBaseVM.EdgeDescriptorMapper[newEdge] = portAsNodeEdgeLayoutDescriptor;
            }

            // For a back-end port drawn as a card, the port's name is written in 8 pt red inside
            // the bottom of the card node.
            if (l3Card)
            {
                Port port = (portTag as ModelItemTag).ItsElement as Port;
                if (port != null && port.IsBackEndPort())
                {
                    GraphBaseVM.ItsGraphVM.AddLabel(node2, myBePortNameLabelModel.CreateDefaultParameter(),
                        new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 8, System.Windows.Media.Brushes.Red),
                        (portTag as ModelItemTag).ItsElement.GetElementName());
                }
            }
        } // AddSelectedPort

        /// <summary>
        /// Lays out the current drawing. The LayoutElement is created once per graph view, and its
        /// layouters are cleared on later calls. The layout method then follows ProtocolGraph,
        /// ConnectionsOrServicePipeGraph and layoutType.
        /// </summary>
        public void Layout()
        {
            // CreatedOtherLayout is stored on the view, so the layout element belongs to the view
            // rather than to this instance.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutElement(GraphBaseVM);
                GraphBaseVM.MyLayout.RerenderGraphAfterLayout = true;
            }
            else
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }

            serviceLayouter = GraphBaseVM.MyLayout as ILayoutElement;
            // If MyLayout does not implement ILayoutElement, nothing is laid out.
            if (serviceLayouter == null)
            {
                return;
            }

            if (ProtocolGraph || ConnectionsOrServicePipeGraph)
            {
                serviceLayouter.ServiceAsProtocolLayout();
                return;
            }

            switch (layoutType)
            {
                    case LayoutType.mp:
                    // mp rebuilds the standard QoS models with offsets towards 1. This affects
                    // labels created after this call, not labels already placed.
                    RotatedSideSliderEdgeLabelModel sourceQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(3, 0, false, false);
                    mySourceQosEdgeLabelModel = new GenericLabelModel(sourceQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, false));
                    mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, 0.1, true));
                    RotatedSideSliderEdgeLabelModel targetQosEdgeLabelModel = new RotatedSideSliderEdgeLabelModel(3, 0, false, false);
                    myTargetQosEdgeLabelModel = new GenericLabelModel(targetQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, false));
                    myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, 0.1, true));

                    for (double offset = 0.2; offset < 1; offset += 0.1)
                    {
                        mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, offset, false));
                        mySourceQosEdgeLabelModel.AddParameter(sourceQosEdgeLabelModel.CreateParameterFromSource(0, offset, true));
                        myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, offset, false));
                        myTargetQosEdgeLabelModel.AddParameter(targetQosEdgeLabelModel.CreateParameterFromTarget(0, offset, true));
                    }
                    serviceLayouter.ServiceAsMpLayout();
                    break;
                case LayoutType.ring:
                    serviceLayouter.ServiceAsRingLayout();
                    break;
                case LayoutType.subring:
                    // The sub-ring layout also receives the service data handler.
                    serviceLayouter.ServiceAsSubRingLayout(ServiceDataHandler);
                    break;
                // Not reached for the three defined values; falls back to the ring layout.
                default:
                    serviceLayouter.ServiceAsRingLayout();
                    break;
            }
        }

        /// <summary>
        /// Shows one QoS label per port on the port's node, replacing any earlier one. Back-end
        /// ports are drawn as their card, so their label goes on the card node.
        /// </summary>
        public void SetPortQosLabel(IElement element, QosData qosData, bool follow = true)
        {
            Port port = element as Port;
            if (port == null)
            {
                return;
            }

            IModelItem modelItemNode = null;
            if (!GraphBaseVM.GetElementFromGraph(port.IsBackEndPort() ? port.Parent : port, ref modelItemNode))
            {
                return;
            }

            INode node = modelItemNode as INode;
            if (node == null)
            {
                return;
            }

            // The old label is removed first, so a port never has two QoS labels.
            if (portQosLabelViews.ContainsKey(port))
            {
                ItsGraphVM.Remove(portQosLabelViews[port]);
                portQosLabelViews.Remove(port);
            }

            // AcBandWidth 
            // AcBurstSize
            // AcBandWidthAdvanced
            // AcBurstSizeAdvanced
            // AcUsefulBandwidthAdvanced
            // AcUsefulBandwidthReturningPackets
            string qosString = string.Format(QOSPORTLABELSTRING,
                qosData.BandWidth == 0 ? "-" : $"{qosData.BandWidth,6:N0}",
                qosData.BurstSize == 0 ? "-" : $"{qosData.BurstSize,4:N0}",
                qosData.PeakBandWidth == 0 ? "-" : $"{qosData.PeakBandWidth,8:N0}",
                qosData.PeakBurstSize == 0 ? "-" : $"{qosData.PeakBurstSize,8:N0}");

            // The text above shows bandwidth / burst size, with thousands separators,
            // right-aligned to widths 6 and 4, or '-' when zero. Example: 10000 and 64 give
            // '[1]10,000 /   64', using the current culture's separator.
            ILabel label = null;
            // In ring layout the label goes south, below the node. Otherwise back-end ports go
            // south and other ports north. follow picks the black follow style; otherwise white.
            if (RingLayout)
            {
                ILabelStyle labelStyle = follow ? MyStyles.BlackFollowConnectedLabelStyle() : MyStyles.WhiteConnectedLabelStyle();

                label = ItsGraphVM.AddLabel(node, myPortRingQosLabelModel.CreateDefaultParameter(),
                    labelStyle, qosString);
            }
            else
            {
                ILabelModelParameter modelParameter = port.IsBackEndPort()
                    ? myPortRingQosLabelModel.CreateDefaultParameter()
                    : myPortQosLabelModel.CreateDefaultParameter();
                ILabelStyle labelStyle = follow ? MyStyles.BlackFollowConnectedLabelStyle() : MyStyles.WhiteConnectedLabelStyle();
                label = ItsGraphVM.AddLabel(node, modelParameter, labelStyle, qosString);
            }

            // Stored so SetFollowQosLabel and later calls can find it.
            portQosLabelViews.Add(port, label);
        }

        /// <summary>
        /// Shows the QoS label for one LSP end on the edge attached to that port. An earlier label
        /// is replaced, but its position is kept.
        /// </summary>
        public void SetLspPortQosLabel(LspPortKey lspPort, QosData qosData, bool follow = true)
        {
            ILabelModelParameter parameter = null;
            // The previous label's parameter is kept, so a refreshed label stays where it was,
            // even if it had been moved.
            if (lspQosLabelViews.ContainsKey(lspPort))
            {
                parameter = lspQosLabelViews[lspPort].LabelModelParameter;
                ItsGraphVM.Remove(lspQosLabelViews[lspPort]);
                lspQosLabelViews.Remove(lspPort);
            }

            IModelItem modelItemP = null;
            if (GraphBaseVM.GetElementFromGraph(lspPort.LspPort, ref modelItemP))
            {
                IPort port = modelItemP as IPort;
                IListEnumerable<IEdge> edges = ItsGraphVM.EdgesAt(port);
                // Only a graph port with exactly one edge gets a label; ports with no edges or
                // several are skipped.
                if (edges.Count == 1)
                {
                    // AcBandWidth 
                    // AcBurstSize
                    // AcBandWidthAdvanced
                    // AcBurstSizeAdvanced
                    // AcUsefulBandwidthAdvanced
                    // AcUsefulBandwidthReturningPackets
                    string qosString = string.Empty;
                    // Example: bandwidth 2000, burst 128, no advanced values, policer useful 1500
                    // and shaper useful 0 give the lines '[1] 1,500 ', '[2] 2,000 /  128', '[3]- '
                    // and '[4]- / -'.
                    qosString = string.Format(QOSADVANCEDLABELSTRING,
                            qosData.BandWidth == 0 ? "-" : $"{qosData.BandWidth,6:N0}",
                            qosData.BurstSize == 0 ? "-" : $"{qosData.BurstSize,4:N0}",
                            qosData.BandWidthAdvanced == 0 ? "-" : $"{qosData.BandWidthAdvanced,6:N0}",
                            qosData.BurstSizeAdvanced == 0 ? "-" : $"{qosData.BurstSizeAdvanced,4:N0}",
                            qosData.PolicerUsefulBandwidth == 0 ? "-" : $"{qosData.PolicerUsefulBandwidth,6:N0}",
                            qosData.ShaperUsefulBandwidth == 0 ? "-" : $"{qosData.ShaperUsefulBandwidth,6:N0}"
                        );

                    // A new label takes the source-end model when the port is the edge's source
                    // and the target-end model otherwise; both read qosEdgeLabelModelAsRing at
                    // this moment.
                    ILabelModelParameter labelModelParameter = parameter ??
                                                               (ReferenceEquals(edges[0].SourcePort, port)
                                                               ? MySourceQosEdgeLabelModel.CreateDefaultParameter()
                                                               : MyTargetQosEdgeLabelModel.CreateDefaultParameter());
                    NetworkPortLabelTag tag = new NetworkPortLabelTag(NetworkPortLabelTag.EnumLabelStatus.eNormal);
                    ILabel label;
                    if (follow)
                    {
                        label = ItsGraphVM.AddLabel(edges[0], labelModelParameter, MyStyles.BlackFollowLabelStyle(), qosString, tag);
                    }
                    else
                    {
                        label = ItsGraphVM.AddLabel(edges[0], labelModelParameter, MyStyles.WhiteLabelStyle(), qosString, tag);
                    }

                    // Stored for SetFollowQosLabel and for later replacement.
                    lspQosLabelViews.Add(lspPort, label);
                }
            }
        }

        /// <summary>
        /// Switches an existing port QoS label between the black follow style and the white style;
        /// ports without a label are ignored.
        /// </summary>
        public void SetFollowQosLabel(IElement element, bool follow)
        {
            Port port = element as Port;
            if (port == null)
            {
                return;
            }

            if (!portQosLabelViews.ContainsKey(port))
            {
                return;
            }

            if (follow)
            {
                ItsGraphVM.SetStyle(portQosLabelViews[port], MyStyles.BlackFollowConnectedLabelStyle());
            }
            else
            {
                ItsGraphVM.SetStyle(portQosLabelViews[port], MyStyles.WhiteConnectedLabelStyle());
            }
        }

        /// <summary>
        /// The same switch for an LSP-end label, using the label styles meant for edges.
        /// </summary>
        public void SetFollowQosLabel(LspPortKey lspPortKey, bool follow)
        {
            if (!lspQosLabelViews.ContainsKey(lspPortKey))
            {
                return;
            }

            if (follow)
            {
                ItsGraphVM.SetStyle(lspQosLabelViews[lspPortKey], MyStyles.BlackFollowLabelStyle());
            }
            else
            {
                ItsGraphVM.SetStyle(lspQosLabelViews[lspPortKey], MyStyles.WhiteLabelStyle());
            }
        }

        /// <summary>
        /// Draws several services in one protocol-style graph. It groups services by connection,
        /// adds nodes, draws LSP edges once per connection, adds cards and then ports, disables
        /// inserted ports and lays out as mp.
        /// </summary>
        private void DrawMultipleGraph(List<IElement> services)
        {
            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(HierarchicLayouter.EdgeLayoutDescriptorDpKey);
            GraphBaseVM.EdgeDescriptorMapper = new DictionaryMapper<IEdge, EdgeLayoutDescriptor>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(HierarchicLayouter.EdgeLayoutDescriptorDpKey, GraphBaseVM.EdgeDescriptorMapper);

            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper("MyBus");
            myBusRouter = new DictionaryMapper<IEdge, ProtocolEdgeTag>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper("MyBus", myBusRouter);
            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(BusRouter.EdgeSubsetDpKey);
            GraphBaseVM.PartialBusLayouter = new DictionaryMapper<IEdge, bool>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(BusRouter.EdgeSubsetDpKey, GraphBaseVM.PartialBusLayouter);

            // Both collections are rebuilt for each drawing.
            serviceLabelsInProtocolGraph.Clear();
            connections.Clear();
            List<Service> services1 = new List<Service>();
            // Non-service elements and services without a ServiceWizardDataHandler are skipped;
            // services with no connections are treated as local.
            foreach (IElement myElement in services)
            {
                Service serv = myElement as Service;
                if (serv != null)
                {
                    ServiceWizardDataHandler datahandler = serv.GetDatahandler(false) as ServiceWizardDataHandler;
                    if (datahandler != null)
                    {
                        if (datahandler.SelectedConnections.Count == 0)
                        {
                            services1.Add(serv);
                        }
                        else
                        {
                            foreach (BELROBEX.Common.Address myAdres in datahandler.SelectedConnections)
                            {
                                Connection conn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(myAdres);
                                if (conn != null)
                                {
                                    // A connection used by several services keeps one entry that
                                    // lists all of them.
                                    if (connections.ContainsKey(conn))
                                    {
                                        connections[conn].Add(serv);
                                    }
                                    else
                                    {
                                        List<Service> myServices = new List<Service>();
                                        myServices.Add(serv);
                                        connections.Add(conn, myServices);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // add the nodes ports and cards, this helps the layouter
            List<ConfiguredNode> connNodes = GetConnectionNodes(connections.Keys);
            // Nodes from connection edge nodes come first and nodes of local-service ports follow;
            // AddNodesToGraph sorts the combined list.
            connNodes.AddRange(GetNodesFromLocalServices(services1));
            AddNodesToGraph(connNodes);

            // create the lsp
            string name = "";
            // The name for edge labels and tooltips is used only when exactly one service is
            // drawn; otherwise it stays empty.
            if (ServiceLabelVisible)
            {
                name = services.Count == 1 ? services[0].GetShortName() : "";
            }
            AddLspsToGraph(connections, name);

            // add the ports and cards
            AddSelectedCardsForMultipleGraph(services);
            // Cards before ports, because the port pass looks up each port's card node.
            AddSelectedPortsForMultipleGraph(services);

            // check for isinserted and disable
            foreach (IElement service in services)
            {
                // Inserted ports of every service are disabled, as in DrawProtocolGraph.
                Service myservice = service as Service;
                if (myservice != null)
                {
                    ServiceWizardDataHandler datahandler = myservice.GetDatahandler(false) as ServiceWizardDataHandler;
                    if (datahandler != null)
                    {
                        foreach (BELROBEX.Common.Address inserted in datahandler.InsertedPorts)
                        {
                            Port insertedElem = Statics.ItsIModel.ModelGetConfiguredElement<Port>(inserted);
                            if (insertedElem != null)
                            {
                                EnableElementInProtocolGraph(insertedElem, false);
                            }
                        }
                    }
                }
            }
            RingLayout = false;
            layoutType = LayoutType.mp;
            Layout();
        } // DrawMultipleGraph

        /// <summary>
        /// Draws each LSP of each connection once. It works like AddConnectionForProtocolGraph, but
        /// uses InvPortStyle ports, the given name for label and tooltip, and an edge style chosen
        /// by ConnectionsOrServicePipeGraph. Connections without info are skipped.
        /// </summary>
        protected virtual void AddLspsToGraph(Dictionary<Connection, List<Service>> connections, string name = "")
        {
            foreach (var currConn in connections)
            {
                if (currConn.Key.ConnectionInfoFromDataHandler != null)
                {
                    foreach (LSPInfo lSPInfo in currConn.Key.ConnectionInfoFromDataHandler.LSPs)
                    {
                        IPort sendPort = null;
                        Port sourcePort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lSPInfo.SourcePort);
                        IModelItem modelItemP1 = null;
                        if (sourcePort != null && GraphBaseVM.GetElementFromGraph(sourcePort.GetNode(), ref modelItemP1))
                        {
                            sendPort = ItsGraphVM.AddPort(modelItemP1 as INode,
                                NodeScaledPortLocationModel.NodeCenterAnchored,
                                MyStyles.InvPortStyle(),
                                new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None));
                            GraphBaseVM.UpdateElementsInGraph(sourcePort, sendPort);
                        }

                        IPort receivePort = null;
                        Port destPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lSPInfo.DestinationPort);
                        IModelItem modelItemP2 = null;
                        if (destPort != null && GraphBaseVM.GetElementFromGraph(destPort.GetNode(), ref modelItemP2))
                        {
                            receivePort = ItsGraphVM.AddPort(modelItemP2 as INode,
                                NodeScaledPortLocationModel.NodeCenterAnchored,
                                MyStyles.InvPortStyle(),
                                new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None));
                            GraphBaseVM.UpdateElementsInGraph(destPort, receivePort);
                        }

                        if (sendPort != null && receivePort != null)
                        {
                            ProtocolEdgeTag edgeTag = new ProtocolEdgeTag(sourcePort)
                            {
                                ToolTip = name
                            };
                            IEdgeStyle edgeStyle = ConnectionsOrServicePipeGraph ? protocolEdgeStyle : testEdgeStyle;
                            IEdge edge = ItsGraphVM.CreateEdge(sendPort, receivePort, edgeStyle, edgeTag);
                            GraphBaseVM.PartialBusLayouter[edge] = true;
                            myBusRouter[edge] = edgeTag;
                            GraphBaseVM.TargetPortMapper[edge] = PortConstraint.Create(PortSide.South, false);
                            GraphBaseVM.SourcePortMapper[edge] = PortConstraint.Create(PortSide.South, false);

                            ILabel serviceLabel = ItsGraphVM.AddLabel(edge, NinePositionsEdgeLabelModel.CenterCentered, BusLabelStyle, name, edgeTag);
                            serviceLabelsInProtocolGraph.Add(serviceLabel);

                            if (sourcePort != null)
                                ItsGraphVM.AddLabel(edge, mySourcePortNameLabelModel.CreateDefaultParameter(), MyStyles.WhiteLabelStyle(), sourcePort.GetCardPortName());
                            if (destPort != null)
                                ItsGraphVM.AddLabel(edge, myTargetPortNameLabelModel.CreateDefaultParameter(), MyStyles.WhiteLabelStyle(), destPort.GetCardPortName());
                        }
                    }
                }
            }
        } // AddLspsToGraph

        /// <summary>
        /// Collects the edge nodes of all connections, each node once, in the order first seen.
        /// </summary>
        private List<ConfiguredNode> GetConnectionNodes(IEnumerable<Connection> connections)
        {
            List<ConfiguredNode> retValue = new List<ConfiguredNode>();

            foreach (Connection currConn in connections)
            {
                if (currConn.ConnectionInfoFromDataHandler != null)
                {
                    foreach (BELROBEX.Common.Address myAdress in currConn.ConnectionInfoFromDataHandler.ConnEdgeNodes)
                    {
                        ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(myAdress);
                        if (node != null && !retValue.Contains(node))
                        {
                            retValue.Add(node);
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Sorts the caller's list in place by name, then adds each node and enables it on IhlLayer
        /// 3.
        /// </summary>
        private void AddNodesToGraph(List<ConfiguredNode> nodes)
        {
            nodes.Sort(Statics.ElementNameCompare);
            foreach (ConfiguredNode node in nodes)
            {
                GraphBaseVM.GraphAddElement(node);
                IModelItem modelItemNode = null;
                if (GraphBaseVM.GetElementFromGraph(node, ref modelItemNode))
                {
                    NetworkNodeTag tagNode = modelItemNode.Tag as NetworkNodeTag;
                    // this way the node is taken into account for the graph bounds
                    if (tagNode != null)
                    {
                        tagNode.NodeEnabledStatus = true;
                        tagNode.IhlLayer = 3;
                    }
                }
            }
        } // AddNodesToGraph

        /// <summary>
        /// Node of every selected port of each local service, with no duplicate removal; unresolved
        /// ports are skipped.
        /// </summary>
        private static List<ConfiguredNode> GetNodesFromLocalServices(List<Service> localServices)
        {
            List<ConfiguredNode> retValue = new List<ConfiguredNode>();

            foreach (Service serv in localServices)
            {
                ServiceWizardDataHandler datahandler = serv.GetDatahandler(false) as ServiceWizardDataHandler;
                if (datahandler != null)
                {
                    foreach (BELROBEX.Common.Address port in datahandler.SelectedPorts)
                    {
                        ConfiguredNode node = (Statics.ItsIModel.ModelGetConfiguredElement<Port>(port))?.GetNode() as ConfiguredNode;
                        if (node != null)
                        {
                            retValue.Add(node);
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Adds card nodes for the selected ports of all services, each card once; switch cards
        /// need Layer3VisibleInProtocolGraph. The first back-end port found per card is remembered,
        /// so the card's link port can stand for that port.
        /// </summary>
        private void AddSelectedCardsForMultipleGraph(List<IElement> services)
        {
            List<ConfiguredCard> myCards = new List<ConfiguredCard>();
            Dictionary<ConfiguredCard, Port> allBackendPorts = new Dictionary<ConfiguredCard, Port>();
            foreach (IElement myElement in services)
            {
                Service serv = myElement as Service;
                if (serv != null)
                {
                    ServiceWizardDataHandler datahandler = serv.GetDatahandler(false) as ServiceWizardDataHandler;
                    if (datahandler != null)
                    {
                        foreach (BELROBEX.Common.Address port in datahandler.SelectedPorts)
                        {
                            Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);
                            if (p != null)
                            {
                                ConfiguredCard card = p.Parent as ConfiguredCard;
                                if (card != null && !myCards.Contains(card))
                                {
                                    if (Layer3VisibleInProtocolGraph)
                                    {
                                        myCards.Add(card);
                                    }
                                    else if (card is ISwitchCard == false)
                                    {
                                        myCards.Add(card);
                                    }
                                }

                                // Recorded even for cards that the filter above left out.
                                if (card != null && p.IsBackEndPort() && !allBackendPorts.ContainsKey(card))
                                {
                                    allBackendPorts.Add(card, p);
                                }
                            }
                        }
                    }
                }
            }

            // remove the cards that has an extension card, this card will always be added via it's parent
            foreach (var kvp in allBackendPorts)
            {
                // A card that has a back-end port and is an extension parent drops its extension
                // child card from the list; AddSelectedPortsForMultipleGraph hangs the child's
                // ports on the parent instead.
                IExtensionParentCard parentCard = kvp.Key as IExtensionParentCard;
                if (parentCard != null)
                {
                    ConfiguredCard childCard = parentCard.GetExtensionChildCard();
                    if (childCard != null && myCards.Contains(childCard))
                    {
                        myCards.Remove(childCard);
                    }
                }
            }

            // Sorted by name for a stable order.
            myCards.Sort(Statics.ElementNameCompare);
            foreach (ConfiguredCard card in myCards)
            {
                CardAsNodeStyle tempStyle = new CardAsNodeStyle { DrawText = false };
                CardAsNodeTag tag = new CardAsNodeTag(tempStyle, false) { ItsElement = card, IhlLayer = 4 };
                ConfiguredNode node = card.Parent as ConfiguredNode;
                IModelItem modelItemNode = null;

                if (node != null && GraphBaseVM.GetElementFromGraph(node, ref modelItemNode))
                {
                    INode nodeToAdd = modelItemNode as INode;
                    if (nodeToAdd != null)
                    {
                        // next a card element
                        if ((card is ISwitchCard) && Layer3CardSelectableInProtocolGraph)
                        {
                            tag.AddEnable();
                        }

                        tag.AddService();
                        SizeD mySizeD = tempStyle.NodeSize;
                        // An extension parent with a child card is drawn 10 units wider and
                        // flagged; SizeD is a struct, so only this node changes.
                        IExtensionParentCard parentCardSize = card as IExtensionParentCard;
                        if (parentCardSize != null && parentCardSize.GetExtensionChildCard() != null)
                        {
                            mySizeD.Width += 10;
                            tag.ExtensionCard = true;
                        }

                        INode newNode = GraphBaseVM.ItsGraphVM.CreateNode(new RectD(new PointD(nodeToAdd.Layout.X, nodeToAdd.Layout.Y),
                            mySizeD), tempStyle, tag);
                        // The card maps to its node here, so the port pass finds the card as an
                        // INode.
                        GraphBaseVM.UpdateElementsInGraph(card, newNode);

                        ModelItemTag newTag = new ModelItemTag(card);
                        IEdge newEdge = GraphBaseVM.ItsGraphVM.CreateEdge(newNode, nodeToAdd, MyStyles.PortAsNodeEdgeStyle(), newTag);
                        if ((card is ISwitchCard) && Layer3CardSelectableInProtocolGraph)
                        {
                            ItsGraphVM.SetStyle(newEdge.SourcePort, MyStyles.ProtocolPortStyle());
                        }

                        // With a back-end port, the link port stands for that port and is linked
                        // to it; otherwise it is tagged with the card but not linked.
                        if (allBackendPorts.ContainsKey(card))
                        {
                            newEdge.SourcePort.Tag = new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None){ItsElement = allBackendPorts[card]};
                            GraphBaseVM.UpdateElementsInGraph(allBackendPorts[card], newEdge.SourcePort);
                        }
                        else
                        {
                            newEdge.SourcePort.Tag = new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None){ItsElement = card};
                        }

                        GraphBaseVM.EdgeDescriptorMapper[newEdge] = portAsNodeEdgeLayoutDescriptor;
                    }
                }
            }
        } // AddSelectedCardsForMultipleGraph

        /// <summary>
        /// Adds port nodes for the selected ports of all services, each port once, with LAGs last.
        /// Ports on switch cards need Layer3PortVisibleInProtocolGraph and must not be back-end
        /// ports.
        /// </summary>
        private void AddSelectedPortsForMultipleGraph(List<IElement> services)
        {
            List<Port> ports = new List<Port>();
            List<Port> lags = new List<Port>();

            foreach (IElement myElement in services)
            {
                Service serv = myElement as Service;
                if (serv != null)
                {
                    ServiceWizardDataHandler datahandler = serv.GetDatahandler(false) as ServiceWizardDataHandler;
                    if (datahandler != null)
                    {
                        foreach (BELROBEX.Common.Address port in datahandler.SelectedPorts)
                        {
                            Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);
                            if (p != null && !ports.Contains(p) && !lags.Contains(p))
                            {
                                ConfiguredCard card = p.Parent as ConfiguredCard;

                                if (card == null || !(card is ISwitchCard) || (Layer3PortVisibleInProtocolGraph && !p.IsBackEndPort()))
                                {
                                    if (p.IsLag)
                                        lags.Add(p);
                                    else ports.Add(p);
                                }
                                    
                            }
                        }
                    }
                }
            }
            ports.Sort(Statics.ElementNameCompare);
            lags.Sort(Statics.ElementNameCompare);
            ports.AddRange(lags);
            // Two shared styles: short port names for ports on an ordinary card, and full names
            // for ports on an extension child card.
            PortAsNodeStyle tempStyle = new ExtendedPortAsNodeStyle { PortShortName = true, IgnoreBackgroundColorWhenDisabled = true };
            PortAsNodeStyle tempStyle2 = new ExtendedPortAsNodeStyle { IgnoreBackgroundColorWhenDisabled = true };
            foreach (Port port in ports)
            {
                PortAsNodeTag tag = GetPortAsNodeTag(port, tempStyle, false, 5);
                PortAsNodeTag tag2 = GetPortAsNodeTag(port, tempStyle2, false, 5);

                IModelItem modelItemP = null;
                ConfiguredNode node = port.Parent?.Parent as ConfiguredNode;

                // Ports on an extension child card attach to the extension parent's node, because
                // the card pass may have dropped the child card.
                bool isAbove = false;
                IElement whatIsAbove = port.Parent;
                IExtensionChildCard childCard = whatIsAbove as IExtensionChildCard;
                if (childCard != null)
                {
                    ConfiguredCard extensionParent = childCard.GetExtensionParent();
                    if (extensionParent != null)
                    {
                        whatIsAbove = extensionParent;
                        isAbove = true;
                    }
                }

                // The anchor card, or extension parent, must already be drawn as a node.
                if (node != null && GraphBaseVM.GetElementFromGraph(whatIsAbove, ref modelItemP))
                {
                    INode nodeAddPortTo = modelItemP as INode;

                    if (nodeAddPortTo != null)
                    {
                        // first add the port to the node
                        PortAsNodeTag tagToUse = isAbove ? tag2 : tag;
                        PortAsNodeStyle styleToUse = isAbove ? tempStyle2 : tempStyle;
                        // Port nodes are enabled directly rather than through AddEnable.
                        tagToUse.NodeEnabledStatus = true;
                        SizeD mySizeD = styleToUse.NodeSize;
                        INode node2 = GraphBaseVM.ItsGraphVM.CreateNode(
                            new RectD(
                                new PointD(nodeAddPortTo.Layout.X, nodeAddPortTo.Layout.Y),
                                mySizeD)
                            , styleToUse, tagToUse);

                        // Pivot groups are keyed by the port's own card, so ports of an extension
                        // child card share one group even though their edges go to the parent
                        // card's node.
                        if (!elementsInServiceGraph.ContainsKey(port.Parent))
                        {
                            INode pivotNode = GraphBaseVM.ItsGroupedGraph.CreateGroupNode();
                            GraphBaseVM.PartialNodeLayouter[pivotNode] = false;
                            AddElementsInServiceGraph(port.Parent, pivotNode);
                            ModelItemTag myTag = new ModelItemTag(@"group" + port.Parent.ElementAddress)
                            {
                                IhlLayer = 5
                            };
                            pivotNode.Tag = myTag;
                            GraphBaseVM.GroupLayouterId[pivotNode] = new ServicePortGroupLayouter();
                        }

                        GraphBaseVM.ItsGroupedGraph.SetParent(node2, elementsInServiceGraph[port.Parent] as INode);

                        ModelItemTag newTag = new ModelItemTag(port);
                        IEdge newEdge = GraphBaseVM.ItsGraphVM.CreateEdge(node2, nodeAddPortTo, MyStyles.PortAsNodeEdgeStyle(), newTag);
                        ItsGraphVM.SetStyle(newEdge.SourcePort, MyStyles.ProtocolPortStyle());
                        newEdge.SourcePort.Tag = new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None){ItsElement = port};
                        GraphBaseVM.UpdateElementsInGraph(port, newEdge.SourcePort);
                        GraphBaseVM.EdgeDescriptorMapper[newEdge] = portAsNodeEdgeLayoutDescriptor;
                    }
                }
            }
        } // AddSelectedPortsForMultipleGraph

        /// <summary>
        /// The first registration wins; a repeat for the same element is only logged as a warning
        /// and keeps the first item.
        /// </summary>
        private void AddElementsInServiceGraph(IElement element, IModelItem modelItem)
        {

            if (!elementsInServiceGraph.ContainsKey(element))
            {
                elementsInServiceGraph.Add(element, modelItem);
            }
            else
            {
                Logging.Write(KnownTracer.GUI,TracingLevel.Warning, "Try to add the same element {0} to the Service graph", element.ElementAddress.ToString() );
            }
        }

        #region IDisposable

        /// <summary>
        /// Set once Dispose has run, by either the explicit path or the finalizer.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// OnDispose runs at most once. disposing is not passed on, so the explicit and finalizer
        /// paths do the same work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                OnDispose();
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Suppresses finalization, so the finalizer's log entry appears only for instances that
        /// were never disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Hook for derived classes; empty here.
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// Logs the finalization, then disposes through the same once-only guard.
        /// </summary>
        ~GuiServiceInfo()
        {
            Logging.Write(KnownTracer.GuiMemory, TracingLevel.Debug, @"{0} Finalized", GetType().Name);
            Dispose(false);
        }

        #endregion

    }

}
