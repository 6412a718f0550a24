/*
 * Describes a wizard page that only shows information and holds no data. It is always valid and
 * always reports success, and it loads nothing. Its only effect is on the mouse cursor: NextPage
 * sets a wait cursor and PageLoaded clears it. The two subclasses add only constructors and reuse
 * this behaviour unchanged.
 */
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardMac
{
  #region Class WizardInfoPageViewModel

  public class WizardInfoPageViewModel : WizardBasePageViewModel
  {
    #region Members
    #endregion

    #region Constructors

    public WizardInfoPageViewModel(GuiWizard gWiz)
      : base(gWiz)
    {
    }

    #endregion
    #region Public Methods

    #region Properties

    public override string DisplayName
    {
      get { return GuiTranslation.Translate("TitleWizardInfoPage"); }
    }

    #endregion
    #region WizardBasePageViewModel overrides

    /// <summary>
    /// Nothing on this page can be wrong, so the user can always move on.
    /// </summary>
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
      // Clears the wait cursor that a NextPage call set, for example the one in this class.
      Mouse.OverrideCursor = null;
    }

    #region Next button handler
    public override void NextPage()
    {
      // The page saves nothing, so the wait cursor only covers the time until the next page's
      // PageLoaded clears it.
      Mouse.OverrideCursor = Cursors.Wait;
    }
    #endregion
    #endregion
    #endregion
    #region Private and Protected Methods
    #endregion
  }
  /// <summary>
  /// Inherits all behaviour from WizardInfoPageViewModel and differs only in its type.
  /// </summary>
  public class WizardStickyMacInfoPageViewModel : WizardInfoPageViewModel
  {
    #region Members
    #endregion

    #region Constructors

    public WizardStickyMacInfoPageViewModel(GuiWizard gWiz)
      : base(gWiz)
    {
    }

    #endregion
    #region Public Methods

    #region Properties

    #endregion
    #region WizardBasePageViewModel overrides

    #region Next button handler
    #endregion
    #endregion
    #endregion
    #region Private and Protected Methods
    #endregion
  }
  /// <summary>
  /// Like the sticky-MAC variant, this class is just the base info page under its own type.
  /// </summary>
  public class WizardMacLimitInfoPageViewModel : WizardInfoPageViewModel
  {
    #region Members
    #endregion

    #region Constructors

    public WizardMacLimitInfoPageViewModel(GuiWizard gWiz)
      : base(gWiz)
    {
    }

    #endregion
    #region Public Methods

    #region Properties

    #endregion
    #region WizardBasePageViewModel overrides

    #region Next button handler
    #endregion
    #endregion
    #endregion
    #region Private and Protected Methods
    #endregion
  }
  #endregion Class WizardInfoPageViewModel
}
