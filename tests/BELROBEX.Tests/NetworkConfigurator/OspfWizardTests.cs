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
    /// <summary>
    /// The OSPF wizard (063) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class OspfWizardTests : IClassFixture<Nx0SwitchFixture>
    {
        private readonly Nx0SwitchFixture nc;

        public OspfWizardTests(Nx0SwitchFixture nc)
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
