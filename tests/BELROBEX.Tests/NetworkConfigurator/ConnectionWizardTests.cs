using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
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
        /// A modification that renames the tunnel but is refused for an HQoS priority given with
        /// HQoS off gives the network monitor, told of the new name, the tunnel's old name back.
        /// </summary>
        [Fact]
        public void ARefusedModificationGivesTheNetworkMonitorTheTunnelsOldNameBack()
        {
            MethodResult result;
            var handler = RetrieveTunnel();
            handler.ConnectionName = "Trunk";
            handler.HQosApplicationPriority = 3;
            handler.ConnectionWizardStepSelection = Step.SendCommandAndUpdateConnectionConfig;
            var monitor = nc.Configurator.NetworkMonitor;
            var recording = new Answering<IWCFNetworkMonitor>();
            nc.Configurator.StubNetworkMonitors(new Dictionary<int, IWCFNetworkMonitor> { { 1, recording.Client } });
            try
            {
                nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            }
            finally
            {
                nc.Configurator.StubNetworkMonitors(new Dictionary<int, IWCFNetworkMonitor> { { 1, monitor } });
            }
            Assert.Contains(result.Errors, e => e.ToString().Contains("hqosApplicationPriorityOutOfRange"));
            Assert.Equal("Backbone", ((Address)recording.Calls.Last(c => c.MethodName == "ChangeConnectionName").Args[0]).Name);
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

        /// <summary>A ring that keeps the bandwidth it adds to its pseudowires for all of a service's ring ports.</summary>
        private class RingKeepingOneTimeBandwidth : RingXtranConnection
        {
            public readonly List<BandwidthProfile> OneTime = new List<BandwidthProfile>();

            public RingKeepingOneTimeBandwidth(INetworkElementContainer nc) : base(nc, "Ring", NCDefinitions.TopologyTypes.Ring)
            {
            }

            protected override void AddQosLspDefaultsForAc(IService service, INCPort port, BandwidthProfile bwProfile)
            {
                if (port == null)
                    OneTime.Add(bwProfile);
            }
        }

        /// <summary>
        /// A service with ports of 1000, 3000 and 2000 kbit/s on the ring's nodes: the ring carries
        /// once the sum of all but the largest, 3000 kbit/s.
        /// </summary>
        [Fact]
        public void AddsToARingTheBandwidthOfAllButTheLargestRingPort()
        {
            var result = new MethodResult();
            var nodes = new List<INode> { nc.Configurator.FindElement<INode>(Node(1)), nc.Configurator.FindElement<INode>(Node(2)) };
            var ring = new RingKeepingOneTimeBandwidth(nc.Configurator);
            ring.AddLSP(ring.CreatePseudiWiresForSelectedLinks(new List<IWanLink> { nc.Configurator.FindElement<IWanLink>(nc.Link) }, nodes, false, -1, null, ref result).Single(), ref result);
            Assert.True(result.Success, result.ToString());

            var profiles = new Dictionary<INCPort, BandwidthProfile>();
            foreach (var cir in new[] { 1000, 3000, 2000 })
            {
                var node = nodes[profiles.Count % 2];
                profiles.Add(new Answering<INCPort>(call => call.MethodName == "get_QosConfigurable" ? true : call.MethodName == "get_Node" ? (object)node : null).Client, new BandwidthProfile(cir, 0));
            }
            var service = new Answering<IService>(call =>
            {
                switch (call.MethodName)
                {
                    case "get_InsertedPorts": return profiles.Keys.ToList();
                    case "get_ConnectionList": return new List<IConnection>();
                    case "GetQosPortToUse": return call.Args[0];
                    case "GetPortBandwidthProfile": return profiles[(INCPort)call.Args[0]];
                    default: return null;
                }
            }).Client;

            ring.AddQosLspDefaultsForService(service, BandwidthProfile.MIN_PACKET_SIZE);
            Assert.Equal(new BandwidthProfile(3000, 0).ToNetworkBandwidth(BandwidthProfile.MIN_PACKET_SIZE, 0), ring.OneTime.Single());
        }
    }
}
