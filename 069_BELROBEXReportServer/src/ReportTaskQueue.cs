/*
 * Keeps report tasks by integer id in a ConcurrentDictionary, so callers on several threads can
 * add, look up, count and replace tasks without their own locking.
 */
using BELROBEX.Common;
using System.Collections.Concurrent;

namespace BELROBEX.ReportServer
{
    public interface IReportTaskQueue
    {
        /// <summary>
        /// Returns false and leaves the stored task untouched when the id is already present.
        /// </summary>
        bool AddReportTask(int reportId, ReportType report);
        int GetReportCount();
        /// <summary>
        /// When the id is missing this returns false and report is set to null.
        /// </summary>
        bool GetReportById(int reportId, out ReportType report);
        /// <summary>
        /// Replaces the task only if the stored value still equals oldReport, so a caller holding a
        /// stale task gets false instead of overwriting a newer one.
        /// </summary>
        bool UpdateReport(int reportId, ReportType updatedReport, ReportType oldReport);
    }

    public class ReportTaskQueue : IReportTaskQueue
    {
        private ConcurrentDictionary<int, ReportType> reportTask;

        public ReportTaskQueue()
        {
            reportTask = new ConcurrentDictionary<int, ReportType>();
        }

        public bool AddReportTask(int reportId, ReportType report)
        {
            return reportTask.TryAdd(reportId, report);
        }

        public bool GetReportById(int reportId, out ReportType report)
        {
            return reportTask.TryGetValue(reportId, out report);
        }

        public int GetReportCount()
        {
            // The count reflects the moment of the call; other threads can change it right after.
            return reportTask.Count;
        }

        public bool UpdateReport(int reportId, ReportType updatedReport, ReportType oldReport)
        {
            return reportTask.TryUpdate(reportId, updatedReport, oldReport);
        }
    }

}
