/*
 * Configures the assurance wizard for the LSP ping test. The constructor passes the page count,
 * assurance type, wizard name, address type and the names of the measurement, GUI measurement and
 * GUI result types to GuiAssurance. It then loads the wizard pages from the executing assembly and
 * creates fresh ping parameters, config data and a config control bound to that config data. The
 * XTran page table maps three page view model type names to wizard page positions, while the FEM
 * table is always empty. The view and result controls are rebuilt on every property read, so each
 * read returns a new instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.MELREMEX;
using BELROBEX.Gui.LspPingAndTraceAssurance;
using BELROBEX.Gui.LspPingAndTraceGraphAssurance;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.LspPingAndTrace
{
    /// <summary>
    /// Wizard setup for the ping test; it also holds the reverse of the time unit table (the tables
    /// themselves are LspPingAndTraceUnits, in the core).
    /// </summary>
    public class LspPingGuiAssurance : GuiAssurance
    {
        /// <summary>
        /// Equals the number of entries in xTranWizardPageDefinitions below.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 3;
        /// <summary>
        /// Keys are view model class names taken with typeof(...).Name, so renaming a page view
        /// model changes its key with it; values are FsAssuranceWizardPages positions.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(WizardMeasureTypeSelectionPageVM).Name, (int)FsAssuranceWizardPages.MeasurementType},
            { typeof(LspPingWizardSelectLSPPageVM).Name, (int)FsAssuranceWizardPages.MeasurementSelectTunnel},
            { typeof(LspPingWizardConfigMeasurePageVM).Name, (int)FsAssuranceWizardPages.MeasurementParameters}
        };

        /// <summary>
        /// Reverse of LspPingAndTraceUnits.LspPingAndTraceTimeUnit; both must list the same units.
        /// </summary>
        public static readonly Dictionary<int, string> LspPingAndTraceTimeUnitReverse = new Dictionary<int, string>
        {
            { (int)TimeUnit.MilliSeconds, GuiTranslation.Translate("mSec") },
            { (int)TimeUnit.Seconds, GuiTranslation.Translate("Sec")  },
            {(int)TimeUnit.Minutes, GuiTranslation.Translate("Min") }
        };

        public LspPingGuiAssurance()
            : base(NUMBER_OF_PAGES,
                    (int)AssuranceType.BelrobexFsLsppPing,
                    "AssuranceWizard",
                    AddressType.MeasurementAddress,
                    typeof(LspPingMeasurement).Name,
                    new List<string> { typeof(LspPingGuiMeasurement).Name,
                                       typeof(LspPingGuiResult).Name })
        {
            // Pages come from this assembly, so the page view models must be defined in it.
            LoadWizardPages(Assembly.GetExecutingAssembly());
            MeasurementParameters = new LspPingParameters();
            MeasurementConfigData = new LspPingMeasurementConfigData();
            // The as cast reads the config data assigned just above, so this must stay after it;
            // config data of another type would hand null to the control.
            MeasurementConfigControl = new MeasurementConfigControlVM(MeasurementConfigData as LspPingMeasurementConfigData);

            // create xaml resource dictionary for wizard controls
            try
            {
                ResourceDictionary resDict = new ResourceDictionary();
                // Builds a relative component URI from the running assembly's name, e.g. an
                // assembly named X gives /X;component/Wizard/RDLspPingAndTraceAssurance.xaml.
                resDict.Source = new Uri(string.Format("/{0};component/Wizard/RDLspPingAndTraceAssurance.xaml",
                                                        Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resDict;
            }
            catch (Exception e)
            {
                // On failure only a console message is written and WizardXamlResourceDict is not
                // assigned; construction still completes.
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
        }

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            // A new empty dictionary on each read, so there are no FEM pages to show.
            get { return new Dictionary<string, int>(); }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            // Returns the shared static table itself, not a copy, so it is the same object for
            // every instance.
            get { return xTranWizardPageDefinitions; }
        }

        public override IMeasurementViewControlVM MeasurementViewControl
        {
            // Built around a new default LspPingMeasurementConfigData, not the instance's
            // MeasurementConfigData.
            get { return new MeasurementViewControlVM(new LspPingMeasurementConfigData()); }
        }

        public override IResultViewControlVM ResultViewControl
        {
            get { return new LspPingResultViewControlVM(); }
        }
    }
}
