/*
 * Draws ring protection protocols on network graphs. GuiRingProtectionInfo has a derived
 * CreateDataHandler prepare DataHandler, resolves the selected service, and lets that service's
 * wizard info draw the service graph. It then adds the external devices and monitored links from
 * DataHandler as extra nodes and edges, flagging the devices in a mapper registered under
 * PartialLayouter.PartialNodesDpKey. A sequential layout first places the flagged nodes with a
 * circular partial layouter, then RingProtectionNodeLayouter reads the same flags and mirrors the
 * devices when their two links cross. The other public methods reuse DataHandler to list involved
 * nodes and ports or to toggle the protocol on an existing graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Circular;
using yWorks.yFiles.Layout.Library;
using yWorks.yFiles.Layout.Partial;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.Support;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Algorithms.Geometry;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MRP.Wizard
{
    public abstract class GuiRingProtectionInfo : ProtocolWizardToMiniAppInfo
    {
        protected RotatedSliderEdgeLabelModel RotatedSliderEdgeLabelModel { get; private set; }
        private bool initGraphDone;

        protected SimpleLabelStyle InterruptedLabelStyle { get; private set; }
        protected IRingProtectionDataHandler DataHandler { get; set; }

        /// <summary>
        /// Holds true for each external device node created in AddExternalDevices. RetrieveGraph
        /// replaces and registers it each time, so PartialLayouter moves only those nodes and keeps
        /// the rest fixed.
        /// </summary>
        private IMapper<INode, bool> externalDevicesNodeMap = new DictionaryMapper<INode, bool>();
        public GuiRingProtectionInfo()
        {
            InitGraph();
        }

        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            GraphBaseVM = graphBaseVm;

            // The protocol layout is created once per graph view model; later calls reuse it but
            // clear its layouters first.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
                GraphBaseVM.MyLayout.ClearLayouters();

            // Must run before GetService, which reads DataHandler.SelectedServiceAddress.
            CreateDataHandler(wizardData);
            Service service = GetService();
            if (service == null)
                return;

            InitServiceInfo(service);
            // InitServiceInfo leaves GuiServiceInfo null when no wizard or info exists for the
            // service type, and then nothing more is drawn.
            if (GuiServiceInfo == null)
                return;
            // The service graph is drawn first so the ports and nodes that monitored links attach
            // to already exist.
            GuiServiceInfo.RetrieveGraph(GraphBaseVM, service.GetItsWizardData());

            // Removing before adding swaps in a fresh map, so flags from an earlier call do not
            // carry over.
            GraphBaseVM.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialNodesDpKey);
            externalDevicesNodeMap = new DictionaryMapper<INode, bool>();
            GraphBaseVM.ItsGraphVM.MapperRegistry.AddMapper(PartialLayouter.PartialNodesDpKey, externalDevicesNodeMap);

            AddExternalDevices();
            LayoutExternalDevices();
        }

        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            // A monitoring graph is a full rebuild followed by DrawMonitoringData, which does
            // nothing in this class unless overridden.
            RetrieveGraph(graphBaseVm, wizardData);
            DrawMonitoringData(monitoringData);
        }

        protected abstract void CreateDataHandler(WCFWizardData data);

        private void InitGraph()
        {
            if (initGraphDone)
                return;

            RotatedSliderEdgeLabelModel = new RotatedSliderEdgeLabelModel(0d, 0d, false, true);
            InterruptedLabelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily("Arial"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Bold, System.Windows.FontStretches.Normal), 20, System.Windows.Media.Brushes.White);

            initGraphDone = true;
        }

        protected virtual Service GetService()
        {
            // May return null when the address is not configured; RetrieveGraph and the show/hide
            // methods return early in that case.
            return Statics.ItsIModel.ModelGetConfiguredElement<Service>(DataHandler.SelectedServiceAddress);
        }

        protected virtual void InitServiceInfo(Service service)
        {
            // Cleared first so a failed lookup below leaves it null rather than holding an earlier
            // service's info.
            GuiServiceInfo = null;
            GuiWizard guiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
            if (guiWizard == null)
                return;

            GuiServiceInfo = guiWizard.GetWizardInfo() as IServiceWizardToMiniAppInfo;
            if (GuiServiceInfo == null)
                return;

            GuiServiceInfo.ProtocolGraph = true;
            GuiServiceInfo.AddExtraLabels = false;
            GuiServiceInfo.Layer3VisibleInProtocolGraph = true;
        }

        protected virtual void DrawMonitoringData(MonitoringData monitoringData)
        {
            // Draw the collected monitoringdata on the already created monitoring graph
        }

        protected virtual void HideMonitoringData()
        {
            // Hide the monitoringdata on the already created monitoring graph
        }

        public void RemoveGraphProperties()
        {
        }

        private void AddExternalDevices()
        {
            // The first pass enables and checks each inserted port in the service graph and skips
            // ports not in the model. GuiServiceInfo is non-null here because RetrieveGraph
            // returns before this call when it is null.
            foreach (Common.Address portAddress in DataHandler.InsertedPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                if (port != null)
                {
                    GuiServiceInfo.EnableElementInProtocolGraph(port, true);
                    GuiServiceInfo.CheckElementInProtocolGraph(port, true);
                }
            }

            // Maps each external device to its new graph node so links to it connect without a
            // graph search; a device address listed twice would make Add throw.
            var nodeMap = new Dictionary<IElement, INode>();
            foreach (var nodeAddress in DataHandler.InvolvedExternalDevices)
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress);
                if (node != null)
                {
                    GenericDeviceNodeStyle nodeStyle = new GenericDeviceNodeStyle();
                    DefaultElementTag defaultElementTag = new DefaultElementTag(nodeStyle)
                    {
                        IhlLayer = 8,
                        ItsElement = node,
                        NodeEnabledStatus = true
                    };
                    INode newNode = GraphBaseVM.ItsGraphVM.CreateNode(new RectD(new PointD(), nodeStyle.NodeSize), nodeStyle.ItsStyle, defaultElementTag);
                    GraphBaseVM.UpdateElementsInGraph(node, newNode);
                    nodeMap.Add(node, newNode);
                    externalDevicesNodeMap[newNode] = true;
                }
            }

            foreach (var monitoredLinkAddress in DataHandler.InvolvedMonitoredLinks)
            {
                ConfiguredLink configuredLink =
                    Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(monitoredLinkAddress);
                if (configuredLink != null)
                {
                    // An end that is not a new external device is found through its port in the
                    // existing graph and taken as that port's owner node, or null if the port is
                    // missing.
                    if (!nodeMap.TryGetValue(configuredLink.SourceNode, out INode sourceYNode))
                    {
                        IModelItem port = null;
                        GraphBaseVM.GetElementFromGraph(configuredLink.SourcePort, ref port);
                        sourceYNode = (port as IPort)?.Owner as INode;
                    }
                    if (!nodeMap.TryGetValue(configuredLink.TargetNode, out INode targetYNode))
                    {
                        IModelItem port = null;
                        GraphBaseVM.GetElementFromGraph(configuredLink.TargetPort, ref port);
                        targetYNode = (port as IPort)?.Owner as INode;
                    }
                    // A link is added only when both ends resolve, otherwise it is silently
                    // skipped, and each added edge starts as disabled.
                    if (sourceYNode != null)
                        if (targetYNode != null)
                        {
                            NetworkLinkTag networkLinkTag = new NetworkLinkTag(new MyLayerEdgeStyle(), NetworkLinkTag.EnumEdgeStatus.eDisabled)
                            {
                                ItsElement = configuredLink
                            };
                            var newEdge = GraphBaseVM.ItsGraphVM.CreateEdge(sourceYNode, targetYNode, networkLinkTag.DefaultLinkStyle, networkLinkTag);
                            GraphBaseVM.UpdateElementsInGraph((IElement)configuredLink, newEdge);
                        }
                }
            }
        }

        /// <summary>
        /// Runs only when the graph's layout supports protocol layouts. The bus layout places the
        /// protocol graph, then the partial circular layouter moves the flagged devices with
        /// straight edges, grouped by connected component, and RingProtectionNodeLayouter mirrors
        /// them if their links cross.
        /// </summary>
        private void LayoutExternalDevices()
        {
            ILayoutProtocolElement layoutProtocolElement =
                GraphBaseVM.MyLayout as ILayoutProtocolElement;
            
            if (layoutProtocolElement != null)
            {
                layoutProtocolElement.ProtocolBusLayout();
                
                var partialLayouter = new PartialLayouter
                {
                    CoreLayouter = new CircularLayouter(),
                    EdgeRoutingStrategy = EdgeRoutingStrategy.Straightline,
                    ComponentAssignmentStrategy = ComponentAssignmentStrategy.Connected,
                    OptimizeLayoutOrientation = true
                };
                
                var sequentialLayouter = new SequentialLayouter();
                sequentialLayouter.AppendLayouter(partialLayouter);
                sequentialLayouter.AppendLayouter(new RingProtectionNodeLayouter());

                layoutProtocolElement.DoCustomLayoutNetwork
                (
                    sequentialLayouter, 50, false
                );
            }
        }


        public override List<ConfiguredNode> GetInvolvedNodes(WCFWizardData wizardData)
        {
            List<ConfiguredNode> involvedNodes = new List<ConfiguredNode>();
            CreateDataHandler(wizardData);
            Service service = GetService();

            // Nodes come from the service first, then each external device that resolves to a
            // configured node is appended.
            AddInvolvedNodes(service, ref involvedNodes);

            foreach (Common.Address nodeAddress in DataHandler.InvolvedExternalDevices)
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress);
                if (node != null)
                    involvedNodes.Add(node);
            }

            return involvedNodes;
        }

        public override List<Port> GetInvolvedPorts(WCFWizardData wizardData)
        {
            List<Port> involvedPorts = new List<Port>();
            CreateDataHandler(wizardData);
            foreach (Common.Address portAddress in DataHandler.InsertedPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                if (port != null)
                    involvedPorts.Add(port);
            }

            return involvedPorts;
        }

        /// <summary>
        /// Unlike RetrieveGraph, this adds no nodes or edges. It shows the service through the
        /// base, marks the external devices and monitored links already in the graph as carrying
        /// the protocol, then draws monitoring data.
        /// </summary>
        public override void ShowProtocolOnExistingGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData,
            MonitoringData monitoringData)
        {
            GraphBaseVM = graphBaseVm;
            CreateDataHandler(wizardData);
            Service service = GetService();
            if (service == null)
                return;

            InitServiceInfo(service);
            ShowProtocolServiceOnExistingGraph(service, true);

            ShowExternalDevicesOnExistingGraph(true);

            DrawMonitoringData(monitoringData);
        }

        /// <summary>
        /// CreateDataHandler is not called here, so DataHandler must already be set by an earlier
        /// call such as ShowProtocolOnExistingGraph.
        /// </summary>
        public override void NoShowProtocolOnExistingGraph(IMyGraphBase graphBaseVm)
        {
            GraphBaseVM = graphBaseVm;

            Service service = GetService();
            if (service == null)
                return;

            InitServiceInfo(service);
            ShowProtocolServiceOnExistingGraph(service, false);

            ShowExternalDevicesOnExistingGraph(false);

            HideMonitoringData();
        }

        /// <summary>
        /// Toggles the protocol on existing graph items only; devices or links absent from the
        /// graph, or whose tag is not a network node or link tag, are skipped.
        /// </summary>
        private void ShowExternalDevicesOnExistingGraph(bool show)
        {
            foreach (var deviceAddress in DataHandler.InvolvedExternalDevices)
            {
                var node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(deviceAddress);
                if (node != null)
                {
                    IModelItem mi = null;
                    if (GraphBaseVM.GetElementFromGraph(node, ref mi))
                    {
                        var nwNodeTag = (mi as ITagOwner).Tag as NetworkNodeTag;
                        if (nwNodeTag != null)
                        {
                            if (show)
                                nwNodeTag.AddProtocol();
                            else
                                nwNodeTag.RemoveProtocol();
                        }
                    }
                }
            }

            foreach (var monitoredLinkAddress in DataHandler.InvolvedMonitoredLinks)
            {
                ConfiguredLink configuredLink =
                    Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(monitoredLinkAddress);
                if (configuredLink != null)
                {

                    IModelItem mi = null;
                    if (GraphBaseVM.GetElementFromGraph(configuredLink, ref mi))
                    {
                        var nwLinkTag = (mi as ITagOwner).Tag as NetworkLinkTag;
                        if (nwLinkTag != null)
                        {
                            if (show)
                                nwLinkTag.AddProtocol(false, false);
                            else
                                nwLinkTag.RemoveProtocol(false, false);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Post-layout step that mirrors the external device nodes horizontally when their two
    /// connecting links cross, and leaves the layout unchanged in every other case.
    /// </summary>
    public class RingProtectionNodeLayouter : ILayouter
    {
        public const string XTranConnectedMonitoredLinksDpKey = "XTranConnectedMonitoredLinks";

        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            // Reads the flags GuiRingProtectionInfo registers under the same key; without that
            // provider nothing is changed.
            var externalDevicesDataProvider = graph.GetDataProvider(PartialLayouter.PartialNodesDpKey);
            if (externalDevicesDataProvider == null)
                return;

            var externalDevices = graph.Nodes.Where(n => externalDevicesDataProvider.GetBool(n)).ToList();
            var externalDeviceLinks = new List<Tuple<Node, Node>>();

            // Collects each edge between an external device and a non-external node as a
            // (non-external, external) pair; edges with both ends external or both non-external
            // are ignored.
            foreach(var e in graph.Edges)
            {
                if (externalDevices.Contains(e.Source) && !externalDevices.Contains(e.Target))
                    externalDeviceLinks.Add(new Tuple<Node, Node>(e.Target, e.Source));
                else if (!externalDevices.Contains(e.Source) && externalDevices.Contains(e.Target))
                    externalDeviceLinks.Add(new Tuple<Node, Node>(e.Source, e.Target));
            }

            // Only exactly two such links are handled, so one or three leave the layout as it is.
            if (externalDeviceLinks.Count != 2)
                return;

            // we have two monitored links
            YPoint from0 = graph.GetCenter(externalDeviceLinks[0].Item1);
            YPoint to0 = graph.GetCenter(externalDeviceLinks[0].Item2);
            YPoint from1 = graph.GetCenter(externalDeviceLinks[1].Item1);
            YPoint to1 = graph.GetCenter(externalDeviceLinks[1].Item2);

            // mirror the external devices horizontally if the monitored links are crisscrossing
            if (from0.X < from1.X && to0.X < to1.X)
                return;

            // When both pairs of ends share the same left-to-right order the links do not cross
            // and nothing moves. With non-external ends at X 0 and 100 and external ends at 10 and
            // 90 it returns, while external ends at 90 and 10 fall through, as do equal X values.
            if (from0.X > from1.X && to0.X > to1.X)
                return;

            // Each external device is reflected across the vertical line midway between the two
            // external ends. With ends at 90 and 10, x is 50, so the node at 90 moves to 10 and
            // the other to 90, uncrossing the links while Y stays the same.
            var x = (to0.X + to1.X) * 0.5;

            foreach (var node in externalDevices)
            {
                var center = graph.GetCenter(node);

                graph.SetCenter(node, x * 2 - center.X, center.Y);
            }
        }
    }
}
