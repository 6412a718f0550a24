/*
 * Builds the node rows of a software report's settings view. The report must be a
 * ReportTypeSoftwareReport, because NodeAddressList is read through an as cast with no null check.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class SoftWareConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        public SoftWareConfigurationReportConfigControlVM(ReportType report)
            : base(report)
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
            foreach (var address in (report as ReportTypeSoftwareReport).NodeAddressList)
            {
                // Each address is looked up as a ConfiguredNode in the model held by
                // Statics.ItsIModel.
                ConfiguredNode element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                AddElementToTableX(element);
            }
        }

        /// <summary>
        /// Adds a row only for elements with a node address, and all others are skipped.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            AddressType type = element.ElementAddress.AddressType;

            switch (type)
            {
                case AddressType.NodeAddress:
                    OverviewNodeRowTag nodeData = new OverviewNodeRowTag(element, parentElement);
                    AllElements.Add(nodeData);
                    return;
                default:
                    return;
            }
        }
    }
}
