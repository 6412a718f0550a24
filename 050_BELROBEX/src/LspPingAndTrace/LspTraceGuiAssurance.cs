/*
 * Configures the assurance wizard for the LSP trace test in the same way as the ping setup, but
 * with the trace's page view models, measurement types, parameters and config data. The
 * constructor hands the page count, assurance type, wizard name, address type and type names to
 * GuiAssurance. It then loads the pages from this assembly, builds the config control from the new
 * config data and tries to load the shared XAML resource dictionary. The class also offers the
 * interval choices for the trace as label-to-value pairs.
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
    public class LspTraceGuiAssurance : GuiAssurance
    {
        /// <summary>
        /// Equals the number of entries in xTranWizardPageDefinitions.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 3;
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(WizardMeasureTypeSelectionPageVM).Name, (int)FsAssuranceWizardPages.MeasurementType},
            { typeof(LspTraceWizardSelectLSPPageVM).Name, (int)FsAssuranceWizardPages.MeasurementSelectTunnel},
            { typeof(LspTraceWizardConfigMeasurePageVM).Name, (int)FsAssuranceWizardPages.MeasurementParameters}
        };

        /// <summary>
        /// Maps fixed display labels to InternalMeasurementInterval values; the labels are plain
        /// strings and are not passed through GuiTranslation.
        /// </summary>
        public static readonly Dictionary<string, int> LspTraceIntervalKvp = new Dictionary<string, int>
        {
            { "100 msec", (int)InternalMeasurementInterval.Dot100Second},
            { "1 sec", (int)InternalMeasurementInterval.Second},
            { "10 sec", (int)InternalMeasurementInterval.TenSeconds},
            { "1 min", (int)InternalMeasurementInterval.Minute },
            { "10 min", (int)InternalMeasurementInterval.TenMinutes}
        };


        public LspTraceGuiAssurance()
            : base(NUMBER_OF_PAGES,
                    (int)AssuranceType.BelrobexFsLsppPing,
                    "AssuranceWizard",
                    AddressType.MeasurementAddress,
                    typeof(LspTraceMeasurement).Name,
                    new List<string> { typeof(LspTraceGuiMeasurement).Name,
                                       typeof(LspTraceGuiResult).Name })
        {
            // Pages come from this assembly, so the trace page view models must be defined in it.
            LoadWizardPages(Assembly.GetExecutingAssembly());
            MeasurementParameters = new LspTraceParameters();
            MeasurementConfigData = new LspTraceMeasurementConfigData();
            // The as cast reads the config data assigned just above, so the order of these two
            // lines matters.
            MeasurementConfigControl = new MeasurementConfigControlVM(MeasurementConfigData as LspTraceMeasurementConfigData);

            // create xaml resource dictionary for wizard controls
            try
            {
                ResourceDictionary resDict = new ResourceDictionary();
                // Same component URI as the ping wizard, built from the running assembly's name.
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
            // A new empty dictionary on each read, so there are no FEM pages.
            get { return new Dictionary<string, int>(); }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        public override IMeasurementViewControlVM MeasurementViewControl
        {
            // Uses a new default LspTraceMeasurementConfigData, not the instance's own config
            // data.
            get { return new MeasurementViewControlVM(new LspTraceMeasurementConfigData()); }
        }

        public override IResultViewControlVM ResultViewControl
        {
            // A new result view model on every read.
            get { return new LspTraceResultViewControlVM(); }
        }
    }
}
