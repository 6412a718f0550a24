/*
 * Shows a localized introductory image for the MSTP wizard. It is always valid, has nothing to
 * load, and only switches the wait cursor: on when leaving with NextPage, off again in PageLoaded.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    ///     ViewModel for Info Wizard Page
    /// </summary>
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        #region Observable properties
        /// <summary>
        /// A new image is looked up on each read of the property.
        /// </summary>
        public BitmapImage ImageSource { get { return ImageHelpMethods.GetLocalizedImage(@"MSTP_Info", ModuleType.Wizard); } }
        #endregion Observable properties


        #region Ctor
        /// <summary>
        /// Constructor
        /// </summary>
        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }
        #endregion Ctor

        #region Overrides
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
            Mouse.OverrideCursor = Cursors.Wait;
        }


        #endregion Overrides
    }
}
