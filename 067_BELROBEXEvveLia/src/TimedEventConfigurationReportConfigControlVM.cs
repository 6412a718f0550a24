/*
 * Builds the settings view of a timed event report: the node rows, whether all events are
 * reported, and a readable time frame text. The report must be a ReportTypeTimedEventReport,
 * because AddressList is read through an as cast. An empty address list means all events are
 * included and no rows are made.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class TimedEventConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        public string TimeFrame { get; set; }
        public bool AllEventsEnabled { get; set; }

        public TimedEventConfigurationReportConfigControlVM(ReportType report, int timeFrame)
            : base(report)
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();

            if ((report as ReportTypeTimedEventReport).AddressList.Count == 0)
            {
                AllEventsEnabled = true;
            }
            else
            {
                AllEventsEnabled = false;

                foreach (var address in (report as ReportTypeTimedEventReport).AddressList)
                {
                    ConfiguredNode element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                    AddElementToTableX(element);
                }
            }

            // timeFrame is shown with the minutes label, then divided by 60 with integer division
            // for the hours label. For example, 90 gives 90 and 1, while 45 gives 45 and 0.
            TimeFrame = timeFrame.ToString() + " " + GuiTranslation.Translate("SchedulerMinutesInterval", ModuleType.MainApp) +
                             " (" + (timeFrame/60) + " " + GuiTranslation.Translate("SchedulerHoursInterval", ModuleType.MainApp) + ")";
        }

        /// <summary>
        /// Keeps only elements with a node address, and others are skipped.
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
