/*
 * A loading page that reuses WizardXtranLoadPageViewModel unchanged, passing the
 * "TitleWizardLoadPage" translation key and false to the base constructor.
 */
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardMac
{
  #region Class WizardMacLoadPageViewModel

  public class WizardMacLoadPageViewModel : WizardXtranLoadPageViewModel
  {
    #region Constructors

    public WizardMacLoadPageViewModel(GuiWizard gWiz)
      : base(gWiz, "TitleWizardLoadPage", false)
    {
    }

    #endregion
  }
  #endregion Class WizardMacLoadPageViewModel
}
