/*
 * Runs the report server as a console process: it sets up shared application state, loads the
 * report server's bindings, starts the scripting context and hosts a ReportServerDll in a WCF
 * ServiceHost. Main then waits until the service instance reports itself disposed, and exits with
 * code 0. A console control event runs InputHandler instead, which closes the host, disposes the
 * instance and exits with -1. The two static fields are the state Main and InputHandler share.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.ReportServer;

namespace ReportServer
{
    class Program
    {
        /// <summary>
        /// Set by Main; stays null if a console event arrives before construction, which
        /// InputHandler checks for.
        /// </summary>
        static ReportServerDll reportServer;
        static ServiceHost host;

        static void Main(string[] args)
        {
            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "Starting ReportServer ...");
            var sw = Stopwatch.StartNew();

            AppCommon.Initialize(true);
            // Every part's bindings are in the one core assembly: the report server's own are
            // loaded last so that they stand.
            IoContainer.Container.OverrideRegistrations = true;
            new BELROBEX.ReportServer.DefaultBindings().LoadBindings();
            // Turned back off so later registrations no longer replace existing ones.
            IoContainer.Container.OverrideRegistrations = false;
            new ConsoleCtrl().ControlEvent += InputHandler;

            // The reports read the servers through the scripting context's clients, built from
            // the client endpoints of app.config.
            MethodResult started;
            TXCare_Script.PythonTXCare.Context.StartScript(out started);
            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "Scripting context started: {0}", started);

            reportServer = new ReportServerDll();

            host = ServiceHostHelper.Create(reportServer);
            host.Open();

            sw.Stop();
            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information,
                "ReportServer started in {0}ms.", sw.ElapsedMilliseconds);

            // Disposal is checked every 5 seconds, so a stop can take up to that long to be
            // noticed here.
            while (!reportServer.IsDisposed)
            {
                Thread.Sleep(5000);
            }
            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "ReportServer stopped.");
            Logging.Flush();
            Environment.Exit(0);
        }

        static public void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "ReportServer stopped with Event: {0}", consoleEvent);

            if (host != null)
            {
                // The host is closed before the instance is disposed, so new calls stop reaching a
                // disposed service.
                host.Close();
            }
            if (reportServer != null)
            {
                reportServer.Dispose();
            }
            Environment.Exit(-1);
        }
    }
}
