/*
 * Read-only information wizard page that always reports itself valid and successful and does
 * nothing on load. Its only behaviour is managing the wait cursor, and derived pages supply the
 * displayed text through InfoPageText.
 */
using System.Windows.Input;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    public abstract class WizardRingProtectionInfoPageVM : WizardBasePageViewModel
    {

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardInfoPage");
            }
        }

        public abstract string InfoPageText
        {
            get;
        }

        protected WizardRingProtectionInfoPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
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

        /// <summary>
        /// Sets the wait cursor when moving on. PageLoaded clears the override, so the cursor stays
        /// busy until the next page finishes loading.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
