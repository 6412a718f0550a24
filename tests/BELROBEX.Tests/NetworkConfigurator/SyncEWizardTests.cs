using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.SyncE;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The Sync Ethernet wizard (079) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class SyncEWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public SyncEWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The retrieve step reads the SyncE settings of the nodes that support SyncE: the test
        /// switches do not, so no port is listed.
        /// </summary>
        [Fact]
        public void RetrievesNoSyncEPortsFromSwitchesWithoutSyncE()
        {
            var data = new SyncEWizardDataHandler(SyncEWizard.WizardType);
            data.WizardStep = SyncEWizardDataHandler.SyncEWizardStep.RetrieveProperties;

            MethodResult result;
            var answer = new SyncEWizardDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());
            Assert.Empty(answer.PortEnabledSettings);
        }
    }
}
