using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The static routing wizard (070) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class StaticRoutingWizardTests : IClassFixture<Nx0SwitchFixture>
    {
        private readonly Nx0SwitchFixture nc;

        public StaticRoutingWizardTests(Nx0SwitchFixture nc)
        {
            this.nc = nc;
        }

        private StaticRoutingDataHandler Step(StaticRoutingDataHandler data, StaticRoutingDataHandler.StaticRoutingWizardStep step, out MethodResult result)
        {
            data.WizardStep = step;
            return new StaticRoutingDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        private static StaticRoutingRule Rule(string destination, string via) => new StaticRoutingRule { DestinationAddress = destination, ViaAddress = via };

        /// <summary>
        /// A static routing protocol with one route on a virtual router of NE1 is created and read back
        /// with its router and route; one on an unknown virtual router is refused.
        /// </summary>
        [Fact]
        public void CreatesStaticRoutingOnAVirtualRouterAndReadsItBack()
        {
            MethodResult result;
            var vrf = new VrfDataHandler(VRFWizard.WizardType) { WizardStep = VrfDataHandler.VrfWizardStep.createVrfInstance };
            vrf.SelectedOwner = Node(1);
            vrf.InstanceName = "Edge";
            vrf.PortData = new List<VRFPort> { new VRFPort(Port(1, 2), "10.0.3.1/24", null) };
            Address router = new VrfDataHandler(nc.Client.TakeWizardStep(vrf.WizardData, nc.Cookie, out result)).CreatedVRFInstance;
            Assert.True(result.Success, result.ToString());

            var created = Step(new StaticRoutingDataHandler(RoutingWizard.WizardType) { SelectedVrfInstance = router, RoutingRules = new List<StaticRoutingRule> { Rule("192.168.5.0/24", "10.0.3.2") } },
                StaticRoutingDataHandler.StaticRoutingWizardStep.createStaticRoutingProtocol, out result);
            Assert.True(result.Success, result.ToString());

            var read = Step(new StaticRoutingDataHandler(RoutingWizard.WizardType) { CreatedProtocol = created.CreatedProtocol },
                StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(router, read.SelectedVrfInstance);
            Assert.Equal("192.168.5.0/24", read.RoutingRules.Single().DestinationAddress);

            var nowhere = Address.FromString(router.ToString().Replace("Edge", "Nowhere"));
            Step(new StaticRoutingDataHandler(RoutingWizard.WizardType) { SelectedVrfInstance = nowhere, RoutingRules = new List<StaticRoutingRule> { Rule("192.168.6.0/24", "10.0.3.2") } },
                StaticRoutingDataHandler.StaticRoutingWizardStep.createStaticRoutingProtocol, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound"));
        }
    }
}
