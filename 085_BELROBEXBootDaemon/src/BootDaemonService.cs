/*
 * Runs as a Windows service. On start it hosts a BootDaemon through DaemonHelper, and it also
 * hosts a MasterBootDaemon when the HostMaster app setting is exactly "True". The daemons and
 * their ServiceHost instances are kept in static fields, so OnStop can dispose the daemons and
 * then close whichever hosts exist. An exception during startup is logged and not rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using System.Resources;
using BELROBEX.BootDaemon.Util;
using BELROBEX.BootDaemon;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.BootDaemon
{
    public class BootDaemonService : ServiceBase
    {
        /// <summary>
        /// These fields are shared between OnStart and OnStop. Each one stays null if startup threw
        /// before reaching its assignment, or if the master was not requested.
        /// </summary>
        private static ServiceHost daemonHost;
        private static ServiceHost masterHost;
        private static MasterBootDaemon mbd;
        private static BootDaemon bd;

        private System.ComponentModel.IContainer components;

        public BootDaemonService()
        {

            this.InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                           
                AppCommon.Initialize(false);
                // Points relative paths at the executable's folder instead of the directory the
                // service process started in.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Hosting agent");
                
                bd = new BootDaemon();
                daemonHost = DaemonHelper.HostDaemon(bd);
                AppConfig appCfg;
                appCfg = AppConfig.Load();
                // This is an exact, case-sensitive match, so "true" or "TRUE" leaves mbd and
                // masterHost null.
                if (appCfg.GetAppSetting("HostMaster") == "True")
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Hosting master");
                    mbd = new MasterBootDaemon();
                    masterHost = DaemonHelper.HostDaemon(mbd);
                }
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "BootDaemon service started");
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "BootDaemon service exception while starting : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// The null checks cover a start that threw partway through or that skipped the master.
        /// </summary>
        protected override void OnStop()
        {
            if (bd != null)
            {
                bd.Dispose();
            }
            
            if(mbd != null)
            {
                mbd.Dispose();
            }
            
            if (daemonHost != null)
            {
                daemonHost.Close();
            }   

            if(masterHost != null)
            {
                masterHost.Close();
            }

          
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "BootDaemon service stopped");
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Uses the same service name that ProjectInstaller registers.
        /// </summary>
        private void InitializeComponent()
        {

            this.ServiceName = "TXCare Startup Agent";

        }

    }
}
