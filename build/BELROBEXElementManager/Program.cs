// Written for the element manager component (TXCare-EM.exe), whose program is not in the sources;
// it hosts the manager as TXCare-IM's Program hosts the inventory manager.
using System;
using System.Diagnostics;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Console host: builds the element manager of the component id given as the first argument (default 1,
    /// the default database's EM1; it connects its log, alarm, user, inventory and licence servers and loads
    /// its nodes), hosts it on the endpoint of app.config, listens for traps, tells the inventory manager it
    /// has started and runs until the manager is disposed (its Stop) or Ctrl+C.
    /// </summary>
    class Program
    {
        static ServiceHost host;
        static ElementManager elementManager;

        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            var sw = Stopwatch.StartNew();
            AppCommon.Initialize(true);
            new ConsoleCtrl().ControlEvent += InputHandler;
            int id = args.Length > 0 && !String.IsNullOrEmpty(args[0]) ? Convert.ToInt32(args[0]) : 1;

            elementManager = new ElementManager(id);
            host = ServiceHostHelper.Create(elementManager);
            host.Open();
            elementManager.StartNotificationServer();

            // The inventory manager waits for each element manager to tell it has started, as the OMS proxy does.
            var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
            elementManager.InventoryManager.ElementManagerStarted(id, cookie, out MethodResult result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.Application, TracingLevel.Error, "Failed to notify inventory manager that this element manager is started: {0}", result);
            }
            sw.Stop();
            Logging.Write(KnownTracer.Application, TracingLevel.Information, "ElementManager started in {0}ms.", sw.ElapsedMilliseconds);

            while (!elementManager.IsDisposed)
            {
                System.Threading.Thread.Sleep(5000);
            }

            Logging.Write(KnownTracer.Application, TracingLevel.Information, "ElementManager stopped.");
            // The pollers of its nodes are foreground threads: without the exit the stopped program stays.
            Logging.Flush();
            Environment.Exit(0);
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Information, "ElementManager stopped with Event: {0}", consoleEvent);
            Logging.Flush();
            host?.Close();
            elementManager?.Dispose();
            Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Error, "Unhandled exception : {0} {1}",
                (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
            Logging.Flush();
        }
    }
}
