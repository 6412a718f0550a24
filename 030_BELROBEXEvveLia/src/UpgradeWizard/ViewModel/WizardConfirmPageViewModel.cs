using System.Linq;
using BELROBEX.EvveLia.Wizards.UpgradeWizard;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.UpgradeWizard.ViewModel
{
  /// <summary>
  ///   Implements the page model for the upgrade wizard confirm.
  /// </summary>
  public class WizardConfirmPageViewModel : WizardUpgradeBasePageViewModel
  {
    private Network filteredNetwork;

    #region Construction and Destruction
    /// <summary>
    ///   Initializes a new instance of the WizardConfirmPageViewModel class
    /// </summary>
    /// <param name="guiWizard">
    ///   The reference to the wizard model, must be a GuiUpgradeWizard
    /// </param>
    public WizardConfirmPageViewModel(GuiWizard guiWizard) : base(guiWizard)
    {
      IsCustomPage = true;
    }

    #endregion Construction and Destruction

    #region INDACWizardBasePageMemberModel Implementation

    /// <summary>
    ///   Gets display name of the wizard page
    /// </summary>
    public override string DisplayName
    {
      get { return GuiTranslation.Translate("UpgradeWizardConfirmDisplayName", ModuleType.Wizard); }
    }

    #endregion

    public string TextSelectedCards
    {
      get
      {
        string nonFormattedString = "UpgradeWizardConfirmTextFormatSelectedCards";
        string translation = GuiTranslation.Translate(nonFormattedString, ModuleType.Wizard);
        try
        {
          // A translation whose placeholders do not match the arguments makes string.Format throw,
          // and the untranslated key is shown instead.
          return string.Format(translation, Wizard.Model.CardType, Wizard.Model.FirmwareVersion);
        }
        catch
        {
          return nonFormattedString;
        }

      }
    }

    public Network FilteredNetwork
    {
      get
      {
        return filteredNetwork;
      }
    }

    public override void LoadPage()
    {
      base.LoadPage();
      // Rebuilt on every load so the summary matches the current selection after the user goes
      // back and changes it.
      filteredNetwork = BuildFilteredNetwork(c => c.SelectedForUpgrade);
      NextButtonCustomContent = GuiTranslation.Translate("UpgradeWizardConfirmNextButtonCustomContent", ModuleType.Wizard);
    }

    public override bool IsValid()
    {
      // Next is enabled only while at least one card anywhere in the model is selected for
      // upgrade.
      if ((from nodeItem in Wizard.Model.Network.IterateAllItems.OfType<Card>() where nodeItem.SelectedForUpgrade select nodeItem).ToList().Count > 0)
      {
        return true;
      }
      return false;
    }

 
  }
}
