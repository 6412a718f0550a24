using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.MSTP.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    /// The MSTP instance wizard: creates or modifies an MSTP instance of a region through the
    /// configurator's MstpWizard, seven pages from info to load.
    /// </summary>
    public class GuiMstpWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 7;
        private static readonly int FIRST_MODIFY_PAGE = 2;

        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(WizardInfoPageViewModel).Name, 1 },
            { typeof(WizardSelectRegionPageVM).Name, 2 },
            { typeof(WizardSelectCardPageVM).Name, 3 },
            { typeof(WizardSelectVlanPageVM).Name, 4 },
            { typeof(WizardConfigMstpPageVM).Name, 5 },
            { typeof(WizardSummaryPageVM).Name, 6 },
            { typeof(WizardMstpLoadPageViewModel).Name, 7 }
        };

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return new Dictionary<string, int>(); }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        public GuiMstpWizard(Model owner)
            : this(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, MstpWizard.WizardType)
        {
        }

        /// <summary>
        /// The wizard is found by its name (the virtual LAN wizard looks up "MstpWizard", the MSTP
        /// protocol list "GuiRegionWizard"); both send their steps to the configurator's MstpWizard.
        /// </summary>
        protected GuiMstpWizard(int nbrPages, int modifyPageNbr, string wizardName)
            : base(nbrPages, modifyPageNbr, wizardName, AddressType.ProtocolAddress,
                  BELROBEX.NetworkConfigurator.MSTP.MSTP.ProtocolTypeName, EnumWizardUsage.UsedInBothFemAndXtran, EnumWizardCategory.eL2)
        {
            WizardData = new MstpWizardData();

            LoadWizardPages(Assembly.GetExecutingAssembly());

            try
            {
                WizardXamlResourceDict = new ResourceDictionary
                {
                    Source = new Uri(string.Format("/{0};component/Wizard/RDMstpWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative)
                };
            }
            catch (Exception e)
            {
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
        }

        /// <summary>
        /// Asks the server for the MSTP instance at ElementAddress; on failure it logs, returns false
        /// and leaves objectData null.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            var dataHandler = new MstpDataHandler(MstpWizard.WizardType)
            {
                CreatedProtocol = ElementAddress,
                WizardStep = MstpDataHandler.WizardSteps.RetrieveMstpInstance
            };
            return RetrieveStep(dataHandler, out objectData);
        }

        protected bool RetrieveStep(MstpDataHandler dataHandler, out WCFWizardData objectData)
        {
            objectData = null;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out MethodResult methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                return false;
            }
            objectData = wizardData;
            return true;
        }

        /// <summary>
        /// Sends the step to the server; on success WizardData is replaced by the returned copy, on
        /// failure output holds the translated errors, one a line (shown in a message box when asked).
        /// </summary>
        public bool DoValidStep(MstpDataHandler.WizardSteps stepToUse, ref string output, bool withMessagebox = true)
        {
            output = string.Empty;
            WizardData.WizardStep = (int)stepToUse;

            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(WizardData, out MethodResult methodResult);
            if (methodResult.Success)
            {
                WizardData = wizardData;
                return true;
            }

            foreach (ErrorCode ec in methodResult.ErrorCodes)
            {
                if (output.Length > 0)
                    output += Environment.NewLine;

                output += GuiTranslation.Translate(ec.ErrorText);
            }

            if (withMessagebox)
            {
                DXMessageBox.Show(output, GuiTranslation.Translate("TitleActionResultFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiMstpInfo();
        }
    }
}
