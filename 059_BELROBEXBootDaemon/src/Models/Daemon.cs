using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.BootDaemon.Models
{
    public interface IDaemon : IWCFBootDaemon, IDisposable
    {
        int Id { get; set; }
        Uri DaemonAddress { get; }
        bool IsActive { get; set; }
        bool IsGhost { get; }
        int FailCount { get; set; }
        ServerStatus LastStatus { get; set; }
        List<Process> Processes { get; set; }
        bool ProcessesCanBeRevived { get; }

        void AddProcess(Process process);
        bool Ping();
    }

    /// <summary>
    /// An agent (boot daemon) as the master sees it: the client of its service, at the address the
    /// configuration database gives it, and the processes it is to start.
    /// </summary>
    public class Daemon : WCFBootDaemonClient, IDaemon
    {
        public Daemon(Belrobex_Daemon daemon)
            : base("WCFBootDaemonClientConfig", daemon.Daemon_IP_Address, -1)
        {
            Id = daemon.Daemon_Id;
            IsGhost = daemon.Daemon_IsGhost;
        }

        public int Id { get; set; }
        public Uri DaemonAddress => EndpointAddressUri;
        public bool IsActive { get; set; }
        public bool IsGhost { get; }
        public int FailCount { get; set; }
        public List<Process> Processes { get; set; } = new List<Process>();

        /// <summary>
        /// True when every process of the agent may be restarted after a failure.
        /// </summary>
        public bool ProcessesCanBeRevived => Processes.All(p => p.CanBeRevived);

        public void AddProcess(Process process)
        {
            Processes.Add(process);
        }

        public bool Ping()
        {
            MethodResult result;
            Ping(Guid.Empty, out result);
            return result.Success;
        }
    }
}
