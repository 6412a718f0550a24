using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IGMP;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The IGMP wizard (036) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class IgmpWizardTests : IClassFixture<Nx0SwitchFixture>
    {
        private readonly Nx0SwitchFixture nc;

        public IgmpWizardTests(Nx0SwitchFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// An IGMP instance on a VLAN for a virtual router of NE1 is created with its settings and
        /// runs on that router.
        /// </summary>
        [Fact]
        public void CreatesAnIgmpInstanceForAVirtualRouter()
        {
            MethodResult result;
            // Virtual routers other test classes left in the database come back without their owners.
            nc.Client.DeleteProtocols(nc.Configurator.ProtocolList.OfType<IVirtualRouter>().Select(p => p.Address).ToList(), nc.Cookie, out result);
            var vrf = new VrfDataHandler(VRFWizard.WizardType) { WizardStep = VrfDataHandler.VrfWizardStep.createVrfInstance };
            vrf.SelectedOwner = Node(1);
            vrf.InstanceName = "Multicast";
            vrf.PortData = new List<VRFPort> { new VRFPort(Port(1, 1), "10.0.1.1/24", null) };
            Address router = new VrfDataHandler(nc.Client.TakeWizardStep(vrf.WizardData, nc.Cookie, out result)).CreatedVRFInstance;
            Assert.True(result.Success, result.ToString());
            Address lan = nc.Client.CreateVirtualLan("Receivers", null, null, 310, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            var data = new IgmpDataHandler(new IgmpWizardData()) { WizardStep = IgmpWizardStep.CreateIgmp };
            data.LoadAvailableVLANs(new List<Address> { lan });
            data.SelectedVLAN = lan;
            data.AvailableVRFs = new List<Address> { router };
            data.SelectedVRFs = new List<Address> { router };
            data.Robustness = 3;
            var created = new IgmpDataHandler((IgmpWizardData)nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());

            IIGMP igmp = nc.Configurator.FindElement<IIGMP>(created.CreatedProtocol);
            Assert.Equal(3, igmp.Robustness);
            Assert.Equal(lan, igmp.Service.Address);
            Assert.Equal(new[] { router }, igmp.SelectedVirtualRouters.Select(v => v.Address));
        }

        /// <summary>
        /// The create step refuses a router that was not offered and a maximum response time not
        /// below ten query intervals, and creates no IGMP instance.
        /// </summary>
        [Fact]
        public void RefusesAnIgmpInstanceOnARouterNotOfferedWithATooLongResponseTime()
        {
            var data = new IgmpDataHandler(new IgmpWizardData()) { WizardStep = IgmpWizardStep.CreateIgmp, Name = "Igmp1" };
            data.SelectedVRFs = new List<Address> { Node(1) };
            data.QueryInterval = 10;
            data.QueryMaxResponseTime = 100;

            int instances = nc.Configurator.ProtocolList.OfType<IIGMP>().Count();
            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("IgmpWrongVRFAdded"));
            Assert.Contains(result.Errors, e => e.ToString().Contains("IGMPQueryMaxResponseTimeMustBeLessThanQueryInterval"));
            Assert.DoesNotContain(result.Errors, e => e.ToString().Contains("IgmpNameCanNotBeEmpty"));
            Assert.Equal(instances, nc.Configurator.ProtocolList.OfType<IIGMP>().Count());
        }
    }
}
