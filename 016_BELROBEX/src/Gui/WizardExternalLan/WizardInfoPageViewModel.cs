using System;
using System.Windows.Input;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardExternalLan
{
    /// <summary>
    /// Last page of the wizard. It holds no input, so finishing and going back are always allowed.
    /// </summary>
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        /// <summary>
        /// This is the title which the wizard system will display for this page.
        /// </summary>
        public override String DisplayName
        {
            get
            {
                return GuiRD.GuiTranslation.Translate("TitleWizardInfoPage");
            }
        }

        // The finish button needs always to be enabled
        public override Boolean IsValid()
        {
            return true;
        }

        public override Boolean IsPreviousPageValid()
        {
            return true;
        }

        // This page counts no content, so it is OK to proceed from here.
        public override Boolean IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Nothing to load, because the page only shows text.
        /// </summary>
        public override void LoadPage()
        {
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The wait cursor set here is cleared again by PageLoaded.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
