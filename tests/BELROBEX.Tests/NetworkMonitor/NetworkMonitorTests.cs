using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.ElementProxy.DefaultElementManager;
using BELROBEX.IocContainer;
using BELROBEX.LmDm;
using BELROBEX.NetworkMonitor;
using BELROBEX.Tests.NetworkConfigurator;
using Xunit;

namespace BELROBEX.Tests.NetworkMonitor
{
    /// <summary>
    /// An element manager holding one node with two ports, as the element manager would report a
    /// node it manages (the element manager's own node class and the test node's elements are not in
    /// the sources). Its Ping answers without calling back; the node's answers reach the monitor as
    /// measured property changes through the callback channel the monitor pinged with.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TestNodeElementManager : DefaultElementManager
    {
        public static readonly Address Root = new NetworkElement().GetElementAddress();
        public static readonly Address Node = Address.CreateAddress(Root, 5, "N5", 5, AddressType.NodeAddress);
        public static readonly Address Port1 = Address.CreateAddress(Node, 1, "P1", 1, AddressType.PortAddress);
        public static readonly Address Port2 = Address.CreateAddress(Node, 2, "P2", 2, AddressType.PortAddress);

        private IWCFElementManagerCallback monitor;

        public override void Ping(Guid guid, out MethodResult result)
        {
            monitor = OperationContext.Current.GetCallbackChannel<IWCFElementManagerCallback>();
            result = MethodResult.OK;
        }

        public override void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
        }

        public override List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var node = new NetworkElementData(Node, "TestNode");
            node.AddChild(new NetworkElementData(Port1, "TestPort"), ref result);
            node.AddChild(new NetworkElementData(Port2, "TestPort"), ref result);
            return new List<NetworkElementData> { node };
        }

        public override void Dispose()
        {
        }

        /// <summary>The node reports a new value of one of its state properties.</summary>
        public void Report(Address address, string property, int value)
        {
            monitor.MeasuredPropertyChange(address, new GenericPropertyData<int> { PropertyId = new PropertyIdentifier(property), Value = value });
        }
    }

    /// <summary>
    /// The test node's device type and its port type, registered for the element manager as a
    /// device's types are (027's generic device classes): the monitor takes them from there.
    /// </summary>
    public class TestNodeTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.ElementManagerNode:
                    return new Dictionary<string, Type> { { "TestNode", typeof(BELROBEX.GenericDevice.ElementManager.GenericDevice) } };
                case TypeDestination.ElementManagerPort:
                    return new Dictionary<string, Type> { { "TestPort", typeof(BELROBEX.GenericDevice.ElementManager.MonitoredPort) } };
                default:
                    return new Dictionary<string, Type>();
            }
        }
    }

    /// <summary>
    /// The network monitor (056) as its program runs it: its element managers found in the
    /// configuration database, its device types from the registered types, hosted behind its WCF service. Its node list comes from the
    /// inventory manager (here an answering stand-in: no program of the sources hosts the inventory
    /// manager), the node's children from the element manager.
    /// </summary>
    public class MonitorFixture : IDisposable
    {
        public readonly TestNodeElementManager ElementManager = new TestNodeElementManager();
        public readonly BELROBEX.NetworkMonitor.NetworkMonitor Monitor;
        public readonly WCFNetworkMonitorClient Client;
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();

        public MonitorFixture()
        {
            // The configuration database is the collection's (DatabaseFixture); the component types may be there already.
            var database = new ConfigDbAccess();
            foreach (var type in new[] { ComponentType.NM, ComponentType.EM })
            {
                var typeResult = new MethodResult();
                database.InsertBelrobexComponentType(-1, new Belrobex_Component_Type { Component_ShortName = type.ToString(), Component_Descr = type.ToString(), Component_Exec = "", Component_Contract = "" }, ref typeResult);
            }
            var result = new MethodResult();
            int monitorId = database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "NM-test", Comp_WCF_ClientEndPointName = "NmTestClient" }, ComponentType.NM, ref result);
            int elementManagerId = database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "EM-test", Comp_WCF_ClientEndPointName = "NmTestElementManager" }, ComponentType.EM, ref result);
            Assert.True(result.Success, result.ToString());

            IoContainer.Container.OverrideRegistrations = true;
            new BELROBEX.NetworkMonitor.DefaultBindings().LoadBindings();
            IoContainer.Container.RegisterInstance<IWCFAlarmServer>(new Answering<IWCFAlarmServer>().Client);

            Host(ElementManager, typeof(IWCFElementManager), "net.tcp://127.0.0.1:18730/EM");

            var inventoryManager = new Answering<IWCFInventoryManager>(call =>
            {
                if (call.MethodName == "GetNetworkElement")
                {
                    var root = new NetworkElementData((Address)call.Args[0]);
                    var addResult = MethodResult.OK;
                    root.AddChild(new NetworkElementData(TestNodeElementManager.Node, "TestNode"), ref addResult);
                    return root;
                }
                if (call.MethodName == "GetElementManagerNodeAssignment")
                    return new Dictionary<int, List<Address>> { { elementManagerId, new List<Address> { TestNodeElementManager.Node } } };
                return null;
            });

            Monitor = new BELROBEX.NetworkMonitor.NetworkMonitor(new NetworkMonitorStartupParameters
            {
                Id = monitorId,
                LogServer = new Answering<IWCFLogServer>().Client,
                AlarmServer = new Answering<IWCFAlarmServer>().Client,
                InventoryManager = inventoryManager.Client,
            });
            // The program resolves the monitor from the container, where its measurements find it.
            IoContainer.Container.RegisterInstance<INetworkMonitor>(Monitor);
            Host(Monitor, typeof(IWCFNetworkMonitor), "net.tcp://127.0.0.1:18731/NM");
            // A client connects with a Ping (answered through the callback channel). Until the network
            // configurator has told the monitor it started (as MIMENIX does), the monitor refuses it.
            Client = new WCFNetworkMonitorClient("NmTestClient");
            Client.Ping(Guid.NewGuid(), out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.networkMonitorNotFullyDeserialized), result.ToString());
            Client.NetworkConfiguratorStarted(new Cookie { IsAdmin = true, IsTrusted = true }, out result);
            Client.Ping(Guid.NewGuid(), out result);
            Assert.True(result.Success, result.ToString());
        }

        private void Host(object service, Type contract, string address)
        {
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            hosts.Add(host);
        }

        public void Dispose()
        {
            foreach (var host in hosts) host.Abort();
            // The scheduler and the configurator wait for every network monitor of the database: its components go.
            using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
            {
                context.Belrobex_Components.DeleteAllOnSubmit(context.Belrobex_Components.Where(c => c.Comp_Name == "NM-test" || c.Comp_Name == "EM-test").ToList());
                context.SubmitChanges();
            }
        }
    }

    [Collection("Database")]
    public partial class NetworkMonitorTests : IClassFixture<MonitorFixture>
    {
        private readonly MonitorFixture fixture;

        public NetworkMonitorTests(MonitorFixture fixture)
        {
            this.fixture = fixture;
        }

        private AlarmSeverity StateOf(Address address)
        {
            MethodResult result;
            var severity = fixture.Client.GetState(address, new Cookie(), out result);
            Assert.True(result.Success, result.ToString());
            return severity;
        }

        private void AwaitState(Address address, AlarmSeverity expected)
        {
            Assert.True(SpinWait.SpinUntil(() => StateOf(address) == expected, 5000), $"{address} stayed {StateOf(address)}, expected {expected}");
        }

        [Fact]
        public void TheMonitorReportsANodesStateAfterTheNodeAnswers()
        {
            var node = TestNodeElementManager.Node;
            fixture.ElementManager.Report(node, nameof(AlarmStateProperty), (int)AlarmStateProperty.Values.OutOfServiceMajor);
            AwaitState(node, AlarmSeverity.Major);

            fixture.ElementManager.Report(node, nameof(AlarmStateProperty), (int)AlarmStateProperty.Values.InService);
            AwaitState(node, AlarmSeverity.None);
        }

        /// <summary>
        /// An address of no element of the model, or of a kind the monitor does not monitor, is
        /// answered with an error and no state.
        /// </summary>
        [Fact]
        public void StateOfAnUnknownElementIsAnError()
        {
            MethodResult result;
            var unknown = Address.CreateAddress(TestNodeElementManager.Root, 9, "N9", 9, AddressType.NodeAddress);
            Assert.Equal(AlarmSeverity.None, fixture.Client.GetState(unknown, new Cookie(), out result));
            Assert.False(result.Success);

            fixture.Client.GetState(Address.CreateAddress(null, 1, "x", 1, AddressType.GenericAddress), new Cookie(), out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.Common, (int)CommonErrorCode.illegalAddress), result.ToString());
        }

        /// <summary>
        /// A link's state is the worse of its two end points' states; a link needs two ports of the
        /// model. A client subscribed to all links (as the northbound and the client are) is told of it.
        /// </summary>
        [Fact]
        public void ALinkTakesTheWorseStateOfItsEndPoints()
        {
            MethodResult result;
            var link = new LinkAddress(TestNodeElementManager.Port1, TestNodeElementManager.Port2);
            var added = new ManualResetEventSlim();
            fixture.Client.LinkAddedEvent += linkData => { if (link.Equals(linkData.LinkAddress)) added.Set(); };
            fixture.Client.Subscribe(AllLinksAddress.CreateAllLinksAddress(), NotificationProfile.AllChanges, new Cookie(), out result);
            fixture.Client.CreateLink(link, "Test Link", new Cookie(), out result);
            Assert.True(result.Success, result.ToString());
            Assert.True(added.Wait(5000), "no LinkAdded for the subscribed client");

            fixture.ElementManager.Report(TestNodeElementManager.Port2, nameof(LinkState), (int)LinkState.Values.OutOfServiceCritical);
            Assert.True(SpinWait.SpinUntil(() => (int)fixture.Client.GetLinkState(link, new Cookie(), out result).GetValue() == (int)AlarmStateProperty.Values.OutOfServiceCritical, 5000), result.ToString());
            AwaitState(TestNodeElementManager.Port2, AlarmSeverity.Critical);

            fixture.ElementManager.Report(TestNodeElementManager.Port2, nameof(LinkState), (int)LinkState.Values.InService);
            Assert.True(SpinWait.SpinUntil(() => (int)fixture.Client.GetLinkState(link, new Cookie(), out result).GetValue() == (int)AlarmStateProperty.Values.InService, 5000));

            fixture.Client.CreateLink(new LinkAddress(TestNodeElementManager.Port1, TestNodeElementManager.Node), "Test Link", new Cookie(), out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.invalidLinkAddress), result.ToString());
        }

        /// <summary>
        /// Group names must be given, at most 50 characters and unique; a group follows its node's
        /// connection state.
        /// </summary>
        [Fact]
        public void GroupNamesAreCheckedAndAGroupFollowsItsNode()
        {
            MethodResult result;
            fixture.Client.CreateGroup(" ", null, new List<Address>(), new Cookie(), out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.groupNameInvalid), result.ToString());
            fixture.Client.CreateGroup(new string('g', 51), null, new List<Address>(), new Cookie(), out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.groupNameTooLong), result.ToString());

            fixture.Client.CreateGroup("Site A", null, new List<Address> { TestNodeElementManager.Node }, new Cookie(), out result);
            Assert.True(result.Success, result.ToString());
            fixture.Client.CreateGroup("site a", null, new List<Address>(), new Cookie(), out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.groupNameAlreadyExists), result.ToString());

            fixture.ElementManager.Report(TestNodeElementManager.Node, nameof(ConnectionState), (int)ConnectionState.Values.Unreachable);
            Assert.True(SpinWait.SpinUntil(() => (int)fixture.Client.GetGroup("Site A", new Cookie(), out result).ConnectionState.GetValue() == (int)ConnectionState.Values.Unreachable, 5000), result.ToString());
        }

        /// <summary>
        /// A group takes the worst state of its members: a member with alarms outweighs one with
        /// warnings or acknowledged alarms.
        /// </summary>
        [Fact]
        public void AGroupTakesTheAlarmsOfAMember()
        {
            var group = new Group(null, "Site C");
            var result = MethodResult.OK;
            foreach (var state in new[] { AlarmStateProperty.Values.Warnings, AlarmStateProperty.Values.Alarms, AlarmStateProperty.Values.AcknowledgedAlarms })
            {
                var node = new BELROBEX.NetworkMonitor.Node(new NetworkElementData(Address.CreateAddress(TestNodeElementManager.Root, 60 + (int)state, "G" + state, 60 + (int)state, AddressType.NodeAddress), "TestNode"), null);
                node.OnPropertyChanged(node.ElementAddress, new GenericPropertyData<int> { PropertyId = new PropertyIdentifier(nameof(AlarmStateProperty)), Value = (int)state }, Selection.Measured);
                Assert.True(group.AddElement(node, ref result), result.ToString());
            }
            Assert.Equal(AlarmStateProperty.Values.Alarms, group.GetAlarmState());
        }

        /// <summary>
        /// A virtual LAN that the configurator makes is a service the monitor follows, though its monitoring
        /// data is a virtual LAN's (VirtualLanMonitoringData), no service's. A restarted configurator hands
        /// it over again: the monitor keeps following it.
        /// </summary>
        [Fact]
        public void TheMonitorFollowsAVirtualLan()
        {
            var vlan = new BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler
            {
                ServiceType = BELROBEX.WizardVirtualLan.VirtualLan.VirtualLanServiceType,
                CreatedService = Address.CreateServiceAddress(31, "Yard", AddressSubtypes.VLAN),
            };
            MethodResult result;
            fixture.Client.AddService(vlan.WizardData, new VirtualLanMonitoringData(), new Cookie { IsAdmin = true, IsTrusted = true }, out result);
            Assert.True(result.Success, result.ToString());
            StateOf(vlan.CreatedService);

            fixture.Client.AddServices(new List<WCFWizardData> { vlan.WizardData }, new List<MonitoringData> { new VirtualLanMonitoringData() }, new Cookie { IsAdmin = true, IsTrusted = true }, out result);
            Assert.True(result.Success, result.ToString());
            StateOf(vlan.CreatedService);
        }

        /// <summary>
        /// A service whose connection for hitless switching is also among its selected connections is
        /// followed, with that connection attached once.
        /// </summary>
        [Fact]
        public void AServiceTakesItsHitlessSwitchingConnectionOnce()
        {
            var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
            var tunnelAddress = Address.CreateExternalLanAddress(AddressSubtypes.TUNNEL, 41);
            var tunnel = new BELROBEX.NetworkConfigurator.ServiceWizard.ConnectionWizardDataHandler(new BELROBEX.NetworkConfigurator.ConnectionWizardData(typeof(BELROBEX.WizardConnection.ConnectionWizard).Name))
            {
                XTRANConnection = tunnelAddress,
                XTRANConnectionInfo = new BELROBEX.NetworkConfigurator.ServiceWizard.DAO.ConnectionInfo
                {
                    ConnPorts = new List<Address> { TestNodeElementManager.Port1 },
                    ConnLinks = new List<LinkAddress>(),
                    LSPs = new List<BELROBEX.NetworkConfigurator.ServiceWizard.DAO.LSPInfo>(),
                },
            };
            MethodResult result;
            fixture.Client.AddConnection(tunnel.WizardData, null, cookie, out result);
            Assert.True(result.Success, result.ToString());

            var vlan = new BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler
            {
                ServiceType = BELROBEX.WizardVirtualLan.VirtualLan.VirtualLanServiceType,
                CreatedService = Address.CreateServiceAddress(32, "Quay", AddressSubtypes.VLAN),
            };
            vlan.AddSelectedConnection(tunnelAddress);
            vlan.UsedConnectionForHitlessSwitching = tunnelAddress;
            fixture.Client.AddService(vlan.WizardData, new VirtualLanMonitoringData(), cookie, out result);
            Assert.True(result.Success, result.ToString());
            StateOf(vlan.CreatedService);
        }

        /// <summary>
        /// A monitor with no log server configured checks its other connections, and finds them good.
        /// </summary>
        [Fact]
        public void ChecksItsConnectionsWithNoLogServerConfigured()
        {
            var monitor = new BELROBEX.NetworkMonitor.NetworkMonitor(new NetworkMonitorStartupParameters
            {
                AlarmServer = new Answering<IWCFAlarmServer>().Client,
                InventoryManager = new Answering<IWCFInventoryManager>(call => call.MethodName == "GetNetworkElement" ? new NetworkElementData((Address)call.Args[0]) : Answering<IWCFInventoryManager>.Empty(call)).Client,
                ElementManagers = new Dictionary<int, IWCFElementManager>(),
            });
            MethodResult result;
            monitor.CheckWCFConnections(out result);
            Assert.True(result.Success, result.ToString());
        }

        /// <summary>
        /// A delay measurement (048) names each value out of its range (both bounds included) in its
        /// own error, all at once.
        /// </summary>
        [Fact]
        public void RefusesADelayMeasurementWithValuesOutOfRange()
        {
            var node = TestNodeElementManager.Node;
            var parameters = new DmParameters { ServiceAddress = Address.CreateServiceAddress("Assured", AddressSubtypes.VLAN), SourceNode = node, DestinationNode = node, Interval = 11, MaximumTime = 4, NumberOfMessages = 2 };
            parameters.Summary.Type = typeof(DmMeasurement).Name;
            MethodResult result;
            fixture.Client.CreateMeasurement("Delay A-B", parameters, new Cookie { IsAdmin = true, IsTrusted = true }, out result);
            Assert.False(result.Success);
            Assert.Equal(new[] { "Interval", "Number of messages" }, result.Errors.Select(e => e.Parameters[0]));
        }
    }
}
