using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.STP;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The RSTP wizard (071) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class RstpWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public RstpWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The RSTP feature is off unless switched on, so the server has no RSTP wizard to take a step.
        /// </summary>
        [Fact]
        public void HasNoRstpWizardWhileTheFeatureIsOff()
        {
            var data = new RstpWizardDataHandler(RstpWizard.WizardType);
            data.RstpWizardStep = RstpWizardStep.getAvailableVirtualLans;

            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("noWizardFoundForWizardData"));
        }
    }
}
