/*
 * Serves the timed event report by forwarding log and user queries to WCF clients in the shared
 * scripting context.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using PythonTxCare = TXCare_Script.PythonTXCare;
using BELROBEX.UserManagement;

namespace BELROBEX.ReportServer
{
    internal class TimedEventReportScriptingDataSource : ITimedEventReportDataSource
    {
        public List<WCFLogEvent> RetrieveLogRange(int numEvents, out MethodResult result)
        {
            var context = PythonTxCare.Context;
            // Passes int.MaxValue as the count to the log client, together with the context
            // cookie.
            return context.WcfLogClient.RetrieveLogRange(int.MaxValue, context.Cookie, out result);
        }

        public List<UserInfo> GetUserInfoAllUsers(out MethodResult result)
        {
            // Unlike the log query, this call passes no cookie.
            return PythonTxCare.Context.WcfSecurityServiceClient.GetUserInfoAllUsers(out result);
        }
    }
}
