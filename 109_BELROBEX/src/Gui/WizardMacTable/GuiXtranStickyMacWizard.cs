/*
 * Defines the GUI side of the Xtran sticky MAC wizard as a three-page wizard whose type name is
 * that of the network-configurator class XtranStickyMacWizard. The constructor passes the page
 * counts to the base class, builds the wizard data through XtranStickyMacWizardDataHandler, loads
 * the page view models from the running assembly and tries to load a XAML resource dictionary. The
 * Xtran page map ties view-model type names to page numbers 1 to 3, while the FEM map stays empty.
 * The data-retrieval overrides report success without producing data, and no involved elements are
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.Gui.WizardMac;
using BELROBEX.Gui.WizardStickyMac;

namespace BELROBEX.Gui.WizardMacTable
{

    public class GuiXtranStickyMacWizard : GuiWizard
    {
        #region Members

        /// <summary>
        /// Passed to the base class as the page count, matching the three entries in
        /// xTranWizardPageDefinitions.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 3;
        /// <summary>
        /// Passed to the base class as the first modifying page; page 2 is the sticky MAC config
        /// view model in the Xtran map.
        /// </summary>
        private static readonly int FIRST_MODIFY_PAGE = 2;
        /// <summary>
        /// Nothing is ever added, so no pages are mapped for FEM use.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
	    /// <summary>
	    /// Keys are view-model class names, so renaming one of these classes changes its key; the
	    /// values are page numbers from 1 to 3.
	    /// </summary>
	    private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
	        {
	            {typeof (WizardStickyMacInfoPageViewModel).Name, 1},
	            {typeof (WizardStickyMacConfigViewModel).Name, 2},
	            {typeof (WizardMacLoadPageViewModel).Name, 3}
	        };

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
		{
			get { return xTranWizardPageDefinitions; }
		}

	    private List<Address> changedElements = new List<Address>();
	    public List<Address> ChangedElements
		{
			get { return changedElements; }
			// Replaces the list reference itself, so code still holding the previous list does not
			// see later changes.
			set { changedElements = value;}
		}

		#endregion Members

		#region constructor

		/// <summary>
        /// Initializes a new instance of the <see cref="GuiXtranStickyMacWizard" /> class.
        /// </summary>
		/// <param name="owner">The GUI model.</param>
        public GuiXtranStickyMacWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(XtranStickyMacWizard).Name, AddressType.ProtocolAddress, "StickyMacType?")
        {
            WizardUsage = EnumWizardUsage.UsedInXtran;
            WizardCategory = EnumWizardCategory.eDontCare;

            // Wizard data is created for the same type name that the base constructor receives.
            var handler = new XtranStickyMacWizardDataHandler();
            WizardData = handler.CreateWizardDataForType(typeof(XtranStickyMacWizard).Name);
            // Page view models are looked up in the assembly that contains this class.
            LoadWizardPages(Assembly.GetExecutingAssembly());

            // If the dictionary cannot be loaded, the error goes only to the console and
            // construction still finishes, leaving WizardXamlResourceDict unset by this
            // constructor.
            try
            {
                var resourceDict = new ResourceDictionary();
                // The path is built from the assembly's short name; for an assembly named X it
                // becomes "/X;component/Wizard/RDMacWizard.xaml".
                resourceDict.Source = new Uri(string.Format("/{0};component/Wizard/RDMacWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resourceDict;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }


        /// <summary>
        /// Reports success while giving the caller a null objectData.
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


        /// <summary>
        /// Always reports an empty set of involved elements.
        /// </summary>
        public override List<IElement> GetInvolvedElements(WCFWizardData objectData)
        {
            return new List<IElement>();
        }


        /// <summary>
        /// Each derived class may have its own intro-view
        /// It is able to change its information via this virtual function
        /// </summary>
        /// <returns>The XAML path of the info picture.</returns>
        public override string RetrieveInfoPicture()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            return string.Format("pack://application:,,,/{0};Component/Wizard/Pictures/Info.png", assembly.GetName().Name);
        }


        public override WizardDataHandler GetDataHandler()
        {
            // Every call returns a fresh handler, so nothing is shared between callers.
            return new XtranStickyMacWizardDataHandler();
        }


        #endregion
        /// <summary>
        /// The display name is the GUI class name, which differs from the XtranStickyMacWizard type
        /// name passed to the base class.
        /// </summary>
        public override string WizardName
        {
            get
            {
                return typeof(GuiXtranStickyMacWizard).Name;
            }
        }
    }
}
