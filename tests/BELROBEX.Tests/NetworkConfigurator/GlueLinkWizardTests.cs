using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The glue link wizard (028) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class GlueLinkWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public GlueLinkWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// Only WAN links are glued: a monitored link as the first link is refused as unknown.
        /// </summary>
        [Fact]
        public void RefusesAMonitoredLinkAsTheFirstLinkToGlue()
        {
            MethodResult result;
            var link = new LinkAddress(Port(1, 2), Port(2, 2));
            nc.Client.CreateLink(link, "MonitoredLink", nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            var handler = new GlueLinkWizardDataHandler(new GlueLinkWizardData(BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard.WizardType)) { WizardStep = GlueLinkWizardStep.RetrieveSecondAvailableLinks, GlueLinkList = new List<LinkAddress> { link } };
            nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("unknownLink"));
        }
    }
}
