/*
 * Defines the XTran MAC-limit wizard on top of the shared GuiWizard base, with three pages where
 * editing starts at page 2. The page map ties each page's view-model type name to its page number,
 * and the FEM page map stays empty. The constructor builds the initial wizard data through an
 * XtranMacTableWizardDataHandler, loads the pages from the executing assembly and attaches the
 * wizard's XAML resources. Both RetrieveData overloads report success while handing back null, and
 * GetInvolvedElements returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Gui.WizardMac;
using BELROBEX.WizardMacLimit;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardMacLimit
{
    public class GuiXtranMacLimitWizard : GuiWizard
    {
        /// <summary>
        /// Three pages, matching the three entries in xTranWizardPageDefinitions.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 3;
        private static readonly int FIRST_MODIFY_PAGE = 2;

        private readonly static Dictionary<string, int> femWizardPageDefinitions =
            new Dictionary<string, int>();

        /// <summary>
        /// Keys are view-model type names and values are page numbers 1 to 3, so renaming a
        /// view-model class changes its key.
        /// </summary>
        private readonly static Dictionary<string, int> xTranWizardPageDefinitions =
            new Dictionary<string, int>
        {
            { typeof(WizardMacLimitInfoPageViewModel).Name,  1 },
            { typeof(WizardMacLimitConfigViewModel).Name,     2 }, 
            { typeof(WizardMacLoadPageViewModel).Name, 3 },
        };

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get
            {
                return femWizardPageDefinitions;
            }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        /// <summary>
        /// Starts empty rather than null. The setter accepts any list, including null.
        /// </summary>
        private List<Address> changedElements = new List<Address>();
        public List<Address> ChangedElements
        {
            get
            {
                return changedElements;
            }
            set
            {
                changedElements = value;
            }
        }

        public GuiXtranMacLimitWizard(Model owner)
            : base(NUMBER_OF_PAGES,
              FIRST_MODIFY_PAGE,
              typeof(XtranMacTableWizard).Name,
              AddressType.Unknown,
              "MacLimitType?",
              EnumWizardUsage.UsedInFEM,
              EnumWizardCategory.eDontCare)
        {
            // set wizard usage
            this.WizardUsage = EnumWizardUsage.UsedInXtran;
            
            // set wizard category
            this.WizardCategory = EnumWizardCategory.eDontCare;
            
            // set up wizard data
            XtranMacTableWizardDataHandler dataHandlerXtranMacTable = new XtranMacTableWizardDataHandler();
            // The data is keyed by the XtranMacTableWizard type name, the same name passed to the
            // base constructor.
            this.WizardData = dataHandlerXtranMacTable.CreateWizardDataForType(typeof(XtranMacTableWizard).Name);
            

            this.LoadWizardPages(Assembly.GetExecutingAssembly());

            // Initialization of the XAML resource dictionaries related to the wizard
            try
            {
                // Relative pack URI of the form "/AssemblyName;component/Wizard/RDMacWizard.xaml",
                // resolved inside the executing assembly.
                ResourceDictionary rdWizard =
                    new ResourceDictionary
                    {
                        Source = new Uri(string.Format(@"/{0};component/Wizard/RDMacWizard.xaml",
                            Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative)
                    };
                this.WizardXamlResourceDict = rdWizard;
            }
            catch (Exception ex)
            {
                // A failure only goes to the console. In that case the constructor does not set
                // WizardXamlResourceDict and construction still completes.
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // Callers get success together with a null object and must not rely on the output.
            objectData = null;
            return true;
        }

        public override bool RetrieveData(out WizardDataHandler dataHandler)
        {
            dataHandler = null;
            return true;
        }

        public override List<IElement> GetInvolvedElements(WCFWizardData objectData)
        {
            List<IElement> result = new List<IElement>();
            return result;
        }

        public override string WizardName
        {
            get { return typeof(GuiXtranMacLimitWizard).Name; }
        }

        public override string RetrieveInfoPicture()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Unlike the constructor's relative URI, this is an absolute application pack URI,
            // with "Component" capitalised.
            return string.Format(@"pack://application:,,,/{0};Component/Wizard/Pictures/Info.png", assembly.GetName().Name);
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiMacLimitInfo(this.WizardData);
        }

        public override WizardDataHandler GetDataHandler() 
        {
            // Each call returns a new handler that shares no state with the one used in the
            // constructor.
            XtranMacTableWizardDataHandler dataHandlerXtran = new XtranMacTableWizardDataHandler();
            return dataHandlerXtran;
        }
    }
}
