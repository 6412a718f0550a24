using BELROBEX.Common;
using BELROBEX.ReportServer;

namespace BELROBEX
{
    /// <summary>
    /// Notification handler for subscriptions and for the report status, report added and report
    /// deleted notifications of the report server.
    /// </summary>
    public interface IReportServerNotificationHandler
    {
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
        void ReportStatusUpdate(string reportName, int reportId, ReportStatus reportStatus);
        void ReportAdded(ReportType report);
        void ReportDeleted(string reportName);
    }
}
