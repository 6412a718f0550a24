/*
 * Fills the row list of an event report's settings view. The report must be a
 * ReportTypeEventReport, because AddressList is read through an as cast with no null check. An
 * empty address list means all events are reported and no rows are built. Otherwise each address
 * is looked up in the model held by Statics.ItsIModel and passed on as a row candidate.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class EventConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        public bool AllEventsEnabled { get; set; }

        public EventConfigurationReportConfigControlVM(ReportType report)
            : base(report)
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();

            if ((report as ReportTypeEventReport).AddressList.Count == 0)
            {
                AllEventsEnabled = true;
            }
            else
            {
                AllEventsEnabled = false;

                foreach (var address in (report as ReportTypeEventReport).AddressList)
                {
                    ConfiguredNode element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                    AddElementToTableX(element);
                }
            }
        }

        /// <summary>
        /// Only elements with a node address become rows, and elements with any other address kind
        /// are dropped without notice. parentElement stays null for every call made in this class.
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
