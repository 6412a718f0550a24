using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The IP ACL wizard (001) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class IpAclWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public IpAclWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        private IpAclDataHandler Step(IpAclDataHandler.IpAclWizardStep step, Address service, Address protocol, out MethodResult result)
        {
            var handler = new IpAclDataHandler(IpAclWizard.WizardType) { WizardStep = step, SelectedService = service, CreatedProtocol = protocol };
            return new IpAclDataHandler(nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A service is offered for IP ACL only with a port that carries IP ACLs; an IP ACL
        /// without rules is refused.
        /// </summary>
        [Fact]
        public void OffersOnlyServicesWithIpAclPortsAndRefusesAnAclWithoutRules()
        {
            MethodResult result;
            Address lan = nc.Client.CreateVirtualLan("Servers", null, null, 400, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            Assert.DoesNotContain(lan, Step(IpAclDataHandler.IpAclWizardStep.GetAvailableVlans, null, null, out result).AvailableServices);
            Assert.True(result.Success, result.ToString());

            Assert.Null(Step(IpAclDataHandler.IpAclWizardStep.CreateIpAcl, lan, null, out result).CreatedProtocol);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("ipAclIllegalConfigurationNoRulesAreCreated"));
        }
    }
}
