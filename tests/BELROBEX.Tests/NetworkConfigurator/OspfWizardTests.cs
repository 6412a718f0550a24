using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>A test router that also runs OSPF, and loads nothing.</summary>
    public class TestOspfRouter : TestRouter, IOspfEnabledElement
    {
        public TestOspfRouter(INetworkConfigurator owner, NetworkElementData data, INetworkElement parent) : base(owner, data, parent) { }

        public Scenario GenerateLoadScenario(OSPFModifyHelper osfpHelper) => new Scenario(Address, true);
        public Scenario GenerateUnloadScenario(OSPFModifyHelper ospfFHelper) => new Scenario(Address, true);
        public Scenario GenerateModifyScenario(OSPFModifyHelper ospfFHelper) => new Scenario(Address, true);
        public Scenario GeneratePreModifyScenario(OSPFModifyHelper ospfFHelper) => new Scenario(Address, true);
        public Dictionary<string, List<KeyValuePair<int, string>>> GetOspfMonitoringData(out Dictionary<int, string> fsMIStdOspfNbrStateValues, out Dictionary<int, string> fsMIOspfRouteTypeValues)
        {
            fsMIStdOspfNbrStateValues = new Dictionary<int, string>();
            fsMIOspfRouteTypeValues = new Dictionary<int, string>();
            return new Dictionary<string, List<KeyValuePair<int, string>>>();
        }
        public int MaxNumberOSPFAreasPerL3Card => 4;
        public int MaxNumberOSPFInterfacesPerVRF => 4;
    }

    public class TestOspfRouterTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination) =>
            destination == TypeDestination.NetworkConfiguratorNode ? new Dictionary<string, Type> { { "TestOspfRouter", typeof(TestOspfRouter) } } : new Dictionary<string, Type>();

        public Dictionary<string, List<string>> GetLinkTypesPerPort() => new Dictionary<string, List<string>>();

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers() => new Dictionary<string, System.Resources.ResourceManager>();
    }

    /// <summary>The configurator of two OSPF capable test routers NE1 and NE2.</summary>
    public class TestOspfRouterFixture : NetworkConfiguratorFixture
    {
        public TestOspfRouterFixture() : base("TestOspfRouter", "TestRouterPort") { }
    }

    /// <summary>
    /// The OSPF wizard (063) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class OspfWizardTests : IClassFixture<TestOspfRouterFixture>
    {
        private readonly TestOspfRouterFixture nc;

        public OspfWizardTests(TestOspfRouterFixture nc)
        {
            this.nc = nc;
        }

        private OSPFDataHandler Step(OSPFDataHandler data, OSPFWizardStep step, out MethodResult result)
        {
            data.WizardStep = step;
            return new OSPFDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A virtual router with a router port on NE2 is offered to OSPF with its port; an OSPF
        /// instance on a virtual router that is not offered is refused.
        /// </summary>
        [Fact]
        public void OffersAVirtualRouterAndRefusesAnUnknownOne()
        {
            MethodResult result;
            var vrf = new VrfDataHandler(VRFWizard.WizardType) { WizardStep = VrfDataHandler.VrfWizardStep.createVrfInstance };
            vrf.SelectedOwner = Node(2);
            vrf.InstanceName = "Backbone";
            vrf.PortData = new List<VRFPort> { new VRFPort(Port(2, 2), "10.0.2.1/24", null) };
            Address router = new VrfDataHandler(nc.Client.TakeWizardStep(vrf.WizardData, nc.Cookie, out result)).CreatedVRFInstance;
            Assert.True(result.Success, result.ToString());

            var offered = Step(new OSPFDataHandler(), OSPFWizardStep.GetAvailableVRFAndInterfaces, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(offered.AvailableVRFs, v => v.VRFAddress.Equals(router));
            Assert.Contains(Port(2, 2), offered.AvailablePorts);

            offered.Name = "Area0";
            var unknown = Address.FromString(router.ToString().Replace("Backbone", "Nowhere"));
            offered.SelectedVRFs = new Dictionary<Address, VRFDetail> { { unknown, new VRFDetail(unknown, "10.0.2.1") } };
            Step(offered, OSPFWizardStep.CreateOSPF, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("invalidAddress"));
        }
    }
}
