/*
 * Shows the wizard's opening page with a localized image; the page is always valid and successful
 * and has nothing to load. Moving forward asks the model for the step that gathers the available
 * VLANs. Only on success does the model's reply replace the wizard data, which the VLAN selection
 * page reads next.
 */
namespace BELROBEX.Gui.WizardIgmpSnooping
{
    using System.Windows.Media.Imaging;
    using System.Windows.Input;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.IGMPSnooping;
    using BELROBEX.GUIModel;

    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public BitmapImage ImageSource
        {
            get
            {
                return ImageHelpMethods.GetLocalizedImage("IGMPSnoopingPim_Info", ModuleType.Wizard);
            }
        }

        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardInfoPage"); }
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
            return true;
        }

        public override void LoadPage()
        {
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);
            // The step is set on the request so that the model knows which wizard step to perform.
            wizDataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetAvailableVLANsStep;

            BELROBEX.Common.MethodResult result;
            WCFWizardData data = Statics.ItsIModel.WizardStep(wizDataHandler.WizardData, out result);
            // On failure the current wizard data is kept, no message is shown, and IsSuccess still
            // returns true.
            if (result.Success)
            {
                ItsGuiWizard.WizardData = data;
            }
        }
    }
}
