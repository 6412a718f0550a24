/*
 * Shows an information page with a localized VRRP image and no input. It always reports itself as
 * valid and successful, and LoadPage does nothing. The page only handles the cursor: NextPage sets
 * a wait cursor and PageLoaded clears it.
 */
namespace BELROBEX.Gui.WizardVRRP
{
    using GuiRD;
    using System.Windows.Media.Imaging;
    using System.Windows.Input;

    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }

        /// <summary>
        /// The localized image is fetched again on every read of the property.
        /// </summary>
        public BitmapImage ImageSource
        {
            get { return ImageHelpMethods.GetLocalizedImage("VRRP_Info", ModuleType.Wizard); }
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
        {
            
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
