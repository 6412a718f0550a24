using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IPAddress = System.Net.IPAddress;
using IPEndPoint = System.Net.IPEndPoint;
using System.ServiceModel;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.InventoryManager;
using BELROBEX.IocContainer;
using BELROBEX.SNMP.DART;
using BELROBEX.SNMPNorthbound;
using BELROBEX.Tests.NetworkConfigurator;
using Dart.Snmp;
using Xunit;

namespace BELROBEX.Tests.InventoryManager
{
    /// <summary>
    /// The inventory manager (039) hosted at the test service address of app.config, on the tests'
    /// configuration database, reading a test node: an SNMP agent on its own loopback address
    /// (the project's SNMP manager sends to port 161) that answers the node's DCN objects.
    /// </summary>
    [Collection("Database")]
    public class InventoryReadTests : IDisposable
    {
        private const string NodeIp = "127.0.0.31";
        private readonly Cookie cookie = new Cookie { IsAdmin = true, IsTrusted = true };
        private readonly SnmpNorthboundAgent node = new SnmpNorthboundAgent();
        private readonly BELROBEX.InventoryManager.InventoryManager manager;
        private readonly ServiceHost host;
        private readonly WCFInventoryManagerClient client;
        private readonly int elementManagerId;

        public InventoryReadTests()
        {
            var database = new ConfigDbAccess();
            var result = new MethodResult();
            database.InsertBelrobexComponentType(-1, new Belrobex_Component_Type { Component_ShortName = "IM", Component_Descr = "IM", Component_Exec = "", Component_Contract = "" }, ref result);
            // Entry points are stored as network elements of type Root (the types may be there already).
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "Root" }, AddressType.RootAddress, ref result);
            result = new MethodResult();
            if (database.GetConfiguredInventoryManager(ref result) == null)
            {
                result = new MethodResult();
                database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "IM-test", Comp_WCF_ClientEndPointName = "InventoryManagerTestClient" }, ComponentType.IM, ref result);
                Assert.True(result.Success, result.ToString());
            }

            // An element manager component of its own, whose node rows the manager reads as its configured nodes.
            database.InsertBelrobexComponentType(-1, new Belrobex_Component_Type { Component_ShortName = "EM", Component_Descr = "EM", Component_Exec = "", Component_Contract = "" }, ref result);
            ICollection<Belrobex_Component> elementManagers = null;
            result = new MethodResult();
            database.GetConfiguredElementManagers(ref elementManagers, ref result);
            elementManagerId = elementManagers?.FirstOrDefault(c => c.Comp_Name == "EM-test")?.Comp_Id
                ?? database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "EM-test", Comp_WCF_ClientEndPointName = "ElementManagerTestClient" }, ComponentType.EM, ref result);

            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            new BELROBEX.InventoryManager.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<IWCFAlarmServer>(new Answering<IWCFAlarmServer>().Client);
            IoContainer.Container.OverrideRegistrations = false;

            // The test node: node id 7, reached at (and deployed on) its own address.
            node.Variables.Add(new Variable(DcnFrontPortTable.Oid + ".1.2.0", new Dart.Snmp.SimpleType.Integer(7)));
            node.Variables.Add(new Variable(DcnFrontPortTable.Oid + ".1.1.0", new Dart.Snmp.SimpleType.IpAddress(NodeIp)));
            node.Start((a, request, state) => a.Send(a.CreateResponse(request), request.Origin),
                new IPEndPoint(IPAddress.Parse(NodeIp), SNMPManager_Dart.NODE_SNMP_PORT), true, null);

            manager = new BELROBEX.InventoryManager.InventoryManager(new InventoryManagerStartupParameters
            {
                LogServer = new Answering<IWCFLogServer>().Client,
                AlarmServer = new Answering<IWCFAlarmServer>().Client,
                UserManager = new Answering<IWCFUserManagement>().Client,
                FtpServer = new Answering<IWCFFtpServer>().Client,
                ElementManagers = new Dictionary<int, IWCFElementManager> { { elementManagerId, new Answering<IWCFElementManager>().Client } },
            });
            host = ServiceHostHelper.Create(manager);
            host.Open();
            client = new WCFInventoryManagerClient("InventoryManagerTestClient");
            // A client opens its channel on its first ping, as the program's own clients do.
            MethodResult pinged;
            client.Ping(Guid.NewGuid(), out pinged);
        }

        public void Dispose()
        {
            var result = new MethodResult();
            client.DeleteEntryPoint("EP1", cookie, out result);
            host.Close();
            manager.Dispose();
            // Other programs' tests take every element manager of the database (the network monitor's waits for each).
            new ConfigDbAccess().DeleteComponent(-1, elementManagerId, ref result);
        }

        [Fact]
        public void AnEntryPointFindsItsFirstNode()
        {
            // Before the first entry point the root is there, empty (the monitor builds its model from it).
            MethodResult result;
            Address rootAddress = Address.CreateAddress(AddressType.RootAddress);
            Assert.Empty(client.GetNetworkElement(rootAddress, Selection.Measured, cookie, out result).Children);
            Assert.True(result.Success, result.ToString());
            var found = Assert.Single(DiscoverNodes().Children);
            Assert.Equal(7, found.Id);
            Assert.Equal(BELROBEX.InventoryManager.InventoryManager.TYPE_XTRAN_NODE, found.Type);

            // The root, as the monitor and the configurator read the network at their start, holds it.
            NetworkElementData root = client.GetNetworkElement(rootAddress, Selection.Measured, cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(root.Children, n => n.Id == 7);
        }

        /// <summary>
        /// A discovered node that an element manager made (the equipment view creates it with the
        /// node's id as its number) is that node: it is handed over with the id of the manager's row.
        /// </summary>
        [Fact]
        public void ADiscoveredNodeThatAnElementManagerMadeIsHandedOverWithItsRow()
        {
            var database = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "N5024C" }, AddressType.NodeAddress, ref result);
            result = new MethodResult();
            // The node's row as the element manager's CreateNode writes it.
            int row = database.InsertNetworkElement(-1, new Belrobex_Networkelement { NetworkElement_XtranId = 7, NetworkElement_Name = "SW7", NetworkElement_Number = elementManagerId, Lnk_Belrobex_Components = elementManagerId }, "N5024C", ref result);
            Assert.True(result.Success, result.ToString());
            try
            {
                client.CreateNode(Address.CreateAddress(AddressType.RootAddress), "N5024C", "SW7", NodeIp, 7, cookie, out result);
                DiscoverNodes();

                NetworkElementData root = client.GetNetworkElement(Address.CreateAddress(AddressType.RootAddress), Selection.Measured, cookie, out result);
                Assert.Equal(new[] { row, row }, root.Children.Where(n => n.Id == 7).Select(n => n.DatabaseId));
            }
            finally
            {
                database.DeleteNetworkElement(-1, row, ref result);
            }
        }

        /// <summary>
        /// An element manager started after the inventory manager (the OMS proxy) writes its nodes at its
        /// start: they join the root when it tells it has started.
        /// </summary>
        [Fact]
        public void TheNodesOfAnElementManagerThatStartsLaterJoinTheRoot()
        {
            var database = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "OMS Node" }, AddressType.NodeAddress, ref result);
            result = new MethodResult();
            int row = database.InsertNetworkElement(-1, new Belrobex_Networkelement { NetworkElement_XtranId = 8, NetworkElement_Name = "1 - North - A", NetworkElement_Number = elementManagerId, Lnk_Belrobex_Components = elementManagerId }, "OMS Node", ref result);
            Assert.True(result.Success, result.ToString());
            try
            {
                client.ElementManagerStarted(elementManagerId, cookie, out result);
                Assert.True(result.Success, result.ToString());

                NetworkElementData root = client.GetNetworkElement(Address.CreateAddress(AddressType.RootAddress), Selection.Measured, cookie, out result);
                Assert.Equal("1 - North - A", Assert.Single(root.Children, n => n.Id == 8).Name);

                // Renamed at the OMS while the proxy was down: the proxy renames the row at its next start.
                Belrobex_Networkelement stored = database.GetNetworkElement(-1, row, ref result);
                stored.NetworkElement_Name = "1 - North - A2";
                database.UpdateNetworkElement(-1, stored, ref result);
                client.ElementManagerStarted(elementManagerId, cookie, out result);
                root = client.GetNetworkElement(Address.CreateAddress(AddressType.RootAddress), Selection.Measured, cookie, out result);
                Assert.Equal("1 - North - A2", Assert.Single(root.Children, n => n.Id == 8).Name);
            }
            finally
            {
                database.DeleteNetworkElement(-1, row, ref result);
            }
        }

        /// <summary>
        /// Creates the entry point EP1 on the test node and answers it once its node is found.
        /// </summary>
        private NetworkElementData DiscoverNodes()
        {
            MethodResult result;
            client.CreateEntryPoint("EP1", NodeIp, "", "", "", true, "public", "", "", "", cookie, out result);
            Assert.True(result.Success, result.ToString());
            NetworkElementData entryPoint = null;
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                entryPoint = client.GetNodesForEntryPoint("EP1", cookie, out result);
                Assert.True(result.Success, result.ToString());
                if (entryPoint.Children.Any())
                {
                    break;
                }
                Thread.Sleep(200);
            }
            return entryPoint;
        }

        [Fact]
        public void RefusesASecondEntryPointOfTheSameName()
        {
            MethodResult result;
            client.CreateEntryPoint("EP1", NodeIp, "", "", "", true, "public", "", "", "", cookie, out result);
            Assert.True(result.Success, result.ToString());

            client.CreateEntryPoint("EP1", "127.0.0.32", "", "", "", true, "public", "", "", "", cookie, out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.InventoryManagement, (int)IMErrorCode.entryPointAlreadyExists), result.ToString());
            Assert.Single(client.GetAllEntryPoints(cookie, out result));
        }

        [Fact]
        public void ClearingTheGatewayOfARoutedEntryPointDeletesItsHostRoute()
        {
            var routes = new Answering<IRouteTableHelper>();
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<IRouteTableHelper>(routes.Client);
            IoContainer.Container.OverrideRegistrations = false;
            MethodResult result;
            client.CreateEntryPoint("EP1", "127.0.0.33", "127.0.0.1", "", "", true, "public", "", "", "", cookie, out result);
            Assert.True(result.Success, result.ToString());

            // Setting the gateway replaced the address's host route (deleted, then added).
            routes.Calls.Clear();
            result = new MethodResult();
            ((EntryPoint)manager.EntryPoints["EP1"]).SetPropertyValue<ConfiguredGateway, string>("", SetTo.SuppliedValue, ref result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(routes.Calls, c => c.MethodName == "DeleteRoute" && (string)c.Args[0] == "127.0.0.33");
        }

        [Fact]
        public void ADeploymentRangeIsSetAndClearedAsTheDcnViewSendsIt()
        {
            // An entry point on an address where no node answers, so that no node is to be readdressed.
            MethodResult result;
            client.CreateEntryPoint("EP1", "127.0.0.33", "", "", "", true, "public", "", "", "", cookie, out result);
            Assert.True(result.Success, result.ToString());

            client.SetNewDeploymentRange("EP1", "192.168.77.0/24", cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("192.168.77.0", client.GetAllEntryPoints(cookie, out result).Single().DeploymentRangeStartIpAddress);

            // Clearing sends 0.0.0.0: the range goes back to the entry point's default.
            client.SetNewDeploymentRange("EP1", "0.0.0.0", cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("10.255.0.0", client.GetAllEntryPoints(cookie, out result).Single().DeploymentRangeStartIpAddress);
        }
    }
}
