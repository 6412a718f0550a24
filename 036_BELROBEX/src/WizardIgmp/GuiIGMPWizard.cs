/*
 * GUI-side IGMP wizard, linked by type name to the server-side IGMPWizard and the IGMP protocol
 * type. Its constructor sets fresh wizard data, loads the page view models from this assembly and
 * attaches a XAML resource dictionary. RetrieveData fetches an existing IGMP configuration through
 * a single model wizard step. GetWizardInfo hands out the object that draws the IGMP graph.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Gui.WizardIgmp;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardIgmp
{
    public class GuiIGMPWizard : GuiWizard
    {
        static readonly int NUMBER_OF_PAGES = 8;
        static readonly int FIRST_MODIFY_PAGE = 2;
        /// <summary>
        /// The Fem page map stays empty, while the XTran map gives six page view models, keyed by
        /// type name, the positions 1 to 6.
        /// </summary>
        static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
        static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(WizardInfoPageViewModel).Name, 1 },
            { typeof(WizardSelectServicePageViewModel).Name, 2 },
            { typeof(WizardSelectVrfsPageViewModel).Name, 3 },
            { typeof(WizardIgmpPropertiesPageViewModel).Name, 4 },
            { typeof(WizardSummaryPageViewModel).Name, 5 },
            { typeof(WizardRoutingLoadPageViewModel).Name, 6 }
        };

        public override Dictionary<string, int> FemWizardPageDefinitions => femWizardPageDefinitions;

        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        public GuiIGMPWizard(Model owner) : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(IGMPWizard).Name, AddressType.ProtocolAddress,
            typeof(NetworkConfigurator.IGMP.IGMP).Name, EnumWizardUsage.UsedInXtran, EnumWizardCategory.eDontCare)
        {
            WizardData = new IgmpWizardData();
            WizardUsage = EnumWizardUsage.UsedInXtran; //GUIWizard is meant
            LoadWizardPages(Assembly.GetExecutingAssembly());
            // Loading the XAML can throw; the error goes to the console, WizardXamlResourceDict is
            // not assigned here, and construction still completes.
            try
            {
                ResourceDictionary resDictWizard = new ResourceDictionary();
                // The relative component URI is built from the executing assembly's name, so
                // RDIgmpWizard.xaml must sit under Wizard in that same assembly.
                resDictWizard.Source = new Uri($"/{Assembly.GetExecutingAssembly().GetName().Name};component/Wizard/RDIgmpWizard.xaml", UriKind.Relative);
                WizardXamlResourceDict = resDictWizard;
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error loading resource dictionary" + exc.Message);
            }
        }

        /// <summary>
        /// Sends a RetreiveIgmp step for ElementAddress to the model. On failure it logs the
        /// result, leaves objectData null and returns false. On success it returns the data from
        /// the step.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;
            MethodResult methodResult = MethodResult.OK;
            IgmpDataHandler igmpDataHandler = new IgmpDataHandler(typeof(IGMPWizard).Name)
            {
                CreatedProtocol = ElementAddress,
                WizardStep = IgmpWizardStep.RetreiveIgmp
            };
            WCFWizardData data = Statics.ItsIModel.WizardStep(igmpDataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                return false;
            }
            objectData = data;
            return true;
        }

        /// <summary>
        /// Each call creates a new info object, so graph state such as labels and subscriptions is
        /// not shared between callers.
        /// </summary>
        public override IWizardInfo GetWizardInfo()
        {
            return new GuiIgmpInfo();
        }
    }
}
