/*
 * Runs a console process that hosts a log server and an alarm server as WCF services and keeps
 * them alive until both are disposed. Main opens the two hosts in turn, timing each start, then
 * polls. A console control event goes to InputHandler, which closes both hosts asynchronously.
 * HostClosed tracks completions through the shared oneHostClosed flag and ends the process when
 * the second close finishes.
 */
namespace BELROBEX
{
    using Common.Util;
    using LogServer;
    using System;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Threading;

    public class Program
    {
        private static System.ServiceModel.ServiceHost hostLog;
        private static System.ServiceModel.ServiceHost hostAlarm;
        private static BELROBEX.LogServer.LogServer logServer;
        private static BELROBEX.LogServer.AlarmServer alarmServer;
        /// <summary>
        /// Set when the first host close finishes; when the second finishes, HostClosed sees it
        /// true and exits the process.
        /// </summary>
        private static bool oneHostClosed;

        public static void Main(string[] args)
        {
            // Registered first so that failures during the startup below are also logged.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Program.CurrentDomain_UnhandledException);
            Stopwatch stopwatch = Stopwatch.StartNew();
            AppCommon.Initialize(false);
            // Console control events, such as Ctrl+C or closing the window, go to InputHandler,
            // which starts the shutdown.
            new BELROBEX.Common.ConsoleCtrl().ControlEvent += new BELROBEX.Common.ConsoleCtrl.ControlEventHandler(Program.InputHandler);
            logServer = new BELROBEX.LogServer.LogServer();
            hostLog = ServiceHostHelper.Create(logServer);
            hostLog.Open();
            stopwatch.Stop();
            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Logging, BELROBEX.Common.TracingLevel.Information, "Logserver started in {0}ms.", new object[] { stopwatch.ElapsedMilliseconds });
            stopwatch.Restart();
            alarmServer = new BELROBEX.LogServer.AlarmServer();
            hostAlarm = ServiceHostHelper.Create(alarmServer);
            hostAlarm.Open();
            stopwatch.Stop();
            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Logging, BELROBEX.Common.TracingLevel.Information, "Alarmserver started in {0}ms.", new object[] { stopwatch.ElapsedMilliseconds });
            // Polls every 5000 ms and ends only once both servers report disposed; the log is
            // flushed before Exit so the final message is written.
            while (!(logServer.IsDisposed && alarmServer.IsDisposed))
            {
                Thread.Sleep(0x1388);
            }
            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Logging, BELROBEX.Common.TracingLevel.Information, "LogServer and Alarmserver stoppped.");
            BELROBEX.Common.Logging.Flush();
            Environment.Exit(0);
        }

        /// <summary>
        /// Callback for each asynchronous host close. With two hosts, the second completion exits
        /// with code -1, which can happen before the polling loop in Main notices disposal.
        /// </summary>
        private static void HostClosed(IAsyncResult ar)
        {
            if (!oneHostClosed)
            {
                oneHostClosed = true;
            }
            else
            {
                Environment.Exit(-1);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Logging, BELROBEX.Common.TracingLevel.Error, "Unhandled exception : {0} {1}", new object[] { (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace });
            BELROBEX.Common.Logging.Flush();

        }

        public static void InputHandler(BELROBEX.Common.ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Common.Logging.Write(BELROBEX.Common.KnownTracer.Logging, BELROBEX.Common.TracingLevel.Information, "LogServer stopped with Event: {0}", new object[] { consoleEvent });
            Common.Logging.Write(BELROBEX.Common.KnownTracer.Logging, BELROBEX.Common.TracingLevel.Information, "AlarmServer stopped with Event: {0}", new object[] { consoleEvent });
            // Flushed now because the process may exit as soon as both closes complete.
            Common.Logging.Flush();

            if (hostLog != null)
            {
                // Each Close runs through its own asynchronous delegate call, so the two hosts
                // close concurrently and the handler returns without waiting.
                new ThreadStart(() =>
                {
                    hostLog.Close();
                }).BeginInvoke(new AsyncCallback(HostClosed), null);
            }
            if (hostAlarm != null)
            {
                new ThreadStart(() =>
                {
                    hostAlarm.Close();
                }).BeginInvoke(new AsyncCallback(HostClosed), null);
            }
        }
    }
}
