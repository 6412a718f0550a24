using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPRelay;

namespace BELROBEX.Gui.WizardDHCPRelay
{
    /// <summary>
    /// The DHCP relay wizard of the GUI: info, router selection, summary and load pages over the
    /// configurator's DHCPRelayWizard. Modifying starts at the router page, which retrieves the relay.
    /// </summary>
    public class GuiDHCPRelayWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 4;
        private static readonly int FIRST_MODIFY_PAGE = 2;
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
            {
                { typeof(WizardInfoPageViewModel).Name, 1 },
                { typeof(WizardSelectVRFPageViewModel).Name, 2 },
                { typeof(WizardSummaryPageViewModel).Name, 3 },
                { typeof(WizardLoadPageViewModel).Name, 4 }
            };

        public override Dictionary<string, int> FemWizardPageDefinitions => femWizardPageDefinitions;
        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        public GuiDHCPRelayWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, DHCPRelayWizard.WizardType, AddressType.ProtocolAddress, typeof(DHCPRelay.DHCPRelay).Name, EnumWizardUsage.UsedInXtran)
        {
            WizardName = DHCPRelayWizard.WizardType;
            WizardData = new DHCPRelayDataHandler().CreateWizardDataForType(DHCPRelayWizard.WizardType);

            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                WizardXamlResourceDict = new ResourceDictionary() { Source = new Uri(string.Format("/{0};component/Wizard/RDDHCPRelayWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative) };
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        /// <summary>
        /// Retrieves the relay at ElementAddress; objectData stays null when the step fails.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;
            MethodResult mr;
            DHCPRelayDataHandler handler = new DHCPRelayDataHandler(DHCPRelayWizard.WizardType);
            handler.IsModifying = true;
            handler.CreatedProtocol = ElementAddress;
            handler.WizardStep = DHCPRelayWizardStep.RetrieveDHCPRelay;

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
