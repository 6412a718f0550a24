 /*
  * Wizard page for port mirroring that shows a localized info image and title, always reports
  * itself valid and successful, and sets the wait cursor when moving on and clears it when loaded.
  */
 using BELROBEX.GuiRD;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardMirroring
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public BitmapImage ImageSource
        {
            // The image is looked up again on every read of this property, not cached.
            get { return ImageHelpMethods.GetLocalizedImage("PortMirroring_Info", ModuleType.Wizard); }
        }

        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");

            this.IsCustomPage = true;
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardInfoPage");
            }
        }

        /// <summary>
        /// The page has no input to check, so this always passes.
        /// </summary>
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
            // Setting the override to null brings back the normal cursor, ending any wait cursor
            // still set.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The wait cursor stays until something sets the override back to null, as PageLoaded
            // does.
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
