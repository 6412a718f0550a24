/*
 * Shows an informational wizard page with a localized image and a translated title. Its validity
 * checks all return true, so it never blocks navigation in either direction. NextPage sets the
 * wait cursor and PageLoaded clears it, so the busy cursor covers the move between pages.
 */
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardGlueLink
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public BitmapImage ImageSource
        {
            // The image is looked up again on every read of the property; nothing is cached.
            get { return ImageHelpMethods.GetLocalizedImage("GlueLinkDropNode_Info", ModuleType.Wizard); }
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
            // The cursor stays as a wait cursor until a PageLoaded call resets
            // Mouse.OverrideCursor to null.
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
