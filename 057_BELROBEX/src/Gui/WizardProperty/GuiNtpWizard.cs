namespace BELROBEX.Gui.WizardProperty
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using GUIModel;
    using GuiRD;
    using System.Reflection;


    /// <summary>
    /// Wizard shell for the NTP wizard: names it, loads its pages from this assembly and attaches
    /// its own XAML resource dictionary.
    /// </summary>
    public class GuiNtpWizard : GuiPropertyWizard
    {
        /// <summary>Dictionary containing the types of the wizard pages and their order in the wizard.</summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions =
        new Dictionary<string, int>
             {
                 { typeof(WizardPropertyBaseInfoPageViewModel).Name, 1 },
                 { typeof(WizardPropertyBaseTypeSelectionViewModel).Name, 2 },
                 { typeof(NtpWizardPropertiesPageViewModel).Name, 3 },
                 { typeof(NtpWizardConfirmPageViewModel).Name, 4 },
                 { typeof(WizardPropertyBaseResultPageViewModel).Name, 5 },
             };

        /// <summary>
        /// Initializes a new instance of the <see cref="GuiNtpWizard" /> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public GuiNtpWizard(Model owner)
            : base(owner)
        {
            WizardName = "NtpWizard";
            // ProtocolType is the simple class name, the same key RegisteredTypes uses for the
            // GUIINTERFACE destination.
            ProtocolType = typeof(GuiNtpWizard).Name;
            WizardUsage = EnumWizardUsage.UsedInXtran;
            WizardCategory = EnumWizardCategory.eDontCare;

            // Pages are looked up in the executing assembly, so the page view models listed in the
            // definitions must live in this assembly.
            LoadWizardPages(Assembly.GetExecutingAssembly());

            // Load Wizard resource dictionary
            try
            {
                // Load..
                ResourceDictionary resourceDictionary = new ResourceDictionary();

                // The pack path is built from the assembly's own name, so renaming the assembly or
                // moving RDNtpWizard.xaml breaks this load.
                resourceDictionary.Source = new Uri(String.Format("/{0};component/Wizard/RDNtpWizard.xaml",
                            Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resourceDictionary;
            }
            catch (Exception ex)
            {
                // A failed load is only written to the console; the wizard still opens, but
                // without its templates.
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        #region Overridden Methods
        /// <summary>Gets the wizard page definitions for XTran board.</summary>
        /// <value>The xTran wizard page definitions.</value>
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                // The page order comes from the numbers 1 to 5; the properties page at 3 steps
                // back 2 to reach the base info page at 1.
                return xTranWizardPageDefinitions;
            }
        }

        #endregion Overridden Methods
        /// <summary>
        /// FEM is not supported by this wizard
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            // A new empty dictionary on every read, so no FEM pages are ever shown.
            get { return new Dictionary<string, int>(); }
        }
    }
}
