/*
 * Defines the three pushes the report server sends to clients. All are one-way, so the server
 * sends each one without waiting for the client to process it.
 */
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.ReportServer;

namespace BELROBEX
{
    [ServiceContract]
    public interface IWCFReportServerCallback : IWCFPingCallback
    {
        [OperationContract(IsOneWay = true)]
        void ReportStatusUpdate(string reportName, int reportId, ReportStatus reportStatus);

        [OperationContract(IsOneWay = true)]
        void ReportAdded(ReportType report);

        [OperationContract(IsOneWay = true)]
        void ReportDeleted(string reportName);
    }
}
