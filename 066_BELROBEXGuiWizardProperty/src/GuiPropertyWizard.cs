/*
 * Defines a wizard whose page order comes from a static table that maps five page view-model class
 * names to positions 1 to 5, exposed through XTranWizardPageDefinitions, while the FEM table stays
 * empty. The constructor passes fixed counts and a translated title to the GuiWizard base,
 * switches the usage to Xtran, loads pages from its own assembly and attaches a XAML resource
 * dictionary. Both RetrieveData overloads hand back null and report true, and GetInvolvedElements
 * returns a new empty list, so this class fetches no data itself.
 */
using System;
using System.Collections.Generic;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using System.Reflection;
using System.Windows;

namespace BELROBEX.Gui.WizardProperty
{
    public class GuiPropertyWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 4;
        private static readonly int FIRST_MODIFY_PAGE = 2;

        /// <summary>
        /// nog leeg
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();               

        /// <summary>
        /// De volgorde van de paginas wordt aangegeven door het cijfer
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }
        /// <summary>
        /// Keys are bare class names from typeof(...).Name, so renaming a page view model changes
        /// its key; the number gives the position, 1 being the info page and 5 the result page.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int> { 
                                                          { typeof(WizardPropertyBaseInfoPageViewModel).Name, 1 }, 
                                                          { typeof(WizardPropertyBaseTypeSelectionViewModel).Name, 2 },
                                                          { typeof(WizardPropertyBasePropertiesViewModel).Name, 3 },
                                                          { typeof(WizardPropertyBaseConfirmPageViewModel).Name, 4 },
                                                          { typeof(WizardPropertyBaseResultPageViewModel).Name, 5 } };

        public List<Address> ChangedElements
        {
            get { return changedElements; }
            set { changedElements = value; }
        }
        /// <summary>
        /// Starts as an empty list; the setter replaces the list reference rather than filling the
        /// existing one.
        /// </summary>
        private List<Address> changedElements = new List<Address>();

        public GuiPropertyWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, GuiTranslation.Translate("SettingsWizard", ModuleType.Wizard),
                                    AddressType.NodeAddress, "PropertyType", 
                                    EnumWizardUsage.UsedInFEM, EnumWizardCategory.eDontCare)
        {
            // Replaces the UsedInFEM usage given to the base constructor.
            WizardUsage = EnumWizardUsage.UsedInXtran;
            WizardCategory = EnumWizardCategory.eDontCare;

            LoadWizardPages(Assembly.GetExecutingAssembly());

            try
            {
                ResourceDictionary directoryResource = new ResourceDictionary();
                // Builds a relative pack URI from the executing assembly's short name, so an
                // assembly named X gives /X;component/Wizard/RDPropertyWizard.xaml; assigning
                // Source loads the dictionary and throws if the resource cannot be found.
                directoryResource.Source = new Uri(String.Format("/{0};component/Wizard/RDPropertyWizard.xaml", 
                    Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = directoryResource;
            }
            catch (Exception e)
            {
                // A failed load is only written to the console, so WizardXamlResourceDict is not
                // assigned here and construction still completes.
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
        }

        /// <summary>
        /// 'false' betekent dat het ophalen van data niet is gelukt en er iets niet goed is.
        /// 'true' betekent dat het ophalen van data gelukt is.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;
            return true;
        }

        public override bool RetrieveData(out WizardDataHandler dataHandler)
        {
            dataHandler = null;
            return true;
        }

        // Obsolete, not used anymore, so fill in an empty List whenever called
        public override List<IElement> GetInvolvedElements(WCFWizardData objectData)
        {
            return new List<IElement>();
        }

        public override string RetrieveInfoPicture()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();  // needed for Info water drop 
            // Absolute pack URI to Info.png under Wizard/Pictures inside this same assembly.
            string PictureFileString = String.Format("pack://application:,,,/{0};Component/Wizard/Pictures/Info.png", executingAssembly.GetName().Name);
            return PictureFileString;
        }




    }
}
