using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using Xunit;
using SerialMode = BELROBEX.NetworkConfigurator.Service.SerialEthernet.AdvancedModeProperty.SerialMode;
using Step = BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>A switch port that takes serial Ethernet services; it loads nothing.</summary>
    public class TestSerialEthernetPort : MonitoredPort, INCPortServiceSerialEthernet
    {
        public TestSerialEthernetPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }

        public bool IsMaster { get; set; }
        public Scenario LoadSerialEthernetService(SerialEthernetServiceTermination termination) => new Scenario(Address, true);
        public Scenario UnloadSerialEthernetService(SerialEthernetServiceTermination termination) => new Scenario(Address, true);
        public Scenario UpdatePollingSetting(SerialEthernetServiceTermination termination) => new Scenario(Address, true);
        public void SetPortSpeed(uint speed, ref MethodResult result) { }
        public void SetAsyncInterfaceType(SerialEthernetDefines.SerialAsyncInterface mode, ref MethodResult result) { }
        public void SetDceDte(SerialEthernetDefines.DceDteModes dceDte, ref MethodResult result) { }
        public void SetMapMode(SerialEthernetDefines.MapModes mapMode, ref MethodResult result) { }
        public SerialEthernetDefines.MapModes DefaultMapMode => SerialEthernetDefines.MapModes.PortServer;
        public void SetDataBits(int dataBits, ref MethodResult result) { }
        public void SetStopBits(int stopBits, ref MethodResult result) { }
        public void SetParity(SerialEthernetDefines.SerialParitySetting parity, ref MethodResult result) { }
        public void SetAsyncSpeedOffset(int speedOffset, ref MethodResult result) { }
        public void SetAsyncPortConfigCommit(ref MethodResult result) { }
        public Scenario PrepareLinkBeforeServiceLoad() => new Scenario(Address, true);
        public Scenario ClearLinkAfterServiceUnload() => new Scenario(Address, true);
        public Scenario UpdateAdvancedSettings(SerialEthernetServiceTermination termination) => new Scenario(Address, true);
        public FullPropertyIdentifier GetSlavePollingMonitoringProperty(SerialEthernet service, INCPort slavePort) => null;
        public FullPropertyIdentifier GetSlavePollingSlavePollMonitoringProperty(SerialEthernet service) => null;
        public FullPropertyIdentifier GetSlavePollingSlaveSpecPollMonitoringProperty(SerialEthernet service) => null;
    }

    public class TestSerialEthernetPortTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorPort
                ? new Dictionary<string, Type> { { "TestSerialEthernetPort", typeof(TestSerialEthernetPort) } }
                : new Dictionary<string, Type>();
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestSerialEthernetPort", new List<string> { "MonitoredLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>The test network with serial Ethernet ports.</summary>
    public class SerialEthernetNetworkFixture : NetworkConfiguratorFixture
    {
        public SerialEthernetNetworkFixture() : base("TestSwitch", "TestSerialEthernetPort")
        {
            new SerialEthernetService.NetworkConfigurator.DefaultBindings().LoadBindings();
        }
    }

    /// <summary>
    /// The serial Ethernet service wizard (072) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class SerialEthernetWizardTests : IClassFixture<SerialEthernetNetworkFixture>
    {
        private readonly SerialEthernetNetworkFixture nc;

        public SerialEthernetWizardTests(SerialEthernetNetworkFixture nc)
        {
            this.nc = nc;
        }

        private SerialEthernetWizardDataHandler Take(SerialEthernetWizardDataHandler handler, int step, out MethodResult result)
        {
            handler.WizardData.WizardStep = step;
            return new SerialEthernetWizardDataHandler((SerialEthernetWizardData)nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A service with a master on one switch and a slave on the other is created with its serial
        /// settings and read back with them, the roles, port ids and the node VLANs; the master/slave check
        /// refuses two slaves.
        /// </summary>
        [Fact]
        public void CreatesAServiceOverTwoSwitchesReadsItBackAndRefusesOnlySlaves()
        {
            var handler = new SerialEthernetWizardDataHandler { ServiceName = "Serial" };
            handler.Baudrate = 9600;
            handler.Parity = SerialEthernetDefines.SerialParitySetting.ParityEven;
            handler.StopBits = 2;
            handler.Polling = false;
            handler.AdvancedMode = SerialMode.DelimiterTimeOut;
            handler.AdvancedModeTimerTimeout = 500;
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 1));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 1));
            handler.SetSelectedMode(NetworkConfiguratorFixture.Port(1, 1), true);
            MethodResult result;
            Take(handler, (int)ServiceSerialEthernetWizardStep.CheckPortMasterSlaveMode, out result);
            Assert.True(result.Success, result.ToString());
            Address created = Take(handler, (int)Step.createService, out result).CreatedService;
            Assert.True(result.Success, result.ToString());
            Assert.NotNull(created);

            var read = Take(new SerialEthernetWizardDataHandler { CreatedService = created }, (int)Step.retrieveService, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("Serial", read.ServiceName);
            Assert.Equal(9600, read.Baudrate);
            Assert.Equal(SerialEthernetDefines.SerialParitySetting.ParityEven, read.Parity);
            Assert.Equal(2, read.StopBits);
            Assert.False(read.Polling);
            Assert.Equal(SerialMode.DelimiterTimeOut, read.AdvancedMode);
            Assert.Equal(500, read.AdvancedModeTimerTimeout);
            Assert.Equal(new Dictionary<Address, bool> { { NetworkConfiguratorFixture.Port(1, 1), true }, { NetworkConfiguratorFixture.Port(2, 1), false } }, read.SelectedModePerPort);
            Assert.Equal(new[] { 1, 2 }, read.SelectedPortIdPerPort.Values.OrderBy(id => id));
            Assert.Equal(new[] { NetworkConfiguratorFixture.Node(1), NetworkConfiguratorFixture.Node(2) }, read.VlanPerNode.Keys.OrderBy(n => n.ToString()));
            Assert.Single(read.VlanPerNode.Values.Distinct());

            handler = new SerialEthernetWizardDataHandler { ServiceName = "Slaves" };
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 2));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 2));
            Take(handler, (int)ServiceSerialEthernetWizardStep.CheckPortMasterSlaveMode, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("serialEthernetAtLeastOneMasterPortToBeDefined"));
        }
    }
}
