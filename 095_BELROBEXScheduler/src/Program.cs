/*
 * Hosts the scheduler daemon as a WCF service in a console process and keeps the process alive
 * until the daemon reports itself disposed. Main installs the exception logger and console control
 * handler before opening the host, then logs the startup time. A console control event closes the
 * host, disposes the daemon and exits with -1.
 */
using AppScheduler;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;

namespace BELROBEX.Scheduler
{
    class Program
    {
        /// <summary>
        /// Static so the console control handler, which runs outside Main, can reach the host and
        /// daemon that Main created.
        /// </summary>
        static ServiceHost host;
        static AppSchedulerDaemon appSchedulerDaemon;
        
        public static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Stopwatch stopWatch = Stopwatch.StartNew();
            AppCommon.Initialize(false);
            ConsoleCtrl Ctrl = new ConsoleCtrl();
            Ctrl.ControlEvent += new ConsoleCtrl.ControlEventHandler(InputHandler);

            //Initialize APP SCHEDULER             
            appSchedulerDaemon = new AppSchedulerDaemon();
            host = ServiceHostHelper.Create(appSchedulerDaemon);
            host.Open();
            stopWatch.Stop();
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "AppScheduler started in {0}ms.", stopWatch.ElapsedMilliseconds);

            // Polls every five seconds; Main returns only once the daemon is disposed.
            while (!appSchedulerDaemon.IsDisposed)
            {
                Thread.Sleep(5000);
            }
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "AppScheduler stopped.");
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "AppSchedulerDaemon stopped with Event: {0}", consoleEvent);
            Logging.Flush();
            // Null checks cover a control event arriving before Main assigns these fields.
            if (host != null)
                host.Close();
            if (appSchedulerDaemon != null)
                ((WCFAppSchedulerServer)appSchedulerDaemon).Dispose();
            Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error, "Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
            Logging.Flush();
        }

    }
}
