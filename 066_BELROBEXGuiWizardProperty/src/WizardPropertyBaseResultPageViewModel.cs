using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Last page: sends the persist state of the chosen scenarios to the server and shows the
    /// per-scenario results.
    /// </summary>
    public class WizardPropertyBaseResultPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardPropertyBaseResultPageViewModel(GuiWizard guiWizard)
            : base(guiWizard, "TitleWizardLoadPage", true)
        {
            LoadControlVM.ReRetrieveScen = false;
            LoadControlVM.IgnoreCanLoadScenarios = true;
            // Each change of the persist setting is sent to the server immediately, not only on
            // Next.
            LoadControlVM.PersistConfigChangedEvent += new EventHandler(LoadControlVM_PersistConfigChangedEvent);
        }

        private void LoadControlVM_PersistConfigChangedEvent(object sender, EventArgs e)
        {
            using (new OverrideCursor(Cursors.Wait))
            {
                // Get the scenario's that will be stored on the harddisk
                MethodResult methodResult = new MethodResult(MethodResult.OK);
                // Each returned pair holds a scenario with its own result. The pairs replace the
                // loaded scenarios so the tree shows each outcome.
                List<KeyValuePair<Scenario, MethodResult>> scenResults = Statics.IWCF_NC.SetPersistStateForScenarios(LoadControlVM.LoadScenarios, LoadControlVM.PersistConfig, out methodResult);
                // The old entries are cleared before the returned list is assigned.
                LoadControlVM.ClearScenarios();
                LoadControlVM.LoadScenarios = scenResults;
            }
        }

        protected override void LoadControlVM_GetScenariosEvent(object sender, EventArgs e)
        {
            // When expanding a xml File as a load item should give control back when xml opening done
            // To prevent multi clicks on expand buttons also see XML File as LoadItem E03-254.

            // Give the treeview the ability to retrieve scenarios
            if (!(sender is LoadControlViewModel))
            {
                return;
            }

            // The control is put in wait state before the background load starts. The worker
            // reports back through LoadControlVM.BwDoneEvent.
            BaseControlWait(true);

            var bw = new BWLoadNetwork(Statics.UserCookie, true);
            // Subscribing before RunWorkerAsync ensures the completion event cannot be missed.
            bw.BwDoneEvent += LoadControlVM.BwDoneEvent;
            bw.RunWorkerAsync();
        }

        public override void NextPage()
        {
            // The using block disposes the cursor override on leaving, also when an exception is
            // thrown.
            using (new OverrideCursor(Cursors.Wait))
            {
                // Get the scenario's that will be stored on the harddisk
                MethodResult methodResult = new MethodResult(MethodResult.OK);
                List<KeyValuePair<Scenario, MethodResult>> scenResults = Statics.IWCF_NC.SetPersistStateForScenarios(LoadControlVM.LoadScenarios, LoadControlVM.PersistConfig, out methodResult);
                LoadControlVM.ClearScenarios();
                LoadControlVM.LoadScenarios = scenResults;

                // Scenarios are persisted before the base moves on, so the next step sees the
                // stored state.
                base.NextPage();
            }
        }

        public override void PageLoaded()
        {
            // Only when expansion is wanted: setting true again would be no change, so it is first
            // switched off to trigger expansion anew.
            if (LoadControlVM.ExpandAllNodes)
            {
                LoadControlVM.ExpandAllNodes = false; // first switch off
                LoadControlVM.ExpandAllNodes = true;  // then switch on again
            }
        }

    }
}
