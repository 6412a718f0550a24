/*
 * Sets up the SyncE property wizard for the GUI. The constructor sets its name, protocol type,
 * usage and category, loads pages from the executing assembly and attaches a XAML resource
 * dictionary. Two overridden properties supply the XTran page order and an empty FEM table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardProperty
{
    public class GuiSyncEWizard : GuiPropertyWizard
    {
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            // A new empty dictionary is returned on each read, so there are no FEM pages.
            get { return new Dictionary<string, int>(); }
        }
        /// <summary>
        /// Keys are view model type names and values their page positions; the port selection page
        /// is at 3, the properties page at 4 and the confirm page at 5.
        /// </summary>
        static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof (WizardPropertyBaseInfoPageViewModel).Name, 1 },
            { typeof (WizardPropertyBaseTypeSelectionViewModel).Name, 2},
            { typeof (SyncEWizardPortSelectionPageViewModel).Name, 3 },
            { typeof (SyncEWizardPropertiesPageViewModel).Name, 4},
            { typeof (SyncEWizardConfirmPageViewModel).Name, 5 },
            { typeof (WizardPropertyBaseResultPageViewModel).Name, 6}
        };

        public GuiSyncEWizard(Model owner) : base(owner)
        {
            WizardName = "SyncEWizard";
            ProtocolType = typeof(GuiSyncEWizard).Name;
            WizardUsage = EnumWizardUsage.UsedInXtran;
            WizardCategory = EnumWizardCategory.eL2;
            LoadWizardPages(Assembly.GetExecutingAssembly());

            try
            {
                ResourceDictionary resourceDict = new ResourceDictionary();
                // The relative URI is built from the assembly's short name; if loading throws, the
                // error goes to the console and this constructor leaves WizardXamlResourceDict
                // unset.
                resourceDict.Source = new Uri(string.Format("/{0};component/Wizard/RDSyncEWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resourceDict;
            }
            catch (Exception x)
            {
                System.Console.WriteLine("Error loading resource dictionary" + x.Message);
            }
        }
    }
}
