/*
 * Gives the abstract service-side base for the report server. Every member, including Ping, Stop
 * and the component-setting methods, is declared abstract, so a concrete subclass must implement
 * them all. The ServiceBehavior makes WCF use one instance for all clients. It lets calls run
 * concurrently on that instance without marshalling to a synchronization context, so any shared
 * state in a subclass needs its own locking. Exception details are kept out of the faults sent to
 * clients.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.ReportServer;

namespace BELROBEX
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFReportServerServer : IWCFReportServer
    {
        public abstract void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
        public abstract void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
        public abstract void Ping(System.Guid guid, out MethodResult result);
        public abstract void Stop(out MethodResult result);
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);
        public abstract void CheckWCFConnections(out MethodResult result);
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
        public abstract List<string> GetTemplateList(string reportType, Cookie cookie, out MethodResult result);
        public abstract List<string> GetReportFileList(Cookie cookie, out MethodResult result);
        public abstract Dictionary<string, ReportType> GetReportList(Cookie cookie, out MethodResult result);
        public abstract int RunReport(string reportName, Cookie cookie, out MethodResult result);
        public abstract int ScheduleReport(string reportName, WCFAppSchedulerTimeInfo timeInfo, Cookie cookie, out MethodResult result);
        public abstract void UnscheduleReport(string reportName, Cookie cookie, out MethodResult result);
        public abstract void CreateReport(ReportType report, Cookie cookie, out MethodResult result);
        public abstract void DeleteReports(List<string> reportNames, Cookie cookie, out MethodResult result);
        /// <summary>
        /// This has no result parameter, so a subclass can signal failure only through the stream
        /// it returns or by throwing.
        /// </summary>
        public abstract Stream GetReportFile(string fileName, Cookie cookie);
        public abstract void DeleteReportFiles(List<string> files, Cookie cookie, out MethodResult result);
        public abstract int GetTimedEventTimeFrame(Cookie cookie, out MethodResult result);
    }
}
