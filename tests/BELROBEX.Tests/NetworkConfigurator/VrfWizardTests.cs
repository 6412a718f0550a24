using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// A VRF capable node for the tests (no device of the core is one): it hands out VRF ids 1 and 2
    /// and sub interface ids from 1, and loads nothing.
    /// </summary>
    public class TestRouter : BELROBEX.GenericDevice.NetworkConfigurator.GenericDevice, IVRFEnabledElement
    {
        private readonly SortedSet<int> vrfIds = new SortedSet<int>();
        private readonly SortedSet<int> interfaceIds = new SortedSet<int>();

        public TestRouter(INetworkConfigurator owner, NetworkElementData data, INetworkElement parent) : base(owner, data, parent) { }

        public int MaximumVrfNameLength => 32;
        public int MaxNumberVRFsPerL3Card => 2;
        public int MaxNumberStaticRoutingRulesPerVRF => 100;
        public int MaxNumberVRFInterfacesPerL3Card => 256;
        public int Vlan0Offset => 0;

        public List<int> GetAvailableVrfIds() => Enumerable.Range(1, MaxNumberVRFsPerL3Card).Except(vrfIds).ToList();
        public int GetNextFreeVRFIdAndReserve(ref MethodResult result) { int id = GetAvailableVrfIds().First(); vrfIds.Add(id); return id; }
        public void ReserveVRFId(int id, ref MethodResult result) => vrfIds.Add(id);
        public void UnReserveVRFId(int id, ref MethodResult result) => vrfIds.Remove(id);
        public int GetNextFreeVlanInterfaceIdAndReserve(ref MethodResult result) { int id = interfaceIds.Count + 1; interfaceIds.Add(id); return id; }
        public void ReserveVlanInterfaceId(int id, ref MethodResult result) => interfaceIds.Add(id);
        public void UnReserveVlanInterfaceId(int id, ref MethodResult result) => interfaceIds.Remove(id);

        public Scenario LoadVrfScenario(int vrfId, string vrfName) => new Scenario(Address, true);
        public Scenario UnloadVrfScenario(int vrfId, ICollection<IVrfEnabledInterface> vlans, ICollection<IVrfPort> ports, Dictionary<IVrfEnabledInterface, int> vlanIfIndexes) => new Scenario(Address, true);
        public Scenario LoadVrfConfigurationScenario(VRFLoadInformation loadInfo) => new Scenario(Address, true);
        public Scenario LoadVrfProperties(int vrfId, VrfPropertiesInformation properties) => new Scenario(Address, true);
        public List<RoutingRule> RetrieveRoutingTable(int vrfId, ref MethodResult result) => new List<RoutingRule>();
    }

    /// <summary>A port of the test router that can be a router port.</summary>
    public class TestRouterPort : MonitoredPort, IVrfPort
    {
        public TestRouterPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent) : base(nc, data, parent) { }
    }

    public class TestRouterTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorNode:
                    return new Dictionary<string, Type> { { "TestRouter", typeof(TestRouter) } };
                case TypeDestination.NetworkConfiguratorPort:
                    return new Dictionary<string, Type> { { "TestRouterPort", typeof(TestRouterPort) } };
                default:
                    return new Dictionary<string, Type>();
            }
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestRouterPort", new List<string> { "MonitoredLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>The configurator of two test routers NE1 and NE2.</summary>
    public class TestRouterFixture : NetworkConfiguratorFixture
    {
        public TestRouterFixture() : base("TestRouter", "TestRouterPort") { }
    }

    /// <summary>
    /// The VRF wizard (106) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class VrfWizardTests : IClassFixture<TestRouterFixture>
    {
        private readonly TestRouterFixture nc;

        public VrfWizardTests(TestRouterFixture nc)
        {
            this.nc = nc;
        }

        private VrfDataHandler Step(VrfDataHandler.VrfWizardStep step, Action<VrfDataHandler> fill, out MethodResult result)
        {
            var data = new VrfDataHandler(VRFWizard.WizardType);
            data.WizardStep = step;
            fill(data);
            return new VrfDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A virtual router on each router, each with its first port as router port, read back; one
        /// without any interface is refused.
        /// </summary>
        [Fact]
        public void CreatesVirtualRoutersOnTwoRoutersAndReadsThemBack()
        {
            MethodResult result;
            var created = new List<Address>();
            foreach (int node in new[] { 1, 2 })
            {
                var answer = Step(VrfDataHandler.VrfWizardStep.createVrfInstance, d =>
                {
                    d.SelectedOwner = Node(node);
                    d.InstanceName = "Red" + node;
                    d.PortData = new List<VRFPort> { new VRFPort(Port(node, 1), "10.0.12." + node + "/24", null) };
                }, out result);
                Assert.True(result.Success, result.ToString());
                Assert.Equal(1, answer.VRFId);
                created.Add(answer.CreatedVRFInstance);
            }

            var read = Step(VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration, d => d.CreatedVRFInstance = created[1], out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("Red2", read.InstanceName);
            Assert.Equal(Node(2), read.SelectedOwner);
            Assert.Equal("10.0.12.2/24", read.RouterPortSettings[Port(2, 1)]);

            Step(VrfDataHandler.VrfWizardStep.createVrfInstance, d =>
            {
                d.SelectedOwner = Node(1);
                d.InstanceName = "Empty";
            }, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("vrfIllegalConfigurationNoInterfaces"));
        }
    }
}
