/*
 * Routes log events through one process-wide static configuration. If a log server client has been
 * assigned, each event is sent to it with the caller's session. If tracing is enabled, which it is
 * by default, a debug line records the event and the outcome.
 */
namespace BELROBEX
{
    using BELROBEX.Common;

    public class LogHelper
    {
        private static IWCFLogServer logClient = null;
        private static bool traceLogEvents = true;

        public static bool SendLogEventsToTrace
        {
            get
            {
                return LogHelper.traceLogEvents;
            }
            set
            {
                LogHelper.traceLogEvents = value;
            }
        }

        public static IWCFLogServer LogClient
        {
            get
            {
                return LogHelper.logClient;
            }
            set
            {
                LogHelper.logClient = value;
            }
        }

        public static void AddLogEvent(Cookie cookie, LogEventCode eventCode, Address address, params object[] parameters)
        {
            // Builds the event from address, code and parameters and passes it to the overload
            // below, so both paths behave the same.
            LogHelper.AddLogEvent(cookie, new WCFLogEvent(address, eventCode, parameters));
        }

        public static void AddLogEvent(Cookie cookie, WCFLogEvent logEvent)
        {
            // Stays OK when no log client is set, so the trace line then reports OK although
            // nothing was sent.
            MethodResult result = MethodResult.OK;
            if (LogHelper.logClient != null)
            {
                // The caller's cookie is changed in place and stays marked trusted after this call
                // returns.
                cookie.IsTrusted = true;
                LogHelper.logClient.AddLogEvent(cookie.SessionId, logEvent, cookie, out result);
            }

            if (SendLogEventsToTrace)
            {
                Logging.Write(KnownTracer.EventLog, TracingLevel.Debug, "[LOG] '{0}' sent({1}).", logEvent.ToString(), result);
            }
        }
    }
}
