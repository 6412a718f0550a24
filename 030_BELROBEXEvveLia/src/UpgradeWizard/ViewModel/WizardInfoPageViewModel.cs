using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.UpgradeWizard.ViewModel
{
  /// <summary>
  ///   Implements the page model for the upgrade wizard info.
  /// </summary>
  public class WizardInfoPageViewModel : WizardUpgradeBasePageViewModel
  {
    /// <summary>
    /// A text-only page that relies on the base class defaults for validation and navigation.
    /// </summary>
    public WizardInfoPageViewModel(GuiWizard guiWizard) : base(guiWizard)
    {
    }

    /// <summary>
    ///   Gets display name of the wizard page
    /// </summary>
    public override string DisplayName
    {
      get { return GuiTranslation.Translate("UpgradeWizardInfoDisplayName", ModuleType.Wizard); }
    }

    public string BodyText
    {
      get { return GuiTranslation.Translate("UpgradeWizardInfoBodyText", ModuleType.Wizard); }
    }
  }
}
