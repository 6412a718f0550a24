/*
 * Pre-selects which cards of the wizard's card type get the new firmware, lets the user change
 * that choice by grid rows, and keeps module counts for the view. LoadPage does the selection and
 * builds the filtered network only when the wizard reports this page's content as not yet loaded,
 * so a return visit keeps the user's edits. PageLoaded then runs the downgrade and same-version
 * prompts, whose outcome is the only thing IsValid checks. The select commands change
 * SelectedForUpgrade on the shared cards and recount, and the confirm and result pages read that
 * same flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.EvveLia.Wizards.UpgradeWizard;
using BELROBEX.EvveLia.ViewModel.Download;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.InventoryManager;
using System.Windows.Forms;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia.UpgradeWizard.ViewModel
{
  /// <summary>
  ///   Implements the page model for the upgrade wizard select cards.
  /// </summary>
  public class WizardSelectCardsPageViewModel : WizardUpgradeBasePageViewModel
  {
    /// <summary>
    /// Null until LoadPage builds it, so PageLoaded relies on LoadPage having run first.
    /// </summary>
    private Network filteredNetwork;

    #region Private Members

    private ICommand selectForUpgrade;
    private ICommand unselectForUpgrade;
    private ICommand singelSelectCommand;

    /// <summary>
    /// May hold both Node and Card rows; SetSelection treats the two kinds differently.
    /// </summary>
    private BindingList<object> selectedRows = new BindingList<object>();

    /// <summary>
    /// Reset on each fresh content load and set after the first check, so the prompts appear at
    /// most once per load.
    /// </summary>
    private bool downGradeSameVersionChecked = false;
    /// <summary>
    /// Cleared by an empty filtered network or a cancelled prompt; IsValid returns it unchanged.
    /// </summary>
    private bool upGradeDownGradeAllowed = true;

    /// <summary>
    /// Addresses of every card of the wizard's card type, selected or not; both the filter and
    /// CalcNumbers read this list.
    /// </summary>
    List<Common.Address> involvedElements = new List<Common.Address>();

    #endregion Private Members

    #region Public Setters and Getters
    /// <summary>
    /// Created once in the constructor; CalcNumbers overwrites its three counts in place.
    /// </summary>
    public NumberOfModules NumberOfModules { get; set; }
    #endregion Public Setters and Getters

    #region Construction and Destruction
    /// <summary>
    ///   Initializes a new instance of the WizardSelectCardsPageViewModel class
    /// </summary>
    /// <param name="guiWizard">
    ///   Reference to the wizard model, must be a GuiUpgradeWizard
    /// </param>
    public WizardSelectCardsPageViewModel(GuiWizard guiWizard)
      : base(guiWizard)
    {
      NumberOfModules = new NumberOfModules();
    }

    #endregion Construction and Destruction

    #region INDACWizardBasePageMemberModel Implementation

    /// <summary>
    ///   Gets display name of the wizard page
    /// </summary>
    public override string DisplayName
    {
      get { return GuiTranslation.Translate("UpgradeWizardSelectCardsDisplayName", ModuleType.Wizard); }
    }

    #endregion

    #region Public Setters and Getters

    public string TextSelectCards
    {
      get
      {
        string nonFormattedString = "UpgradeWizardSelectCardsTextFormatSelectCards";
        string translation = GuiTranslation.Translate(nonFormattedString, ModuleType.Wizard);
        // If the translation has a placeholder beyond {1}, such as {2}, string.Format throws and
        // the untranslated key is shown instead.
        try
        {
          return string.Format(translation, Wizard.Model.CardType, Wizard.Model.FirmwareVersion);
        }
        catch
        {
          return nonFormattedString;
        }
      }
    }

    public string ContentSelectCard
    {
      get { return GuiTranslation.Translate("UpgradeWizardSelectCardsContentSelectCard", ModuleType.Wizard); }
    }

    public string ContentUnselectCard
    {
      get { return GuiTranslation.Translate("UpgradeWizardSelectCardsContentUnselectCard", ModuleType.Wizard); }
    }

    public string TooltipSelectCard
    {
      get { return GuiTranslation.Translate("UpgradeWizardSelectCardsTooltipSelectCard", ModuleType.Wizard); }
    }

    public string TooltipUnselectCard
    {
      get { return GuiTranslation.Translate("UpgradeWizardSelectCardsTooltipUnselectCard", ModuleType.Wizard); }
    }

    /// <summary>
    ///   Gets the filtered network
    /// </summary>
    public Network FilteredNetwork
    {
      get
      {
        return filteredNetwork;
      }
    }

    /// <summary>
    ///   Gets the rows that has been selected in data grid
    /// </summary>
    public BindingList<object> SelectedRows { get { return selectedRows; } }

    /// <summary>
    ///   Gets the select for upgrade command
    /// </summary>
    public ICommand SelectForUpgrade
    {
      get
      {
        if (selectForUpgrade == null)
        {
          // Created on first access; later reads return the same instance.
          selectForUpgrade = new RelayCommand(() =>
          {
            SetSelection(true);
          });
        }

        return selectForUpgrade;
      }
    }

    /// <summary>
    ///   Gets the unselect for upgrade command
    /// </summary>
    public ICommand UnselectForUpgrade
    {
      get
      {
        if (unselectForUpgrade == null)
        {
          unselectForUpgrade = new RelayCommand(() =>
          {
            SetSelection(false);
          });
        }

        return unselectForUpgrade;
      }
    }

    /// <summary>
    ///   Gets the single select command
    /// </summary>
    public ICommand SingleSelectCommand
    {
      get
      {
        return singelSelectCommand ?? (singelSelectCommand = new RelayCommand(() =>
        {
          SetSingleSelection();
        }));
      }
    }

    #endregion Public Setters and Getters

    #region Methods

    /// <summary>
    ///   Load the page
    ///   Call this function before navigating to the page
    /// </summary>
    public override void LoadPage()
    {
      // The page is marked loaded before the work, so a later LoadPage call skips all of this
      // block.
      if (!ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
      {
        downGradeSameVersionChecked = false;
        upGradeDownGradeAllowed = true;

        ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
        Loaded = true;
        base.LoadPage();

        // SelectForUpgrade cards
        involvedElements.Clear();
        // Cards of other types are set to false, so the result page, which sends every selected
        // card in the whole network, only sends cards of this type.
        foreach (var cardItem in Wizard.Model.Network.IterateAllItems.OfType<Card>())
        {
          // Cards of the wizards type
          if (cardItem.DetectedCardType == Wizard.Model.CardType)
          {
            // A card is pre-selected only if its status matches the translated Old text and
            // neither slot already holds the target. Example: target "2.1", current "2.0", spare
            // "1.5" gives true; spare "2.1" gives false. The comparison is on strings, so "2.1"
            // and "2.10" count as different.
            cardItem.SelectedForUpgrade = cardItem.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.Old.ToString()) &&
                                          !string.Equals(cardItem.CurrentVersion, Wizard.Model.FirmwareVersion, StringComparison.OrdinalIgnoreCase) &&
                                          !string.Equals(cardItem.SpareVersion, Wizard.Model.FirmwareVersion, StringComparison.OrdinalIgnoreCase);

            // Added whether or not pre-selected, so unselected cards of this type still appear and
            // can be selected by hand.
            involvedElements.Add(cardItem.ElementAddress);
          }
          else
          {
            cardItem.SelectedForUpgrade = false;
          }
        }

        // Keeps every card of this type, not only the selected ones.
        filteredNetwork = BuildFilteredNetwork(c => involvedElements.Contains(c.ElementAddress));

        CalcNumbers();
      }

      // Runs on every call, including when the setup above is skipped.
      Mouse.OverrideCursor = null;
    }

    public override bool IsValid()
    {
      if (!upGradeDownGradeAllowed)
      {
        return false;
      }

      return true;
    }

    public override void PageLoaded()
    {
      CheckDownGradeOrSameVersion();
    }

    /// <summary>
    /// Warns at most once per page load, both for downgrades and for same-version installs. If both
    /// apply and the downgrade prompt is refused, the same-version prompt is skipped and Next stays blocked.
    /// </summary>
    private void CheckDownGradeOrSameVersion()
    {
      List<Card> selectedCards = FilteredNetwork.IterateAllItems.OfType<Card>().ToList();

      // Nothing below sets the flag back to true in this case, because with no cards neither
      // prompt can be shown.
      if (selectedCards.Count == 0)
      {
        upGradeDownGradeAllowed = false;
      }

      if (!downGradeSameVersionChecked)
      {
        bool isDownGrade = false;
        bool isSameVersion = false;

        // Only the selection at the time of the first check counts; later changes are not
        // rechecked until a fresh load.
        foreach (var cardItem in selectedCards.Where(c => c.SelectedForUpgrade && c.DetectedCardType == Wizard.Model.CardType))
        {
          try
          {
            // Flags add up over all cards, so one card above the target is enough for the
            // downgrade prompt. Example: current "2.3", target "2.1" is a downgrade; "2.1" against
            // "2.1" is the same version.
            Version current = new Version(cardItem.CurrentVersion);
            // Parsed per card, so a target that cannot be parsed sends every card to the catch and
            // no prompt appears.
            Version target = new Version(Wizard.Model.FirmwareVersion);
            if (current > target)
            {
              isDownGrade = true;
            }
            else if (current == target)
            {
              isSameVersion = true;
            }
          }
          catch (Exception)
          {
            // A card whose version cannot be parsed raises no warning.
            continue;
          }
        }
        if (isDownGrade)
        {
          // OK sets the flag back to true, even if it was cleared earlier.
          if (
          DXMessageBox.Show(
            GuiTranslation.Translate("DownGradeWarning", ModuleType.Wizard),
            GuiTranslation.Translate("DownGradeWarningTitle", ModuleType.Wizard),
            System.Windows.MessageBoxButton.OKCancel,
            System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Cancel)
          {
            upGradeDownGradeAllowed = false;
          }
          else
          {
            upGradeDownGradeAllowed = true;
          }
        }

        if (isSameVersion && upGradeDownGradeAllowed)
        {
          if (
            DXMessageBox.Show(
              GuiTranslation.Translate("SameVersionWarning", ModuleType.Wizard),
              GuiTranslation.Translate("SameVersionWarningTitle", ModuleType.Wizard),
              System.Windows.MessageBoxButton.OKCancel,
              System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Cancel)
          {
            upGradeDownGradeAllowed = false;
          }
          else
          {
            upGradeDownGradeAllowed = true;
          }
        }

        //only show this once
        downGradeSameVersionChecked = true;
      }
    }


    #endregion Methods

    #region Help Methods

    /// <summary>
    /// Changes no selection itself; it only recounts after a row's selection was changed elsewhere.
    /// </summary>
    private void SetSingleSelection()
    {
      CalcNumbers();
    }

    private void SetSelection(bool selected)
    {
      // Node rows count only when every selected row is a node; in a mixed selection the nodes are
      // ignored and only the card rows below change. An empty selection passes this test but
      // changes nothing.
      if (selectedRows.All(o => o is Node))
      {
        foreach (Node nodeItem in selectedRows.OfType<Node>())
        {
          foreach (Card cardItem in nodeItem.Children.OfType<Card>())
          {
            cardItem.SelectedForUpgrade = selected;
          }
        }
      }

      foreach (Card cardItem in selectedRows.OfType<Card>())
      {
        cardItem.SelectedForUpgrade = selected;
      }

      CalcNumbers();
    }

    private void CalcNumbers()
    {
      int configuredElements = 0;
      int measuredElements = 0;
      // Each involved address is looked up in the model; the result does not depend on the
      // selection.
      foreach (var element in involvedElements)
      {

        if (Statics.ItsIModel.ModelGetConfiguredElement<IElement>(element) != null)
          configuredElements++;
      }
      NumberOfModules.ConfiguredElements = configuredElements;

      foreach (var element in involvedElements)
      {
        if (Statics.ItsIModel.ModelGetMeasuredElement<IElement>(element) != null)
          measuredElements++;
      }
      NumberOfModules.MeasuredElements = measuredElements;

      var cards = Cards;
      // Counted across the whole network, not just the filtered one.
      NumberOfModules.SelectedElements = cards.Count;
    }

    private List<Card> Cards
    {
      get { return Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForUpgrade).ToList(); }
    }

    #endregion Help Methods
  }
}
