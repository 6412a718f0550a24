using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.Tests.NetworkConfigurator;
using Dart.Snmp;
using Xunit;

namespace BELROBEX.Tests.ElementManager
{
    /// <summary>
    /// The element manager (013) with the Nx0 switch of 058, over a switch stood in for by an SNMP
    /// agent (stubs/DartSnmp) on its own loopback address.
    /// </summary>
    [Collection("Database")]
    public class Nx0SwitchTests
    {
        private const string SwitchIp = "127.0.0.31";

        /// <summary>
        /// The element manager of component 1 on a new configuration database that holds the N5024C's
        /// element types, as the network configurator registers them at its start.
        /// </summary>
        internal static BELROBEX.ElementManager.ElementManager NewElementManager()
        {
            MethodResult result = new MethodResult();
            new CommonDatabaseAccess.CommonDbAccess().DeleteDatabase(Utils.GetConnString(), ref result);
            result = new MethodResult();
            new ConfigDbAccess().CreateConfigurationDatabase(Utils.GetConnString(), false, ref result);
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<IWCFLicenseManager>(new Answering<IWCFLicenseManager>().Client);
            var database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            IoContainer.Container.RegisterInstance<Common.AppSettings.IAppSettings>(new ConfigurationDatabaseAccess.AppSettings.DatabaseAppSettings(database));
            IoContainer.Container.RegisterInstance<IThreadManager>(new ThreadManager());
            IoContainer.Container.OverrideRegistrations = false;

            // The element types, as the network configurator registers them at its start.
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "N5024C" }, AddressType.NodeAddress, ref result);
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "N50xxFEPort" }, AddressType.PortAddress, ref result);
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "N50xxBEPort" }, AddressType.PortAddress, ref result);

            return new BELROBEX.ElementManager.ElementManager(new ElementManagerStartupParameters
            {
                Id = 1,
                LogServer = new Answering<IWCFLogServer>().Client,
                AlarmServer = new Answering<IWCFAlarmServer>().Client,
                UserManager = new Answering<IWCFUserManagement>().Client,
                InventoryManager = new Answering<IWCFInventoryManager>().Client,
            });
        }

        /// <summary>
        /// Starts the agent that stands in for the switch at its address, with the configuration files
        /// the switch starts from and saves to, which the element manager checks when it connects the switch.
        /// </summary>
        private static void StartSwitchAgent(Agent agent, string switchIp, RequestReceived answer = null)
        {
            agent.Variables.Add(new Variable(new BELROBEX.ElementManager.Nx0.MelremexConfigRestoreFileName(null).GetOid() + "0", new Dart.Snmp.SimpleType.OctetString("otn.conf")));
            agent.Variables.Add(new Variable(new BELROBEX.ElementManager.Nx0.MelremexConfigSaveFileName(null).GetOid() + "0", new Dart.Snmp.SimpleType.OctetString("otn.conf")));
            agent.Start(answer ?? ((a, request, state) => a.Send(a.CreateResponse(request), request.Origin)), new System.Net.IPEndPoint(System.Net.IPAddress.Parse(switchIp), 161), true, null);
        }

        /// <summary>
        /// An N5024C made by CreateNode at the switch's address, online and reachable, as after a first good poll.
        /// </summary>
        private static BELROBEX.ElementManager.Nx0.N5024C CreateOnlineSwitch(BELROBEX.ElementManager.ElementManager em, string switchIp, Cookie cookie)
        {
            MethodResult result;
            Address root = Address.CreateAddress(AddressType.RootAddress);
            em.CreateNode(root, "N5024C", "SW1", switchIp, 1, cookie, out result);
            Assert.True(result.Success, result.ToString());
            Address node = em.GetChildren(new List<Address> { root }, cookie, out result).Single().Children.Single().ElementAddress;
            var n5024c = em.Root.GetElement<BELROBEX.ElementManager.Nx0.N5024C>(node, ref result);
            n5024c.Connect(false);
            n5024c.SetConnectionState(ConnectionState.Values.Reachable);
            return n5024c;
        }

        /// <summary>
        /// CreateNode builds an N5024C with its 24 front and 12 back-end ports, numbered and named as
        /// the configurator numbers them; the switch's location (sysLocation) is read from the agent.
        /// </summary>
        [Fact]
        public void BuildsAnN5024CWithItsPortsAndReadsItsLocationFromTheSwitch()
        {
            MethodResult result;
            var em = NewElementManager();
            var agent = new Agent();
            agent.Variables.Add(new Variable(agent.Mib["sysLocation"], "Rack 3, hall B"));
            StartSwitchAgent(agent, SwitchIp);

            try
            {
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                Address root = Address.CreateAddress(AddressType.RootAddress);
                em.CreateNode(root, "N5024C", "SW1", SwitchIp, 1, cookie, out result);
                Assert.True(result.Success, result.ToString());

                NetworkElementData node = em.GetChildren(new List<Address> { root }, cookie, out result).Single().Children.Single();
                Assert.Equal("N5024C", node.Type);
                Assert.Equal(36, node.Children.Count);
                NetworkElementData port3 = node.Children.Single(p => p.Number == 3);
                Assert.Equal(new[] { "GE3", "N50xxFEPort" }, new[] { port3.ElementAddress.Name, port3.Type });
                NetworkElementData slan1 = node.Children.Single(p => p.Number == 25);
                Assert.Equal(new[] { "SLAN1", "N50xxBEPort" }, new[] { slan1.ElementAddress.Name, slan1.Type });

                // The switch's location, measured now (as the node reads its timestamp).
                var n5024c = em.Root.GetElement<BELROBEX.ElementManager.Nx0.N5024C>(node.ElementAddress, ref result);
                n5024c.Connect(false);
                ((IPropertyEM)n5024c.GetProperty(typeof(BELROBEX.ElementManager.Nx0.SysLocation).Name)).UpdateMeasuredValue(PollingMode.QuickPoll, ref result);
                Assert.True(result.Success, result.ToString());
                PropertyData location = em.GetPropertyValues(node.ElementAddress, new List<PropertyIdentifier> { new PropertyIdentifier("SysLocation") }, Selection.Measured, cookie, out result).Single();
                Assert.True(result.Success, result.ToString());
                Assert.Equal("Rack 3, hall B", ((GenericPropertyData<string>)location).Value);
            }
            finally
            {
                em.Stop(out result);
            }
        }

        /// <summary>
        /// A run of scenarios that fails (here two loaded scenarios for the same switch) still starts
        /// the online nodes' polling at its end, as a good run does: the switch is polled afterwards.
        /// </summary>
        [Fact]
        public void PollsTheSwitchAgainAfterAFailedRunOfScenarios()
        {
            MethodResult result;
            const string switchIp = "127.0.0.36";
            var em = NewElementManager();
            StartSwitchAgent(new Agent(), switchIp);
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            System.IO.Directory.CreateDirectory(folder);

            try
            {
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                var n5024c = CreateOnlineSwitch(em, switchIp, cookie);
                Address node = n5024c.GetElementAddress();

                for (int i = 1; i <= 2; i++)
                    BELROBEX.IWCF.ScenarioExtensions.WriteToFile(new KeyValuePair<Scenario, MethodResult>(new Scenario(node, Guid.NewGuid()), new MethodResult()), System.IO.Path.Combine(folder, i + ".scenario"));
                var zip = folder + ".zip";
                new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(zip, folder, false, null);
                em.PrepareLoadScenario(out result);
                em.LoadScenario(System.IO.File.OpenRead(zip), out result);
                Assert.True(result.Success, result.ToString());

                em.RunScenarios(new List<Address> { node }, "", "", null, cookie, Guid.NewGuid());
                DateTime afterRun = DateTime.Now;
                Assert.True(SpinWait.SpinUntil(() => n5024c.LastPolledTimestamp > afterRun, 30000));
            }
            finally
            {
                em.Stop(out result);
                System.IO.Directory.Delete(folder, true);
                System.IO.File.Delete(folder + ".zip");
            }
        }

        /// <summary>
        /// Saving a switch's configuration to flash waits for the switch to end the save, also when
        /// the switch is too busy to answer one read of the save's state.
        /// </summary>
        [Fact]
        public void SavingToFlashOutlastsAFailedReadOfTheSaveState()
        {
            MethodResult result;
            const string switchIp = "127.0.0.39";
            var em = NewElementManager();
            var agent = new Agent();
            string saveState = new BELROBEX.ElementManager.Nx0.MelremexInitiateConfigSaveStatus(null).GetOid() + "0";
            agent.Variables.Add(new Variable(saveState, new Dart.Snmp.SimpleType.Integer(2)));
            int busy = 1;
            // The switch takes each set of the save (the agent knows no MIB of these), and answers the first read of the save's state with an error.
            StartSwitchAgent(agent, switchIp, (a, request, state) =>
            {
                ResponseMessage response = a.CreateResponse(request);
                if (request is SetMessage)
                    response.ErrorStatus = ErrorStatus.NoError;
                else if (request.Variables[0].Id == saveState && busy-- > 0)
                    response.ErrorStatus = ErrorStatus.GenErr;
                a.Send(response, request.Origin);
            });

            try
            {
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                var n5024c = CreateOnlineSwitch(em, switchIp, cookie);
                // One try a read, so that one busy answer fails that read.
                using (new BELROBEX.SNMP.CustomSnmpParameters(n5024c.GetSnmpManager(), 1, 1000))
                {
                    var save = System.Threading.Tasks.Task.Run(() => { MethodResult saved; em.SaveSNMPAgent(n5024c.GetElementAddress(), cookie, out saved); return saved; });
                    Assert.True(save.Wait(15000), "the save still polls the switch");
                    Assert.True(save.Result.Success, save.Result.ToString());
                }
            }
            finally
            {
                em.Stop(out result);
            }
        }

        /// <summary>
        /// A reboot of all interface cards of a switch is logged as such against the switch, not as a
        /// reboot of the whole node.
        /// </summary>
        [Fact]
        public void LogsARebootOfAllInterfaceCardsAsSuch()
        {
            MethodResult result;
            const string switchIp = "127.0.0.37";
            var em = NewElementManager();
            StartSwitchAgent(new Agent(), switchIp);

            try
            {
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                var n5024c = CreateOnlineSwitch(em, switchIp, cookie);
                Address node = n5024c.GetElementAddress();
                var logServer = new Answering<IWCFLogServer>();
                LogHelper.LogClient = logServer.Client;

                em.RebootNodeWithType(new List<Address> { node }, new Dictionary<Address, List<RebootType>> { { node, new List<RebootType> { RebootType.AllIFMs } } }, cookie, out result);
                Assert.True(result.Success, result.ToString());
                var logged = (WCFLogEvent)logServer.Calls.Single(c => c.MethodName == "AddLogEvent").Args[1];
                Assert.Equal(LogEventCode.EMRebootAllIFMs, logged.EventCode);
                Assert.Equal(node, logged.ElementAddress);
            }
            finally
            {
                em.Stop(out result);
            }
        }

        /// <summary>
        /// A reboot of a switch whose reboot thread cannot be made (one of that name is still there)
        /// fails, and says so.
        /// </summary>
        [Fact]
        public void ARebootWhoseThreadCannotBeMadeFails()
        {
            MethodResult result;
            const string switchIp = "127.0.0.38";
            var em = NewElementManager();
            StartSwitchAgent(new Agent(), switchIp);

            try
            {
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                var n5024c = CreateOnlineSwitch(em, switchIp, cookie);
                var earlier = new MethodResult();
                IoContainer.Container.GetInstanceOf<IThreadManager>().CreateThread("Reboot thread for node " + n5024c.Name, () => { }, ref earlier);

                em.RebootNode(n5024c.GetElementAddress(), cookie, out result);
                Assert.True(result.Contains(ErrorCode.ErrorDomain.Common, (int)CommonErrorCode.threadAlreadyExists), result.ToString());
            }
            finally
            {
                em.Stop(out result);
            }
        }

        /// <summary>
        /// A scenario's row creation on a node the element manager does not have fails, with or
        /// without a check for the row first; the failed probe is not taken for a row that is there.
        /// </summary>
        [Fact]
        public void CreatingARowOnANodeTheElementManagerDoesNotHaveFails()
        {
            MethodResult result;
            var em = NewElementManager();
            try
            {
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                Address node = Address.CreateAddress(Address.CreateAddress(AddressType.RootAddress), 7, "SW7", 7, AddressType.NodeAddress);

                new CreateRowStep(node, "IfMainTable", "103", Selection.Measured).Run(em, cookie, out result);
                Assert.False(result.Success);
                new CreateRowStep(node, "IfMainTable", "103", Selection.Measured, true, "IfMainRowStatusTableProp", true, 1).Run(em, cookie, out result);
                Assert.False(result.Success);
            }
            finally
            {
                em.Stop(out result);
            }
        }

        /// <summary>
        /// A step that writes buffered values, run again after the buffer changed, writes the new
        /// values: its row index and value keep their keys.
        /// </summary>
        [Fact]
        public void ABufferedValueStepRunAgainWritesTheNewBufferedValue()
        {
            var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
            Address node = Address.CreateAddress(Address.CreateAddress(AddressType.RootAddress), 9, "SW9", 9, AddressType.NodeAddress);
            var step = new SetPropertyWithBufferedValueStep(node, new GenericPropertyData<string>("VLAN {Vlan}") { PropertyName = "IfAlias", RowIndex = "{Vlan}" }, SetTo.SuppliedValueAndWrite);
            var em = new Answering<IWCFElementManager>();
            MethodResult result;
            try
            {
                foreach (int vlan in new[] { 10, 20 })
                {
                    Scenario.ValueBuffer[node] = new ThreadsafeDictionary<string, object> { { "{Vlan}", vlan } };
                    step.Run(em.Client, cookie, out result);
                }
                var written = (GenericPropertyData<string>)em.Calls.Last(c => c.MethodName == "SetPropertyValue").Args[1];
                Assert.Equal(new[] { "20", "VLAN 20" }, new[] { written.RowIndex, written.Value });
            }
            finally
            {
                Scenario.ValueBuffer.Remove(node);
            }
        }

        /// <summary>
        /// A model change that fails to apply (here a links notification whose listener throws) does
        /// not stop the client's model updater: a later name change still reaches the model.
        /// </summary>
        [Fact]
        public void TheModelUpdaterAppliesLaterChangesAfterOneFails()
        {
            var model = new NetworkElement();
            var notifier = new ModelNotifier();
            model.ModelNotifier = notifier;
            notifier.LinksAddedEvent += links => { throw new InvalidOperationException("view not ready"); };
            var updater = new WCFModelUpdater(model, new NetworkElementFactory());
            try
            {
                updater.EnqueueProtected(new DataModelSynchronisationLinksAddedAddresses());
                updater.EnqueueProtected(new DataModelSynchronisationElementNameChanged(model.GetElementAddress(), "renamed"));
                Assert.True(SpinWait.SpinUntil(() => model.Name == "renamed", 5000));
            }
            finally
            {
                updater.Dispose();
            }
        }

        /// <summary>
        /// A node the element manager makes reaches a client's model through the model synchronisation
        /// callback (ElementsAdded), as the network monitor and configurator learn of new nodes: the
        /// element manager hosted, the monitor's WCF client with the monitor's node and port classes.
        /// </summary>
        [Fact]
        public void ANewNodeReachesTheModelOfASubscribedClient()
        {
            MethodResult result;
            var em = NewElementManager();
            var host = new ServiceHost(em);
            host.AddServiceEndpoint(typeof(IWCFElementManager), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:18730/EM");
            host.Open();
            var client = new WCFElementManagerClient("NmTestElementManager");
            try
            {
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                var model = new NetworkElement();
                var factory = new NetworkElementFactory();
                factory.LoadAssemblies(TypeDestination.NetworkMonitorNode);
                factory.LoadAssemblies(TypeDestination.NetworkMonitorPort);
                client.InitializeSynchronousModelCallback(model, factory);
                client.Ping(Guid.NewGuid(), out result);
                Assert.True(result.Success, result.ToString());
                client.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.CompositionChanges, false, cookie, out result);

                em.CreateNode(model.GetElementAddress(), "N5024C", "SW1", SwitchIp, 1, cookie, out result);
                Address node = em.GetChildren(new List<Address> { model.GetElementAddress() }, cookie, out result).Single().Children.Single().ElementAddress;
                Assert.True(SpinWait.SpinUntil(() => { result = new MethodResult(); return model.GetElement<BELROBEX.NetworkMonitor.Node>(node, ref result) != null; }, 5000), result.ToString());
            }
            finally
            {
                client.Dispose();
                host.Abort();
                em.Stop(out result);
            }
        }
    }
}
