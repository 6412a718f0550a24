/*
 * Builds the GUI side of the link aggregation wizard. The constructor gives the base wizard a page
 * count of four, a first modify page, the LinkAggregationWizard type name and port addressing. A
 * feature toggle then decides whether the wizard is used in xTran or stays deactivated. Page view
 * models are loaded from the executing assembly, and a XAML resource dictionary is attached. A
 * failure to load that dictionary is written to the console and not rethrown.
 */
using System;
using System.Collections.Generic;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;
using System.Reflection;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.NetworkConfigurator.LinkAggregation;
using System.Windows;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardLinkAggregation
{
    public class GuiLinkAggregationWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 4;

        /// <summary>
        /// Index of the first modify Wizard page.
        /// </summary>
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Maps each page view model type name to its 1-based page position; the xTran table below
        /// holds the same four entries.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>
        {
            {typeof(WizardInfoPageViewModel).Name, 1},
            {typeof(WizardSelectPortsPageViewModel).Name, 2},
            {typeof(WizardSummaryPageViewModel).Name, 3},
            {typeof(WizardLagLoadPageViewModel).Name, 4}
        };

        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            {typeof(WizardInfoPageViewModel).Name, 1},
            {typeof(WizardSelectPortsPageViewModel).Name, 2},
            {typeof(WizardSummaryPageViewModel).Name, 3},
            {typeof(WizardLagLoadPageViewModel).Name, 4}
        };

        public override Dictionary<string, int> FemWizardPageDefinitions => femWizardPageDefinitions;
        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;


        /// <summary>
        /// The base call receives Deactivated, and the constructor body then sets the real usage.
        /// </summary>
        public GuiLinkAggregationWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE,
                   typeof(LinkAggregationWizard).Name,
                   AddressType.PortAddress,
                   string.Empty, EnumWizardUsage.Deactivated, GuiWizard.EnumWizardCategory.eDontCare)
        {
            // With the link aggregation feature on, the wizard becomes usable in xTran; otherwise
            // it stays deactivated.
            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureLinkAggregation>())
            {
                WizardUsage = EnumWizardUsage.UsedInXtran;
            }
            else
            {
                WizardUsage = EnumWizardUsage.Deactivated;
            }

            WizardCategory = EnumWizardCategory.eDontCare;

            ProtocolType = "LAG";


            LoadWizardPages(Assembly.GetExecutingAssembly());

            // If building the dictionary throws, the error is only written to the console,
            // WizardXamlResourceDict is not assigned here and construction still completes.
            try
            {
                ResourceDictionary resDic = new ResourceDictionary();
                // The relative URI is built from the assembly's simple name, so an assembly named
                // X resolves to /X;component/Wizard/RDLinkAggregationWizard.xaml.
                resDic.Source = new Uri(
                    $"/{Assembly.GetExecutingAssembly().GetName().Name};component/Wizard/RDLinkAggregationWizard.xaml",
                    UriKind.Relative);
                WizardXamlResourceDict = resDic;
            }
            catch (Exception)
            {
                Console.WriteLine("Error loading resource dictionary");
            }
        }

        public override string RetrieveInfoPicture()
        {
            Assembly itsAssembly = Assembly.GetExecutingAssembly();

            // Returns an absolute pack URI to Info.png in this assembly's Pictures folder.
            return $"pack://application:,,,/{itsAssembly.GetName().Name};Component/Pictures/Info.png";
        }
    }
}
