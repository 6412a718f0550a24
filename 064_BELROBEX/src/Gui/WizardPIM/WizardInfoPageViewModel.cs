/*
 * Backs the wizard's introductory page, which only shows a localized picture and a title. Its
 * validity, success and previous-page checks all return true, and LoadPage does nothing, so the
 * page never blocks navigation.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz)
           : base(gWiz)
        { }

        public System.Windows.Media.Imaging.BitmapImage ImageSource
        {
            get
            {
                return ImageHelpMethods.GetLocalizedImage("IGMPSnoopingPim_Info", ModuleType.Wizard);
            }
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardInfoPage");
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
            return true;
        }

        public override void LoadPage()
        { }

        public override void PageLoaded()
        {
            // Clears the wait cursor left by the navigation that led here; NextPage sets it again
            // for the next page to clear.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }
    }
}
