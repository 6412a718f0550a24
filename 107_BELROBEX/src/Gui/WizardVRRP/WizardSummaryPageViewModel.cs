/*
 * Summary page of the VRRP wizard. LoadPage marks the page valid and rebuilds the grid rows from
 * the wizard's current VRRP details. NextPage runs the create/modify VRRP wizard step through the
 * model and shows any errors or warnings in a tool window. On success it replaces the wizard's
 * data and reports success; on failure it leaves the old data and marks the page invalid. The
 * isValid and success fields carry state between these calls and are read back by IsValid and
 * IsSuccess.
 */
using System.Windows.Input;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using System.Collections.ObjectModel;
using BELROBEX.Gui.VRRP;

namespace BELROBEX.Gui.WizardVRRP
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Rows bound to the summary grid; FillTable clears and refills it, so loading the page
        /// again does not duplicate rows.
        /// </summary>
        public ObservableCollection<VRRPRowTag> VRRPDetails { get; set; } = new ObservableCollection<VRRPRowTag>();
        /// <summary>
        /// False until LoadPage runs, and set back to false when the wizard step fails; IsValid
        /// returns it.
        /// </summary>
        bool isValid = false;
        /// <summary>
        /// Reset at the start of each NextPage and set to true only when the wizard step succeeds.
        /// </summary>
        bool success = false;

        public WizardSummaryPageViewModel(GuiWizard gWiz): base(gWiz)
        { }
        #region Overriding EntityBaseViewModel (GUIModel) methods
        protected override void OnDispose()
        {
        }
        #endregion End overriding EntityBaseViewModel methods

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardSummaryPage"); }
        }

        public override bool IsValid()
        {
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            // Going back from the summary page is always allowed.
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            // Set before FillTable, so the page counts as valid even when there are no VRRP
            // details to show.
            isValid = true;
            FillTable();
        }

        public override void NextPage()
        {
            // The wait cursor is shown while the wizard step runs.
            using (new OverrideCursor(Cursors.Wait))
            {
                success = false;

                // The handler is set up for the create/modify VRRP step, with the modify flag
                // taken from the wizard and loading aimed at the network.
                VRRPDataHandler datahandler = new VRRPDataHandler(ItsGuiWizard.WizardData) { WizardStep = VRRPWizardStep.CreateModifyVRRP, IsModifying = ItsGuiWizard.ModifyAction, LoadBehavior = LoadBehavior.LoadToNetwork };
                
                // Filled through the out parameter of WizardStep and used for both the message
                // window and the success check.
                MethodResult wizardResult;
                //invoke wizard
                WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(datahandler.WizardData, out wizardResult);
                
                //if we have an error or warning we display those
                if (!wizardResult.Success || wizardResult.HasWarnings)
                {
                    // Also shown when the step succeeded with warnings, so a successful run with
                    // warnings still gets the failed-result title, built from the wizard name,
                    // Modify or Create, and the failed text.
                    new ToolWindowViewModel(GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed"), wizardResult, Statics.Icon, null, null, null).ShowWindow(Statics.MainWindow);
                }
                //no error, everything fine
                if (wizardResult.Success)
                {
                    // The returned data replaces the wizard's data only here, so a failed step
                    // keeps the previous data.
                    ItsGuiWizard.WizardData = newWizardData;
                    success = true;
                }
                else //Wizard-Step failed we stay on the summary-page
                {
                    // Keeps the page invalid after a failed step, so the wizard stays on the
                    // summary page.
                    isValid = false;
                    success = false;
                }
            }
        }

        public override void PrevPage()
        {
        }

        public override void PageLoaded()
        {
            Loaded = true;
            // Tells the wizard this page has finished loading, looking up its page number by this
            // class's name.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name),true);

            Mouse.OverrideCursor = null;
        }

        #region private methods
        private VRRPDataHandler GetDatahandler()
        {
            return new VRRPDataHandler(ItsGuiWizard.WizardData);
        }

        /// <summary>
        /// fill datagrid
        /// </summary>
        private void FillTable()
        {
            // Cleared first so the grid reflects only the details in the current wizard data.
            VRRPDetails.Clear();

            var dataHandler = GetDatahandler();
            foreach (var detail in dataHandler.VRRPDetails)
            {
                // Row text is address, protocol address name and VRF IP joined by " - "; for
                // example A, P and V give "A - P - V".
                var newRow = new VRRPRowTag(string.Format("{0} - {1} - {2}", detail.Address, detail.ProtocolAddress.Name, detail.VrfIp), detail)
                {
                    GroupId = detail.GroupId,
                    IPAddress = detail.IPv4,
                    Interval = detail.Interval,
                    Priority = detail.Priority,
                    Preempt = detail.Preempt,
                    TextAuthentication = detail.TextAuthentication
                };
                VRRPDetails.Add(newRow);
            }
        }
        #endregion
    }
}
