/*
 * Defines the five-page RGERP wizard: page view-model names mapped to numbers 1 to 5, an initial
 * empty RGERPWizardData, retrieval of an existing element's RGERP configuration through the
 * model's wizard step, and a new GuiRGERPInfo for each GetWizardInfo call.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.MRP;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MRP.Wizard
{
    public class GuiRGERPWizard : GuiRingProtectionWizard
    {
        private const string TYPE_NAME = "RGERPWizard";
        private static readonly int NUMBER_OF_PAGES = 5;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Five entries matching NUMBER_OF_PAGES; the last page is the ring protection load page
        /// also used by the MRP wizard.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(WizardRGERPInfoPageVM).Name, 1 },
            { typeof(WizardRGERPSelectPortCombinationVM).Name, 2 },
            { typeof(WizardRGERPSelectVLANServiceVM).Name, 3 },
            { typeof(WizardRGERPSummaryPageVM).Name, 4 },
            { typeof(WizardRingProtectionLoadPageVM).Name, 5 }
        };

        public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

        public GuiRGERPWizard(GUIModel.Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, TYPE_NAME, "RGERP")
        {
            WizardData = new RGERPWizardData();
        }

        /// <summary>
		/// Retrieve Wizard data from the element
		/// </summary>
		public override bool RetrieveData(out WCFWizardData objectData)
        {
            // Sends a data handler whose CreatedProtocol is this element's address and whose step
            // is RetrieveRingProtection. Only a successful result is handed back; otherwise the
            // error and its translation are logged, objectData stays null and false is returned.
            objectData = null;
            MethodResult methodResult;
            var dataHandler = new RGERPDataHandler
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
            return new GuiRGERPInfo();
        }
    }

}
