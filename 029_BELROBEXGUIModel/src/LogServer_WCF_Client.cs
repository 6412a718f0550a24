/*
 * Forwards each log event raised by the inherited log server client straight into the GUI model's
 * log queue, with no tracing or filtering.
 */
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class LogServer_WCF_Client : WCFLogServerClient
    {
        public LogServer_WCF_Client(string endpoint)
            : base(endpoint)
        {
            LogEventAddedEvent += LogServer_WCF_Client_LogEventAddedEvent;
        }

        private void LogServer_WCF_Client_LogEventAddedEvent(WCFLogEvent logEvent)
        {
            Statics.ItsIModel.AddToLogQueue(logEvent);
        }
    }
}
