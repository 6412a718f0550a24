/*
 * Backs the opening info page of the VRF wizard, which only shows a localized picture and a title.
 * The page has no input, so validity, the previous-page check and success always return true, and
 * LoadPage does nothing.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELROBEX.Gui.WizardVRF
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        
        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

        }

        #region Properties

        public BitmapImage ImageSource
        {
            get
            {
                // A new lookup, keyed by "Vrf_Info" for the wizard module, runs each time this
                // property is read.
                return ImageHelpMethods.GetLocalizedImage("Vrf_Info", ModuleType.Wizard);
            }
        }


        #endregion Properties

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
            // Shows a wait cursor while the wizard moves on; PageLoaded clears it again.
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
