using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.WizardExternalLan;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;
using Step = BELROBEX.WizardExternalLan.ExternalLanWizardDataHandler.ExternalLanWizardStep;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The external LAN wizard (016) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class ExternalLanWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public ExternalLanWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        private ExternalLanWizardDataHandler Take(ExternalLanWizardDataHandler handler, out MethodResult result)
        {
            return new ExternalLanWizardDataHandler(nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// An external LAN joins nodes: two ports of one node are refused, and no LAN is left behind.
        /// </summary>
        [Fact]
        public void RefusesAnExternalLanOverTwoPortsOfOneNode()
        {
            MethodResult result;
            var create = new ExternalLanWizardDataHandler(ExternalLanWizard.WizardType)
            {
                ExternalLanWizardStepSelection = Step.createExternalLanStep,
                ExternalLanName = "Loop",
                ExternallanType = BELROBEX.NCDefinitions.ConnectionTypes.ExternalLan,
                AcceptableFrameTypes = ExternalLan.TrunkingMode.Tagged,
                InsertedPorts = new List<Address> { Port(1, 1), Port(1, 2) },
            };
            Assert.Null(Take(create, out result).CreatedExternalLan);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("portNotCompatible"));
            Assert.Null(nc.Configurator.FindElement<IConnection>(Address.CreateExternalLanAddress("Loop")));
        }
    }
}
