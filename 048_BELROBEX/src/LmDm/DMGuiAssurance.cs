/*
 * Sets up the wizard and view models for the delay measurement GUI. The constructor passes the
 * page count, the measurement type name and the GUI model type names to GuiAssurance, then loads
 * the wizard pages from this assembly. It wires one DmMeasurementConfigData instance into both
 * MeasurementConfigData and MeasurementConfigControl. The resource dictionary is loaded last, and
 * a failure there only writes to the console.
 */
using BELROBEX.Common;
using BELROBEX.Gui.LmDmAssurance;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.NetworkMonitor;
using BELROBEX.GUIModel;

namespace BELROBEX.LmDm
{
    // This namespace definition is needed in Gui because the guiAssurance class will be found with reflection with combined name typeof(GuiAssurance).Name
    public class DmGuiAssurance : GuiAssurance
    {
        /// <summary>
        /// A new empty dictionary is returned on every access, so this wizard defines no pages of
        /// this kind.
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
            => new Dictionary<string, int>();

        /// <summary>
        /// Maps each page view model type name to its position 1 to 3, which matches
        /// NUMBER_OF_PAGES.
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        // NOTE: x3500 Operator wizard uses this to handle KVP matching page order
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions =
            new Dictionary<string, int>
            {
                {typeof (WizardMeasureTypeSelectionPageVM).Name, 1},
                {typeof (DmWizardSelectNodePageVM).Name, 2},
                {typeof (DmWizardConfigMeasurePageVM).Name, 3}
            };

        /* Page Value */
        private static readonly int NUMBER_OF_PAGES = 3;

        public DmGuiAssurance() : base(NUMBER_OF_PAGES, 1, "AssuranceWizard", AddressType.MeasurementAddress, typeof(DmMeasurement).Name, new List<string> { typeof(DmGuiMeasurement).Name, typeof(DmGuiResult).Name })
        {
            // Pages are loaded before the parameter and config objects are assigned.
            LoadWizardPages(Assembly.GetExecutingAssembly());
            MeasurementParameters = new DmParameters();
            MeasurementConfigData = new DmMeasurementConfigData();
            MeasurementConfigControl = new MeasurementConfigControlVM(MeasurementConfigData as DmMeasurementConfigData);

            // Load the Wizard resource dictionary
            try
            {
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
        public override IMeasurementViewControlVM MeasurementViewControl => new MeasurementViewControlVM(new DmMeasurementConfigData());
        /// <summary>
        /// Like MeasurementViewControl above, this builds a new view model on every read; the view
        /// control also gets fresh config data rather than the constructor's instance.
        /// </summary>
        public override IResultViewControlVM ResultViewControl => new DmResultViewControlVM();
    }
}
