/*
 * Declares the calls an event report uses to read recent log events and all user records.
 */
using BELROBEX.Common;
using BELROBEX.UserManagement;
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public interface IEventReportDataSource
    {
        List<WCFLogEvent> RetrieveLogRange(int numEvents, out MethodResult result);

        List<UserInfo> GetUserInfoAllUsers(out MethodResult result);

    }
}
