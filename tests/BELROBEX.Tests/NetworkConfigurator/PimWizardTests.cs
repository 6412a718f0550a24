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
    /// <summary>
    /// The PIM wizard (064) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class PimWizardTests : IClassFixture<Nx0SwitchFixture>
    {
        private readonly Nx0SwitchFixture nc;

        public PimWizardTests(Nx0SwitchFixture nc)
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
