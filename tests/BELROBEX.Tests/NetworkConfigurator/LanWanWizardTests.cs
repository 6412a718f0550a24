using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.LanWan;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The LAN/WAN property wizard (045) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class LanWanWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public LanWanWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The wizard is offered as a property wizard, and reads a LAN/WAN setting only from ports
        /// that have one (ILanWanPort): the test switches' monitored ports give none.
        /// </summary>
        [Fact]
        public void IsAPropertyWizardAndReadsNoSettingFromPortsWithoutOne()
        {
            MethodResult result;
            Assert.Contains(LanWanWizard.WizardType, nc.Client.GetPropertyWizards(nc.Cookie, out result));

            var handler = new LanWanWizardDataHandler { WizardStep = LanWanWizardDataHandler.LanWanWizardStep.RetrieveProperties };
            var read = new LanWanWizardDataHandler((LanWanWizardData)nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());
            Assert.Empty(read.LanWanProperties);
            Assert.Empty(read.LinkPorts);
        }
    }
}
