/*
 * Builds and manages an interactive graph of virtual routers and the services between them for the
 * VRF wizard, and hands out the monitoring, properties and custom controls for it. Each entry
 * point first sets GraphBaseVM and the DataHandler, then calls RetrieveVRFBaseGraph. That method
 * fetches L3 data through the handler and draws one node per router plus edges or service nodes.
 * Node click handling is wired by ConfigGraphInteraction and detached by RemoveGraphEvents.
 * LayoutGraph positions the nodes using nodeDistance, which the graph build recomputes from the
 * node size.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.Model.DefaultInteraction;
using yWorks.yFiles.UI.PortLocationModels;
using BELROBEX.Common;
using BELROBEX.Gui.VRF;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardVRF
{
    public class GuiVRFInfo :VrfWizardToMiniAppInfo
    {
       protected IVrfDataHandler DataHandler { get; set; }


        /// <summary>
        /// Spacing handed to VrfLayout; it stays 100 only until the first graph build overwrites
        /// it.
        /// </summary>
        private int nodeDistance = 100;

       

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            return new VRFMonitor((VRFMonitoringData)data);
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new VRFPropertiesControlVM(data, true);
        }

        /// <summary>
        /// Builds the wizard view: the VRF being created plus every VRF reachable through its L3
        /// interfaces, with the created VRF highlighted.
        /// </summary>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            GraphBaseVM = graphBaseVm;
            GraphBaseVM.RemoveGraphModel();

            // L3View and CreatedVRFInstance are read from this handler just below, so it must be
            // in place before the L3 data is fetched.
            DataHandler = new VrfDataHandler(wizardData as VrfWizardData);

            // Ermitteln VRF Daten fuer den gesamten L3-VPN-Service
            GetL3DataForGraph();

            // Alle Adressen der VRFs holen
            var vrfAddresses =
                DataHandler.L3View[DataHandler.CreatedVRFInstance].L3Interfaces.SelectMany(i => i.DestinationAddresses)
                    .Select(d => d.VRFAddress)
                    .Distinct()
                    .ToList();
            // Ensures the created VRF is drawn even when none of its interfaces lists a
            // destination that points back to it.
            vrfAddresses.AddIfNotInList(DataHandler.CreatedVRFInstance);

            // VRF Basis Graph erstellen
            RetrieveVRFBaseGraph(new List<Address>(vrfAddresses), DataHandler.CreatedVRFInstance);

            ConfigGraphInteraction();
        }

        /// <summary>
        /// Shows every virtual router in the model with no highlight; when the model has no
        /// VirtualRouter, neither the graph nor the data handler is touched.
        /// </summary>
        public override void RetrieveTypeGraph(IMyGraphBase graphBaseVm)
        {
            GraphBaseVM = graphBaseVm;

            var router = Statics.ItsIModel.GetProtocols().OfType<VirtualRouter>().FirstOrDefault();
            if (router != null)
            {
                // The data handler of the first router found serves the whole graph, because
                // L3View is then read for all routers from it.
                DataHandler = router.GetDatahandler(false) as IVrfDataHandler;

                // Grafik zuruecksetzen
                GraphBaseVM.RemoveGraphModel();

                RetrieveVRFBaseGraph();

                ConfigGraphInteraction();
            }
        }

        /// <summary>
        /// A null address list means every VirtualRouter in the model; a null highlightedRouter
        /// leaves every node unhighlighted.
        /// </summary>
        void RetrieveVRFBaseGraph(List<Address> vrfAddresses = null, Address highlightedRouter = null)
        {
            // Copies the list so that the caller's list is never altered here.
            vrfAddresses = new List<Address>(vrfAddresses ?? Statics.ItsIModel.GetProtocols().OfType<VirtualRouter>().Select(v => v.ElementAddress));

            // GraphDecorator - Edges zu den VRFs sollen sich nicht mit dem Graphen schneiden
            GraphBaseVM.ItsGraphVM.GetDecorator().PortDecorator.EdgeIntersectionDecorator.SetImplementation(port => true, new NoOpCalculator());

            var nodeStyle = new VirtualRouterNodeStyle();
            var vrfStyle = new VRFServiceNodeStyle();
            var nameLabel = new VirtualRouterNameLabelStyle(new SimpleLabelStyle(new Typeface("Arial"), 10, Brushes.White));
            var edgeLabelModel = new RotatedSliderEdgeLabelModel(0, 0, directionUp: true, naturalDirection: true);
            var edgeLabel = new NodeStyleLabelStyleAdapter(new ShapeNodeStyle(ShapeNodeShape.RoundRectangle, new Pen(MyBrushes.ServiceLayerBrush(), 1), MyBrushes.ServiceLayerBrush()), new SimpleLabelStyle(new Typeface("Arial"), 8, Brushes.Black));
            var parameterLeftFirst = new ExteriorLabelModel() { Insets = new InsetsD(5) };
            var parameterRightFirstAndDefault = new ExteriorLabelModel() { Insets = new InsetsD(-5) };
            // A GenericLabelModel's constructor argument is its default parameter, so
            // CreateDefaultParameter below yields the North position with insets 5; NorthEast and
            // NorthWest (insets -5) are only alternatives.
            vrfLabelModel = new GenericLabelModel(parameterLeftFirst.CreateParameter(ExteriorLabelModel.Position.North));
            vrfLabelModel.AddParameter(parameterRightFirstAndDefault.CreateParameter(ExteriorLabelModel.Position.NorthEast));
            vrfLabelModel.AddParameter(parameterRightFirstAndDefault.CreateParameter(ExteriorLabelModel.Position.NorthWest));

            var serviceFirstAndDefault = new ExteriorLabelModel() { Insets = new InsetsD() };
            var serviceSecond = new ExteriorLabelModel() { Insets = new InsetsD(-10) };
            serviceLabelModel = new GenericLabelModel(serviceFirstAndDefault.CreateParameter(ExteriorLabelModel.Position.North));
            serviceLabelModel.AddParameter(serviceSecond.CreateParameter(ExteriorLabelModel.Position.NorthEast));
            serviceLabelModel.AddParameter(serviceSecond.CreateParameter(ExteriorLabelModel.Position.NorthWest));

            foreach (var vrfAdress in vrfAddresses)
            {
                var vrf = Statics.ItsIModel.ModelGetConfiguredElement<VirtualRouter>(vrfAdress);
                // Skips routers already drawn, so duplicate addresses in the list create no second
                // node and Add below cannot hit an existing key.
                if (!GraphBaseVM.ElementsInGraph.ContainsKey(vrf))
                {
                    var nodeTag = new VirtualRouterNodeTag(vrf);
                    if (highlightedRouter != null)
                    {
                        nodeTag.Highlight = highlightedRouter.Equals(vrfAdress);
                    }

                    // Nodes are created at the origin with the style's size; their real positions
                    // come from LayoutGraph.
                    var node = GraphBaseVM.ItsGraphVM.CreateNode(new RectD(new PointD(), nodeStyle.NodeSize), nodeStyle, nodeTag);
                    GraphBaseVM.ElementsInGraph.Add(vrf, node);

                    // Names longer than 10 characters are cut, e.g. a 14-character name shows only
                    // its first 10.
                    GraphBaseVM.ItsGraphVM.AddLabel(node, vrfLabelModel.CreateDefaultParameter(), nameLabel, vrf.ElementShortName.Length > 10 ? vrf.ElementShortName.Substring(0, 10) : vrf.ElementShortName ,nodeTag);
                }
            }


            // L3 Daten fuer jeden VRF abrufen
            GetL3DataForGraph();


            // Alle Service ermitteln, die zwischen zwei VRFs laufen keine Interfaces haben
            var serviceOverTwoVrfs = new Dictionary<Address, List<Address>>();
            // Maps each service address (InterfaceAddress) to the distinct set of selected routers
            // that reach it; destinations whose router is not in the selection are ignored, and a
            // service seen from one router only is never drawn.
            foreach (var key in DataHandler.L3View.Values.SelectMany(v => v.L3Interfaces).SelectMany(i => i.DestinationAddresses))
            {
                if (vrfAddresses.Contains(key.VRFAddress))
                {
                    if (serviceOverTwoVrfs.ContainsKey(key.InterfaceAddress))
                    {
                        serviceOverTwoVrfs[key.InterfaceAddress].AddIfNotInList(key.VRFAddress);
                    }
                    else
                    {
                        serviceOverTwoVrfs.Add(key.InterfaceAddress, new List<Address> {key.VRFAddress});
                    }
                }
            }

            // Service = VRF <-> VRF
            // Wird als Linie mit Service-Label in den Graph eingezeichnet
            foreach (var service in serviceOverTwoVrfs.Where(d => d.Value.Count == 2))
            {
                var vrf1 = Statics.ItsIModel.ModelGetConfiguredElement<VirtualRouter>(service.Value[0]);
                var vrf2 = Statics.ItsIModel.ModelGetConfiguredElement<VirtualRouter>(service.Value[1]);
                var modelService = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(service.Key);

                // Both lookups succeed because every address in vrfAddresses was added to
                // ElementsInGraph in the loop above.
                var vrfItem1 = GraphBaseVM.ElementsInGraph[vrf1];
                var vrfItem2 = GraphBaseVM.ElementsInGraph[vrf2];

                // Line width scales with node size, e.g. a node height of 45 gives a pen of 3.
                var inviseEdgeStyle = new PolylineEdgeStyle(new Pen(Brushes.Black, nodeStyle.NodeSize.Height/15));

                // Ports sit at node centers and carry the service, so the edge runs center to
                // center and its ends identify the service.
                var port1 = GraphBaseVM.ItsGraphVM.AddPort(
                    vrfItem1 as INode, NodeScaledPortLocationModel.NodeCenterAnchored, MyStyles.InvPortStyle(), new ModelItemTag {ItsElement = modelService});
                var port2 = GraphBaseVM.ItsGraphVM.AddPort(vrfItem2 as INode, NodeScaledPortLocationModel.NodeCenterAnchored,
                    MyStyles.InvPortStyle(), new ModelItemTag {ItsElement = modelService});

                var edge = GraphBaseVM.ItsGraphVM.CreateEdge(port1, port2, inviseEdgeStyle);
                GraphBaseVM.ElementsInGraph.Add(modelService, edge);

                GraphBaseVM.ItsGraphVM.AddLabel(edge, edgeLabelModel.CreateParameterFromSource(1, 0.5), edgeLabel, modelService.ElementShortName);
            }


            // Service mit mehr als zwei VRFs
            var edgeStyle = new L3GraphBetweenVrfAndServiceEdgeStyle();
            edgeStyle.ItsBrush = Brushes.Black;
            edgeStyle.PathThickness = nodeStyle.NodeSize.Height/15;

            // A service joining three or more routers gets its own node, and each router is linked
            // to it by a separate edge.
            foreach (var service in serviceOverTwoVrfs.Where(d => d.Value.Count > 2))
            {
                var modelService = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(service.Key);

                var nodeTag = new VirtualRouterNodeTag(modelService);

                // Neues Element in Graph einfuegen
                var node = GraphBaseVM.ItsGraphVM.CreateNode(new RectD(new PointD(), vrfStyle.NodeSize), vrfStyle, nodeTag);
                GraphBaseVM.ElementsInGraph.Add(modelService, node);

                GraphBaseVM.ItsGraphVM.AddLabel(node, serviceLabelModel.CreateDefaultParameter(), nameLabel, modelService.ElementShortName.Length > 10 ? modelService.ElementShortName.Substring(0, 10) : modelService.ElementShortName);


                foreach (var vrfAddress in service.Value)
                {
                    var modelVrf = Statics.ItsIModel.ModelGetConfiguredElement<VirtualRouter>(vrfAddress);

                    // Einfuegen eines Ports am VRF Knoten und Ermittlung des Ports
                    var modelVrfPort = GraphBaseVM.ItsGraphVM.AddPort(GraphBaseVM.ElementsInGraph[modelVrf] as INode, NodeScaledPortLocationModel.NodeCenterAnchored, MyStyles.InvPortStyle(), new ModelItemTag { ItsElement = modelService });

                    // Einfuegen eines Ports am Service Knoten
                    var servicePort = GraphBaseVM.ItsGraphVM.AddPort(node, NodeScaledPortLocationModel.NodeCenterAnchored, MyStyles.InvPortStyle(), new ProtocolPortTag(ProtocolPortTag.EnumExtraVisual.None));

                    // Anlegen der Edge vom VRF zum Service
                    var protocolEdgeTag = new ProtocolEdgeTag(modelVrf);
                    // Each edge gets fresh ports on both nodes and is tagged with its router;
                    // these edges are not recorded in ElementsInGraph.
                    GraphBaseVM.ItsGraphVM.CreateEdge(modelVrfPort, servicePort, edgeStyle, protocolEdgeTag);
                }
            }

            // The cast binds to Height before the multiplication, so a height of 30.6 becomes 30
            // and gives a distance of 60.
            nodeDistance = (int)nodeStyle.NodeSize.Height*2;
            if (LayoutOnRetrieveGraph)
            {
                LayoutGraph();
            }
        }

        /// <summary>
        /// Same as RetrieveTypeGraph but limited to the given routers and without wiring click
        /// handling.
        /// </summary>
        public override void RetrieveVrfBaseGraph(IMyGraphBase myGraphBase, List<Address> routers)
        {
            GraphBaseVM = myGraphBase;

            var router = Statics.ItsIModel.GetProtocols().OfType<VirtualRouter>().FirstOrDefault();
            if (router != null)
            {
                DataHandler = router.GetDatahandler(false) as IVrfDataHandler;

                // Grafik zuruecksetzen
                GraphBaseVM.RemoveGraphModel();

                RetrieveVRFBaseGraph(routers);
            }
        }

        /// <summary>
        /// The first call creates the layout and sets CreatedOtherLayout, later calls reuse it
        /// after clearing its layouters; VrfLayout runs only if MyLayout is a
        /// LayoutProtocolElement.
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
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }

            (GraphBaseVM.MyLayout as LayoutProtocolElement)?.VrfLayout(nodeDistance);
        }


        /// <summary>
        /// Does nothing without a data handler; on failure the error is logged and the handler
        /// keeps its previous L3View.
        /// </summary>
        void GetL3DataForGraph()
        {
            if (DataHandler == null)
            {
                return;
            }

            // Ermitteln VRF Daten fuer den gesamten L3-VPN-Service
            DataHandler.WizardStep = VrfDataHandler.VrfWizardStep.GetL3View;
            MethodResult wizardResult;
            var l3ViewWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out wizardResult);
            if (!wizardResult.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, wizardResult + GuiTranslation.Translate(wizardResult.ToString()));
                return;
            }
            DataHandler.LoadWizardData(l3ViewWizardData);
        }

        void ConfigGraphInteraction()
        {
            // Adds the editor mode only once, so repeated graph builds do not stack duplicate
            // input modes.
            if (!GraphBaseVM.ItsGraphControl.InputModes.Contains(GraphBaseVM.EditorInputMode))
            {
                GraphBaseVM.ItsGraphControl.InputModes.Add(GraphBaseVM.EditorInputMode);
            }
            GraphBaseVM.EditIsChecked = true;

            // Um zu verhindern, dass der Nutzer die Positionen der Knoten anderen kann
            GraphBaseVM.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            GraphBaseVM.EditorInputMode.SelectableItems = GraphItemTypes.None;
            GraphBaseVM.EditorInputMode.MovableItems = GraphItemTypes.Node;
            GraphBaseVM.EditorInputMode.Enabled = true;

            // Every call adds one more subscription; RemoveGraphEvents detaches one.
            GraphBaseVM.EditorInputMode.ItemClicked += LayeredView_ItemClicked;
        }

        void LayeredView_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            // Edges and labels are ignored; a node triggers SelectProtocolCommand only when its
            // tag's element is a Protocol and a command is set.
            var node = e.Item as INode;
            if (node != null)
            {
                var selectedRouter = (node.Tag as VirtualRouterNodeTag)?.ItsElement as Protocol;

                if (SelectProtocolCommand != null && selectedRouter != null)
                {
                    SelectProtocolCommand.Execute(selectedRouter);
                }
            }
        }

        /// <summary>
        /// monitoringData is not used; the graph is identical to the wizard view.
        /// </summary>
        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData,
            MonitoringData monitoringData)
        {
            RetrieveGraph(graphBaseVm, wizardData);
        }


        public override BaseControl CustomProtocolControlVM()
        {
            return new VRFCustomProtocolControlVM();
        }

        /// <summary>
        /// Rebuilt on every graph build and used for router and service name labels.
        /// </summary>
        GenericLabelModel vrfLabelModel;
        GenericLabelModel serviceLabelModel;

        /// <summary>
        /// Safe to call before any graph was built, since a null GraphBaseVM is skipped.
        /// </summary>
        public override void RemoveGraphEvents()
        {
            if (GraphBaseVM == null)
            {
                return;
            }

            GraphBaseVM.EditorInputMode.ItemClicked -= LayeredView_ItemClicked;
        }
    }
}
