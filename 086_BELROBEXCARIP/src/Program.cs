/*
 * Hosts a Carip instance as a WCF service in a console process and keeps the process alive until
 * that instance is disposed. Main wires up the handlers, opens the host and then waits; a console
 * control event closes the host, disposes the instance and exits with -1. The static fields let
 * that handler reach both objects.
 */
using System;
using System.ServiceModel;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.CARIP
{
    class Program
    {
        private static ServiceHost host;
        private static Carip carip;

        static void Main(string[] args)
        {
            // Registered first so that failures during initialization and hosting are also logged.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            AppCommon.Initialize(false);
            new ConsoleCtrl().ControlEvent += new ConsoleCtrl.ControlEventHandler(InputHandler);
            carip = new Carip();
            host = ServiceHostHelper.Create(carip);
            host.Open();

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "CARIP started.");

            // The main thread only waits here, checking every five seconds whether the instance
            // has been disposed.
            while (!carip.IsDisposed)
            {
                Thread.Sleep(5000);
            }

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "CARIP stopped.");
            Logging.Flush();
            Environment.Exit(0);
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Error, e.ExceptionObject.ToString());
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "CARIP stopped with Event: {0}", consoleEvent);
            Logging.Flush();

            // These fields are still null if the event arrives before Main has assigned them.
            if (host != null)
            {
                host.Close();
            }

            if (carip != null)
            {
                ((WCFCARIPServer)carip).Dispose();
            }

            Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Error, "Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
            Logging.Flush();
        }
    }
}
