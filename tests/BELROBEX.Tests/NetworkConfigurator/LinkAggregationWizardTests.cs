using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator;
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

        /// <summary>
        /// A link aggregation with no member that takes part in MSTP has the MSTP default path cost.
        /// </summary>
        [Fact]
        public void AnAggregationWithoutMstpMembersHasTheDefaultPathCost()
        {
            var node = nc.Configurator.FindElement<INode>(NetworkConfiguratorFixture.Node(1));
            var lag = new BELROBEX.NetworkConfigurator.LinkAggregation.LinkAggregation(nc.Configurator,
                new NetworkElementData(Address.CreateAddress(NetworkConfiguratorFixture.Node(1), 19, "LAG1", 1, AddressType.PortAddress), "LinkAggregation"), node);
            Assert.Equal(BELROBEX.NetworkConfigurator.MSTP.MSTP.DEFAULT_PATH_COST, lag.GetDefaultPathCost());
        }
    }
}
