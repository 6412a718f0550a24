/*
 * Shows the static routing rules and the VRF gathered in WizardData. On NextPage it sends them to
 * the model, either to create the routing protocol or, in modify mode, to change its
 * configuration, with the load behavior set to LoadToNetwork. LoadPage fills RulesTable and
 * SelectedVrfInstance from a handler over WizardData. NextPage replaces WizardData with the
 * model's reply and records the outcome that IsSuccess reports.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.Wizard;
using Cmn = BELROBEX.Common;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardRouting
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        #region Attributes
        /// <summary>
        /// Set only by NextPage; stays false until a WizardStep call succeeds.
        /// </summary>
        private bool success;
        #endregion

        #region public Properties
        public ObservableCollection<StaticRoutingRule> RulesTable { get; set; }
        public string SelectedVrfInstance { get; set; }
        #endregion

        #region Constructor

        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            RulesTable = new ObservableCollection<StaticRoutingRule>();
            SelectedVrfInstance = "";
        }
        #endregion

        protected override void OnDispose()
        { }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardSummaryPage"); }
        }

        #region Implementation of abstract members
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
        {
            // Once Loaded is set, the page keeps the rules it already shows.
            if (Loaded)
                return;

            Cmn.MethodResult methodResult = new Cmn.MethodResult(Cmn.MethodResult.OK);
            StaticRoutingDataHandler wizHandler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);
            // Copies the VRF and the rules from WizardData, clearing the table first so that rules
            // are not listed twice.
            SelectedVrfInstance = wizHandler.SelectedVrfInstance.ToString();
            RulesTable.Clear();

            foreach(var rule in wizHandler.RoutingRules)
            {
                RulesTable.Add(rule);
            }
        }

        public override void NextPage()
        {
            // The wait cursor object is held for the whole using block, including the early return
            // on failure.
            using (new OverrideCursor(Cursors.Wait))
            {
                success = false;

                StaticRoutingDataHandler wizHandler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);
                // Modify mode sends the changeConfiguration step; otherwise the
                // createStaticRoutingProtocol step is sent.
                wizHandler.WizardStep = ((GuiWizardBase)ItsGuiWizard).ModifyAction ?
                    StaticRoutingDataHandler.StaticRoutingWizardStep.changeConfiguration :
                    StaticRoutingDataHandler.StaticRoutingWizardStep.createStaticRoutingProtocol;
                wizHandler.LoadBehavior = LoadBehavior.LoadToNetwork;

                MethodResult methodResult = new MethodResult();
                WCFWizardData wisRetData = GUIModel.Statics.ItsIModel.WizardStep(wizHandler.WizardData, out methodResult);

                if (!methodResult.Success)
                {
                    // On failure, WizardData is left unchanged and a message window is shown whose
                    // title reads as the wizard name, then the create or modify action, then the
                    // failed text.
                    success = false;

                    string title = GuiTranslation.Translate(((GuiWizardBase)ItsGuiWizard).WizardName)
                    + " "
                    + GuiTranslation.Translate(((GuiWizardBase)ItsGuiWizard).ModifyAction ?
                        "TitleActionModify" : "TitleActionCreate")
                    + " "
                    + GuiTranslation.Translate("TitleActionResultFailed");

                    // The content gives the error code, two line breaks, and then the translated
                    // message.
                    string content = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": "
                    + methodResult.SimpleCode + "\r\n\r\n"
                    + GuiTranslation.Translate(methodResult.ToString());

                    new ToolWindowViewModel(title, string.Empty,
                        GuiTranslation.Translate("ButtonOK"), content,
                        ToolWindowViewModel.ToolWindowType.Message,
                        GUIModel.Statics.Icon)
                        .ShowWindow(GUIModel.Statics.MainWindow);
                    return;
                }

                // Only a successful reply replaces WizardData.
                ItsGuiWizard.WizardData = wisRetData;
                success = true;
            }
        }

        public override void PrevPage()
        {
            // Sets the wait cursor that PageLoaded clears.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }
        #endregion
    }
}
