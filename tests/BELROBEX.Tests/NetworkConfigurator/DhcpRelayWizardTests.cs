using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DHCPRelay;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The DHCP relay wizard (011) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class DhcpRelayWizardTests : IClassFixture<Nx0SwitchFixture>
    {
        private readonly Nx0SwitchFixture nc;

        public DhcpRelayWizardTests(Nx0SwitchFixture nc)
        {
            this.nc = nc;
        }

        private DHCPRelayDataHandler Take(DHCPRelayWizardStep step, Address router, out MethodResult result)
        {
            var data = new DHCPRelayDataHandler(DHCPRelayWizard.WizardType) { WizardStep = step, SelectedRouter = router };
            return new DHCPRelayDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A virtual router without a relay is offered for one; an address of no router is refused.
        /// </summary>
        [Fact]
        public void OffersAVirtualRouterAndRefusesAnAddressOfNone()
        {
            MethodResult result;
            var vrf = new VrfDataHandler(VRFWizard.WizardType) { WizardStep = VrfDataHandler.VrfWizardStep.createVrfInstance, SelectedOwner = Node(1), InstanceName = "Relayed" };
            vrf.PortData = new List<VRFPort> { new VRFPort(Port(1, 2), "10.0.20.1/24", null) };
            Address router = new VrfDataHandler(nc.Client.TakeWizardStep(vrf.WizardData, nc.Cookie, out result)).CreatedVRFInstance;
            Assert.True(result.Success, result.ToString());

            var offered = Take(DHCPRelayWizardStep.InitializeDHCPRelay, null, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(router, offered.AvailableRouters);

            Take(DHCPRelayWizardStep.InitializeVirtualRouter, Node(9), out result);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound"));
        }

        /// <summary>
        /// Loading a router's interfaces again (back and forward in the wizard), with the data the
        /// first load left, gives the same interfaces once more.
        /// </summary>
        [Fact]
        public void LoadsTheRoutersInterfacesAgainWhenTheStepIsTakenAgain()
        {
            MethodResult result;
            var vrf = new VrfDataHandler(VRFWizard.WizardType) { WizardStep = VrfDataHandler.VrfWizardStep.createVrfInstance, SelectedOwner = Node(2), InstanceName = "Reloaded" };
            vrf.PortData = new List<VRFPort> { new VRFPort(Port(2, 2), "10.0.21.1/24", null) };
            Address router = new VrfDataHandler(nc.Client.TakeWizardStep(vrf.WizardData, nc.Cookie, out result)).CreatedVRFInstance;
            Assert.True(result.Success, result.ToString());

            var data = new DHCPRelayDataHandler(DHCPRelayWizard.WizardType) { WizardStep = DHCPRelayWizardStep.InitializeVirtualRouter, SelectedRouter = router };
            data.VRFInterfaces.Add(Port(2, 2), "10.0.21.1/24");
            var reloaded = new DHCPRelayDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());
            Assert.Equal(new Dictionary<Address, string> { { Port(2, 2), "10.0.21.1/24" } }, reloaded.VRFInterfaces);
        }

        /// <summary>
        /// Wizard data made without a wizard type names the DHCP relay wizard by its key, its class
        /// name, so the configurator takes the step.
        /// </summary>
        [Fact]
        public void TakesAStepOnWizardDataMadeWithoutAWizardType()
        {
            MethodResult result;
            var data = new DHCPRelayDataHandler(new DHCPRelayWizardData()) { WizardStep = DHCPRelayWizardStep.InitializeDHCPRelay };
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
        }
    }
}
