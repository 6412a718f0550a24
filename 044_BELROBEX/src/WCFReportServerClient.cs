/*
 * Wraps the report-server WCF contract on the client side and relays its duplex callbacks to .NET
 * events. Each forwarded method follows one pattern: set result to MethodResult.OK, call Connect,
 * and pass the call to the Client proxy. On any exception it closes the connection, adds a
 * generalRSException code naming the method to result, and returns a fallback value. The three
 * callback methods raise ReportStatusUpdateEvent, ReportAddedEvent and ReportDeletedEvent, and
 * they log handler exceptions rather than rethrow them. Stop and the component-setting members are
 * not sent to the server at all.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Runtime.InteropServices;
using BELROBEX.Common;
using BELROBEX.ReportServer;

namespace BELROBEX
{

    /// <summary>
    /// ConcurrencyMode.Multiple lets WCF dispatch the callback methods concurrently, so handlers
    /// attached to the events below may run on several threads at once.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    [Guid("D84C234E-2FC3-4430-9998-5689EECFCDD1")]
    public class WCFReportServerClient : WCFClient<IWCFReportServer>, IWCFReportServerClient
    {

        /// <summary>
        /// Raised by ReportStatusUpdate with the server's arguments unchanged. If no handler is
        /// attached, the push is dropped without notice.
        /// </summary>
        public delegate void ReportStatusUpdateDelegate(string reportName, int reportId, ReportStatus reportStatus);
        public event ReportStatusUpdateDelegate ReportStatusUpdateEvent;

        /// <summary>
        /// Raised by ReportAdded with the ReportType exactly as the server sent it.
        /// </summary>
        public delegate void ReportAddedEventDelegate(ReportType report);
        public event ReportAddedEventDelegate ReportAddedEvent;

        public delegate void ReportDeletedEventDelegate(string reportName);
        public event ReportDeletedEventDelegate ReportDeletedEvent;

        public WCFReportServerClient(string endpointName) : base(endpointName, true) { }

        /// <summary>
        /// None of the events is assigned here, so a copy starts with no handlers, even if the
        /// source client had some attached.
        /// </summary>
        public WCFReportServerClient(WCFReportServerClient client) : base(client) { }

        /// <summary>
        /// Runs Dispose when the object is collected without an explicit Dispose call.
        /// </summary>
        ~WCFReportServerClient()
        {
            Dispose();
        }

        public List<string> GetReportFileList(Cookie cookie, out MethodResult result)
        {
            // This is assigned before the try so that result is definitely set when the catch adds
            // to it. On success the proxy call overwrites it with the server's own result.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetReportFileList(cookie, out result);
            }
            catch (System.Exception ex)
            {
                // The failed connection is closed before the error is reported, so the proxy is
                // not left open after an exception.
                CloseConnection();
                // ex.ToString() keeps the exception type, message and stack trace in the error
                // entry.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "GetReportFileList", ex.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Returns the server's reports keyed by string, or null after a failure.
        /// </summary>
        public Dictionary<string, ReportType> GetReportList(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetReportList(cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "GetReportList", ex.ToString()));
                return null;
            }
        }

        /// <summary>
        /// reportType is passed through as a plain string, and the method returns null if the call
        /// fails.
        /// </summary>
        public List<string> GetTemplateList(string reportType, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetTemplateList(reportType, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "GetTemplateList", ex.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Nothing is returned, so a failure shows up only as the error code added to result.
        /// </summary>
        public void CreateReport(ReportType report, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateReport(report, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "CreateReport", ex.ToString()));
            }
        }

        public void DeleteReports(List<string> reportNames, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteReports(reportNames, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "DeleteReports", ex.ToString()));
            }
        }

        /// <summary>
        /// Returns the server's int on success and 0 after a failure. Callers must therefore check
        /// result, not the value, to detect an error.
        /// </summary>
        public int RunReport(string reportName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.RunReport(reportName, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "RunReport", ex.ToString()));
                return 0;
            }
        }

        /// <summary>
        /// The fallback here is -1, not the 0 that RunReport uses, so the two methods signal
        /// failure with different values.
        /// </summary>
        public int ScheduleReport(string reportName, WCFAppSchedulerTimeInfo timeInfo, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.ScheduleReport(reportName, timeInfo, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "ScheduleReport", ex.ToString()));
                return -1;
            }
        }

        public void UnscheduleReport(string reportName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UnscheduleReport(reportName, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "UnscheduleReport", ex.ToString()));
            }
        }

        /// <summary>
        /// There is no result parameter here. On failure the exception is discarded and null is
        /// returned, so null is the only sign of an error.
        /// </summary>
        public Stream GetReportFile(string fileName, Cookie cookie)
        {
            try
            {
                Connect();
                return Client.GetReportFile(fileName, cookie);
            }
            catch (System.Exception)
            {
                CloseConnection();
                return null;
            }
        }

        /// <summary>
        /// On an exception, the connection is closed and a generalRSException code is added
        /// to result.
        /// </summary>
        public void DeleteReportFiles(List<string> files, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteReportFiles(files, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "DeleteReportFiles", ex.ToString()));
            }
        }

        /// <summary>
        /// On failure this returns 1440 without adding an error code, so result still reads
        /// MethodResult.OK.
        /// </summary>
        public int GetTimedEventTimeFrame(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetTimedEventTimeFrame(cookie, out result);
            }
            catch (System.Exception)
            {
                CloseConnection();
                return 1440;
            }
        }

        /// <summary>
        /// This is not forwarded to the server: calling Stop on this client always throws
        /// NotSupportedException.
        /// </summary>
        public void Stop(out MethodResult result)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The arguments are ignored and no server call is made; result is set to a new, default
        /// MethodResult.
        /// </summary>
        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = new MethodResult();
        }

        /// <summary>
        /// No server call is made; this always returns string.Empty with a new, default
        /// MethodResult.
        /// </summary>
        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = new MethodResult();
            return string.Empty;
        }

        /// <summary>
        /// The arguments are ignored and nothing is switched; result is set to a new, default
        /// MethodResult.
        /// </summary>
        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
        }

        public void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();
        }

        /// <summary>
        /// Sends profile and cookie to the server. Notifications pushed afterwards arrive at the
        /// callback methods below. A failure follows the same close-and-add-error path as the other
        /// calls.
        /// </summary>
        public void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Subscribe(profile, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "Subscribe", ex.ToString()));
            }
        }

        public void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Unsubscribe(profile, cookie, out result);
            }
            catch (System.Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalRSException, "Unsubscribe", ex.ToString()));
            }
        }

        /// <summary>
        /// Any exception from a handler is logged to the WCF tracer at Error level and swallowed.
        /// An exception in one handler also stops the handlers after it in the invocation list from
        /// running.
        /// </summary>
        public void ReportStatusUpdate(string reportName, int reportId, ReportStatus reportStatus)
        {
            try
            {
                if (ReportStatusUpdateEvent != null)
                    ReportStatusUpdateEvent(reportName, reportId, reportStatus);
            }
            catch (System.Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "ReportStatusUpdate: Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Handler exceptions are logged and swallowed, in the same way as in ReportStatusUpdate.
        /// </summary>
        public void ReportAdded(ReportType report)
        {
            try
            {
                if (ReportAddedEvent != null)
                    ReportAddedEvent(report);
            }
            catch (System.Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "ReportAdded: Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Handler exceptions are logged and swallowed, in the same way as in ReportStatusUpdate.
        /// </summary>
        public void ReportDeleted(string reportName)
        {
            try
            {
                if (ReportDeletedEvent != null)
                    ReportDeletedEvent(reportName);
            }
            catch (System.Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "ReportDeleted: Exception in callback : {0}", e.ToString());
            }
        }
    }
}
