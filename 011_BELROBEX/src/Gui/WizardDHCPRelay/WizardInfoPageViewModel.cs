/*
 * Shows an informational wizard page with a localized image and title. Its validity checks all
 * return true, so it never blocks navigation, and it only manages the wait cursor around page
 * changes.
 */
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardDHCPRelay
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // nothing to construct here
        }

        public BitmapImage ImageSource
        {
            get
            {
                return ImageHelpMethods.GetLocalizedImage(@"DHCPRelay_Info", ModuleType.Wizard);
            }
        }

        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardInfoPage"); } }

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
            // The wait cursor set here stays until a page's PageLoaded resets Mouse.OverrideCursor
            // to null, as the PageLoaded overrides in this document do.
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
