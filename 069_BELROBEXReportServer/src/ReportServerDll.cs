using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.Common.AppSettings;
using BELROBEX.IocContainer;

namespace BELROBEX.ReportServer
{
    /// <summary>
    /// The report server service. Reports are kept in the configuration database (Belrobex_Report
    /// and its links); a run is queued under a new report id, made on a worker thread into the
    /// report directory, and its status sent to the subscribed clients. The report and template
    /// directories and the time frame of the timed event report are the settings of the REP
    /// component.
    /// </summary>
    public class ReportServerDll : WCFReportServerServer, IDisposable
    {
        /// <summary>
        /// Minutes back from now that the timed event report covers.
        /// </summary>
        public static int ReportEventReportTypeTimeLimit = 1440;

        private readonly ReportServerNotificationHandler notificationHandler = new ReportServerNotificationHandler();
        private readonly IReportTaskQueue reportTaskQueue = new ReportTaskQueue();
        private readonly object reportsLock = new object();
        private readonly int componentId;
        private int lastReportId;
        private IAppSettings appSettings;

        public ReportServerDll()
        {
            MethodResult result = MethodResult.OK;
            Belrobex_Component component = Database.GetConfiguredServerComponent(ComponentType.REP.ToString(), ref result);
            componentId = component != null ? component.Comp_Id : -1;

            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            ReportDirectory = AppSettings.GetSetting(ComponentSettings.ReportDirectory, Path.Combine(baseDirectory, "Reports"));
            ReportTemplateDirectory = AppSettings.GetSetting(ComponentSettings.ReportTemplateDirectory, Path.Combine(baseDirectory, "ReportTemplates"));
            ReportEventReportTypeTimeLimit = AppSettings.GetSetting(ComponentSettings.ReportEventReportTypeTimeLimit, ReportEventReportTypeTimeLimit);
            Directory.CreateDirectory(ReportDirectory);
            Directory.CreateDirectory(ReportTemplateDirectory);

            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "ReportServer component {0}: reports in {1}, templates in {2}",
                componentId, ReportDirectory, ReportTemplateDirectory);
        }

        public bool IsDisposed { get; private set; }

        public string ReportDirectory { get; private set; }

        public string ReportTemplateDirectory { get; private set; }

        private IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<IConfigDbAccess>(); }
        }

        private IAppSettings AppSettings
        {
            get
            {
                if (appSettings == null)
                {
                    appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>();
                    appSettings.DefaultComponentId = componentId;
                }
                return appSettings;
            }
        }

        private IWCFAppScheduler Scheduler
        {
            get { return IoContainer.Container.GetInstanceOf<IWCFAppScheduler>(); }
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        #region IWCFServer

        public override void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            notificationHandler.ChangeSubscription(profile, SubscriptionType.Subscribe);
        }

        public override void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            notificationHandler.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
        }

        public override void Ping(Guid guid, out MethodResult result)
        {
            result = MethodResult.OK;
            // A client's callback channel is known under the guid it pings with, so that its
            // subscription (AddClient) finds it.
            IWCFReportServerCallback callback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFReportServerCallback>();
            if (callback != null)
            {
                ReportServerNotificationHandler.AddStaticClient(callback, guid);
            }
        }

        public override void Stop(out MethodResult result)
        {
            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "Stop");
            result = MethodResult.OK;
            Dispose();
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            AppSettings.AddOrUpdateSetting(settingKey, value, out result);
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            return AppSettings.GetSetting(settingKey, string.Empty);
        }

        public override void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
        }

        #endregion

        #region Reports

        /// <summary>
        /// The template files of a report type: the files in the template directory whose name
        /// starts with the type's template name.
        /// </summary>
        public override List<string> GetTemplateList(string reportType, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            return Directory.GetFiles(ReportTemplateDirectory, reportType + "*").Select(Path.GetFileName).OrderBy(f => f).ToList();
        }

        public override List<string> GetReportFileList(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            return Directory.GetFiles(ReportDirectory).Select(Path.GetFileName).OrderBy(f => f).ToList();
        }

        /// <summary>
        /// The reports of the database by name, each read back as the report type it was saved as.
        /// </summary>
        public override Dictionary<string, ReportType> GetReportList(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var reports = new Dictionary<string, ReportType>();
            List<Belrobex_Report> dbReports = Database.GetAllReports(-1, ref result);
            if (!result.Success)
            {
                return reports;
            }

            Type[] reportTypes = ReportType.GetKnownTypes();
            foreach (Belrobex_Report dbReport in dbReports)
            {
                Type type = reportTypes.FirstOrDefault(t => t.Name == dbReport.Report_Type);
                if (type == null)
                {
                    result.AddErrorCode(new RSMethodResult(RSErrorCode.unknownException, "Unknown report type " + dbReport.Report_Type));
                    continue;
                }

                var report = (ReportType)Activator.CreateInstance(type);
                MethodResult reportResult = MethodResult.OK;
                report.Deserialize(Database, ref reportResult, dbReport);
                if (!reportResult.Success)
                {
                    result.AddErrorCodes(reportResult);
                    continue;
                }
                reports[report.ReportName] = report;
            }
            return reports;
        }

        public override void CreateReport(ReportType report, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            if (report == null || string.IsNullOrEmpty(report.ReportName))
            {
                result.AddErrorCode(new RSMethodResult(RSErrorCode.unknownException, "A report needs a name."));
                return;
            }

            lock (reportsLock)
            {
                if (FindReport(report.ReportName, ref result) != null)
                {
                    result.AddErrorCode(new RSMethodResult(RSErrorCode.unknownException, "A report named " + report.ReportName + " exists already."));
                    return;
                }
                if (!result.Success)
                {
                    return;
                }

                int transactionId = Database.CreateTransactionContext(ref result);
                if (result.Success)
                {
                    report.Serialize(Database, transactionId, ref result);
                    EndTransaction(transactionId, ref result);
                }
            }

            if (result.Success)
            {
                Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "CreateReport {0} ({1})", report.ReportName, report.DatabaseId);
                notificationHandler.ReportAdded(report);
            }
        }

        public override void DeleteReports(List<string> reportNames, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            foreach (string reportName in reportNames)
            {
                lock (reportsLock)
                {
                    ReportType report = GetReport(reportName, ref result);
                    if (report == null)
                    {
                        continue;
                    }
                    if (report.ScheduledActionId > 0)
                    {
                        MethodResult unscheduleResult;
                        Scheduler.UnScheduleAction(report.ScheduledActionId, out unscheduleResult);
                    }
                    int transactionId = Database.CreateTransactionContext(ref result);
                    if (result.Success)
                    {
                        report.Unserialize(Database, transactionId, ref result);
                        EndTransaction(transactionId, ref result);
                    }
                }
                if (result.Success)
                {
                    notificationHandler.ReportDeleted(reportName);
                }
            }
        }

        /// <summary>
        /// Queues a run of the report under a new report id, which is returned; the report is made
        /// on a worker thread and its status sent to the subscribed clients. -1 when the report
        /// is not found.
        /// </summary>
        public override int RunReport(string reportName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            ReportType report;
            lock (reportsLock)
            {
                report = GetReport(reportName, ref result);
            }
            if (report == null)
            {
                return -1;
            }

            int reportId = Interlocked.Increment(ref lastReportId);
            report.ReportStatus = ReportStatus.ReportStatusPendingToRun;
            reportTaskQueue.AddReportTask(reportId, report);
            notificationHandler.ReportStatusUpdate(reportName, reportId, ReportStatus.ReportStatusPendingToRun);

            Task.Run(() => Run(reportId, report, cookie));
            return reportId;
        }

        public override int ScheduleReport(string reportName, WCFAppSchedulerTimeInfo timeInfo, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            lock (reportsLock)
            {
                ReportType report = GetReport(reportName, ref result);
                if (report == null)
                {
                    return -1;
                }

                int scheduledActionId = Scheduler.ScheduleAction(componentId, report.ScheduledActionId, timeInfo, out result);
                if (result.Success)
                {
                    Database.LinkUnlinkReportScheduleAction(-1, report.DatabaseId, scheduledActionId, ref result);
                }
                return scheduledActionId;
            }
        }

        public override void UnscheduleReport(string reportName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            lock (reportsLock)
            {
                ReportType report = GetReport(reportName, ref result);
                if (report == null)
                {
                    return;
                }

                Scheduler.UnScheduleAction(report.ScheduledActionId, out result);
                if (result.Success)
                {
                    Database.LinkUnlinkReportScheduleAction(-1, report.DatabaseId, -1, ref result);
                }
            }
        }

        /// <summary>
        /// A report file of the report directory. A fault when there is no such file (a null stream
        /// cannot be sent), which the client hands on as null.
        /// </summary>
        public override Stream GetReportFile(string fileName, Cookie cookie)
        {
            string path = ReportFilePath(fileName);
            if (path == null || !File.Exists(path))
            {
                throw new FaultException("No report file " + fileName);
            }
            return File.OpenRead(path);
        }

        public override void DeleteReportFiles(List<string> files, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            foreach (string fileName in files)
            {
                string path = ReportFilePath(fileName);
                if (path == null || !File.Exists(path))
                {
                    result.AddErrorCode(new RSMethodResult(RSErrorCode.unknownException, "No report file " + fileName));
                    continue;
                }
                File.Delete(path);
            }
        }

        public override int GetTimedEventTimeFrame(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            return ReportEventReportTypeTimeLimit;
        }

        #endregion

        private void Run(int reportId, ReportType report, Cookie cookie)
        {
            var result = MethodResult.OK;
            report.ReportStatus = ReportStatus.ReportStatusRunning;
            notificationHandler.ReportStatusUpdate(report.ReportName, reportId, report.ReportStatus);
            try
            {
                report.RunReport(ReportDirectory, ReportTemplateDirectory, cookie, out result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new RSMethodResult(RSErrorCode.unknownException, e.Message));
                Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, "RunReport {0}: {1}", report.ReportName, e);
            }

            report.ReportStatus = result.Success ? ReportStatus.ReportStatusRunSuccessful : ReportStatus.ReportStatusRunFailed;
            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "RunReport {0} ({1}): {2} {3}", report.ReportName, reportId, report.ReportStatus, result);
            notificationHandler.ReportStatusUpdate(report.ReportName, reportId, report.ReportStatus);
        }

        /// <summary>
        /// The report of that name from the database; null, with an error, when there is none.
        /// </summary>
        private ReportType GetReport(string reportName, ref MethodResult result)
        {
            ReportType report = FindReport(reportName, ref result);
            if (report == null && result.Success)
            {
                result.AddErrorCode(new RSMethodResult(RSErrorCode.unknownException, "No report named " + reportName));
            }
            return report;
        }

        private ReportType FindReport(string reportName, ref MethodResult result)
        {
            MethodResult listResult;
            Dictionary<string, ReportType> reports = GetReportList(null, out listResult);
            result.AddErrorCodes(listResult);
            ReportType report;
            return reportName != null && reports.TryGetValue(reportName, out report) ? report : null;
        }

        /// <summary>
        /// Commits the transaction when all went well, and ends it.
        /// </summary>
        private void EndTransaction(int transactionId, ref MethodResult result)
        {
            if (result.Success)
            {
                Database.CommitTransactionContext(transactionId, ref result);
            }
            var destroyResult = new MethodResult();
            Database.DestroyTransactionContext(transactionId, ref destroyResult);
        }

        /// <summary>
        /// The path of a file name in the report directory; null for a name that leads outside it.
        /// </summary>
        private string ReportFilePath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || Path.GetFileName(fileName) != fileName)
            {
                return null;
            }
            return Path.Combine(ReportDirectory, fileName);
        }
    }
}
