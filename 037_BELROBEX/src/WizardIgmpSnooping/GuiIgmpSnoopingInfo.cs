/*
 * Builds and decorates an IGMP snooping view on top of the graph of the selected VLAN service. It
 * works in two modes: wizard mode, which shows the configured settings, and monitoring mode, which
 * shows live router and blocked ports. Both entry points store the graph view model and a data
 * handler, then call RetrieveServiceGraph. That method sets up the layout, builds row tags from
 * the wizard data, registers the before-layout and after-layout commands, and hands the actual
 * drawing to the service wizard info. During layout, ActionBeforeLayout removes disabled cards,
 * and ActionAfterLayout applies labels, enabled styles and port markings. In monitoring mode,
 * SetGraphProperties builds lookup tables and subscribes to per-card port-list properties, whose
 * change handlers recolor ports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;
using BELROBEX.Gui.WizardIgmpSnooping;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace BELROBEX.WizardIgmpSnooping
{
    /// <summary>
    /// Implements IViewModelUpdate only to be passed to SubscribeElements; the isMonitoring field
    /// decides whether the wizard-only label and port visuals are applied.
    /// </summary>
    public class GuiIgmpSnoopingInfo : ProtocolWizardToMiniAppInfo, IViewModelUpdate
    {
        /// <summary>
        /// For each card, the 1-based hardware port numbers whose flag is '1' in the card's router
        /// port list property; the list is emptied and refilled on every change event.
        /// </summary>
        private readonly Dictionary<IElement, List<int>> rtrPortsTable;
        /// <summary>
        /// Same as rtrPortsTable but for the blocked port list; each change handler reads the other
        /// table so it does not clear a port the other list still marks.
        /// </summary>
        private readonly Dictionary<IElement, List<int>> blkRtrPortsTable;
        /// <summary>
        /// Holds the one label added to each card node, so SetCardLabel can remove the old label
        /// before adding a new one and Dictionary.Add never meets a duplicate key.
        /// </summary>
        private readonly Dictionary<IElement, ILabel> cardLabelViews = new Dictionary<IElement, ILabel>();
        /// <summary>
        /// Monitoring only: maps each owning card to the ports reported for it; the change handlers
        /// ignore any card that is not a key here.
        /// </summary>
        private Dictionary<IElement, List<IElement>> cardPortsTable;
        /// <summary>
        /// Monitoring only: maps a port address to its hardware number, which is the 1-based
        /// position of that port's flag in the port-list strings.
        /// </summary>
        private Dictionary<Address, int> portHardwareNumberTable;
        /// <summary>
        /// Monitoring only: maps a port address to its static router port flag, which chooses Green
        /// or Orange for a port in the router list.
        /// </summary>
        private Dictionary<Address, bool> configuredRouterPortTable;

        /// <summary>
        /// Card labels are placed outside the node on its south side, with zero insets so they sit
        /// directly under it.
        /// </summary>
        private GenericLabelModel myNodeLabelModel;
        /// <summary>
        /// Holds both the router and the blocked port list properties of every card, so they can be
        /// processed, subscribed and unsubscribed together.
        /// </summary>
        private ElementPropertyList routerPortList;
        /// <summary>
        /// Keeps the router port property of each card so its handler can be detached in
        /// RemoveGraphEvents; only the first property registered for a card is kept.
        /// </summary>
        private Dictionary<IElement, IPropertyGui> routerPortProps;
        private Dictionary<IElement, IPropertyGui> blockedPortProps;

        protected IgmpSnoopingWizardDataHandler IgmpDataHandler { get; set; }
        protected IgmpSnoopingMonitoringDataHandler IgmpSnoopingMonitor { get; set; }
        /// <summary>
        /// Filled by CreateRowTags with one entry per configured card found for the wizard's card
        /// addresses.
        /// </summary>
        public Dictionary<IElement, IgmpSnoopingNodeRowTag> NodeRowTagDict { get; private set; }
        /// <summary>
        /// Keyed by each Port and also by each port's grandparent element, which gets a row tag
        /// built only from that element.
        /// </summary>
        public Dictionary<IElement, IgmpSnoopingPortRowTag> PortRowTagDict { get; private set; }
        /// <summary>
        /// When true, ActionBeforeLayout keeps disabled cards in the graph, and
        /// ActionAfterLayoutForProtocol styles them as disabled instead of skipping them.
        /// </summary>
        public bool EnableDisbleCards { get; set; }
        public ICommand ActionBeforeLayoutCommand
        {
            get
            {
                // Created on first access and then cached, so every retrieval gives the layout the
                // same command instance.
                return actionBeforeLayoutCommand ?? (actionBeforeLayoutCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(
                           param => { ActionBeforeLayout(param); }));
            }
        }
        public ICommand ActionAfterLayoutCommand
        {
            get
            {
                return actionAfterLayoutCommand ?? (actionAfterLayoutCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(
                           param => { ActionAfterLayout(param); }));
            }
        }

        /// <summary>
        /// Creates the label model and the empty tables; the monitoring tables are created later,
        /// on first use in SetGraphProperties.
        /// </summary>
        public GuiIgmpSnoopingInfo()
        {
            ExteriorLabelModel labelModel = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(0) };
            myNodeLabelModel = new GenericLabelModel(labelModel.CreateParameter(ExteriorLabelModel.Position.South));

            NodeRowTagDict = new Dictionary<IElement, IgmpSnoopingNodeRowTag>();
            PortRowTagDict = new Dictionary<IElement, IgmpSnoopingPortRowTag>();

            // Turns on card labels in wizard mode; ActionAfterLayoutForProtocol checks this before
            // calling SetCardLabel.
            AddExtraLabels = true;

            routerPortList = new ElementPropertyList();
            rtrPortsTable = new Dictionary<IElement, List<int>>();
            blkRtrPortsTable = new Dictionary<IElement, List<int>>();
            routerPortProps = new Dictionary<IElement, IPropertyGui>();
            blockedPortProps = new Dictionary<IElement, IPropertyGui>();
        }

        /// <summary>
        /// Wizard mode entry point: sets up the service graph from the wizard data and fills the
        /// legend with the symbols that SetPortVisual and the card labels use.
        /// </summary>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            GraphBaseVM = graphBaseVm;
            IgmpDataHandler = new IgmpSnoopingWizardDataHandler(wizardData as IgmpSnoopingWizardData);
            // Must be false before layout runs, because SetCardLabel and the wizard SetPortVisual
            // return early while monitoring.
            isMonitoring = false;
            RetrieveServiceGraph();

            // The legend is cleared first so that calling this again does not add the items twice.
            GraphBaseVM.LegendListExtended.Clear();
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpSnoopingWizardBlockedPort", ModuleType.Wizard), Brushes.Red));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpSnoopingWizardStaticRouterPort", ModuleType.Wizard), Brushes.Orange));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("x", GuiTranslation.Translate("IgmpSnoopingWizardRouterPortLearningDisabled", ModuleType.Wizard), Brushes.Red));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("[F]", GuiTranslation.Translate("IgmpSnoopingLeaveModeIsFast", ModuleType.Wizard), null));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("[N]", GuiTranslation.Translate("IgmpSnoopingLeaveModeIsNormal", ModuleType.Wizard), null));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("[0]", GuiTranslation.Translate("IgmpSnoopingWizardReportProcess", ModuleType.Wizard), null));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("[1]", GuiTranslation.Translate("IgmpSnoopingWizardReportFwd", ModuleType.Wizard), null));
            GraphBaseVM.LegendExtendedVisible = true;

            stopwatch.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "RetrieveGraph IgmpSnooping finished (time in method: {0})", stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Monitoring entry point: draws the same service graph, then connects the live port-list
        /// properties through SetGraphProperties.
        /// </summary>
        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            GraphBaseVM = graphBaseVm;
            IgmpDataHandler = new IgmpSnoopingWizardDataHandler(wizardData as IgmpSnoopingWizardData);
            IgmpSnoopingMonitor = new IgmpSnoopingMonitoringDataHandler(monitoringData as IgmpSnoopingMonitoringData);
            isMonitoring = true;
            RetrieveServiceGraph();
            // Runs after RetrieveServiceGraph so the graph view model is set when the subscribed
            // properties start raising change events.
            SetGraphProperties();

            GraphBaseVM.LegendListExtended.Clear();
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpSnoopingMonitorBlockedPort", ModuleType.Wizard), Brushes.Red));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpSnoopingMonitorStaticRouterPort", ModuleType.Wizard), Brushes.Orange));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpSnoopingMonitorDynamicRouterPort", ModuleType.Wizard), Brushes.Green));
            GraphBaseVM.LegendExtendedVisible = true;
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            // Wizard data is passed through to the properties control with its second argument set
            // to true.
            return new IgmpSnoopingPropertiesControlVM(data, true);
        }

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            // The cast throws InvalidCastException if data is not IgmpSnoopingMonitoringData; the
            // element argument is not used.
            return new IgmpSnoopingMonitor((IgmpSnoopingMonitoringData)data);
        }

        public override ICommand ConfigProtocolTypeCommand
        {
            get
            {
                // A new command is built on every read; its can-execute is always true.
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => { ShowConfigProtocolType(); }, () => true);
            }
        }

        /// <summary>
        /// Detaches the handlers that SetGraphProperties attached and unsubscribes this instance
        /// from the property list.
        /// </summary>
        public override void RemoveGraphEvents()
        {
            routerPortList.UnSubscribeElements(this);
            foreach (KeyValuePair<IElement, IPropertyGui> pair in blockedPortProps)
            {
                blockedPortProps[pair.Key].GuiBaseContent.PropertyChanged -= BlockedPortProp_PropertyChanged;
            }

            foreach (KeyValuePair<IElement, IPropertyGui> pair in routerPortProps)
            {
                routerPortProps[pair.Key].GuiBaseContent.PropertyChanged -= RouterPortProp_PropertyChanged;
            }
        }

        /// <summary>
        /// The IViewModelUpdate callbacks below have empty bodies, so these notifications have no
        /// effect here.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
        }

        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
        }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
        }

        public void ElementUpdated(IElement element)
        {
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        public void Subscribe()
        {
        }

        public void UnSubscribe()
        {
        }

        /// <summary>
        /// Acts only on ConfiguredCard elements; it removes the label both from the graph and from
        /// cardLabelViews, so the two stay in step.
        /// </summary>
        public void ClearCardLabel(IElement element)
        {
            ConfiguredCard configCard = element as ConfiguredCard;
            if (configCard == null)
            {
                return;
            }

            if (cardLabelViews.ContainsKey(configCard))
            {
                GraphBaseVM.ItsGraphVM.Remove(cardLabelViews[configCard]);
                cardLabelViews.Remove(configCard);
            }
        }

        /// <summary>
        /// Wizard mode only: replaces the card's label with an empty-text label whose tag carries
        /// the style and the row tag used to render it; it returns if the card has no node in the
        /// graph.
        /// </summary>
        public void SetCardLabel(IElement element, IgmpSnoopingNodeRowTag rowTag)
        {
            if (isMonitoring)
            {
                return;
            }

            ClearCardLabel(element);

            IModelItem modelItem = null;
            if (!GraphBaseVM.GetElementFromGraph(element, ref modelItem))
            {
                return;
            }

            INode node = modelItem as INode;
            if (node == null)
            {
                return;
            }

            ILabelStyle myBaseControlStyle = new MyBaseControlLabelStyle();
            ILabel label = GraphBaseVM.ItsGraphVM.AddLabel(node,
                                                           myNodeLabelModel.CreateDefaultParameter(),
                                                           myBaseControlStyle,
                                                           string.Empty,
                                                           new BaseControlLabelTag(myBaseControlStyle, rowTag));
            // This Add is safe from duplicate keys only because ClearCardLabel removed any earlier
            // entry for the same card.
            cardLabelViews.Add(element, label);
        }

        /// <summary>
        /// Wizard mode: turns port flags into a marking in priority order. Blocked with learning
        /// disabled gives RedWithCross, blocked alone gives Cross, a static router port gives
        /// Green, learning disabled alone gives Red, and anything else gives None.
        /// </summary>
        public void SetPortVisual(IElement element, IgmpSnoopingPortRowTag portRowTag)
        {
            if (isMonitoring)
            {
                return;
            }

            IModelItem modelItem = null;
            if (!GraphBaseVM.GetElementFromGraph(element, ref modelItem))
            {
                return;
            }

            // Graph items without a ProtocolPortTag, such as nodes for grandparent group entries,
            // are skipped.
            ProtocolPortTag protocolPortTag = modelItem.Tag as ProtocolPortTag;
            if (protocolPortTag == null)
            {
                return;
            }

            if (portRowTag.BlockedPort)
            {
                if (portRowTag.RouterPortLearningDisabled)
                {
                    protocolPortTag.SetExtraVisual(ProtocolPortTag.EnumExtraVisual.RedWithCross);
                }
                else
                {
                    protocolPortTag.SetExtraVisual(ProtocolPortTag.EnumExtraVisual.Cross);
                }
            }
            else if (portRowTag.StaticRouterPort)
            {
                protocolPortTag.SetExtraVisual(ProtocolPortTag.EnumExtraVisual.Green);
            }
            else if (portRowTag.RouterPortLearningDisabled)
            {
                protocolPortTag.SetExtraVisual(ProtocolPortTag.EnumExtraVisual.Red);
            }
            else
            {
                protocolPortTag.SetExtraVisual(ProtocolPortTag.EnumExtraVisual.None);
            }

            // Any leave mode other than Normal shows the single character for Fast.
            if (portRowTag.SelectedLeaveMode == IGMPSnoopingLeaveMode.Normal)
            {
                protocolPortTag.OnlyOneChar = GuiTranslation.Translate("IgmpSnoopingWizardOnlyOneCharForNormal", ModuleType.Wizard);
            }
            else
            {
                protocolPortTag.OnlyOneChar = GuiTranslation.Translate("IgmpSnoopingWizardOnlyOneCharForFast", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Applies a card's enabled state in three steps: the port rows, the card node together
        /// with its edge to the parent's owner, and then each port's style and edge.
        /// </summary>
        public void SetCardEnabled(IElement element, bool enabled)
        {
            // The row state is updated even when the card has no graph item, because this loop
            // runs before the graph lookup.
            foreach (KeyValuePair<IElement, IgmpSnoopingPortRowTag> pair in PortRowTagDict)
            {
                Port port = pair.Key as Port;
                if (port != null && port.Parent.GetLoadOwner().Equals(element))
                {
                    pair.Value.RowEnabled = enabled;
                }
            }

            IModelItem nodeModelItem = null;
            if (!GraphBaseVM.GetElementFromGraph(element, ref nodeModelItem))
            {
                return;
            }

            INode node = nodeModelItem as INode;
            if (node == null)
            {
                return;
            }

            NetworkNodeTag nodeTag = node.Tag as NetworkNodeTag;
            if (nodeTag != null)
            {
                nodeTag.NodeEnabledStatus = enabled;
                nodeTag.NodeBorderStatus = enabled ? NetworkNodeTag.EnumNodeStatus.eNormal : NetworkNodeTag.EnumNodeStatus.eNormal;
            }

            // One edge style is chosen here and reused for the card-to-parent edge and for every
            // port edge below.
            IEdgeStyle edgeStyle = enabled ? MyStyles.PortAsNodeEdgeStyle() : MyStyles.PortAsNodeDisabledEdgeStyle();
            IModelItem itemParent = null;
            // Restyles the edge between the card node and the node of its parent's load owner, if
            // both are in the graph.
            if (GraphBaseVM.GetElementFromGraph(element.Parent.GetLoadOwner(), ref itemParent))
            {
                IEdge edge = GraphBaseVM.ItsGraphVM.GetEdge(node, itemParent as INode);
                if (edge != null)
                {
                    GraphBaseVM.ItsGraphVM.SetStyle(edge, edgeStyle);
                }
            }

            // Matches ports to the card the same way as the first loop: by the load owner of the
            // port's parent.
            foreach (KeyValuePair<IElement, IgmpSnoopingPortRowTag> pair in PortRowTagDict)
            {
                Port port = pair.Key as Port;
                if (port != null && port.Parent.GetLoadOwner().Equals(element))
                {
                    IModelItem modelItem = null;
                    if (GraphBaseVM.GetElementFromGraph(port, ref modelItem))
                    {
                        IPort yport = modelItem as IPort;

                        // Disabled cards get the invisible port style, so their ports drop out of
                        // view while the edges show the disabled style.
                        IPortStyle portStyle = enabled ? MyStyles.ProtocolPortStyle() : MyStyles.InvPortStyle();
                        GraphBaseVM.ItsGraphVM.SetStyle(yport, portStyle);
                        // The null-conditional operator handles a model item that is not an IPort;
                        // in that case the edge lookup gets a null owner.
                        IEdge portEdge = GraphBaseVM.ItsGraphVM.GetEdge(yport?.Owner, node);
                        if (portEdge != null)
                        {
                            GraphBaseVM.ItsGraphVM.SetStyle(portEdge, edgeStyle);
                        }

                        // Only ports that are not back-end ports have their owner node's tag
                        // updated.
                        if (!port.IsBackEndPort())
                        {
                            NetworkNodeTag portNodeTag = (yport?.Owner.Tag) as NetworkNodeTag;
                            if (portNodeTag != null)
                            {
                                portNodeTag.NodeEnabledStatus = enabled;
                                portNodeTag.NodeBorderStatus = enabled ? NetworkNodeTag.EnumNodeStatus.eNormal : NetworkNodeTag.EnumNodeStatus.eNormal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the flag first so this action runs once per layout request; when
        /// EnableDisbleCards is set, it changes nothing else.
        /// </summary>
        private void ActionBeforeLayout(object param)
        {
            GraphBaseVM.MyLayout.DoActionBeforeLayout = false;
            if (EnableDisbleCards)
            {
                return;
            }

            // Collects the cards actually removed, so the next loop removes front ports only for
            // those cards.
            List<IElement> disabledCards = new List<IElement>();
            foreach (KeyValuePair<Address, IGMPSnoopingCardProperty> pair in IgmpDataHandler.IGMPSnoopingCards)
            {
                // If card is diabled, it is deleted
                if (!pair.Value.Enabled)
                {
                    ConfiguredCard configuredCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(pair.Key);
                    IModelItem iModelItem = null;
                    if (GraphBaseVM.GetElementFromGraph(configuredCard, ref iModelItem))
                    {
                        GraphBaseVM.ItsGraphVM.Remove(iModelItem as INode);
                        disabledCards.Add(configuredCard);
                    }
                }
            }

            // A front port of a removed card lives on its own owner node, so that node is removed
            // as well; back-end ports are skipped.
            foreach (KeyValuePair<Address, IGMPSnoopingPortProperty> pair in IgmpDataHandler.IGMPSnoopingPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(pair.Key);
                if (port != null && port.IsBackEndPort() == false && disabledCards.Contains(port.Parent.GetLoadOwner()))
                {
                    IModelItem iModelItem = null;
                    if (GraphBaseVM.GetElementFromGraph(port, ref iModelItem))
                    {
                        IPort iport = iModelItem as IPort;
                        if (iport != null)
                        {
                            GraphBaseVM.ItsGraphVM.Remove(iport.Owner);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears its flag so it runs once, applies the IGMP visuals, and then runs the bus layout
        /// only if the current layout supports ILayoutProtocolElement.
        /// </summary>
        private void ActionAfterLayout(object param)
        {
            GraphBaseVM.MyLayout.DoActionAfterLayout = false;
            ActionAfterLayoutForProtocol();
            ILayoutProtocolElement layoutProtocolElement = GraphBaseVM.MyLayout as ILayoutProtocolElement;
            if (layoutProtocolElement == null)
            {
                return;
            }

            layoutProtocolElement.ProtocolBusLayout();
        }

        /// <summary>
        /// The protocol layout is created once per graph view model; on later calls its layouters
        /// are cleared and it is reused.
        /// </summary>
        private void RetrieveServiceGraph()
        {
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }

            // Get data from the wizard
            Service selService = Statics.ItsIModel.ModelGetConfiguredElement<Service>(IgmpDataHandler.SelectedVLAN);
            if (selService == null)
            {
                return;
            }

            // The wizard is found by the runtime type name of the service, so any service subclass
            // needs its own registered wizard.
            GuiWizard guiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(selService.GetType().Name);
            if (guiWizard == null)
            {
                return;
            }

            // Row tags must exist before layout starts, because both layout actions read
            // NodeRowTagDict and PortRowTagDict.
            CreateRowTags();

            // Both layout actions are enabled here; each one clears its own flag when it runs.
            GraphBaseVM.MyLayout.ActionBeforeLayoutCommand = ActionBeforeLayoutCommand;
            GraphBaseVM.MyLayout.DoActionBeforeLayout = true;
            GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
            GraphBaseVM.MyLayout.DoActionAfterLayout = true;

            // The service wizard info does the drawing; its flags must be set before
            // RetrieveMultipleGraph, which uses them while building the graph.
            GuiServiceInfo = guiWizard.GetWizardInfo() as IServiceWizardToMiniAppInfo;
            if (GuiServiceInfo != null)
            {
                GuiServiceInfo.ProtocolGraph = false; //we have make a false here because we don't want to show the protocol tag here, but we call the function ActionAfterLayoutForProtocol in here
                GuiServiceInfo.AddExtraLabels = false;
                GuiServiceInfo.Layer3VisibleInProtocolGraph = true;
                GuiServiceInfo.Layer3PortVisibleInProtocolGraph = true;
                GuiServiceInfo.Layer3CardSelectableInProtocolGraph = true;
                GuiServiceInfo.ConnectionsOrServicePipeGraph = true;
                GuiServiceInfo.RetrieveMultipleGraph(GraphBaseVM, new List<IElement> { selService });
            }
        }

        /// <summary>
        /// Rebuilds all row tags from the wizard data; addresses that no longer resolve to a
        /// configured card or port are skipped silently.
        /// </summary>
        private void CreateRowTags()
        {
            // cardLabelViews is cleared here too, so labels from an earlier graph are not tracked
            // for removal.
            cardLabelViews.Clear();
            PortRowTagDict.Clear();
            NodeRowTagDict.Clear();

            // -----------------------------------------------------------
            // Wizard has IGMPSnoopingCards and IGMPSnoopingPorts values set
            // -----------------------------------------------------------
            foreach (KeyValuePair<Address, IGMPSnoopingCardProperty> pair in IgmpDataHandler.IGMPSnoopingCards)
            {
                ConfiguredCard configuredCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(pair.Key);
                if (configuredCard != null)
                {
                    IgmpSnoopingNodeRowTag rowTag = new IgmpSnoopingNodeRowTag(configuredCard,
                                                                               pair.Value.Enabled,
                                                                               pair.Value.ShowRemark,
                                                                               pair.Value.IGMPSnoopingMode,
                                                                               pair.Value.IGMPSnoopingReportProcessConfigLevel,
                                                                               pair.Value.IGMPSnoopingReportFwdOnAllPorts,
                                                                               pair.Value.IGMPSnoopingQueryFwdOnAllPorts,
                                                                               null);

                    NodeRowTagDict.Add(configuredCard, rowTag);
                }
            }

            foreach (KeyValuePair<Address, IGMPSnoopingPortProperty> pair in IgmpDataHandler.IGMPSnoopingPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(pair.Key);
                if (port != null)
                {
                    // The grandparent group entry is created once, for the first of its ports;
                    // later ports reuse it.
                    if (!PortRowTagDict.ContainsKey(port.Parent.Parent))
                    {
                        IgmpSnoopingPortRowTag pRowTag = new IgmpSnoopingPortRowTag(port.Parent.Parent);
                        PortRowTagDict.Add(port.Parent.Parent, pRowTag);
                    }

                    IgmpSnoopingPortRowTag portRowTag = new IgmpSnoopingPortRowTag(port,
                                                                                   port.Parent.Parent,
                                                                                   pair.Value.BlockMulticast,
                                                                                   pair.Value.StaticRouterPort,
                                                                                   pair.Value.RouterPortLearningDisabled,
                                                                                   pair.Value.IGMPLeaveMode,
                                                                                   pair.Value.IsVirtualPort,
                                                                                   null);

                    // Dictionary.Add throws if two addresses resolve to the same Port element.
                    PortRowTagDict.Add(port, portRowTag);
                }
            }
        }

        /// <summary>
        /// Opens a non-resizable tool window for the selected protocol type; the only button level
        /// holds a close button.
        /// </summary>
        private void ShowConfigProtocolType()
        {
            BaseControl control = new Gui.IgmpSnoopingProtocol.ProtocolTypePropertyControlVM(SelectedProtocolType);
            ToolWindowViewModel toolWindowVm = new ToolWindowViewModel(GuiTranslation.Translate("PRTitleConfigIgmpSnoopingTypeProperties", ModuleType.MainApp),
                                                                       control,
                                                                       Statics.Icon,
                                                                       SizeToContent.WidthAndHeight,
                                                                       ResizeMode.NoResize);
            toolWindowVm.AddButtonsLevel("", false, false,
                                         GuiTranslation.Translate("ECButtonClose"), true, true);
            toolWindowVm.ShowWindow(Statics.MainWindow);
        }

        // This will set the visualization of all ports on both backpanel and frontpanel
        // The visualization has to be done here so that passthrough-card has both their frontside and backside with styles
        private void ActionAfterLayoutForProtocol()
        {
            // Times the pass so its duration can be written to the GUI trace.
            Stopwatch stopWatch = Stopwatch.StartNew();

            // Set node before ports so that doesn't overwrite node styles
            foreach (KeyValuePair<IElement, IgmpSnoopingNodeRowTag> pair in NodeRowTagDict)
            {
                //Only cards which is enabled belong to the GraphBaseVM
                if (pair.Value.NodeEnabled || EnableDisbleCards)
                {
                    // SetCardLabel returns by itself in monitoring mode, so in practice labels
                    // appear only in wizard mode.
                    if (AddExtraLabels)
                    {
                        SetCardLabel(pair.Key, pair.Value);
                    }

                    // Cards included only because of EnableDisbleCards are passed NodeEnabled
                    // false, so they are drawn with the disabled styles.
                    SetCardEnabled(pair.Key, pair.Value.NodeEnabled);
                }
            }

            foreach (KeyValuePair<IElement, IgmpSnoopingPortRowTag> pair in PortRowTagDict)
            {
                // Grandparent group entries are passed too; SetPortVisual ignores them unless
                // their graph item carries a ProtocolPortTag.
                SetPortVisual(pair.Key, pair.Value);
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SetVisuals IgmpSnooping finished (time in method: {0})", stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Set by the two retrieval methods, and read by the wizard-only visual methods.
        /// </summary>
        private bool isMonitoring;
        private ICommand actionBeforeLayoutCommand;
        private ICommand actionAfterLayoutCommand;

        // monitoring
        private void InitializeNodePortHardwareNumberMapping()
        {
            // The table is reused after the first call; Add throws if the monitoring data lists
            // the same port address twice.
            if (portHardwareNumberTable == null)
            {
                portHardwareNumberTable = new Dictionary<Address, int>();
            }
            else
            {
                portHardwareNumberTable.Clear();
            }

            foreach (IgmpSnoopingMonitoringDataPort port in IgmpSnoopingMonitor.Ports)
            {
                portHardwareNumberTable.Add(port.PortAddress, port.PortHardwareNumber);
            }
        }

        /// <summary>
        /// Built like the hardware number table, but it records whether each monitored port is
        /// configured as a static router port.
        /// </summary>
        private void InitializePortConfiguredRouterPortMapping()
        {
            if (configuredRouterPortTable == null)
            {
                configuredRouterPortTable = new Dictionary<Address, bool>();
            }
            else
            {
                configuredRouterPortTable.Clear();
            }

            foreach (IgmpSnoopingMonitoringDataPort port in IgmpSnoopingMonitor.Ports)
            {
                configuredRouterPortTable.Add(port.PortAddress, port.IsStaticRouterPort);
            }
        }

        /// <summary>
        /// Groups monitored ports by owning card, which is found from the port's parent address and
        /// then its load owner.
        /// </summary>
        private void InitializeCardPortsList()
        {
            if (cardPortsTable == null)
            {
                cardPortsTable = new Dictionary<IElement, List<IElement>>();
            }
            else
            {
                cardPortsTable.Clear();
            }

            foreach (IgmpSnoopingMonitoringDataPort p in IgmpSnoopingMonitor.Ports)
            {
                // Using the load owner means ports on sub-elements of a card are grouped under
                // that card, the same way SetCardEnabled matches ports.
                var ca = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(p.PortAddress.ParentAddress) as IElement;
                ConfiguredCard card = ca?.GetLoadOwner() as ConfiguredCard;
                if (card != null)
                {
                    // A card gets an entry even if none of its ports resolve to a configured Port,
                    // in which case the handlers find an empty list.
                    if (!cardPortsTable.ContainsKey(card))
                    {
                        cardPortsTable.Add(card, new List<IElement>());
                    }

                    Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(p.PortAddress);
                    if (port != null)
                    {
                        cardPortsTable[card].Add(port);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the three lookup tables before subscribing, because the change handlers read them
        /// as soon as a property reports a value.
        /// </summary>
        private void SetGraphProperties()
        {
            InitializeNodePortHardwareNumberMapping();
            InitializePortConfiguredRouterPortMapping();
            InitializeCardPortsList();

            foreach (IgmpSnoopingMonitoringDataModule m in IgmpSnoopingMonitor.Modules)
            {
                ConfiguredCard card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(m.CardAddress);
                if (card != null)
                {
                    FullPropertyIdentifier rtrID = m.RouterPortListProp;
                    FullPropertyIdentifier blkID = m.BlockedPortListProp;

                    MethodResult res;
                    // A handler is attached only when the property was added successfully and is
                    // not null.
                    IPropertyGui rtrPortProp = routerPortList.AddElementProperty(rtrID, out res);
                    if (res.Success && rtrPortProp != null)
                    {
                        rtrPortProp.GuiBaseContent.PropertyChanged += RouterPortProp_PropertyChanged;

                        // If two modules share a card, the handler is still attached for both, but
                        // only the first property is kept for later detaching.
                        if (!routerPortProps.ContainsKey(card))
                        {
                            routerPortProps.Add(card, rtrPortProp);
                        }
                    }

                    IPropertyGui blkPortProp = routerPortList.AddElementProperty(blkID, out res);
                    if (res.Success && blkPortProp != null)
                    {
                        blkPortProp.GuiBaseContent.PropertyChanged += BlockedPortProp_PropertyChanged;

                        if (!blockedPortProps.ContainsKey(card))
                        {
                            blockedPortProps.Add(card, blkPortProp);
                        }
                    }
                }
            }

            // Processes all properties and then subscribes; values that arrive raise the change
            // handlers below.
            routerPortList.ProcessAllProperties();
            routerPortList.SubscribeElements(this);
        }

        /// <summary>
        /// Turns the router port flag string into hardware port numbers and marks the card's ports.
        /// For example, "0110" gives ports 2 and 3, because index i maps to port i + 1 and only '1'
        /// counts.
        /// </summary>
        private void RouterPortProp_PropertyChanged(object sender, EventArgs e)
        {
            IPropertyGui propertyGui = (sender as GuiBaseContent)?.ParentProperty;
            if (propertyGui?.Element == null || !cardPortsTable.ContainsKey(propertyGui.Element))
            {
                return;
            }

            if (!rtrPortsTable.ContainsKey(propertyGui.Element))
            {
                rtrPortsTable.Add(propertyGui.Element, new List<int>());
            }

            char[] portFlags = propertyGui.PropertyImplementationGUI.VisibleInfoValue.ToCharArray();
            // The card's list is emptied before parsing, so ports that dropped out of the router
            // list lose their marking.
            rtrPortsTable[propertyGui.Element].Clear();

            for (int i = 0; i < portFlags.Length; i++)
            {
                if (portFlags[i] == '1')
                {
                    rtrPortsTable[propertyGui.Element].Add(i + 1);
                }
            }

            List<int> rtrPortsList = rtrPortsTable[propertyGui.Element];
            List<int> blkRtrPortsList = blkRtrPortsTable.ContainsKey(propertyGui.Element) ? blkRtrPortsTable[propertyGui.Element] : null;
            foreach (IElement port in cardPortsTable[propertyGui.Element])
            {
                if (portHardwareNumberTable.ContainsKey(port.ElementAddress))
                {
                    int hwPortNumber = portHardwareNumberTable[port.ElementAddress];
                    if (rtrPortsList.Contains(hwPortNumber))
                    {
                        // The indexer assumes every port with a hardware number also has a router
                        // flag entry; both come from the same monitoring port list.
                        if (configuredRouterPortTable[port.ElementAddress])
                        {
                            SetPortVisual(port, ProtocolPortTag.EnumExtraVisual.Green);
                        }
                        else
                        {
                            SetPortVisual(port, ProtocolPortTag.EnumExtraVisual.Orange);
                        }
                    }
                    else
                    {
                        // A port outside the router list is cleared only if the blocked list does
                        // not hold it, so a blocked cross stays visible.
                        if (blkRtrPortsList == null || !blkRtrPortsList.Contains(hwPortNumber))
                        {
                            ClearPortVisual(port);
                        }
                    }
                }
            }

            // Forces a redraw, because changing the port tags alone does not refresh the canvas.
            GraphBaseVM.ItsGraphVM?.InvalidateDisplays();
        }

        /// <summary>
        /// Mirror of the router handler for the blocked port list: ports whose flag is '1' get a
        /// Cross, and the others are cleared unless the router list holds them.
        /// </summary>
        private void BlockedPortProp_PropertyChanged(object sender, EventArgs e)
        {
            IPropertyGui propertyGui = (sender as GuiBaseContent)?.ParentProperty;
            if (propertyGui == null)
            {
                return;
            }

            if (!cardPortsTable.ContainsKey(propertyGui.Element))
            {
                return;
            }

            if (!blkRtrPortsTable.ContainsKey(propertyGui.Element))
            {
                blkRtrPortsTable.Add(propertyGui.Element, new List<int>());
            }

            char[] portFlags = propertyGui.PropertyImplementationGUI.VisibleInfoValue.ToCharArray();
            blkRtrPortsTable[propertyGui.Element].Clear();

            for (int i = 0; i < portFlags.Length; i++)
            {
                if (portFlags[i] == '1')
                {
                    blkRtrPortsTable[propertyGui.Element].Add(i + 1);
                }
            }

            List<int> blkRtrPortsList = blkRtrPortsTable[propertyGui.Element];
            List<int> rtrPortsList = rtrPortsTable.ContainsKey(propertyGui.Element) ? rtrPortsTable[propertyGui.Element] : null;
            foreach (IElement port in cardPortsTable[propertyGui.Element])
            {
                if (portHardwareNumberTable.ContainsKey(port.ElementAddress))
                {
                    int hwPortNumber = portHardwareNumberTable[port.ElementAddress];
                    // With the same string example, "0110" would mark hardware ports 2 and 3 with
                    // a Cross.
                    if (blkRtrPortsList.Contains(hwPortNumber))
                    {
                        SetPortVisual(port, ProtocolPortTag.EnumExtraVisual.Cross);
                    }
                    else
                    {
                        if (rtrPortsList == null || !rtrPortsList.Contains(hwPortNumber))
                        {
                            ClearPortVisual(port);
                        }
                    }
                }
            }

            GraphBaseVM.ItsGraphVM?.InvalidateDisplays();
        }

        /// <summary>
        /// Monitoring overload: sets one marking directly, with no isMonitoring check; it does
        /// nothing if the element has no graph item or no ProtocolPortTag.
        /// </summary>
        private void SetPortVisual(IElement element, ProtocolPortTag.EnumExtraVisual extraVisual)
        {
            IModelItem item = null;
            if (!GraphBaseVM.GetElementFromGraph(element, ref item))
            {
                return;
            }

            ProtocolPortTag tag = item.Tag as ProtocolPortTag;
            tag?.SetExtraVisual(extraVisual);
        }

        /// <summary>
        /// Removes any extra marking from the port's tag; like the overload above, it ignores
        /// elements that are not in the graph.
        /// </summary>
        private void ClearPortVisual(IElement element)
        {
            IModelItem item = null;
            if (!GraphBaseVM.GetElementFromGraph(element, ref item))
            {
                return;
            }

            ProtocolPortTag tag = item.Tag as ProtocolPortTag;
            tag?.ClearExtraVisual();
        }
    }
}
