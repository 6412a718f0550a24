using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.ReportServer;
using BELROBEX.Tests.NetworkConfigurator;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;
using static BELROBEX.Tests.ReportServer.InventoryReportFixture;

namespace BELROBEX.Tests.ReportServer
{
    /// <summary>The card and the optical port types the inventory reports read.</summary>
    public class InventoryReportTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorCard:
                    return new Dictionary<string, Type> { { "TestCard", typeof(TestCard) } };
                case TypeDestination.NetworkConfiguratorPort:
                    return new Dictionary<string, Type> { { "4-GO-LW Port", typeof(BELROBEX.GenericDevice.NetworkConfigurator.MonitoredPort) }, { "1-10G-LW Port", typeof(BELROBEX.GenericDevice.NetworkConfigurator.MonitoredPort) } };
                default:
                    return new Dictionary<string, Type>();
            }
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>>();
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>
    /// An inventory manager that answers the measured values of <see cref="Measured"/> by element
    /// (GetBothPropertyValues, the one call the software report makes).
    /// </summary>
    public class MeasuredInventory : RealProxy
    {
        public readonly ConcurrentDictionary<Address, List<PropertyData>> Measured = new ConcurrentDictionary<Address, List<PropertyData>>();

        public MeasuredInventory() : base(typeof(IWCFInventoryManager))
        {
        }

        public IWCFInventoryManager Client => (IWCFInventoryManager)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var args = call.Args.ToArray();
            List<PropertyData> measured;
            args[3] = new List<PropertyData>();
            args[4] = Measured.TryGetValue((Address)args[0], out measured) ? measured : null;
            args[6] = new MethodResult();
            return new ReturnMessage(null, args, args.Length, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// The report server hosted beside the network configurator, whose two test switches NE1 and
    /// NE2 each hold a card IFM-1 with an SFP port P1 and an XFP port P2. The scripting context
    /// reads the configurator, the log and database servers, and an element manager that answers
    /// the measured values of <see cref="Measured"/>. NE1 has its row in the configuration
    /// database, as the report links need.
    /// </summary>
    public class InventoryReportFixture : NetworkConfiguratorFixture, IDisposable
    {
        public readonly ReportServerDll Server;
        public readonly WCFReportServerClient ReportClient;
        public readonly WCFLogServerClient LogClient;
        public readonly ConcurrentDictionary<string, string> Measured = new ConcurrentDictionary<string, string>();
        public readonly MeasuredInventory Inventory = new MeasuredInventory();
        private readonly ServiceHost host;
        private readonly ServiceHost logHost;
        private readonly ServiceHost databaseHost;
        private readonly int nodeRow;

        public static Address Card(int node) => Address.CreateAddress(Node(node), node * 100 + 1, "IFM-1", 1, AddressType.CardAddress);
        public static Address CardPort(int node, int port) => Address.CreateAddress(Card(node), node * 100 + 10 + port, "P" + port, port, AddressType.PortAddress);

        public InventoryReportFixture()
        {
            // As ReportServerFixture, on top of the configurator's bindings.
            new BELROBEX.LogServer.DefaultBindings().LoadBindings();
            logHost = ServiceHostHelper.Create(BELROBEX.Tests.LogServer.LogServerTests.NewLogServer());
            logHost.Open();
            databaseHost = ServiceHostHelper.Create(new BELROBEX.DatabaseServer.DatabaseServer());
            databaseHost.Open();
            LogClient = new WCFLogServerClient("LogServerTestClient");
            LogClient.Ping(Guid.NewGuid(), out MethodResult logPinged);
            IoContainer.Container.OverrideRegistrations = true;
            new BELROBEX.ReportServer.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = false;
            TXCare_Script.IScriptingContext context = TXCare_Script.PythonTXCare.Context;
            context.Cookie = Cookie;
            context.WcfLogClient = LogClient;
            var databaseClient = new WCFDatabaseServerClient("WCFDatabaseServerClientConfig");
            databaseClient.Ping(Guid.NewGuid(), out MethodResult databasePinged);
            context.WcfDatabaseServerClient = databaseClient;
            context.WcfSecurityServiceClient = new WCFUserManagementClient("UserManagerTestClient");
            context.WcfNetworkConfiguratorClient = Client;
            context.WcfInventoryManagerClient = Inventory.Client;
            context.ElementManagerDictionary["EM1"] = new Answering<IWCFElementManager>(call =>
            {
                string value;
                return call.MethodName == "GetPropertyValueAsString"
                    && Measured.TryGetValue(call.Args[0] + " " + ((PropertyIdentifier)call.Args[1]).PropertyName, out value) ? value : null;
            }).Client;

            var result = new MethodResult();
            nodeRow = IoContainer.Container.GetInstanceOf<IConfigDbAccess>().InsertNetworkElement(-1,
                new Belrobex_Networkelement { NetworkElement_XtranId = 1, NetworkElement_Number = 1, NetworkElement_Name = "NE1" }, "TestSwitch", ref result);

            Server = new ReportServerDll();
            host = ServiceHostHelper.Create(Server);
            host.Open();
            ReportClient = new WCFReportServerClient("ReportServerTestClient");
            ReportClient.Ping(Guid.NewGuid(), out MethodResult pinged);
        }

        protected override NetworkElementData SwitchWithPorts(int id, string nodeType, string portType)
        {
            var node = new NetworkElementData(Node(id), nodeType);
            var card = new NetworkElementData(Card(id), "TestCard");
            MethodResult result = new MethodResult();
            card.AddChild(new NetworkElementData(CardPort(id, 1), "4-GO-LW Port"), ref result);
            card.AddChild(new NetworkElementData(CardPort(id, 2), "1-10G-LW Port"), ref result);
            node.AddChild(card, ref result);
            return node;
        }

        /// <summary>
        /// Creates the report through the service, runs it and answers the lines of its CSV file;
        /// the report and its file are deleted again.
        /// </summary>
        public string[] CreateAndRun(BELROBEX.ReportServer.ReportType report) => ReportServerFixture.CreateAndRun(ReportClient, Cookie, report);

        public new void Dispose()
        {
            var result = new MethodResult();
            IoContainer.Container.GetInstanceOf<IConfigDbAccess>().DeleteNetworkElement(-1, nodeRow, ref result);
            ReportClient.Dispose();
            host.Close();
            LogClient.Dispose();
            logHost.Close();
            databaseHost.Close();
            TXCare_Script.PythonTXCare.Context = null;
            base.Dispose();
        }
    }

    /// <summary>
    /// The inventory reports through the report server's service, as the report wizard creates
    /// them, gathered from the hosted configurator's elements and the element manager's values.
    /// </summary>
    [Collection("Database")]
    public class InventoryReportTests : IClassFixture<InventoryReportFixture>
    {
        private readonly InventoryReportFixture rs;

        public InventoryReportTests(InventoryReportFixture rs)
        {
            this.rs = rs;
        }

        /// <summary>
        /// The node selected on the wizard's node page: its chassis row with its states, its card
        /// and the card's ports with their alarm states.
        /// </summary>
        [Fact]
        public void AHardwareInventoryListsTheNodeItsCardsAndPortsWithTheirStates()
        {
            rs.Measured[Node(1) + " ConnectionState"] = "Connected";
            rs.Measured[Node(1) + " AlarmStateProperty"] = "Major";
            rs.Measured[CardPort(1, 1) + " AlarmStateProperty"] = "Cleared";

            string[] lines = rs.CreateAndRun(new ReportTypeHardwareInventory { ReportName = "HW of NE1", NodeAddressList = new List<Address> { Node(1) } });

            Assert.Contains(lines, l => l.Contains("NE1") && l.Contains("Connected") && l.Contains("Major") && l.Contains("xtran_tests"));
            Assert.Contains(lines, l => l.Contains("IFM-1") && l.Contains("TestCard"));
            Assert.Contains(lines, l => l.Contains(CardPort(1, 1).ToString()) && l.Contains("Cleared"));
            Assert.DoesNotContain(lines, l => l.Contains("NE2"));
        }

        /// <summary>
        /// The optical ports of the selected nodes, two levels below the node, of the transceiver
        /// types chosen on the wizard's page (kept as the report's sub type): an SFP port with a
        /// transceiver is listed with its readings; the XFP port is not, XFP not being chosen.
        /// </summary>
        [Fact]
        public void AFiberOpticsReportListsThePortsOfTheChosenTransceiverTypes()
        {
            rs.Measured[CardPort(1, 1) + " GolwSfpRange"] = "1000BASE-LX";
            rs.Measured[CardPort(1, 1) + " GolwSfpWaveLength"] = "1310";
            rs.Measured[CardPort(1, 1) + " GolwSfpRxPower"] = "-7.5";
            rs.Measured[CardPort(1, 2) + " Glan10XfpRange"] = "10GBASE-LR";

            var report = new ReportTypeFiberOpticsReport { ReportName = "Optics of NE1", AddressList = new List<Address> { Node(1) } };
            report.SfpTypeList.Add(SFPTypeName.SFP.ToString());
            string[] lines = rs.CreateAndRun(report);

            string row = Assert.Single(lines, l => l.Contains("PORT://"));
            Assert.Contains(CardPort(1, 1).ToString(), row);
            Assert.Contains("1000BASE-LX", row);
            Assert.Contains("1310", row);
            Assert.Contains("-7.5", row);
        }

        /// <summary>
        /// The versions of the selected node's interface cards, as the inventory manager measures
        /// them; the upgrade status is named by its state.
        /// </summary>
        [Fact]
        public void ASoftwareReportListsTheVersionsOfTheNodesCards()
        {
            rs.Inventory.Measured[Card(1)] = new List<PropertyData>
            {
                new GenericPropertyData<string>("4.2.1") { PropertyName = "IfcCurrentVersion" },
                new GenericPropertyData<string>("1") { PropertyName = "IfcUpgradeStatus" },
                new GenericPropertyData<string>("4.1.0") { PropertyName = "IfcSpareVersion" },
                new GenericPropertyData<uint>(3) { PropertyName = "IfcMgrHwEdition" },
                new GenericPropertyData<string>("2.0") { PropertyName = "IfcMgrBootLoaderVersion" },
                new GenericPropertyData<string>("7") { PropertyName = "IfcMgrVoltageMonitorSettingsVersion" },
            };

            string[] lines = rs.CreateAndRun(new ReportTypeSoftwareReport { ReportName = "Software of NE1", NodeAddressList = new List<Address> { Node(1) } });

            Assert.Contains(lines, l => l.Contains("TestSwitch") && l.Contains("NE1"));
            string card = Assert.Single(lines, l => l.Contains("IFM-1"));
            Assert.Contains("4.2.1", card);
            Assert.Contains("Upgradable", card);
            Assert.Contains("4.1.0", card);
        }

        /// <summary>
        /// The SyncE settings the configurator's SyncE wizard answers: the network's row, with no
        /// clock rows on switches without SyncE.
        /// </summary>
        [Fact]
        public void ASyncEReportListsTheNetworksSyncESettings()
        {
            string[] lines = rs.CreateAndRun(new ReportTypeSyncEReport { ReportName = "SyncE" });

            Assert.Equal("SynceEnabled", lines[0].Split(',')[0]);
            Assert.Equal(2, lines.Length);
        }

        /// <summary>
        /// The timed event report keeps the events of its time frame (ReportEventReportTypeTimeLimit
        /// minutes back): an event of two days ago is left out.
        /// </summary>
        [Fact]
        public void ATimedEventReportKeepsTheEventsOfItsTimeFrame()
        {
            MethodResult result;
            string node = "Timed-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            rs.LogClient.AddLogEvent(Guid.Empty, new WCFLogEvent(Address.CreateNodeAddress(node), LogEventCode.testLogEvent, "recent"), rs.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            var old = new WCFLogEvent(Address.CreateNodeAddress(node), LogEventCode.testLogEvent, "old") { TimeStamp = DateTime.Now.AddDays(-2) };
            rs.LogClient.AddLogEvent(Guid.Empty, old, rs.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            string[] lines = rs.CreateAndRun(new ReportTypeTimedEventReport { ReportName = "Timed events of " + node });

            Assert.Single(lines, l => l.Contains("NODE://" + node));
        }
    }
}
