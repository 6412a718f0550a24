/*
 * Lists the configured nodes and records which ones a report should cover. Init runs in the
 * constructor and fills AllElements once from the model, skipping duplicates through
 * elementRowTag; the user's picks are kept in AllElementsSelection. IsValid lets the wizard go on
 * when the all-nodes flag is set or at least one row is picked. NextPage then writes either the
 * picked addresses or a single all-nodes address into the address list of whichever report type
 * the wizard holds, and sets that report's template to "Default".
 */
namespace BELROBEX.EvveLia
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Input;
  using Common;
  using DevExpress.Xpf.Core;
  using GUIModel;
  using GuiRD;
  using static GuiRD.GuiInventory;
  using ReportServer;

  public class WizardNodeSelectionPageVM : InventoryBasePageViewModel
  {
    /// <summary>
    /// Maps each element to the row made for it, so an element met twice in AddElementToTableX gets
    /// only one row. Entries are added and never removed.
    /// </summary>
    private readonly Dictionary<IElement, OverviewNodeRowTag> elementRowTag = new Dictionary<IElement, OverviewNodeRowTag>();
    private bool allNodesInvolved;
    private bool isSuccess = true;

    public WizardNodeSelectionPageVM(IGuiInventory gRep)
      : base(gRep)
    {
      this.Init();
      this.IsCustomPage = true;
      this.NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
    }

    public RangeObservableCollection<OverviewNodeRowTag> AllElements { get; set; }

    public RangeObservableCollection<OverviewNodeRowTag> AllElementsSelection { get; set; }

    /// <summary>
    /// The setter raises PropertyChanged so bound controls refresh when the flag changes.
    /// </summary>
    public bool AllNodesInvolved
    {
      get
      {
        return this.allNodesInvolved;
      }

      set
      {
        this.allNodesInvolved = value;
        this.OnPropertyChanged("AllNodesInvolved");
      }
    }

    public List<string> ReportTypeSelection { get; set; }

    public override string DisplayName
    {
      get
      {
        return GuiTranslation.Translate("TitleWizardIMNodeSelection" , ModuleType.Wizard);
      }
    }

    public override bool IsValid()
    {
      // The all-nodes flag takes priority over the selection, so an empty selection is still valid
      // while it is set.
      if (this.AllNodesInvolved)
      {
        return true;
      }

      return this.AllElementsSelection.Count > 0;
    }

    public override bool IsSuccess()
    {
      return this.isSuccess;
    }

    public override void LoadPage()
    {
    }

    public override void PageLoaded()
    {
      Mouse.OverrideCursor = null;
    }

    public override void NextPage()
    {
      var result = new MethodResult(MethodResult.OK);

      // When the wizard holds no ReportType, the method returns without writing anything and
      // leaves isSuccess as it was.
      var report = this.ItsGuiInventory.Report as ReportType;
      if (report == null)
      {
        return;
      }

      // The parameters page later replaces this with the template the user picks.
      report.ReportTemplate = "Default";

      // Every branch applies the same rule. All-nodes becomes a one-item list holding an
      // AllNodesAddress; otherwise each picked row gives its element's address, in selection
      // order. Event and timed-event reports use AddressList, and the other types use
      // NodeAddressList. A report type that matches no branch keeps its lists unchanged.
      if (this.ItsGuiInventory.Report is ReportTypeHardwareInventory)
      {
        var config = (this.ItsGuiInventory.Report as ReportTypeHardwareInventory);
        if (this.AllNodesInvolved)
        {
          config.NodeAddressList = new List<Address>() { Address.CreateAddress(AddressType.AllNodesAddress) };
        }
        else
        {
          // Each picked row is cast to ElementRowTag, so every row in the selection must be one.
          // If the selection is null, the ?. operator sets the list to null rather than to an
          // empty list.
          config.NodeAddressList = this.AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
        }
      }
      else if (this.ItsGuiInventory.Report is ReportTypeLinkConfiguration)
      {
        var config = (this.ItsGuiInventory.Report as ReportTypeLinkConfiguration);
        if (this.AllNodesInvolved)
        {
          config.NodeAddressList = new List<Address>() { Address.CreateAddress(AddressType.AllNodesAddress) };
        }
        else
        {
          config.NodeAddressList = this.AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
        }
      }
      else if (this.ItsGuiInventory.Report is ReportTypeEventReport)
      {
        var config = (this.ItsGuiInventory.Report as ReportTypeEventReport);
        if (this.AllNodesInvolved)
        {
          config.AddressList = new List<Address>() { Address.CreateAddress(AddressType.AllNodesAddress) };
        }
        else
        {
          config.AddressList = this.AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
        }
      }
      else if (this.ItsGuiInventory.Report is ReportTypeSoftwareReport)
      {
        var config = (this.ItsGuiInventory.Report as ReportTypeSoftwareReport);
        if (this.AllNodesInvolved)
        {
          config.NodeAddressList = new List<Address>() { Address.CreateAddress(AddressType.AllNodesAddress) };
        }
        else
        {
            config.NodeAddressList = this.AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
        }
      }
      else if (this.ItsGuiInventory.Report is ReportTypeTimedEventReport)
      {
        var config = (this.ItsGuiInventory.Report as ReportTypeTimedEventReport);
        if (this.AllNodesInvolved)
        {
          config.AddressList = new List<Address>() { Address.CreateAddress(AddressType.AllNodesAddress) };
        }
        else
        {
          config.AddressList = this.AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
        }
      }
      else if (this.ItsGuiInventory.Report is ReportTypePortOccupancyReport)
      {
        var config = (this.ItsGuiInventory.Report as ReportTypePortOccupancyReport);
        if (this.AllNodesInvolved)
        {
          config.NodeAddressList = new List<Address>() { Address.CreateAddress(AddressType.AllNodesAddress) };
        }
        else
        {
          config.NodeAddressList = this.AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
        }

        // Port occupancy reports also get a new empty IFMTypeList each time this runs, so any
        // earlier entries are dropped.
        config.IFMTypeList = new List<string>();
      }

      // No branch above sets this to false, so leaving the page always counts as a success.
      this.isSuccess = true;
    }

    public override bool IsPreviousPageValid()
    {
      // Always false here, whereas the parameters page returns true.
      return false;
    }
    
    /// <summary>
    /// This method populates the container of elements to be displayed and respective data regarding such elements
    /// </summary>
    /// <param name="element">UnitElement</param>
    /// <param name="parentElement">Ndac unit or NdacOsBp depending on the UnitOnOmuLt, can be null</param>
    private void AddElementToTableX(IElement element, IElement parentElement = null)
    {
      // Only node addresses produce rows; an element with any other address type is dropped
      // silently.
      switch (element.ElementAddress.AddressType)
      {
        case AddressType.NodeAddress:
          var tag = new OverviewNodeRowTag(element, parentElement);

          // Because the check is keyed by element, the parent passed the first time an element is
          // seen is the one its row keeps.
          if (!this.elementRowTag.ContainsKey(element))
          {
            this.AllElements.Add(tag);
            this.elementRowTag.Add(element, tag);
          }

          break;
      }
    }

    private void Init()
    {
      this.AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
      this.AllElementsSelection = new RangeObservableCollection<OverviewNodeRowTag>();

      // With no model, both collections stay empty, and IsValid can then pass only through the
      // all-nodes flag.
      if (Statics.ItsIModelIsNull)
      {
        return;
      }

      // Notifications are switched off while rows are added one at a time and switched back on
      // after the loop. Any exit between these two lines would leave them off.
      this.AllElements.SuppressNotifications = true;

      foreach (var config in Statics.ItsIModel.GetConfiguredNodes())
      {
        this.AddElementToTableX(config, config.Parent);
      }

      this.AllElements.SuppressNotifications = false;
    }
  }
}
