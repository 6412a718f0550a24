/*
 * Backs the introductory page of the static routing wizard: it supplies a localized help image and
 * a title, places no conditions on moving forward or back, and loads nothing. NextPage switches to
 * the wait cursor and PageLoaded clears it.
 */
using BELROBEX.GuiRD;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardRouting
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        #region Constructor
        public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz) { }
        #endregion

        #region public Properties
        public System.Windows.Media.Imaging.BitmapImage ImageSource
        {
            // The image is looked up again on every read of the property.
            get { return ImageHelpMethods.GetLocalizedImage("StaticRouting_Info", ModuleType.Wizard); }
        }

        #endregion

        #region Implementation of abstract members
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
            // Clears the wait cursor that is set when a page is left.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #endregion
    }
}
