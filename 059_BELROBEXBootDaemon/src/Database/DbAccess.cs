using System.Collections.Generic;
using System.Linq;
using BELROBEX.BootDaemon.Models;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.BootDaemon.Database
{
    /// <summary>
    /// The boot daemon's reads from the configuration database: the agents (daemons), the server
    /// programs (components) each agent starts, and the general settings.
    /// </summary>
    public static class DbAccess
    {
        /// <summary>
        /// General settings are stored on the first component (ConfigDbAccess.InsertDatabaseDefaults).
        /// </summary>
        private const int GeneralSettingsComponentId = 1;

        private static IConfigDbAccess Database => IoContainer.Container.GetInstanceOf<IConfigDbAccess>();

        public static int GetPingInterval()
        {
            return Database.ReadDatabaseSetting(GeneralSettingsComponentId, ConfigDbAccess.ServerPingInterval, 1000);
        }

        public static int GetPingIntervalMultiplier()
        {
            return Database.ReadDatabaseSetting(GeneralSettingsComponentId, ConfigDbAccess.ServerPingIntervalMultiplier, 60);
        }

        public static int GetMaxBootDaemonFails()
        {
            return Database.ReadDatabaseSetting(GeneralSettingsComponentId, ConfigDbAccess.MaxBootDaemonFails, 5);
        }

        public static string GetDatabaseVersion()
        {
            MethodResult result = new MethodResult();
            using (ConfigDbAccess database = new ConfigDbAccess())
            {
                return database.GetDatabaseVersion(-1, ref result);
            }
        }

        public static List<Daemon> GetDaemons()
        {
            MethodResult result = new MethodResult();
            return Database.GetAllDaemons(-1, ref result).Select(d => new Daemon(d)).ToList();
        }

        public static Daemon GetDaemon(int daemonId)
        {
            MethodResult result = new MethodResult();
            return new Daemon(Database.GetBelrobexDaemon(-1, daemonId, ref result));
        }

        public static string GetDaemonIpAddress(int daemonId, ref MethodResult result)
        {
            return Database.GetBelrobexDaemon(-1, daemonId, ref result)?.Daemon_IP_Address;
        }

        public static void SetDaemonIpAddress(int daemonId, string ipAddress, ref MethodResult result)
        {
            using (ConfigDbAccess database = new ConfigDbAccess())
            {
                database.ModifyDaemon(-1, daemonId, ipAddress, ref result);
            }
        }

        /// <summary>
        /// Without a configuration database (not created yet) no feature is overruled, as FeatureToggleOverrules
        /// reads it: the GUI's boot daemon ping then goes on to its database check.
        /// </summary>
        public static Dictionary<string, bool> GetFeatureToggles()
        {
            MethodResult result = new MethodResult();
            return Database.GetAllFeatureToggles(-1, ref result)?.ToDictionary(t => t.FeatureToggle_Description, t => t.FeatureToggle_Enabled)
                ?? new Dictionary<string, bool>();
        }

        /// <summary>
        /// One process for each program an agent starts: components of the same agent that share
        /// the executable and its arguments (the log and alarm servers) are one process with an
        /// endpoint each; the process takes the first component's id.
        /// </summary>
        public static List<Process> GetProcesses()
        {
            MethodResult result = new MethodResult();
            var processes = new List<Process>();
            foreach (var component in Database.GetAllComponents(-1, ref result).OrderBy(c => c.Comp_Id))
            {
                var type = Database.GetBelrobexComponentType(-1, component.Lnk_Belrobex_Comp_Types, ref result);
                var process = processes.FirstOrDefault(p => p.DaemonId == component.Lnk_Belrobex_Daemons && p.FilePath == type.Component_Exec && p.Arguments == (component.Comp_StartupArgs ?? string.Empty));
                if (process == null)
                {
                    process = new Process
                    {
                        Id = component.Comp_Id,
                        DaemonId = component.Lnk_Belrobex_Daemons,
                        Description = type.Component_Descr,
                        FilePath = type.Component_Exec,
                        Arguments = component.Comp_StartupArgs ?? string.Empty,
                        IsCritical = component.Comp_CriticalProcess,
                        CanBeRevived = component.Comp_CanBeRevived,
                        Status = Status.Stopped,
                        Endpoints = new List<EndPointClient>()
                    };
                    processes.Add(process);
                }
                process.Endpoints.Add(GetEndpoint(component));
            }
            return processes;
        }

        public static List<Process> GetProcessesByDaemonId(int daemonId)
        {
            return GetProcesses().Where(p => p.DaemonId == daemonId).ToList();
        }

        /// <summary>
        /// The component's service: net.tcp://agent address:port/component name (ChangeEndpointAddress puts the slash before the name), reached through the
        /// client endpoint of the boot daemon's config named by the component type's contract.
        /// </summary>
        public static EndPointClient GetEndpoint(Belrobex_Component component)
        {
            MethodResult result = new MethodResult();
            var type = Database.GetBelrobexComponentType(-1, component.Lnk_Belrobex_Comp_Types, ref result);
            var daemon = Database.GetBelrobexDaemon(-1, component.Lnk_Belrobex_Daemons, ref result);
            return new EndPointClient(type.Component_Contract, daemon.Daemon_IP_Address, component.Comp_WCF_Port, component.Comp_Name)
            {
                Id = component.Comp_Id,
                Name = component.Comp_WCF_ClientEndPointName,
                DisplayName = type.Component_Descr + " (" + component.Comp_Name + ")"
            };
        }
    }
}
