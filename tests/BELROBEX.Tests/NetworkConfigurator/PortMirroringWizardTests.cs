using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The port mirroring wizard (052) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class PortMirroringWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public PortMirroringWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// A mirroring destination is a mirroring port of a node that mirrors: the test switch's
        /// port is neither.
        /// </summary>
        [Fact]
        public void RefusesADestinationPortThatCannotMirror()
        {
            var data = new PortMirroringDataHandler(PortMirroringWizard.WizardType);
            data.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.selectedDestinationPort;
            data.SelectedDestinationPort = Port(1, 1);

            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound"));
            Assert.Contains(result.Errors, e => e.ToString().Contains("illegalMirroringDestinationPort"));
        }
    }
}
