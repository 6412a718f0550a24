using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The VRRP wizard (107) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class VrrpWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public VrrpWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The first page lists the virtual routers of the VRRP capable elements (the test switches
        /// are none) and the VRRP ids still free: with no interface selected, 1 to 254.
        /// </summary>
        [Fact]
        public void InitializesWithNoVirtualRoutersAndAllVrrpIdsFree()
        {
            var data = new VRRPDataHandler(VRRPWizard.WizardType);
            data.WizardStep = VRRPWizardStep.InitializeVRRPStep;

            MethodResult result;
            var answer = new VRRPDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());
            Assert.Empty(answer.VRFs);
            Assert.Equal(254, answer.AvailableVRRPIds.Count);
            Assert.Equal(1, answer.AvailableVRRPIds[0]);
        }
    }
}
