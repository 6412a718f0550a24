/*
 * Trace listener that prints log output to the process console. A LogEntry is passed through the
 * configured formatter when one is set; any other data, or a missing formatter, prints the data's
 * ToString. Both paths go through WriteLine.
 */
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace BELROBEX.Common
{
    [ConfigurationElementType(typeof(CustomTraceListenerData))]
    public class ConsoleLogger : CustomTraceListener
    {
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // A LogEntry with no formatter configured also takes the else branch and prints its
            // own ToString.
            if(data is LogEntry && Formatter != null)
            {
                this.WriteLine(Formatter.Format(data as LogEntry));
            }
            else
            {
                this.WriteLine(data.ToString());
            }
        }

        public override void Write(string message)
        {
            System.Console.Write(message);
        }
        public override void WriteLine(string message)
        {
            System.Console.WriteLine(message);
        }
    }
}
