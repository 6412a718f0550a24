/*
 * Sets up the glue-link wizard on top of the shared GuiWizard base. The constructor passes the
 * page count and first modify page to the base, creates the wizard data for the GlueLinkWizard
 * type name, loads the page view models from this assembly and then attaches a XAML resource
 * dictionary. The xTran map ties each page view model's type name to its position, while the fem
 * map stays empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardGlueLink
{
    public class GuiGlueLinkWizard : GuiWizard
    {
        #region Fields

        public override Dictionary<string, int> FemWizardPageDefinitions { get { return femWizardPageDefinitions; } }
        public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions;}}
        private static readonly int NUMBER_OF_PAGES = 6; //WizardInfoPageViewModel(1), WizardSelectLinksViewModel(2), WizardSelectModifyLspNodeViewModel(3), WizardLspLabelPageViewModel(4), WizardSummaryPageViewModel(5), WizardLoadPageViewModel(6)
        private static readonly int FIRST_MODIFY_PAGE = 2; //Steps between info-page and modify page

        #endregion

        #region Private Fields

        /// <summary>
        /// Nothing is ever added here, so lookups through FemWizardPageDefinitions find no pages.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>(); 

        /// <summary>
        /// Keys come from typeof(...).Name, so renaming a page view model class changes its key;
        /// positions 1 to 6 match NUMBER_OF_PAGES.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
        {
            {typeof(WizardInfoPageViewModel).Name, 1},
            {typeof(WizardSelectLinksViewModel).Name, 2},
            {typeof(WizardSelectModifyLspNodeViewModel).Name,  3},
            {typeof(WizardLspLabelPageViewModel).Name, 4},
            {typeof(WizardSummaryPageViewModel).Name, 5},
            {typeof(WizardLoadPageViewModel).Name, 6}
        };
        #endregion

        public GuiGlueLinkWizard(Model owner) : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(global::BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard).Name,
            AddressType.Unknown, "GlueLinkWizardType?", EnumWizardUsage.UsedInXtran, EnumWizardCategory.eDontCare)
        {
            base.WizardUsage = EnumWizardUsage.UsedInXtran;
            base.WizardCategory = EnumWizardCategory.eDontCare;

            var dataHandler = new GlueLinkWizardDataHandler();
            // Uses the same type name that WizardName returns, so data and name refer to one
            // wizard type.
            base.WizardData = dataHandler.CreateWizardDataForType(typeof (global::BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard).Name);

            base.LoadWizardPages(Assembly.GetExecutingAssembly());

            try
            {
                ResourceDictionary rd = new ResourceDictionary();
                // Built from this assembly's simple name; setting Source loads the XAML and throws
                // if it is missing, leaving WizardXamlResourceDict unset.
                rd.Source = new Uri(
                    string.Format("/{0};component/Wizard/RDGlueLinkWizard.xaml",
                        Assembly.GetExecutingAssembly().GetName().Name),
                    UriKind.Relative);
                base.WizardXamlResourceDict = rd;
            }
            catch (Exception ex)
            {
                // Construction still completes; the failure is only written to the console.
                Console.WriteLine ("Error loading resource dictionary" + ex.Message);
            }

        }

        public override string RetrieveInfoPicture()
        {
            var asse = Assembly.GetExecutingAssembly();
            // Absolute pack URI to Wizard/Pictures/Info.png inside this assembly.
            return string.Format(("pack://application:,,,/{0};Component/Wizard/Pictures/"
                + "Info" +
                ".png"), asse.GetName().Name);
        }


        public override WizardDataHandler GetDataHandler()
        {
            // Each call wraps the current WizardData in a new handler.
            return new GlueLinkWizardDataHandler(base.WizardData);
        }

        public override string WizardName
        {
            get
            {
                return typeof(global::BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard).Name;
            }
        }
    }
}
