/*
 * Installation tools pick up this installer through RunInstaller(true). It registers the service
 * under the name BootDaemonService sets, with automatic start under the LocalSystem account.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace BELROBEX.BootDaemon
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components;
        private ServiceInstaller ServiceInstaller;
        private ServiceProcessInstaller ServiceProcessInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribed in InitializeComponent, but it takes no action.
        /// </summary>
        private void ServiceInstaller_AfterInstall(object sender, InstallEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceInstaller = new ServiceInstaller();
            this.ServiceProcessInstaller = new ServiceProcessInstaller();
            this.ServiceInstaller.Description = "TXCare Startup Agent manages the other TXCare server processes.";
            this.ServiceInstaller.ServiceName = "TXCare Startup Agent";
            this.ServiceInstaller.StartType = ServiceStartMode.Automatic;
            this.ServiceInstaller.AfterInstall += new InstallEventHandler(this.ServiceInstaller_AfterInstall);
            this.ServiceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.ServiceProcessInstaller.Password = null;
            this.ServiceProcessInstaller.Username = null;
            this.Installers.AddRange(new Installer[] { this.ServiceInstaller, this.ServiceProcessInstaller });
        }
    }
}
