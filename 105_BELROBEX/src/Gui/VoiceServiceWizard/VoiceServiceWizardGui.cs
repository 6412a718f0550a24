/*
 * Sets up the voice service form of the Ethernet service wizard, and the service info object that
 * turns a voice service's selected port addresses into graph node tags. GuiVoiceServiceWizard
 * fixes the page order, takes its starting WizardData from a new VoiceServiceWizardDataHandler,
 * loads its pages and XAML from the executing assembly, and hands out data handlers bound to that
 * data. GuiVoiceServiceInfo keeps one portList that GetPortInfo clears and refills on every call.
 * RetrievePortInfo, AddSelectedPorts and RetrieveGraph therefore each leave behind only the ports
 * of the handler they used last.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using BELROBEX.Gui.WizardService;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.WizardService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

// ReSharper disable once CheckNamespace
namespace BELROBEX.Gui.VoiceServiceWizard
{
	public class GuiVoiceServiceWizard : GuiEthernetServiceWizard
	{
		/// <summary>
		/// Define all of the pages that are part of the Voice Service Wizard and their 
		/// relative order.
		/// </summary>
		// ReSharper disable once MemberHidesStaticFromOuterClass
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardInfoPageViewModel).Name,					1},
			{ typeof(WizardTypeSelectionViewModel).Name,			2},
			{ typeof(WizardVoiceServicePortSelectionViewModel).Name,		3},
			{ typeof(WizardVoiceServiceL3VlanSelectionViewModel).Name,        4},
			{ typeof(WizardVoiceTagUntagSelectionViewModel).Name,				5},
			{ typeof(WizardVoiceServiceXtranSelectionViewModel).Name,      6},
			{ typeof(WizardVoiceServiceAddressAssignmentsViewModel).Name,         7},
			{ typeof(WizardVoiceServiceQosQuestionPageViewModel).Name, 	    8},
			{ typeof(WizardVoiceServiceQosParamsPageViewModel).Name,      9},
			{ typeof(WizardVoiceServiceL3BackEndPortSelectionViewModel).Name,        10},
			{ typeof(WizardVoiceServicePseudoWireLabelSelectionViewModel).Name,       11},
			{ typeof(WizardVoiceServiceMstpRegionSelectionViewModel).Name,             12},
			{ typeof(WizardVoiceServiceSummaryPageViewModel).Name,         13},
			{ typeof(WizardRoutingLoadPageViewModel).Name,                  14}
		};
		/// <summary>
		/// Returns the static map, so every wizard instance shares one dictionary of page type
		/// names to their order, 1 through 14.
		/// </summary>
		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		public GuiVoiceServiceWizard(IModel owner) : base(owner)
		{
			// The handler serves only to supply a fresh WizardData object and is not kept after
			// the constructor.
			VoiceServiceWizardDataHandler dataHandler = new VoiceServiceWizardDataHandler();
			WizardData = ((WizardDataHandler)dataHandler).WizardData;

			/* Wizard properties */
			WizardName = typeof(BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard).Name;
			ProtocolType = typeof(VoiceService.VoiceService).Name;

			/* Service type control properties */
			ServiceTypeControl = new VoiceServiceTypeControlVM(this);

			/* Load Wizard pages */
			LoadWizardPages(Assembly.GetExecutingAssembly());

			/* set xaml for this wizard */
			try
			{
				// The URI is relative and takes its name from the executing assembly. For an
				// assembly named X it becomes
				// "/X;component/Service/Wizard/RDVoiceServiceWizard.xaml".
				WizardXamlResourceDict = new ResourceDictionary() { Source = new Uri(string.Format("/{0};component/Service/Wizard/RDVoiceServiceWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative) };
			}
			catch (Exception ex)
			{
				// A load failure is only written to the console, so construction still completes.
				Console.WriteLine("Error loading resource dictionary" + ex.Message);
			}
		}

		public override IWizardInfo GetWizardInfo()
		{
			return new GuiVoiceServiceInfo();
		}

		public override WizardDataHandler GetDataHandler()
		{
			// Set the wizardType explicitly first. WizardType must be defined in Wizard class or WizardDataHandler will throw an exception in VoiceServiceWizardData..CTR!
			WizardData.WizardType = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard.WizardType;

			// When the data is already voice data, the handler wraps that same object. Otherwise a
			// new VoiceServiceWizardData is built from the generic data.
			if (WizardData is VoiceServiceWizardData)
				return new VoiceServiceWizardDataHandler(WizardData as VoiceServiceWizardData);

			return new VoiceServiceWizardDataHandler(new VoiceServiceWizardData(WizardData));
		}
	}

	public class GuiVoiceServiceInfo : GuiServiceInfo
    {
		/// <summary>
		/// Each read calls the translator again, using the property's own name as the key in the
		/// Wizard module.
		/// </summary>
		public static string ServiceWizardLabelSerialRS232 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS232", ModuleType.Wizard); } }
		public static string ServiceWizardLabelSerialRS422 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS422", ModuleType.Wizard); } }
		public static string ServiceWizardLabelSerialRS485 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialRS485", ModuleType.Wizard); } }
		public static string ServiceWizardLabelSerialX21 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialX21", ModuleType.Wizard); } }
		public static string ServiceWizardLabelSerialV35 { get { return GuiTranslation.Translate("ServiceWizardLabelSerialV35", ModuleType.Wizard); } }
					   
	    /// <summary>
	    /// Contents whose parent properties AddInfoToElement reprocesses; emptied on dispose.
	    /// </summary>
	    private readonly List<GuiBaseContent> propertyForSerialPortNodeTag = new List<GuiBaseContent>();

	    /// <summary>
	    /// Shared result of GetPortInfo, keyed by Port. RetrievePortInfo returns this same
	    /// instance, so a caller's reference changes on the next lookup.
	    /// </summary>
	    private readonly Dictionary<Port, NetworkNodeTag> portList = new Dictionary<Port, NetworkNodeTag>();

	    protected override void OnDispose()
	    {
		    try
		    {
			    // The base disposal runs first. If it throws, the exception is logged and the list
			    // is not cleared.
			    base.OnDispose();
			    propertyForSerialPortNodeTag.Clear();
		    }
		    catch (Exception ex)
		    {
			    Common.Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
		    }
	    }

		/// <summary>
		/// InitGraph runs before the view model and handler are set, and CreateGraph runs last so
		/// it sees both. Data that is not VoiceServiceWizardData gives a handler built from null.
		/// </summary>
		public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
		{
			InitGraph();
			GraphBaseVM = graphBaseVm;
			ServiceDataHandler = new VoiceServiceWizardDataHandler(wizardData as VoiceServiceWizardData);
			CreateGraph();
		}

		protected override void AddSelectedPorts()
		{
			// Without a voice handler the method adds nothing and leaves portList as it was.
			var voiceServiceWizardDataHandler = ServiceDataHandler as VoiceServiceWizardDataHandler;
			if (voiceServiceWizardDataHandler == null)
				return;

			GetPortInfo(voiceServiceWizardDataHandler);

			foreach (var keyValue in portList)
			{
				AddSelectedPort(keyValue.Key, keyValue.Value);
			}
		}

		public override Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, bool addInfo = false)
		{
			// Cleared up front, so a non-Service element returns an empty map rather than the
			// previous ports.
			portList.Clear();

			if (serviceElement as GUIModel.Service == null)
				return portList;

			// A handler that is not a voice handler becomes null here, and GetPortInfo then leaves
			// the list empty.
			var dataHandler = ((GUIModel.Service)serviceElement).GetDatahandler() as VoiceServiceWizardDataHandler;

			GetPortInfo(dataHandler);

			if (addInfo)
				AddInfoToElement(serviceElement);

			return portList;
		}

		public override void AddInfoToElement(IElement serviceElement)
		{
			var service = serviceElement as GUIModel.Service;
			if (service == null)
				return;

			// The handler is used only as a guard; the work below depends on
			// propertyForSerialPortNodeTag.
			var dataHandler = service.GetDatahandler() as VoiceServiceWizardDataHandler;

			if (dataHandler == null)
				return;

			foreach (GuiBaseContent baseContent in propertyForSerialPortNodeTag)
			{
				// Contents with no parent property or no owning element are skipped.
				if (baseContent.ParentProperty?.Element != null)
				{
					List<PropertyIdentifier> propertyIdentifierList = new List<PropertyIdentifier>();

					// Each property is processed on its own, with a one-item identifier list,
					// against the configured selection.
					propertyIdentifierList.Add(baseContent.ParentProperty.GetPropertyIdentifier());

					baseContent.ParentProperty.Element.ProcessElementProperties(propertyIdentifierList, Selection.Configured);
				}
			}
		}

        /// <summary>
        /// Gets the counter data.
        /// </summary>
        /// <param name="wizardData">The <see cref="T:BELROBEX.WizardService.WCFWizardData" /></param>
        /// <returns>Returns voice service counter data.</returns>
        public Dictionary<Address, string> GetVoiceServiceCounterData(WCFWizardData wizardData)
        {
            var dataHandler = new VoiceServiceWizardDataHandler(wizardData as VoiceServiceWizardData);

            // Each address maps to its own ToString text. A repeated address in SelectedPorts
            // would make ToDictionary throw.
            return dataHandler.SelectedPorts.ToDictionary(portAddress => portAddress,
                                                                        portAddress => portAddress.ToString());
        }

        /// <summary>
        /// Get propertyControl
        /// </summary>
        public override BaseControl GetPropertiesControl(WCFWizardData data)
		{
			return new VoiceServicePropertiesControlVM(data, GraphBaseVM, true);
		}

		public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
		{
			// The cast throws if the monitoring data is not voice service monitoring data.
			return new VoiceServiceMonitor((global::BELROBEX.VoiceService.NetworkMonitor.VoiceServiceMonitoringData)data);
		}


		private void GetPortInfo(VoiceServiceWizardDataHandler serviceDataHandler)
        {
            // Clearing first means a null handler or null SelectedPorts yields an empty list, not
            // stale ports.
            portList.Clear();

            if (serviceDataHandler?.SelectedPorts == null)
                return;

            List<Port> ports = new List<Port>();
			foreach (var selectedPort in serviceDataHandler.SelectedPorts)
			{
				// Addresses with no configured Port in the model are dropped.
				Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(selectedPort);

				if (port == null)
					continue;

				ports.Add(port);
			}

			// Sorting before insertion fills portList in element-name order.
			ports.Sort(Statics.ElementNameCompare);

            foreach (var port in ports)
            {
				// When two addresses resolve to a Port already in the list, the first tag is kept.
				if (!portList.ContainsKey(port))
				{
					// Tags start disabled, in the extended style, at layer 4.
					PortAsNodeTag portAsNodeTag = GetPortAsNodeTag(port, ExtendedPortAsNodeStyle, false, 4);
					
					portList.Add(port, portAsNodeTag);
				}
			}
        }

		protected override PortAsNodeTag GetPortAsNodeTag(Port port, PortAsNodeStyle style, bool enabled, int ihlLayer)
		{
			// The check reads the runtime type name. Any port type whose name contains "FXS" gets
			// a voice tag in normal status, and every other port gets the base tag.
			if (port.GetType().Name.Contains("FXS"))
			{
				var portAsNodeTag = new VoiceServicePortNodeTag(style, enabled, NetworkNodeTag.EnumNodeStatus.eNormal);
				portAsNodeTag.ItsElement = port;
				portAsNodeTag.IhlLayer = ihlLayer;

				return portAsNodeTag;
			}
			else
            {
                return base.GetPortAsNodeTag(port, style, enabled, ihlLayer);
            }
		}
	}
}
