/*
 * Shows spanning-tree monitoring data for one element as a network graph plus a node table and a
 * port table, and redraws graph markers whenever monitored values change. The constructor fetches
 * the monitoring data through the service, wraps it in a RstpMonitoringDataHandler and collects
 * the VLANs that form the graph content. When the graph raises RequestInit, that content is drawn
 * and FillTables builds one ElementPropertyList per table. FillTables also wires each state, role
 * and MAC address property to a handler that updates the graph. Four dictionaries map each
 * property back to its node or port and carry state shared by these handlers. PageClosed removes
 * those subscriptions, and RefreshPage re-processes both lists once they exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.GuiYRD;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.Gui.WizardStp
{
    /// <summary>
    /// Public ViewModel für Monitoring Rstp
    /// </summary>
    public class MonitorPageViewModel : PageMonitorVM, IViewModelUpdate
    {
        #region Instanzvariablen

        /// <summary>
        /// EPL für Node
        /// </summary>
        private ElementPropertyList nodePropList;

        /// <summary>
        /// EPL für Port
        /// </summary>
        private ElementPropertyList portPropList;

        /// <summary>
        /// Inhalt der GraphNetwork
        /// </summary>
        private IViewContent content;

        /// <summary>
        /// Handler mit den Monitoring Daten
        /// </summary>
        private RstpMonitoringDataHandler handler;

        /// <summary>
        /// Dictionary für MAC Adresse der Node
        /// </summary>
        private Dictionary<IPropertyGui, IElement> propNodeMacAddresssElementRelation;

        /// <summary>
        /// Dictionary für MAC Adresse der Bridge Role
        /// </summary>
        private Dictionary<IPropertyGui, IElement> propNodeBridgeRoleMacAddresssElementRelation;

        /// <summary>
        /// Dictionary für Port State
        /// </summary>
        private Dictionary<IPropertyGui, IElement> propPortStateElementRelation;

        /// <summary>
        /// Dictionary für Port Role
        /// </summary>
        private Dictionary<IPropertyGui, IElement> propPortRoleElementRelation;

        /// <summary>
        /// VisualView für Bridge Role
        /// </summary>
        private IconControlViewModel bridgeRoleNode;

        /// <summary>
        /// Liste mit den Farben der Port Rollen
        /// </summary>
        private List<Brush> portRoleBrushes;

        /// <summary>
        /// Liste mit den Port Ständen für das Port Darstellung
        /// </summary>
        private List<IExtraVisual> portStateVisuals;

        /// <summary>
        /// Dictionary mit Node und MAC Adresse
        /// </summary>
        private Dictionary<ConfiguredNode, string> nodeMacAddresses;
        #endregion Instanzvariablen

        #region Zuweisungen

        /// <summary>
        /// Twin-ViewObjekt
        /// </summary>
        public IGraphControlVM ItsNetworkControlViewModel { get; private set; }

        /// <summary>
        /// Liste der Nodes
        /// </summary>
        private DDataGridVM nodeTable;

        /// <summary>
        /// Liste der Nodes
        /// </summary>
        public DDataGridVM NodeTableControlViewModel
        {
            get
            {
                // Returns the field that FillTables fills; it stays null until the graph has
                // raised RequestInit.
                return nodeTable;
            }
            private set
            {
                // The setter stores nothing; FillTables assigns nodeTable itself and then calls
                // this setter only to raise the change notification, so bindings re-read the
                // getter.
                OnPropertyChanged("NodeTableControlViewModel");
            }
        }

        /// <summary>
        /// Liste der Ports
        /// </summary>
        private DDataGridVM portTable;

        /// <summary>
        /// Liste der Ports
        /// </summary>
        public DDataGridVM PortTableControlViewModel
        {
            get
            {
                // Returns the field that FillTables fills; it stays null until the graph has
                // raised RequestInit.
                return portTable;
            }
            private set
            {
                // As with the node table, this setter only raises the notification; portTable must
                // already be assigned before it is called.
                OnPropertyChanged("PortTableControlViewModel");
            }
        }
        #endregion Zuweisungen

        #region Konstruktor, Destruktor

        /// <summary>
        /// Der Konstruktor initialisiert die Liste der Monitor-Sites und die Seite
        /// zum Monitoring
        /// </summary>
        public MonitorPageViewModel(IElement el, GuiMonitor guiMonitor) :
            base(guiMonitor)
        {
            MethodResult result;
            // Asks the service for the monitoring properties of the given element address and
            // casts the result to RSTP data. The cast expects the service to return that type for
            // this element.
            RstpMonitoringData monitoringData =
                (RstpMonitoringData)Statics.IWCF_NC.GetMonitoringProperties(el.ElementAddress, Statics.UserCookie, out result);

            // If the query fails, the constructor stops here, leaving handler, graph view model
            // and content null and RequestInit unsubscribed. FillTables then never runs, which is
            // why PageClosed, RefreshPage and OnDispose each check for null first.
            if (!result.Success)
            {
                return;
            }

            // The handler is the single source of node, port and VLAN monitoring entries used
            // later by FillTables.
            this.handler = new RstpMonitoringDataHandler(monitoringData);

            // Erzeuge das ViewModelColumn der GraphNetwork
            this.ItsNetworkControlViewModel = guiMonitor.AppControlFactory.CreateGraph(
                GuiRD.GraphControlType.MainNetwork, "test", 3);

            // The content object holds the elements the graph later draws; FillTables also uses it
            // to decide which monitored nodes get a table row.
            this.content = guiMonitor.AppControlFactory.CreateContent();

            List<IElement> contentElements = new List<IElement>();
            // For the element named exactly "Default MSTP instance", every VLAN in the model
            // becomes content. Any other element only gets the VLANs listed in its own monitoring
            // data.
            if (el.ElementAddress.Name == "Default MSTP instance")
            {
                contentElements = Statics.ItsIModel.GetVirtualLans();
            }
            else
            {
                //eigene vlans rausziehen
                foreach (Address address in
                    this.handler.VirtualLans.Select(e => e.VirtualLanAddress).ToList())
                {
                    // Each monitored VLAN address is resolved against the configured model;
                    // addresses the model cannot resolve give null and are left out of the
                    // content.
                    Vlan vlan =
                        Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(address);

                    if (vlan != null)
                    {
                        contentElements.Add(vlan);
                    }
                }
            }

            // Adding the VLANs is enough here; the graph later asks the content for the nodes,
            // ports and elans that belong to them.
            content.ContentAddElements(contentElements);

            // Drawing and table building are deferred until the graph control asks for
            // initialisation, because both need the graph view model to be ready.
            ItsNetworkControlViewModel.RequestInit += NetworkControlViewModel_RequestInit;
        }

        /// <summary>
        /// Meldet den Handler für die Initialisierung des Graphen wieder ab.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                // The graph view model is null when the constructor returned early after a failed
                // query, so there is nothing to unsubscribe then.
                if (ItsNetworkControlViewModel != null)
                {
                    ItsNetworkControlViewModel.RequestInit -= NetworkControlViewModel_RequestInit;
                }
            }
            catch (Exception ex)
            {
                // Errors during cleanup are only logged, so disposing the page never throws.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        #endregion Konstruktor, Destruktor

        #region Oeffentliche Methoden

        /// <summary>
        /// Reagiert auf geaenderte Parameter
        /// </summary>
        public override void PageChangeElement(IElement parent, IElement child, ElementAction action)
        {
        }

        /// <summary>
        /// Räumt auf. Terminiert die Monitor-Tasks
        /// </summary>
        public override void PageClosed()
        {
            // nodePropList is created only in FillTables, together with the four relation
            // dictionaries. While it is null no subscriptions exist, and the loops below would
            // fail on null dictionaries.
            if (this.nodePropList == null)
            {
                return;
            }

            // Stops the property lists from notifying this view model before the individual change
            // handlers are detached.
            this.nodePropList.UnSubscribeElements(this);
            this.portPropList.UnSubscribeElements(this);

            // Deregistriere Handler
            foreach (KeyValuePair<IPropertyGui, IElement> entry in this.propNodeMacAddresssElementRelation)
            {
                // Each key is a property whose GUI content had this handler attached in
                // FillTables. Detaching it here means later value changes no longer reach the
                // graph.
                entry.Key.GuiBaseContent.PropertyChanged -= NodeMacAddresss_PropertyChanged;
            }

            foreach (KeyValuePair<IPropertyGui, IElement> entry in this.propNodeBridgeRoleMacAddresssElementRelation)
            {
                // Detaches the bridge-role handler that FillTables attached to each node's bridge
                // role property.
                entry.Key.GuiBaseContent.PropertyChanged -= NodeBridgeRoleMacAddresss_PropertyChanged;
            }

            foreach (KeyValuePair<IPropertyGui, IElement> entry in this.propPortStateElementRelation)
            {
                // Detaches the port state handler that FillTables attached to each port's state
                // property.
                entry.Key.GuiBaseContent.PropertyChanged -= PortState_PropertyChanged;
            }

            foreach (KeyValuePair<IPropertyGui, IElement> entry in this.propPortRoleElementRelation)
            {
                // Detaches the port role handler that FillTables attached to each port's role
                // property.
                entry.Key.GuiBaseContent.PropertyChanged -= PortRole_PropertyChanged;
            }
        }

        /// <summary>
        /// Aktualisiert Elemente
        /// </summary>
        public override void RefreshPage()
        {
            // Both lists exist only after FillTables has run; before graph initialisation, or
            // after a failed query, a refresh does nothing.
            if (nodePropList == null || portPropList == null)
            {
                return;
            }

            // Re-processes every property in both tables; any resulting change notifications go
            // through the same handlers that FillTables attached.
            nodePropList.ProcessAllProperties();
            portPropList.ProcessAllProperties();
        }
        #endregion Oeffentliche Methoden

        #region private Methoden

        /// <summary>
        /// Befüllt den Graphen mit Nodes, Ports und Elans, sobald dieser
        /// initialisiert wird, und erstellt anschließend die Tabellen.
        /// </summary>
        private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
        {
            // Nodes are added first, because the port call in the loop below attaches each port to
            // a node that is already in the graph.
            this.ItsNetworkControlViewModel.GraphAddElements(this.content.ContentGetNodes());

            foreach (IElement node in this.content.ContentGetNodes())
            {
                // Only ports the content reports at the south side of each node are drawn.
                this.ItsNetworkControlViewModel.GraphAddElements(node, this.content.ContentGetPorts(node, PortLocation.South));
            }

            this.ItsNetworkControlViewModel.GraphAddElements(this.content.ContentGetElans());

            // The MSTP icon is loaded once and reused: it serves as the legend entry and as the
            // marker that NodeBridgeRoleMacAddresss_PropertyChanged places on matching nodes. It
            // must therefore exist before FillTables wires that handler.
            Uri resourceUri = new Uri("pack://application:,,,/GUIResources;Component/Icons/MstpProtocol.png");
            this.bridgeRoleNode = new IconControlViewModel(
                new System.Windows.Media.Imaging.BitmapImage(resourceUri));
            this.ItsNetworkControlViewModel.AddLegend(this.bridgeRoleNode, GuiTranslation.Translate("MstpBridgeRoleIcon"));

            // Tables are built last, so the handlers they attach can use the graph elements and
            // the legend icon created above.
            this.FillTables();
        }

        /// <summary>
        /// Fülle die Tables
        /// </summary>
        private void FillTables()
        {
            // Node Tabelle
            this.propNodeMacAddresssElementRelation = new Dictionary<IPropertyGui, IElement>();
            // All four relation dictionaries are recreated before any handler is attached, so
            // every lookup in a handler finds an initialised dictionary.
            this.propNodeBridgeRoleMacAddresssElementRelation = new Dictionary<IPropertyGui, IElement>();
            this.propPortStateElementRelation = new Dictionary<IPropertyGui, IElement>();
            this.propPortRoleElementRelation = new Dictionary<IPropertyGui, IElement>();

            this.nodePropList = new ElementPropertyList();

            // Erstellt die EPL für Nodes
            MethodResult node_propResult;
            // Cells for each node row are added in the same order as these seven headers.
            List<string> nodeColumns = new List<string>();
            nodeColumns.Add("Forward Time");
            nodeColumns.Add("Max Aging");
            nodeColumns.Add("Region");
            nodeColumns.Add("Revision");
            nodeColumns.Add("Bridge Priority");
            nodeColumns.Add("Mac Address");
            nodeColumns.Add("Bridge Role Mac Address");

            this.nodeTable = new DDataGridVM(nodeColumns, false);
            // Holds the last accepted MAC address per node; the MAC handler writes it and the
            // bridge-role handler reads it.
            this.nodeMacAddresses = new Dictionary<ConfiguredNode, string>();

            // Sortierung
            List<ConfiguredNode> sortNodeList = new List<ConfiguredNode>();
            // A monitored node is listed only if the model has a configured node at its address
            // and that node is part of the graph content; all other monitored nodes are dropped.
            foreach (RstpMonitoringDataNode node in this.handler.Nodes)
            {
                ConfiguredNode configNode =
                    Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.NodeAddress);
                if (configNode != null && content.ContentContainElement(configNode))
                {
                    sortNodeList.Add(configNode);
                }
            }

            // Sortiert die Liste nach Elementnamen
            sortNodeList.Sort(Statics.ElementNameCompare);

            // Every node here came from handler.Nodes, so the First lookup below is expected to
            // find its monitoring entry.
            foreach (ConfiguredNode node in sortNodeList)
            {
                // Suche das Monitoring passend für diese Node raus
                RstpMonitoringDataNode handlerNode = this.handler.Nodes.First(
                    e => e.NodeAddress.Equals(node.ElementAddress));

                List<BaseXContentControl> handlerNodeContentList =
                    new List<BaseXContentControl>();

                ContentSimpleVM propVM;

                // AddElementProperty returns null when the property cannot be added, and then that
                // cell is not created. The cast to PropertyGui<int> must match the property's
                // value type, and the GUI type is taken from its first behaviour.
                IPropertyGui propGui = this.nodePropList.AddElementProperty(handlerNode.ForwardTimeProp, out node_propResult);
                if (propGui != null)
                {
                    propGui.PropertyImplementationGUI.SetGuiType(
                        (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);
                    propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                    handlerNodeContentList.Add(propVM);
                }

                propGui = this.nodePropList.AddElementProperty(handlerNode.MaxAgingProp, out node_propResult);
                if (propGui != null)
                {
                    propGui.PropertyImplementationGUI.SetGuiType(
                        (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);
                    propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                    handlerNodeContentList.Add(propVM);
                }

                // Region is read as a string property, unlike the numeric timing values before it.
                propGui = this.nodePropList.AddElementProperty(handlerNode.RegionProp, out node_propResult);
                if (propGui != null)
                {
                    propGui.PropertyImplementationGUI.SetGuiType(
                        (propGui as PropertyGui<string>).PropertyBehaviours.First().GuiType);
                    propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                    handlerNodeContentList.Add(propVM);
                }

                propGui = this.nodePropList.AddElementProperty(handlerNode.RevisionProp, out node_propResult);
                if (propGui != null)
                {
                    propGui.PropertyImplementationGUI.SetGuiType(
                        (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);
                    propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                    handlerNodeContentList.Add(propVM);
                }

                propGui = this.nodePropList.AddElementProperty(handlerNode.BridgePrioProp, out node_propResult);
                if (propGui != null)
                {
                    propGui.PropertyImplementationGUI.SetGuiType(
                        (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);
                    propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                    handlerNodeContentList.Add(propVM);
                }

                // Die adaptierten Werte in den View aufnehmen
                propGui = this.nodePropList.AddElementProperty(handlerNode.MacAddressProp, out node_propResult);
                if (propGui != null)
                {
                    propGui.PropertyImplementationGUI.SetGuiType(
                        (propGui as PropertyGui<string>).PropertyBehaviours.First().GuiType);
                    propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                    handlerNodeContentList.Add(propVM);

                    propGui.GuiBaseContent.PropertyChanged += NodeMacAddresss_PropertyChanged;
                    this.propNodeMacAddresssElementRelation.Add(
                        propGui, node);
                }

                // The bridge role property is displayed in the "Bridge Role Mac Address" column.
                // Its handler compares the value against the node's stored MAC address to decide
                // whether the node gets the MSTP icon.
                propGui = this.nodePropList.AddElementProperty(handlerNode.BridgeRoleProp, out node_propResult);
                if (propGui != null)
                {
                    propGui.PropertyImplementationGUI.SetGuiType(
                        (propGui as PropertyGui<string>).PropertyBehaviours.First().GuiType);
                    propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                    handlerNodeContentList.Add(propVM);

                    propGui.GuiBaseContent.PropertyChanged += NodeBridgeRoleMacAddresss_PropertyChanged;
                    this.propNodeBridgeRoleMacAddresssElementRelation.Add(
                        propGui, node);
                }

                // Each row is labelled with the node's address name and tied to the node element
                // itself.
                this.nodeTable.AddLine(node.ElementAddressName, handlerNodeContentList, node);
            }

            // Passing the already assigned field through the property setter raises the
            // notification that makes the view pick up the filled node table.
            this.NodeTableControlViewModel = this.nodeTable;

            // Values are processed only after every handler and relation entry has been set up, so
            // any notifications raised here find their mapping.
            this.nodePropList.ProcessAllProperties();
            this.nodePropList.SubscribeElements(this);

            this.portPropList = new ElementPropertyList();

            // Erstellt die EPL für Ports
            MethodResult port_propResult;
            // Cells for each port row are added in the same order as these five headers.
            List<string> portColumns = new List<string>();
            portColumns.Add("Port State");
            portColumns.Add("Port Role");
            portColumns.Add("Port Path Cost");
            portColumns.Add("Port Priority");
            portColumns.Add("Port Link Type");

            this.portTable = new DDataGridVM(portColumns, false);

            // These variables end up holding the state and role properties of the last port that
            // produced them. They decide whether the visual and brush tables below are built at
            // all.
            IPropertyGui portState = null, portRole = null;

            // Sortierung
            List<Address> sortPortList =
                this.handler.Ports.Select(port => port.PortAddress).ToList();

            // Sortiert die Liste nach Elementnamen
            sortPortList.Sort(Statics.ElementAddressCompare);

            foreach (Address port in sortPortList)
            {
                // The sort list was built from handler.Ports, so each address here has a matching
                // monitoring entry.
                RstpMonitoringDataPort handlerPort = this.handler.Ports.First(
                    e => e.PortAddress.Equals(port));

                List<BaseXContentControl> handlerPortContentList =
                    new List<BaseXContentControl>();

                Port configPort =
                    Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);

                // Ports that the model cannot resolve get no table row and no handlers.
                if (configPort != null)
                {
                    // Erstelle die Einträge
                    ContentSimpleVM propVM;

                    IPropertyGui propGui = this.portPropList.AddElementProperty(handlerPort.PortStateProp, out port_propResult);
                    if (propGui != null)
                    {
                        propGui.PropertyImplementationGUI.SetGuiType(
                            (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);

                        // The state handler is attached and the property is mapped to its port.
                        // When the state changes, PortState_PropertyChanged can then set the
                        // port's marker.
                        propGui.GuiBaseContent.PropertyChanged += PortState_PropertyChanged;
                        portState = propGui;
                        propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                        handlerPortContentList.Add(propVM);
                        this.propPortStateElementRelation.Add(
                            propGui, configPort);
                    }

                    propGui = this.portPropList.AddElementProperty(handlerPort.PortRoleProp, out port_propResult);
                    if (propGui != null)
                    {
                        propGui.PropertyImplementationGUI.SetGuiType(
                            (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);

                        // The role handler works the same way and recolours the port through
                        // PortRole_PropertyChanged.
                        propGui.GuiBaseContent.PropertyChanged += PortRole_PropertyChanged;
                        portRole = propGui;
                        propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                        handlerPortContentList.Add(propVM);
                        this.propPortRoleElementRelation.Add(
                            propGui, configPort);
                    }

                    propGui = this.portPropList.AddElementProperty(handlerPort.PortPathCostProp, out port_propResult);
                    if (propGui != null)
                    {
                        propGui.PropertyImplementationGUI.SetGuiType(
                            (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);
                        propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                        handlerPortContentList.Add(propVM);
                    }

                    propGui = this.portPropList.AddElementProperty(handlerPort.PortPriorityProp, out port_propResult);
                    if (propGui != null)
                    {
                        propGui.PropertyImplementationGUI.SetGuiType(
                            (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);
                        propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                        handlerPortContentList.Add(propVM);
                    }

                    propGui = this.portPropList.AddElementProperty(handlerPort.PortLinkTypeProp, out port_propResult);
                    if (propGui != null)
                    {
                        propGui.PropertyImplementationGUI.SetGuiType(
                            (propGui as PropertyGui<int>).PropertyBehaviours.First().GuiType);
                        propVM = new ContentSimpleVM(propGui.GuiBaseContent);
                        handlerPortContentList.Add(propVM);
                    }

                    // The row is tied to the configured port, which is also the element the graph
                    // handlers decorate.
                    this.portTable.AddLine(
                        configPort.ElementAddressName, handlerPortContentList, configPort);
                }
            }

            // Erstelle die Portzuordnung für die Visuals!
            if (portState != null)
            {
                // The index in this list is the selected visible index of a port state. The
                // entries at index 0 and 2 draw a marker, while the null entries at index 1 and 3
                // remove any marker. The list is built only if at least one port has a state
                // property, and only then is a state handler attached, so the handler never sees a
                // null list.
                this.portStateVisuals = new List<IExtraVisual>();
                this.portStateVisuals.Add(new BlockedExtraVisual());
                this.portStateVisuals.Add(null);
                this.portStateVisuals.Add(new QuestionExtraVisual());
                this.portStateVisuals.Add(null);
            }

            if (portRole != null)
            {
                this.portRoleBrushes = new List<Brush>();
                // Adds one legend entry per visible role value of the last role property. The
                // brush the graph returns is stored at the same index, so a role's selected index
                // picks its colour.
                foreach (string s in portRole.PropertyImplementationGUI.VisibleInfoValues)
                {
                    Brush brush =
                        this.ItsNetworkControlViewModel.AddLegend(s);
                    this.portRoleBrushes.Add(brush);
                }
            }

            // Clears any application-wide cursor override, returning the mouse to normal once the
            // tables are built.
            Mouse.OverrideCursor = null;

            // Raises the notification for the port table only after it holds all rows.
            this.PortTableControlViewModel = this.portTable;

            // As for nodes, values are processed only after the handlers are wired, so the initial
            // port states and roles can already mark the graph.
            this.portPropList.ProcessAllProperties();
            this.portPropList.SubscribeElements(this);
        }

        /// <summary>
        /// Reagiert auf eine Änderung des Port State und setzt die Markierung am Port neu.
        /// </summary>
        /// <param name="sender">Objektreferenz des Aufrufers.</param>
        /// <param name="e">Objektereignis des Aufrufers.</param>
        private void PortState_PropertyChanged(object sender, EventArgs e)
        {
            // The sender is expected to be the property object used as the key in
            // propPortStateElementRelation; anything else is ignored.
            IPropertyGui prop = sender as IPropertyGui;
            if (prop == null)
            {
                return;
            }

            // The marker applies only if the visual list covers every visible state value and a
            // state is selected. With four visible values and index 2 selected, the port gets the
            // second marker type; with five visible values nothing changes.
            if (this.portStateVisuals.Count < prop.PropertyImplementationGUI.VisibleInfoValues.Count
                || prop.PropertyImplementationGUI.GetSelectedVisibleItemsIndex() < 0)
            {
                return;
            }

            if (!propPortStateElementRelation.ContainsKey(prop))
            {
                return;
            }

            // Setting the extra visual replaces the port's previous marker; a null entry from the
            // list leaves the port without one.
            Port port = this.propPortStateElementRelation[prop] as Port;
            ItsNetworkControlViewModel.SetElementExtra(
                port,
                this.portStateVisuals[prop.PropertyImplementationGUI.GetSelectedVisibleItemsIndex()], null);
        }

        /// <summary>
        /// Reagiert auf eine Änderung der Port Role und färbt den Port neu ein.
        /// </summary>
        /// <param name="sender">Objektreferenz des Aufrufers.</param>
        /// <param name="e">Objektereignis des Aufrufers.</param>
        private void PortRole_PropertyChanged(object sender, EventArgs e)
        {
            IPropertyGui prop = sender as IPropertyGui;
            if (prop == null)
            {
                return;
            }

            // The brush list must cover every visible role value and the selected index must not
            // be negative, so the index always selects an existing brush.
            if (this.portRoleBrushes.Count < prop.PropertyImplementationGUI.VisibleInfoValues.Count
                || prop.PropertyImplementationGUI.GetSelectedVisibleItemsIndex() < 0
                || prop.PropertyImplementationGUI.GetSelectedVisibleItemsIndex() > this.portRoleBrushes.Count)
            {
                return;
            }

            if (!propPortRoleElementRelation.ContainsKey(prop))
            {
                return;
            }

            Port port = this.propPortRoleElementRelation[prop] as Port;

            // Old content is cleared first, so a port shows only the icon for its current role
            // instead of stacking one per change.
            ItsNetworkControlViewModel.ClearElementContent(port);
            // The icon has no text and is filled with the role's brush. For example, selected
            // index 1 uses the brush from the second legend entry created in FillTables.
            ItsNetworkControlViewModel.AddElementContent(port,
                new IconControlViewModel(string.Empty,
                this.portRoleBrushes[prop.PropertyImplementationGUI.GetSelectedVisibleItemsIndex()], true)
                , false);
        }

        /// <summary>
        /// Reagiert auf eine Änderung der Mac Adresse für die Node und
        /// merkt sich diese für den Vergleich mit der Bridge Role Mac Adresse.
        /// </summary>
        /// <param name="sender">Objektreferenz des Aufrufers.</param>
        /// <param name="e">Objektereignis des Aufrufers.</param>
        private void NodeMacAddresss_PropertyChanged(object sender, EventArgs e)
        {
            IPropertyGui prop = sender as IPropertyGui;
            if (prop == null)
            {
                return;
            }

            if (!propNodeMacAddresssElementRelation.ContainsKey(prop))
            {
                return;
            }

            // Zu kurze Werte sind keine gültige Mac Adresse
            if (prop.PropertyImplementationGUI.VisibleInfoValue.Length < 5)
            {
                return;
            }

            ConfiguredNode node =
                this.propNodeMacAddresssElementRelation[prop] as ConfiguredNode;

            if (node != null)
            {
                // The latest accepted value overwrites the previous one, so each node keeps
                // exactly one entry.
                if (this.nodeMacAddresses.ContainsKey(node))
                {
                    this.nodeMacAddresses[node]
                        = prop.PropertyImplementationGUI.VisibleInfoValue;
                }
                else
                {
                    this.nodeMacAddresses.Add(
                        node, prop.PropertyImplementationGUI.VisibleInfoValue);
                }
            }
        }

        /// <summary>
        /// Reagiert auf eine Änderung der Bridge Role Mac Adresse für die Node und
        /// markiert die Node, wenn sie mit der eigenen Mac Adresse übereinstimmt.
        /// </summary>
        /// <param name="sender">Objektreferenz des Aufrufers.</param>
        /// <param name="e">Objektereignis des Aufrufers.</param>
        private void NodeBridgeRoleMacAddresss_PropertyChanged(object sender, EventArgs e)
        {
            IPropertyGui prop = sender as IPropertyGui;
            if (prop == null)
            {
                return;
            }

            if (!propNodeBridgeRoleMacAddresssElementRelation.ContainsKey(prop))
            {
                return;
            }

            ConfiguredNode node =
                this.propNodeBridgeRoleMacAddresssElementRelation[prop] as ConfiguredNode;

            // Nodes without a stored MAC address keep their current content, because without that
            // value no comparison is possible.
            if (node != null && this.nodeMacAddresses.ContainsKey(node))
            {
                // Erzeugeung des Stacks
                ItsNetworkControlViewModel.ClearElementContent(node);

                string checkString = string.Empty;
                // The first six characters of the bridge role value are cut off before comparing.
                // A 23-character value, for example, leaves 17 characters to compare with the
                // stored MAC address. Values of six characters or fewer give an empty string,
                // which never matches because stored addresses have at least five characters.
                if (prop.PropertyImplementationGUI.VisibleInfoValue.Length > 6)
                {
                    checkString =
                        prop.PropertyImplementationGUI.VisibleInfoValue.Remove(0, 6);
                }

                // On a match, the node gets the same MSTP icon shown in the legend; otherwise the
                // clear above leaves it without the icon.
                if (this.nodeMacAddresses[node] == checkString)
                {
                    ItsNetworkControlViewModel.AddElementContent(node,
                                                        this.bridgeRoleNode, true);
                }
            }

            // The graph is refitted after every bridge-role notification, including ones that
            // change nothing, so added or removed icons stay in view.
            ItsNetworkControlViewModel.FitGraph();
        }
        #endregion private Methoden

        #region IViewModelUpdate Members

        /// <summary>
        /// Informiert die Gui darüber das sich Eigenschaften einer Element geändert haben. 
        /// </summary>
        /// <param name="element">Element dessen Eigenschaften sich geändert haben.</param>
        public void ElementUpdated(IElement element)
        {
        }

        /// <summary>
        /// Informiert die Gui darüber das sich der Elementnamen geändert hat.
        /// </summary>
        /// <param name="element">Element dessen Namen sich geändert hat.</param>
        public void ElementNameChanged(IElement element)
        {
        }

        /// <summary>
        /// Informiert die Gui darüber das Elemente in eine Elementliste hinzugefügt worden sind. 
        /// </summary>
        /// <param name="parentElement">Elementliste zu der neue Elemente hinzugefügt worden sind.</param>
        /// <param name="childElements">List der Elemente die hinzugefügt worden sind.</param>
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
        }

        /// <summary>
        /// Informiert die Gui darüber das Elemente in eine Elementliste gelöscht worden sind. 
        /// </summary>
        /// <param name="parentElement">Elementliste aus der Elemente gelöscht worden sind.</param>
        /// <param name="childElements">List der Elemente die gelöscht worden sind.</param>
        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
        }

        /// <summary>
        /// Registriert Objekt für Listen von Elemente.
        /// </summary>
        public void Subscribe()
        {
        }

        /// <summary>
        /// Entfernt Registrierung von Liste von Elemente.
        /// </summary>
        public void UnSubscribe()
        {
        }

        /// <summary>
        /// Logging für Monitoring
        /// </summary>
        /// <param name="time">Zeit des aufkommenden Ereignisses</param>
        /// <param name="user">Nutzer </param>
        /// <param name="address">Adresse/Element</param>
        /// <param name="text">Inhalt</param>
        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        #endregion
    }
}
