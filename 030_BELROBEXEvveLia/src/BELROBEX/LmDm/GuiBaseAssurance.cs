/*
 * Assurance wizard definition with one page: it passes fixed arguments to GuiAssurance, supplies
 * its page tables, and loads its wizard pages from the executing assembly.
 */
namespace BELROBEX.LmDm
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using BELROBEX.Common;
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.GUIModel;

    using yWorks.Layout;

    public class GuiBaseAssurance : GuiAssurance
    {
        private static readonly int NUMBER_OF_PAGES = 1;
        /// <summary>
        /// Keyed by the simple type name of WizardMeasureTypeSelectionPageVM, so renaming that
        /// class changes the key; this one static instance is returned to every caller.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
                                                                                     {
                                                                                         {
                                                                                             typeof(WizardMeasureTypeSelectionPageVM).Name,
                                                                                             1
                                                                                         }
                                                                                     };

        /// <summary>
        /// A new empty dictionary is built on each read, unlike the shared XTran one.
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions => new Dictionary<string, int>();

        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        public GuiBaseAssurance()
            : base(NUMBER_OF_PAGES, 1, "AssuranceWizard", AddressType.MeasurementAddress, string.Empty, new List<string>())
        {
            try
            {
                // A failure while loading pages is written to the console and swallowed, so the
                // object is still constructed.
                this.LoadWizardPages(Assembly.GetExecutingAssembly());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }
    }
}
