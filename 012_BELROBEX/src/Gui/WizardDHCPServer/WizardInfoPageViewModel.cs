/*
 * Information page of the DHCP server wizard, showing a localized image and a translated title. It
 * is always valid and always reports success, and it loads no data. It sets a wait cursor when the
 * user moves on and clears it once this page itself has loaded.
 */
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardDHCPServer
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        #region Properties

        public BitmapImage ImageSource
        {
            get
            {
                // The image is fetched through the helper on every read and is not cached.
                return ImageHelpMethods.GetLocalizedImage("DHCPServer_Info", ModuleType.Wizard);
            }
        }

        #endregion Properties


        #region ctor
        public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }
        #endregion ctor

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
