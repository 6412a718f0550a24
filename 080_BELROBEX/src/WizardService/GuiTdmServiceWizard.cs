namespace BELROBEX.WizardService
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows;
    using Common;
    using GUIModel;
    using EvveLia;
    using GuiRD;
    using NetworkConfigurator.ServiceWizard;

    using NetworkConfigurator.Service;


    using Gui.WizardService;

    /// <summary>
    /// this one provide access to all wizard pages, with navigation information
    /// </summary>
    public class GuiTdmServiceWizard : GuiServiceWizard
    {        
        /// <summary>
        /// Left empty, so this wizard defines no FEM pages.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string,int>();

        /// <summary>
        /// The values are 1-based page positions keyed by view model type name. Renumbering changes
        /// the page order and the summary page that GetSummaryPageNumber finds.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
                                 { typeof(WizardInfoPageViewModel).Name, 1 },
                                 { typeof(WizardTdmTypeSelectionViewModel).Name, 2 },
                                 { typeof(WizardTdmPortSelectionViewModel).Name, 3 },
                                 { typeof(WizardTdmXtranSelectionViewModel).Name, 4 },
                                 { typeof(WizardHitlessXtranSelectionViewModel).Name, 5 },
                                 { typeof(WizardTdmParamsPageViewModel).Name, 6 },
                                 { typeof(WizardTdmQosQuestionPageViewModel).Name, 7 },
                                 { typeof(WizardTdmQosParamsPageViewModel).Name, 8 },
                                 { typeof(WizardTdmPseudoWireLabelSelectionViewModel).Name, 9 },
                                 { typeof(WizardTdmSummaryPageViewModel).Name, 10 },
                                 { typeof(WizardRoutingLoadPageViewModel).Name, 11 },
                             };

        /// <inheritdoc />
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }

        /// <inheritdoc />
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GuiTdmServiceWizard"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public GuiTdmServiceWizard(IModel owner)
            : base(owner)
        {
            TdmWizardDataHandler dataHandler = new TdmWizardDataHandler();
            // Starts with TDM wizard data so the pages have data before any service type is
            // chosen.
            this.WizardData = dataHandler.WizardData;
            this.WizardName = typeof(TdmServiceWizard).Name;
            this.ProtocolType = typeof(CircuitEmulation).Name;
            this.ServiceTypeControl = new TdmServiceTypeControlVM(this);
          
            // Page loading looks up the definitions above in this assembly, so the page view
            // models must be defined here.
            this.LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                ResourceDictionary controlResources = new ResourceDictionary();
                // The pack URI is built from the executing assembly's name, so the XAML has to sit
                // in this same assembly at that path.
                controlResources.Source = new Uri(string.Format("/{0};component/Wizard/RDTdmServiceWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                this.WizardXamlResourceDict = controlResources;
            }
            catch (Exception er)
            {
                // A load failure is only written to the console, and WizardXamlResourceDict is
                // left unset.
                System.Console.WriteLine("Error loading resource dictionary" + er.Message);
            }
        }

        /// <summary>
        /// Creates the type of the data handler for the given service type.
        /// This is called immediate after the use selected the service type in the first wizard page.
        /// </summary>
        /// <param name="wizardType">Type of the wizard.</param>
        protected virtual void CreateDataHandler(string wizardType)
        {
            WizardDataHandler dataHandler = new WizardDataHandler();
            this.WizardData = dataHandler.CreateWizardDataForType(wizardType);
        }

        #region Interface

        /// <summary>
        /// Gets the wizard information.
        /// </summary>
        /// <returns>Wizard Information to be used on map</returns>
        public override IWizardInfo GetWizardInfo()
        {
            return new GuiTdmServiceInfo();
        }

        /// <summary>
        /// Gets index of the summary page; Zero based
        /// </summary>
        /// <returns>Page number of summary page</returns>
        public override int GetSummaryPageNumber()
        {
            return this.GetWizardPageNumber(typeof(WizardTdmSummaryPageViewModel).Name);
        }

        /// <summary>
        /// Get the datahandler of the service wizard
        /// </summary>
        /// <returns>
        /// the datahandler
        /// </returns>
        public override WizardDataHandler GetDataHandler()
        {
            // The wizard type is set on the data before it is wrapped, so the returned handler
            // always reports the TDM type.
            this.WizardData.WizardType = TdmServiceWizard.WizardType;

            return new TdmWizardDataHandler(this.WizardData);
        }

        #endregion  // Interface
    }
}
