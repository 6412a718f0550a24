using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.LogServer;
using BELROBEX.SNMP;
using BELROBEX.SNMPNorthbound;
using BELROBEX.Tests.Database;
using BELROBEX.Tests.LogServer;
using BELROBEX.Tests.NetworkConfigurator;
using Dart.Snmp;
using Xunit;
using Northbound = BELROBEX.SNMPNorthbound.SNMPNorthbound;
using SNMPErrorCode = BELROBEX.Common.SNMPErrorCode;
using SNMPType = BELROBEX.Common.SNMPType;

namespace BELROBEX.Tests.SNMP
{
    /// <summary>
    /// The northbound (076) hosted as 097's Program hosts it, configured by its component in the configuration
    /// database: its agent on 127.0.0.26:161, community public, traps to 127.0.0.1:16164. Its alarm server is the
    /// tests' (049); its element manager answers one node, Node A (id 7); the inventory manager, network
    /// configurator and network monitors it waits for answer with nothing.
    /// </summary>
    public class HostedNorthbound : IDisposable
    {
        public const string AgentIp = "127.0.0.26";
        public const int TrapPort = 16164;
        public static readonly MibNodes Mib = new MibNodes();
        public readonly BlockingCollection<Trap2Message> Traps = new BlockingCollection<Trap2Message>();
        public readonly WCFAlarmServerClient Raiser = new WCFAlarmServerClient("AlarmServerTestClient");
        public readonly Northbound Northbound;
        private readonly Manager trapListener = new Manager();
        private readonly ServiceHost alarmHost;
        private readonly ServiceHost host;

        static HostedNorthbound()
        {
            using (Stream mib = typeof(ISNMPNorthbound).Assembly.GetManifestResourceStream("BELROBEX.SNMPNorthbound.TXCareMIB.mib"))
            {
                Mib.Parse(mib);
                Mib.GenerateNodes();
            }
        }

        public HostedNorthbound()
        {
            alarmHost = ServiceHostHelper.Create(new AlarmServer(new AlarmServerStartupParameters { LogServer = LogServerTests.NewLogServer() }));
            alarmHost.Open();
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new BELROBEX.SNMPNorthbound.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance(new Answering<IWCFInventoryManager>(Answering<IWCFInventoryManager>.Empty).Client);
            IoContainer.Container.RegisterInstance(new Answering<IWCFNetworkConfigurator>(Answering<IWCFNetworkConfigurator>.Empty).Client);
            IoContainer.Container.RegisterInstance(new Answering<IWCFNetworkMonitor>(Answering<IWCFNetworkMonitor>.Empty).Client);
            int elementManager = Components.Configure(ComponentType.EM, "North EM", "ElementManagerTestClient");
            Address nodeA = Address.CreateNodeAddress(7, "Node A");
            nodeA.Number = elementManager;
            var states = new Dictionary<string, int> { { "LineState", 2 }, { "ConnectionState", 3 }, { "AlarmStateProperty", 3 } };
            IoContainer.Container.RegisterInstance(new Answering<IWCFElementManager>(call =>
                call.MethodName == "GetChildren" ? new List<NetworkElementData> { new NetworkElementData(((List<Address>)call.Args[0])[0]) { Children = { new NetworkElementData(nodeA, "Nx010") } } }
                : call.MethodName == "GetPropertyValue" ? new GenericPropertyData<int>(states[((PropertyIdentifier)call.Args[1]).PropertyName])
                : call.MethodName == "GetPropertyValuesAsString" ? ((List<FullPropertyIdentifier>)call.Args[0]).Select(p => new KeyValuePair<FullPropertyIdentifier, string>(p, "42")).ToList()
                : Answering<IWCFElementManager>.Empty(call)).Client);
            // The CARIP tests' component for this alarm server: a second one at its endpoint would ping it with the
            // northbound's guid again, taking the callbacks over from the first client (and the alarm table's row 1).
            Components.Configure(ComponentType.ALARM, "Alarm server", "AlarmServerTestClient");
            Components.Configure(ComponentType.SN, "Northbound", "SNMPNorthboundTestClient", new Dictionary<string, string>
            {
                { "SnmpIpAddress", AgentIp }, { "SnmpV2Enabled", "True" }, { "SnmpCommunity", "public" },
                { "SnmpManagers", "127.0.0.1:" + TrapPort }, { "SnmpHeartbeatEnabled", "True" },
            });
            trapListener.Start((manager, message, state) => Traps.Add((Trap2Message)message), new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, TrapPort), false, null);

            Northbound = new Northbound();
            host = ServiceHostHelper.Create(Northbound);
            host.Open();
            Raiser.Ping(Raiser.AlarmServerId, out MethodResult ping);
            Raiser.RegisterAlarmRaiser(51, new Cookie(), out MethodResult registered);
            Assert.True(registered.Success, registered.ToString());
        }

        public void Dispose()
        {
            Raiser.Dispose();
            host.Close();
            Northbound.Dispose();
            alarmHost.Close();
            trapListener.Dispose();
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
        }

        /// <summary>The OID of a MIB object, with the row index of a table's column.</summary>
        public static string Oid(string name, string rowIndex = null) => rowIndex == null ? Mib[name].GetIid() : Mib[name].Oid + "." + rowIndex;

        /// <summary>Raises an alarm on Node A through the alarm server; its id.</summary>
        public ulong Raise(int code)
        {
            ulong id = Raiser.AddAlarm(new AlarmData(AlarmType.None, new AlarmCode(3, code), AlarmSeverity.Major, Address.CreateNodeAddress("Node A"), "Fan failure", "Fan 2 stopped", "Replace the fan"), new Cookie(), out MethodResult added);
            Assert.True(added.Success, added.ToString());
            return id;
        }

        /// <summary>The value of the variable in the first notification of that name holding it, waiting up to 5 s.</summary>
        public string Trap(string notification, string oid)
        {
            Trap2Message trap;
            while (Traps.TryTake(out trap, 5000))
            {
                Variable variable = trap.Variables.FirstOrDefault(v => v.Id == oid);
                if (trap.Oid == Mib[notification].Oid && variable != null)
                {
                    return variable.Value.ToString();
                }
            }
            throw new Xunit.Sdk.XunitException("no " + notification + " with " + oid);
        }
    }

    [Collection("Database")]
    public class NorthboundTests : IClassFixture<HostedNorthbound>
    {
        private const string AgentIp = HostedNorthbound.AgentIp;
        private readonly HostedNorthbound hosted;

        public NorthboundTests(HostedNorthbound hosted)
        {
            this.hosted = hosted;
        }

        private static string Oid(string name, string rowIndex = null) => HostedNorthbound.Oid(name, rowIndex);

        private static SNMPManager Manager() => new SNMPManager(2000, 1, 0, 0, new SNMPSecurityParameters { UseSNMPv2 = true, SNMPCommunity = "public" });

        /// <summary>Reads a value of the agent, waiting up to 5 s for it to become the one expected.</summary>
        private static string ReadUntil(SNMPManager manager, string oid, string expected)
        {
            string value = null;
            for (int i = 0; i < 50 && value != expected; i++, System.Threading.Thread.Sleep(100))
            {
                var result = new MethodResult();
                value = manager.Read<string>(AgentIp, oid, SNMPType.OctetString, ref result);
            }
            return value;
        }

        private WCFSNMPNorthboundClient Client(BlockingCollection<string> told)
        {
            var client = new WCFSNMPNorthboundClient("SNMPNorthboundTestClient");
            client.CountersAddedEvent += counters => told.Add("added " + string.Join(",", counters.Select(c => c.FullPropertyIdentifier.Property.PropertyName)));
            client.CountersRemovedEvent += counters => told.Add("removed " + string.Join(",", counters.Select(c => c.FullPropertyIdentifier.Property.PropertyName)));
            client.Ping(Guid.NewGuid(), out MethodResult ping);
            Assert.True(ping.Success, ping.ToString());
            client.Subscribe(NotificationProfile.AllChanges, new Cookie(), out MethodResult subscribed);
            Assert.True(subscribed.Success, subscribed.ToString());
            return client;
        }

        [Fact]
        public void ManagerReadsTheNodesAndAlarmsOfTheHostedNorthbound()
        {
            ulong alarmId = hosted.Raise(21);
            using (SNMPManager manager = Manager())
            {
                Assert.Equal("3.21", ReadUntil(manager, Oid("xtranAlarmCode", "1." + alarmId), "3.21"));
                var result = new MethodResult();
                Assert.Contains("Management System for", manager.Read<string>(AgentIp, Oid("sysName"), SNMPType.OctetString, ref result));
                Assert.Equal(new[] { "Node A" }, manager.ReadColumnTableRows<string>(AgentIp, Column("xtranDeviceName"), SNMPType.OctetString, ref result));
                Assert.Equal(2, manager.Read<int>(AgentIp, Oid("xtranDeviceLineState", "7"), SNMPType.Integer, ref result));
                Assert.Equal(3, manager.Read<int>(AgentIp, Oid("xtranDeviceOperationalState", "7"), SNMPType.Integer, ref result));
                Assert.Contains("NODE://Node A/", manager.ReadColumnTableRows<string>(AgentIp, Column("xtranAlarmSourceAddressName"), SNMPType.OctetString, ref result));
                Assert.True(result.Success, result.ToString());
            }
        }

        private static string Column(string column) => HostedNorthbound.Mib[column].Oid;

        [Fact]
        public void RaisedAlarmReachesTheManagersAsATrap()
        {
            ulong alarmId = hosted.Raise(22);
            Assert.Equal("3.22", hosted.Trap("xtranAlarmRaised", Oid("xtranAlarmCode", "1." + alarmId)));
        }

        /// <summary>Only version 2c requests of its community are answered, and its MIB objects are read-only.</summary>
        [Fact]
        public void AgentRefusesWritesToItsObjectsAndRequestsOfOtherCommunitiesOrVersions()
        {
            using (SNMPManager manager = Manager())
            {
                var refused = new MethodResult();
                manager.Write(AgentIp, Oid("xtranAddonStateInfo"), "changed", SNMPType.OctetString, ref refused);
                Assert.True(refused.Contains(ErrorCode.ErrorDomain.SnmpServer, (int)SNMPErrorCode.dartErrorCode), refused.ToString());
            }
            using (var dart = new Manager())
            {
                var socket = new SnmpSocket(dart) { ReceiveTimeout = 2000 };
                foreach (var request in new[] { new GetMessage { Community = "private" }, new GetMessage { Version = SnmpVersion.Ver1 } })
                {
                    request.Variables.Add(new Variable(Oid("xtranAddonStateInfo")));
                    Assert.Equal(ErrorStatus.AuthorizationError, socket.GetResponse(request, AgentIp, 161).ErrorStatus);
                }
                var get = new GetMessage();
                get.Variables.Add(new Variable(Oid("xtranAddonStateInfo")));
                Assert.Equal("", socket.GetResponse(get, AgentIp, 161).Variables[0].Value.ToString());
            }
        }

        [Fact]
        public void CountersAddedAndRemovedThroughTheServiceAreReadAndToldToSubscribers()
        {
            var told = new BlockingCollection<string>();
            using (WCFSNMPNorthboundClient client = Client(told))
            using (SNMPManager manager = Manager())
            {
                var counter = new CounterData(new FullPropertyIdentifier(Address.CreateNodeAddress("Node A"), "Temperature"), "fan inlet");
                client.AddCounters(new List<CounterData> { counter }, new Cookie(), out MethodResult added);
                Assert.True(added.Success, added.ToString());
                Assert.True(told.TryTake(out string addedNote, 5000) && addedNote == "added Temperature", "subscriber not told");
                CounterData listed = client.GetAllCounters(new Cookie(), out MethodResult listedResult).Single();
                string row = listed.DatabaseId.ToString();
                Assert.Equal("fan inlet", listed.ExtraData);
                // The first request after a change reads the counters from their element manager.
                Assert.Equal("42", ReadUntil(manager, Oid("xtranPerformanceCurrentValue", row), "42"));

                client.RemoveCounters(new List<CounterData> { listed }, new Cookie(), out MethodResult removed);
                Assert.True(removed.Success, removed.ToString());
                Assert.True(told.TryTake(out string removedNote, 5000) && removedNote == "removed Temperature", "subscriber not told");
                Assert.Empty(client.GetAllCounters(new Cookie(), out listedResult));
                var gone = new MethodResult();
                Assert.Null(manager.Read<string>(AgentIp, Oid("xtranPerformanceDescription", row), SNMPType.OctetString, ref gone));
                using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
                {
                    Assert.False(context.Belrobex_Northbound_Counters.Any(c => c.Northbound_Counter_Id == listed.DatabaseId));
                }
            }
        }

        [Fact]
        public void CounterOfAnElementOutsideTheModelIsRefused()
        {
            using (WCFSNMPNorthboundClient client = Client(new BlockingCollection<string>()))
            {
                var counter = new CounterData(new FullPropertyIdentifier(Address.CreateNodeAddress("Node Z"), "Temperature"), "no such node");
                client.AddCounters(new List<CounterData> { counter }, new Cookie(), out MethodResult added);
                Assert.True(added.Contains(ErrorCode.ErrorDomain.Common, (int)CommonErrorCode.elementNotFoundByName), added.ToString());
                Assert.Empty(client.GetAllCounters(new Cookie(), out MethodResult listed));
            }
        }

        [Fact]
        public void CheckingTheConnectionsSendsTheHeartbeatTrap()
        {
            using (WCFSNMPNorthboundClient client = Client(new BlockingCollection<string>()))
            {
                client.CheckWCFConnections(out MethodResult checkedResult);
                Assert.True(checkedResult.Success, checkedResult.ToString());
                Assert.NotNull(hosted.Trap("xtranHeartbeat", "1.3.6.1.4.1.31850"));
            }
        }

        /// <summary>A check that finds the inventory manager unreachable fails, but keeps the alarms of the reachable alarm server.</summary>
        [Fact]
        public void UnreachableInventoryManagerLeavesTheAlarmsOfTheReachableAlarmServer()
        {
            ulong alarmId = hosted.Raise(24);
            using (SNMPManager manager = Manager())
            {
                Assert.Equal("3.24", ReadUntil(manager, Oid("xtranAlarmCode", "1." + alarmId), "3.24"));
                var unreachable = new Answering<IWCFInventoryManager>(Answering<IWCFInventoryManager>.Empty)
                {
                    Results = call => new MethodResult(new List<ErrorCode> { new WCFMethodResult(WCFErrorCode.generalWCFException) })
                };
                IoContainer.Container.RegisterInstance(unreachable.Client);
                try
                {
                    hosted.Northbound.CheckWCFConnections(out MethodResult checkedResult);
                    Assert.False(checkedResult.Success);
                    var result = new MethodResult();
                    Assert.Equal("3.24", manager.Read<string>(AgentIp, Oid("xtranAlarmCode", "1." + alarmId), SNMPType.OctetString, ref result));
                }
                finally
                {
                    IoContainer.Container.RegisterInstance(new Answering<IWCFInventoryManager>(Answering<IWCFInventoryManager>.Empty).Client);
                    hosted.Northbound.CheckWCFConnections(out MethodResult restored);
                }
            }
        }

        /// <summary>An alarm acknowledged and cleared is deleted: its row goes, the count drops and a trap tells.</summary>
        [Fact]
        public void DeletedAlarmLeavesTheAlarmTable()
        {
            ulong alarmId = hosted.Raise(23);
            using (SNMPManager manager = Manager())
            {
                Assert.Equal("3.23", ReadUntil(manager, Oid("xtranAlarmCode", "1." + alarmId), "3.23"));
                var result = new MethodResult();
                uint count = manager.Read<uint>(AgentIp, Oid("xtranAlarmNumber"), SNMPType.Gauge, ref result);

                hosted.Raiser.AcknowledgeAlarms(new[] { alarmId }, new Cookie(), out result);
                hosted.Raiser.ClearAlarms(new[] { alarmId }, new Cookie(), out result);
                Assert.Equal(alarmId.ToString(), hosted.Trap("xtranAlarmDeleted", Oid("xtranAlarmId", "1." + alarmId)));
                Assert.Null(ReadUntil(manager, Oid("xtranAlarmCode", "1." + alarmId), null));
                // The count is updated just after the row goes.
                uint left = count;
                for (int i = 0; i < 50 && left != count - 1; i++, System.Threading.Thread.Sleep(100))
                {
                    left = manager.Read<uint>(AgentIp, Oid("xtranAlarmNumber"), SNMPType.Gauge, ref result);
                }
                Assert.Equal(count - 1, left);
            }
        }
    }
}
