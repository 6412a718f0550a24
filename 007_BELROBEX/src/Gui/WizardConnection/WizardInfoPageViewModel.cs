/*
 * Presents the connection wizard's introductory page, with a localized image and translated title
 * and no validation, since every check returns true. The constructor calls PagesVisibilityChange
 * at once, and GetPageChanges supplies a map that hides four ring and protection pages. NextPage
 * shows a wait cursor and PageLoaded clears it again.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            PagesVisibilityChange();
        }

        public BitmapImage ImageSource
        {
            // The image is looked up on every read of the property, not cached, so each binding
            // refresh repeats the lookup.
            get { return ImageHelpMethods.GetLocalizedImage("ConnectionWizard_Info", ModuleType.Wizard); }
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
            // Null ends the application-wide override, so controls show their own cursors again.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The wait cursor stays until something sets OverrideCursor back to null, such as
            // PageLoaded.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
        {
            GuiWizardBase wizard = ItsGuiWizard;
            // Keys are page numbers found by view-model type name, so renaming one of these
            // classes changes its lookup.
            return new Dictionary<int, BasePageViewModel.PageVisibility>
            {
                { wizard.GetWizardPageNumber(typeof(WizardRingSelectionViewModel).Name), BasePageViewModel.PageVisibility.Hidden },
                { wizard.GetWizardPageNumber(typeof(WizardLinkProtectionSelectViewModel).Name), BasePageViewModel.PageVisibility.Hidden },
                { wizard.GetWizardPageNumber(typeof(WizardProtectionParametersSelectViewModel).Name), BasePageViewModel.PageVisibility.Hidden },
                { wizard.GetWizardPageNumber(typeof(WizardProtectionSelectViewModel).Name), BasePageViewModel.PageVisibility.Hidden }
            };
        }
    }
}
