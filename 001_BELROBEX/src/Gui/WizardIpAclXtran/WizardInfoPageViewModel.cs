/*
 * Informational wizard page with nothing to load or check, so every validity and success test
 * returns true. Its only work is the busy cursor: NextPage sets it to Wait and PageLoaded clears
 * it once a page is shown.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardInfoPage"); }
        }

        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz) { }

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
