/*
 * Packages each of the three report-server notifications as a callback data object. The
 * constructor stores the arguments in private properties, and DoCallback later replays them as one
 * call on whichever IWCFReportServerCallback client it is given. The properties are set only in
 * the constructor, so an instance does not change after it is built and can be passed to
 * DoCallback for several clients in turn.
 */
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.ReportServer;

namespace BELROBEX
{
    public class DataRSReportStatusUpdate : CallbackDataReportServer
    {
        private string ReportName { get; set; }
        private ReportStatus ReportStatus { get; set; }
        private int ReportId { get; set; }

        public DataRSReportStatusUpdate(string reportName, int reportId, ReportStatus reportStatus)
        {
            ReportName = reportName;
            ReportId = reportId;
            ReportStatus = reportStatus;
        }

        public override void DoCallback(IWCFReportServerCallback client)
        {
            client.ReportStatusUpdate(ReportName, ReportId, ReportStatus);
        }
    }

    public class DataRSReportReportAdded : CallbackDataReportServer
    {
        private ReportType Report { get; set; }

        public DataRSReportReportAdded(ReportType report)
        {
            Report = report;
        }


        public override void DoCallback(IWCFReportServerCallback client)
        {
            client.ReportAdded(Report);
        }
    }

    public class DataRSReportReportDeleted : CallbackDataReportServer
    {
        private string ReportName { get; set; }
        public DataRSReportReportDeleted(string reportName)
        {
            ReportName = reportName;
        }

        public override void DoCallback(IWCFReportServerCallback client)
        {
            client.ReportDeleted(ReportName);
        }
    }
}
