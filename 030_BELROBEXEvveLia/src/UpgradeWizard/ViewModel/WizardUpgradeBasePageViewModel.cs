using System;
using System.Linq;
using System.Windows.Input;
using BELROBEX.EvveLia.Wizards.UpgradeWizard;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.UpgradeWizard.ViewModel
{
  /// <summary>
  ///   Offers a base class for all GUI view models that provide documents for wizard pages.
  /// </summary>
  /// <remarks>
  ///   Handles default behavior for wizard pages.
  /// </remarks>
  public abstract class WizardUpgradeBasePageViewModel : WizardBasePageViewModel
  {
    private GuiUpgradeWizard wizard;

    /// <summary>
    ///   Initializes a new instance of the WizardUpgradeBasePageViewModel class.
    /// </summary>
    /// <param name="guiWizard">
    ///   The Wizard model.
    /// </param>
    public WizardUpgradeBasePageViewModel(GuiWizard guiWizard) : base(guiWizard)
    {
      // Every page of this wizard depends on the upgrade-specific model, so any other wizard type
      // is rejected at construction time instead of failing later when Wizard is accessed.
      wizard = guiWizard as GuiUpgradeWizard;

      if (wizard == null)
      {
        throw new ArgumentException("guiWizard must be a GuiUpgradeWizard instance");
      }
    }

    /// <summary>
    ///   Gets the wizard model.
    /// </summary>
    protected GuiUpgradeWizard Wizard
    {
      get
      {
        return wizard;
      }
    }

    /// <summary>
    ///   Validate the page
    /// </summary>
    /// <returns>
    ///   True if valid, false if not
    /// </returns>
    public override bool IsValid()
    {
      // Default: the page is valid
      return true;
    }
    /// <summary>
    ///   Check if the previous page is valid
    /// </summary>
    /// <returns>
    ///   True if the previous page is valid, otherwise false
    /// </returns>
    public override bool IsPreviousPageValid()
    {
      // Default: Allow going back to the previous page
      return true;
    }

    /// <summary>
    ///   Method for setting that the page is successful or an error has occured
    /// </summary>
    /// <returns>
    ///   True if the page is successful or there is no error, false if not
    /// </returns>
    public override bool IsSuccess()
    {
      return true;
    }

    /// <summary>
    ///   Load the page
    ///   Call this function before navigating to the page
    /// </summary>
    public override void LoadPage()
    {
      // Clears any wait cursor left by the previous page.
      Mouse.OverrideCursor = null;
    }

    /// <summary>
    ///   Page loaded
    ///   Called by the user control when loaded
    /// </summary>
    public override void PageLoaded()
    {
    }

    /// <summary>
    ///   Save page input when navigating forward
    /// </summary>
    public override void NextPage()
    {
      Mouse.OverrideCursor = null;
    }

    /// <summary>
    /// Builds a separate network holding new Node objects, each keyed by its original element
    /// address, that contain the original Card objects which match the predicate. Nodes with no
    /// matching card are left out, so an empty result means no card matched.
    /// </summary>
    protected Network BuildFilteredNetwork(Func<Card, bool> filterPredicate)
    {
      Network filteredNetwork = new Network();

      foreach (var nodeItem in Wizard.Model.Network.Children.OfType<Node>())
      {
        Node node = new Node
        {
          ElementAddress = nodeItem.ElementAddress
        };

        foreach (var cardItem in nodeItem.Children.OfType<Card>())
        {
          if (filterPredicate(cardItem))
          {
            // The card instances are shared with the wizard model, so selection changes made
            // through the filtered view show up in the full model.
            node.AddCard(cardItem);
          }
        }

        if (node.Children.Count > 0)
        {
          filteredNetwork.AddNode(node);
        }
      }

      return filteredNetwork;
    }
  }
}
