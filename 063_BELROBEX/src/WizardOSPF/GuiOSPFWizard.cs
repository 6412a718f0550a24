/*
 * Sets up the GUI side of the OSPF wizard. The constructor hands the base wizard the page count,
 * the first modify page and the type names, and marks the wizard for XTran use. It then builds the
 * initial wizard data through OSPFDataHandler, loads the pages from this assembly and loads a XAML
 * dictionary of data templates. RetrieveData runs the RetreiveOSPF step through the model for the
 * element's address and returns the wizard data it gets back.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace BELROBEX.WizardOSPF
{
    #region GuiOSPFWizard

    public class GuiOSPFWizard : GuiWizard
    {
        /// <summary>
        /// Must equal the number of entries in each page definition table below, which both run
        /// from 1 to 8.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 8;
        /// <summary>
        /// Passed to the base wizard as the first page for modifying; page 2 is the AS
        /// configuration page in both tables.
        /// </summary>
        private static readonly int FIRST_MODIFY_PAGE = 2;
        public enum EnumRangeType { eRanges, eSummaries }

        #region Public Properties

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }
        #endregion

        #region Definition of Pages
        /// <summary>
        /// Maps each page view model's type name to its page number. The XTran table holds the same
        /// entries, so reordering or adding a page means editing both tables and NUMBER_OF_PAGES.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions =
            new Dictionary<string, int>()
            {
                { typeof(Gui.WizardOSPF.WizardInfoPageViewModel).Name, 1 },
                { typeof(Gui.WizardOSPF.WizardConfigASPageViewModel).Name, 2 },
                { typeof(Gui.WizardOSPF.WizardConfigAreaPageViewModel).Name, 3 },
                { typeof(Gui.WizardOSPF.WizardSelectVrfInterfacesPageViewModel).Name, 4 },
                { typeof(Gui.WizardOSPF.WizardConfigVRFParamPageViewModel).Name, 5 },
                { typeof(Gui.WizardOSPF.WizardConfigVRFInterfacesParamPageViewModel).Name, 6 },
                { typeof(Gui.WizardOSPF.WizardSummaryViewModel).Name, 7 },
                { typeof(Gui.WizardOSPF.WizardRoutingLoadPageViewModel).Name, 8 }
            };

        private static readonly Dictionary<string, int> xTranWizardPageDefinitions =
            new Dictionary<string, int>()
            {
                { typeof(Gui.WizardOSPF.WizardInfoPageViewModel).Name, 1 },
                { typeof(Gui.WizardOSPF.WizardConfigASPageViewModel).Name, 2 },
                { typeof(Gui.WizardOSPF.WizardConfigAreaPageViewModel).Name, 3 },
                { typeof(Gui.WizardOSPF.WizardSelectVrfInterfacesPageViewModel).Name, 4 },
                { typeof(Gui.WizardOSPF.WizardConfigVRFParamPageViewModel).Name, 5 },
                { typeof(Gui.WizardOSPF.WizardConfigVRFInterfacesParamPageViewModel).Name, 6 },
                { typeof(Gui.WizardOSPF.WizardSummaryViewModel).Name, 7 },
                { typeof(Gui.WizardOSPF.WizardRoutingLoadPageViewModel).Name, 8 }
            };
        #endregion

        #region Constructor

        public GuiOSPFWizard(Model owner)
            : base(NUMBER_OF_PAGES,
                  FIRST_MODIFY_PAGE,
                  typeof(OSPFWizard).Name,
                  AddressType.ProtocolAddress,
                  typeof(BELROBEX.NetworkConfigurator.OSPF.OSPF).Name)
        {
            WizardUsage = EnumWizardUsage.UsedInXtran;

            // The handler is used only to create the initial wizard data, keyed by the OSPFWizard
            // type name.
            OSPFDataHandler igmp = new OSPFDataHandler();
            WizardData = igmp.CreateWizardDataForType(typeof(OSPFWizard).Name);

            //// Load all wizard pages
            LoadWizardPages(Assembly.GetExecutingAssembly());

            //// Load Xaml resource file containing wizard data templates
            try
            {
                ResourceDictionary newDefault = new ResourceDictionary();
                // Builds a relative pack URI from the executing assembly's name. For an assembly
                // named X this gives "/X;component/Wizard/RDOSPFWizard.xaml". Setting Source loads
                // the dictionary and throws if it cannot be found.
                newDefault.Source = new Uri(String.Format("/{0};component/Wizard/RDOSPFWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);

                WizardXamlResourceDict = newDefault;
            }
            catch (Exception e)
            {
                // On failure WizardXamlResourceDict is not assigned here, and construction still
                // completes.
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
        }
        #endregion

        #region Public Methods

        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // Stays null on the failure path, so callers must check the return value before using
            // it.
            objectData = null;
            MethodResult result = MethodResult.OK;
            // A fresh handler per call carries the element address and the step, so the server
            // knows which OSPF instance to read.
            OSPFDataHandler data = new OSPFDataHandler(typeof(OSPFWizard).Name);
            data.CreatedProtocol = ElementAddress;
            data.WizardStep = OSPFWizardStep.RetreiveOSPF;
            WCFWizardData ospfWizardData = GUIModel.Statics.ItsIModel.WizardStep(data.WizardData, out result);

            if (!result.Success)
            {
                // Logs the result followed by its translated text, then reports failure to the
                // caller.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                return false;
            }

            objectData = ospfWizardData;
            return true;
        }

        public override IWizardInfo GetWizardInfo()
        {
            // Returns a new info object on every call.
            return new Gui.WizardOSPF.GuiOSPFInfo();
        }
        #endregion
    }
    #endregion
}
