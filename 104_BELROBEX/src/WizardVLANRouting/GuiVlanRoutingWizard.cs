/*
 * GUI side of the VLAN routing wizard: maps the page view models to page numbers, loads those
 * pages and the wizard's XAML resources from this assembly, and fetches the current configuration
 * from the model. RetrieveData sends a retrieveCurrentConfiguration step for this wizard's element
 * address and hands back the returned wizard data.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VLANRouting;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Gui.WizardVLANRouting;

namespace BELROBEX.WizardVLANRouting
{
    public class GuiVlanRoutingWizard : GuiWizard
    {
        #region Constructor
        /// <summary>
        /// Page count and first page in modify mode, passed to the base constructor.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 3;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Keys are page view-model class names, values their page numbers.
        /// </summary>
        private static readonly Dictionary<String, int> femWizardPageDefinitions = new Dictionary<string, int>()
        {
            {typeof(WizardInfoPageViewModel).Name, 1}, // Use the name of the page class.
            {typeof(WizardCreateVlanRoutingPageViewModel).Name, 2}, // Use the name of the page class.
            {typeof(WizardSummaryPageViewModel).Name, 3},
            {typeof(WizardVLANRoutingLoadPageViewModel).Name, 4},
        };
        
        public override Dictionary<string, int> FemWizardPageDefinitions
        { 
          get {return femWizardPageDefinitions;}
        }

        /// <summary>
        /// No pages are defined for XTran; the wizard is declared for FEM use only.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
        {
        };
        
        public override Dictionary<string, int> XTranWizardPageDefinitions 
        { 
          get {return xTranWizardPageDefinitions;} 
        }

        /// <summary>
        /// Constructor of the GuiVlanRoutingWizard
        /// </summary>
        /// <param name="owner">GuiModel</param>
        public GuiVlanRoutingWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE,
            typeof(VLANRoutingWizard).Name, // Wizard name
            AddressType.ProtocolAddress,
            typeof(VlanRouting).Name,
            GuiWizard.EnumWizardUsage.UsedInFEM,
            GuiWizard.EnumWizardCategory.eDontCare)
        {

            // Page classes are looked up in this assembly.
            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                ResourceDictionary dict = new ResourceDictionary();
                // Resource path is built from this assembly's name; a failure only writes to the
                // console and leaves WizardXamlResourceDict unassigned here.
                dict.Source = new Uri(string.Format("/{0};component/Wizard/RDVlanRoutingWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                this.WizardXamlResourceDict = dict;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
            
        }


        #endregion

        #region Public methods
        /// <summary>
        /// Retrieves the current vlan routing configuration in WCFWizardData format.
        /// </summary>
        /// <param name="objectData">Configuration data in WCFWizardData format.</param>
        /// <returns>Success or fail</returns>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;

            MethodResult result = new MethodResult(MethodResult.OK);

            // Uses the same wizard type name as the base constructor.
            VLANRoutingDataHandler handler = new VLANRoutingDataHandler(typeof(VLANRoutingWizard).Name);


            // Tells the retrieve step which protocol to read: this wizard's ElementAddress.
            handler.CreatedProtocol = ElementAddress;
            handler.WizardStep = VLANRoutingDataHandler.VLANRoutingWizardStep.retrieveCurrentConfiguration;

            WCFWizardData dataOut = Statics.ItsIModel.WizardStep(handler.WizardData, out result);

            // On failure objectData stays null and the result is logged as raw and translated
            // text.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() +
                    GuiTranslation.Translate(result.ToString()));
                return false;
            }
            objectData = dataOut;

            return true;
        }

        #endregion
    }
}
