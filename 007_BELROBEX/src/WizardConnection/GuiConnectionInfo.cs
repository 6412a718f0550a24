/*
 * Builds the wizard's graph view of one network connection and supplies the property, action and
 * monitoring controls for its elements. RetrieveGraph creates the label styles once, stores the
 * graph view model, wraps the wizard data in a ConnectionWizardDataHandler and redraws. Drawgraph
 * picks a branch by SelectedTopology: it adds nodes, then links with their end ports, then
 * coloured connection overlays and, when AddExtraLabels is set, port-name labels, and it ends with
 * Layout. portLabels links each labelled port element to its label so SetPortFollowMe can restyle
 * it, and every redraw clears it. LayoutGraph and GetPropertiesControl rely on GraphBaseVM and
 * ConnectionDataHandler, which RetrieveGraph sets.
 */
namespace BELROBEX.WizardConnection
{
    using BELROBEX.NetworkConfigurator;
    using System.Collections.Generic;
    using BELROBEX.GUIModel;
    using BELROBEX.NetworkConfigurator.Connection.Xtran;
    using BELROBEX.NetworkConfigurator.ServiceWizard;
    using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
    using BELROBEX.Common;
    using System;
    using BELROBEX.GuiRD;
    using BELROBEX.EvveLia;
    using BELROBEX.Gui.WizardConnection;
    using yWorks.Canvas.Model;
    using yWorks.Support;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.LabelModels;
    using yWorks.yFiles.UI.Model;
    using BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses;
    using NCDefinitions = BELROBEX.NCDefinitions;
    using System.Windows.Media;
    using yWorks.Canvas.Geometry.Structs;

    public class GuiConnectionInfo : IWizardToMiniAppInfo, IWizardInfo
    {
        /// <summary>
        /// Places the port-name labels along an edge, measured from its source or its target end;
        /// InitGraph creates it, so it stays null until the first RetrieveGraph.
        /// </summary>
        private RotatedSideSliderEdgeLabelModel labelModel;
        /// <summary>
        /// Style for the empty label that AddLink centres on links flagged as external.
        /// </summary>
        private ILabelStyle edgeExternalLabelStyle;

        public ILabelStyle PortNameLabelStyle { get; set; }

        public ILabelStyle PortNameFollowLabelStyle { get; set; }

        /// <summary>
        /// Makes InitGraph run only once per instance, so every redraw and SetPortFollowMe share
        /// the same style objects.
        /// </summary>
        private bool initGraphDone = false;

        /// <summary>
        /// Maps a port element to the one name label drawn for it; AddLabelsToEdgeView skips ports
        /// already present, so a port at the end of several edges is labelled only once.
        /// </summary>
        private Dictionary<IElement, ILabel> portLabels = new Dictionary<IElement, ILabel>();

        protected ConnectionWizardDataHandler ConnectionDataHandler { get; set; }

        public GuiConnectionInfo()
        {
        }

        private void InitGraph()
        {
            // Later calls return here, so styles that labels already use are never replaced.
            if (initGraphDone)
            {
                return;
            }
            initGraphDone = true;

            // SetPortFollowMe switches a port label between this 10-point white style and the
            // 12-point black follow style below.
            PortNameLabelStyle = new SimpleLabelStyle(new Typeface("Arial"), 10, Brushes.White);
            PortNameFollowLabelStyle = new SimpleLabelStyle(new Typeface("Arial"), 12, Brushes.Black);

            labelModel = new RotatedSideSliderEdgeLabelModel(2, 0, false, true);

            // Puts the cloud node shape behind black 10-point text, with 20 units of inset on each
            // side.
            edgeExternalLabelStyle = new NodeStyleLabelStyleAdapter(MyStyles.CloudNodeStyle(),
                                                                    new SimpleLabelStyle(new Typeface("Arial"), 10,
                                                                                         Brushes.Black))
            { LabelStyleInsets = new yWorks.Canvas.Geometry.Structs.InsetsD(20) };
        }

        public IMyGraphBase GraphBaseVM { get; set; }

        public bool ProtocolGraph { get; set; }
        public bool AddExtraLabels { get; set; }

        public void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            // Must come before Drawgraph, because AddLink and AddLabelsToEdgeView use the styles
            // and label model created here.
            InitGraph();

            GraphBaseVM = graphBaseVm;

            // Forced on, so every retrieve draws port-name labels.
            AddExtraLabels = true;
            // A new handler on each call replaces the previous one, and Drawgraph and Layout read
            // it.
            ConnectionDataHandler = new ConnectionWizardDataHandler(wizardData as ConnectionWizardData);
            Drawgraph();
        }

        public void RetrieveTypeGraph(IMyGraphBase graphBaseVm)
        {
        }

        public void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            // Draws the same graph as RetrieveGraph; monitoringData is not passed on.
            RetrieveGraph(graphBaseVm, wizardData);
        }

        public void LayoutGraph()
        {
            Layout();
        }

        /// <summary>
        /// Holds the most recent monitor; each GetMonitoringControl call replaces it.
        /// </summary>
        private IConnectionMonitor connectionMonitor = null;

        public IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            // An explicit cast, so data that is not the Xtran ConnectionMonitoringData throws
            // InvalidCastException.
            var myMonitoringData = new RingConnectionMonitoringData((BELROBEX.NetworkConfigurator.Connection.Xtran.ConnectionMonitoringData)data);
            return connectionMonitor = new ConnectionMonitor(myMonitoringData, element);
        }

        public BaseControl GetPropertiesControl(WCFWizardData data)
        {
            var checkRingId = true;

            return new ConnectionPropertiesControlVM(data, GraphBaseVM, checkRingId);
        }

        public BaseControl GetActionControl(IElement element)
        {
            // Checks run in order: a non-Connection element or one with no handler info gets the
            // placeholder, any protection LSP selects the ELPS control ahead of the topology
            // check, Ring or SubRing selects the ring control, and anything else falls back to the
            // placeholder. Example: a ring connection with a protection LSP gets the ELPS control.
            var connection = element as Connection;

            if (connection == null)
            {
                return new LabelControlViewModel("NotImplemented");
            }

            if (connection.ConnectionInfoFromDataHandler == null)
            {
                return new LabelControlViewModel("NotImplemented");
            }

            foreach (var lsp in connection.ConnectionInfoFromDataHandler.LSPs)
            {
                if (lsp.IsProtection)
                {
                    return new ConnectionActionElpsControlVM(element);
                }
            }

            if (connection.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Ring ||
                connection.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing)
            {
                return new ConnectionActionRingControlVM(element);
            }

            return new LabelControlViewModel("NotImplemented");
        }

        public void GetActionControlAllowed(IElement element, out bool allowed)
        {
            // Uses the same checks as GetActionControl, so allowed ends true exactly when
            // GetActionControl would return a control other than the placeholder.
            allowed = false;
            var connection = element as Connection;

            if (connection == null)
            {
                return;
            }

            if (connection.ConnectionInfoFromDataHandler == null)
            {
                return;
            }

            // The loop does not stop at the first match; further matches only set allowed to true
            // again.
            foreach (var lsp in connection.ConnectionInfoFromDataHandler.LSPs)
            {
                if (lsp.IsProtection)
                {
                    allowed = true;
                }
            }

            if (connection.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Ring ||
                connection.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing)
            {
                allowed = true;
            }
        }

        public void SetPortFollowMe(IElement element, bool followMe)
        {
            // Ports with no label are ignored, such as ports that were not drawn or a graph drawn
            // with AddExtraLabels off.
            if (!portLabels.ContainsKey(element))
            {
                return;
            }

            if (followMe)
            {
                // Restyles the existing label in place through the graph view model instead of
                // creating a new one.
                GraphBaseVM.ItsGraphVM.SetStyle(portLabels[element], PortNameFollowLabelStyle);
            }
            else
            {
                GraphBaseVM.ItsGraphVM.SetStyle(portLabels[element], PortNameLabelStyle);
            }
        }

        public virtual Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, bool addInfo = false)
        {
            // Builds a new empty map on every call; the method is virtual so a subclass can supply
            // ports.
            return new Dictionary<Port, NetworkNodeTag>();
        }

        private void Drawgraph()
        {
            // With no handler the current graph is left untouched and Layout is not run.
            if (ConnectionDataHandler == null)
            {
                return;
            }

            // The whole model and the label map are cleared together, so portLabels never points
            // at labels from a previous draw.
            GraphBaseVM.RemoveGraphModel();
            portLabels.Clear();

            {
                // 0 and 2 share the plain branch, 1 is the ring branch and 3 the subring branch;
                // any other value draws nothing but still runs Layout.
                if ((ConnectionDataHandler.SelectedTopology == 2) ||
                    (ConnectionDataHandler.SelectedTopology == 0))
                {
                    foreach (var address in ConnectionDataHandler.XTRANConnectionInfo.GetConnNodes())
                    {
                        // Only NodeAddress entries are drawn in this branch; the ring and subring
                        // branches pass every address to the lookup.
                        if (address.AddressType == AddressType.NodeAddress)
                        {
                            var node = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredNode>(address);
                            if (node != null)
                            {
                                GraphBaseVM.GraphAddElement(node);
                            }
                        }
                    }

                    // Links come after nodes because AddLink draws a link only when both of its
                    // end nodes are already in the graph.
                    foreach (var linkAddress in ConnectionDataHandler.XTRANConnectionInfo.ConnLinks)
                    {
                        var link = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredLink>(linkAddress);
                        if (link != null)
                        {
                            AddLink(link);
                        }
                    }

                    // Null add-info leaves the overlay at the graph view model's default settings.
                    GraphBaseVM.AddConnectionInfo(ConnectionDataHandler.XTRANConnectionInfo, null);

                    if (AddExtraLabels)
                    {
                        AddPortLabels();
                    }
                }
                else if (ConnectionDataHandler.SelectedTopology == 1)       //  Ring
                {
                    foreach (var address in ConnectionDataHandler.XTRANConnectionInfo.GetConnNodes())
                    {
                        var node = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredNode>(address);
                        if (node != null)
                        {
                            GraphBaseVM.GraphAddElement(node);
                            // The protect node gets the owner icon and the neighbor node the
                            // neighbour icon, both at the north-east corner; a node equal to both
                            // gets both icons.
                            if (address.Equals(ConnectionDataHandler.ProtectNode))
                            {
                                GraphBaseVM.GraphAddIcon(node,
                                                         new MyIconLabelStyle(MyIcons.OwnerIcon(),
                                                                              ExteriorLabelModel.NorthEast, ""));
                            }
                            if (address.Equals(ConnectionDataHandler.NeighborNode))
                            {
                                GraphBaseVM.GraphAddIcon(node,
                                                         new MyIconLabelStyle(MyIcons.NeighbourIcon(),
                                                                              ExteriorLabelModel.NorthEast, ""));
                            }
                        }
                    }

                    foreach (var linkAddress in ConnectionDataHandler.XTRANConnectionInfo.ConnLinks)
                    {
                        var link = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredLink>(linkAddress);
                        if (link != null)
                        {
                            AddLink(link);
                        }
                    }

                    var myAddInfo = new MyGraphBaseVM.AddInfo();
                    myAddInfo.ShowRingRedundant = true;
                    GraphBaseVM.AddConnectionInfo(ConnectionDataHandler.XTRANConnectionInfo, myAddInfo);

                    // The saved ring connection supplies its children as subrings, and all of them
                    // are passed as the list, so each one is drawn with a palette colour; before
                    // the ring is saved in the model the lookup yields null and no subrings are
                    // drawn.
                    var subRings = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(ConnectionDataHandler.ResultingAddress);
                    if (subRings != null)
                    {
                        AddSubRingsForRing(subRings, subRings.GetItsChildrenElementsAsList());
                    }

                    if (AddExtraLabels)
                    {
                        AddPortLabels();
                    }
                }
                else if (ConnectionDataHandler.SelectedTopology == 3)       //  Subring                
                {
                    // The master ring is drawn first as a background layer: its nodes are disabled
                    // and its overlay uses ConnectionLayerBrush.
                    var connRing = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(ConnectionDataHandler.MasterRing);
                    if (connRing != null)
                    {
                        var connRingDh = connRing.GetDatahandler() as ConnectionWizardDataHandler;
                        if (connRingDh != null)
                        {
                            foreach (var address in connRingDh.XTRANConnectionInfo.GetConnNodes())
                            {
                                var node = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredNode>(address);
                                if (node != null)
                                {
                                    GraphBaseVM.GraphAddElement(node);
                                }
                            }

                            foreach (var linkAddress in connRingDh.XTRANConnectionInfo.ConnLinks)
                            {
                                var link = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredLink>(linkAddress);
                                if (link != null)
                                {
                                    AddLink(link);
                                }
                            }

                            var myAddInfo = new MyGraphBaseVM.AddInfo();
                            myAddInfo.EnableNodes = false;
                            myAddInfo.OverrideBrush = true;
                            myAddInfo.ItsOverrideBrush = MyBrushes.ConnectionLayerBrush();

                            GraphBaseVM.AddConnectionInfo(connRingDh.XTRANConnectionInfo, myAddInfo);
                        }
                    }

                    // Null when this subring is not yet in the model; the list then holds only
                    // null, so AddSubRingsForRing finds no match and draws every sibling with the
                    // mixed-layer brush and disabled nodes.
                    var subRing = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(ConnectionDataHandler.ResultingAddress);
                    var subRings = new List<IElement>();
                    subRings.Add(subRing);
                    // Returns at once when connRing is null, so no siblings are drawn without a
                    // master ring.
                    AddSubRingsForRing(connRing, subRings);

                    if (AddExtraLabels)
                    {
                        // Returns at once for a null subRing, so a subring built only from wizard
                        // data gets no port labels.
                        AddSubRingPortLabels(subRing);
                    }
                    if (subRing == null && connRing != null)
                    {
                        //  "Phantom" subring
                        foreach (var address in ConnectionDataHandler.XTRANConnectionInfo.GetConnNodes())
                        {
                            var node = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredNode>(address);
                            if (node != null)
                            {
                                GraphBaseVM.GraphAddElement(node);
                                if (address.Equals(ConnectionDataHandler.ProtectNode))
                                {
                                    GraphBaseVM.GraphAddIcon(node,
                                                             new MyIconLabelStyle(MyIcons.OwnerIcon(),
                                                                                  ExteriorLabelModel.NorthEast, ""));
                                }
                                if (address.Equals(ConnectionDataHandler.NeighborNode))
                                {
                                    GraphBaseVM.GraphAddIcon(node,
                                                             new MyIconLabelStyle(MyIcons.NeighbourIcon(),
                                                                                  ExteriorLabelModel.NorthEast, ""));
                                }
                            }
                        }

                        foreach (var linkAddress in ConnectionDataHandler.XTRANConnectionInfo.ConnLinks)
                        {
                            var link = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredLink>(linkAddress);
                            if (link != null)
                            {
                                AddLink(link);
                            }
                        }

                        // The colour index is the master ring's child count. Example: with two
                        // existing subrings the index is 2, so SubRingBrushes()[2] is used, or
                        // Bisque if the palette holds two brushes or fewer.
                        var layout = connRing.GetItsChildrenElementsAsList().Count;

                        var myAddInfo = new MyGraphBaseVM.AddInfo();
                        myAddInfo.OverrideBrush = true;
                        myAddInfo.ItsOverrideBrush =
                            MyBrushes.SubRingBrushes().Count > layout
                                ? MyBrushes.SubRingBrushes()[layout]
                                : System.Windows.Media.Brushes.Bisque;
                        myAddInfo.ShowRingRedundant = false;

                        GraphBaseVM.AddConnectionInfo(ConnectionDataHandler.XTRANConnectionInfo, myAddInfo);
                    }
                }

                // Runs once after whichever branch was taken, even if nothing was added.
                Layout();
            }
        }

        //
        //  Adds link and ports that it connects. Designed for master ring of subring or subrings of master ring.
        //
        private void AddLink(ConfiguredLink link)
        {
            // A link whose address is not a LinkAddress has no endpoints to resolve and is
            // skipped.
            var linkAddress = link.ElementAddress as LinkAddress;
            if (linkAddress == null)
            {
                return;
            }

            var port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            var port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);

            // Both endpoints must resolve to ports whose nodes are already drawn; otherwise the
            // link and its ports are left out, so links reaching nodes outside the drawn set never
            // appear.
            if (port1 != null && GraphBaseVM.ElementInGraph(port1.GetNode()) && port2 != null && GraphBaseVM.ElementInGraph(port2.GetNode()))
            {
                // Each port is added under its own node before the link itself is added.
                GraphBaseVM.GraphAddElements(port1.GetNode(), new List<IElement> { port1 });
                GraphBaseVM.GraphAddElements(port2.GetNode(), new List<IElement> { port2 });

                GraphBaseVM.GraphAddElement(link);
                IModelItem modelItem = null;
                // modelItem is filled through the ref argument only when the link is found in the
                // graph.
                if (GraphBaseVM.GetElementFromGraph(link, ref modelItem))
                {
                    var edge = modelItem as IEdge;

                    var tag = modelItem.Tag as NetworkLinkTag;
                    if (link.IsExternalElement)
                    {
                        // The label's text is empty; only the cloud shape from
                        // edgeExternalLabelStyle marks the link as external.
                        GraphBaseVM.ItsGraphVM.AddLabel(edge, NinePositionsEdgeLabelModel.CenterCentered, edgeExternalLabelStyle, "");
                    }
                    if (tag != null)
                    {
                        // Only edges still in the plain eLink status are switched to
                        // esubRingbrush; any other status is kept.
                        if (tag.EdgeStatus == NetworkLinkTag.EnumEdgeStatus.eLink)
                        {
                            tag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.esubRingbrush;
                        }
                    }
                }
            }
        }

        //
        //  Adds subrings. Designed for master ring or subrings of master ring.
        //
        private void AddSubRingsForRing(Connection connRing, List<IElement> subRings)
        {
            if (connRing == null)
            {
                // Without a master ring there are no children to draw.
                return;
            }
            // Counts only children that carry a ConnectionWizardDataHandler, in child order.
            // Example: the third such child gets SubRingBrushes()[2], or Bisque when the palette
            // has fewer than three brushes.
            var layout = 0;
            foreach (var subConn in connRing.GetItsChildrenElementsAsList())
            {
                var conn = subConn as Connection;
                if (conn != null)
                {
                    if (conn.GetDatahandler() as ConnectionWizardDataHandler != null)
                    {
                        var dh = conn.GetDatahandler() as ConnectionWizardDataHandler;
                        foreach (var address in dh.XTRANConnectionInfo.GetConnNodes())
                        {
                            var node = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredNode>(address);
                            if (node != null)
                            {
                                GraphBaseVM.GraphAddElement(node);
                                // Compared with this instance's own protect and neighbor nodes,
                                // not the child's, so the icons mark the current connection's
                                // nodes wherever they appear in a sibling subring.
                                if (address.Equals(ConnectionDataHandler.ProtectNode))
                                {
                                    GraphBaseVM.GraphAddIcon(node,
                                                             new MyIconLabelStyle(MyIcons.OwnerIcon(),
                                                                                  ExteriorLabelModel.NorthEast, ""));
                                }
                                if (address.Equals(ConnectionDataHandler.NeighborNode))
                                {
                                    GraphBaseVM.GraphAddIcon(node,
                                                             new MyIconLabelStyle(MyIcons.NeighbourIcon(),
                                                                                  ExteriorLabelModel.NorthEast, ""));
                                }
                            }
                        }

                        var myAddInfo = new MyGraphBaseVM.AddInfo();
                        myAddInfo.OverrideBrush = true;
                        // Listed subrings get a palette colour and keep their nodes enabled; all
                        // others get the mixed-layer brush with nodes disabled.
                        if (subRings.Contains(subConn))
                        {
                            myAddInfo.ItsOverrideBrush = MyBrushes.SubRingBrushes().Count > layout
                                                             ? MyBrushes.SubRingBrushes()[layout]
                                                             : System.Windows.Media.Brushes.Bisque;
                        }
                        else
                        {
                            myAddInfo.ItsOverrideBrush = MyBrushes.ConnectionMixedLayerBrush();
                            myAddInfo.EnableNodes = false;
                        }

                        GraphBaseVM.AddConnection(dh.XTRANConnectionInfo, myAddInfo);

                        // Advanced only for drawn children, so children without a wizard handler
                        // do not use up a colour.
                        layout++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the edges of the current connection and adds the port names (for edge's source and target ports)
        /// </summary>
        private void AddPortLabels()
        {
            // Without a handler there are no links to label.
            if (ConnectionDataHandler == null)
            {
                return;
            }

            foreach (var linkAddress in ConnectionDataHandler.XTRANConnectionInfo.ConnLinks)
            {
                var link = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredLink>(linkAddress);
                if (link != null)
                {
                    IModelItem modelItem = null;
                    // Links that AddLink left out are not in the graph, so this lookup fails and
                    // they get no labels.
                    if (GraphBaseVM.GetElementFromGraph(link, ref modelItem))
                    {
                        AddLabelsToEdgeView(modelItem);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the edges between the two cards in the current subring and adds the port names (for edge's source and target ports)
        /// </summary>
        private void AddSubRingPortLabels(Connection connSubRing)
        {
            // Both the subring and the handler are needed; a subring missing from the model is
            // skipped here.
            if (connSubRing == null || ConnectionDataHandler == null)
            {
                return;
            }

            foreach (var linkAddress in ConnectionDataHandler.XTRANConnectionInfo.ConnLinks)
            {
                var link = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredLink>(linkAddress);
                if (link != null)
                {
                    IModelItem modelItem = null;
                    // The edge is looked up by link together with the subring connection, not by
                    // link alone as in AddPortLabels.
                    if (GraphBaseVM.GetElementPairFromGraph(link, connSubRing, ref modelItem))
                    {
                        AddLabelsToEdgeView(modelItem);
                    }
                }
            }
        }

        private void AddLabelsToEdgeView(IModelItem modelItem)
        {
            // Anything that is not an edge has no end ports to label.
            var edgeView = modelItem as IEdge;

            if (edgeView == null)
            {
                return;
            }

            // An end whose port tag is not a ModelItemTag, or whose tag has no element, gets no
            // label.
            var tag1 = edgeView.SourcePort.Tag as ModelItemTag;
            var tag2 = edgeView.TargetPort.Tag as ModelItemTag;

            if (tag1 != null)
            {
                if (tag1.ItsElement != null)
                {
                    // A port already labelled on an earlier edge keeps that label, so it is
                    // labelled on the first edge processed only.
                    if (!portLabels.ContainsKey(tag1.ItsElement))
                    {
                        var portName = tag1.ItsElement.GetCardPortName();

                        var portLabelTag = new NetworkPortLabelTag(NetworkPortLabelTag.EnumLabelStatus.eNormal);
                        portLabelTag.ItsElement = tag1.ItsElement;

                        // The source port's label is placed from the source end; the target port's
                        // label below is placed from the target end with the same values.
                        var portNameLabel = GraphBaseVM.ItsGraphVM.AddLabel(edgeView, labelModel.CreateParameterFromSource(0, 0.1, false),
                                                       PortNameLabelStyle, portName, portLabelTag);
                        // Stored so SetPortFollowMe can restyle it and later edges skip this port.
                        portLabels.Add(tag1.ItsElement, portNameLabel);
                    }
                }
            }
            if (tag2 != null)
            {
                if (tag2.ItsElement != null)
                {
                    if (!portLabels.ContainsKey(tag2.ItsElement))
                    {
                        var portName = tag2.ItsElement.GetCardPortName();
                        var portLabelTag = new NetworkPortLabelTag(NetworkPortLabelTag.EnumLabelStatus.eNormal);
                        portLabelTag.ItsElement = tag2.ItsElement;

                        var portNameLabel = GraphBaseVM.ItsGraphVM.AddLabel(edgeView, labelModel.CreateParameterFromTarget(0, 0.1, false),
                                                       PortNameLabelStyle, portName, portLabelTag);
                        portLabels.Add(tag2.ItsElement, portNameLabel);
                    }
                }
            }
        }

        /// <summary>
        /// Set again on every Layout call from GraphBaseVM.MyLayout.
        /// </summary>
        private ILayoutElement tunnelLayouter;

        private void Layout()
        {
            // The layout element is created once per graph view model and flagged, so later
            // layouts, including LayoutGraph calls, reuse it and re-render the graph afterwards.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutElement(GraphBaseVM);
                GraphBaseVM.MyLayout.RerenderGraphAfterLayout = true;
            }

            tunnelLayouter = GraphBaseVM.MyLayout as ILayoutElement;

            // If MyLayout is not an ILayoutElement, the graph is left as drawn.
            if (tunnelLayouter == null)
            {
                return;
            }

            // Chosen by the connection info's TopologyType, not by SelectedTopology: Ring and
            // SubRing have their own layouts, and every other type uses TunnelAsMpLayout.
            switch (ConnectionDataHandler.XTRANConnectionInfo.TopologyType)
            {
                case NCDefinitions.TopologyTypes.Ring:
                    tunnelLayouter.TunnelAsRingLayout(ConnectionDataHandler);
                    break;
                case NCDefinitions.TopologyTypes.SubRing:
                    tunnelLayouter.TunnelAsSubRingLayout(ConnectionDataHandler);
                    break;
                default:
                    tunnelLayouter.TunnelAsMpLayout();
                    break;
            }
        }
    }
}
