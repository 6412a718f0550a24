/*
 * Builds the table rows for a link configuration report. The constructor looks up each node
 * address in the report's list in the configured model, and AddElementToTableX wraps each element
 * in an OverviewNodeRowTag and appends it to AllElements.
 */
namespace BELROBEX.EvveLia
{
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;
    using BELROBEX.ReportServer;

    /// <summary>This class holds link configuration report relevant data.</summary>
    public class LinkConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        /// <summary> The constructor. </summary>
        /// <param name="report">One report.</param>
        public LinkConfigurationReportConfigControlVM(ReportType report) : base(report)
        {
            this.AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
            // The report must be a ReportTypeLinkConfiguration; with the as-cast any other type
            // gives null and the loop throws. Rows follow NodeAddressList order.
            foreach (BELROBEX.Common.Address address in (report as ReportTypeLinkConfiguration).NodeAddressList)
            {
                var el = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                this.AddElementToTableX(el, null);
            }
        }

        #region Private Methods

        /// <summary>Add element to table.</summary>
        /// <param name="element">The element.</param>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            BELROBEX.Common.AddressType addressType = element.ElementAddress.AddressType;
            // Elements whose address is of any other type are skipped without a row, so the table
            // can hold fewer rows than the list has addresses.
            if (addressType == Common.AddressType.NodeAddress)
            {
                var row = new OverviewNodeRowTag(element, parentElement);
                this.AllElements.Add(row);
            }
        }

        #endregion Private Methods
    }
}
