/*
 * Sets up a service-creation wizard on top of GuiWizard. The constructor hands page count, first
 * modify page, wizard type name, address type and usage to the base, then overrides usage and
 * category, loads the pages from the executing assembly and attaches a XAML resource dictionary.
 * Model requests go through ServiceWizardDataHandler objects built on the shared WizardData: a
 * step number is set, the data is sent to Statics.ItsIModel.WizardStep, and the returned data is
 * kept only when the result reports success. GetInvolvedElements turns the selected port and
 * connection addresses into configured model elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Reflection;

using DevExpress.Xpf.Core;

//Namespaces from Common
using BELROBEX.Common;

//Namespaces from GUI
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Service;

using BELROBEX.Gui.WizardService;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.WizardService
{
    public class GuiServiceWizard : GuiWizard
    {
        /// <summary>
        /// Handed to the base constructor together with FIRST_MODIFY_PAGE.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 8;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Starts empty and nothing here fills it, so the FEM page table returned by the override
        /// has no entries.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
        public override Dictionary<string, int> FemWizardPageDefinitions { get { return femWizardPageDefinitions; } }

        /// <summary>
        /// Keys are view-model type names, so renaming one of these classes changes its key, and
        /// GetWizardPageNumber lookups by that name must use the same type.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
            { typeof(WizardInfoPageViewModel).Name,                 1 }, 
			{ typeof(WizardTypeSelectionViewModel).Name,            2 }, 
			{ typeof(WizardPortSelectionViewModel).Name,            3 }, 
			{ typeof(WizardXtranSelectionViewModel).Name,           4 }, 
			{ typeof(WizardQosQuestionPageViewModel).Name,          5 }, 
			{ typeof(WizardQosParamsPageViewModel).Name,            6 },
			{ typeof(WizardPseudoWireLabelSelectionViewModel).Name, 7 },
			{ typeof(WizardSummaryPageViewModel).Name,              8 },
            { typeof (WizardRoutingLoadPageViewModel).Name,         9 }
        };
        public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

        public bool NrNodesInGraphChanged { get; set; }

        public List<IElement> NodesInGraph { get; set; }
        public bool DrawAutomaticAllNodes { get; set; }

        public IServiceTypeControl ServiceTypeControl { get; set; }

        public enum EnumRangeType
        {
            eRanges,
            eSummaries
        }

        public GuiServiceWizard(IModel owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, "ServiceWizard",
                AddressType.ServiceAddress, typeof(ServiceNC).Name, EnumWizardUsage.UsedInXtran, EnumWizardCategory.eDontCare)
        {
            // The base received UsedInXtran and eDontCare, and both are overwritten here, so the
            // values in effect are UsedInBothFemAndXtran and eL2.
            WizardUsage = EnumWizardUsage.UsedInBothFemAndXtran;

            WizardCategory = EnumWizardCategory.eL2;

            LoadWizardPages(Assembly.GetExecutingAssembly());    

            NodesInGraph = new List<IElement>();
            DrawAutomaticAllNodes = true;
			
            // A failed load is only written to the console, and WizardXamlResourceDict is then not
            // assigned here.
            try
            {
                // For an assembly named Foo the relative URI is
                // "/Foo;component/Wizard/RDServiceWizard.xaml".
                var dict = new ResourceDictionary()
                {
                    Source = new Uri(string.Format("/{0};component/Wizard/RDServiceWizard.xaml",
                        Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative)
                };
                WizardXamlResourceDict = dict;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        /// <summary>
        /// Records ElementAddress as the created service, sets the createService step and asks the
        /// model. On failure it logs the translated result, returns false and leaves objectData
        /// null. WizardData is not replaced here, unlike in the other overload.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;

            MethodResult result = MethodResult.OK;
            ServiceWizardDataHandler dataHandler = GetDataHandler() as ServiceWizardDataHandler;
            dataHandler.CreatedService = ElementAddress;

            dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.createService;

            WCFWizardData loadedData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                return false;
            }

            objectData = loadedData;
            return true;
        }

        /// <summary>
        /// Sends the same createService request as the overload above. On success it also stores
        /// the returned data in WizardData and wraps it in a new handler for the caller.
        /// </summary>
        public override bool RetrieveData(out WizardDataHandler dataHandler)
        {
            dataHandler = null;

            MethodResult result = MethodResult.OK;
            ServiceWizardDataHandler inputDataHandler = GetDataHandler() as ServiceWizardDataHandler;
            inputDataHandler.CreatedService = ElementAddress;

            inputDataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.createService;

            WCFWizardData loadedData = Statics.ItsIModel.WizardStep(inputDataHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                return false;
            }

            WizardData = loadedData;
            dataHandler = new ServiceWizardDataHandler(loadedData);
            return true;
        }

        /// <summary>
        /// Ports are added before connections. An address that resolves to null is dropped, so the
        /// list can be shorter than the selection.
        /// </summary>
        public override List<IElement> GetInvolvedElements(WCFWizardData objectData)
        {
            List<IElement> elements = new List<IElement>();
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(objectData);
            foreach (Address portAddress in dataHandler.SelectedPorts)
            {
                IElement port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
                if (port != null)
                {
                    elements.Add(port);
                }
            }
            foreach (Address connectionAddress in dataHandler.SelectedConnections)
            {
                IElement connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connectionAddress);
                if (connection != null)
                {
                    elements.Add(connection);
                }
            }
            return elements;
        }

        public override string RetrieveInfoPicture()
        {
            Assembly yourAssemblyObj = Assembly.GetExecutingAssembly();
            // Returns a pack URI to Wizard/Pictures/Info.png inside this assembly, built from the
            // assembly's simple name.
            return string.Format("pack://application:,,,/{0};Component/Wizard/Pictures/Info.png", yourAssemblyObj.GetName().Name);
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiServiceInfo();
        }

        public override int GetSummaryPageNumber()
        {
            return GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name);
        }

        /// <summary>
        /// Each call stamps "ServiceWizard" as the type on WizardData before wrapping it in a new
        /// handler.
        /// </summary>
        public override WizardDataHandler GetDataHandler()
        {
            WizardData.WizardType = "ServiceWizard";
            return new ServiceWizardDataHandler(WizardData);
        }

        /// <summary>
        /// Sets the requested step and the ModifyAction flag through a handler built on WizardData,
        /// then sends WizardData to the model. output is filled from the result's aggregated
        /// messages on success as well as on failure. On failure it returns false and keeps
        /// WizardData unchanged. The error box with the translated title is shown only when
        /// withMessagebox is true.
        /// </summary>
        public bool DoValidStep(ServiceWizardDataHandler.ServiceWizardStep stepToUse, ref string output, bool withMessagebox = true)
        {
            bool success;
            MethodResult result = new MethodResult(MethodResult.OK);

            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(WizardData);

            dataHandler.WizardData.WizardStep = (int)stepToUse;

            dataHandler.IsModifying = ModifyAction;

            WCFWizardData loadedData = Statics.ItsIModel.WizardStep(WizardData, out result);
            output = result.GetAggregatedLocalizedErrorMessages(4);
            if (!result.Success)
            {
                success = false;
                string message = GuiTranslation.Translate("TitleActionResultFailed");
                if (withMessagebox)
                {
                    DXMessageBox.Show(output, message, MessageBoxButton.OK, MessageBoxImage.Error);
                }              
            }
            else
            {
                // Only a successful step replaces the wizard data, so later steps build on the
                // model's answer.
                WizardData = loadedData;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Defaults to false; the virtual properties below give derived wizards a way to change how
        /// page selection behaves.
        /// </summary>
        public virtual bool IsVlanBasedIcoEthernet
        {
            get { return false; }
        }

        public virtual bool NeedsBackEndPorts
        {
            get { return false; }
        }

        public virtual bool OnlyL3Ports { get; set; }
        public virtual bool OnlyOneNode { get; set; }
        public virtual bool OnlyOneCard { get; set; }

        public virtual bool SkipTagUntagPage { get; set; }

        public virtual bool OnlyVrfPorts { get; set; }
    }
}
