using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BELROBEX.BootDaemon.Util;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.BootDaemon.Models
{
    public interface IProcess
    {
        Status Status { get; set; }
        string FilePath { get; set; }
        string Arguments { get; set; }
        int ProcessId { get; set; }
        List<EndPointClient> Endpoints { get; set; }

        void KillByName();
        void Start(int maxFails, ProcessWindowStyle windowStyle);
    }

    /// <summary>
    /// A server program an agent starts and watches: its executable (relative to the agent's
    /// folder) and the endpoints through which it is pinged.
    /// </summary>
    public class Process : IProcess
    {
        private bool pinging;

        public int Id { get; set; }
        public int DaemonId { get; set; }
        public string Description { get; set; }
        public Status Status { get; set; }
        public string FilePath { get; set; }
        public string Arguments { get; set; }
        public int ProcessId { get; set; }
        public bool IsCritical { get; set; }
        public bool CanBeRevived { get; set; }
        public List<EndPointClient> Endpoints { get; set; } = new List<EndPointClient>();

        private string FullPath => Path.GetFullPath(FilePath);

        private string ProcessName => Path.GetFileNameWithoutExtension(FilePath);

        /// <summary>
        /// Starts the program (unless it is the one the agent was told is started by hand) and
        /// starts pinging its endpoints.
        /// </summary>
        public void Start(int maxFails, ProcessWindowStyle windowStyle)
        {
            Status = Status.Starting;
            if (string.Equals(ProcessName, ProcessHelper.ManualStartProcessName, System.StringComparison.OrdinalIgnoreCase))
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "{0} is started manually", FilePath);
            }
            else
            {
                var startInfo = new ProcessStartInfo(FullPath, Arguments)
                {
                    WorkingDirectory = Path.GetDirectoryName(FullPath),
                    WindowStyle = windowStyle,
                    CreateNoWindow = windowStyle == ProcessWindowStyle.Hidden,
                    UseShellExecute = false
                };
                using (var process = System.Diagnostics.Process.Start(startInfo))
                {
                    ProcessId = process.Id;
                }
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Started {0} {1} (process {2})", FilePath, Arguments, ProcessId);
            }

            foreach (EndPointClient endpoint in Endpoints)
            {
                endpoint.ProcessId = ProcessId;
                endpoint.Status = Status.Unknown;
                if (!pinging)
                {
                    endpoint.StartPinging(maxFails);
                }
                endpoint.MaxFails = maxFails;
            }
            pinging = true;
        }

        /// <summary>
        /// Kills every running process of this program's name.
        /// </summary>
        public void KillByName()
        {
            foreach (var process in System.Diagnostics.Process.GetProcessesByName(ProcessName).Concat(MonoProcesses()))
            {
                using (process)
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Killing {0} (process {1})", ProcessName, process.Id);
                    process.Kill();
                }
            }
        }

        /// <summary>
        /// Under Mono a program runs as the mono process with its file as the first argument (Linux /proc).
        /// </summary>
        private IEnumerable<System.Diagnostics.Process> MonoProcesses()
        {
            if (System.Type.GetType("Mono.Runtime") == null || !Directory.Exists("/proc"))
            {
                return Enumerable.Empty<System.Diagnostics.Process>();
            }

            return System.Diagnostics.Process.GetProcesses().Where(p =>
            {
                string commandLine = "/proc/" + p.Id + "/cmdline";
                string[] arguments = File.Exists(commandLine) ? File.ReadAllText(commandLine).Split('\0') : new string[0];
                return arguments.Length > 1 && string.Equals(Path.GetFileName(arguments[1]), Path.GetFileName(FilePath), System.StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>
        /// Writes the endpoints and settings the program is to use into its config file.
        /// </summary>
        public void UpdateConfigXml(List<EndPoint> clientEndpoints, List<EndPoint> serviceEndpoints, Dictionary<string, string> appSettings)
        {
            AppConfig.Load(FullPath + ".config")
                .UpdateClientEndpoints(clientEndpoints)
                .UpdateServiceEndpoints(serviceEndpoints)
                .UpdateAppSettings(appSettings)
                .Save();
        }
    }

    /// <summary>
    /// Processes are the same when they run the same program.
    /// </summary>
    public class ProcessNameComparer : IEqualityComparer<Process>
    {
        public bool Equals(Process x, Process y)
        {
            return string.Equals(Path.GetFileName(x.FilePath), Path.GetFileName(y.FilePath), System.StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(Process obj)
        {
            return Path.GetFileName(obj.FilePath).ToLowerInvariant().GetHashCode();
        }
    }
}
