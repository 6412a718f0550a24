using System.Linq;
using BELROBEX.Common;
using BELROBEX.LmDmWizard;
using Xunit;
using Step = BELROBEX.LmDmWizard.LmDmDataHandler.LmDmWizardStep;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The LM/DM assurance wizard (048) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class LmDmWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public LmDmWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        private LmDmDataHandler Take(Step step, Address service, Address source, Address destination, out MethodResult result)
        {
            var data = new LmDmDataHandler(LmDmWizard.LmDmWizard.WizardType) { WizardStep = step, Service = service, SourceNode = source, DestinationNode = destination };
            return new LmDmDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// The routes between two nodes of a service are read back; nodes that the service does not
        /// hold have none.
        /// </summary>
        [Fact]
        public void ReadsNoRoutesBetweenNodesTheServiceDoesNotHold()
        {
            MethodResult result;
            Address lan = nc.Client.CreateVirtualLan("Assured", null, null, 400, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            var answer = Take(Step.GetAllPathsBetweenNodes, lan, NetworkConfiguratorFixture.Node(1), NetworkConfiguratorFixture.Node(2), out result);
            Assert.True(result.Success, result.ToString());
            Assert.Empty(answer.PossibleRoutes);
        }

        /// <summary>
        /// The route step names the service or node it cannot find, checking the service first.
        /// </summary>
        [Fact]
        public void NamesTheServiceOrNodeItCannotFind()
        {
            MethodResult result;
            Address missingService = Address.CreateServiceAddress("NoSuchService", AddressSubtypes.VLAN);
            Take(Step.GetAllPathsBetweenNodes, missingService, NetworkConfiguratorFixture.Node(1), NetworkConfiguratorFixture.Node(9), out result);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound") && string.Join(" ", e.Parameters).Contains("NoSuchService"));

            Address lan = nc.Client.CreateVirtualLan("Unrouted", null, null, 401, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Take(Step.GetAllPathsBetweenNodes, lan, NetworkConfiguratorFixture.Node(1), NetworkConfiguratorFixture.Node(9), out result);
            var error = Assert.Single(result.Errors);
            Assert.Contains("elementNotFound", error.ToString());
            Assert.Contains("NE9", string.Join(" ", error.Parameters));
        }

        /// <summary>
        /// A measurement starts only on nodes whose element manager has them reachable: each node that
        /// is not is named, and nothing is sent to the nodes.
        /// </summary>
        [Fact]
        public void RefusesToStartOnNodesThatAreNotReachable()
        {
            MethodResult result;
            Take(Step.Start, Address.CreateServiceAddress("Assured", AddressSubtypes.VLAN), NetworkConfiguratorFixture.Node(1), NetworkConfiguratorFixture.Node(2), out result);
            Assert.False(result.Success);
            Assert.Equal(2, result.Errors.Count(e => e.ToString().Contains("nodeNeedsToBeLoaded")));
            Assert.DoesNotContain(nc.ElementManager.Calls, c => c.MethodName == "RunScenario");
        }
    }
}
