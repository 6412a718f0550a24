using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.TxcareFeatureToggles;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// An Nx0 switch (058's N5024C) that can also hold a DHCP server (no device of the sources can); it
    /// loads no DHCP server.
    /// </summary>
    public class TestDhcpRouter : BELROBEX.NetworkConfigurator.Nx0.N5024C, IDHCPServerEnabledElement
    {
        public TestDhcpRouter(INetworkConfigurator owner, NetworkElementData data, INetworkElement parent) : base(owner, data, parent) { }

        public Scenario GenerateUnloadScenario(DHCPServerCreateHelper dhcpServerCreateHelper) => new Scenario(Address, true);
        public Scenario GenerateScenario(DHCPServerModifyHelper dhcpServerModifyHelper) => new Scenario(Address, true);
    }

    public class TestDhcpRouterTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorNode
                ? new Dictionary<string, Type> { { "TestDhcpRouter", typeof(TestDhcpRouter) } }
                : new Dictionary<string, Type>();
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort() => new Dictionary<string, List<string>>();

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers() => new Dictionary<string, System.Resources.ResourceManager>();
    }

    /// <summary>The configurator of two DHCP capable test switches, with the DHCP server feature (off by default) switched on.</summary>
    public class TestDhcpRouterFixture : NetworkConfiguratorFixture
    {
        public TestDhcpRouterFixture() : base(SwitchOn("TestDhcpRouter"), "N50xxFEPort") { }

        private static string SwitchOn(string nodeType)
        {
            FeatureToggleOverrules.ConfigureCurrentOverruledFeatures(new Dictionary<string, bool> { { "FeatureDHCPServer", true } });
            return nodeType;
        }
    }

    /// <summary>
    /// The DHCP server wizard (012) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class DhcpServerWizardTests : IClassFixture<TestDhcpRouterFixture>
    {
        private readonly TestDhcpRouterFixture nc;

        public DhcpServerWizardTests(TestDhcpRouterFixture nc)
        {
            this.nc = nc;
        }

        private DHCPServerDataHandler Take(DHCPServerWizardStep step, Action<DHCPServerDataHandler> fill, out MethodResult result)
        {
            var data = new DHCPServerDataHandler(DHCPServerWizard.WizardType) { WizardStep = step };
            fill(data);
            return new DHCPServerDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A DHCP server with one pool is created on a router and stored on it; one on an owner that was
        /// not offered is refused.
        /// </summary>
        [Fact]
        public void CreatesAServerWithAPoolAndRefusesAnOwnerNotOffered()
        {
            MethodResult result;
            var created = Take(DHCPServerWizardStep.CreateModifyDHCPServer, d =>
            {
                d.Name = "Office";
                d.LoadOwner = Node(1);
                d.DhcpPools = new List<DHCPPool> { new DHCPPool("Hall", "10.0.30.10/24", "10.0.30.50", 3600, 75, "", "", DHCPPool.NetBiosNodeTypes.None, "10.0.30.1") };
            }, out result);
            Assert.True(result.Success, result.ToString());

            // Read in the configurator: a step that does not commit reloads the server from the
            // database, where the test routers have no rows.
            var server = nc.Configurator.FindElement<IDHCPServer>(created.CreatedProtocol);
            Assert.Equal(Node(1), server.LoadOwner.Address);
            Assert.Equal("10.0.30.1", Assert.Single(server.DhcpPools).DefaultGateway);

            Take(DHCPServerWizardStep.CreateModifyDHCPServer, d =>
            {
                d.Name = "Other";
                d.LoadOwner = Node(9);
                d.AvailableLoadOwners = new List<Address> { Node(1), Node(2) };
            }, out result);
            Assert.Contains(result.Errors, e => e.ToString().Contains("DHCPServerInvalidLoadOwner"));
        }

        /// <summary>
        /// Each pool of a stored server reads back only its own excluded ranges and options, also
        /// when its start address is the tail of another pool's (10.0.41.1 in 110.0.41.1).
        /// </summary>
        [Fact]
        public void EachPoolReadsBackOnlyItsOwnExcludedRangesAndOptions()
        {
            MethodResult result;
            var lab = new DHCPPool("Lab", "10.0.41.1/24", "10.0.41.50", 3600, 75, "", "", DHCPPool.NetBiosNodeTypes.None, "10.0.41.254");
            var store = new DHCPPool("Store", "110.0.41.1/24", "110.0.41.50", 3600, 75, "", "", DHCPPool.NetBiosNodeTypes.None, "110.0.41.254");
            store.ExcludedRanges.Add(new DHCPExcludedRange(store.StartIPAddress, "110.0.41.5", "110.0.41.9"));
            store.Options.Add(new DHCPOption(store.StartIPAddress, "66", "boot", DHCPOption.DhcpOptionsType.ascii));
            var created = Take(DHCPServerWizardStep.CreateModifyDHCPServer, d =>
            {
                d.Name = "Branch";
                d.LoadOwner = Node(2);
                d.DhcpPools = new List<DHCPPool> { lab, store };
            }, out result);
            Assert.True(result.Success, result.ToString());

            var pools = nc.Configurator.FindElement<IDHCPServer>(created.CreatedProtocol).DhcpPools;
            var readLab = pools.Single(p => p.Name == "Lab");
            Assert.Empty(readLab.ExcludedRanges);
            Assert.Empty(readLab.Options);
            var readStore = pools.Single(p => p.Name == "Store");
            Assert.Equal("110.0.41.5", Assert.Single(readStore.ExcludedRanges).StartIPAddress);
            Assert.Equal("66", Assert.Single(readStore.Options).Number);
        }
    }
}
