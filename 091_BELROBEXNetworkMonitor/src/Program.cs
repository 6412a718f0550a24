/*
 * Runs the network monitor as a console service process. Main sets up app-wide state and IoC
 * bindings, then resolves the monitor with an id read from the first argument. It serves the
 * monitor through a ServiceHost and polls until the monitor reports itself disposed. The host and
 * monitor sit in static fields so the console control handler can close and dispose them.
 */
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX;
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    class Program
    {
        static ServiceHost host;
        static BELROBEX.NetworkMonitor.NetworkMonitor networkMonitor;

        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            var sw = Stopwatch.StartNew();
            AppCommon.Initialize(true);
            // Every part's bindings are in the one core assembly here: the monitor's own go last, so they stand.
            IoContainer.Container.OverrideRegistrations = true;
            new DefaultBindings().LoadBindings();
            // Override is switched back off so later registrations cannot silently replace these
            // bindings.
            IoContainer.Container.OverrideRegistrations = false;
            new ConsoleCtrl().ControlEvent += InputHandler;
            // The id stays at this default when there is no argument or it is empty; a non-numeric
            // argument makes Convert throw.
            int id = 7;
            if (args.Length > 0 && !String.IsNullOrEmpty(args[0]))
            {
                id = Convert.ToInt32(args[0]);
            }

            networkMonitor = IoContainer.Container.GetInstanceOf<INetworkMonitor>(
                new Dictionary<string, object> { { "id", id } }) as BELROBEX.NetworkMonitor.NetworkMonitor;

            host = ServiceHostHelper.Create(networkMonitor);
            host.Open();
            sw.Stop();
            Logging.Write(KnownTracer.Application, TracingLevel.Information, "NetworkMonitor started in {0}ms.", sw.ElapsedMilliseconds);

            // The main thread just checks every five seconds, so a normal exit comes up to five
            // seconds after disposal.
            while (!networkMonitor.IsDisposed)
            {
                System.Threading.Thread.Sleep(5000);
            }

            Logging.Write(KnownTracer.Application, TracingLevel.Information, "NetworkMonitor stopped.");
            Logging.Flush();
            Environment.Exit(0);
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Information, "NetworkMonitor stopped with Event: {0}"
                            , consoleEvent);
            Logging.Flush();
            // The host is closed before the monitor it serves is disposed; either may still be
            // null if the event comes early in startup.
            if (host != null)
            {
                host.Close();
            }
            if (networkMonitor != null)
            {
                networkMonitor.Dispose();
            }
            Environment.Exit(-1);
        }

        /// <summary>
        /// Unhandled exception
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs and flushes only; it does not stop the process from ending.
            Logging.Write(
                KnownTracer.Application,
                TracingLevel.Error,
                "Unhandled exception : {0} {1}",
                (e.ExceptionObject as Exception).Message,
                (e.ExceptionObject as Exception).StackTrace);
            Logging.Flush();
        }
    }
}
