/*
 * Hosts an SNMPNorthbound instance as a WCF service, logs how long startup took, then keeps the
 * process alive until that instance reports itself disposed. A console control event closes the
 * host, disposes the instance and exits with -1. Unhandled exceptions are logged and flushed.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;

using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.SNMPNorthbound
  {
    class Program
      {
        /// <summary>
        /// Static so InputHandler, which runs on a console event, can reach the host and the
        /// instance.
        /// </summary>
        private static ServiceHost host;
        private static SNMPNorthbound snmpNorthbound;

        static void Main(string[] args)
        {
          // Subscribed before any setup so failures during startup are logged too.
          AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
          // Start of catching starting timing
          Stopwatch stopwatchStarting = Stopwatch.StartNew();
          AppCommon.Initialize(true);

          ConsoleCtrl ctrl = new ConsoleCtrl();
          // Registered before the host exists, which is why InputHandler checks for null.
          ctrl.ControlEvent += InputHandler;

          snmpNorthbound = new SNMPNorthbound();
          // Passing an instance makes WCF serve every call with this one object.
          host = new ServiceHost(snmpNorthbound);
          host.Open();
          // End of catching starting timing
          stopwatchStarting.Stop();
          Logging.Write(KnownTracer.Application, TracingLevel.Information, "SNMPNorthbound started in {0}ms.", stopwatchStarting.ElapsedMilliseconds);
          
          // Polls every 5 seconds, so a shutdown can take up to that long to be noticed.
          while (!snmpNorthbound.IsDisposed)
            {
              Thread.Sleep(5000);
            }
          
          Logging.Write(KnownTracer.Application, TracingLevel.Information, "SNMPNorthbound stopped.");
          Logging.Flush();
          // A normal stop exits with 0; InputHandler exits with -1.
          Environment.Exit(0);
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
          Logging.Write(KnownTracer.Application, TracingLevel.Error, e.ExceptionObject.ToString());
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
          Logging.Write(KnownTracer.Application, TracingLevel.Information, "SNMPNorthbound stopped with Event: {0}", consoleEvent);
          Logging.Flush();
          if (host != null)
            {
              // Closed first so the host stops dispatching calls before the instance is disposed.
              host.Close();
            }
          if (snmpNorthbound != null)
            {
              ((WCFSNMPNorthboundServer)snmpNorthbound).Dispose();
            }
          Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
          Logging.Write(KnownTracer.Application, TracingLevel.Error, "Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
          // Flushed because the process usually ends right after an unhandled exception.
          Logging.Flush();
        }
      }
  }
