using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPServer;

namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// The DHCP server wizard of the GUI: info, selection, pool, option, summary and load pages over the
    /// configurator's DHCPServerWizard. Modifying starts at the selection page, which retrieves the server.
    /// </summary>
    public class GuiDHCPServerWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 6;
        private static readonly int FIRST_MODIFY_PAGE = 2;
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
            {
                { typeof(WizardInfoPageViewModel).Name, 1 },
                { typeof(WizardSelectPageViewModel).Name, 2 },
                { typeof(WizardPoolConfigPageViewModel).Name, 3 },
                { typeof(WizardOptionPageViewModel).Name, 4 },
                { typeof(WizardSummaryPageViewModel).Name, 5 },
                { typeof(WizardLoadPageViewModel).Name, 6 }
            };

        public override Dictionary<string, int> FemWizardPageDefinitions => femWizardPageDefinitions;
        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        public GuiDHCPServerWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, DHCPServerWizard.WizardType, AddressType.ProtocolAddress, typeof(DHCPServer.DHCPServer).Name, EnumWizardUsage.UsedInXtran)
        {
            WizardName = DHCPServerWizard.WizardType;
            WizardData = new DHCPServerDataHandler().CreateWizardDataForType(DHCPServerWizard.WizardType);

            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                WizardXamlResourceDict = new ResourceDictionary() { Source = new Uri(string.Format("/{0};component/Wizard/RDDHCPServerWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative) };
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        /// <summary>
        /// Retrieves the server at ElementAddress; objectData stays null when the step fails.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;
            MethodResult mr;
            DHCPServerDataHandler handler = new DHCPServerDataHandler(DHCPServerWizard.WizardType);
            handler.IsModifying = true;
            handler.CreatedProtocol = ElementAddress;
            handler.WizardStep = DHCPServerWizardStep.RetrieveDHCPServer;

            WCFWizardData data = Statics.ItsIModel.WizardStep(handler.WizardData, out mr);
            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr + GuiTranslation.Translate(mr.ToString()));
                return false;
            }
            objectData = data;
            return true;
        }
    }
}
