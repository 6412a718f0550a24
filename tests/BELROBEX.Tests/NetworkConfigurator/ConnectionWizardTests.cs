using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Tests.ReportServer;
using BELROBEX.WizardConnection;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;
using Step = BELROBEX.NetworkConfigurator.ServiceWizard.ConnectionWizardDataHandler.ConnectionWizardStep;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The connection wizard (007) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class ConnectionWizardTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public ConnectionWizardTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// A connection is made over selected nodes and links: one without them is refused.
        /// </summary>
        [Fact]
        public void RefusesAConnectionWithoutNodesAndLinks()
        {
            MethodResult result;
            var handler = new ConnectionWizardDataHandler(new ConnectionWizardData(typeof(ConnectionWizard).Name))
            {
                ConnectionWizardStepSelection = Step.CreateXTRANConnection,
                ConnectionName = "Backbone",
                SelectedTopology = (int)NCDefinitions.TopologyTypes.Point2Point,
            };
            nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("connectionNotAvailable"));
        }

        /// <summary>
        /// The GUI's pages name the step in the wizard data's step number (GuiConnectionWizard.DoValidStep):
        /// the configurator takes that step, not its first one.
        /// </summary>
        [Fact]
        public void TakesTheStepNamedInTheWizardDataStepNumber()
        {
            MethodResult result;
            var data = new ConnectionWizardData(typeof(ConnectionWizard).Name);
            new ConnectionWizardDataHandler(data) { ConnectionName = "Backbone", SelectedTopology = (int)NCDefinitions.TopologyTypes.Point2Point };
            data.WizardStep = (int)Step.CreateXTRANConnection;
            nc.Client.TakeWizardStep(data, nc.Cookie, out result);
            Assert.Contains(result.Errors, e => e.ToString().Contains("connectionNotAvailable"));
        }
    }

    /// <summary>
    /// The connection wizard's modify steps on the point-to-point tunnel over the WAN link of the
    /// report tests' network.
    /// </summary>
    [Collection("Database")]
    public class ConnectionWizardModifyTests : IClassFixture<NetworkReportFixture>
    {
        private readonly NetworkReportFixture nc;

        public ConnectionWizardModifyTests(NetworkReportFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>The wizard data of the tunnel, as the retrieve step of a modification gives it.</summary>
        private ConnectionWizardDataHandler RetrieveTunnel()
        {
            MethodResult result;
            var handler = new ConnectionWizardDataHandler(new ConnectionWizardData(typeof(ConnectionWizard).Name))
            {
                ConnectionWizardStepSelection = Step.RetrieveConnectionConfig,
                IsModifying = true,
                XTRANConnection = nc.Tunnel,
            };
            handler = new ConnectionWizardDataHandler(nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());
            return handler;
        }

        /// <summary>
        /// The retrieved tunnel offers every topology: a logical ring chosen for a tunnel that is no
        /// ring sets no ring priority, and the modification is saved.
        /// </summary>
        [Fact]
        public void ModifiesATunnelThatIsNoRingWithARingTopologyChosen()
        {
            MethodResult result;
            var handler = RetrieveTunnel();
            Assert.Contains((int)NCDefinitions.TopologyTypes.Ring, handler.AvailableTopologies);
            handler.SelectedTopology = (int)NCDefinitions.TopologyTypes.Ring;
            handler.ConnectionWizardStepSelection = Step.SendCommandAndUpdateConnectionConfig;
            nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
        }

        /// <summary>
        /// The summary of a modification, with a sub-ring chosen for a tunnel that is no ring, is
        /// read without ring settings.
        /// </summary>
        [Fact]
        public void SummarizesATunnelThatIsNoRingWithASubRingChosen()
        {
            MethodResult result;
            var handler = RetrieveTunnel();
            handler.SelectedTopology = (int)NCDefinitions.TopologyTypes.SubRing;
            handler.WtrTime = 5;
            handler.ConnectionWizardStepSelection = Step.ViewXTRANConnectionSummaryInformation;
            nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
        }

        /// <summary>
        /// A meshed topology over the WAN link holding only a protection LSP: besides the missing
        /// main path, the protection LSP that protects no working LSP is refused.
        /// </summary>
        [Fact]
        public void RefusesAMeshProtectionLspThatProtectsNoWorkingLsp()
        {
            var result = new MethodResult();
            var nodes = new List<INode> { nc.Configurator.FindElement<INode>(Node(1)), nc.Configurator.FindElement<INode>(Node(2)) };
            var mesh = new MeshedXtranConnection(nc.Configurator, "Mesh", NCDefinitions.TopologyTypes.Mesh);
            var lsps = mesh.CreatePseudiWiresForSelectedLinks(new List<IWanLink> { nc.Configurator.FindElement<IWanLink>(nc.Link) }, nodes, false, -1, null, ref result);
            lsps.Single().IsProtectionLsp = true;
            Assert.True(result.Success, result.ToString());

            mesh.VerifyCorrectConnection(lsps, nodes, ref result);
            Assert.Equal(2, result.Errors.Count(e => e.ToString().Contains("illegalLinkSelectionForMeshTopology")));
        }
    }
}
