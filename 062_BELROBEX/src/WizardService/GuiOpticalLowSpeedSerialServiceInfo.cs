/*
 * Supplies the wizard graph and port information for optical low-speed serial services. The static
 * properties return translated labels for serial modes, interfaces, roles and parity.
 * RetrieveGraph installs a data handler and builds the graph. AddSelectedPorts and
 * RetrievePortInfo both go through GetPortInfo, which refills the shared portList with a node tag
 * for each selected port that has a configured Port. AddInfoToElement reprocesses the properties
 * held in propertyForSerialPortNodeTag, and the counter data maps each selected port address to
 * its text.
 */
namespace BELROBEX.WizardService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Gui.WizardService;
    using EvveLia;
    using GuiRD;
    using GUIModel;
    using Gui.Service;
    using NetworkConfigurator.ServiceWizard;
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.yFiles.UI.LabelModels;

    public class GuiOpticalLowSpeedSerialServiceInfo : GuiServiceInfo
    {
        public GuiOpticalLowSpeedSerialServiceInfo()
        {
            ExteriorLabelModel exteriorLabelModel = new ExteriorLabelModel();
            exteriorLabelModel.Insets = new InsetsD(30);
            GenericLabelModel labelModel = new GenericLabelModel(exteriorLabelModel.CreateParameter(ExteriorLabelModel.Position.North));
        }

        /// <summary>
        /// Each label getter translates its key in the Wizard module on every access rather than
        /// caching the result.
        /// </summary>
        public static string ServiceWizardLabelSerialSync
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialSync", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSericalAsync
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSericalAsync", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialRS232
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialRS232", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialRS422
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialRS422", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialRS485
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialRS485", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialX21
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialX21", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialV35
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialV35", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialDce
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialDce", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialDte
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialDte", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialNoParity
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialNoParity", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialParityOdd
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialParityOdd", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialParityEven
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialParityEven", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialParityMark
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialParityMark", ModuleType.Wizard);
            }
        }

        public static string ServiceWizardLabelSerialParitySpace
        {
            get
            {
                return GuiTranslation.Translate("ServiceWizardLabelSerialParitySpace", ModuleType.Wizard);
            }
        }

        protected override void OnDispose()
        {
            // The base cleanup runs first; if it throws, the list is not cleared, and the
            // exception is logged instead of being passed on.
            try
            {
                base.OnDispose();
                this.propertyForSerialPortNodeTag.Clear();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "OnDispose {0}: {1}", new object[]
                {
                    base.GetType().Name,
                    ex.ToString()
                });
            }
        }

        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            // The graph is reset, then its view model and data handler are assigned before
            // CreateGraph runs.
            base.InitGraph();
            base.GraphBaseVM = graphBaseVm;
            base.ServiceDataHandler = new OpticalLowSpeedSerialWizardDataHandler(wizardData);
            base.AddExtraLabels = false;
            base.CreateGraph();
        }

        protected override void AddSelectedPorts()
        {
            // Any other handler type leaves the graph without selected ports.
            OpticalLowSpeedSerialWizardDataHandler serialHandler = base.ServiceDataHandler as OpticalLowSpeedSerialWizardDataHandler;
            if (serialHandler == null)
            {
                return;
            }

            this.GetPortInfo(serialHandler);
            // portList was just refilled by GetPortInfo, so only ports from this handler are
            // added.
            foreach (KeyValuePair<Port, NetworkNodeTag> portItem in this.portList)
            {
                base.AddSelectedPort(portItem.Key, portItem.Value, false, null);
            }
        }

        /// <summary>
        /// Returns the shared portList instance itself, so a later call from this object refills
        /// the dictionary a caller already holds. A non-Service element gives an empty dictionary,
        /// and so does a service with no stored wizard data, since its handler is then null.
        /// </summary>
        public override Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, bool addInfo = false)
        {
            this.portList.Clear();
            Service service = serviceElement as Service;
            if (service == null)
            {
                return this.portList;
            }

            OpticalLowSpeedSerialWizardDataHandler serialHandler = service.GetDatahandler(false) as OpticalLowSpeedSerialWizardDataHandler;
            this.GetPortInfo(serialHandler);
            if (addInfo)
            {
                this.AddInfoToElement(serviceElement);
            }

            return this.portList;
        }

        public override void AddInfoToElement(IElement serviceElement)
        {
            Service service = serviceElement as Service;
            if (service == null)
            {
                return;
            }

            // Only services whose handler is the optical low-speed serial type are processed.
            if (!(service.GetDatahandler(false) is OpticalLowSpeedSerialWizardDataHandler))
            {
                return;
            }

            foreach (GuiBaseContent propertyForSerialPortNodeTagItem in this.propertyForSerialPortNodeTag)
            {
                // Items without a parent property, or whose property has no element, are skipped.
                if (propertyForSerialPortNodeTagItem.ParentProperty != null)
                {
                    if (propertyForSerialPortNodeTagItem.ParentProperty.Element != null)
                    {
                        // Each property is reprocessed on its own with a one-item identifier list,
                        // against the configured selection.
                        List<PropertyIdentifier> sourcePropertyIdentifier = new List<PropertyIdentifier>();
                        sourcePropertyIdentifier.Add(propertyForSerialPortNodeTagItem.ParentProperty.GetPropertyIdentifier());
                        propertyForSerialPortNodeTagItem.ParentProperty.Element.ProcessElementProperties(sourcePropertyIdentifier, Selection.Configured);
                    }
                }
            }
        }

        public Dictionary<Address, string> GetOpticalLowSpeedSerialServiceCounterData(WCFWizardData wizardData)
        {
            OpticalLowSpeedSerialWizardDataHandler handler = new OpticalLowSpeedSerialWizardDataHandler(wizardData);
            IEnumerable<Address> keys = handler.SelectedPorts;
            // Keys must be distinct: if SelectedPorts holds two equal addresses, ToDictionary
            // throws ArgumentException.
            return keys.ToDictionary(portAddress => portAddress, portAddress => portAddress.ToString());
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            // A new properties control is created on every call, bound to the current graph view
            // model.
            return new OpticalLowSpeedSerialServicePropertiesControlVM(data, base.GraphBaseVM, true);
        }

        private void GetPortInfo(OpticalLowSpeedSerialWizardDataHandler serviceDataHandler)
        {
            // Cleared first, so a null handler or null port list leaves the dictionary empty
            // rather than stale.
            this.portList.Clear();
            if (serviceDataHandler == null || serviceDataHandler.SelectedPorts == null)
            {
                return;
            }

            foreach (Address portAddress in serviceDataHandler.SelectedPorts)
            {
                // Addresses with no configured Port in the model are skipped.
                Port physicalPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                if (physicalPort != null)
                {
                    // Several addresses resolving to the same Port produce a single entry.
                    if (!this.portList.ContainsKey(physicalPort))
                    {
                        PortAsNodeTag newPort = this.GetPortAsNodeTag(physicalPort, base.ExtendedPortAsNodeStyle, false, 4);
                        this.portList.Add(physicalPort, newPort);
                    }
                }
            }
        }

        protected override PortAsNodeTag GetPortAsNodeTag(Port port, PortAsNodeStyle style, bool enabled, int ihlLayer)
        {
            // Always creates the serial-specific tag with normal status, then binds it to the port
            // and the given layer.
            PortAsNodeTag portAsNodeTag = new OpticalLowSpeedSerialPortNodeTag(style, enabled, NetworkNodeTag.EnumNodeStatus.eNormal);
            portAsNodeTag.ItsElement = port;
            portAsNodeTag.IhlLayer = ihlLayer;
            return portAsNodeTag;
        }

        /// <summary>
        /// Its items are read by AddInfoToElement and cleared on dispose.
        /// </summary>
        private readonly List<GuiBaseContent> propertyForSerialPortNodeTag = new List<GuiBaseContent>();

        /// <summary>
        /// Keyed by Port and reused across calls; GetPortInfo clears it each time.
        /// </summary>
        private readonly Dictionary<Port, NetworkNodeTag> portList = new Dictionary<Port, NetworkNodeTag>();
    }
}
