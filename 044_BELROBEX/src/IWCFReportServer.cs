/*
 * Defines the duplex WCF contract that clients call on the report server. Sessions are allowed but
 * not required, and the server pushes events back through IWCFReportServerCallback. Each operation
 * declared here takes a Cookie, and every one except GetReportFile returns a MethodResult through
 * an out parameter, so outcomes come back as data alongside any return value. Subscribe and
 * Unsubscribe select by NotificationProfile which pushes a client asks for.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.ReportServer;

namespace BELROBEX
{
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFReportServerCallback))]
    public interface IWCFReportServer : IWCFServer, IWCFPingable
    {
        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<string> GetTemplateList(string reportType, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<string> GetReportFileList(Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<string, ReportType> GetReportList(Cookie cookie, out MethodResult result);

        [OperationContract]
        void CreateReport(ReportType report, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteReports(List<string> reportNames, Cookie cookie, out MethodResult result);

        [OperationContract]
        int RunReport(string reportName, Cookie cookie, out MethodResult result);

        [OperationContract]
        int ScheduleReport(string reportName, WCFAppSchedulerTimeInfo timeInfo, Cookie cookie, out MethodResult result);

        [OperationContract]
        void UnscheduleReport(string reportName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This is the only operation without an out MethodResult, so its caller gets no error code
        /// and the client wrapper returns null on failure.
        /// </summary>
        [OperationContract]
        Stream GetReportFile(string fileName, Cookie cookie);

        [OperationContract]
        void DeleteReportFiles(List<string> files, Cookie cookie, out MethodResult result);

        [OperationContract]
        int GetTimedEventTimeFrame(Cookie cookie, out MethodResult result);
    }
}
