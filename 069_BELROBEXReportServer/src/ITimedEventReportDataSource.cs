/*
 * Declares the timed event report's reads, with the same two signatures as the event report:
 * recent log events and all user records.
 */
using BELROBEX.Common;
using BELROBEX.UserManagement;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using BELROBEX.Common.Model;
using BELROBEX.ReportServer.ReportServerDevExReport;
using BELROBEX.NetworkConfigurator;
using BELROBEX.IocContainer;

namespace BELROBEX.ReportServer
{
    public interface ITimedEventReportDataSource
    {
        List<WCFLogEvent> RetrieveLogRange(int numEvents, out MethodResult result);

        List<UserInfo> GetUserInfoAllUsers(out MethodResult result);

    }
}
