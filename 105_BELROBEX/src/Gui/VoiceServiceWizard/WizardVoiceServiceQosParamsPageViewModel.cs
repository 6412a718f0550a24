/*
 * Wizard page view model that adds voice service handling to the generic QoS parameters page.
 * DataHandler lazily wraps the wizard's current data in a VoiceServiceWizardDataHandler and
 * supplies the page subtitle from the selected mode. LoadPage sets the step on that data and asks
 * the model for the step's result. If the model succeeds, LoadPage stores the returned data in the
 * wizard and then runs the base page load.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Gui.WizardService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.VoiceServiceWizard
{
    public class WizardVoiceServiceQosParamsPageViewModel : WizardQosParamsPageViewModel
    {
        private IVoiceServiceWizardDataHandler dataHandler;
        private IVoiceServiceWizardDataHandler DataHandler
        {
            get
            {
                // This is a reference comparison: LoadPage replaces ItsGuiWizard.WizardData with
                // the model's result, and without this check the cached handler would keep
                // wrapping the old data object.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler =
                        (IVoiceServiceWizardDataHandler) new VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as
                            VoiceServiceWizardData);
                }
                return dataHandler;
            }
        }


        public WizardVoiceServiceQosParamsPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            ItsServiceInfo = new GuiVoiceServiceInfo();
        }


        public override string WizardPageSubTitle
        {
            get { return DataHandler.SelectedMode.ToLocalizedLabel(); }
        }
        public override void LoadPage()
        {
            DataHandler.WizardData.WizardStep = 16;

            MethodResult result;
            var data = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
            // On failure the error box is shown, and both the wizard data and the page stay
            // unchanged because base.LoadPage is skipped.
            if (!result.Success)
            {
                var errorTitle = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DevExpress.Xpf.Core.DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), errorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            // Once this assignment is made, the next DataHandler access sees a different data
            // object and builds a new handler around it.
            ItsGuiWizard.WizardData = data;
            base.LoadPage();
        }
    }
}
