using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;
using Xunit;

namespace BELROBEX.Tests.BootDaemon
{
    /// <summary>
    /// The boot daemon's agent, hosted on the app.config's endpoint and driven through its WCF client as the master
    /// drives it: it starts the programs the configuration database gives its daemon id and watches them. The
    /// program is /bin/sleep under another name (it answers no ping, so the agent follows its process).
    /// </summary>
    [Collection("Database")]
    public class BootDaemonTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "belrobex-bd-" + Guid.NewGuid().ToString("N"));
        private readonly BELROBEX.BootDaemon.BootDaemon daemon;
        private readonly ServiceHost host;

        public BootDaemonTests()
        {
            // The bindings a program gets, loaded by name (under Mono the scan of the core fails once a
            // GuiPropertyBehaviour was loaded): the boot daemon's (its generic device manager among them), then the
            // configuration database's.
            AppCommon.Initialize(false);
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new BELROBEX.BootDaemon.DefaultBindings().LoadBindings();
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            Directory.CreateDirectory(folder);
            daemon = new BELROBEX.BootDaemon.BootDaemon();
            host = ServiceHostHelper.Create(daemon);
            host.Open();
        }

        public void Dispose()
        {
            daemon.Dispose();
            host.Close();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AgentStartsTheProgramOfItsDaemonAndNoticesWhenItStops()
        {
            string program = Path.Combine(folder, "worker");
            File.Copy("/bin/sleep", program);
            File.WriteAllText(program + ".config", "<configuration />");
            int daemonId = AddProgram(program, "301");

            MethodResult result = StartServices(daemonId);

            Assert.True(result.Success, result.ToMultiLineString());
            int processId = WaitFor(() => ProcessesRunning(program).FirstOrDefault());
            Assert.Contains("<add key=\"DatabaseFile\" value=\"" + Utils.DB_SETTINGS.DatabaseFile + "\" />", File.ReadAllText(program + ".config"));

            Process.GetProcessById(processId).Kill();
            Assert.Equal(Status.Stopped, WaitFor(() => ChildStatus() == Status.Stopped ? (Status?)Status.Stopped : null));
        }

        [Fact]
        public void ProgramWithoutItsConfigFileFailsTheStartAndStartsNothingUntilItHasOne()
        {
            string program = Path.Combine(folder, "unconfigured");
            File.Copy("/bin/sleep", program);
            int daemonId = AddProgram(program, "302");

            MethodResult result = StartServices(daemonId);

            Assert.False(result.Success);
            string errors = string.Join(" ", result.ErrorCodes.SelectMany(e => e.Parameters));
            Assert.True(errors.Contains("FileNotFoundException: " + program + ".config"), errors);
            Thread.Sleep(1000);
            Assert.Empty(ProcessesRunning(program));
            Assert.Equal(Status.Stopped, daemon.PingStatus(out result).Status);

            File.WriteAllText(program + ".config", "<configuration />");
            Assert.True(StartServices(daemonId).Success);
            WaitFor(() => ProcessesRunning(program).FirstOrDefault());
        }

        [Fact]
        public void StopEndsTheProgramAndTheAgentReportsStopped()
        {
            string program = Path.Combine(folder, "stopped");
            File.Copy("/bin/sleep", program);
            File.WriteAllText(program + ".config", "<configuration />");
            int daemonId = AddProgram(program, "303");
            Assert.True(StartServices(daemonId).Success);
            WaitFor(() => ProcessesRunning(program).FirstOrDefault());

            // The program answers no Stop, so the agent kills it; once it is gone the agent has stopped.
            daemon.StopServices(out MethodResult result);

            Assert.True(result.Success, result.ToString());
            Assert.Equal(Status.Stopped, WaitFor(() => daemon.PingStatus(out result).Status == Status.Stopped ? (Status?)Status.Stopped : null));
            Assert.Empty(ProcessesRunning(program));
        }

        [Fact]
        public void RestartLeavesOnePingThread()
        {
            string program = Path.Combine(folder, "restarted");
            File.Copy("/bin/sleep", program);
            File.WriteAllText(program + ".config", "<configuration />");
            int daemonId = AddProgram(program, "304");
            Assert.True(StartServices(daemonId).Success);

            daemon.Restart(daemonId, out MethodResult result);
            daemon.Restart(daemonId, out result);

            Assert.True(result.Success, result.ToString());
            WaitFor(() => PingThreads() == 1);
        }

        [Fact]
        public void WithoutAConfigurationDatabaseNoFeatureIsOverruled()
        {
            // What the master answers the GUI's feature toggle query (after its boot daemon ping) before the
            // configuration database is created.
            DbSettings settings = Utils.DB_SETTINGS;
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor(
                settings.DatabaseServer, "belrobex_not_created", settings.User, settings.Password));
            try
            {
                Assert.Empty(BELROBEX.BootDaemon.Database.DbAccess.GetFeatureToggles());
            }
            finally
            {
                new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
                new ConfigDbAccess().Dispose();
            }
        }

        internal static int AddProgram(string program, string arguments)
        {
            using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
            {
                var daemon = new Belrobex_Daemon { Daemon_IP_Address = "127.0.0.1", Daemon_Priority = 1, Lnk_Belrobex_MasterBootDaemon = 1 };
                var type = new Belrobex_Component_Type { Component_ShortName = "WORKER", Component_Descr = "Worker", Component_Exec = program, Component_Contract = "BELROBEX.IWCFCARIP" };
                context.Belrobex_Daemons.InsertOnSubmit(daemon);
                context.Belrobex_Component_Types.InsertOnSubmit(type);
                context.SubmitChanges();
                context.Belrobex_Components.InsertOnSubmit(new Belrobex_Component
                {
                    Comp_Name = "Worker", Comp_WCF_Port = 18722, Comp_WCF_ClientEndPointName = "WorkerClientConfig", Comp_CanBeRevived = true,
                    Comp_CriticalProcess = true, Comp_StartupArgs = arguments, Lnk_Belrobex_Comp_Types = type.Component_Type_Id, Lnk_Belrobex_Daemons = daemon.Daemon_Id
                });
                context.SubmitChanges();
                return daemon.Daemon_Id;
            }
        }

        private static MethodResult StartServices(int daemonId)
        {
            using (WCFBootDaemonClient client = new WCFBootDaemonClient("WCFBootDaemonClientConfig", "127.0.0.1", -1))
            {
                // The master pings an agent before it starts it; the first call opens the channel.
                client.PingStatus(out MethodResult result);
                client.StartServices(daemonId, Utils.DB_SETTINGS.DeepCopy(), new Dictionary<int, int>(), new List<EndPoint>(), out result);
                return result;
            }
        }

        private Status? ChildStatus()
        {
            return daemon.PingStatus(out MethodResult result).Children.Select(c => (Status?)c.Status).SingleOrDefault();
        }

        private static List<int> ProcessesRunning(string program)
        {
            return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(p => p.All(char.IsDigit))
                .Where(p => { try { return File.ReadAllText("/proc/" + p + "/cmdline").StartsWith(program + "\0"); } catch (IOException) { return false; } })
                .Select(int.Parse).ToList();
        }

        private static int PingThreads()
        {
            // The status thread is named "DaemonStatus ping"; the kernel keeps its first 15 characters.
            return Directory.GetDirectories("/proc/self/task")
                .Count(t => { try { return File.ReadAllText(t + "/comm") == "DaemonStatus pi\n"; } catch (IOException) { return false; } });
        }

        private static T WaitFor<T>(Func<T> value)
        {
            Stopwatch watch = Stopwatch.StartNew();
            T found;
            while ((found = value()).Equals(default(T)) && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Thread.Sleep(200);
            }
            Assert.NotEqual(default(T), found);
            return found;
        }
    }
}
