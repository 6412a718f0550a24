/*
 * Defines the PIM configuration wizard: its nine pages in order, its name and empty initial wizard
 * data, its XAML resources, and how it reloads an existing PIM. RetrieveData sends a RetrievePIM
 * step through the model. GetWizardInfo hands out a fresh GuiPIMInfo for the graph and property
 * views.
 */
using System;
using System.Collections.Generic;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Windows;
using System.Reflection;
using BELROBEX.Gui.WizardPIM;
using BELROBEX.Gui.PIM;
using BELROBEX.Common;
using IServiceWizardToMiniAppInfo = BELROBEX.EvveLia.IServiceWizardToMiniAppInfo;

namespace BELROBEX.WizardPIM
{
    public class GuiPIMWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 9;
        private static readonly int FIRST_MODIFY_PAGE = 1;
        /// <summary>
        /// No FEM page order is defined; only the XTran map lists pages.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
        /// <summary>
        /// Keys are page view model type names and values are their 1-based positions; the nine
        /// entries match NUMBER_OF_PAGES.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
            {
                { typeof(WizardInfoPageViewModel).Name, 1 },
                { typeof(WizardCreatePIMPageViewModel).Name, 2 },
                { typeof(WizardConfigIntPageViewModel).Name, 3 },
                { typeof(WizardSelectBsPageViewModel).Name, 4 },
                { typeof(WizardConfigBsPageViewModel).Name, 5 },
                { typeof(WizardSelectRvPointPageViewModel).Name, 6 },
                { typeof(WizardConfigRvPointPageViewModel).Name, 7 },
                { typeof(WizardSummaryPageViewModel).Name, 8 },
                { typeof(Gui.WizardPIM.WizardLoadPageViewModel).Name, 9 }
            };
        public override System.Collections.Generic.Dictionary<string, int> FemWizardPageDefinitions => femWizardPageDefinitions;
        public override System.Collections.Generic.Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        public GuiPIMWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(PIMWizard).Name, AddressType.ProtocolAddress, typeof(Gui.PIM.PIM).Name, EnumWizardUsage.UsedInXtran)
        {
            // The base constructor receives UsedInXtran, and this line then sets the usage to both
            // FEM and XTran.
            this.WizardUsage = EnumWizardUsage.UsedInBothFemAndXtran;
            // typeof(PIM).Name is "PIM", which gives the name "PIMwizard".
            this.WizardName = typeof(Gui.PIM.PIM).Name + "wizard";

            PIMDataHandler wizardData = new PIMDataHandler();
            WizardData = wizardData.CreateWizardDataForType(typeof(PIMWizard).Name);

            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                // The relative URI has the form /<executing assembly
                // name>;component/Wizard/RDPIMWizard.xaml. If loading throws, the message is
                // written to the console and construction continues without the dictionary.
                WizardXamlResourceDict = new ResourceDictionary() { Source = new Uri(string.Format("/{0};component/Wizard/RDPIMWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative) };
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;
            MethodResult mr = MethodResult.OK;

            PIMDataHandler localWizardData = new PIMDataHandler(typeof(PIMWizard).Name);
            localWizardData.CreatedProtocol = ElementAddress;
            localWizardData.WizardStep = PIMWizardStep.RetrievePIM;

            // Unlike PIM.ProcessProtocolChilds, this step goes through the model's WizardStep and
            // passes no cookie.
            WCFWizardData wdret = Statics.ItsIModel.WizardStep(localWizardData.WizardData, out mr);

            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr + GuiTranslation.Translate(mr.ToString()));
                // On failure, objectData stays null and false is returned after the error is
                // logged.
                return false;
            }

            objectData = wdret;
            return true;
        }

        public override IWizardInfo GetWizardInfo()
        {
            // A new instance is created on each call, so graph state stored by RetrieveGraph is
            // not shared between callers.
            return new BELROBEX.WizardPIM.GuiPIMInfo();
        }
    }
}
