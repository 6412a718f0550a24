/*
 * Turns server-side report events into callback data objects and hands each one to the inherited
 * DoCallback. That call receives an ICallbackData whose own DoCallback invokes the matching
 * IWCFReportServerCallback method. Subscription changes are forwarded to the base only for
 * NotificationProfile.AllChanges, and any other profile is ignored.
 */
using BELROBEX.Common;
using BELROBEX.ReportServer;

namespace BELROBEX
{
    public class ReportServerNotificationHandler : NotificationHandler<IWCFReportServerCallback>, IReportServerNotificationHandler
    {
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            if (profile == NotificationProfile.AllChanges || profile == NotificationProfile.AllChanges)
            {
                base.ChangeSubscription(type);
            }
        }

        public virtual void ReportStatusUpdate(string reportName, int reportId, ReportStatus reportStatus)
        {
            DoCallback(new DataRSReportStatusUpdate(reportName, reportId, reportStatus));
        }

        public virtual void ReportAdded(ReportType report)
        {
            DoCallback(new DataRSReportReportAdded(report));
        }

        public virtual void ReportDeleted(string reportName)
        {
            DoCallback(new DataRSReportReportDeleted(reportName));
        }
    }
}
