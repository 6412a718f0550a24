/*
 * Transport selection page of the TDM wizard, limited to a single selection. Navigation and
 * validation both depend on the HitlessSwitching flag, read from a handler rebuilt over the wizard
 * data on each call. NextPage validates the selection and stores the outcome that IsSuccess
 * reports. Selecting a row clears a hitless connection matching that row before the base handling
 * runs. ReloadOtherPages marks four downstream pages as not loaded.
 */
using System.Linq;
using DevExpress.Xpf.Core;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.WizardService;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Common;


namespace BELROBEX.Gui.WizardService
{
    public class WizardTdmXtranSelectionViewModel : WizardXtranSelectionViewModel
    {
        /// <summary>
        /// Receives the validation message from DoValidStep by reference and keeps it between
        /// calls.
        /// </summary>
        private string pageMessage;

        public WizardTdmXtranSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override void LoadPage()
        {
            base.LoadPage();
            
            // Set after base.LoadPage so the base load cannot turn multi-selection back on.
            SingleSelect = true;
        }

        public override int GetNextPageDiff()
        {
            TdmWizardDataHandler wizardData = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
            // Without hitless switching Next advances two pages, skipping the page that follows;
            // with it, Next advances one.
            if (!wizardData.HitlessSwitching)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        public override int GetPrevPageDiff()
        {
            // In a modify action Back moves two pages.
            if (ItsGuiWizard.ModifyAction)
            {
                return 2;// Always SHDSL Modify page (uses port from left tree instead of node for port items)
            }
            else
            {
                return base.GetNextPageDiff();
            }
        }

        public override bool IsSuccess()
        {
            // Reports the result stored by the most recent NextPage validation.
            return base.IsSuccessStep;
        }
        
        public override void NextPage()
        {
            TdmWizardDataHandler wizardData = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
            // With hitless switching the connection selection is checked; otherwise the whole
            // service is validated.
            ServiceWizardDataHandler.ServiceWizardStep step = (wizardData.HitlessSwitching) ? ServiceWizardDataHandler.ServiceWizardStep.checkValidConnectionSelection : ServiceWizardDataHandler.ServiceWizardStep.checkValidService; // Wizard GUI step

            // The QoS page is flagged for reload so it reflects this step's outcome.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardQosQuestionPageViewModel).Name), false);

            // The wizard must be a GuiServiceWizard; otherwise the as-cast yields null and this
            // call throws.
            IsSuccessStep = (ItsGuiWizard as GuiServiceWizard).DoValidStep(step, ref pageMessage, true);
        }

        protected override void SelectCommandExecute(object param)
        {
            // Wizard data handler
            ElementRowTag elmRtag = param as ElementRowTag;
            // Rows without an element are ignored and the base selection is left untouched.
            if ((elmRtag == null) || (elmRtag.ItsElement == null))
            {
                return;
            }

            TdmWizardDataHandler wizardData = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
            // Only a hitless connection equal to the chosen element is cleared; other selections
            // keep it.
            if (wizardData.HitlessSwitching && wizardData.UsedConnectionForHitlessSwitching == elmRtag.ItsElement.ElementAddress)
            {
                wizardData.UsedConnectionForHitlessSwitching = null; //clear the connection address to avoid putting it in the graph unncessarily
            }

            base.SelectCommandExecute(param);
        }

        protected override void ReloadOtherPages()
        {
            // The hitless transport, parameters, pseudo-wire label and summary pages all rebuild
            // their content the next time they load.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardHitlessXtranSelectionViewModel).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmParamsPageViewModel).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmPseudoWireLabelSelectionViewModel).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmSummaryPageViewModel).Name), false);
        }
    }
}
