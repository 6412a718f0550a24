/*
 * Supplies an informational page with a localized image and title, no inputs, and checks that
 * always pass, so this page never blocks navigation.
 */
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{


    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public BitmapImage ImageSource => ImageHelpMethods.GetLocalizedImage("ServiceWizard_Info",
            ModuleType.Wizard);

        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override string DisplayName => GuiTranslation.Translate("TitleWizardInfoPage");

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
            // Clears any wait cursor left from the page change, so the normal pointer returns once
            // this page is shown.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Operation to execute when leaving this Page onto the NEXT page
        /// </summary>
        public override void NextPage()
        {
            // Shows a wait cursor while the next page loads; the pages shown here set it back to
            // null in PageLoaded.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }
    }
}
