namespace BELROBEX.EvveLia
{
  using GUIModel;
  using GuiRD;
  using ReportServer;
  using Common;

  public class HardWareInventoryReportConfigControlVM : ReportConfigControlVM
  {
    public HardWareInventoryReportConfigControlVM(ReportType report)
      : base(report)
    {
      // The base constructor never creates AllElements, so this class has to create it before
      // adding rows.
      this.AllElements = new RangeObservableCollection<OverviewNodeRowTag>();

      // The report must be a ReportTypeHardwareInventory; any other type makes the cast give null
      // and the loop throw.
      foreach (var address in (report as ReportTypeHardwareInventory).NodeAddressList)
      {
        var config = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
        this.AddElementToTableX(config);
      }
    }

    /// <summary>
    /// This method populates the container of elements to be displayed and respective data regarding such elements
    /// </summary>
    /// <param name="element">UnitElement</param>
    /// <param name="parentElement">Ndac unit or NdacOsBp depending on the UnitOnOmuLt, can be null</param>
    private void AddElementToTableX(IElement element, IElement parentElement = null)
    {
      // There is no duplicate check here, so a repeated address gives a repeated row.
      switch (element.ElementAddress.AddressType)
      {
        case AddressType.NodeAddress:
          var tag = new OverviewNodeRowTag(element, parentElement);
          this.AllElements.Add(tag);

          break;
      }
    }
  }
}
