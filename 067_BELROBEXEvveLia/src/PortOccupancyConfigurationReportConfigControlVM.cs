/*
 * Builds the table rows for a port occupancy report. The constructor resolves every node address
 * listed in the report to its configured element, and AddElementToTableX turns each element with a
 * node address into an OverviewNodeRowTag row in AllElements.
 */
namespace BELROBEX.EvveLia
{
    using GalaSoft.MvvmLight;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;
    using BELROBEX.ReportServer;

    /// <summary>This class holds port occupancy report relevant data.</summary>
    public class PortOccupancyConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        /// <summary> The constructor. </summary>
        /// <param name="report">One report.</param>
        public PortOccupancyConfigurationReportConfigControlVM(ReportType report) : base(report)
        {
            this.AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
            // The report must be a ReportTypePortOccupancyReport; the as-cast yields null for
            // other types, and the loop then throws. Rows keep the order of NodeAddressList.
            foreach (BELROBEX.Common.Address address in (report as ReportTypePortOccupancyReport).NodeAddressList)
            {
                var el = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                // No parent is passed, so every row is a top-level row.
                this.AddElementToTableX(el, null);
            }
        }

        #region Private Methods

        /// <summary>Add element to table.</summary>
        /// <param name="element">The element.</param>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            // The element must be non-null here, since its address is read before any check.
            BELROBEX.Common.AddressType addressType = element.ElementAddress.AddressType;
            if (addressType == Common.AddressType.NodeAddress)
            {
                var row = new OverviewNodeRowTag(element, parentElement);
                this.AllElements.Add(row);
            }
        }

        #endregion Private Methods
    }
}
