/*
 * Defines the five-page MRP wizard: a fixed map from page view-model names to page numbers, a
 * constructor that starts with empty MRPWizardData, RetrieveData, which asks the model for an
 * existing element's MRP configuration, and GetWizardInfo, which hands out the object that draws
 * monitoring state on the graph.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.MRP;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MRP.Wizard
{
    public class GuiMRPWizard : GuiRingProtectionWizard
    {
        private const string TYPE_NAME = "MRPWizard";
        private static readonly int NUMBER_OF_PAGES = 5;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Page numbers run from 1 to 5, matching NUMBER_OF_PAGES, with the shared ring protection
        /// load page last.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(WizardMRPInfoPageVM).Name, 1 },
            { typeof(WizardMRPSelectPortCombinationVM).Name, 2 },
            { typeof(WizardMRPSelectVLANServiceVM).Name, 3 },
            { typeof(WizardMRPSummaryPageVM).Name, 4 },
            { typeof(WizardRingProtectionLoadPageVM).Name, 5 }
        };

        public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

        public GuiMRPWizard(GUIModel.Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, TYPE_NAME, "MRP")
        {
            WizardData = new MRPWizardData();
        }

        /// <summary>
		/// Retrieve Wizard data from the element
		/// </summary>
		public override bool RetrieveData(out WCFWizardData objectData)
        {
            // objectData stays null on failure. The retrieve step is keyed by this element's
            // address; a failed result is logged with its translated text and reported as false.
            objectData = null;
            MethodResult methodResult;
            var dataHandler = new MRPDataHandler
            {
                CreatedProtocol = ElementAddress,
                WizardStep = RingProtectionWizardStep.RetrieveRingProtection
            };
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                return false;
            }
            objectData = wizardData;
            return true;
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiMRPInfo();
        }
    }

}
