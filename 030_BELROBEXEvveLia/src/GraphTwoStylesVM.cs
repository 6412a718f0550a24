/*
 * Switches graph nodes between a compact default style and an enlarged detail style that shows
 * their ports and labels. AddDetailNodeInGraph and AddDetailL3CardInGraph first add a node and its
 * ports to the graph. They store each port's position inside the detail style on its
 * TwoStylesPortTag and add hidden labels. OpenCloseNode, reached through the command or
 * AutomaticOpenCloseNode, then toggles a node, and theOpenNode remembers the single node opened
 * this way. Before another node opens, that one is closed. OpenNode can also highlight ports on
 * configured links that end at the node, saving their location parameters in connectedPorts so
 * that CloseNode can restore them and empty the dictionary.
 */
namespace BELROBEX.EvveLia
{
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using static BELROBEX.GUIModel.DllInfo;
    using BELROBEX.GuiRD;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.Canvas.Input;
    using yWorks.Canvas.Model;
    using yWorks.Support.Extensions;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.LabelModels;
    using yWorks.yFiles.UI.Model;
    using yWorks.yFiles.UI.PortLocationModels;
    using GalaSoft.MvvmLight.Command;
    using yWorks.yFiles.UI;
    
    using yWorks.Support;
    
    /// <summary>
    /// Kapselt den Bezugs-yWorks-GraphenViewModel für den Netzwerk-Detail-View
    /// </summary>
    public class GraphTwoStylesVM : MyGraphBaseVM, IGraphTwoStyles
    {
        #region Data

        /// <summary>
        /// Merkt sich den geöffneten Knoten
        /// </summary>
        private TwoStylesTag theOpenNode;

        /// <summary>
        /// Merkt sich alle verbundenen Ports vom geöffneten Knoten
        /// </summary>
        private Dictionary<IPort, IPortLocationModelParameter> connectedPorts = new Dictionary<IPort, IPortLocationModelParameter>();

        /// <summary>
        /// Merkt sich, ob die verbundenen Ports mit angezeigt werden sollen.
        /// </summary>
        private bool withConnectedPorts;
        #endregion

        #region Constructor, Dispose

        /// <summary>
        /// Konstruktor ohne Übergabe vom GraphControl des Bezugs-GraphVMs, für den separaten View, dieser muss erstellt werden
        /// </summary>
        public GraphTwoStylesVM()
            : base(EnumInfoFor.eTwoStyles, false, false)
        {
            // Sets NoReshapeHandleProvider on the node decorator. In this class, node bounds are
            // changed through SetBounds in OpenNode, CloseNode and ShowCard.
            ItsGraphVM.GetDecorator().NodeDecorator.ReshapeHandleProviderDecorator.SetImplementation(new NoReshapeHandleProvider());
        }

        /// <summary>
        /// Konstruktor für verschiedene Kontexte wie bspw. Graphen oder Tabellen.
        /// </summary>
        /// <param name="infoFor">Die Information für welchen Belange wird das ViewModel benötigt.</param>
        public GraphTwoStylesVM(EnumInfoFor infoFor)
            : base(infoFor, false, false)
        {
            // Same node decorator setup as in the parameterless constructor, but for the given
            // context.
            ItsGraphVM.GetDecorator().NodeDecorator.ReshapeHandleProviderDecorator.SetImplementation(new NoReshapeHandleProvider());
        }

        /// <summary>
        /// Exceptions from the base disposal are written to the GUI trace at Debug level and
        /// swallowed, so this override never lets them escape.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
            }
            catch (Exception ex)
            {
              Logging.Write( KnownTracer.GUI, TracingLevel.Debug, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// OpenCloseNodeCommand wird durch den yworks GraphÜbergeben. Dient zum Öffnen bzw. Schließen von Nodes.
        /// </summary>
        public ICommand OpenCloseNodeCommand
        {
            get
            {
                // The RelayCommand is created on first access and cached. Its parameter goes
                // unchanged to OpenCloseNode, which ignores anything that is not a TwoStylesTag.
                if (openCloseNodeCommand == null) openCloseNodeCommand = new RelayCommand<object>((param) => { OpenCloseNode(param); });
                return openCloseNodeCommand;
            }
        }
        private ICommand openCloseNodeCommand;

        /// <summary>
        /// Öffnet einen Knoten wenn dieser geschlossen ist und schließt ihn wenn er geöffnet ist.
        /// </summary>
        /// <param name="param"></param>
        private void OpenCloseNode(Object param)
        {
            TwoStylesTag nodeTag = param as TwoStylesTag;
            if (nodeTag == null)
            {
                return;
            }
            // Only tags whose element is a ConfiguredNode can be opened or closed.
            if ((nodeTag.ItsElement is ConfiguredNode) == false)
            {
                return;
            }
            // A tag with no graph node in NodeTagOwnerMapping is ignored, so no state changes for
            // it.
            if (NodeTagOwnerMapping[nodeTag] == null)
            {
                return;
            }

            // Closing a different open node first keeps theOpenNode pointing at one node at most.
            // Example: A is open and B is clicked, so A is closed and then B is opened.
            if (theOpenNode != null)
            {
                if (theOpenNode != nodeTag)
                {
                    CloseNode(theOpenNode);
                }
            }

            // The tag's DetailStyleActive flag decides the direction. If A is open and A is
            // clicked again, no node is closed beforehand and this branch reaches CloseNode(A).
            if (nodeTag.DetailStyleActive == false)
            {
                OpenNode(nodeTag);
            }
            else
            {
                CloseNode(nodeTag);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Fügt dem Graphen eine Gehäusekarte (alle RackUnits rekursiv) hinzu ohne alle Ports die den LinkedPorts übergeben werden.
        /// </summary>
        /// <param name="node">der Detailgraph wird auf dieses Gehäuse geladen.</param>
        public void AddDetailNodeInGraph(IElement node)
        {
            MethodResult mr = MethodResult.OK;
            // OMS family elements get no detail graph at all.
            if (node.ElementFamilyType == ElementFamilyType.OMS)
            {
                return;
            }

            // The node is added first and then looked up again, because the model item is needed
            // to read its tag and attach labels. If the lookup fails, nothing else happens.
            GraphAddElement(node);
            IModelItem item = null;
            if (GetElementFromGraph(node, ref item))
            {
                // If the node has any port-address descendants, exactly those are used. Only when
                // there are none are ports collected card by card from the direct children below.
                List<IElement> LPorts = node.GetAllChildsOfType(AddressType.PortAddress);
                IList<IElement> children = node.GetListChildren(ref mr);
                List<IElement> addPorts = new List<IElement>();
                if (LPorts.Count != 0)
                {
                    foreach (IElement port in LPorts)
                    {
                        addPorts.Add(port);
                    }
                }
                else
                {
                    foreach (IElement child in children)
                    {
                        List<IElement> cardChildren = child.GetListChildren(ref mr);
                        if (child is ISwitchCard)
                        {
                            // Bei Switch-Karten nur auswählbare Front- bzw. virtuelle Ports ohne Loopback übernehmen.
                            foreach (IElement cardChild in cardChildren)
                            {
                                Port switchPort = cardChild as Port;
                                if (switchPort != null && switchPort.IsUserSelectable())
                                {
                                    if (switchPort.IsFrontEndPort() || switchPort.IsVirtualPort())
                                    {
                                        if (switchPort.IsLoopbackInterface() == false)
                                        {
                                            if (switchPort.IsLag == true)
                                            {
                                                // For a LAG port only its children are added, not
                                                // the LAG port itself.
                                                foreach (IElement lagChild in ((NetworkElementGui)switchPort).GetListChildren(ref mr))
                                                {
                                                    addPorts.Add(lagChild);
                                                }
                                            }
                                            else
                                            {
                                                addPorts.Add(cardChild);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Cards that are not switch cards contribute all their children
                            // without filtering.
                            addPorts.AddRange(cardChildren);
                        }
                    }
                }

                // The ports are added under the node. If the node's tag is not a TwoStylesTag
                // afterwards, the ports stay in the graph but get no detail position and no
                // labels.
                GraphAddElements(node, addPorts);
                TwoStylesTag nodetag = item.Tag as TwoStylesTag;
                if (nodetag == null)
                {
                    return;
                }
                foreach (IElement port in addPorts)
                {
                    IModelItem portItem = null;
                    if (GetElementFromGraph(port, ref portItem))
                    {
                        TwoStylesPortTag tag = portItem.Tag as TwoStylesPortTag;
                        if (tag != null)
                        {
                            double x = 0.0;
                            double y = 0.0;
                            // The relative point is stored only when the detail style knows a
                            // position for the port. OpenNode and ShowCard later place the port
                            // from RelativePointInDetailStyle.
                            if (nodetag.DetailStyle.XYParamForPortLocationModel(port, ref x, ref y))
                            {
                                tag.RelativePointInDetailStyle = new PointD(x, y);
                            }
                        }
                    }
                }

                // Each direct child of the node gets one invisible label showing its ElementType.
                // Both the position and the label model parameter must come from the detail style,
                // otherwise no label is added. The computed parameter and point are kept in the
                // tag, while the label itself is added with InteriorLabelModel.Center.
                // LabelIsVisible stays false until OpenNode or ShowCard sets it.
                foreach (IElement card in children)
                {

                    double x = 0.0;
                    double y = 0.0;
                    ILabelModelParameter lmp = ExteriorLabelModel.North;
                    if (nodetag.DetailStyle.XYParamForCardLabelLocation(card, ref x, ref y) && nodetag.DetailStyle.ModelParamForCardLabelLocation(card, ref lmp))
                    {

                        TwoStylesLabelTag tag = new TwoStylesLabelTag(MyStyles.InvLabelStyle());
                        tag.LabelIsVisible = false;
                        tag.RelativePointInDetailStyle = new PointD(x, y);
                        tag.LabelModelParameter = lmp;
                        ItsGraphVM.AddLabel(item as INode, InteriorLabelModel.Center, MyStyles.InvLabelStyle(), card.ElementType, tag);
                    }
                }
            }
        }

        /// <summary>
        /// Fügt dem Graphen eine Baugruppenkarte (alle Ports werden auf der Shelfkarte eingefügt) hinzu die den LinkedPorts übergeben werden.
        /// </summary>
        /// <param name="card">der Detailgraph wird auf diese Karte geladen.</param>
        /// <param name="fePorts">Ports, die nach vorne zeigen. Dieser werden auf dem Node angezeigt.</param>
        /// <param name="bePorts">Ports, die nach hinten zeigen</param>
        public void AddDetailL3CardInGraph(IElement card, List<IElement> fePorts, List<IElement> bePorts, bool allowPortActions)
        {
            MethodResult mr = MethodResult.OK;
            // Only XTran family elements are handled here.
            if (card.ElementFamilyType != ElementFamilyType.XTran)
            {
                return;
            }
            GraphAddElement(card);
            IModelItem item = null;
            if (GetElementFromGraph(card, ref item))
            {
                // Union drops ports that appear in both lists, so each is added once.
                List<IElement> addPorts = fePorts.Union(bePorts).ToList();
                GraphAddElements(card, addPorts);
                List<IElement> lagPorts = new List<IElement>();
                // For LAG front ports, the port-address children whose address name does not
                // contain "E" are added to the graph as extra ports.
                foreach (IElement port in fePorts)
                {
                    Port lagPort = port as Port;
                    if (lagPort != null)
                    {
                        if (lagPort.IsLag == true)
                        {
                            foreach (IElement child in lagPort.GetAllChildsOfType(AddressType.PortAddress))
                            {
                                if (child.ElementAddress.Name.Contains("E") == false)
                                {
                                    lagPorts.Add(child);
                                }
                            }
                        }
                    }

                }
                GraphAddElements(card, lagPorts);

                TwoStylesTag cardTag = item.Tag as TwoStylesTag;
                if (cardTag == null)
                {
                    return;
                }
                // Back ports get a relative position and the allowPortActions flag only when the
                // detail style returns a position for them.
                foreach (IElement port in bePorts)
                {
                    IModelItem portItem = null;
                    if (GetElementFromGraph(port, ref portItem))
                    {
                        TwoStylesPortTag tag = portItem.Tag as TwoStylesPortTag;
                        if (tag != null)
                        {
                            double x = 0.0;
                            double y = 0.0;
                            if (cardTag.DetailStyle.XYParamForPortLocationModel(port, ref x, ref y))
                            {
                                tag.RelativePointInDetailStyle = new PointD(x, y);
                                tag.ActionAllowed = allowPortActions;
                            }
                        }
                    }
                }

                // Every port-address child of a LAG front port is configured, including those
                // excluded above. Children not found in the graph are skipped inside
                // ConfigureFePort.
                foreach (IElement port in fePorts)
                {
                    Port lagPort = port as Port;
                    if (lagPort != null && lagPort.IsLag == true)
                    {
                        foreach (IElement child in lagPort.GetAllChildsOfType(AddressType.PortAddress))
                        {
                            ConfigureFePort(child, cardTag);
                        }
                    }
                    else
                    {
                        ConfigureFePort(port, cardTag);
                    }

                }

                // Each back port with a card label position gets a hidden label with its short
                // name at ExteriorLabelModel.North, shown only when the card is opened or shown.
                foreach (IElement port in bePorts)
                {
                    double x = 0.0;
                    double y = 0.0;
                    if (cardTag.DetailStyle.XYParamForCardLabelLocation(port, ref x, ref y))
                    {
                        TwoStylesLabelTag tag = new TwoStylesLabelTag(MyStyles.InvLabelStyle());
                        tag.LabelIsVisible = false;
                        tag.RelativePointInDetailStyle = new PointD(x + 0.0, y + 0.0);
                        ItsGraphVM.AddLabel(item as INode, ExteriorLabelModel.North, MyStyles.InvLabelStyle(), port.GetShortName(), tag);
                    }
                }
            }
        }

        public void CloseNode(TwoStylesTag nodeTag)
        {
            // theOpenNode is cleared before the node lookup, so it is reset even when the tag has
            // no node.
            theOpenNode = null;
            INode node = NodeTagOwnerMapping[nodeTag];
            if (node == null)
            {
                return;
            }

            nodeTag.DetailStyleActive = false;

            InvisiblePortStyle invPortStyle = new InvisiblePortStyle();
            SizeD nodesize = nodeTag.DefaultNodeStyle.NodeSize;

            ItsGraphVM.SetStyle(node, nodeTag.DefaultNodeStyle.ItsStyle);
            // The node is resized to the default size around its current center. Example: center
            // (100,50) and default size 40x20 give a rectangle at (80,40) with size 40x20.
            ItsGraphVM.SetBounds(node, new RectD(new PointD(node.Layout.GetCenter().X - nodesize.Width / 2, node.Layout.GetCenter().Y - nodesize.Height / 2), nodesize));

            // All ports of the node get the invisible style. Their tags turn off edge cropping and
            // visibility, which OpenNode and ShowCard turn back on.
            foreach (IPort port in node.Ports)
            {
                ItsGraphVM.SetStyle(port, invPortStyle);
                TwoStylesPortTag tag = port.Tag as TwoStylesPortTag;
                if (tag != null)
                {
                    tag.CropEdgeOnPort = false;
                    tag.PortIsVisible = false;
                }
            }

            // Für alle connectedPorts die ursprüngliche Position wiederherstellen und die Hervorhebung entfernen.
            foreach (KeyValuePair<IPort, IPortLocationModelParameter> portParameter in connectedPorts)
            {
                if (ItsGraphVM.Ports.Contains(portParameter.Key)) // Kurioser Fall Laser-SFP-Schließen eines Geräts, keine Verbindungen mehr vorhanden. Ausfiltern ist hier ok.
                {
                    // This puts the port back at the location parameter saved in OpenNode before
                    // it was highlighted.
                    ItsGraphVM.SetLocationModelParameter(portParameter.Key, portParameter.Value);
                    ItsGraphControl.HighlightPaintManager.RemoveHighlight(portParameter.Key);
                }
            }

            // Die existierenden Label ausblenden.
            foreach (ILabel label in node.Labels)
            {
                TwoStylesLabelTag tag = label.Tag as TwoStylesLabelTag;
                if (tag != null)
                {
                    tag.LabelIsVisible = false;
                }
            }

            // The dictionary is emptied only after the restore, so the next OpenNode starts from
            // the ports' current original positions.
            connectedPorts.Clear();

            ItsGraphControl.UpdateContentRect();
        }

        /// <summary>
        /// Öffnet oder schließt den Knoten automatisch
        /// </summary>
        /// <param name="nodeOrPort">Das Element, für welches der Knoten gesucht wird.</param>
        /// <param name="withConnectedPorts">Optionaler Parameter, ob auch die Ports mit angezeigt werden sollen.</param>
        public void AutomaticOpenCloseNode(IElement nodeOrPort, bool withConnectedPorts = true)
        {
            // The flag is stored in a field that OpenNode reads. It also stays in effect for later
            // openings through the command until it is set again.
            this.withConnectedPorts = withConnectedPorts;

            // Resolves the target node: the element itself if it is a ConfiguredNode, otherwise
            // the node returned by GetNode when the element has a parent.
            ConfiguredNode parentNode = nodeOrPort.Parent != null ? nodeOrPort.GetNode() as ConfiguredNode : null;
            ConfiguredNode node = nodeOrPort as ConfiguredNode ?? parentNode;

            if (node == null)
            {
                return;
            }
            IModelItem item = null;
            if (GetElementFromGraph(node, ref item))
            {
                TwoStylesTag tag = item.Tag as TwoStylesTag;
                if (tag == null)
                {
                    return;
                }
                // Toggles the node, so a node that is already open is closed by this call.
                OpenCloseNode(tag);
            }
        }

        /// <summary>
        /// Öffnet den Knoten automatisch
        /// </summary>
        /// <param name="nodeOrPort">Das Element, für welches der Knoten gesucht wird.</param>
        /// <param name="withConnectedPorts">Optionaler Parameter, ob auch die Ports mit angezeigt werden sollen.</param>
        public void AutomaticOpenNode(IElement nodeOrPort, bool withConnectedPorts = true)
        {
            // Stored for OpenNode, as in AutomaticOpenCloseNode.
            this.withConnectedPorts = withConnectedPorts;

            ConfiguredNode parentNode = nodeOrPort.Parent != null ? nodeOrPort.GetNode() as ConfiguredNode : null;
            ConfiguredNode node = nodeOrPort as ConfiguredNode ?? parentNode;

            if (node == null)
            {
                return;
            }

            IModelItem item = null;
            if (GetElementFromGraph(node, ref item))
            {
                TwoStylesTag tag = item.Tag as TwoStylesTag;
                if (tag == null)
                {
                    return;
                }

                // Unlike AutomaticOpenCloseNode, this never closes this node: an already open node
                // is left as it is. Another open node is closed first, as in OpenCloseNode.
                if (theOpenNode != null && theOpenNode != tag)
                {
                    CloseNode(theOpenNode);
                }
                if (tag.DetailStyleActive == false)
                {
                    OpenNode(tag);
                }
            }
        }

        public bool IsOpenNode(INode node)
        {
            // Compares by reference against the tag of the node opened through OpenNode.
            return node.Tag == theOpenNode;
        }

        public void CloseTheOpenNode()
        {
            if (theOpenNode != null)
            {
                // Goes through OpenCloseNode. Because the open node's DetailStyleActive is true,
                // that call closes it.
                OpenCloseNode(theOpenNode);
            }
        }

        private void OpenNode(TwoStylesTag nodeTag)
        {
            // In der Variable die letzte Node übergeben.
            theOpenNode = nodeTag;
            INode node = NodeTagOwnerMapping[nodeTag];
            if (node == null)
            {
                // das sollte hier eigentlich nicht vorkommen daher auch nicht über MethodResult prüfen.
                return;
            }
            
            #region Verbundene Port's anzeigen

            // Every open scans all configured links of the model when connected ports are
            // requested.
            if (withConnectedPorts)
            {
                MethodResult mr = MethodResult.OK;
                // Alle konfigurierten Links des Graphen durchgehen...
                foreach (IElement configuredLink in Statics.ItsIModel.GetConfiguredLinks(ref mr))
                {
                    // Links of type MonitoredLink are skipped.
                    if (configuredLink.ElementType != "MonitoredLink")
                    {
                        // An endpoint counts only if its port is in this graph and belongs to the
                        // opened node. Ownership is checked by comparing the address strings of
                        // the tag's element and the port's node.
                        Port fromPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>((configuredLink.ElementAddress as LinkAddress).FirstEndPoint);
                        IModelItem fromPortItem = null;
                        if (fromPort != null && GetElementFromGraph(fromPort, ref fromPortItem) && nodeTag.ItsElement.ElementAddress.ToString() == fromPort.GetNode().ElementAddress.ToString())
                        {
                            // Highlight-Implementation auf den funktionalen Ports des Portmanager ersetzen.
                            TwoStylesPortTag tag = fromPortItem.Tag as TwoStylesPortTag;
                            // Ports with ForceActionAllowed keep their existing highlight
                            // implementation; all others get PortHighlightInstaller.
                            if (tag == null || !tag.ForceActionAllowed)
                            {
                                ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(fromPortItem as IPort, new PortHighlightInstaller());
                            }

                            ItsGraphControl.HighlightPaintManager.AddHighlight(fromPortItem);
                            // The location parameter is saved only the first time a port is seen.
                            // If the port lies on several links, its original parameter is not
                            // overwritten.
                            if (!connectedPorts.ContainsKey(fromPortItem as IPort))
                                connectedPorts.Add(fromPortItem as IPort, (fromPortItem as IPort).LocationModelParameter);
                        }

                        Port toPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>((configuredLink.ElementAddress as LinkAddress).SecondEndPoint);
                        IModelItem toPortItem = null;
                        // Same checks and saving for the second endpoint of the link.
                        if (toPort != null && GetElementFromGraph(toPort, ref toPortItem) && nodeTag.ItsElement.ElementAddress.ToString() == toPort.GetNode().ElementAddress.ToString())
                        {
                            // Highlight-Implementation auf den funktionalen Ports des Portmanager ersetzen.
                            TwoStylesPortTag tag = toPortItem.Tag as TwoStylesPortTag;
                            if (tag == null || !tag.ForceActionAllowed)
                            {
                                ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(toPortItem as IPort, new PortHighlightInstaller());
                            }

                            ItsGraphControl.HighlightPaintManager.AddHighlight(toPortItem);
                            if (!connectedPorts.ContainsKey(toPortItem as IPort))
                                connectedPorts.Add(toPortItem as IPort, (toPortItem as IPort).LocationModelParameter);
                        }
                    }
                }
            }
            #endregion

            #region Node anzeigen

            // The L3 card slots are read again on every open, before the detail style is applied.
            nodeTag.DetailStyle.L3CardSlots = nodeTag.ItsElement.GetL3CardSlots();
            nodeTag.DetailStyleActive = true;
            // The node is enlarged to the detail size around its current center, in the same way
            // as the reverse step in CloseNode.
            RectD newBounds = new RectD(new PointD(node.Layout.GetCenter().X - nodeTag.DetailStyle.NodeSize.Width / 2, node.Layout.GetCenter().Y - nodeTag.DetailStyle.NodeSize.Height / 2), nodeTag.DetailStyle.NodeSize);

            ItsGraphVM.SetBounds(node, newBounds);
            ItsGraphVM.SetStyle(node, nodeTag.DetailStyle.ItsStyle);

            foreach (IPort port in node.Ports)
            {
                TwoStylesPortTag portTag = port.Tag as TwoStylesPortTag;
                if (portTag != null)
                {
                    portTag.CropEdgeOnPort = true;
                    portTag.PortIsVisible = true;
                    // Each port is placed with a NodeScaledPortLocationModel parameter built from
                    // its stored relative point, so its position is relative to the node's new
                    // bounds.
                    ItsGraphVM.SetLocationModelParameter(port, NodeScaledPortLocationModel.Instance.CreateScaledParameter(portTag.RelativePointInDetailStyle));
                    ItsGraphVM.SetStyle(port, portTag.DetailPortStyle);
                }
            }

            // This runs after the port loop, so connected ports lose ActionAllowed even if it was
            // set earlier, unless ForceActionAllowed is set.
            foreach (KeyValuePair<IPort, IPortLocationModelParameter> portParameter in connectedPorts)
            {
                TwoStylesPortTag tag = portParameter.Key.Tag as TwoStylesPortTag;
                if ( tag != null && tag.ForceActionAllowed == false )
                {
                    tag.ActionAllowed = false;
                }
            }

            foreach (ILabel label in node.Labels)
            {
                TwoStylesLabelTag tag = label.Tag as TwoStylesLabelTag;
                if (tag != null)
                {
                    tag.LabelIsVisible = true;
                }
            }

            // The control is null-checked here, unlike in CloseNode and ShowCard.
            if (ItsGraphControl != null)
            {
                ItsGraphControl.InvalidateVisual();
                ItsGraphControl.UpdateContentRect();
            }

            #endregion
        }
        
        private void ConfigureFePort(IElement port, TwoStylesTag cardTag)
        {
            IModelItem portItem = null;
            if (GetElementFromGraph(port, ref portItem) == false)
            {
                return;
            }
            TwoStylesPortTag tag = portItem.Tag as TwoStylesPortTag;
            if (tag == null)
            {
                return;
            }
            // The front-port style is set before the position check, so a port without a detail
            // position still gets it but is not marked selected.
            tag.DetailPortStyle = new BaseSquarePortStyle(20, Brushes.GreenYellow, true);

            double x = 0.0;
            double y = 0.0;
            if (cardTag.DetailStyle.XYParamForPortLocationModel(port, ref x, ref y) == false)
            {
                return;
            }
            tag.RelativePointInDetailStyle = new PointD(x, y);
            // Only front ports with a known detail position are marked as selected.
            tag.PortIsSelected = true;
        }

        public void ShowCard(TwoStylesTag cardTag, PointD offset)
        {
            // Applies the detail style like OpenNode but moves it by an offset. It does not set
            // theOpenNode and does not handle connected ports, so CloseNode is not triggered by a
            // later OpenCloseNode.
            INode node = NodeTagOwnerMapping[cardTag];
            if (node == null)
            {
                return;
            }

            cardTag.DetailStyleActive = true;
            // Example: center (100,50), detail size 200x100 and offset (10,0) give a top-left
            // corner of (10,0).
            RectD newBounds = new RectD(new PointD(node.Layout.GetCenter().X - cardTag.DetailStyle.NodeSize.Width / 2 + offset.X, node.Layout.GetCenter().Y - cardTag.DetailStyle.NodeSize.Height / 2 + offset.Y), cardTag.DetailStyle.NodeSize);

            ItsGraphVM.SetBounds(node, newBounds);
            ItsGraphVM.SetStyle(node, cardTag.DetailStyle.ItsStyle);

            foreach (IPort port in node.Ports)
            {
                TwoStylesPortTag tag = port.Tag as TwoStylesPortTag;
                if (tag != null)
                {
                    tag.CropEdgeOnPort = true;
                    tag.PortIsVisible = true;
                    // Ports are placed and styled exactly as in OpenNode.
                    ItsGraphVM.SetLocationModelParameter(port, NodeScaledPortLocationModel.Instance.CreateScaledParameter(tag.RelativePointInDetailStyle));
                    ItsGraphVM.SetStyle(port, tag.DetailPortStyle);
                }
            }

            foreach (ILabel label in node.Labels)
            {
                TwoStylesLabelTag tag = label.Tag as TwoStylesLabelTag;
                if (tag != null)
                {
                    tag.LabelIsVisible = true;
                }
            }

            ItsGraphControl.InvalidateVisual();
            ItsGraphControl.UpdateContentRect();
        }

        #endregion

    }
}
