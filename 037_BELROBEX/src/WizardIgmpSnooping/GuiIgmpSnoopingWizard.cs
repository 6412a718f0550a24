/*
 * Sets up the IGMP Snooping wizard on top of the shared GuiWizard base: the constructor passes the
 * page count, the first page used when only modifying, and the wizard and protocol type names,
 * then loads the pages and XAML resources from this assembly. The two static dictionaries map page
 * view model type names to their position in the FEM and XTran page sequences. RetrieveData asks
 * the model for the existing IGMP Snooping data through a single wizard step, and GetWizardInfo
 * supplies the wizard's info object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.IgmpSnooping;
using BELROBEX.Gui.WizardIgmpSnooping;

namespace BELROBEX.WizardIgmpSnooping
{
    /// <summary>
    /// Class representing IGMP Snooping wizard.
    /// </summary>
    public class GuiIgmpSnoopingWizard : GuiWizard
    {
        #region Static Members (2)

        // Number of wizard pages.
        private static readonly int NUMBER_OF_PAGES = 5;

        // Page to start from when only modifying.
        private static readonly int FIRST_MODIFY_PAGE = 2;

        // Wizard page definitions.
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>()
        {
            { typeof(WizardInfoPageViewModel).Name, 1 },
            { typeof(WizardIgmpSnoopingSelectVlanPageViewModel).Name, 2 },
            { typeof(WizardIgmpSnoopingNodeViewPageViewModel).Name, 3 },
            { typeof(WizardIgmpSnoopingVlanPropertiesPageViewModel).Name, 4 },
            { typeof(WizardSummaryPageViewModel).Name, 5 },
            { typeof(WizardIgmpLoadPageViewModel).Name, 6 }
        };

        // Wizard page definitions.
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
        {
            { typeof(WizardInfoPageViewModel).Name, 1 },
            { typeof(WizardXSelectServicePageVM).Name, 2 },
            { typeof(WizardXNodePortPropertiesPageVM).Name, 3 },
            { typeof(WizardXSummaryPageVM).Name, 4 },
            { typeof(WizardIgmpLoadPageViewModel).Name, 5 }
        };
        #endregion

        #region Member Variables (1)

        // Wizard info
        GuiIgmpSnoopingInfo info;

        #endregion

        #region Constructors (1)

        /// <summary>
        /// Constructor for the IGMP Snooping wizard.
        /// </summary>
        /// <param name="owner">
        /// Owner of the wizard object.
        /// </param>
        public GuiIgmpSnoopingWizard(Model owner)
            : base(NUMBER_OF_PAGES,
            FIRST_MODIFY_PAGE,
            typeof(IgmpSnoopingWizard).Name,
            AddressType.ProtocolAddress,
            typeof(IGMPSnooping).Name,
            EnumWizardUsage.UsedInFEM,
            EnumWizardCategory.eDontCare)
        {
            // The feature toggle chooses between offering the wizard in both FEM and XTran or in
            // FEM only.
            if (TxcareFeatureToggles.TxcareFeatureToggle.IsFeatureEnabled<FeatureIgmpSnooping>())
            {
                this.WizardUsage = EnumWizardUsage.UsedInBothFemAndXtran;
            }
            else
            {
                this.WizardUsage = EnumWizardUsage.UsedInFEM;
            }

            // WizardData is assigned before the pages are loaded, so it is already in place when
            // the base class builds the pages.
            this.WizardData = new IgmpSnoopingWizardData();

            WizardUsage = EnumWizardUsage.UsedInBothFemAndXtran;
            // Pages are discovered in this executing assembly, after the data object and the usage
            // have been set.
            LoadWizardPages(Assembly.GetExecutingAssembly());

            // Any failure while building or resolving the resource URI is caught and written to
            // the console, so the wizard is still constructed, just without its XAML resources.
            try
            {
                var resDict = new ResourceDictionary();
                // The relative pack URI is built from the assembly name; for an assembly named X
                // it becomes "/X;component/Wizard/RDIgmpSnoopingWizard.xaml".
                var path = string.Format("/{0};component/Wizard/RDIgmpSnoopingWizard.xaml",
                    Assembly.GetExecutingAssembly().GetName().Name);
                resDict.Source = new Uri(path, UriKind.Relative);
                WizardXamlResourceDict = resDict;
                var resourceDict = new ResourceDictionary();
                var pathXaml = string.Format("/{0};component/Wizard/RDIgmpSnoopingWizard.xaml",
                    Assembly.GetExecutingAssembly().GetName().Name);
                resourceDict.Source = new Uri(pathXaml, UriKind.Relative);
                WizardXamlResourceDict = resourceDict;
            }
            catch (Exception ee)
            {
                Console.WriteLine("Error loading resource dictionary" + ee.Message);
            }
        }
        #endregion

        #region Properties (3)

        public override string WizardIcon
        {
            get
            {
                // Fixed pack URI for the wizard icon; it does not depend on any wizard state.
                return "pack://application:,,,/EvveLia;Component/Icons/NoIcon.png";
            }
        }

        /// <summary>
        /// Override the dictionary defining the FEM
        /// wizard pages.
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get
            {
                return femWizardPageDefinitions;
            }
        }

        /// <summary>
        /// Override the dictionary defining the XTran
        /// wizard pages.
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        #endregion

        /// <summary>
        /// Fetches the current configuration of the protocol at ElementAddress. It sends a single
        /// RetreiveIGMPSnooping step through the model. On success it returns true and the model's
        /// reply in objectData. On failure it logs the first error code with its translated text
        /// and returns false, leaving objectData null.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // The out parameter is set up front so it is null on every path that returns false.
            objectData = null;

            var result = MethodResult.OK;
            var data = new IgmpSnoopingWizardDataHandler(typeof(IgmpSnoopingWizard).Name);
            data.CreatedProtocol = ElementAddress;
            data.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.RetreiveIGMPSnooping;

            // WizardStep replaces the OK result assigned above, so the check below reflects the
            // model's answer.
            var retrievedData = Statics.ItsIModel.WizardStep(data.WizardData, out result);

            if (!result.Success)
            {
                Logging.Write(KnownTracer.Application, TracingLevel.Error,
                    result.ErrorCodes[0].SimpleCode.ToString() + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString()));
                return false;
            }

            objectData = retrievedData;
            return true;
        }

        /// <summary>
        /// Retrieve the wizard info.
        /// </summary>
        /// <returns></returns>
        public override IWizardInfo GetWizardInfo()
        {
            // A new info object is created on each call.
            return new GuiIgmpSnoopingInfo();
        }

    }
}
