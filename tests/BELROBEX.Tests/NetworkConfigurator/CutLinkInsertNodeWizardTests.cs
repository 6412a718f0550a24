using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The cut link / insert node wizard (009) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class CutLinkInsertNodeWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public CutLinkInsertNodeWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        private CutLinkInsertNodeWizardDataHandler Take(CutLinkInsertNodeWizardStep step, Address cutLink, out MethodResult result)
        {
            var handler = new CutLinkInsertNodeWizardDataHandler(new CutLinkInsertNodeWizardData(BELROBEX.NetworkConfigurator.Wizard.CutLinkInsertNodeWizard.WizardType)) { WizardStep = step, CutLinkAddress = cutLink };
            return new CutLinkInsertNodeWizardDataHandler(nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// Only WAN links can be cut: a monitored link between NE1 and NE2 is not offered, and
        /// cutting it is refused.
        /// </summary>
        [Fact]
        public void OffersOnlyWanLinksAndRefusesToCutAMonitoredLink()
        {
            MethodResult result;
            var link = new LinkAddress(Port(1, 1), Port(2, 1));
            nc.Client.CreateLink(link, "MonitoredLink", nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            Assert.DoesNotContain(link, Take(CutLinkInsertNodeWizardStep.RetrieveAvailableLinks, null, out result).AvailableLinks);
            Assert.True(result.Success, result.ToString());

            Take(CutLinkInsertNodeWizardStep.RetrieveAvaiableNodes, link, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("CutLinkInsertNodeSelectedLinkNotValid"));
        }
    }
}
