// Written for the inventory manager component (TXCare-IM.exe), whose program is not in the sources;
// it hosts the manager as 091_BELROBEXNetworkMonitor's Program hosts the network monitor.
using System;
using System.Diagnostics;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Console host: builds the inventory manager (it connects its log, alarm, user and FTP servers
    /// from the configuration database), hosts it on the endpoint of app.config, listens for traps
    /// and runs until the manager is disposed (its Stop) or Ctrl+C.
    /// </summary>
    class Program
    {
        static ServiceHost host;
        static InventoryManager inventoryManager;

        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            var sw = Stopwatch.StartNew();
            AppCommon.Initialize(true);
            // Every part's bindings are in the one core assembly here: the manager's own go last, so they stand.
            IoContainer.Container.OverrideRegistrations = true;
            new DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = false;
            new ConsoleCtrl().ControlEvent += InputHandler;

            inventoryManager = new InventoryManager();
            host = ServiceHostHelper.Create(inventoryManager);
            host.Open();
            inventoryManager.StartNotificationServer();
            sw.Stop();
            Logging.Write(KnownTracer.Application, TracingLevel.Information, "InventoryManager started in {0}ms.", sw.ElapsedMilliseconds);

            while (!inventoryManager.IsDisposed)
            {
                System.Threading.Thread.Sleep(5000);
            }

            Logging.Write(KnownTracer.Application, TracingLevel.Information, "InventoryManager stopped.");
            Logging.Flush();
            Environment.Exit(0);
        }

        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.Application, TracingLevel.Information, "InventoryManager stopped with Event: {0}", consoleEvent);
            Logging.Flush();
            host?.Close();
            inventoryManager?.Dispose();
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
