/*
 * Starts a console process that hosts an agent service and, when the "HostMaster" app setting is
 * "True", a master service as well, then keeps the process alive indefinitely. Main does the setup
 * in a fixed order: error logging, common initialization, copying generated device files, a check
 * for another running instance, argument parsing, hosting, and an optional master initialization.
 * The hosts and daemons sit in static fields so that InputHandler can dispose and close them when
 * a console control event ends the process.
 */
using System;
using System.Diagnostics;
using System.Linq;
using BELROBEX.BootDaemon.Util;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.CodeGeneration;
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using BELROBEX.IocContainer;
using System.Threading;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.BootDaemon
{
    public class Program
    {
        /// <summary>
        /// Null until hosting succeeds, so the shutdown path checks it before closing.
        /// </summary>
        private static System.ServiceModel.ServiceHost daemonHost;
        private static System.ServiceModel.ServiceHost masterHost;

        /// <summary>
        /// Stays null unless the master is hosted, and the argument branches in Main test this to
        /// decide whether to initialize it.
        /// </summary>
        private static MasterBootDaemon mbd;
        private static BootDaemon bd;
        public static void Main(string[] args)
        {
            // Registered first so that failures in the rest of startup are logged too.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Stopwatch t = Stopwatch.StartNew();

            AppCommon.Initialize(false);

            MethodResult ret;
            IoContainer.Container.GetInstanceOf<IGenericDeviceManager>().CopyGeneratedGenericDeviceFilesToModulesFolder(out ret);

            var handler = new BELROBEX.Common.ConsoleCtrl();
            handler.ControlEvent += InputHandler;

            // The count includes this process, so a result above one means another instance is
            // already running.
            if (Process.GetProcessesByName("TXCare-BD").Length > 1)
            {
                // ReadKey throws InvalidOperationException when the console input is redirected,
                // and the instance then exits without waiting.
                try
                {
                    Console.WriteLine("Another agent is already running. Press any key to exit.");
                    Console.ReadKey();
                }
                catch (InvalidOperationException)
                {
                }

                return;
            }

            // The prefix match ignores case. SingleOrDefault throws if more than one argument
            // matches.
            var ss = args.SingleOrDefault(a => a.ToLower().StartsWith("manual_"));
            if (ss != null)
            {
                ProcessHelper.ManualStartProcessName = ss.Substring(7); //strip MANUAL_
                // Removed so that the positional database arguments below start at index zero.
                args = args.Except(new[] { ss }).ToArray();

                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Manual start process: {0}", ProcessHelper.ManualStartProcessName);
            }

            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Hosting agent");

            bd = new BootDaemon();
            daemonHost = DaemonHelper.HostDaemon(bd);

            // An exact, case-sensitive string comparison, so "true" does not host the master.
            if (AppConfig.Load().GetAppSetting("HostMaster") == "True")
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Hosting master");

                mbd = new MasterBootDaemon();
                masterHost = DaemonHelper.HostDaemon(mbd);
            }

            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Ready!");

            // The configured settings are used only when the sole argument is START in any case.
            // For example, "srv db user pw" gives the server, the file and the credentials.
            if (args.Length == 1 && args[0].ToUpper() == "START" && mbd != null)
            {
                DbSettings dbSettings = Utils.DB_SETTINGS;

                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Starting with config settings: database {0}\\{1}", dbSettings.DatabaseServer, dbSettings.DatabaseFile);

                ((WCFMasterBootDaemonServer)mbd).Initialize(dbSettings, true, out ret);
            }
            else if (args.Length >= 2 && mbd != null)
            {
                string dbServer = args[0];
                string dbFile = args[1];

                var dbSettings = new DbSettings()
                {
                    DatabaseServer = dbServer,
                    DatabaseFile = dbFile,
                    User = string.Empty,
                    Password = string.Empty
                };
                if (args.Length >= 4)
                {
                    dbSettings.User = args[2];
                    dbSettings.Password = args[3];
                }

                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Starting with config settings: database {0}\\{1}", dbSettings.DatabaseServer, dbSettings.DatabaseFile);

                ((WCFMasterBootDaemonServer)mbd).Initialize(dbSettings, true, out ret);
            }

            t.Stop();

            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Bootdeamon started in {0}ms.", t.ElapsedMilliseconds);

            // Keeps the process alive, since it ends only through Environment.Exit in
            // InputHandler.
            while (true)
            {
                Thread.Sleep(60 * 1000);
            }
        }

        
        public static void InputHandler(BELROBEX.Common.ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Startup Agent stopped with Event: {0}", consoleEvent);

            // Flushed before disposal so the stop entry is written even if the teardown fails.
            Logging.Flush();

            if (bd != null)
                bd.Dispose();
            if (mbd != null)
                mbd.Dispose();

            if(daemonHost != null)
                daemonHost.Close();
            if (masterHost != null)
                masterHost.Close();

            // Exits with code -1 for every console event, including ordinary closes.
            Environment.Exit(-1);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error,"Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
            // Flushed right away because the runtime may terminate the process after this handler
            // returns.
            Logging.Flush();
        }
    }

}
