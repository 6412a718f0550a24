using BELROBEX.Common;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The static MAC table wizard (078) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class StaticMacTableWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public StaticMacTableWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// Only services with the static MAC table add-on are offered: the network has none.
        /// </summary>
        [Fact]
        public void OffersNoServiceWithoutTheStaticMacTableAddon()
        {
            MethodResult result;
            var data = new StaticMacTableWizardData(BELROBEX.NetworkConfigurator.Wizard.StaticMacTableWizard.WizardType);
            data.WizardStep = (int)StaticMacTableWizardStep.RetrieveStaticMacTableEnabledServices;
            var answer = (StaticMacTableWizardData)nc.Client.TakeWizardStep(data, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Empty(answer.AvailableServices);
        }
    }
}
