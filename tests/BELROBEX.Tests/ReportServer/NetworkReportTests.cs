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
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.ReportServer;
using BELROBEX.Tests.NetworkConfigurator;
using TXCare_Script;
using Xunit;
using Xunit.Abstractions;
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

    public class TestCardTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorCard
                ? new Dictionary<string, Type> { { "TestCard", typeof(TestCard) } }
                : new Dictionary<string, Type>();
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
    /// The report server hosted beside the network configurator (the test network with Ethernet
    /// ports), its scripting context on the configurator's client, as TXCare-ReportServer's context
    /// reads the configurator it connects to.
    /// </summary>
    public class NetworkReportFixture : EthernetNetworkFixture, IDisposable
    {
        public readonly ReportServerDll Server;
        public readonly WCFReportServerClient ReportClient;
        private readonly ServiceHost reportHost;
        private readonly ServiceHost databaseHost;

        public NetworkReportFixture()
        {
            IoContainer.Container.OverrideRegistrations = true;
            new BELROBEX.ReportServer.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = false;
            // The database server the report objects read the database's name and version from.
            databaseHost = ServiceHostHelper.Create(new BELROBEX.DatabaseServer.DatabaseServer());
            databaseHost.Open();
            var context = new ScriptingContext();
            MethodResult started;
            context.StartScript((bool?)null, out started);
            context.WcfNetworkConfiguratorClient = Client;
            context.WcfSecurityServiceClient = new Answering<IWCFUserManagement>().Client;
            context.WcfDatabaseServerClient = new WCFDatabaseServerClient("WCFDatabaseServerClientConfig");
            context.WcfNetworkMonitorClient = new Answering<IWCFNetworkMonitor>().Client;
            context.ElementManagerDictionary.Add("EM1", ElementManager.Client);
            context.Cookie = Cookie;
            PythonTXCare.Context = context;
            Server = new ReportServerDll();
            reportHost = ServiceHostHelper.Create(Server);
            reportHost.Open();
            ReportClient = new WCFReportServerClient("ReportServerTestClient");
            MethodResult pinged;
            ReportClient.Ping(Guid.NewGuid(), out pinged);
        }

        public static Address Card(int node) => Address.CreateAddress(Node(node), 100 + node, "C1", 1, AddressType.CardAddress);
        public static Address CardPort(int node, int port) => Address.CreateAddress(Card(node), node * 10 + port, "P" + port, port, AddressType.PortAddress);

        /// <summary>The switches' Ethernet ports sit on an interface card, as on the nodes the reports are made for.</summary>
        protected override NetworkElementData SwitchWithPorts(int id, string nodeType, string portType)
        {
            var node = new NetworkElementData(Node(id), nodeType);
            var card = new NetworkElementData(Card(id), "TestCard");
            MethodResult result = new MethodResult();
            card.AddChild(new NetworkElementData(CardPort(id, 1), portType), ref result);
            card.AddChild(new NetworkElementData(CardPort(id, 2), portType), ref result);
            node.AddChild(card, ref result);
            return node;
        }

        /// <summary>Creates the report, runs it and answers its CSV file's text.</summary>
        public string Run(ReportType report, string fileName)
        {
            MethodResult result;
            report.Reportformat = new List<ReportFormat> { ReportFormat.Csv };
            ReportClient.CreateReport(report, Cookie, out result);
            Assert.True(result.Success, result.ToString());
            var statuses = new BlockingCollection<ReportStatus>();
            WCFReportServerClient.ReportStatusUpdateDelegate told = (name, id, status) => { if (name == report.ReportName) statuses.Add(status); };
            ReportClient.ReportStatusUpdateEvent += told;
            ReportClient.Subscribe(NotificationProfile.AllChanges, Cookie, out result);
            try
            {
                Assert.True(ReportClient.RunReport(report.ReportName, Cookie, out result) > 0, result.ToString());
                ReportStatus status;
                do
                {
                    Assert.True(statuses.TryTake(out status, 60000), "no report status");
                }
                while (status == ReportStatus.ReportStatusPendingToRun || status == ReportStatus.ReportStatusRunning);
                if (status != ReportStatus.ReportStatusRunSuccessful)
                {
                    MethodResult r1; var again = Server.GetReportList(Cookie, out r1)[report.ReportName];
                    try { again.RunReport(Server.ReportDirectory, Server.ReportTemplateDirectory, Cookie, out r1); Assert.True(false, "direct: " + r1.ToString()); }
                    catch (Exception e) when (!(e is Xunit.Sdk.XunitException)) { Assert.True(false, e.ToString()); }
                }

                string file = ReportClient.GetReportFileList(Cookie, out result).Single(f => f.StartsWith(fileName + "^" + report.ReportName + "^") && f.EndsWith(".csv"));
                try
                {
                    using (var reader = new StreamReader(ReportClient.GetReportFile(file, Cookie)))
                    {
                        return reader.ReadToEnd();
                    }
                }
                finally
                {
                    ReportClient.DeleteReportFiles(new List<string> { file }, Cookie, out result);
                }
            }
            finally
            {
                ReportClient.ReportStatusUpdateEvent -= told;
                ReportClient.DeleteReports(new List<string> { report.ReportName }, Cookie, out result);
            }
        }

        public new void Dispose()
        {
            ReportClient.Dispose();
            reportHost.Close();
            databaseHost.Close();
            PythonTXCare.Context = null;
            base.Dispose();
        }
    }

    /// <summary>
    /// The report types that read the network configurator, created and run through the hosted
    /// report service on what the configurator holds.
    /// </summary>
    [Collection("Database")]
    public class NetworkReportTests : IClassFixture<NetworkReportFixture>
    {
        private readonly NetworkReportFixture rs;
        private readonly ITestOutputHelper output;

        public NetworkReportTests(NetworkReportFixture rs, ITestOutputHelper output)
        {
            this.rs = rs;
            this.output = output;
        }

        [Fact]
        public void Explore()
        {
            MethodResult result;
            var handler = new DatahandlerServiceWizardEthernet { ServiceName = "Office" };
            handler.AddSelectedPorts(NetworkReportFixture.CardPort(1, 1));
            handler.AddSelectedPorts(NetworkReportFixture.CardPort(2, 1));
            handler.WizardData.WizardStep = (int)Step.createService;
            Address service = new DatahandlerServiceWizardEthernet(rs.Client.TakeWizardStep(handler.WizardData, rs.Cookie, out result)).CreatedService;
            Assert.True(result.Success, result.ToString());
            output.WriteLine("service " + service + " id " + service.Id);
            service = rs.Client.GetAllServiceBasicInfos(rs.Cookie, out result).Select(s => s.Address).Single(a => a.Name == "Office");
            output.WriteLine("service " + service + " id " + service.Id);
            try { MethodResult r0; var rep0 = new ReportTypeServiceConfiguration { ReportName = "S0", ServiceAddressList = new List<Address> { service } }; rs.Server.CreateReport(rep0, rs.Cookie, out r0); output.WriteLine("direct " + r0); rs.Server.DeleteReports(new List<string>{"S0"}, rs.Cookie, out r0);} catch (Exception e) { output.WriteLine(e.ToString()); }

            string csv = rs.Run(new ReportTypeServiceConfiguration { ReportName = "Services", ServiceAddressList = new List<Address> { service }, ServiceType = ReportTypeServiceConfiguration.ServiceTypeEnum.eEthernet }, "SER");
            output.WriteLine(csv);

            var database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            MethodResult inserted = new MethodResult();
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "TestSwitch" }, AddressType.NodeAddress, ref inserted);
            inserted = new MethodResult();
            int ne1 = database.InsertNetworkElement(-1, new Belrobex_Networkelement { NetworkElement_Name = "NE1", NetworkElement_XtranId = 1, NetworkElement_Number = 1 }, "TestSwitch", ref inserted);
            Assert.True(inserted.Success, inserted.ToString());
            try
            {
                var ne = rs.Client.GetNetworkElement(Node(1), rs.Cookie, out result);
                output.WriteLine("NE " + result + " " + ne + " " + string.Join(";", ne.Children.Select(c => c.ElementAddress + "[" + string.Join(",", c.Children.Select(p => p.ElementAddress)) + "]")));
                MethodResult r2; var rep2 = new ReportTypePortOccupancyReport { ReportName = "P0", NodeAddressList = new List<Address> { Node(1) } }; rs.Server.CreateReport(rep2, rs.Cookie, out r2);
                var back = (ReportTypePortOccupancyReport)rs.Server.GetReportList(rs.Cookie, out r2)["P0"];
                output.WriteLine("back " + r2 + " " + back.NodeAddressList[0] + " parent " + back.NodeAddressList[0].ParentAddress + " eq " + back.NodeAddressList[0].Equals(Node(1)));
                ne = rs.Client.GetNetworkElement(back.NodeAddressList[0], rs.Cookie, out result);
                output.WriteLine("NE2 " + result + " " + ne);
                rs.Server.DeleteReports(new List<string>{"P0"}, rs.Cookie, out r2);
                csv = rs.Run(new ReportTypePortOccupancyReport { ReportName = "Ports", NodeAddressList = new List<Address> { Node(1) } }, "POR");
                output.WriteLine(csv);
                csv = rs.Run(new ReportTypeLinkConfiguration { ReportName = "Links", NodeAddressList = new List<Address> { Node(1) } }, "LCR");
                output.WriteLine(csv);
            }
            finally
            {
                MethodResult deleted = new MethodResult();
                database.DeleteNetworkElement(-1, ne1, ref deleted);
            }
        }
    }
}
