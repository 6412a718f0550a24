/*
 * Builds and maintains the graph view of a TDM (circuit emulation) service, and reports the ports
 * and connections the service uses. RetrieveGraph tears down earlier state, wraps the wizard data
 * in a TdmWizardDataHandler, clears the graph, draws it and lays it out. GetPortInfo fills the
 * shared portList with one node tag per resolved port, choosing the tag kind from the protocol and
 * TDM type. AddSelectedPorts, RetrievePortInfo, AddInfoToElement and the property-changed handler
 * all read that same dictionary. For serial services, AddInfoToElement subscribes to each drawn
 * port's mode property so the handler can relabel its tag, and OnDispose removes those
 * subscriptions.
 */
namespace BELROBEX.WizardService
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using Common;
    using GUIModel;
    using EvveLia;
    using GuiRD;
    using NetworkConfigurator.ServiceWizard;
    using Gui.Service;
    using ITdmServicePort = Gui.Service.ITdmServicePort;
    using static GUIModel.Statics;
    #endregion

    /// <summary>
    /// ServiceWizard info for TDM services
    /// </summary>
    public class GuiTdmServiceInfo : GuiServiceInfo
    {
        #region Fields

        /// <summary>
        /// List with properties
        /// </summary>
        private readonly List<GuiBaseContent> propertyForSerialPortNodeTag = new List<GuiBaseContent>();

        /// <summary>
        /// port list
        /// </summary>
        private readonly Dictionary<Port, NetworkNodeTag> portList = new Dictionary<Port, NetworkNodeTag>();

        /// <summary>
        /// One style instance, created in the constructor, shared by every serial, SAToP and SGMII
        /// node tag that GetPortInfo builds.
        /// </summary>
        private ExtendedPortAsNodeStyle serialPortStyle;

        #endregion

        /// <summary>
        /// Delegate for handling a changed serial port mode on the dispatcher thread
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private delegate void SerialPortConfigPortMode_ChangedDelegate(object sender, EventArgs e);

        #region Properties
        /// <summary>
        /// Gets TDM port based label.
        /// </summary>
        public static string ServiceWizardLabelTdmUsagePortBased
        {
            // Each label property calls GuiTranslation.Translate on every read and caches nothing,
            // so callers always get the text for the current translation.
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmUsagePortBased", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the TDM TS based label.
        /// </summary>
        public static string ServiceWizardLabelTdmUsageTSBased
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmUsageTSBased", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets E1 label.
        /// </summary>
        public static string ServiceWizardLabelTdmProtocolE1
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmProtocolE1", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets T1 label.
        /// </summary>
        public static string ServiceWizardLabelTdmProtocolT1
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmProtocolT1", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets C3794 label.
        /// </summary>
        public static string ServiceWizardLabelTdmProtocolC3794
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmProtocolC3794", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets four wire label.
        /// </summary>
        public static string ServiceWizardLabelTdmProtocolFourWire
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmProtocolFourWire", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets four codir label.
        /// </summary>
        public static string ServiceWizardLabelTdmProtocolFourCodir
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmProtocolFourCodir", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets optical low speed label.
        /// </summary>
        public static string ServiceWizardLabelTdmProtocolOpticalLowSpeed
        {
            // The translation key carries a "Serial" suffix that the property name does not.
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmProtocolOpticalLowSpeedSerial", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets serial  label.
        /// </summary>
        public static string ServiceWizardLabelTdmProtocolSerial
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTdmProtocolSerial", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets ServiceWizardLabelSerialSync label.
        /// </summary>
        public static string ServiceWizardLabelSerialSync
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelSerialSync", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label Disabled.
        /// </summary>
        public static string ServiceWizardLabelOlsFm0Disabled
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelOlsFm0Disabled", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label Enabled.
        /// </summary>
        public static string ServiceWizardLabelOlsFm0Enabled
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelOlsFm0Enabled", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label Async.
        /// </summary>
        public static string ServiceWizardLabelSericalAsync
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelSericalAsync", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label RS232.
        /// </summary>
        public static string ServiceWizardLabelSerialRS232
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS232", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label RS422.
        /// </summary>
        public static string ServiceWizardLabelSerialRS422
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS422", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label RS485.
        /// </summary>
        public static string ServiceWizardLabelSerialRS485
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS485", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label X21.
        /// </summary>
        public static string ServiceWizardLabelSerialX21
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelSerialX21", ModuleType.Wizard); }
        }

        /// <summary>
        /// Gets the Label V35.
        /// </summary>
        public static string ServiceWizardLabelSerialV35
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelSerialV35", ModuleType.Wizard); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GuiTdmServiceInfo" /> class.
        /// </summary>
        public GuiTdmServiceInfo()
        {
            // Created once per instance, so rebuilding portList reuses the same style object
            // rather than making a new one per port.
            serialPortStyle = new ExtendedPortAsNodeStyle();
        }

        /// <summary>
        /// method for cleanly deinitializing
        /// </summary>
        protected override void OnDispose()
        {
            // Any exception during teardown is logged with the runtime type name and swallowed, so
            // callers such as RetrieveGraph continue.
            try
            {
                base.OnDispose();
                // Detaches the handler from every GuiBaseContent that AddInfoToElement subscribed,
                // then empties the list. Because RetrieveGraph calls this before redrawing,
                // repeated draws do not leave old handlers attached.
                foreach (var property in propertyForSerialPortNodeTag)
                {
                    property.PropertyChanged -= this.SerialPortConfigPortMode_PropertyChanged;
                }

                propertyForSerialPortNodeTag.Clear();
            }
            catch (Exception ex)
            {
                Common.Logging.Write(Common.KnownTracer.GUI, Common.TracingLevel.Error, "OnDispose {0}: {1}", new object[] { this.GetType().Name, ex.ToString() });
            }
        }

        /// <summary>
        /// Event handler on PropertyChanged
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">PropertyChangedArgs</param>
        private void SerialPortConfigPortMode_PropertyChanged(object sender, EventArgs e)
        {
            // Property changes may be raised off the UI thread. The handler reposts itself
            // asynchronously on the WPF dispatcher with the same sender and arguments, then
            // returns; the reposted call passes this check and does the work.
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new SerialPortConfigPortMode_ChangedDelegate(this.SerialPortConfigPortMode_PropertyChanged), sender, new object[] { e });
                return;
            }

            // Walks from the changed content up to its element. Anything that is not a
            // GuiBaseContent with a ParentProperty whose Element is a Port is ignored without
            // repainting.
            GuiBaseContent gui = sender as GuiBaseContent;
            if (gui == null || gui.ParentProperty == null || gui.ParentProperty.Element == null)
            {
                return;
            }

            Port port = gui.ParentProperty.Element as Port;
            if (port == null)
            {
                return;
            }

            //update the property if he exist in the list
            if (portList.ContainsKey(port))
            {
                SerialPortNodeTag tag = portList[port] as SerialPortNodeTag;

                if (tag == null)
                {
                    return;
                }

                // The tag is flagged for re-rendering and relabelled from the selected item index
                // through SetPort(int). For example, index 2 gives the RS422 label on a CadetBlue
                // background.
                tag.ReRenderElement = true;
                tag.SetPort(gui.SelectedVisibleItemsIndex);
            }

            if (GraphBaseVM != null && GraphBaseVM.ItsGraphControl != null)
            {
                // Forces WPF to repaint the graph control so the relabelled node becomes visible.
                GraphBaseVM.ItsGraphControl.InvalidateVisual();
            }
        }

        /// <summary>
        /// Retrieves the service information form the wizard data for the graph edt.
        /// </summary>
        /// <param name="graphBaseVm">The graph object to draw on.</param>
        /// <param name="wizardData">The wizard data.</param>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            // Order matters. OnDispose first drops handlers left from a previous graph.
            // GraphBaseVM and ServiceDataHandler must then be set before drawing, because
            // DrawTdmGraph reads ServiceDataHandler.
            this.OnDispose(); // if a graph was initialised before , clean it
            InitGraph();
            this.GraphBaseVM = graphBaseVm;
            this.ServiceDataHandler = new TdmWizardDataHandler(wizardData);
            //graph Clear
            this.ClearGraph();

            //graph DrawGraph
            this.DrawTdmGraph();

            //graph Layout
            this.Layout();
        }

        #region Interface

        /// <summary>
        /// Adds the hitless-switching connection to the base list when hitless switching is on. It
        /// is skipped if the model cannot resolve the address or if the list already contains it.
        /// </summary>
        public override List<Connection> GetUsedConnectionsForService(WCFWizardData wizardData)
        {
            List<Connection> connections = base.GetUsedConnectionsForService(wizardData);
            TdmWizardDataHandler tdmData = new TdmWizardDataHandler(wizardData);
            if (tdmData.HitlessSwitching)
            {
                Connection conn = ItsIModel.ModelGetConfiguredElement<Connection>(tdmData.UsedConnectionForHitlessSwitching);
                if (conn != null && !connections.Contains(conn))
                {
                    connections.Add(conn);
                }
            }                       

            return connections;
        }
        /// <inheritdoc />
        public override Dictionary<Connection, bool> GetUsedConnectionsExtraInfoForService(WCFWizardData wizardData)
        {               
            // Same extension as GetUsedConnectionsForService, for the dictionary form. The hitless
            // connection is added with value true only when it is not already a key, so existing
            // entries keep their value.
            Dictionary<Connection, bool> connExtraInfo = base.GetUsedConnectionsExtraInfoForService(wizardData);
         
            TdmWizardDataHandler tdmData = new TdmWizardDataHandler(wizardData);
            if (tdmData.HitlessSwitching)
            {                
                Connection conn = ItsIModel.ModelGetConfiguredElement<Connection>(tdmData.UsedConnectionForHitlessSwitching);
                if (conn != null && !connExtraInfo.ContainsKey(conn))
                {
                    connExtraInfo.Add(conn, true);
                }
            }
           
            return connExtraInfo;
        }

        /// <inheritdoc />
        public override Dictionary<Address, string> GetTdmServiceCounterData(WCFWizardData wizardData)
        {
            TdmWizardDataHandler tdmDataHandler = new TdmWizardDataHandler(wizardData);            
            // Keys are the parent addresses of the selected ports; selected ports with the same
            // parent share one entry. Example: parent Id 12 with bundle 3 gives
            // "12.3".
            return tdmDataHandler.SelectedPorts.GroupBy(portAddress => portAddress.ParentAddress).ToDictionary(group => group.Key, group => group.Key.Id + "." + tdmDataHandler.BundleNumber);
        }

        /// <inheritdoc />
        protected override void AddSelectedPorts()
        {
            // Does nothing unless the current handler is a TdmWizardDataHandler. GetPortInfo runs
            // with full detail to rebuild portList, then each port and tag pair is handed to the
            // base AddSelectedPort with false.
            var tdmDataHandler = this.ServiceDataHandler as TdmWizardDataHandler;

            if (tdmDataHandler == null)
            {
                return;
            }            
            this.GetPortInfo(tdmDataHandler);
            foreach (var keyValuePair in portList)
            {
                AddSelectedPort(keyValuePair.Key, keyValuePair.Value, false);
            }
        }

        #region Monitoring

        /// <summary>
        /// Gets the monitoring control.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="element">The element.</param>
        /// <returns>The monitoring control</returns>
        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            // This is a direct cast, so data must be a CircuitEmulationServiceMonitoringData or an
            // InvalidCastException is thrown.
            return new Gui.WizardService.TdmServiceMonitor((NetworkConfigurator.Service.CircuitEmulationServiceMonitoringData)data);
        }

        #endregion // Monitoring

        #region Properties

        /// <summary>
        /// Gets the properties control.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The properties control</returns>
        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new Gui.WizardService.TdmServicePropertiesControlVM(data, GraphBaseVM, true);
        }

        #endregion // Properties

        /// <summary>
        /// Retrieves the port information from the service element
        /// </summary>
        /// <param name="serviceElement">service element</param>
        /// <param name="addInfo">add info or not</param>
        /// <returns>the port information</returns>
        public override Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, bool addInfo = false)
        {
            // Clearing first means a non-Service element yields an empty dictionary instead of the
            // previous ports. The return value is the shared field itself, so later calls that
            // rebuild portList change what the caller holds.
            portList.Clear();
            var service = serviceElement as Service;
            if (service == null)
            {
                return portList;
            }

            var serviceDataHandler = service.GetDatahandler() as TdmWizardDataHandler;
     
            // With detail false, CESoP ports use ExtendedPortAsNodeStyle instead of a per-port
            // timeslot style. If the element's data handler is not TDM, GetPortInfo leaves the
            // list empty.
            this.GetPortInfo(serviceDataHandler, false);
            if (addInfo)
            {
                // AddInfoToElement only hooks ports already in portList, so it must run after
                // GetPortInfo, as it does here.
                this.AddInfoToElement(serviceElement);
            }

            return this.portList;
        }

        /// <summary>
        /// Add info to the element
        /// </summary>
        /// <param name="serviceElement">service element</param>
        public override void AddInfoToElement(IElement serviceElement)
        {
            var service = serviceElement as Service;
            if (service == null)
            {
                return;
            }

            var serviceDataHandler = service.GetDatahandler() as TdmWizardDataHandler;
            if (serviceDataHandler == null)
            {
                return;
            }

            // Only serial services get mode tracking. For any other protocol, this method leaves
            // everything unchanged.
            if (serviceDataHandler.TdmProtocol == NetworkConfigurator.Service.TdmDefines.TdmProtocol.Serial)
            {
                foreach (var portAddress in serviceDataHandler.SelectedPorts)
                {
                    // Each selected address is resolved to a configured port. Only ports already
                    // drawn in portList are hooked, through their "SerialPortConfigPortMode"
                    // property.
                    var port = ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                  
                    if (port != null && portList.ContainsKey(port))
                    {
                        var property = port.GetProperty(string.Empty, string.Empty, "SerialPortConfigPortMode");

                        //add property changed eventhandler
                        if (property != null)
                        {
                            // The content is kept in propertyForSerialPortNodeTag so that
                            // OnDispose can later remove this exact subscription.
                            property.GuiBaseContent.PropertyChanged += this.SerialPortConfigPortMode_PropertyChanged;
                            propertyForSerialPortNodeTag.Add(property.GuiBaseContent);
                        }
                    }
                }

                //reset the property for the serialport
                foreach (var gui in propertyForSerialPortNodeTag)
                {
                    // For every hooked content that still has a parent property and element, the
                    // element is asked to process just that one property identifier with
                    // Selection.Measured.
                    if (gui.ParentProperty != null && gui.ParentProperty.Element != null)
                    {
                        var propertyIds = new List<PropertyIdentifier> { gui.ParentProperty.GetPropertyIdentifier() };
                        gui.ParentProperty.Element.ProcessElementProperties(propertyIds, Selection.Measured);
                    }
                }
            }
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Draws the TDM graph.
        /// </summary>
        private void DrawTdmGraph()
        {
            // The base drawing runs first. If the handler names a hitless-switching connection
            // that resolves in the model, that connection is then added to the graph with its LSP
            // QoS labels, both with true. Each failed guard returns silently, leaving only the
            // base drawing.
            Drawgraph();

            var tdmDataHandler = this.ServiceDataHandler as TdmWizardDataHandler;

            if (tdmDataHandler == null)
            {
                return;
            }

            if (tdmDataHandler.UsedConnectionForHitlessSwitching == null)
            {
                return;
            }

            Connection connection = ItsIModel.ModelGetConfiguredElement<Connection>(tdmDataHandler.UsedConnectionForHitlessSwitching);

            if (connection == null)
            {
                return;
            }

            AddConnectionInGraph(connection, true);
            SetLspQosLabels(connection, true);
        }

        /// <summary>
        /// Gets the port information for TDM transport
        /// </summary>
        /// <param name="serviceDataHandler">the service data handler</param>
        /// <param name="detail">with or without detail</param>
        private void GetPortInfo(TdmWizardDataHandler serviceDataHandler, bool detail = true)
        {
            // Always cleared first, so a null handler or null port list leaves portList empty
            // rather than holding the previous service's ports.
            portList.Clear();

            if (serviceDataHandler == null || serviceDataHandler.SelectedPorts == null)
            {
                return;
            }

            //serial
            if (serviceDataHandler.TdmProtocol == NetworkConfigurator.Service.TdmDefines.TdmProtocol.Serial)
            {
                foreach (Address portAddress in serviceDataHandler.SelectedPorts)
                {
                    Port port = ItsIModel.ModelGetConfiguredElement<Port>(portAddress); 

                    if (port != null && !portList.ContainsKey(port))
                    {
                        var style = serialPortStyle;

                        // The initializer sets IsSync and IsFull before SetPort runs, and SetPort
                        // depends on both. For example, sync type Sync with a V35 interface and
                        // FullMode true gives index 8.
                        SerialPortNodeTag serialPortNodeTag = new SerialPortNodeTag(style, false, NetworkNodeTag.EnumNodeStatus.eService)
                        {
                            ItsElement = port,
                           IhlLayer = 4,
                            IsSync = serviceDataHandler.SerialSyncType == NetworkConfigurator.Service.TdmDefines.SerialSyncType.Sync,
                            IsFull = serviceDataHandler.FullMode
                        };

                        //determine the port index
                        serialPortNodeTag.SetPort(serviceDataHandler.SerialAsyncInterface, serviceDataHandler.SerialSyncInterface);
                    
                        portList.Add(port, serialPortNodeTag);
                    }
                }
            }
            else if (serviceDataHandler.TdmType == NetworkConfigurator.Service.TdmDefines.TdmType.Satop ||
                     serviceDataHandler.TdmProtocol == NetworkConfigurator.Service.TdmDefines.TdmProtocol.Sgmii) 
            {
                foreach (Address portAddress in serviceDataHandler.SelectedPorts)
                {
                    Port port = ItsIModel.ModelGetConfiguredElement<Port>(portAddress);

                    if (port != null && !portList.ContainsKey(port))
                    {
                        // The overridden GetPortAsNodeTag always returns a TdmPortNodeTag, so the
                        // cast succeeds. Setting TdmType also sets the node's label, for example
                        // the port-based label for SAToP.
                        PortAsNodeTag node = this.GetPortAsNodeTag(port, serialPortStyle, false, 4);
                        TdmPortNodeTag tag = node as TdmPortNodeTag;
                        if(tag != null)
                        {
                            tag.TdmType = serviceDataHandler.TdmType;
                        }

                        portList.Add(port, node);
                    }
                }
            }
            else if (serviceDataHandler.TdmType == NetworkConfigurator.Service.TdmDefines.TdmType.Cesop)
            {
                // CESoP reads SelectedTimeslotsPerPort instead of SelectedPorts. Ports with no
                // selected timeslots, or addresses that do not resolve, are not drawn.
                foreach (KeyValuePair<Address, List<int>> keyValuePair in serviceDataHandler.SelectedTimeslotsPerPort)
                {
                    var port = ItsIModel.ModelGetConfiguredElement<Port>(keyValuePair.Key);
                    if (keyValuePair.Value.Count != 0 && port != null)
                    {
                        // The style is sized by the number of selected timeslots; timeslots {1, 2,
                        // 5} give TdmPortNodeStyle(3). It is used only when detail is true.
                        var tdmPortNodeStyle = new TdmPortNodeStyle(keyValuePair.Value.Count);

                        var itdmPort = port as ITdmServicePort;
                        // A port counts as T1 only if it implements ITdmServicePort and reports
                        // the T1 protocol; any other port is marked not T1.
                        Boolean isT1 = (itdmPort != null) && (itdmPort.Protocol == NetworkConfigurator.Service.TdmDefines.TdmProtocol.T1);                        

                        PortAsNodeTag node = this.GetPortAsNodeTag(port, detail ? tdmPortNodeStyle : this.ExtendedPortAsNodeStyle, false, 4);
                        TdmPortNodeTag tag = node as TdmPortNodeTag;
                        if (tag != null)
                        {
                            tag.TdmProtocolIsT1 = isT1;
                            tag.TsSelected = keyValuePair.Value;
                            tag.TdmType = serviceDataHandler.TdmType;
                        }

                        portList.Add(port, node);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the port as node tag
        /// </summary>
        /// <param name="port">the port element</param>
        /// <param name="style">the style</param>
        /// <param name="enabled">enabled or not</param>
        /// <param name="ihlLayer">the layer</param>
        /// <returns>port as node tag</returns>
        protected override PortAsNodeTag GetPortAsNodeTag(Port port, PortAsNodeStyle style, bool enabled, int ihlLayer)
        {
            // Always builds a TdmPortNodeTag with the default tdmProtocolIsT1 of false, which
            // GetPortInfo relies on when it casts the result.
            return new TdmPortNodeTag(style, enabled, NetworkNodeTag.EnumNodeStatus.eService)
            {
                ItsElement = port,
                IhlLayer = ihlLayer
            };
        }   

        #endregion
    }
}
