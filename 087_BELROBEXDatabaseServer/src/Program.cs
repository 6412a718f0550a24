/*
 * Runs a console process that hosts two WCF services, a database server and a license manager,
 * each opened through ServiceHostHelper and timed with one shared Stopwatch. Main then polls until
 * both services report disposed, and exits with code 0. A console control event instead goes to
 * InputHandler, which closes both hosts, disposes both services and exits with code -1. The static
 * fields are shared between the two paths, so the handler checks each for null in case startup has
 * not yet created it.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.LicenseManager;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;

namespace BELROBEX.DatabaseServer
{
    public class Program
    {
        //***************
        // Fields
        //***************

        private static DatabaseServer databaseServer;
        private static ServiceHost host;
        private static LicenseManager.LicenseManager licenseManager;
        private static ServiceHost hostLicenseManager;

        //***************
        // Methohds
        //***************

        public static void Main(string[] args)
        {
            // Registered first so that failures during the startup below are logged too.
            AppDomain.CurrentDomain.UnhandledException
                += CurrentDomain_UnhandledException;

            Stopwatch sp = Stopwatch.StartNew();

            AppCommon.Initialize(false);
            new ConsoleCtrl().ControlEvent += InputHandler;

            databaseServer = new DatabaseServer();
            host = ServiceHostHelper.Create(databaseServer);
            host.Open();
            sp.Stop();
            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Information, "DatabaseServer started in {0}ms.", sp.ElapsedMilliseconds);

            // Restart sets the elapsed time back to zero, so the second log entry covers only the
            // license manager's startup.
            sp.Restart();
            licenseManager = new LicenseManager.LicenseManager("");
            hostLicenseManager = ServiceHostHelper.Create(licenseManager);
            hostLicenseManager.Open();
            sp.Stop();
            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Information, "License manager started in {0}ms.", sp.ElapsedMilliseconds);

            // Keeps waiting while either service is still undisposed, so it ends only once both
            // are; the five-second sleep means shutdown can be noticed up to that long after the
            // last dispose.
            while (!databaseServer.IsDisposed || !licenseManager.IsDisposed)
            {
                Thread.Sleep(5000);
            }

            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Information, "DatabaseServer and LicenseManager stopped.");
            // Flushed before Environment.Exit so buffered log entries are written out.
            Logging.Flush();
            Environment.Exit(0);
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Information, "DatabaseServer stopped with Event: {0}", consoleEvent);
            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Information, "LicenseManager stopped with Event: {0}", consoleEvent);
            Logging.Flush();
            if (host != null)
            {
                host.Close();
            }
            if (hostLicenseManager != null)
            {
                hostLicenseManager.Close();
            }
            if (databaseServer != null)
            {
                ((WCFDatabaseServerServer)databaseServer).Dispose();
            }
            if (licenseManager != null)
            {
                ((WCFLicenseManagerServer)licenseManager).Dispose();
            }
            // Exit code -1 marks a stop by console event, unlike the 0 from the normal path in
            // Main.
            Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Flushed at once because the runtime may end the process right after this handler
            // returns.
            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Error, "Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
            Logging.Flush();
        }
    }
}
