/*
 * Hosts a UserManager as a WCF service from a console process and keeps the process alive until
 * that manager reports it is disposed. Main registers exception logging, calls
 * AppCommon.Initialize, subscribes to console control events, then opens the host and polls. A
 * console event closes the host, disposes the manager and exits with -1. A normal dispose ends the
 * polling loop and exits with 0.
 */
using BELROBEX.Common;

using BELROBEX.Common.Util;

using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;

namespace BELROBEX.UserManager
{
    public class Program
    {
        /// <summary>
        /// Static so that InputHandler can reach the manager and host that Main created.
        /// </summary>
        private static UserManager userManager;
        private static ServiceHost host;

        public static void Main(string[] args)
        {
            // Registered first so that failures during initialization or host startup are still
            // logged.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Stopwatch sw = Stopwatch.StartNew();

            AppCommon.Initialize(false);

            ConsoleCtrl _handler = new ConsoleCtrl();
            _handler.ControlEvent += InputHandler;

            userManager = new UserManager();
            host = ServiceHostHelper.Create(userManager);
            host.Open();

            sw.Stop();
            Logging.Write(KnownTracer.UserManager,
                           BELROBEX.Common.TracingLevel.Information,
                          "UserManager server started in {0}ms.", sw.ElapsedMilliseconds);

            // Only this loop keeps the process running, so a dispose is noticed within about five
            // seconds.
            while (!userManager.IsDisposed)
            {
                Thread.Sleep(5000);
            }
            Logging.Write(KnownTracer.UserManager,
                           BELROBEX.Common.TracingLevel.Information,
                          "UserManager stopped.");
            Logging.Flush();
            Environment.Exit(0);
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.UserManager,
                           BELROBEX.Common.TracingLevel.Information,
                          "UserManager stopped with Event: {0}", consoleEvent);
            Logging.Flush();
            // The host is still null if a console event arrives before Main assigns it.
            if (host != null)
            {
                host.Close();
            }
            userManager?.Dispose();
            Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logging.Write(KnownTracer.UserManager,
                           BELROBEX.Common.TracingLevel.Error,
                          "Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message,
                              (e.ExceptionObject as Exception).StackTrace);
            // Flushed here so that buffered entries are written before the runtime ends the
            // process.
            Logging.Flush();
        }
    }
}
