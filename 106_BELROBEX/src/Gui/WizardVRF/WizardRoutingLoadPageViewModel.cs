using System.Windows;

using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardVRF
{
    /// <summary>
    /// Serves as a load page in wizards that manage routing rules.
    /// </summary>
    public class WizardRoutingLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        #region Constructor

        /// <summary>
        /// basic constructor
        /// </summary>
        public WizardRoutingLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {

        }

        #endregion
    }
}
