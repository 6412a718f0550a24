using BELROBEX.Common;
using BELROBEX.LspPingAndTraceWizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;
using Step = BELROBEX.LspPingAndTraceWizard.LspPingAndTraceDataHandler.LspPingAndTraceWizardStep;
using Wizard = BELROBEX.LspPingAndTraceWizard.LspPingAndTraceWizard;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The LSP ping and trace wizard (050) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class LspPingAndTraceWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public LspPingAndTraceWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The two nodes are checked on an MPLS connection of the configurator: a connection it does
        /// not hold is refused.
        /// </summary>
        [Fact]
        public void RefusesANodeSelectionOnAnUnknownConnection()
        {
            var handler = new LspPingAndTraceDataHandler(Wizard.WizardType)
            {
                WizardStep = Step.CheckNodeSelection,
                Connection = Address.CreateExternalLanAddress(99),
                SourceNode = Node(1),
                DestinationNode = Node(2),
                LspId = -1
            };
            MethodResult result;
            nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("connectionNotFound"));
        }
    }
}
