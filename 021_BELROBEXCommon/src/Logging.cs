/*
 * Static logging front end over Enterprise Library's Logger. The static constructor builds
 * enum-name lookups for levels and tracers, loads the configuration source, creates the log
 * writer, collects its distinct trace listeners and starts a loop that flushes them every second.
 * A configuration change rebuilds the writer. Write sends each message with two categories, the
 * level name then the tracer name, and swallows failures. Named buffers hold lines until
 * WriteBufferedLogs replays them in order. LogException writes every exception in an inner chain
 * with growing indentation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace BELROBEX.Common
{
    /// <summary>
    /// One held-back message, kept with its tracer and level until its buffer is replayed.
    /// </summary>
    class LogLine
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
        /// Lines waiting per buffer name, in arrival order. The dictionary is also the lock object
        /// for every access.
        /// </summary>
        private readonly static Dictionary<string, List<LogLine>> bufferedLogs = new Dictionary<string, List<LogLine>>();

        /// <summary>
        /// Each maps an enum value to its member name. These names are the category strings sent to
        /// Logger, so they must match the configuration.
        /// </summary>
        internal static Dictionary<TracingLevel, string> TracerLevels { get; private set; }
        internal static Dictionary<KnownTracer, string> TracerCategories { get; private set; }

        private static List<TraceListener> traceListeners;
        private static IConfigurationSource configurationSource;
        /// <summary>
        /// Serializes replacing the listener list in Initialize with iterating it in Flush.
        /// </summary>
        private static readonly object traceListenersLocker = new object();

        private const string EventlogSourceName = "XTran-TXCare";
        private const string EventlogName = "Application";
        private static object logLocker = new object();

        static Logging()
        {
            // The lookups are filled before anything else because every Write call translates
            // through them.
            InitTracerLevels();
            InitCategories();

            configurationSource = ConfigurationSourceFactory.Create();
            // The handler is attached before the first Initialize, so a configuration change at
            // any later point rebuilds the writer.
            configurationSource.SourceChanged += ConfigurationSource_SourceChanged;
            Initialize();
            // The flush loop never returns, so it holds one thread-pool thread for the life of the
            // process; the static constructor starts it once.
            Task.Factory.StartNew(AutomaticFlush);
        }

        public static void Initialize()
        {
            lock (traceListenersLocker)
            {
                try
                {
                    LogWriterFactory factory = new LogWriterFactory(configurationSource);
                    LogWriter logWriter = factory.Create();
                    // Makes the new writer the process-wide one that Logger.Write uses.
                    Logger.SetLogWriter(logWriter);

                    traceListeners = new List<TraceListener>();
                    foreach (LogSource logSource in logWriter.TraceSources.Values)
                    {
                        foreach (TraceListener listener in logSource.Listeners)
                        {
                            // A listener shared by several sources is stored once, so each flush
                            // reaches it once.
                            if (!traceListeners.Contains(listener))
                            {
                                traceListeners.Add(listener);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    //////////////////////////////////////////////////////////////
                    // LOG FILE WAS LOCKED - IGNORE
                    //////////////////////////////////////////////////////////////
                }
            }
        }

        private static void ConfigurationSource_SourceChanged(object sender, ConfigurationSourceChangedEventArgs e)
        {
            // Reset runs first so Logger drops the current writer before a new one is built from
            // the changed configuration.
            Reset();
            Initialize();
        }

        public static void Reset()
        {
            try
            {
                Logger.Reset();
            }
            catch (Exception)
            {
                //////////////////////////////////////////////////////////////
                // LOG FILE WAS LOCKED - IGNORE
                //////////////////////////////////////////////////////////////
            }
        }

        public static void Flush()
        {
            lock (traceListenersLocker)
            {
                try
                {
                    foreach (TraceListener listener in traceListeners)
                    {
                        listener.Flush();
                    }
                }
                catch
                {
                    // OK, do nothing (cannot crash program during logging)
                }
            }
        }

        /// <summary>
        /// Flush swallows its own errors, so this loop never ends by exception.
        /// </summary>
        private static void AutomaticFlush()
        {
            while(true)
            {
                Flush();
                Thread.Sleep(1000);
            }
        }


        /// <summary>
        /// Maps each KnownTracer value to its member name, for example Database to "Database". The
        /// null check makes later calls do nothing.
        /// </summary>
        public static void InitCategories()
        {
            if (TracerCategories == null)
            {
                TracerCategories = new Dictionary<KnownTracer, string>();
                foreach (string tracer in Enum.GetNames(typeof(KnownTracer)))
                {
                    TracerCategories.Add((KnownTracer)Enum.Parse(typeof(KnownTracer), tracer), tracer);
                }
            }
        }

        internal static void InitTracerLevels()
        {
            if (TracerLevels == null)
            {
                TracerLevels = new Dictionary<TracingLevel, string>();
                foreach (string level in Enum.GetNames(typeof(TracingLevel)))
                {
                    TracerLevels.Add((TracingLevel)Enum.Parse(typeof(TracingLevel), level), level);
                }
            }
        }

        internal static string TranslateTracerName(KnownTracer tracer)
        {
            // A value with no named member, such as an integer cast to KnownTracer, throws
            // KeyNotFoundException; Write catches it.
            return TracerCategories[tracer];
        }

        internal static string TranslateTracerLevel(TracingLevel level)
        {
            return TracerLevels[level];
        }

        public static List<KnownTracer> GetKnownTracers()
        {
            List<KnownTracer> result = new List<KnownTracer>();
            // Enum.GetValues returns the members sorted by their underlying values.
            foreach (KnownTracer tracer in Enum.GetValues(typeof(KnownTracer)))
            {
                result.Add(tracer);
            }
            return result;
        }
        /// <summary>
        /// Get the tracing level translation
        /// </summary>
        /// <returns></returns>
        public static List<TracingLevel> GetTracingLevels()
        {
            List<TracingLevel> result = new List<TracingLevel>();
            foreach (TracingLevel level in Enum.GetValues(typeof(TracingLevel)))
            {
                result.Add(level);
            }
            return result;
        }

        public static List<TraceOutput> GetTracingOutputHandlers()
        {
            List<TraceOutput> result = new List<TraceOutput>();
            foreach (TraceOutput level in Enum.GetValues(typeof(TraceOutput)))
            {
                result.Add(level);
            }
            return result;
        }

        public static void Write(KnownTracer tracer, TracingLevel level, string message)
        {
            try
            {
                // The level goes first and the tracer second, and BelrobexLogFormatter prints the
                // categories in that order.
                Logger.Write(message, new[] {TranslateTracerLevel(level), TranslateTracerName(tracer)});
                
            }
            catch (Exception)
            {
                //////////////////////////////////////////////////////////////
                // NO FILE ENTRY IN XML DEFINED - IGNORE 
                //////////////////////////////////////////////////////////////
            }
        }

        public static void Write(KnownTracer tracer, TracingLevel level, string format, params object[] parameters)
        {
            try
            {
                // A bad format string or too few parameters throws here; the message is dropped
                // and nothing is logged.
                Write(tracer, level, string.Format(format, parameters));
            }
            catch (Exception)
            {
            }
        }

        public static void Write(string buffer, KnownTracer tracer, TracingLevel level, string format, params object[] parameters)
        {
            try
            {
                // A null or empty buffer name writes at once. Any other name formats the message
                // now, so the parameter values are fixed when the call is made, not at replay.
                if (string.IsNullOrEmpty(buffer))
                {
                    Write(tracer, level, format, parameters);
                }
                else
                {
                    lock (bufferedLogs)
                    {
                        if (!bufferedLogs.ContainsKey(buffer))
                        {
                            bufferedLogs.Add(buffer, new List<LogLine>());
                        }
                        bufferedLogs[buffer].Add(new LogLine(string.Format(format, parameters), tracer, level));
                    }
                }
            }
            catch (Exception)
            {
                //////////////////////////////////////////////////////////////
                // NO FILE ENTRY IN XML DEFINED - IGNORE 
                //////////////////////////////////////////////////////////////
            }
        }

        /// <summary>
        /// Writes the named buffer's lines in arrival order, then removes the buffer so a later
        /// line under the same name starts a new list. An unknown name does nothing. The writes run
        /// while the buffer lock is held.
        /// </summary>
        public static void WriteBufferedLogs(string bufferName)
        {
            lock(bufferedLogs)
            {
                if (bufferedLogs.ContainsKey(bufferName))
                {
                    foreach (LogLine line in bufferedLogs[bufferName])
                    {
                        Write(line.Tracer, line.Level, line.Message);
                    }

                    bufferedLogs.Remove(bufferName);
                }
            }
        }

        public static void WriteToEventLog(string message )
        {
            // Creating an event source can need elevated rights. Unlike the Write methods,
            // exceptions from EventLog here reach the caller.
            if ( !EventLog.SourceExists( Logging.EventlogSourceName ) )
            {
                EventLog.CreateEventSource( Logging.EventlogSourceName , Logging.EventlogName );
            }

            EventLog.WriteEntry( Logging.EventlogSourceName , message );
        }

        public static void LogUdp(MethodResult methodResult)
        {
            // Not implemented
        }

        public static void LogUdp(ErrorCode errorCode)
        {
            // Not implemented
        }

        public static void LogUdp(Exception exception)
        {
            // Not implemented
        }

        public static void LogUdp(string message)
        {
            // Not implemented
        }

        /// <summary>
        /// NoInlining keeps this method as a real stack frame, so GetFrame(1) is its caller; if it
        /// were inlined, frame 1 would be the caller's caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogException(Exception exception, KnownTracer tracer)
        {
            // For a call from a method Bar of class App.Foo, the location reads "App.Foo.Bar()". A
            // null DeclaringType leaves ".Bar()".
            MethodBase mb = new StackTrace().GetFrame(1).GetMethod();
            LogException(exception, tracer, mb.DeclaringType?.FullName + "." + mb.Name + "()");
        }

        public static void LogException(Exception exception, KnownTracer tracer, string locationInformation)
        {
            Logging.Write(tracer, Common.TracingLevel.Error, "An exception occurred at '{0}' place", locationInformation);
            if (exception == null)
            {
                Logging.Write(tracer, Common.TracingLevel.Error, "Provided exception to log is null.");
                return;
            }

            // The outer exception has no indent and each inner level adds one tab, so a two-deep
            // chain prints at zero and then one tab.
            string indent = "";
            while (exception != null)
            {
                Logging.Write(tracer, Common.TracingLevel.Error, "{0}Message: {1}", indent, exception.Message);
                Logging.Write(tracer, Common.TracingLevel.Error, "{0}Type: {1}", indent, exception.GetType());

                Logging.Write(tracer, Common.TracingLevel.Error, "{0}StackTrace: {1}", indent, exception.StackTrace);
                Logging.Write(tracer, Common.TracingLevel.Error, "{0}TargetSite: {1}", indent, exception.TargetSite);
                Logging.Write(tracer, Common.TracingLevel.Error, "{0}ToString(): {1}", indent, exception.ToString());
                if (exception.InnerException != null)
                {
                    Logging.Write(tracer, Common.TracingLevel.Error, "{0}InnerException:", indent);
                }

                exception = exception.InnerException;
                indent += "\t";
            }
        }
    }
}
