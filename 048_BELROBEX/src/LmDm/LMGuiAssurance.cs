/*
 * Sets up the wizard and view models for the loss measurement GUI, following the same steps as the
 * delay GUI but with the Lm parameter, config data and page types. It also exposes LmIntervalKvp,
 * which maps translated interval labels to numeric codes. The constructor loads the wizard pages
 * from this assembly and shares one LmMeasurementConfigData instance between MeasurementConfigData
 * and MeasurementConfigControl. It then loads the shared resource dictionary, and a failure there
 * only writes to the console.
 */
using BELROBEX.Common;
using BELROBEX.Gui.LmDmAssurance;
using BELROBEX.GuiRD;
using System;
using System.Reflection;
using System.Windows;
using BELROBEX.NetworkMonitor;
using BELROBEX.GUIModel;
using System.Collections.Generic;
using BELROBEX.EvveLia;

namespace BELROBEX.LmDm
{
    public class LmGuiAssurance : GuiAssurance
    {
        /// <summary>
        /// Keys are translated once, when the static fields are first initialized, so later
        /// language changes do not alter them; two labels that translate to the same text would
        /// throw during that initialization.
        /// </summary>
        public static readonly Dictionary<string, int> LmIntervalKvp = new Dictionary<string, int> {
            { GuiTranslation.Translate("100msec"), 1 },
            { GuiTranslation.Translate("1sec"),    2 },
            { GuiTranslation.Translate("10sec"),   3 },
            { GuiTranslation.Translate("1min"),    4 },
            { GuiTranslation.Translate("10min"),   5 },
        };
        
        /// <summary>
        /// A fresh empty dictionary is returned on each access.
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
            => new Dictionary<string, int>();

        /// <summary>
        /// Gives each wizard page view model its position 1 to 3, which matches NUMBER_OF_PAGES.
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        // NOTE: x3500 Operator wizard uses this to handle KVP matching page order
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions =
            new Dictionary<string, int>
            {
                {typeof (WizardMeasureTypeSelectionPageVM).Name, 1},
                {typeof (LmWizardSelectNodePageVM).Name, 2},
                {typeof (LmWizardConfigMeasurePageVM).Name, 3}
            };

        /* Page Value */
        private static readonly int NUMBER_OF_PAGES = 3;

        public LmGuiAssurance() : base(NUMBER_OF_PAGES, 1, "AssuranceWizard", AddressType.MeasurementAddress, typeof(LmMeasurement).Name, new List<string> { typeof(LmGuiMeasurement).Name, typeof(LmGuiResult).Name })
        {
            LoadWizardPages(Assembly.GetExecutingAssembly());
            MeasurementParameters = new LmParameters();
            MeasurementConfigData = new LmMeasurementConfigData();
            MeasurementConfigControl = new MeasurementConfigControlVM(MeasurementConfigData as LmMeasurementConfigData);


            // Load the Wizard resource dictionary
            try
            {
                // Uses the same resource path as the delay GUI, built from this assembly's name.
                var resource = new ResourceDictionary
                {
                    Source = new Uri($"/{Assembly.GetExecutingAssembly().GetName().Name};component/Wizard/RDLmDmAssurance.xaml", UriKind.Relative)
                };
                WizardXamlResourceDict = resource;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        // Object factory methods implementing interface
        public override IMeasurementViewControlVM MeasurementViewControl => new MeasurementViewControlVM(new LmMeasurementConfigData());
        /// <summary>
        /// Each read of MeasurementViewControl or ResultViewControl builds a new view model, and
        /// the view control gets its own LmMeasurementConfigData.
        /// </summary>
        public override IResultViewControlVM ResultViewControl => new LmResultViewControlVM();
    }
}
