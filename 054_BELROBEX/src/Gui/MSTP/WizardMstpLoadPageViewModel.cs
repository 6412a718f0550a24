using BELROBEX.EvveLia;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    /// ViewModel for MSTP Wizard Load Page.
    /// </summary>
    public class WizardMstpLoadPageViewModel : WizardXtranLoadPageViewModel
    {
         #region Ctor
        /// <summary>
        /// Constructor
        /// </summary>
        public WizardMstpLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
        #endregion Ctor

    }
}
