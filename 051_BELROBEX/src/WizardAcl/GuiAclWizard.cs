using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Gui.WizardAcl;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace BELROBEX.WizardAcl
{
    /// <summary>
    /// DAC wizard for MAC ACL rules
    /// </summary>
    public class GuiAclWizard : GuiWizard
    {
        // Total number of pages to show for the wizard
        private static readonly int NUMBER_OF_PAGES = 6;

        // First page to show if the wizard is not the first time used
        private static readonly int FIRST_MODIFY_PAGE = 1;

        // List of the first page and the page that follows
        private static readonly Dictionary<String, int>
          femWizardPageDefinitions =
          new Dictionary<string, int>()
          {
            { typeof(WizardInfoPageViewModel).Name, 1 },
            { typeof(WizardSelectVlanPageViewModel).Name, 2 },
            { typeof(WizardSelectNodePageViewModel).Name, 3 },
            { typeof(WizardSummaryPageViewModel).Name, 4 },
            { typeof(WizardAclLoadPageViewModel).Name, 5 }
          };

        /// <summary>
        /// Keys are view model type names and values are page positions, so renaming a page view
        /// model class changes its key. Both maps start with the info page at 1 and end with the
        /// load page.
        /// </summary>
        public override Dictionary<String, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }

        /// <summary>
        /// This set has six pages, the count passed to the base as NUMBER_OF_PAGES; the other set
        /// uses only positions 1 to 5.
        /// </summary>
        private static readonly Dictionary<String, int>
          xTranWizardPageDefinitions =
          new Dictionary<string, int>()
          {
            { typeof(WizardInfoPageViewModel).Name, 1 },
            { typeof(WizardXSelectServicePageVM).Name, 2 },
            { typeof(WizardXSelectNodePageVM).Name, 3 },
            { typeof(WizardXSelectL3PortsPageVM).Name, 4 },
            { typeof(WizardXSummaryPageVM).Name, 5 },
            { typeof(WizardAclLoadPageViewModel).Name, 6 },
          };

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }


        /// <summary>
        /// Constructor that also initializes all the wizard windows
        /// and the wizard data
        /// </summary>
        /// <param name="owner">IGUIModel for this wizard</param>
        public GuiAclWizard(Model owner) : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(MACACLWizard).Name, AddressType.ProtocolAddress, typeof(Gui.MACACL.MACACL).Name, EnumWizardUsage.UsedInFEM, EnumWizardCategory.eDontCare)
        {
            // The base constructor receives None for usage and category; they become Online only
            // here, once the base has run.
            this.WizardData = new MacAclWizardData();
            this.WizardUsage = EnumWizardUsage.UsedInXtran;
            this.WizardCategory = EnumWizardCategory.eDontCare;
            // load wizard pages
            LoadWizardPages(Assembly.GetExecutingAssembly());

            // load wizard resource dictionary
            try
            {
                // The relative component URI uses this assembly's own name, so the dictionary
                // resolves inside this DLL whatever it is deployed as.
                ResourceDictionary dic = new ResourceDictionary();

                dic.Source = new Uri(String.Format("/{0};component/Wizard/RDAclWizard.xaml",
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Name),
                    UriKind.Relative);
                // Reached only if setting Source did not throw, so a failed load leaves
                // WizardXamlResourceDict unset and construction still completes.
                this.WizardXamlResourceDict = dic;
            }
            // if this error occurs, then write it to the console and ignore it
            catch (Exception ioe) { Console.WriteLine("Error loading resource dictionary" + ioe.Message); }
        }


        /// <summary>
        /// Gets the wizard picture to show
        /// </summary>
        public override string WizardIcon
        {
            get
            {
                return "pack://application:,,,/EvveLia;Component/Icons/NoIcon.png";
            }
        }


        /// <summary>
        /// Retrieve the current wizard data
        /// </summary>
        /// <returns>False if there was a problem retrieving the data</returns>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // Ensures the out value is null on every failure path.
            objectData = null;

            MethodResult result = new MethodResult(MethodResult.OK);
            MACACLDataHandler data = new MACACLDataHandler(typeof(MACACLWizard).Name);
            data.CreatedProtocol = this.ElementAddress;
            data.WizardStep = MACACLWizardStep.RetreiveAcl;
            // Only the handler's WizardData is sent, with step RetreiveAcl and this wizard's
            // ElementAddress as CreatedProtocol.
            WCFWizardData temp = Statics.ItsIModel.WizardStep(data.WizardData, out result);
            if (!result.Success)
            {
                // Logs the raw result text followed by its translation.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + BELROBEX.GuiRD.GuiTranslation.Translate(result.ToString()));

                return false;
            }

            objectData = temp;
            return true;
        }


        /// <summary>
        /// Gets the wizard picture to show when displaying information pages
        /// </summary>
        /// <returns></returns>
        public override string RetrieveInfoPicture()
        {
            Assembly thisDll = Assembly.GetExecutingAssembly();
            // Built from this assembly's name, whereas WizardIcon names its assembly directly.
            return String.Format("pack://application:,,,/{0};" + "Component/Wizard/Pictures/Info.png",
                thisDll.GetName().Name);
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiACLInfo();
        }
    }
}
