using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The VLAN routing wizard (104) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class VlanRoutingWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public VlanRoutingWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The retrieve step reads the configuration of a VLAN routing protocol: a switch is not one.
        /// </summary>
        [Fact]
        public void RefusesToRetrieveTheConfigurationOfAnElementThatIsNoVlanRouting()
        {
            var data = new VLANRoutingDataHandler(VLANRoutingWizard.WizardType);
            data.WizardStep = VLANRoutingDataHandler.VLANRoutingWizardStep.retrieveCurrentConfiguration;
            data.CreatedProtocol = Node(1);

            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound"));
        }
    }
}
