using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The link aggregation wizard (047) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class LinkAggregationWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public LinkAggregationWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// A link aggregation takes the ports of one element: one over a port of each test switch is refused.
        /// </summary>
        [Fact]
        public void RefusesAnAggregationOverPortsOfTwoSwitches()
        {
            var data = new LinkAggregationWizardDataHandler(LinkAggregationWizard.WizardType);
            data.LinkAggregationWizardStepSelection = LinkAggregationWizardDataHandler.LinkAggregationWizardStep.createLinkAggregationStep;
            data.InsertPort(NetworkConfiguratorFixture.Port(1, 1));
            data.InsertPort(NetworkConfiguratorFixture.Port(2, 1));

            MethodResult result;
            nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("aggregationMultipleLoadOwners"));
        }
    }
}
