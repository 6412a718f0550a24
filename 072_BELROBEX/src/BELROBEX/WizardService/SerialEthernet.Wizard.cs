/*
 * Provides the wizard and the graph presentation of a serial-over-Ethernet service.
 * GuiSerialEthernetServiceWizard fixes the wizard's data, page order and XAML resources.
 * GuiSerialEthernetServiceInfo turns the service's selected port addresses into graph nodes.
 * GetPortInfo rebuilds the shared portList with one SerialEthernetPortNodeTag per configured port,
 * sorted by name. AddInfoToElement subscribes to each listed port's SerialPortConfigPortMode
 * property so that a mode change relabels its node on the UI thread, and OnDispose removes those
 * subscriptions. SerialEthernetPortNodeTag maps an interface or mode index to a label text and a
 * background colour.
 */
using BELROBEX.Common;
using BELROBEX.Gui.WizardService;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BELROBEX.WizardService
{
    public class GuiSerialEthernetServiceWizard : GuiServiceWizard
    {
        public GuiSerialEthernetServiceWizard(IModel owner) : base(owner)
        {
            // Starts from the data of a fresh handler; GetDataHandler later stamps the wizard type
            // onto it.
            WizardData = new SerialEthernetWizardDataHandler().WizardData;
            WizardName = typeof(ServiceWizardSerialEthernet).Name;
            ProtocolType = typeof(NetworkConfigurator.Service.SerialEthernet).Name;
            ServiceTypeControl = new SerialEthernetServiceTypeControlVM(this);
            // Pages are discovered in the executing assembly; the order they follow comes from
            // XTranWizardPageDefinitions.
            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                // Connecting Mechanism for XAML-WPF: URI-notation: specify the path to the actual file
                // that hold our graphic. "/{Assembly_name};component{Path_to_component}/{Control_file.xaml}"
                WizardXamlResourceDict = new System.Windows.ResourceDictionary()
                {
                    Source =
                        new System.Uri(
                            string.Format("/{0};component/Wizard/RDSerialEthernetServiceWizard.xaml",
                                Assembly.GetExecutingAssembly().GetName().Name), System.UriKind.Relative)
                };
            }
            catch (System.Exception ex)
            {
                // A failure to load the dictionary is only written to the console. Construction
                // still completes, and WizardXamlResourceDict keeps whatever value it already had.
                System.Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        // collegamento pagine wizard
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();

        /// <summary>
        /// Maps each page view-model's type name to its step, from the info page at 1 to routing
        /// load at 9. The dictionary is static, so every wizard instance shares this single object.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
        {
            {typeof (WizardInfoPageViewModel).Name, 1},
            {typeof (WizardTypeSelectionViewModel).Name, 2},
            {typeof (WizardSerialEthernetPortSelectionViewModel).Name, 3},
            {typeof (WizardXtranSelectionViewModel).Name, 4},
            {typeof (WizardQosQuestionPageViewModel).Name, 5},
            {typeof (WizardSerialEthernetQosParamsPageViewModel).Name, 6},
            {typeof (WizardPseudoWireLabelSelectionViewModel).Name, 7},
            {typeof (WizardSummaryPageViewModel).Name, 8},
            {typeof (WizardRoutingLoadPageViewModel).Name, 9}
        };

        /// <summary>
        /// Returns the shared static instance itself, so any change a caller makes is seen by every
        /// instance.
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiSerialEthernetServiceInfo();
        }

        /// <summary>
        /// Sets the wizard type first, so both branches wrap data that carries it.
        /// </summary>
        public override WizardDataHandler GetDataHandler()
        {
            WizardData.WizardType = ServiceWizardSerialEthernet.WizardType;

            if (WizardData is global::SerialEthernetWizardData)
            {
                return new SerialEthernetWizardDataHandler(WizardData as global::SerialEthernetWizardData);
            }
            else
            {
                // Data of another class is converted through the SerialEthernetWizardData
                // constructor. The handler then wraps that new object rather than WizardData.
                return new SerialEthernetWizardDataHandler(new global::SerialEthernetWizardData(WizardData));
            }
        }
    }

    public class GuiSerialEthernetServiceInfo : GuiServiceInfo
    {
        /// <summary>
        /// Combines two north-side exterior positions with insets of 30 and 60, used to place the
        /// icons added to selected ports.
        /// </summary>
        private yWorks.yFiles.UI.LabelModels.GenericLabelModel iconGenericLabelModel;

        /// <summary>
        /// Signature used to re-post the property-changed handler onto the dispatcher thread.
        /// </summary>
        private delegate void SerialPortConfigPortMode_ChangedDelegate(object sender, System.EventArgs e);

        /// <summary>
        /// Every property content subscribed by AddInfoToElement. OnDispose unsubscribes each entry
        /// and then clears the list.
        /// </summary>
        private List<BELROBEX.GuiRD.GuiBaseContent> propertyForSerialPortNodeTag = new List<BELROBEX.GuiRD.GuiBaseContent>();

        /// <summary>
        /// Port-to-node map shared by GetPortInfo, AddSelectedPorts, AddInfoToElement and the
        /// property-changed handler. GetPortInfo clears and rebuilds it.
        /// </summary>
        private Dictionary<BELROBEX.GUIModel.Port, NetworkNodeTag> portList = new Dictionary<BELROBEX.GUIModel.Port, NetworkNodeTag>();

        /// <summary>
        /// Each label is translated again on every read; nothing is cached.
        /// </summary>
        public static string ServiceWizardLabelSerialSync { get { return GuiTranslation.Translate("ServiceWizardLabelSerialSync", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSericalAsync { get { return GuiTranslation.Translate("ServiceWizardLabelSericalAsync", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialRS232 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS232", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialRS422 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS422", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialRS485 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS485", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialX21 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialX21", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialV35 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialV35", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialDce { get { return GuiTranslation.Translate("ServiceWizardLabelSerialDce", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialDte { get { return GuiTranslation.Translate("ServiceWizardLabelSerialDte", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialNoParity { get { return GuiTranslation.Translate("ServiceWizardLabelSerialNoParity", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialParityOdd { get { return GuiTranslation.Translate("ServiceWizardLabelSerialParityOdd", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialParityEven { get { return GuiTranslation.Translate("ServiceWizardLabelSerialParityEven", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialParityMark { get { return GuiTranslation.Translate("ServiceWizardLabelSerialParityMark", BELROBEX.GuiRD.ModuleType.Wizard); } }
        public static string ServiceWizardLabelSerialParitySpace { get { return GuiTranslation.Translate("ServiceWizardLabelSerialParitySpace", BELROBEX.GuiRD.ModuleType.Wizard); } }

        public GuiSerialEthernetServiceInfo()
        {
            var rightLabelModel = new yWorks.yFiles.UI.LabelModels.ExteriorLabelModel()
            {
                Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(30)
            };
            var rightLabelModel1 = new yWorks.yFiles.UI.LabelModels.ExteriorLabelModel()
            {
                Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(60)
            };

            iconGenericLabelModel = new yWorks.yFiles.UI.LabelModels.GenericLabelModel(rightLabelModel.CreateParameter(yWorks.yFiles.UI.LabelModels.ExteriorLabelModel.Position.North));
            iconGenericLabelModel.AddParameter(rightLabelModel1.CreateParameter(yWorks.yFiles.UI.LabelModels.ExteriorLabelModel.Position.North)); ;
        }

        /// <summary>
        /// The base cleanup runs before the unsubscribing. Any exception is logged and not
        /// rethrown. If the base call throws, the handlers stay attached and the list is not
        /// cleared.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
                foreach (var item in propertyForSerialPortNodeTag)
                {
                    item.PropertyChanged -= SerialPortConfigPortMode_PropertyChanged;
                }
                propertyForSerialPortNodeTag.Clear();
            }
            catch (System.Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Called from another thread, it re-queues itself on the dispatcher with the same sender
        /// and arguments and returns at once; the work below then runs on the UI thread.
        /// </summary>
        private void SerialPortConfigPortMode_PropertyChanged(object sender, System.EventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new SerialPortConfigPortMode_ChangedDelegate(SerialPortConfigPortMode_PropertyChanged), sender, e);
            }
            else
            {
                BELROBEX.GuiRD.GuiBaseContent element = sender as BELROBEX.GuiRD.GuiBaseContent;
                // Only a GuiBaseContent whose parent property belongs to a port can be mapped to a
                // node; anything else is ignored.
                if (element == null || element.ParentProperty == null || element.ParentProperty.Element == null)
                {
                    return;
                }

                var packetPort = element.ParentProperty.Element as BELROBEX.GUIModel.Port;
                if (packetPort == null)
                {
                    return;
                }

                // Only ports already in portList are relabelled. The graph is redrawn whenever the
                // sender resolves to a port, even one not in the list.
                if (portList.ContainsKey(packetPort))
                {
                    SerialEthernetPortNodeTag serialTag = portList[packetPort] as SerialEthernetPortNodeTag;
                    if (serialTag == null)
                    {
                        return;
                    }
                    serialTag.ReRenderElement = true;
                    // The selected item index is used directly as the mode index. For example, 3
                    // gives "# " plus the RS422 label on CadetBlue.
                    serialTag.SetPort(element.SelectedVisibleItemsIndex);
                }
                if (GraphBaseVM != null && GraphBaseVM.ItsGraphControl != null)
                {
                    GraphBaseVM.ItsGraphControl.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// Styles are prepared first, and GraphBaseVM and ServiceDataHandler are both assigned
        /// before CreateGraph runs. AddSelectedPorts reads both of them.
        /// </summary>
        public override void RetrieveGraph(BELROBEX.EvveLia.IMyGraphBase graphBaseVm, BELROBEX.WCFWizardData wizardData)
        {
            // Setting up GraphStyles
            InitGraph();

            GraphBaseVM = graphBaseVm;

            ServiceDataHandler = new SerialEthernetWizardDataHandler(wizardData as global::SerialEthernetWizardData);
            CreateGraph();
        }

        /// <summary>
        /// If the handler is not a serial-Ethernet one, nothing is added. Otherwise portList is
        /// rebuilt and every node is added before any icon.
        /// </summary>
        protected override void AddSelectedPorts()
        {
            var serialData = ServiceDataHandler as SerialEthernetWizardDataHandler;
            if (serialData == null)
            {
                return;
            }
            GetPortInfo(serialData);

            foreach (var item in portList)
            {
                AddSelectedPort(item.Key, item.Value);
            }

            // Aggiungo i grafini
            foreach (var item in serialData.SelectedModePerPort)
            {
                // Only ports whose mode flag is true get the owner icon. Ports with false, and
                // addresses not resolving to a configured port, are skipped.
                if (!item.Value)
                {
                    continue;
                }
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item.Key);
                if (port != null)
                {
                    BELROBEX.EvveLia.MyIconLabelStyle opticalStyle = new BELROBEX.EvveLia.MyIconLabelStyle(BELROBEX.EvveLia.MyIcons.OwnerIcon(),
                      iconGenericLabelModel.CreateDefaultParameter(), "");
                    if (GraphBaseVM != null)
                    {
                        GraphBaseVM.GraphAddIcon(port, opticalStyle);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing first means a non-service element yields an empty result. The live portList
        /// field is returned, not a copy, so a later call changes what the caller holds.
        /// </summary>
        public override Dictionary<BELROBEX.GUIModel.Port, NetworkNodeTag> RetrievePortInfo(BELROBEX.GuiRD.IElement serviceElement, bool addInfo = false)
        {
            portList.Clear();

            var service = serviceElement as BELROBEX.GUIModel.Service;
            if (service == null)
            {
                return portList;
            }

            // A handler of another type arrives here as null, and GetPortInfo then leaves the list
            // empty.
            var serialData = service.GetDatahandler(false) as SerialEthernetWizardDataHandler;
            GetPortInfo(serialData);

            if (addInfo)
            {
                AddInfoToElement(serviceElement);
            }

            return portList;
        }

        /// <summary>
        /// Expects portList to be filled already. RetrievePortInfo with addInfo true fills it just
        /// before calling this method.
        /// </summary>
        public override void AddInfoToElement(BELROBEX.GuiRD.IElement serviceElement)
        {
            var service = serviceElement as BELROBEX.GUIModel.Service;
            if (service == null)
            {
                return;
            }

            var serialData = service.GetDatahandler(false) as SerialEthernetWizardDataHandler;
            if (serialData == null)
            {
                return;
            }

            foreach (var item in serialData.SelectedPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item);
                // Selected ports missing from portList, or lacking the SerialPortConfigPortMode
                // property, get no subscription.
                if (port != null && portList.ContainsKey(port))
                {
                    BELROBEX.GuiRD.IPropertyGui prop = port.GetProperty(string.Empty, string.Empty, "SerialPortConfigPortMode");
                    if (prop != null)
                    {
                        // Each call adds one subscription and one list entry per matching port.
                        // OnDispose removes one subscription per list entry.
                        prop.GuiBaseContent.PropertyChanged += SerialPortConfigPortMode_PropertyChanged;
                        propertyForSerialPortNodeTag.Add(prop.GuiBaseContent);
                    }
                }
            }

            // Walks the whole list, including entries from earlier calls. Each owning element is
            // asked to process that property under Selection.Configured.
            foreach (var item in propertyForSerialPortNodeTag)
            {
                if (item.ParentProperty != null && item.ParentProperty.Element != null)
                {
                    List<PropertyIdentifier> dependencyProperties = new List<PropertyIdentifier>();
                    dependencyProperties.Add(item.ParentProperty.GetPropertyIdentifier());
                    item.ParentProperty.Element.ProcessElementProperties(dependencyProperties, Selection.Configured);
                }
            }
        }

        public override Dictionary<Address, string> GetSerialEthernetServiceCounterData(WCFWizardData wizardData)
        {
            // Maps each selected port address to its string form. ToDictionary throws if the same
            // address appears twice.
            return (new SerialEthernetWizardDataHandler(wizardData as global::SerialEthernetWizardData)).SelectedPorts.ToDictionary<Address, Address, string>(portAddress => portAddress, portAddress => portAddress.ToString());
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new SerialEthernetServicePropertiesControlVM(data, GraphBaseVM, true);
        }

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            // The cast through object compiles whatever MonitoringData is. At run time it throws
            // InvalidCastException unless data is the serial-Ethernet monitoring data type.
            return new SerialEthernetServiceMonitor((global::SerialEthernetService.NetworkConfigurator.Service.SerialEthernetServiceMonitoringData)(object)data);
        }

        /// <summary>
        /// Rebuilds portList from the handler's selected addresses. Addresses without a configured
        /// port are dropped, the ports are sorted by element name, and a port already present is
        /// added once only.
        /// </summary>
        private void GetPortInfo(SerialEthernetWizardDataHandler serviceDataHandler)
        {
            portList.Clear();
            if (serviceDataHandler == null || serviceDataHandler.SelectedPorts == null)
            {
                return;
            }

            List<Port> portInService = new List<Port>();
            foreach (var item in serviceDataHandler.SelectedPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item);
                if (port != null)
                {
                    portInService.Add(port);
                }
            }

            // Per mostrare le porte ordinate
            portInService.Sort(Statics.ElementNameCompare);

            foreach (var port in portInService)
            {
                if (portList.ContainsKey(port))
                {
                    continue;
                }
                // Nodes are created disabled on layer 4.
                var newStyle = GetPortAsNodeTag(port, ExtendedPortAsNodeStyle, false, 4);
                var serialTag = newStyle as SerialEthernetPortNodeTag;
                if (serialTag != null)
                {
                    // Every port starts with the label of the handler's async interface. For
                    // example, RS485 leads to SetPort(4), giving the RS485 label on PowderBlue.
                    serialTag.SetPort(serviceDataHandler.SerialAsyncInterface);
                }
                portList.Add(port, newStyle);
            }
        }

        /// <summary>
        /// Always builds a serial-Ethernet tag in normal status, so the cast in GetPortInfo
        /// succeeds.
        /// </summary>
        protected override BELROBEX.EvveLia.PortAsNodeTag GetPortAsNodeTag(BELROBEX.GUIModel.Port port, BELROBEX.EvveLia.PortAsNodeStyle style, bool enabled, int ihlLayer)
        {
            var newStyle = new SerialEthernetPortNodeTag(style, enabled, NetworkNodeTag.EnumNodeStatus.eNormal);
            newStyle.ItsElement = port;
            newStyle.IhlLayer = ihlLayer;

            return newStyle;
        }

    }

    public class SerialEthernetPortNodeTag : BELROBEX.EvveLia.PortAsNodeTag
    {
        public Boolean IsSync { get; set; }

        public SerialEthernetPortNodeTag(BELROBEX.EvveLia.IDefaultNodeStyle nodeStyle, bool nodeEnabled, NetworkNodeTag.EnumNodeStatus nodeStatus)
          : base(nodeStyle, nodeEnabled, nodeStatus)
        {
            // The default colour matches modes 0 and 1, so an unlabelled port looks like RS232.
            BackgroundColor = System.Windows.Media.Brushes.CornflowerBlue;
        }

        /// <summary>
        /// RS232, RS422 and RS485 map to the unprefixed modes 0, 2 and 4. Any other value leaves
        /// the tag unchanged.
        /// </summary>
        public void SetPort(NetworkConfigurator.Service.SerialEthernetDefines.SerialAsyncInterface asyncInterface)
        {
            switch (asyncInterface)
            {
                case NetworkConfigurator.Service.SerialEthernetDefines.SerialAsyncInterface.RS232:
                    SetPort(0);
                    break;
                case NetworkConfigurator.Service.SerialEthernetDefines.SerialAsyncInterface.RS422:
                    SetPort(2);
                    break;
                case NetworkConfigurator.Service.SerialEthernetDefines.SerialAsyncInterface.RS485:
                    SetPort(4);
                    break;
            }
        }

        // L'indice è quello definito sulla proprietà SerialPortConfigPortMode
        public void SetPort(Int32 index)
        {
            // Indexes 0 to 4 are async interfaces; 1 and 3 add a "# " prefix to their RS232 and
            // RS422 labels. Indexes 5 to 8 combine the optimised or full sync label with X21 or
            // V35. Any other index leaves the label and colour as they were.
            switch (index)
            {
                case 0:
                    ExtraInfo = GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS232;
                    BackgroundColor = System.Windows.Media.Brushes.CornflowerBlue;
                    break;
                case 1:
                    ExtraInfo = "# " + GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS232;
                    BackgroundColor = System.Windows.Media.Brushes.CornflowerBlue;
                    break;
                case 2:
                    ExtraInfo = GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS422;
                    BackgroundColor = System.Windows.Media.Brushes.CadetBlue;
                    break;
                case 3:
                    ExtraInfo = "# " + GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS422;
                    BackgroundColor = System.Windows.Media.Brushes.CadetBlue;
                    break;
                case 4:
                    ExtraInfo = GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS485;
                    BackgroundColor = System.Windows.Media.Brushes.PowderBlue;
                    break;
                case 5:
                    ExtraInfo = GuiTranslation.Translate("SyncSerialOptimisedMode", BELROBEX.GuiRD.ModuleType.Wizard) + " - " +
                      GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialX21;
                    BackgroundColor = System.Windows.Media.Brushes.LightSkyBlue;
                    break;
                case 6:
                    ExtraInfo = GuiTranslation.Translate("SyncSerialFullMode", BELROBEX.GuiRD.ModuleType.Wizard) + " - " +
                      GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialX21;
                    BackgroundColor = System.Windows.Media.Brushes.LightSkyBlue;
                    break;
                case 7:
                    ExtraInfo = GuiTranslation.Translate("SyncSerialOptimisedMode", BELROBEX.GuiRD.ModuleType.Wizard) + " - " +
                      GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialV35;
                    BackgroundColor = System.Windows.Media.Brushes.LightSteelBlue;
                    break;
                case 8:
                    ExtraInfo = GuiTranslation.Translate("SyncSerialFullMode", BELROBEX.GuiRD.ModuleType.Wizard) + " - " +
                      GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialV35;
                    BackgroundColor = System.Windows.Media.Brushes.LightSteelBlue;
                    break;
            }
        }
    }
}
