/*
 * Wizard load page that fetches the scenario list and runs the chosen scenarios on background
 * workers. Results are sent to the load control's handlers. A work package built when loading
 * starts is shared with the done handler. Its feedback subscriptions are removed there before the
 * base handler runs.
 */
using System;
using System.Linq;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.UserFeedback;

namespace BELROBEX.EvveLia
{
    public class WizardXtranLoadPageViewModel : WizardLoadPageViewModel
    {
        /// <summary>
        /// Set by StartLoadingSelectedScenarios and read by the done handler. It stays null until
        /// loading has been started once.
        /// </summary>
        ScenarioListWorkPackage workPackage;

        public WizardXtranLoadPageViewModel(GuiWizard gWiz, string displayNameDef, bool loadDirectlyFromHandler = false) :
            base(gWiz, displayNameDef, loadDirectlyFromHandler)
        {
            
        }

        protected override void OnDispose()
        {
            // Exceptions from base disposal are logged at Information level and swallowed, so
            // disposing never throws out of this page.
            try
            {
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        protected override void LoadControlVM_GetScenariosEvent(object sender, EventArgs e)
        {
            LoadControlViewModel vm = sender as LoadControlViewModel;

            // A sender that is not a LoadControlViewModel returns before the wait state is set.
            if (null == vm)
                return;

            base.BaseControlWait(true);

            BWLoadNetwork bWL = new BWLoadNetwork(Statics.UserCookie, vm.PersistConfig);
            // Completion goes to the handler on the LoadControlVM property, not on the sender vm.
            bWL.BwDoneEvent += LoadControlVM.BwDoneEvent;
            bWL.RunWorkerAsync();
        }

        protected override void StartLoadingSelectedScenarios()
        {
            workPackage = new ScenarioListWorkPackage(LoadControlVM.ScenariosToLoad, 1);
            workPackage.ScenarioFeedbackReceived += LoadControlVM.WorkPackage_ScenarioFeedbackReceived;
            workPackage.ScenarioStepFeedbackReceived += LoadControlVM.WorkPackage_ScenarioStepFeedbackReceived;
            // The feedback item is registered with the manager before the worker starts, so
            // feedback for it can be handled once the run begins.
            Statics.ItsIModel.NcFeedbackManager.ManageFeedback(workPackage.ServerFeedbackItem);
            // Scenarios are keyed by Address with their TimeStamp. Two scenarios with the same
            // Address make ToDictionary throw ArgumentException.
            var runScenarios = new BWWizardRunScenarios(LoadControlVM.ScenariosToLoad.ToDictionary(x => x.Address, x => x.TimeStamp), workPackage.ServerFeedbackItem);
            runScenarios.BwDoneEvent += LoadControlVM.BwWizardRunScenarios_RunScenariosDone;
            runScenarios.RunWorkerAsync();
        }

        protected override void LoadControlVM_LoadScenariosDoneEvent(object sender, EventArgs e)
        {
            // If loading was never started, workPackage is null and cleanup is skipped. The base
            // handler still runs in every case.
            if ((null != workPackage) && (null != LoadControlVM))
            {
                workPackage.ScenarioFeedbackReceived -= LoadControlVM.WorkPackage_ScenarioFeedbackReceived;
                workPackage.ScenarioStepFeedbackReceived -= LoadControlVM.WorkPackage_ScenarioStepFeedbackReceived;
                Statics.ItsIModel.NcFeedbackManager.RemoveFeedbackData(workPackage.ServerFeedbackItem);
            }
            base.LoadControlVM_LoadScenariosDoneEvent(sender, e);
        }
    }
}
