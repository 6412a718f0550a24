/*
 * Shows the OSPF wizard's information page: a localized OSPF_Info image and a translated title. It
 * loads nothing and imposes no checks, so it is always valid and moving back is always allowed.
 * NextPage sets the wait cursor, and PageLoaded clears any wait cursor left by an earlier page.
 */
using BELROBEX.GuiRD;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.Gui.WizardOSPF
{
    public class WizardInfoPageViewModel : GuiRD.WizardBasePageViewModel
    {

        public WizardInfoPageViewModel(GuiRD.GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public System.Windows.Media.Imaging.BitmapImage ImageSource
        {
            get
            {
                // Fetched on every read rather than cached.
                return BELROBEX.GuiRD.ImageHelpMethods.GetLocalizedImage("OSPF_Info", GuiRD.ModuleType.Wizard);
            }
        }

        public override string DisplayName
        {
            get
            {
                return GuiRD.GuiTranslation.Translate("TitleWizardInfoPage");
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

        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }
    }
}
