using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DHCPRelay;
using BELROBEX.NetworkConfigurator.Protocol;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The network configurator through its WCF service: the network it read at start, links between
    /// its ports, and the requests it refuses.
    /// </summary>
    [Collection("Database")]
    public class NetworkConfiguratorServiceTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public NetworkConfiguratorServiceTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        [Fact]
        public void StartsWithTheNodesOfTheInventoryManager()
        {
            MethodResult result;
            nc.Client.Ping(System.Guid.NewGuid(), out result);
            Assert.True(result.Success, result.ToString());
            var nodes = nc.Client.GetChildren(nc.Configurator.RootNetworkElement.GetElementAddress(), new[] { AddressType.NodeAddress }, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(new[] { "NE1", "NE2" }, nodes.Select(n => n.Name).OrderBy(n => n));
        }

        [Fact]
        public void CreatesALinkBetweenTwoNodesAndReadsItBack()
        {
            MethodResult result;
            var address = new LinkAddress(Port(1, 1), Port(2, 1));
            nc.Client.CreateLink(address, "MonitoredLink", nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            LinkData link = nc.Client.GetLink(address, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("MonitoredLink", link.LinkType);
            Assert.Equal(new[] { Port(1, 1), Port(2, 1) }, new[] { link.LinkAddress.FirstEndPoint, link.LinkAddress.SecondEndPoint });
        }

        [Fact]
        public void RefusesALinkToAnUnknownPort()
        {
            MethodResult result;
            var link = nc.Client.CreateLink(new LinkAddress(Port(1, 2), Port(3, 1)), "MonitoredLink", nc.Cookie, out result);
            Assert.Null(link);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("linkEndpointDoesntExist"));
        }
        [Fact]
        public void CreatesAVirtualLanAndListsItWithTheServices()
        {
            MethodResult result;
            Address service = nc.Client.CreateVirtualLan("Office", null, null, 100, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(nc.Client.GetAllServiceBasicInfos(nc.Cookie, out result), s => s.Address.Equals(service));
        }

        /// <summary>
        /// A created service is stored under its service type's row, which the next start looks up
        /// by id to read the service back.
        /// </summary>
        [Fact]
        public void StoresACreatedServiceUnderItsServiceType()
        {
            MethodResult result;
            nc.Client.CreateVirtualLan("Depot", null, null, 300, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            var database = new BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess();
            MethodResult read = new MethodResult();
            var typeIds = database.GetAllServiceTypes(-1, ref read).Select(t => t.Service_Type_Id).ToList();
            Assert.All(database.GetAllServices(-1, ref read), s => Assert.Contains(s.Lnk_Belrobex_Service_Types, typeIds));
        }

        /// <summary>
        /// A virtual LAN takes only ports that carry VLANs (IVLanConnectedPort): a monitored port is
        /// refused, and no service is left behind.
        /// </summary>
        [Fact]
        public void RefusesAVirtualLanOnPortsWithoutVlans()
        {
            MethodResult result;
            Address service = nc.Client.CreateVirtualLan("Plant", new[] { Port(1, 2), Port(2, 2) }, null, 200, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("portTypeNotSupported"));
            Assert.DoesNotContain(nc.Client.GetAllServiceBasicInfos(nc.Cookie, out result), s => s.Address.Name == "Plant");
        }

        /// <summary>
        /// The routing verification (102): a rule file in the Rules folder is compiled when the
        /// process makes its first verification (the cached list is cleared here to stand for that),
        /// and its rule runs on every node after the built-in ones.
        /// </summary>
        [Fact]
        public void RulesFromTheRulesFolderRunOnEveryNode()
        {
            var compiledRules = typeof(VerificationRouting.Verification).GetField("compiledRules", BindingFlags.NonPublic | BindingFlags.Static);
            Directory.CreateDirectory("Rules");
            File.WriteAllText(Path.Combine("Rules", "NodeNameRule.cs"), @"
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
public class NodeNameRule : VerificationRouting.NodeRule
{
    public override bool Verify(INode node, ref MethodResult mresults)
    {
        if (node.Name != ""NE2"") return true;
        mresults.AddErrorCode(new VRMethodResult(VRErrorCode.NodeRuleError, node.Address, ""NE2 is not allowed""));
        return false;
    }
}");
            try
            {
                compiledRules.SetValue(null, null);
                MethodResult result = MethodResult.OK;
                nc.Configurator.PerformNetworkVerification(nc.Configurator.NodeList.Cast<IElementNc>(), ref result);

                Assert.False(result.Success);
                var error = Assert.Single(result.Errors);
                Assert.Contains("NE2 is not allowed", error.Parameters);
            }
            finally
            {
                Directory.Delete("Rules", true);
                compiledRules.SetValue(null, null);
            }
        }

        /// <summary>
        /// A rule from the Rules folder that throws fails the verification, as an error does.
        /// </summary>
        [Fact]
        public void ARuleThatThrowsFailsTheVerification()
        {
            var compiledRules = typeof(VerificationRouting.Verification).GetField("compiledRules", BindingFlags.NonPublic | BindingFlags.Static);
            Directory.CreateDirectory("Rules");
            File.WriteAllText(Path.Combine("Rules", "ThrowingRule.cs"), @"
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
public class ThrowingRule : VerificationRouting.NodeRule
{
    public override bool Verify(INode node, ref MethodResult mresults)
    {
        throw new System.InvalidOperationException(""rule failed"");
    }
}");
            try
            {
                compiledRules.SetValue(null, null);
                MethodResult result = MethodResult.OK;

                Assert.False(nc.Configurator.Verification.VerifyNetwork(nc.Configurator.NodeList.Cast<IElementNc>(), ref result));
            }
            finally
            {
                Directory.Delete("Rules", true);
                compiledRules.SetValue(null, null);
            }
        }

        /// <summary>
        /// A list of property values is taken whole or not at all: when one of them fails, those
        /// already set are set back.
        /// </summary>
        [Fact]
        public void SetsBackTheListsValuesWhenOneOfThemFails()
        {
            MethodResult result;
            var address = new LinkAddress(Port(1, 2), Port(2, 2));
            nc.Client.CreateLink(address, "MonitoredLink", nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            string name = nc.Client.GetLink(address, nc.Cookie, out result).LinkName;

            nc.Client.SetPropertyValue(address, new List<PropertyData>
            {
                new GenericPropertyData<string> { PropertyName = "LinkNameProperty", Value = "Spur" },
                new GenericPropertyData<string> { PropertyName = "NoSuchProperty", Value = "x" },
            }, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Equal(name, nc.Client.GetLink(address, nc.Cookie, out result).LinkName);
        }

        /// <summary>
        /// A stored protocol that waits on a protocol that never loads (here one of a type the
        /// configurator does not know) is reported, and the start goes on.
        /// </summary>
        [Fact]
        public void ReportsAProtocolWaitingOnOneThatNeverLoads()
        {
            var database = new Answering<IConfigDbAccess>(call => call.MethodName == "GetProtocolPropertiesForProtocol"
                ? new List<Belrobex_Protocol_Property_Container> { new Belrobex_Protocol_Property_Container { Lnk_Belrobex_Protocols = 2 } }
                : null);
            var factory = new ProtocolFactory();
            factory.RegisterProtocolType(DHCPRelay.ProtocolTypeName, typeof(DHCPRelay), null);
            var rows = new List<Belrobex_Protocol> { new Belrobex_Protocol { Protocol_Id = 1, Belrobex_Protocol_Type = new Belrobex_Protocol_Type { Protocol_Type_Description = DHCPRelay.ProtocolTypeName } } };
            MethodResult result = new MethodResult();

            var load = Task.Run(() => DeserializationHelper.DeserializeProtocols(rows, database.Client, factory, nc.Configurator, ref result));
            Assert.True(load.Wait(TimeSpan.FromSeconds(30)), "the load does not end");
            Assert.Empty(load.Result);
            Assert.False(result.Success);
        }

        /// <summary>
        /// A port that the element manager does not delete stays, and the caller is told so.
        /// </summary>
        [Fact]
        public void ReportsAPortDeleteTheElementManagerRefuses()
        {
            MethodResult result;
            List<string> affectedProtocols;
            nc.ElementManager.Results = call => call.MethodName == "DeleteVirtualPort"
                ? new MethodResult(new List<ErrorCode> { new EMMethodResult(EMErrorCode.removeRowFailed) }) : new MethodResult();
            try
            {
                nc.Client.DeletePort(Port(2, 2), nc.Cookie, out affectedProtocols, out result);
                Assert.False(result.Success);
                Assert.NotNull(nc.Configurator.FindElement<BELROBEX.NetworkConfigurator.Layer2.INCPort>(Port(2, 2)));
            }
            finally
            {
                nc.ElementManager.Results = call => new MethodResult();
            }
        }
    }
    /// <summary>
    /// A node the configurator takes while it runs (the model's ElementsAdded, made by its factory under
    /// the root as WCFModelUpdater does) is linked as a node it read at start.
    /// </summary>
    [Collection("Database")]
    public class NetworkConfiguratorAddedNodeTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public NetworkConfiguratorAddedNodeTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        [Fact]
        public void LinksANodeAddedWhileItRuns()
        {
            // NE3 of element manager 1 (a node's number is its element manager's id).
            var node = Address.CreateAddress(Address.CreateAddress(AddressType.RootAddress), 3, "NE3", 1, AddressType.NodeAddress);
            var port = Address.CreateAddress(node, 31, "P1", 1, AddressType.PortAddress);
            var data = new BELROBEX.Common.Model.NetworkElementData(node, "TestSwitch");
            MethodResult result = new MethodResult();
            data.AddChild(new BELROBEX.Common.Model.NetworkElementData(port, "TestSwitchPort"), ref result);
            nc.Configurator.NetworkElementFactory.CreateNetworkElement(data, nc.Configurator.RootNetworkElement, ref result);
            Assert.True(result.Success, result.ToString());

            nc.Client.CreateLink(new LinkAddress(port, Port(1, 2)), "MonitoredLink", nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
        }
    }
}
