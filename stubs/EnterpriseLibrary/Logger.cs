// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging: Logger, LogWriter, LogSource and LogWriterFactory,
// which send each LogEntry through the filters to the listeners of the matching category sources.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>The program-wide LogWriter. When none is set, the first use builds one from the app.config.</summary>
    public static class Logger
    {
        private static readonly object locker = new object();
        private static LogWriter writer;

        public static LogWriter Writer
        {
            get
            {
                lock (locker)
                {
                    return writer ?? (writer = new LogWriterFactory().Create());
                }
            }
        }

        /// <summary>Replaces the writer; the previous one is disposed, which closes its files.</summary>
        public static void SetLogWriter(LogWriter logWriter)
        {
            LogWriter old;
            lock (locker)
            {
                old = writer;
                writer = logWriter;
            }
            if (old != logWriter)
            {
                old?.Dispose();
            }
        }

        /// <summary>Disposes the writer; the next write builds a new one from the configuration.</summary>
        public static void Reset() => SetLogWriter(null);

        public static void Write(LogEntry log) => Writer.Write(log);

        public static void Write(object message, IEnumerable<string> categories) => Write(new LogEntry(message, categories));

        public static bool ShouldLog(LogEntry log) => Writer.ShouldLog(log);
    }

    /// <summary>A named source: the listeners an entry goes to when the source's level allows the entry's severity.</summary>
    public class LogSource
    {
        public LogSource(string name, IEnumerable<TraceListener> listeners, SourceLevels level, bool autoFlush)
        {
            Name = name;
            Listeners = listeners.ToList();
            Level = level;
            AutoFlush = autoFlush;
        }

        public string Name { get; }

        public IList<TraceListener> Listeners { get; }

        public SourceLevels Level { get; }

        public bool AutoFlush { get; }

        /// <summary>Writes to each listener not yet in done; a failing listener is reported and the others are still written.</summary>
        internal void TraceData(LogEntry log, ISet<TraceListener> done, Action<string, Exception> reportError)
        {
            if (((int)Level & (int)log.Severity) == 0)
            {
                return;
            }
            foreach (TraceListener listener in Listeners)
            {
                if (!done.Add(listener))
                {
                    continue;
                }
                try
                {
                    // Listeners that say they are not thread safe get one entry at a time.
                    lock (listener.IsThreadSafe ? new object() : listener)
                    {
                        listener.TraceData(new TraceEventCache(), Name, log.Severity, log.EventId, log);
                        if (AutoFlush)
                        {
                            listener.Flush();
                        }
                    }
                }
                catch (Exception e)
                {
                    reportError("The listener '" + listener.Name + "' of source '" + Name + "' failed.", e);
                }
            }
        }
    }

    /// <summary>Built by LogWriterFactory; each configured listener is built once and shared by the sources naming it.</summary>
    public class LogWriter : IDisposable
    {
        private readonly LoggingSettings settings;
        private readonly List<ILogFilter> filters;
        private readonly Dictionary<string, TraceListener> listeners = new Dictionary<string, TraceListener>();

        internal LogWriter(LoggingSettings settings)
        {
            this.settings = settings;
            filters = settings.LogFilters.Select(data => data.BuildFilter()).ToList();
            TraceSources = settings.TraceSources.ToDictionary(data => data.Name, BuildSource);
            SpecialTraceSourcesData special = settings.SpecialTraceSources ?? new SpecialTraceSourcesData();
            AllEventsTraceSource = BuildSource(special.AllEventsTraceSource);
            NotProcessedTraceSource = BuildSource(special.NotProcessedTraceSource);
            ErrorsTraceSource = BuildSource(special.ErrorsTraceSource);
        }

        /// <summary>The category sources by category name.</summary>
        public IDictionary<string, LogSource> TraceSources { get; }

        public LogSource AllEventsTraceSource { get; }

        public LogSource NotProcessedTraceSource { get; }

        public LogSource ErrorsTraceSource { get; }

        /// <summary>
        /// When every filter lets the entry through, it goes once to each listener of the sources named by its
        /// categories (of notProcessed when none is named) and of allEvents.
        /// </summary>
        public void Write(LogEntry log)
        {
            if (!settings.TracingEnabled)
            {
                return;
            }
            if (log.Categories.Count == 0 && !string.IsNullOrEmpty(settings.DefaultCategory))
            {
                log.Categories = new List<string> { settings.DefaultCategory };
            }
            try
            {
                if (!filters.All(filter => filter.Filter(log)))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                ReportError("A log filter failed.", e);
                return;
            }

            ISet<TraceListener> done = new HashSet<TraceListener>();
            List<LogSource> sources = log.Categories.Distinct().Where(TraceSources.ContainsKey).Select(category => TraceSources[category]).ToList();
            sources.ForEach(source => source.TraceData(log, done, ReportError));
            if (sources.Count == 0)
            {
                NotProcessedTraceSource?.TraceData(log, done, ReportError);
                if (settings.LogWarningWhenNoCategoriesMatch)
                {
                    ReportError("No category source matches the categories '" + string.Join(", ", log.Categories) + "' of: " + log.Message, null);
                }
            }
            AllEventsTraceSource?.TraceData(log, done, ReportError);
        }

        /// <summary>Whether tracing is on and every filter lets the entry through.</summary>
        public bool ShouldLog(LogEntry log) => settings.TracingEnabled && filters.All(filter => filter.Filter(log));

        /// <summary>Flushes and closes every listener.</summary>
        public void Dispose()
        {
            foreach (TraceListener listener in listeners.Values)
            {
                try
                {
                    listener.Flush();
                    listener.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        private LogSource BuildSource(TraceSourceData data) =>
            data == null ? null : new LogSource(data.Name, data.TraceListeners.Select(reference => Listener(reference.Name)), data.DefaultLevel, data.AutoFlush);

        private TraceListener Listener(string name)
        {
            if (!listeners.TryGetValue(name, out TraceListener listener))
            {
                TraceListenerData data = settings.TraceListeners.Get(name) ?? throw new ConfigurationErrorsException("The listener '" + name + "' is not defined.");
                listeners.Add(name, listener = data.BuildTraceListener(settings));
            }
            return listener;
        }

        /// <summary>To the errors source when there is one (a failure there is dropped), else to standard error.</summary>
        private void ReportError(string message, Exception exception)
        {
            string text = exception == null ? message : message + Environment.NewLine + exception;
            if (ErrorsTraceSource == null)
            {
                Console.Error.WriteLine(text);
                return;
            }
            LogEntry entry = new LogEntry(text, new[] { ErrorsTraceSource.Name })
            {
                Severity = exception == null ? TraceEventType.Warning : TraceEventType.Error
            };
            ErrorsTraceSource.TraceData(entry, new HashSet<TraceListener>(), (ignored, failure) => { });
        }
    }

    /// <summary>Builds a LogWriter from the loggingConfiguration section of a configuration source.</summary>
    public class LogWriterFactory
    {
        private readonly IConfigurationSource configurationSource;

        public LogWriterFactory()
            : this(ConfigurationSourceFactory.Create())
        {
        }

        public LogWriterFactory(IConfigurationSource configurationSource) => this.configurationSource = configurationSource;

        public LogWriter Create() => new LogWriter(LoggingSettings.GetLoggingSettings(configurationSource)
            ?? throw new ConfigurationErrorsException("The configuration has no " + LoggingSettings.SectionName + " section."));
    }
}
