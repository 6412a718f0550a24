using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;


namespace BELROBEX.Gui.WizardVLANRouting
{
    /// <summary>
    /// Opening page of the wizard: no content and no checks, so it is always valid and successful.
    /// </summary>
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }
        /// <summary>
        /// Gets the name of the page
        /// </summary>
        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardInfoPage"); } }

        /// <summary>
        /// Gets a value indicating whether the page is valid
        /// </summary>
        /// <returns>True if the page is valid</returns>
        public override bool IsValid()
        {
            return true;
        }
        /// <summary>
        /// Gets a value indicating whether the previous pages are valid
        /// </summary>
        /// <returns>True if the previous pages are valid</returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }
        /// <summary>
        /// Gets a value indicating whether the page contains success information
        /// </summary>
        /// <returns>True if the page contains success information</returns>
        public override bool IsSuccess()
        {
            return true;
        }
        /// <summary>
        /// Loads the contents of the page
        /// </summary>
        public override void LoadPage()
        {

        }
        /// <summary>
        /// Contents of the page are loaded
        /// </summary>
        public override void PageLoaded()
        {
            //cursor to default
            System.Windows.Input.Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Called when the Next button is pressed
        /// </summary>
        public override void NextPage()
        {
            // Wait cursor while the following page loads. The create page resets it once its graph
            // and table are ready.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }
    }

    /// <summary>
    /// Load page of the VLAN routing wizard. All behaviour comes from the base, given the title key
    /// and false.
    /// </summary>
    public class WizardVLANRoutingLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardVLANRoutingLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {

        }
    }
}
