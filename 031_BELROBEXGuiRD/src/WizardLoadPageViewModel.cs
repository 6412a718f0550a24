/*
 * Abstract wizard page that moves a LoadControlViewModel from choosing scenarios to loading them,
 * and reports the page's own success and cancel state to the wizard. The constructor decides
 * whether the control starts by getting scenarios or loads elements directly, then subscribes to
 * its three events. LoadPage fills the control from the wizard data. NextPage turns cancel off and
 * starts loading. The load-done handler turns cancel back on and records success. Subclasses
 * supply how scenarios are fetched and how the selected ones are loaded.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
namespace BELROBEX.GuiRD
{
    public abstract class WizardLoadPageViewModel : WizardBasePageViewModel
    {
        public LoadControlViewModel LoadControlVM { get; private set; }
        
        bool success;
        bool cancelEnabled = true;
        string displayNameDefinition = string.Empty;
        /// <summary>
        /// When true, scenarios come from the wizard data handler, and the control's
        /// scenario-loading button starts hidden.
        /// </summary>
        bool loadDirectlyFromHandler;

        #region Constructor
        public WizardLoadPageViewModel(GuiWizard gWiz, string displayNameDef, bool loadDirectlyFromHandler = false) : base(gWiz)
        {
            this.loadDirectlyFromHandler = loadDirectlyFromHandler;
            displayNameDefinition = displayNameDef;

            if (loadDirectlyFromHandler)
            {
                LoadControlVM = new LoadControlViewModel(EnumAction.LoadElement);
            }
            else
            {
                LoadControlVM = new LoadControlViewModel(EnumAction.GetScenariosFirst);
            }

            LoadControlVM.LoadControlDoneEvent += LoadControlVM_LoadScenariosDoneEvent;
            LoadControlVM.GetScenariosDoneEvent += LoadControlVM_GetScenariosDoneEvent;
            LoadControlVM.GetScenariosEvent += LoadControlVM_GetScenariosEvent;
        }
        #endregion

        protected abstract void LoadControlVM_GetScenariosEvent(object sender, EventArgs e);

        #region OnDispose
        /// <summary>
        /// Detaches the load-done handler. Any exception is logged rather than rethrown, so
        /// disposal always completes.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                if (LoadControlVM != null)
                {
                    LoadControlVM.LoadControlDoneEvent -= LoadControlVM_LoadScenariosDoneEvent;
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #endregion

        public override string DisplayName
        {
            get { return GuiTranslation.Translate(displayNameDefinition); }
        }

        /// <summary>
        /// This property and the next two always read back fixed values (false or empty). Writing
        /// them only passes the value to the control.
        /// </summary>
        public override bool Finished
        {
            get
            {
                return false;
            }

            set
            {
                LoadControlVM.Finished = value;
            }
        }

        public override string ResultString
        {
            get
            {
                return "";
            }

            set
            {
                LoadControlVM.ResultString = value;
            }
        }

        public override bool ResultSuccess
        {
            get
            {
                return false;
            }

            set
            {
                LoadControlVM.ResultSuccess = value;
            }
        }

        #region Override Methods
        public override bool IsValid()
        {
            return LoadControlVM.ControlValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            using (var busy = new OverrideCursor(Cursors.Wait))
            {
                var wizardData = new WizardDataHandler(ItsGuiWizard.WizardData);
                // The node list is replaced each time the page is entered, so nothing carries over
                // from an earlier visit.
                LoadControlVM.NodesToLoad = new List<Address>();

                if (loadDirectlyFromHandler)
                {
                    LoadControlVM.LoadScenariosButtonVisible = false;
                    LoadControlVM.LoadScenarios = wizardData.LoadScenarios;
                    // An empty scenario list from the handler marks the page invalid and shows the
                    // button again.
                    if (wizardData.LoadScenarios.Count == 0)
                    {
                        ControlValid = false;
                        LoadControlVM.LoadScenariosButtonVisible = true;
                    }
                }
            }
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override bool CancelEnabled()
        {
            return cancelEnabled;
        }

        public override void PageLoaded()
        {
            // Clears the wait cursor that PrevPage set before the wizard changed pages.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // With nothing to load, the method returns early, so the page stays put and cancel
            // remains enabled.
            if (LoadControlVM.LoadScenarios == null || LoadControlVM.LoadScenarios.Count == 0)
            {
                return;
            }

            using (var busy = new OverrideCursor(Cursors.Wait))
            {
                // Cancel stays disabled until the load-done handler re-enables it. If StartLoading
                // returns false, it stays disabled.
                cancelEnabled = false;

                if (LoadControlVM.StartLoading())
                {
                    StartLoadingSelectedScenarios();
                }
            }
        }

        protected abstract void StartLoadingSelectedScenarios();

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private void LoadControlVM_GetScenariosDoneEvent(Object sender, EventArgs e)
        {
            BaseControlFinished(sender, e);
            // Asks WPF to re-evaluate command CanExecute states, so the wizard buttons reflect the
            // finished step.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Subclasses that override this should call the base version, or success and cancel will
        /// never be set.
        /// </summary>
        protected virtual void LoadControlVM_LoadScenariosDoneEvent(Object sender, EventArgs e)
        {
            // From here on, IsSuccess returns true for this page.
            success = true;
            cancelEnabled = true;

            BaseControlFinished(sender, e);
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion
    }
}
