using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>A test router that also runs PIM on up to four interfaces, and loads nothing.</summary>
    public class TestPimRouter : TestRouter, IPIMEnabledElement
    {
        public TestPimRouter(INetworkConfigurator owner, NetworkElementData data, INetworkElement parent) : base(owner, data, parent) { }

        public Scenario GenerateUnloadScenario(PIMCreateHelper pimHelper) => new Scenario(Address, true);
        public Scenario GenerateScenario(PIMModifyHelper pimHelper) => new Scenario(Address, true);
        public Scenario GenerateModifyScenario(PIMModifyHelper pimHelper) => new Scenario(Address, true);
        public int MaxNbrInterfacesForPIM => 4;
        public DataTable GetBootstrapTable(out List<string> columnNames) { columnNames = new List<string>(); return new DataTable(); }
        public DataTable GetRvPointTable(out List<string> columnNames) { columnNames = new List<string>(); return new DataTable(); }
        public List<DataTable> GetNeighborTables(out List<string> columnNames) { columnNames = new List<string>(); return new List<DataTable>(); }
        public List<DataTable> GetMulticastTables(out List<string> columnNames) { columnNames = new List<string>(); return new List<DataTable>(); }
    }

    public class TestPimRouterTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination) =>
            destination == TypeDestination.NetworkConfiguratorNode ? new Dictionary<string, Type> { { "TestPimRouter", typeof(TestPimRouter) } } : new Dictionary<string, Type>();

        public Dictionary<string, List<string>> GetLinkTypesPerPort() => new Dictionary<string, List<string>>();

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers() => new Dictionary<string, System.Resources.ResourceManager>();
    }

    /// <summary>The configurator of two PIM capable test routers NE1 and NE2.</summary>
    public class TestPimRouterFixture : NetworkConfiguratorFixture
    {
        public TestPimRouterFixture() : base("TestPimRouter", "TestRouterPort") { }
    }

    /// <summary>
    /// The PIM wizard (064) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class PimWizardTests : IClassFixture<TestPimRouterFixture>
    {
        private readonly TestPimRouterFixture nc;

        public PimWizardTests(TestPimRouterFixture nc)
        {
            this.nc = nc;
        }

        private PIMDataHandler Step(PIMDataHandler data, PIMWizardStep step, out MethodResult result)
        {
            data.WizardStep = step;
            return new PIMDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A virtual router with a router port on NE1 is offered to PIM with the first free component
        /// number; an instance without interfaces is refused.
        /// </summary>
        [Fact]
        public void OffersAVirtualRouterPortToPim()
        {
            MethodResult result;
            var vrf = new VrfDataHandler(VRFWizard.WizardType) { WizardStep = VrfDataHandler.VrfWizardStep.createVrfInstance };
            vrf.SelectedOwner = Node(1);
            vrf.InstanceName = "Multicast";
            vrf.PortData = new List<VRFPort> { new VRFPort(Port(1, 1), "10.0.1.1/24", null) };
            Address router = new VrfDataHandler(nc.Client.TakeWizardStep(vrf.WizardData, nc.Cookie, out result)).CreatedVRFInstance;
            Assert.True(result.Success, result.ToString());

            var offered = Step(new PIMDataHandler { AllowPorts = true }, PIMWizardStep.InitializePIM, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(2, offered.ComponentNumber);
            Assert.Contains(offered.AvailableVrfs, v => v.VRFAddress.Equals(router) && v.RouterPorts.Any(p => p.PortAddress.Equals(Port(1, 1))));

            // A PIM instance needs an interface.
            offered.Name = "Pim1";
            offered.HoldTime = 105;
            Step(offered, PIMWizardStep.CreatePIM, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("PIMNoInterfaceSelected"));
        }
    }
}
