using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System.Windows;

namespace BELROBEX.Gui.WizardCutLinkInsertNode {
    /// <summary>
    /// Wizard page to extract the data of a config package file
    /// </summary>
    public class WizardLoadPageViewModel : WizardXtranLoadPageViewModel {
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="gWiz">Reference to the used wizard</param>
        public WizardLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false) {
        }
    }
}
