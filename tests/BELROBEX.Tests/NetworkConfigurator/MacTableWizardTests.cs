using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The MAC table wizard (109) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class MacTableWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public MacTableWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// The measured MAC table is read from a node with a MAC table: the test switch has none.
        /// </summary>
        [Fact]
        public void RefusesToReadTheMacTableOfANodeWithoutOne()
        {
            var data = (XtranMacTableWizardData)new XtranMacTableWizardDataHandler().CreateWizardDataForType(XtranMacTableWizard.WizardType);
            data.WizardStep = (int)XtranMacTableWizardStep.RetrieveCurrentMacTable;
            data.NodeAddress = Node(1);

            MethodResult result;
            nc.Client.TakeWizardStep(data, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound"));
        }
    }
}
