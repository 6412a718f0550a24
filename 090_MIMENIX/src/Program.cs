/*
 * Runs the network configurator as a hosted WCF service in a console process. It opens the host,
 * tells each of the configurator's network monitors that it has started, logs how long startup
 * took, then polls until the configurator reports itself disposed and exits with code 0. A console
 * control event instead closes the host and exits with code -1. Unhandled exceptions are only
 * logged and flushed.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Threading;
using System.ServiceModel;

using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Util;

using BELROBEX.NetworkConfigurator;

namespace MIMENIX
{
    public class Program
    {
        /// <summary>
        /// Shared between Main, which opens it, and InputHandler, which closes it on console
        /// events.
        /// </summary>
        static ServiceHost host;
        static BELROBEX.NetworkConfigurator.NetworkConfigurator networkConfigurator;

        public static void Main(string[] args)
        {
            // Set up handlers for unhandled exceptions
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Stopwatch stopwatch = Stopwatch.StartNew();

            AppCommon.Initialize(true);

            ConsoleCtrl consoleCtrl = new ConsoleCtrl();
            consoleCtrl.ControlEvent += InputHandler;
            networkConfigurator = new BELROBEX.NetworkConfigurator.NetworkConfigurator();
            // Arguments are compared after lowercasing, so "ReadDumpDDMIB" in any position and any
            // casing sets the flag, before the host is created.
            if (args != null && args.Length > 0 && args.Any(m => m.ToLower().Equals("readdumpddmib")))
            {
                networkConfigurator.ReadDumpDDMIB = true;
            }
            host = ServiceHostHelper.Create(networkConfigurator);
            host.Open();

            // Every monitor receives this cookie marked as admin and trusted.
            Cookie cookie = new Cookie();
            cookie.IsAdmin = true;
            cookie.IsTrusted = true;

            foreach (IWCFNetworkMonitor networkMonitor in networkConfigurator.NetworkMonitors)
            {
                MethodResult result;
                networkMonitor.NetworkConfiguratorStarted(cookie, out result);
                // A failed notification is only logged at Information level, and the loop moves on
                // to the remaining monitors.
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Failed to notify network monitor that this networkconfigurator is started.");
                }
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NetworkConfigurator started in {0}ms.", stopwatch.ElapsedMilliseconds);
            // With a 5-second poll, exit can come up to about 5 seconds after disposal.
            while(!networkConfigurator.IsDisposed)
            {
                Thread.Sleep(5000);
            }
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NetworkConfigurator stopped.");
            Logging.Flush();
            Environment.Exit(0);

        }

        public static string AssemblyDirectory
        {
            get
            {
                // The CodeBase URI is unescaped, so a "%20" in the path becomes a space before the
                // directory is taken.
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NetworkConfigurator stopped with Event: {0}", consoleEvent);
            Logging.Flush();
            // Guards against a console event arriving before Main has assigned the host.
            if (host != null)
            {
                host.Close();
            }
            Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Message and stack trace are written at Error level and flushed immediately.
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Unhandled exception : {0} {1}",
            (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
            Logging.Flush();
        }


    }
}
