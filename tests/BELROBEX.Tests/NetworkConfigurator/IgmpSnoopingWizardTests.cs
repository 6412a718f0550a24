using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The IGMP snooping wizard (037) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class IgmpSnoopingWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public IgmpSnoopingWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// Snooping runs on VLAN-based services only: a virtual LAN (port based) is not offered;
        /// and snooping is created only with at least one card that has it enabled.
        /// </summary>
        [Fact]
        public void OffersOnlyVlanBasedServicesAndRefusesSnoopingWithoutAnEnabledCard()
        {
            MethodResult result;
            Address lan = nc.Client.CreateVirtualLan("Cameras", null, null, 300, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            var handler = new IgmpSnoopingWizardDataHandler(new IgmpSnoopingWizardData()) { IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetAvailableVLANsStep };
            var offered = (IgmpSnoopingWizardData)nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.DoesNotContain(lan, offered.AvailableVLans.Keys);

            handler = new IgmpSnoopingWizardDataHandler(offered) { IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.CreateIGMPSnooping, SelectedVLAN = lan };
            nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("IgmpSnoopingAtLeastOneCardMustHaveIgmpSnoopingEnabled"));
        }
    }
}
