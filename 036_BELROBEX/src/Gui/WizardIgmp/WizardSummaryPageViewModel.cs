using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    /// Last page. It shows the collected settings, and on Next it submits the creation or the
    /// modification (the create step, in modify mode when the wizard modifies).
    /// </summary>
    public class WizardSummaryPageViewModel : WizardIgmpPageViewModel
    {
        private bool success = false;

        public WizardSummaryPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }

        /// <summary>
        /// The collected settings, shown through the properties control.
        /// </summary>
        public BaseControl SummaryContent { get; private set; }

        protected override void OnDispose()
        {
        }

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
        {
            SummaryContent = new IgmpPropertiesControlVM(ItsGuiWizard.WizardData, false);
            OnPropertyChanged(nameof(SummaryContent));
        }

        public override void NextPage()
        {
            using (new OverrideCursor(Cursors.Wait))
            {
                IIgmpDataHandler handler = GetWizardDataHandler(ItsGuiWizard.WizardData);
                handler.WizardStep = IgmpWizardStep.CreateIgmp;
                handler.ModifyMode = ItsGuiWizard.ModifyAction;
                MethodResult methodResult;
                WCFWizardData data = Statics.ItsIModel.WizardStep(handler.WizardData, out methodResult);
                // The result window opens on failure and also on success with warnings.
                if (!methodResult.Success || methodResult.HasWarnings)
                {
                    new ToolWindowViewModel(GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed"), methodResult, Statics.Icon, null, null, null).ShowWindow(Statics.MainWindow);
                }

                // Only a successful step replaces the wizard data.
                success = methodResult.Success;
                if (success)
                {
                    ItsGuiWizard.WizardData = data;
                }
            }
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
