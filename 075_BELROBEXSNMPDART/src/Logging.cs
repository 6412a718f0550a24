/*
 * Routes program log messages to the Enterprise Library logger, tagging each with two category
 * strings taken from the names of the TracingLevel and KnownTracer enum values. Messages are
 * written at once or, when a buffer name is given, held in a shared static dictionary of named
 * lists until WriteBufferedLogs sends them down the same path and drops the list. The name lookup
 * tables are built lazily on first translation. Exception logging walks the inner-exception chain,
 * and a separate method writes straight to the Windows event log under a fixed source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace BELROBEX.SNMP.DART
{
    /// <summary>
    /// Holds one deferred message, already formatted, with the tracer and level it will be written
    /// with when its buffer is flushed.
    /// </summary>
    internal class LogLine
    {
        public LogLine(string message, KnownTracer tracer, TracingLevel level)
        {
            Message = message;
            Tracer = tracer;
            Level = level;
        }

        public string Message { get; set; }
        public KnownTracer Tracer { get; set; }
        public TracingLevel Level { get; set; }
    }

    public class Logging
    {
        /// <summary>
        /// Maps a buffer name to the lines queued under it, in the order they were added; an entry
        /// exists only from the first buffered write until that name is flushed.
        /// </summary>
        private static readonly Dictionary<string, List<LogLine>> bufferedLogs = new Dictionary<string, List<LogLine>>();

        private const string EventlogSourceName = "XTran-TXCare";
        private const string EventlogName = "Application";

        internal static Dictionary<TracingLevel, string> TracerLevels { get; private set; }
        internal static Dictionary<KnownTracer, string> TracerCategories { get; private set; }

        /// <summary>
        /// Builds the enum-to-name map once, and later calls do nothing while the map exists; each
        /// key maps to its own enum member name, which becomes the logger category.
        /// </summary>
        public static void InitCategories()
        {
            if (TracerCategories == null)
            {
                TracerCategories = new Dictionary<KnownTracer, string>();
                foreach (KnownTracer tracer in Enum.GetValues(typeof(KnownTracer)))
                {
                    TracerCategories.Add(tracer, tracer.ToString());
                }
            }
        }

        internal static void InitTracerLevels()
        {
            if (TracerLevels == null)
            {
                TracerLevels = new Dictionary<TracingLevel, string>();
                foreach (TracingLevel tracingLevel in Enum.GetValues(typeof(TracingLevel)))
                {
                    TracerLevels.Add(tracingLevel, tracingLevel.ToString());
                }
            }
        }

        /// <summary>
        /// Initialises the map lazily, so callers need not call InitCategories first; since the map
        /// holds every defined value, the indexer fails only for a number cast to the enum that is
        /// not a defined member.
        /// </summary>
        internal static string TranslateTracerName(KnownTracer tracer)
        {
            if (TracerCategories == null)
            {
                InitCategories();
            }

            return TracerCategories[tracer];
        }

        internal static string TranslateTracerLevel(TracingLevel level)
        {
            if (TracerLevels == null)
            {
                InitTracerLevels();
            }

            return TracerLevels[level];
        }

        /// <summary>
        /// Returns a new list on each call, in the order Enum.GetValues yields the values, which is
        /// sorted by underlying value.
        /// </summary>
        public static List<KnownTracer> GetKnownTracers()
        {
            var knownTracer = new List<KnownTracer>();
            foreach (KnownTracer tracer in Enum.GetValues(typeof(KnownTracer)))
            {
                knownTracer.Add(tracer);
            }

            return knownTracer;
        }

        public static List<TracingLevel> GetTracingLevels()
        {
            var tracingLevels = new List<TracingLevel>();
            foreach (TracingLevel tracingLevel in Enum.GetValues(typeof(TracingLevel)))
            {
                tracingLevels.Add(tracingLevel);
            }

            return tracingLevels;
        }

        public static List<TraceOutput> GetTracingOutputHandlers()
        {
            var tracingOutputHandlers = new List<TraceOutput>();
            foreach (TraceOutput traceOutput in Enum.GetValues(typeof(TraceOutput)))
            {
                tracingOutputHandlers.Add(traceOutput);
            }

            return tracingOutputHandlers;
        }

        /// <summary>
        /// Write a log with the given tracer and level
        /// </summary>
        public static void Write(KnownTracer tracer, TracingLevel level, string message)
        {
            try
            {
                // The level name and tracer name are passed together as the category list; any
                // failure in the logger is swallowed rather than passed to the caller.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message, new[] { TranslateTracerLevel(level), TranslateTracerName(tracer) });
            }
            catch (Exception) { }
        }

        public static void Write(KnownTracer tracer, TracingLevel level, string format, params object[] parameters)
        {
            try
            {
                // A formatting error, such as a placeholder index beyond the parameter count, is
                // caught here, so that message is silently dropped.
                Write(tracer, level, string.Format(format, parameters));
            }
            catch (Exception) { }
        }

        public static void Write(string buffer, KnownTracer tracer, TracingLevel level, string format, params object[] parameters)
        {
            try
            {
                // A null or empty buffer name means write now; otherwise the text is stored and
                // reaches the logger only when WriteBufferedLogs is called with the same name.
                if (String.IsNullOrEmpty(buffer))
                {
                    Write(tracer, level, format, parameters);
                }
                else
                {
                    if (!bufferedLogs.ContainsKey(buffer))
                    {
                        bufferedLogs.Add(buffer, new List<LogLine>());
                    }
                    // Formatting happens at buffering time, so later changes to the parameter
                    // objects do not alter the stored text.
                    bufferedLogs[buffer].Add(new LogLine(string.Format(format, parameters), tracer, level));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Replays a buffer's lines in insertion order through the immediate Write, then removes
        /// the buffer, so a second flush of the same name writes nothing; an unknown name does
        /// nothing.
        /// </summary>
        public static void WriteBufferedLogs(string bufferName)
        {
            if (bufferedLogs.ContainsKey(bufferName))
            {
                lock (bufferedLogs)
                {
                    foreach (var entry in bufferedLogs[bufferName])
                    {
                        Write(entry.Tracer, entry.Level, entry.Message);
                    }
                    bufferedLogs.Remove(bufferName);
                }
            }
        }

        public static void WriteToEventLog(string message)
        {
            // The source is registered under the Application log the first time it is missing;
            // creating an event source usually needs administrative rights.
            if (!EventLog.SourceExists(EventlogSourceName))
            {
                EventLog.CreateEventSource(EventlogSourceName, EventlogName);
            }
            EventLog.WriteEntry(EventlogSourceName, message);
        }

        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so frame 1 below is the actual
        /// caller and not the caller's caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogException(Exception exception, KnownTracer tracer)
        {
            MethodBase callingMethod = new StackTrace().GetFrame(1).GetMethod();

            // The location reads like "Namespace.Type.Method()"; if the declaring type is null, it
            // becomes ".Method()".
            LogException(exception, tracer, callingMethod.DeclaringType?.FullName + "." + callingMethod.Name + "()");
        }

        public static void LogException(Exception exception, KnownTracer tracer, string locationInformation)
        {
            Write(tracer, TracingLevel.Error, "An exception occurred at '{0}' place", locationInformation);
            // A null exception yields the location header plus this note, and the loop below is
            // then skipped.
            if (exception == null)
            {
                Write(tracer,
                    TracingLevel.Error,
                    "Provided exception to log is null.");
            }

            String indentation = "";

            // Each exception in the inner chain logs five lines, with one more tab per depth: the
            // outer exception has no indent, its inner exception one tab, the next two tabs.
            while (exception != null)
            {
                Write(tracer, TracingLevel.Error, "{0}Message: {1}", indentation, exception.Message);
                Write(tracer, TracingLevel.Error, "{0}Type: {1}", indentation, exception.GetType());
                Write(tracer, TracingLevel.Error, "{0}StackTrace: {1}", indentation, exception.StackTrace);
                Write(tracer, TracingLevel.Error, "{0}TargetSite: {1}", indentation, exception.TargetSite);
                Write(tracer, TracingLevel.Error, "{0}ToString(): {1}", indentation, exception.ToString());

                if (exception.InnerException != null)
                {
                    Write(tracer, TracingLevel.Error, "{0}InnerException:", indentation);
                }
                exception = exception.InnerException;
                indentation += "\t";
            }
        }
    }
}
