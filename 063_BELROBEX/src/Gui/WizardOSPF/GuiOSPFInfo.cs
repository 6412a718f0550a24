/*
 * Drives the OSPF view of the wizard and monitoring graph. RetrieveGraph builds the data handler,
 * prepares label models, click handling and layout, draws the VRF graph through the virtual router
 * wizard, adds a legend and colors routers by ABR/ASBR role. Clicking a VRF node toggles numbered
 * edge labels and an interface summary; clicking the canvas removes them all. infoLabels is the
 * state shared by these handlers. Layout hooks write area numbers into node tags before layout and
 * arrange labels after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Gui.VRF;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardOSPF
{
    public class GuiOSPFInfo : OspfWizardToMiniAppInfo
    {
        /// <summary>
        /// Edge label models are built in InitGraph; the source and target variants place interface
        /// numbers near the start or end of an edge.
        /// </summary>
        private GenericLabelModel myEdgeSourceLabelModel;
        private GenericLabelModel myEdgeTargetLabelModel;
        /// <summary>
        /// Places the summary label outside the node: north by default, with south and east as
        /// alternatives.
        /// </summary>
        private GenericLabelModel interfaceLabelModel;

        /// <summary>
        /// Set by RetrieveGraph and RetrieveMonitoringGraph; RetrieveBaseGraph and
        /// AddConfigProperties read SelectedVRFs from it, so it must be set before either runs.
        /// </summary>
        protected IOSPFDataHandler OSPFDataHandler { get; set; }

        /// <summary>
        /// The data is cast directly, so monitoring data of any other type throws
        /// InvalidCastException.
        /// </summary>
        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            return
                new OspfMonitor((OSPFMonitoringData) data);
        }
        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new OSPFPropertiesControlVM(data, true);
        }

        /// <summary>
        /// The first call creates a LayoutProtocolElement and sets CreatedOtherLayout; later calls
        /// reuse that layout after clearing its layouters. OspfLayout(600) runs only if the current
        /// layout is a LayoutProtocolElement.
        /// </summary>
        public override void LayoutGraph()
        {
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
                GraphBaseVM.MyLayout.RerenderGraphAfterLayout = true;
            }
            else
                GraphBaseVM.MyLayout.ClearLayouters();

            (GraphBaseVM.MyLayout as LayoutProtocolElement)?.OspfLayout(600);
        }

        /// <summary>
        /// The order matters: the handler is created first because RetrieveBaseGraph and
        /// AddConfigProperties read it, and InitGraph must set GraphBaseVM before any drawing
        /// happens.
        /// </summary>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            OSPFDataHandler = new OSPFDataHandler(wizardData);
            InitGraph(graphBaseVm);
            OspfsInGraph.Clear();
            infoLabels.Clear();

            // Only the protocol created by the wizard is tracked; if it is missing from the model,
            // OspfsInGraph stays empty, and clicks and the pre-layout step find nothing to show.
            var ospf = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(OSPFDataHandler.CreatedProtocol);
            if (ospf != null)
                OspfsInGraph.Add(ospf);

            RetrieveBaseGraph();
            AddLegend();
            AddConfigProperties(OSPFDataHandler);
        }
        /// <summary>
        /// Unlike RetrieveGraph, this skips InitGraph, so label models, click handlers and layout
        /// commands are not set up here, and OspfsInGraph keeps its earlier contents.
        /// </summary>
        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData,
            MonitoringData monitoringData)
        {
            OSPFDataHandler = new OSPFDataHandler(wizardData);
            GraphBaseVM = graphBaseVm;
            RetrieveBaseGraph();
            AddLegend();
            AddConfigProperties(OSPFDataHandler);
        }

        public override BaseControl CustomProtocolControlVM()
        {
            return new OSPFCustomProtocolControlVM();
        }

        /// <summary>
        /// Detaches the click handlers; does nothing while no graph has been assigned.
        /// </summary>
        public override void RemoveGraphEvents()
        {
            if (GraphBaseVM == null)
                return;
            GraphBaseVM.EditorInputMode.ItemClicked -= OspfView_ItemClicked;
            GraphBaseVM.EditorInputMode.CanvasClicked -= EditorInputMode_CanvasClicked;
        }

        /// <summary>
        /// Stores the graph, builds the three label models, enables node clicking, and makes sure a
        /// LayoutProtocolElement is set up with the after-layout command.
        /// </summary>
        public override void InitGraph(IMyGraphBase graphBaseVm)
        {
            GraphBaseVM = graphBaseVm;
            //line edge source/target center label model
            var defaultLabelModel = new RotatedSideSliderEdgeLabelModel(0, 0, true, true);

            // Each generic model starts with a default parameter and gains one alternative;
            // CreateDefaultParameter later returns the first.
            myEdgeSourceLabelModel = new GenericLabelModel(defaultLabelModel.CreateParameterFromSource(1, 0, false));
            //add center and side label model
            myEdgeSourceLabelModel.AddParameter(defaultLabelModel.CreateParameterFromSource(0, 0.1, false));
            myEdgeTargetLabelModel = new GenericLabelModel(defaultLabelModel.CreateParameterFromTarget(1, 0, false));
            myEdgeTargetLabelModel.AddParameter(defaultLabelModel.CreateParameterFromTarget(0, 0.1, false));

            //line edge exterior label model
            var lineExteriorLabelModel = new ExteriorLabelModel()
            {
                Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(10)
            };
            // The exterior model uses 10-unit insets, so the summary sits clear of the node's
            // border.
            interfaceLabelModel = new GenericLabelModel(lineExteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.North));
            interfaceLabelModel.AddParameter(lineExteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.South));
            interfaceLabelModel.AddParameter(lineExteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.East));

            ConfigGraphInteraction();

            // Only the tracking dictionary is emptied here; labels already drawn stay in the
            // graph.
            infoLabels.Clear();
            

            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
                GraphBaseVM.MyLayout.ClearLayouters();

            // ActionAfterLayout clears DoActionAfterLayout, so label placement runs once after the
            // next layout following each InitGraph.
            GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
            GraphBaseVM.MyLayout.DoActionAfterLayout = true;
        }

        /// <summary>
        /// The legend is cleared first so repeated calls do not stack up entries; the three colors
        /// match the brushes used in AddConfigProperties.
        /// </summary>
        public override void AddLegend()
        {
            GraphBaseVM.LegendListExtended.Clear();

            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■",GuiTranslation.Translate("OspfWizardAsbrRouter", ModuleType.Wizard),asbrRouterBrush));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("OspfWizardAbrRouter", ModuleType.Wizard), abrRouterBrush));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("OspfWizardAsbrAndAbrRouter", ModuleType.Wizard), asbrAndAbrRouterBrush));
            GraphBaseVM.LegendExtendedVisible = true;
        }

        /// <summary>
        /// Recolors the nodes for every tracked protocol whose handler implements IOSPFDataHandler.
        /// </summary>
        public override void AddConfigProperties()
        {
            foreach (var protocol in OspfsInGraph)
            {
                var datahandler = protocol.GetDatahandler() as IOSPFDataHandler;
                if (datahandler!=null)
                    AddConfigProperties(datahandler);
            }  
        }

        public override BaseControl GetPropertiesControlOnAtonomousLevel(List<Protocol> ospfs)
        {
            return new OSPFPropertiesControlVM(ospfs);
        }
        /// <summary>
        /// The command is created on first access and cached.
        /// </summary>
        public ICommand ActionAfterLayoutCommand
        {
            get
            {
                return actionAfterLayoutCommand ??
                       (actionAfterLayoutCommand = new RelayCommand<object>(param => { ActionAfterLayout(param); }));
            }
        }

        private readonly Brush asbrRouterBrush = Brushes.Green;
        private readonly Brush asbrAndAbrRouterBrush = Brushes.Blue;
        private readonly Brush abrRouterBrush = Brushes.Orange;
        /// <summary>
        /// Maps each clicked VRF element to the labels added for it; an existing key means the next
        /// click on that node removes its labels.
        /// </summary>
        private readonly Dictionary<IElement, List<ILabel>> infoLabels = new Dictionary<IElement, List<ILabel>>();
        private ICommand actionAfterLayoutCommand;
        private ICommand actionBeforeLayoutCommand;
        public override List<Protocol> OspfsInGraph { get; set; } = new List<Protocol>();

        #region EventHandler

        /// <summary>
        /// Clears the flag first so the label layout is not repeated on later layouts.
        /// </summary>
        private void ActionAfterLayout(object param)
        {
            GraphBaseVM.MyLayout.DoActionAfterLayout = false;
            ActionAfterLayoutForProtocol();
        }

        public ICommand ActionBeforeLayoutCommand
        {
            get
            {
                return actionBeforeLayoutCommand ??
                       (actionBeforeLayoutCommand = new RelayCommand<object>(param => { ActionBeforeLayout(param); }));
            }
        }

        /// <summary>
        /// Clears DoActionBeforeLayout before writing area numbers, so this also runs once per
        /// arming.
        /// </summary>
        private void ActionBeforeLayout(object param)
        {
            GraphBaseVM.MyLayout.DoActionBeforeLayout = false;
            ActionBeforeLayoutForProtocol();
        }

        /// <summary>
        /// Removes every tracked label from the graph, then forgets all entries.
        /// </summary>
        private void EditorInputMode_CanvasClicked(object sender, ClickEventArgs e)
        {
            foreach (var elementLabels in infoLabels)
            {
                foreach (var label in elementLabels.Value)
                {
                    GraphBaseVM.ItsGraphVM.Remove(label);
                }
            }
            infoLabels.Clear();
        }

        /// <summary>
        /// Toggle: the first click on a VRF node adds its labels, and a second click removes them.
        /// </summary>
        private void OspfView_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            var node = e.Item as INode;
            if (node == null)
                return;

            // Only nodes tagged with a VirtualRouterNodeTag that carries an element react to
            // clicks.
            var nodeTag = node.Tag as VirtualRouterNodeTag;
            if (nodeTag?.ItsElement == null)
                return;

            if (infoLabels.ContainsKey(nodeTag.ItsElement))
            {
                foreach (var label in infoLabels[nodeTag.ItsElement])
                {
                    GraphBaseVM.ItsGraphVM.Remove(label);
                }
                infoLabels.Remove(nodeTag.ItsElement);
                return;
            }

            bool labelAdded = false;
            string infoText = string.Empty;
            // The entry is created before scanning; if no interface matches, it stays empty, and
            // the next click simply removes it.
            infoLabels.Add(nodeTag.ItsElement, new List<ILabel>());

            // Numbering runs across all protocols and ports; for example, two matching interfaces
            // get edge labels "1" and "2", and the summary holds "1: ip" and "2: ip".
            int labelNumber = 1;
            foreach (var protocol in OspfsInGraph)
            {
                var datahandler = protocol.GetDatahandler() as IOSPFDataHandler;
                // Protocols that do not select this VRF add nothing, not even their name.
                if (datahandler == null || !datahandler.SelectedVRFs.ContainsKey(nodeTag.ItsElement.ElementAddress))
                    continue;

                infoText += string.Format("{0}", datahandler.Name);
                infoText += "\r\n";

                foreach (var port in node.Ports)
                {
                    var edgesAtPort = GraphBaseVM.ItsGraphVM.EdgesAt(port);
                    // Ports without edges are skipped; only the first edge at a port is labeled.
                    if (edgesAtPort.Count <= 0)
                        continue;

                    var edge = edgesAtPort[0];
                    var portTag = port.Tag as ModelItemTag;
                    foreach (var selectedInterface in datahandler.SelectedInterfaces)
                    {
                        // An interface counts only when both its VRF address and its interface
                        // address match this node and this port.
                        if (!selectedInterface.Key.VRFAddress.Equals(nodeTag.ItsElement.ElementAddress))
                            continue;
                        if (!selectedInterface.Key.InterfaceAddress.Equals(portTag?.ItsElement.ElementAddress))
                            continue;

                        string labelText = labelNumber.ToString();
                        // If the port has outgoing edges, the number sits near the edge's source
                        // end; otherwise it sits near the target end.
                        var edgeLabelModel = GraphBaseVM.ItsGraphVM.OutEdgesAt(port).Count > 0
                            ? myEdgeSourceLabelModel
                            : myEdgeTargetLabelModel;
                        var edgeLabel = GraphBaseVM.ItsGraphVM.AddLabel(edge, edgeLabelModel.CreateDefaultParameter(),
                            MyStyles.WhiteLabelStyle(), labelText);
                        infoLabels[nodeTag.ItsElement].Add(edgeLabel);
                        labelAdded = true;
                        infoText += labelText + ": ";
                        infoText += selectedInterface.Value.IpAddress;
                        infoText += "\r\n";
                        labelNumber++;
                    }
                }
            }

            // The summary label is added only when at least one edge label was placed.
            if (labelAdded)
            {
                var nodeLabel = GraphBaseVM.ItsGraphVM.AddLabel(node, interfaceLabelModel.CreateDefaultParameter(),
                    MyStyles.WhiteConnectedLabelStyle(), infoText);
                infoLabels[nodeTag.ItsElement].Add(nodeLabel);
            }

            (GraphBaseVM.MyLayout as LayoutProtocolElement)?.OspfLabelLayout(false, 100);
        }
        #endregion

        /// <summary>
        /// The editor input mode is added only if it is not already present; only nodes are
        /// clickable, while nodes, labels and bends can be selected and moved.
        /// </summary>
        private void ConfigGraphInteraction()
        {
            if (!GraphBaseVM.ItsGraphControl.InputModes.Contains(GraphBaseVM.EditorInputMode))
                GraphBaseVM.ItsGraphControl.InputModes.Add(GraphBaseVM.EditorInputMode);

            GraphBaseVM.ViewIsChecked = true;
            GraphBaseVM.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            GraphBaseVM.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Label | GraphItemTypes.Bend;
            GraphBaseVM.EditorInputMode.MovableItems = GraphItemTypes.Node | GraphItemTypes.Label | GraphItemTypes.Bend;
            GraphBaseVM.EditorInputMode.Enabled = true;
            GraphBaseVM.EditorInputMode.ItemClicked += OspfView_ItemClicked;
        }

        /// <summary>
        /// The first VirtualRouter among the model's protocols is used to find its wizard, which
        /// draws the VRF nodes for the selected VRF addresses; without one, nothing is drawn.
        /// </summary>
        private void RetrieveBaseGraph()
        {
            if (GraphBaseVM == null)
                return;

            var virtualRouter = Statics.ItsIModel.GetProtocols().OfType<VirtualRouter>().FirstOrDefault();
            if (virtualRouter != null)
            {
                var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(virtualRouter.GetType().Name);
                if (wizard == null)
                    return;

                var vrfInfo = wizard.GetWizardInfo() as IVrfWizardToMiniAppInfo;
                if (vrfInfo != null)
                    vrfInfo.RetrieveVrfBaseGraph(GraphBaseVM, OSPFDataHandler.SelectedVRFs.Keys.ToList());
            }
        }

        /// <summary>
        /// ABR only is orange, ASBR only is green, both is blue, and neither clears the info brush;
        /// VRFs not present in the graph are skipped.
        /// </summary>
        private void AddConfigProperties(IOSPFDataHandler datahandler)
        {
            foreach (var vrf in datahandler.SelectedVRFs)
            {
                var virtualRouter = Statics.ItsIModel.ModelGetConfiguredElement<VirtualRouter>(vrf.Key);
                IModelItem item = null;
                if (GraphBaseVM.GetElementFromGraph(virtualRouter, ref item))
                {
                    var nodeTag = item.Tag as VirtualRouterNodeTag;
                    if (vrf.Value.ABRRouter && !vrf.Value.ASBRRouter)
                        nodeTag?.SetInfoBrush(abrRouterBrush);
                    else if (!vrf.Value.ABRRouter && vrf.Value.ASBRRouter)
                        nodeTag?.SetInfoBrush(asbrRouterBrush);
                    else if (vrf.Value.ABRRouter && vrf.Value.ASBRRouter)
                        nodeTag?.SetInfoBrush(asbrAndAbrRouterBrush);
                    else
                        nodeTag?.ClearInfoBrush();
                }
            }
        }

        /// <summary>
        /// Called through the after-layout command with the arguments true and 30, in contrast to
        /// the click handler's false and 100.
        /// </summary>
        private void ActionAfterLayoutForProtocol()
        {
            (GraphBaseVM.MyLayout as LayoutProtocolElement)?.OspfLabelLayout(true, 30);
        }

        /// <summary>
        /// Copies each handler's AreaNo into the LayoutInfo of every selected VRF node present in
        /// the graph; if several protocols select the same VRF, the last one in OspfsInGraph wins.
        /// </summary>
        private void ActionBeforeLayoutForProtocol()
        {
            foreach (var protocol in OspfsInGraph)
            {
                var datahandler = protocol.GetDatahandler() as IOSPFDataHandler;
                if (datahandler == null)
                    continue;

                foreach (var vrf in datahandler.SelectedVRFs)
                {
                    var vrfElement = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(vrf.Key);
                    if (vrfElement == null)
                        continue;

                    IModelItem item = null;
                    if (GraphBaseVM.GetElementFromGraph(vrfElement, ref item))
                    {
                        var nodeTag = item.Tag as VirtualRouterNodeTag;
                        if (nodeTag != null)
                            nodeTag.LayoutInfo = datahandler.AreaNo;
                    }
                }
            }
        }

        public void RemoveGraphProperties()
        {
        }
    }
}
