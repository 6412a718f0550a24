using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IGMP;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The IGMP wizard (036) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class IgmpWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public IgmpWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The create step refuses a router that was not offered and a maximum response time not
        /// below ten query intervals, and creates no IGMP instance.
        /// </summary>
        [Fact]
        public void RefusesAnIgmpInstanceOnARouterNotOfferedWithATooLongResponseTime()
        {
            var data = new IgmpDataHandler(new IgmpWizardData()) { WizardStep = IgmpWizardStep.CreateIgmp, Name = "Igmp1" };
            data.SelectedVRFs = new List<Address> { Node(1) };
            data.QueryInterval = 10;
            data.QueryMaxResponseTime = 100;

            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("IgmpWrongVRFAdded"));
            Assert.Contains(result.Errors, e => e.ToString().Contains("IGMPQueryMaxResponseTimeMustBeLessThanQueryInterval"));
            Assert.DoesNotContain(result.Errors, e => e.ToString().Contains("IgmpNameCanNotBeEmpty"));
            Assert.Empty(nc.Configurator.ProtocolList.OfType<IIGMP>());
        }
    }
}
