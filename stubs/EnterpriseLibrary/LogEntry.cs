// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry: one log message with its categories,
// severity, time stamp and the process and thread it came from.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        private static readonly Process CurrentProcess = Process.GetCurrentProcess();

        public LogEntry()
        {
        }

        public LogEntry(object message, IEnumerable<string> categories)
        {
            Message = message?.ToString() ?? "";
            Categories = categories?.ToList() ?? new List<string>();
        }

        public string Message { get; set; } = "";

        public string Title { get; set; } = "";

        public ICollection<string> Categories { get; set; } = new List<string>();

        public int Priority { get; set; } = -1;

        public int EventId { get; set; }

        public TraceEventType Severity { get; set; } = TraceEventType.Information;

        /// <summary>In UTC.</summary>
        public DateTime TimeStamp { get; set; } = DateTime.UtcNow;

        public string MachineName { get; set; } = Environment.MachineName;

        public string ProcessId { get; set; } = CurrentProcess.Id.ToString();

        public string ProcessName { get; set; } = CurrentProcess.ProcessName;

        public string ManagedThreadName { get; set; } = Thread.CurrentThread.Name;

        public override string ToString() => new TextFormatter().Format(this);
    }
}
