/*
 * Backs the wizard's information page. The page shows a localized image and has no checks, so its
 * validity, previous-page validity and success are always true.
 */
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz)
        {

        }
        
        public BitmapImage ImageSource
        {
            get
            {
                // The image is looked up by name for the wizard module through the localized image
                // helper.
                return ImageHelpMethods.GetLocalizedImage("IGMPSnoopingPim_Info", ModuleType.Wizard);
            }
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
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Shows a wait cursor while the next page loads; PageLoaded of that page clears it.
        /// </summary>
        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; 
        }

    }
}
