using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The MAC ACL wizard (051) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class MacAclWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public MacAclWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// A MAC ACL is made on a virtual LAN that supports it: a switch is none.
        /// </summary>
        [Fact]
        public void RefusesAnAclOnAnElementThatIsNoMacAclVirtualLan()
        {
            var data = new MACACLDataHandler(new MacAclWizardData());
            data.WizardStep = MACACLWizardStep.CreateAcl;
            data.Name = "ACL";
            data.SelectedVLAN = Node(1);

            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("virtualLanNotFound"));
        }

        /// <summary>
        /// A modification whose ACL is no longer there and whose rules carry no MAC address is
        /// refused as an empty ACL.
        /// </summary>
        [Fact]
        public void RefusesAModifiedAclThatIsGoneAndHasNoMacAddress()
        {
            var data = new MACACLDataHandler(new MacAclWizardData());
            data.WizardStep = MACACLWizardStep.CreateAcl;
            data.ModifyMode = true;
            data.Name = "ACL";
            data.CreatedProtocol = Address.CreateAddress(Address.CreateAddress(AddressType.RootAddress), 999, "ACL", 999, AddressType.ProtocolAddress);

            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.Contains(result.Errors, e => e.ToString().Contains("illegalMacAclConfigurationWouldBeEmpty"));
        }
    }
}
