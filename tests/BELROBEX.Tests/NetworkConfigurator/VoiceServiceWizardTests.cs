using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using Xunit;
using Step = BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>An FXS (analogue phone) port of a switch that takes voice services; it loads nothing.</summary>
    public class TestFxsPort : MonitoredPort, INCVoiceServiceFxsPort
    {
        public TestFxsPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }

        public int LinePortId => Address.Id;
        public Scenario LoadVoiceApplicationToPort(VoiceServiceLinePortConfig config) => new Scenario(Address, true);
        public Scenario UnLoadVoiceApplicationFromPort(VoiceServiceLinePortConfig config) => new Scenario(Address, true);
        public Scenario ModifyVoiceApplicationOnPort(VoiceServiceLinePortConfig configured, VoiceServiceLinePortConfig measured) => new Scenario(Address, true);
        public Scenario LoadVoiceApplicationToPort(VoiceServiceLineAccountConfig config) => new Scenario(Address, true);
        public Scenario UnLoadVoiceApplicationFromPort(VoiceServiceLineAccountConfig config) => new Scenario(Address, true);
        public Scenario ModifyVoiceApplicationOnPort(VoiceServiceLineAccountConfig configured, VoiceServiceLineAccountConfig measured) => new Scenario(Address, true);
        public FullPropertyIdentifier GetAccountStatusMonitoringProperty(int serviceInstance) => null;
    }

    public class TestFxsPortTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorPort
                ? new Dictionary<string, Type> { { "TestFxsPort", typeof(TestFxsPort) } }
                : new Dictionary<string, Type>();
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestFxsPort", new List<string> { "MonitoredLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>The test network with FXS ports P1 to P4 (two port pairs) on each switch.</summary>
    public class FxsNetworkFixture : NetworkConfiguratorFixture
    {
        protected override NetworkElementData SwitchWithPorts(int id, string nodeType, string portType)
        {
            var data = base.SwitchWithPorts(id, nodeType, portType);
            MethodResult result = new MethodResult();
            data.AddChild(new NetworkElementData(Port(id, 3), portType), ref result);
            data.AddChild(new NetworkElementData(Port(id, 4), portType), ref result);
            return data;
        }

        public FxsNetworkFixture() : base("TestSwitch", "TestFxsPort")
        {
            new global::VoiceServiceWizard.DefaultBindings().LoadBindings();
        }
    }

    /// <summary>
    /// The voice service wizard (105) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class VoiceServiceWizardTests : IClassFixture<FxsNetworkFixture>
    {
        private readonly FxsNetworkFixture nc;

        public VoiceServiceWizardTests(FxsNetworkFixture nc)
        {
            this.nc = nc;
        }

        private VoiceServiceWizardDataHandler Take(VoiceServiceWizardDataHandler handler, Step step, out MethodResult result)
        {
            handler.WizardData.WizardStep = (int)step;
            return new VoiceServiceWizardDataHandler((VoiceServiceWizardData)nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
        }

        private static VoiceServiceWizardDataHandler Serverless(int vlan)
        {
            var handler = new VoiceServiceWizardDataHandler { ServiceName = "Voice", SelectedMode = Mode.ServerLess, VlanBased = true, DefaultVlan = vlan };
            foreach (int node in new[] { 1, 2 })
            {
                handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(node, 1));
                handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(node, 2));
            }
            return handler;
        }

        /// <summary>
        /// A serverless voice service over the FXS port pairs of two switches is created on its VLAN and
        /// read back with its mode; one on VLAN 2 (below the voice services' lowest, 3) is refused.
        /// </summary>
        [Fact]
        public void CreatesAServerlessVoiceServiceReadsItBackAndRefusesALowVlan()
        {
            MethodResult result;
            Take(Serverless(2), Step.createService, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("voiceServiceRequiredVlanId"));

            Address created = Take(Serverless(300), Step.createService, out result).CreatedService;
            Assert.True(result.Success, result.ToString());
            Assert.NotNull(created);

            var read = Take(new VoiceServiceWizardDataHandler { CreatedService = created }, Step.retrieveService, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("Voice", read.ServiceName);
            Assert.Equal(Mode.ServerLess, read.SelectedMode);
            Assert.Equal(300, read.DefaultVlan);
            Assert.Equal(4, read.SelectedPorts.Count());
        }

        /// <summary>
        /// The voice application wizard's check of the port settings refuses, on a serverless voice
        /// service over NE1's ports P3 and P4, a display name longer than 63 characters.
        /// </summary>
        [Fact]
        public void RefusesATooLongDisplayNameOfAPortOnAServerlessVoiceService()
        {
            var handler = new VoiceServiceWizardDataHandler { ServiceName = "Voice P3", SelectedMode = Mode.ServerLess, VlanBased = true, DefaultVlan = 301 };
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 3));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 4));
            MethodResult result;
            Address service = Take(handler, Step.createService, out result).CreatedService;
            Assert.True(result.Success, result.ToString());

            var app = new VoiceProtocolAppWizardDataHandler { WizardStep = VoiceProtocolAppWizardStep.VerifyFxsPortPropertiesForService, SelectedServiceAddress = service, SelectedServiceMode = Mode.ServerLess };
            app.FxsPortPropertiesDictionary.Add(NetworkConfiguratorFixture.Port(1, 3), new FxsPortProperties(false) { DisplayName = new string('a', 64), UserName = "" });
            nc.Client.TakeWizardStep(app.WizardData, nc.Cookie, out result);
            Assert.Contains(result.Errors, e => e.ToString().Contains("voiceApplicationDisplayNameTooLong"));
        }
    }
}
