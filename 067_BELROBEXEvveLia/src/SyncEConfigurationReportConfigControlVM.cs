/*
 * Settings view of a SyncE configuration report. The constructor only assigns a new, empty row
 * collection, so the view starts with no rows.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class SyncEConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        public SyncEConfigurationReportConfigControlVM(ReportType report)
            : base(report)
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
        }

        /// <summary>
        /// Wraps an element as a row and adds it only when its address is a node address. Other
        /// address kinds are skipped.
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
