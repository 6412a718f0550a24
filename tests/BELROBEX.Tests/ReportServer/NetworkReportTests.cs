using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using NetworkElementData = BELROBEX.Common.Model.NetworkElementData;
using INetworkElement = BELROBEX.Common.Model.INetworkElement;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.ReportServer;
using BELROBEX.Tests.NetworkConfigurator;
using TXCare_Script;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;
using Step = BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep;

namespace BELROBEX.Tests.ReportServer
{
    /// <summary>An interface card of the test switches.</summary>
    public class TestCard : Card
    {
        public TestCard(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }
    }

    /// <summary>An Ethernet port of a test card, linked by a WAN link.</summary>
    public class TestWanPort : TestEthernetPort
    {
        public TestWanPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }
    }

    public class TestWanLink : WanLink
    {
        public TestWanLink(IFrontPort from, IFrontPort to) : base(from, to)
        {
        }

        public override string LinkType { get { return "TestWanLink"; } }
    }

    public class TestCardTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorCard:
                    return new Dictionary<string, Type> { { "TestCard", typeof(TestCard) } };
                case TypeDestination.NetworkConfiguratorPort:
                    return new Dictionary<string, Type> { { "TestWanPort", typeof(TestWanPort) } };
                case TypeDestination.NetworkConfiguratorLink:
                    return new Dictionary<string, Type> { { "TestWanLink", typeof(TestWanLink) } };
                default:
                    return new Dictionary<string, Type>();
            }
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestWanPort", new List<string> { "TestWanLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>
    /// The report server hosted beside the network configurator, its scripting context on the
    /// configurator's client, as TXCare-ReportServer's context reads the configurator it connects
    /// to. The test network's switches carry their two Ethernet ports on a card, each element with
    /// its database row (reports are stored with links to them); the configurator holds an Ethernet
    /// service over P1 of both, a WAN link between their P2 and a tunnel over that link.
    /// </summary>
    public class NetworkReportFixture : NetworkConfiguratorFixture, IDisposable
    {
        public readonly ReportServerDll Server;
        public readonly WCFReportServerClient ReportClient;
        public readonly Address Service;
        public readonly LinkAddress Link = new LinkAddress(CardPort(1, 2), CardPort(2, 2));
        public readonly Address Tunnel;
        private readonly ServiceHost reportHost;
        private readonly ServiceHost databaseHost;
        private readonly Dictionary<string, int> rows = new Dictionary<string, int>();

        public NetworkReportFixture() : base("TestSwitch", "TestWanPort")
        {
            new EthernetService.NetworkConfigurator.DefaultBindings().LoadBindings();
            // The report server's bindings over the configurator's, as in TXCare-ReportServer; the
            // configurator keeps its settings (its defaults are set on its own instance).
            var settings = IoContainer.Container.GetInstanceOf<BELROBEX.Common.AppSettings.IAppSettings>();
            IoContainer.Container.OverrideRegistrations = true;
            new BELROBEX.ReportServer.DefaultBindings().LoadBindings();
            IoContainer.Container.RegisterInstance(settings);
            IoContainer.Container.OverrideRegistrations = false;
            // The database server the report objects read the database's name and version from.
            databaseHost = ServiceHostHelper.Create(new BELROBEX.DatabaseServer.DatabaseServer());
            databaseHost.Open();
            var context = new ScriptingContext();
            MethodResult result;
            context.StartScript((bool?)null, out result);
            context.WcfNetworkConfiguratorClient = Client;
            context.WcfSecurityServiceClient = new Answering<IWCFUserManagement>().Client;
            context.WcfDatabaseServerClient = new WCFDatabaseServerClient("WCFDatabaseServerClientConfig");
            context.WcfNetworkMonitorClient = NetworkMonitor().Client;
            context.ElementManagerDictionary.Add("EM1", ElementManager.Client);
            context.Cookie = Cookie;
            PythonTXCare.Context = context;
            Server = new ReportServerDll();
            reportHost = ServiceHostHelper.Create(Server);
            reportHost.Open();
            ReportClient = new WCFReportServerClient("ReportServerTestClient");
            ReportClient.Ping(Guid.NewGuid(), out result);

            Configurator.StubNetworkMonitors(new Dictionary<int, IWCFNetworkMonitor> { { 1, context.WcfNetworkMonitorClient } });
            var handler = new DatahandlerServiceWizardEthernet { ServiceName = "Depot" };
            handler.AddSelectedPorts(CardPort(1, 1));
            handler.AddSelectedPorts(CardPort(2, 1));
            handler.WizardData.WizardStep = (int)Step.createService;
            Client.TakeWizardStep(handler.WizardData, Cookie, out result);
            Check(result);
            // The service as the configurator lists it, with its database id (the GUI's service list).
            Service = Client.GetAllServiceBasicInfos(Cookie, out result).Select(s => s.Address).Single(a => a.Name == "Depot");
            Client.CreateLink(Link, "TestWanLink", Cookie, out result);
            Check(result);
            // A point-to-point tunnel over the WAN link, as the connection wizard's last page makes it.
            var tunnel = new ConnectionWizardDataHandler(new ConnectionWizardData(typeof(BELROBEX.WizardConnection.ConnectionWizard).Name))
            {
                ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.CreateXTRANConnection,
                ConnectionName = "Backbone", SelectedTopology = (int)NCDefinitions.TopologyTypes.Point2Point,
                WtrTime = 5, BfdSessionInterval = 1000, HQosApplicationPriority = -1,
            };
            tunnel.AddSelectedNodes(Node(1));
            tunnel.AddSelectedNodes(Node(2));
            tunnel.AddSelectedLinks(Link);
            Client.TakeWizardStep(tunnel.WizardData, Cookie, out result);
            Check(result);
            Tunnel = Client.GetAllConnections(Cookie, out result).Single();
        }

        /// <summary>
        /// The network monitor (not started here) as the configurator and the reports use it: it
        /// stores the links the configurator creates (their rows join the port rows) and lists
        /// them, and tells every link's state as Major.
        /// </summary>
        private Answering<IWCFNetworkMonitor> NetworkMonitor()
        {
            var links = new List<BELROBEX.Links.LinkData>();
            return new Answering<IWCFNetworkMonitor>(call =>
            {
                switch (call.MethodName)
                {
                    case "CreateLink":
                        var address = (LinkAddress)call.Args[0];
                        var result = new MethodResult();
                        var row = new Belrobex_Link { Link_LinkType = (string)call.Args[1],
                            Lnk_Belrobex_NetworkElements_Endpoint1 = rows[address.FirstEndPoint.ToString()],
                            Lnk_Belrobex_NetworkElements_Endpoint2 = rows[address.SecondEndPoint.ToString()] };
                        int id = (int)IoContainer.Container.GetInstanceOf<IConfigDbAccess>().InsertLink(-1, row, ref result);
                        Check(result);
                        links.Add(new BELROBEX.Links.LinkData { LinkAddress = address, LinkType = row.Link_LinkType });
                        return id;
                    case "GetAllLinks":
                        return new List<BELROBEX.Links.LinkData>(links);
                    case "GetLinkState":
                        return new GenericPropertyData<int> { PropertyName = "LinkState", Value = (int)AlarmSeverity.Major };
                    default:
                        return null;
                }
            });
        }

        private static void Check(MethodResult result)
        {
            if (!result.Success)
                throw new InvalidOperationException(result.ToString());
        }

        public static Address Card(int node) => Address.CreateAddress(Node(node), 100 + node, "C1", 1, AddressType.CardAddress);
        public static Address CardPort(int node, int port) => Address.CreateAddress(Card(node), node * 10 + port, "P" + port, port, AddressType.PortAddress);

        protected override NetworkElementData SwitchWithPorts(int id, string nodeType, string portType)
        {
            var node = Element(Node(id), nodeType);
            var card = Element(Card(id), "TestCard");
            MethodResult result = new MethodResult();
            card.AddChild(Element(CardPort(id, 1), portType), ref result);
            card.AddChild(Element(CardPort(id, 2), portType), ref result);
            node.AddChild(card, ref result);
            return node;
        }

        /// <summary>
        /// The element with its row in the database, as the inventory manager writes it (a node
        /// row without parent, a card or port row under its parent's), inserted when first asked.
        /// </summary>
        private NetworkElementData Element(Address address, string type)
        {
            int row;
            if (!rows.TryGetValue(address.ToString(), out row))
            {
                var database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
                var result = new MethodResult();
                database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = type }, address.AddressType, ref result);
                result = new MethodResult();
                row = database.InsertNetworkElement(-1, new Belrobex_Networkelement
                {
                    NetworkElement_Name = address.Name, NetworkElement_XtranId = address.Id, NetworkElement_Number = address.Number,
                    Lnk_Belrobex_NetworkElements = address.AddressType == AddressType.NodeAddress ? (int?)null : rows[address.ParentAddress.ToString()],
                }, type, ref result);
                Check(result);
                rows[address.ToString()] = row;
            }
            return new NetworkElementData(address, type) { DatabaseId = row };
        }

        /// <summary>
        /// Creates the report through the report service, runs it and answers the lines of its CSV
        /// file; the report and its file are deleted again.
        /// </summary>
        public string[] Run(ReportType report) => ReportServerFixture.CreateAndRun(ReportClient, Cookie, report);

        public new void Dispose()
        {
            MethodResult result;
            Client.DeleteConnection(Tunnel, Cookie, out result);
            Client.DeleteLink(Link, Cookie, out result);
            Client.DeleteService(Service, Cookie, out result);
            var database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            foreach (int row in rows.Values.Reverse())
            {
                result = new MethodResult();
                database.DeleteNetworkElement(-1, row, ref result);
            }
            ReportClient.Dispose();
            reportHost.Close();
            databaseHost.Close();
            PythonTXCare.Context = null;
            base.Dispose();
        }
    }

    /// <summary>
    /// The report types that read the network configurator, created as the report wizard fills
    /// them and run through the hosted report service on what the configurator holds.
    /// </summary>
    [Collection("Database")]
    public class NetworkReportTests : IClassFixture<NetworkReportFixture>
    {
        private readonly NetworkReportFixture rs;

        public NetworkReportTests(NetworkReportFixture rs)
        {
            this.rs = rs;
        }

        /// <summary>
        /// An Ethernet service configuration report lists the selected service with its usage,
        /// its end points and their QoS, read from the configurator's service wizard.
        /// </summary>
        [Fact]
        public void ReportsTheConfigurationOfTheSelectedEthernetService()
        {
            string[] rows = rs.Run(new ReportTypeServiceConfiguration
            {
                ReportName = "Depot service", ServiceAddressList = new List<Address> { rs.Service },
                ServiceType = ReportTypeServiceConfiguration.ServiceTypeEnum.eEthernet,
            });

            Assert.StartsWith("Depot,Ethernet,Port based,", rows[1]);
            Assert.Contains(rows, r => r.StartsWith(",PORT://NE1/C1/P1/,TestWanPort,1,NE1,"));
            Assert.Contains(rows, r => r.StartsWith(",PORT://NE2/C1/P1/,TestWanPort,2,NE2,"));
        }

        /// <summary>
        /// A port occupancy report on a node lists each port of its cards, marked used where a
        /// service (listed under the port) or a tunnel's link ends on it; the port values are asked
        /// from the element manager.
        /// </summary>
        [Fact]
        public void ReportsThePortsOfTheSelectedNodeAndTheServicesOnThem()
        {
            string[] rows = rs.Run(new ReportTypePortOccupancyReport { ReportName = "NE1 ports", NodeAddressList = new List<Address> { Node(1) } });

            Assert.StartsWith("1,NE1,PORT://NE1/C1/P1/,TestWanPort,,,Y,", rows[1]);
            Assert.Equal(",Ethernet,Depot,Port based", rows[3]);
            // P2 carries the tunnel: used, with no service of its own.
            Assert.StartsWith("1,NE1,PORT://NE1/C1/P2/,TestWanPort,,,Y,", rows[4]);
            Assert.Equal(5, rows.Length);
            Assert.Contains(rs.ElementManager.Calls, c => c.MethodName == "GetPropertyValueAsString" && c.Args[0].Equals(NetworkReportFixture.CardPort(1, 2)));
        }

        /// <summary>
        /// A link configuration report on a node lists the WAN links at that node with their
        /// capacities from the configurator's link usage and their state from the network monitor.
        /// </summary>
        [Fact]
        public void ReportsTheWanLinksAtTheSelectedNode()
        {
            string[] rows = rs.Run(new ReportTypeLinkConfiguration { ReportName = "NE2 links", NodeAddressList = new List<Address> { Node(2) } });

            Assert.Equal(2, rows.Length);
            Assert.StartsWith(",PORT://NE1/C1/P2/,PORT://NE2/C1/P2/,1000000,", rows[1]);
            // Its type as the network monitor lists the link, its state as the monitor tells it.
            Assert.Contains(",TestWanLink,Major,", rows[1]);
        }

        /// <summary>
        /// A tunnel configuration report lists the selected tunnel with its topology and, per link
        /// of its path, the labels the configurator gave it, read through the connection wizard.
        /// </summary>
        [Fact]
        public void ReportsTheLinksAndLabelsOfTheSelectedTunnel()
        {
            string[] rows = rs.Run(new ReportTypeTunnelConfigurationReport { ReportName = "Backbone tunnel", TunnelAddressList = new List<Address> { rs.Tunnel } });

            Assert.EndsWith(",Backbone,Point2Point,None", rows[1]);
            Assert.StartsWith(",PORT://NE1/C1/P2/ - PORT://NE2/C1/P2/,", rows[3]);
            Assert.EndsWith(",PORT://NE1/C1/P2/,PORT://NE2/C1/P2/,0,No", rows[3]);
        }
    }
}
