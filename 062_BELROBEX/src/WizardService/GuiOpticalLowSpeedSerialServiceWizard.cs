/*
 * Wizard for creating or modifying optical low-speed serial services. The constructor seeds empty
 * wizard data from a new handler, sets the wizard name and protocol type, installs the
 * service-type control, loads the wizard pages from this assembly and loads a XAML resource
 * dictionary. Failure to load the dictionary is only printed to the console. Page order comes from
 * xTranWizardPageDefinitions, which maps each page view model's type name to its position from 1
 * to 6.
 */
namespace BELROBEX.WizardService
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows;
    using Gui.WizardService;
    using GuiRD;
    using GUIModel;
    using NetworkConfigurator.ServiceWizard;

    public class GuiOpticalLowSpeedSerialServiceWizard : GuiServiceWizard
    {
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        public GuiOpticalLowSpeedSerialServiceWizard(IModel owner) : base(owner)
        {
            // A handler built without data supplies the initial, empty wizard data.
            OpticalLowSpeedSerialWizardDataHandler serviceDataHandler = new OpticalLowSpeedSerialWizardDataHandler();
            base.WizardData = serviceDataHandler.WizardData;
            this.WizardName = typeof(ServiceWizardOpticalLowSpeedSerial).Name;
            base.ProtocolType = typeof(NetworkConfigurator.Service.OpticalLowSpeedSerial).Name;
            base.ServiceTypeControl = new OpticalLowSpeedSerialServiceTypeControlVM(this);
            base.LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // A relative component URI is built from the assembly name; for an assembly named
                // A it is "/A;component/Wizard/RDOpticalLowSpeedSerialServiceWizard.xaml". If
                // loading fails, WizardXamlResourceDict is not set.
                resourceDictionary.Source = new Uri(string.Format("/{0};component/Wizard/RDOpticalLowSpeedSerialServiceWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                base.WizardXamlResourceDict = resourceDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        /// <summary>
        /// A new info object is returned on each call.
        /// </summary>
        public override IWizardInfo GetWizardInfo()
        {
            return new GuiOpticalLowSpeedSerialServiceInfo();
        }

        public override WizardDataHandler GetDataHandler()
        {
            // The wizard type is stamped onto the shared WizardData on every call before the data
            // is wrapped.
            base.WizardData.WizardType = ServiceWizardOpticalLowSpeedSerial.WizardType;
            return new OpticalLowSpeedSerialWizardDataHandler(base.WizardData);
        }

        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();

        /// <summary>
        /// The keys are page view model class names and the values are their positions. The
        /// modify-mode jumps of 2 in the type selection and port parameters pages pass over entry
        /// 3, port selection.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            {
                typeof(WizardInfoPageViewModel).Name,
                1
            },
            {
                typeof(WizardOpticalLowSpeedSerialTypeSelectionViewModel).Name,
                2
            },
            {
                typeof(WizardOpticalLowSpeedSerialPortSelectionViewModel).Name,
                3
            },
            {
                typeof(WizardOpticalLowSpeedSerialPortParamsViewModel).Name,
                4
            },
            {
                typeof(WizardSummaryPageViewModel).Name,
                5
            },
            {
                typeof(WizardRoutingLoadPageViewModel).Name,
                6
            }
        };
    }
}
