using System;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.OmsProxy
{
    class Program
	{
        private static ServiceHost host;
        private static ElementManagerProxy elementManagerProxy;
        private static NetworkMonitorProxy networkMonitorProxy;
        
        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            var sw = System.Diagnostics.Stopwatch.StartNew();

            AppCommon.Initialize(true);

            // Input콜백
            var consoleCtrl = new ConsoleCtrl();
            consoleCtrl.ControlEvent += InputHandler;

            int omsProxyId, emComponentId, netMonComponentId;

            try
            {
                // Expects three integer arguments in order: proxy id, element manager component
                // id, network monitor component id. A missing or non-numeric argument lands in the
                // catch.
                omsProxyId = Convert.ToInt32(args[0]);
                emComponentId = Convert.ToInt32(args[1]);
                netMonComponentId = Convert.ToInt32(args[2]);
            }
            catch (Exception)
            {
                string message = "";
                foreach (string argument in args)
                {
                    message += argument + " ";
                }
                Logging.Write(KnownTracer.OmsProxy, TracingLevel.Error, "Invalid proxy configuration. Check database. Args = {0}", message);
                // Keeps the process alive briefly before returning, so the fatal log entry has
                // time to be written.
                System.Threading.Thread.Sleep(5000);
                return;
            }

            var status = new MethodResult();
            // The Oms constructor reports failure through status; on failure the proxy exits
            // without opening any host.
            var oms = new Oms(omsProxyId, ref status);

            if (!status.Success)
            {
                Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "OmsProxy stopped.");
                return;
            }

            elementManagerProxy = new ElementManagerProxy(emComponentId, omsProxyId, oms);

            host = ServiceHostHelper.Create(elementManagerProxy);
            var emComponent = Database.GetBelrobexComponent(-1, emComponentId, ref status);
            host.AddServiceEndpoint(typeof(IWCFElementManager), new System.ServiceModel.NetTcpBinding("ServerBinding"),
                new Uri(string.Format("net.tcp://{0}:{1}/{2}", emComponent.Belrobex_Daemon.Daemon_IP_Address, emComponent.Comp_WCF_Port, emComponent.Comp_Name)));

            host.Open();

            // Marked admin and trusted for the start notification; a failed notification is logged
            // but startup continues.
            var cookie = new Cookie();
            cookie.IsAdmin = true;
            cookie.IsTrusted = true;
            elementManagerProxy.InventoryManager.ElementManagerStarted(emComponentId, cookie, out status);
            if (!status.Success)
            {
                Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "Failed to notify inventory manager that this OmsProxy is started.");
                // The database reads below take no failure from before.
                status = new MethodResult();
            }

            sw.Stop();
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "ElementManagerProxy started in {0}.", sw.ElapsedMilliseconds);
            // Restarted so the second timing covers only the network monitor setup.
            sw.Restart();

            // Resolves an address against the element manager's tree at call time, so it relies on
            // elementManagerProxy being assigned first; the result status is discarded.
            var provider = new ElementProvider(address =>
            {
                var result = MethodResult.OK;
                return elementManagerProxy.Root.GetElement<IElement>(address, ref result);
            });

            networkMonitorProxy = new NetworkMonitorProxy(netMonComponentId, emComponentId, oms, provider);

            // Reuses the host field, so it holds only the network monitor host from here on; the
            // shutdown handler closes that host only.
            host = ServiceHostHelper.Create(networkMonitorProxy);
            var netMonComponent = Database.GetBelrobexComponent(-1, netMonComponentId, ref status);
            host.AddServiceEndpoint(typeof(IWCFNetworkMonitor), new System.ServiceModel.NetTcpBinding("ServerBinding"),
                new Uri(string.Format("net.tcp://{0}:{1}/{2}", netMonComponent.Belrobex_Daemon.Daemon_IP_Address, netMonComponent.Comp_WCF_Port, netMonComponent.Comp_Name)));

            host.Open();

            // The cross links are set only after both hosts are open, so calls arriving in between
            // see these properties unset.
            elementManagerProxy.NetworkMonitorProxy = networkMonitorProxy;
            networkMonitorProxy.ElementManagerProxy = elementManagerProxy;

            sw.Stop();
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "NetworkMonitorProxy started in {0}ms.", sw.ElapsedMilliseconds);

            // Runs until both proxies report disposed; the shown code disposes them only in the
            // console-close handler, which then exits the process, so this loop keeps the main
            // thread alive while the hosts serve.
            while ((elementManagerProxy != null && !elementManagerProxy.IsDisposed) ||
                (networkMonitorProxy != null && !networkMonitorProxy.IsDisposed))
            {
                System.Threading.Thread.Sleep(5000);
            }

            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "OmsProxy stopped.");
            Logging.Flush();
            Environment.Exit(0);
        }

        private static IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<IConfigDbAccess>(); }
        }

        /// <summary>
        /// ConsoleApp 종료시 Callback (강제 종료 포함)
        /// </summary>
        /// <param name="consoleEvent">종료 사유</param>
        public static void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "OmsProxy stopped with Event: {0}", consoleEvent);
            Logging.Flush();
            if (host != null)
            {
                host.Close();
            }
            if(elementManagerProxy!=null)
            {
                ((WCFElementManagerServer)elementManagerProxy).Dispose();
            }
            if(networkMonitorProxy!=null)
            {
                ((WCFNetworkMonitorServer)networkMonitorProxy).Dispose();
            }
            // Exits with -1 whatever the close reason.
            Environment.Exit(-1);
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Assumes ExceptionObject is an Exception; any other object makes the casts yield
            // null.
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Error, "Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
            Logging.Flush();
        }
    }
}
