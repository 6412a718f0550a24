/*
 * Backs the summary page, which shows the collected PIM settings and performs the final create or
 * modify. Its read-only properties rebuild their row lists from DataHandler on every read, so they
 * show the current wizard data. NextPage sends the CreatePIM step to the model and reports
 * failures and warnings in a tool window. On success, it stores the returned data in the wizard
 * and sets the flag that IsSuccess reports.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardPIM
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Written only by NextPage; it is reset to false at the start of each attempt and becomes
        /// true only when the CreatePIM step succeeds.
        /// </summary>
        bool success = false;
        PIMDataHandler dataHandler;
        /// <summary>
        /// A new handler is built whenever the wizard's WizardData object has been replaced, so the
        /// summary never reads a stale handler.
        /// </summary>
        public PIMDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new PIMDataHandler(ItsGuiWizard.WizardData as PIMWizardData);
                }
                return dataHandler;
            }
        }
        public string PIMName
        {
            get { return DataHandler.Name; }
        }

        public int ComponentNumber
        {
            get { return DataHandler.ComponentNumber; }
        }

        public int HoldTime
        {
            get { return DataHandler.HoldTime; }
        }

        /// <summary>
        /// A new list of new row tags is built on each read, with one row per entry in
        /// SelectedInterfaces.Values, in that order.
        /// </summary>
        public List<PIMInterfaceConfigurationRowTag> PIMInterfaceConfigurationRowTags
        {
            get
            {
                List<PIMInterfaceConfigurationRowTag> pimInterfaceConfigurationRowTags = new List<PIMInterfaceConfigurationRowTag>();
                foreach (PIMInterface pimInterface in DataHandler.SelectedInterfaces.Values)
                {
                    pimInterfaceConfigurationRowTags.Add(new PIMInterfaceConfigurationRowTag(pimInterface));
                }
                return pimInterfaceConfigurationRowTags;
            }
        }

        public List<PIMBootstrapConfigurationRowTag> PIMBootstrapConfigurationRowTags
        {
            get
            {
                List<PIMBootstrapConfigurationRowTag> pimBootstrapConfigurationRowTags = new List<PIMBootstrapConfigurationRowTag>();
                foreach (PIMBootstrap pimBootstrap in DataHandler.SelectedBootstraps.Values)
                {
                    pimBootstrapConfigurationRowTags.Add(new PIMBootstrapConfigurationRowTag(pimBootstrap));
                }
                return pimBootstrapConfigurationRowTags;
            }
        }

        public List<PIMRvPointConfigurationRowTag> PIMRvPointConfigurationRowTags
        {
            get
            {
                List<PIMRvPointConfigurationRowTag> pimRvPointConfigurationRowTags = new List<PIMRvPointConfigurationRowTag>();
                foreach (PIMRvPoint pimRvPoint in DataHandler.SelectedRvPoints.Values)
                {
                    PIMRvPointConfigurationRowTag pimRvPointConfig =  new PIMRvPointConfigurationRowTag(pimRvPoint);
                    // The ranges are copied one by one into the row tag's own Ranges collection
                    // after it is constructed.
                    foreach(string range in pimRvPoint.Ranges)
                    {
                        pimRvPointConfig.Ranges.Add(range);
                    }
                    pimRvPointConfigurationRowTags.Add(pimRvPointConfig);
                }
                return pimRvPointConfigurationRowTags;
            }
        }

        public WizardSummaryPageViewModel(GuiWizard gWiz)
           : base(gWiz)
        { }

        protected override void OnDispose()
        { }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        { }

        public override void NextPage()
        {
            // The wait cursor is held for the duration of this using block, which covers the model
            // call and the result window.
            using (var cursorOverride = new OverrideCursor(Cursors.Wait))
            {
                success = false;

                // A new local handler, which shadows the field, wraps the current wizard data; the
                // step, the modify mode and LoadBehavior.None are set on it before the model call.
                PIMDataHandler dataHandler = new PIMDataHandler(this.ItsGuiWizard.WizardData);
                dataHandler.WizardStep = PIMWizardStep.CreatePIM;
                dataHandler.ModifyMode = ItsGuiWizard.ModifyAction;
                dataHandler.LoadBehavior = LoadBehavior.None;
                MethodResult methodResult = MethodResult.OK;
                var copy = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
                // Warnings alone also open the result window, so a step that succeeds with
                // warnings shows the window and is still treated as a success below.
                if (!methodResult.Success || methodResult.HasWarnings)
                {
                    new ToolWindowViewModel(GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed"), methodResult, Statics.Icon, null, null, null).ShowWindow(Statics.MainWindow);
                }

                // Only Success decides the outcome; on failure, the wizard keeps its previous data
                // and IsSuccess returns false.
                if (methodResult.Success == true)
                {
                    //just to return back to controlcenter with valid Address
                    ItsGuiWizard.WizardData = copy;
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
        }

        public override void PageLoaded()
        {
            // Marks this page as loaded under its page number and clears the wait cursor set by
            // the previous page's navigation.
            Loaded = true;
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void PrevPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }
        public override int GetPrevPageDiff()
        {
            return 1;
        }
    }
}
