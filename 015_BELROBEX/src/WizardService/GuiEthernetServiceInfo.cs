/*
 * Draws an Ethernet service into the wizard graph and supplies its port details. RetrieveGraph
 * resets the graph, stores the view model and an Ethernet data handler built from the wizard data,
 * then creates the graph. The drawing overrides read those two members, so they depend on
 * RetrieveGraph having run first. Selected ports are resolved from their addresses through the
 * model. Each becomes a node tag showing its VLAN or a "PORT" caption, an owner icon for E-Tree
 * root ports, and a per-card label listing its front-end ports. RetrievePortInfo and
 * GetEthernetServiceVlanId work from wizard or service data alone and never touch the graph.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Gui.WizardService;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;

using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Geometry.Utilities;
using yWorks.yFiles.UI.GraphBuilding;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.PortLocationModels;

namespace BELROBEX.WizardService
{
    public class GuiEthernetServiceInfo : GuiServiceInfo
    {
        /// <summary>
        /// Label placements built once in the constructor. Each can hold several candidate
        /// positions, and the drawing code uses only their default parameter.
        /// </summary>
        private readonly GenericLabelModel iconGenericLabelModel;
        private readonly GenericLabelModel l3PortsGenericLabelModel;
        private readonly GenericLabelModel l3PortsinRingGenericLabelModel;
        private readonly GenericLabelModel l3PortsForExtentsionCardLabelModel;

        /// <summary>
        /// Icons sit 30 or 60 units above the node, L3 port lists 70 or 100 above, ring layouts 10
        /// above, and extension-card lists 10, 40 or 70 below.
        /// </summary>
        public GuiEthernetServiceInfo()
        {
            ExteriorLabelModel iconExteriorLabelModel = new ExteriorLabelModel { Insets = new InsetsD(30) };
            ExteriorLabelModel iconExteriorLabelModel2 = new ExteriorLabelModel { Insets = new InsetsD(60) };
            iconGenericLabelModel = new GenericLabelModel(iconExteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.North));
            iconGenericLabelModel.AddParameter(iconExteriorLabelModel2.CreateParameter(ExteriorLabelModel.Position.North));

            ExteriorLabelModel l3ExteriorLabelModel = new ExteriorLabelModel { Insets = new InsetsD(70) };
            ExteriorLabelModel l3ExteriorLabelModel2 = new ExteriorLabelModel { Insets = new InsetsD(100) };
            l3PortsGenericLabelModel = new GenericLabelModel(l3ExteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.North));
            l3PortsGenericLabelModel.AddParameter(l3ExteriorLabelModel2.CreateParameter(ExteriorLabelModel.Position.North));

            ExteriorLabelModel ringExteriorLabelModel = new ExteriorLabelModel { Insets = new InsetsD(10) };
            l3PortsinRingGenericLabelModel = new GenericLabelModel(ringExteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.North));

            ExteriorLabelModel extensionCardExteriorLabelModel = new ExteriorLabelModel { Insets = new InsetsD(10) };
            ExteriorLabelModel extensionCardExteriorLabelModel2 = new ExteriorLabelModel { Insets = new InsetsD(40) };
            ExteriorLabelModel extensionCardExteriorLabelModel3 = new ExteriorLabelModel { Insets = new InsetsD(70) };
            l3PortsForExtentsionCardLabelModel = new GenericLabelModel(extensionCardExteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.South));
            l3PortsForExtentsionCardLabelModel.AddParameter(extensionCardExteriorLabelModel2.CreateParameter(ExteriorLabelModel.Position.South));
            l3PortsForExtentsionCardLabelModel.AddParameter(extensionCardExteriorLabelModel3.CreateParameter(ExteriorLabelModel.Position.South));
        }

        /// <summary>
        /// Both members are set before CreateGraph, so whatever it draws sees this wizard data
        /// rather than a previous one.
        /// </summary>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            InitGraph();
            GraphBaseVM = graphBaseVm;
            ServiceDataHandler = new DatahandlerServiceWizardEthernet(wizardData);
            CreateGraph();
        }

        /// <summary>
        /// Does nothing unless the handler is an Ethernet handler. It adds each distinct node
        /// owning a selected port to the graph. Each parent card of a selected port is then added
        /// with the first selected port found on it as the tag element, at layer 4.
        /// </summary>
        protected override void DrawLocalService()
        {
            DatahandlerServiceWizardEthernet ethernetServiceWizardData = ServiceDataHandler as DatahandlerServiceWizardEthernet;
            if (ethernetServiceWizardData == null) return;

            List<IElement> cards = new List<IElement>();
            Dictionary<IElement, IElement> extensions = new Dictionary<IElement, IElement>();
            foreach (var port in ethernetServiceWizardData.SelectedPorts)
            {
                Port selectedPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);
                IElement localCard = selectedPort?.GetNode();
                if (localCard != null && !cards.Contains(localCard))
                {
                    cards.Add(localCard);
                }

                // ContainsKey keeps the first port seen per card, so a card with ports P1 and P2
                // selected is tagged with P1.
                ConfiguredCard extensionCard = selectedPort?.Parent as ConfiguredCard;
                if (extensionCard != null && !extensions.ContainsKey(extensionCard))
                {
                    extensions.Add(extensionCard, selectedPort);
                }
            }
            // Nodes are added before the card entries.
            foreach (IElement cardElement in cards)
            {
                GraphBaseVM.GraphAddElement(cardElement);
            }

            foreach (KeyValuePair<IElement, IElement> extension in extensions)
            {
                CardAsNodeTag cardTagInfo = new CardAsNodeTag(CardAsNodeStyle, false) { ItsElement = extension.Value, IhlLayer = 4 };
                AddSelectedPort(extension.Key, cardTagInfo);
            }
        }

        /// <summary>
        /// Returns before calling the base method when the handler is not an Ethernet handler.
        /// Otherwise it runs the base port drawing, then the L3 card labels. After that it sets
        /// captions and icons on the port nodes the graph already contains; ports not found in the
        /// graph are skipped.
        /// </summary>
        protected override void AddSelectedPorts()
        {
            DatahandlerServiceWizardEthernet ethernetServiceWizardData = ServiceDataHandler as DatahandlerServiceWizardEthernet;
            if (ethernetServiceWizardData == null) return;

            base.AddSelectedPorts();
            AddL3SelectedPorts();

            if (GraphBaseVM == null) return;

            foreach (var portAddress in ServiceDataHandler.SelectedPorts)
            {
                Port selectedPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                if (selectedPort != null)
                {
                    IModelItem portNode = null;
                    if (GraphBaseVM.GetElementFromGraph(selectedPort, ref portNode))
                    {
                        PortAsNodeTag tag = portNode.Tag as PortAsNodeTag;
                        if (tag != null)
                        {
                            // In VLAN mode the caption is the translated "VLAN" followed by the
                            // VLAN of the port's node; otherwise it is the translated "PORT".
                            if (ethernetServiceWizardData.VlanBased)
                            {
                                tag.ExtraInfo = $"{GuiRD.GuiTranslation.Translate("VLAN", GuiRD.ModuleType.MainApp)} {ethernetServiceWizardData.GetNodeVlan(selectedPort.ElementAddress.NodeAddress)}";
                            }
                            else
                            {
                                tag.ExtraInfo = GuiRD.GuiTranslation.Translate("PORT", GuiRD.ModuleType.MainApp);
                            }
                            DatahandlerServiceWizardEthernet dh = ServiceDataHandler as DatahandlerServiceWizardEthernet;
                            // The owner icon is added only when E-Tree is enabled and the port has
                            // a mode entry equal to Root; other modes and missing entries get no
                            // icon.
                            if (dh != null && dh.ETreeEnabled && dh.PortsETreeModes.TryGetValue(selectedPort.ElementAddress, out PortETreeMode eTreeMode))
                            {
                                if (eTreeMode == PortETreeMode.Root)
                                {
                                    MyIconLabelStyle ownerIconStyle = new MyIconLabelStyle(MyIcons.OwnerIcon(), iconGenericLabelModel.CreateDefaultParameter(), "");
                                    GraphBaseVM.GraphAddIcon(selectedPort, ownerIconStyle);
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Groups selected front-end ports by their switch card and labels each card's graph node
        /// with the sorted port names. A switch card with only non-front-end ports still gets an
        /// entry. Its list stays empty, so no label is drawn for it.
        /// </summary>
        private void AddL3SelectedPorts()
        {
            Dictionary<ConfiguredCard, List<Port>> nodeFEPorts = new Dictionary<ConfiguredCard, List<Port>>();
            List<ConfiguredCard> extensionCards = new List<ConfiguredCard>();

            foreach (var portAddress in ServiceDataHandler.SelectedPorts)
            {
                Port selectedPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                if (selectedPort != null)
                {
                    ConfiguredCard card = selectedPort.Parent as ConfiguredCard;
                    if (card != null && card is ISwitchCard)
                    {
                        if (!nodeFEPorts.ContainsKey(card))
                        {
                            nodeFEPorts.Add(card, new List<Port>());
                        }

                        // If FrontEnd Port:
                        if (selectedPort.IsFrontEndPort())
                        {
                            nodeFEPorts[card].Add(selectedPort);
                        }
                    }
                    // Extension child cards are only remembered here to pick their label style;
                    // they are labelled only if they are also switch cards.
                    if (card is IExtensionChildCard && !extensionCards.Contains(card))
                    {
                        extensionCards.Add(card);
                    }
                }
            }
            // L3 Ports in a Card
            foreach (var card in nodeFEPorts)
            {
                IModelItem cardInGraph = null;
                // If the card itself is not in the graph, an extension child card falls back to
                // its extension parent's node.
                if (GraphBaseVM.GetElementFromGraph(card.Key, ref cardInGraph) || (card.Key is IExtensionChildCard && GraphBaseVM.GetElementFromGraph((card.Key as IExtensionChildCard).GetExtensionParent(), ref cardInGraph)))
                {
                    string cardPorts = string.Empty;
                    List<Port> sortPorts = card.Value;
                    // Sorting changes the dictionary's list in place, which is used only here.
                    sortPorts.Sort(Statics.ElementNameCompare);
                    // Names are joined with " / " and a line break follows every fourth name,
                    // which resets the counter, so A..E gives "A / B / C / D\r\nE". Exactly four
                    // names leave a trailing break.
                    int shortNameCount = 0;
                    foreach (Port port in sortPorts)
                    {
                        if (shortNameCount > 0)
                        {
                            cardPorts += " / ";
                        }
                        cardPorts += port.GetShortName();
                        shortNameCount++;
                        if (shortNameCount > 3)
                        {
                            cardPorts += "\r\n";
                            shortNameCount = 0;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(cardPorts))
                    {
                        ILabelStyle l3PortsStyle = MyStyles.PortConnectedLabelStyle();
                        // Ring layouts put the list 10 units above the node; otherwise 70 above is
                        // used.
                        ILabelModelParameter labelModelParameter = RingLayout ? l3PortsinRingGenericLabelModel.CreateDefaultParameter() : l3PortsGenericLabelModel.CreateDefaultParameter();
                        // Extension cards override both choices with the south placement and a
                        // khaki connector-style label in 10-point Arial.
                        if (extensionCards.Contains(card.Key))
                        {
                            labelModelParameter = l3PortsForExtentsionCardLabelModel.CreateDefaultParameter();
                            l3PortsStyle = new MyConnectorLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, System.Windows.Media.Brushes.Black), System.Windows.Media.Brushes.Khaki, NodeScaledPortLocationModel.NodeBottomRightAnchored, NodeScaledPortLocationModel.NodeTopLeftAnchored);
                        }
                        GraphBaseVM.ItsGraphVM.AddLabel(cardInGraph as INode, labelModelParameter, l3PortsStyle, cardPorts);
                    }
                }
            }
        }



        /// <summary>
        /// Builds a port-to-tag map from the service element's own data handler, not
        /// ServiceDataHandler. A non-Service element, a non-Ethernet handler or null selected ports
        /// yield an empty map, and addresses that resolve to no port are skipped.
        /// </summary>
        public override Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, bool addInfo = false)
        {
            Dictionary<Port, NetworkNodeTag> portInfos = new Dictionary<Port, NetworkNodeTag>();
            Service selectedService = serviceElement as Service;
            if (selectedService == null)
            {
                return portInfos;
            }

            DatahandlerServiceWizardEthernet ethernetServiceWizardData = selectedService.GetDatahandler(false) as DatahandlerServiceWizardEthernet;
            if (ethernetServiceWizardData?.SelectedPorts == null)
            {
                return portInfos;
            }

            foreach (var portAddress in ethernetServiceWizardData.SelectedPorts)
            {
                Port selectedPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                if (selectedPort != null)
                {
                    // Back-end ports are represented as card nodes; all other ports get a port tag
                    // at layer 4 with the same VLAN or "PORT" caption that AddSelectedPorts sets.
                    if (selectedPort.IsBackEndPort())
                    {
                        CardAsNodeTag cardTagInfo = new CardAsNodeTag(CardAsNodeStyle, false) { ItsElement = selectedPort };
                        portInfos.Add(selectedPort, cardTagInfo);
                    }
                    else
                    {
                        PortAsNodeTag portTagInfo = new PortAsNodeTag(ExtendedPortAsNodeStyle, false);
                        if (ethernetServiceWizardData.VlanBased)
                        {
                            // The VLAN is looked up by the selected address's node address rather
                            // than the resolved port's.
                            portTagInfo.ExtraInfo = $"{GuiRD.GuiTranslation.Translate("VLAN", GuiRD.ModuleType.MainApp)} {ethernetServiceWizardData.GetNodeVlan(portAddress.NodeAddress)}";
                        }
                        else
                        {
                            portTagInfo.ExtraInfo = GuiRD.GuiTranslation.Translate("PORT", GuiRD.ModuleType.MainApp);
                        }
                        portTagInfo.ItsElement = selectedPort;
                        portTagInfo.IhlLayer = 4;
                        portInfos.Add(selectedPort, portTagInfo);
                    }
                }
            }
            return portInfos;
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new EthernetServicePropertiesControlVM(data, GraphBaseVM, true);
        }


        /// <summary>
        /// Builds a fresh handler from the given wizard data, so the result does not depend on this
        /// instance's state.
        /// </summary>
        public override int GetEthernetServiceVlanId(WCFWizardData wizardData)
        {
            DatahandlerServiceWizardEthernet ethernetServiceDatahandler = new DatahandlerServiceWizardEthernet(wizardData);
            if (!ethernetServiceDatahandler.VlanBased)
            {
                // -1 marks a service that is not VLAN-based; VLAN-based services return the
                // handler's DefaultVlan.
                return -1;
            }
            return ethernetServiceDatahandler.DefaultVlan;
        }
    }
}
