using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Ntp;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The NTP wizard (057) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class NtpWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public NtpWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The retrieve step reads the NTP settings of the nodes that support NTP: the test switches
        /// do not, and with no entry point the default server address stays empty.
        /// </summary>
        [Fact]
        public void RetrievesNoNtpSettingsFromSwitchesWithoutNtp()
        {
            var data = new NtpWizardDataHandler(new NtpWizardDataHandler().CreateWizardDataForType(NtpWizard.WizardType));
            data.WizardStep = NtpWizardDataHandler.NtpWizardStep.RetrieveProperties;

            MethodResult result;
            var answer = new NtpWizardDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());
            Assert.Empty(answer.NtpTypeSettings);
            Assert.Equal("", answer.DefaultIpAddress);
        }
    }
}
