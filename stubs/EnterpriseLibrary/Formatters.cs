// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Formatters: turning a LogEntry into text.
using System;
using System.Text.RegularExpressions;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    public interface ILogFormatter
    {
        string Format(LogEntry log);
    }

    /// <summary>
    /// Base of the formatters named by type in the configuration; such a formatter has a constructor taking
    /// a NameValueCollection (the entry's other attributes) or none.
    /// </summary>
    public abstract class LogFormatter : ILogFormatter
    {
        public abstract string Format(LogEntry log);
    }

    /// <summary>
    /// Fills a template. Tokens: {timestamp} or {timestamp(format)} in local time, {message}, {category}
    /// (comma separated), {severity}, {title}, {priority}, {eventid}, {machine}, {processId}, {processName},
    /// {threadName}, {newline}, {tab}. Other text is kept.
    /// </summary>
    public class TextFormatter : LogFormatter
    {
        public const string DefaultTemplate = "{timestamp}\t{severity}\t[{category}]\t{message}";

        private static readonly Regex Token = new Regex(@"\{(\w+)(?:\(([^)]*)\))?\}");

        public TextFormatter(string template = null) => Template = string.IsNullOrEmpty(template) ? DefaultTemplate : template;

        public string Template { get; }

        public override string Format(LogEntry log) =>
            Token.Replace(Template, match => Value(log, match.Groups[1].Value, match.Groups[2].Value) ?? match.Value);

        private static string Value(LogEntry log, string token, string argument) => token switch
        {
            "timestamp" => log.TimeStamp.ToLocalTime().ToString(argument == "" ? "yyyy-MM-dd HH:mm:ss.fff" : argument),
            "message" => log.Message,
            "category" => string.Join(", ", log.Categories),
            "severity" => log.Severity.ToString(),
            "title" => log.Title,
            "priority" => log.Priority.ToString(),
            "eventid" => log.EventId.ToString(),
            "machine" => log.MachineName,
            "processId" => log.ProcessId,
            "processName" => log.ProcessName,
            "threadName" => log.ManagedThreadName,
            "newline" => Environment.NewLine,
            "tab" => "\t",
            _ => null
        };
    }
}
