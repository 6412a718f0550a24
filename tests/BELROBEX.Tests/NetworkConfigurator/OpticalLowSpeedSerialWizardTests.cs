using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using Xunit;
using static BELROBEX.NetworkConfigurator.Service.OpticalLowSpeedSerialDefines;
using Step = BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>A switch port that takes optical low speed serial services; it loads nothing.</summary>
    public class TestOpticalSerialPort : MonitoredPort, INCPortServiceOpticalLowSpeedSerial
    {
        public TestOpticalSerialPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }

        public Scenario LoadOpticalLowSpeedSerialService(OpticalLowSpeedSerialServiceTermination termination) => new Scenario(Address, true);
        public Scenario UnloadOpticalLowSpeedSerialService(OpticalLowSpeedSerialServiceTermination termination) => new Scenario(Address, true);
        public Scenario PrepareLinkBeforeServiceLoad() => new Scenario(Address, true);
        public void SetPortSpeed(uint speed, ref MethodResult result) { }
        public void DisableLink(out MethodResult result) { result = MethodResult.OK; }
        public void SetDefaultClockSource(IEnumerable<IService> servicesToIgnore, ref MethodResult result) { }
        public void SetCesOpSettings(ref MethodResult result) { }
    }

    public class TestOpticalSerialPortTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorPort
                ? new Dictionary<string, Type> { { "TestOpticalSerialPort", typeof(TestOpticalSerialPort) } }
                : new Dictionary<string, Type>();
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestOpticalSerialPort", new List<string> { "MonitoredLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>The test network with optical low speed serial ports.</summary>
    public class OpticalSerialNetworkFixture : NetworkConfiguratorFixture
    {
        public OpticalSerialNetworkFixture() : base("TestSwitch", "TestOpticalSerialPort")
        {
            new OpticalLowSpeedSerialService.NetworkConfigurator.DefaultBindings().LoadBindings();
        }
    }

    /// <summary>
    /// The optical low speed serial service wizard (062) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class OpticalLowSpeedSerialWizardTests : IClassFixture<OpticalSerialNetworkFixture>
    {
        private readonly OpticalSerialNetworkFixture nc;

        public OpticalLowSpeedSerialWizardTests(OpticalSerialNetworkFixture nc)
        {
            this.nc = nc;
        }

        private OpticalLowSpeedSerialWizardDataHandler Take(OpticalLowSpeedSerialWizardDataHandler handler, Step step, out MethodResult result)
        {
            handler.WizardData.WizardStep = (int)step;
            return new OpticalLowSpeedSerialWizardDataHandler(nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A line over a port of each switch is created with its settings and read back with them; a second
        /// line of the same name is refused.
        /// </summary>
        [Fact]
        public void CreatesALineOverTwoSwitchesReadsItBackAndRefusesItsNameTwice()
        {
            var handler = new OpticalLowSpeedSerialWizardDataHandler { ServiceName = "Line" };
            handler.Synchronisation = OLSSynchronisation.Asynchronous;
            handler.Baudrate = 19200;
            handler.ClockingAsync = OLSClockingAsync.ReceiveClockE1;
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 1));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 1));
            handler.SetShortHaulLink(NetworkConfiguratorFixture.Port(2, 1), true);
            MethodResult result;
            Address created = Take(handler, Step.createService, out result).CreatedService;
            Assert.True(result.Success, result.ToString());
            Assert.NotNull(created);

            var read = Take(new OpticalLowSpeedSerialWizardDataHandler { CreatedService = created }, Step.retrieveService, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("Line", read.ServiceName);
            Assert.Equal(new[] { NetworkConfiguratorFixture.Port(1, 1), NetworkConfiguratorFixture.Port(2, 1) }, read.SelectedPorts.OrderBy(p => p.ToString()));
            Assert.Equal(OLSSynchronisation.Asynchronous, read.Synchronisation);
            Assert.Equal(19200, read.Baudrate);
            Assert.Equal(OLSClockingAsync.ReceiveClockE1, read.ClockingAsync);
            Assert.False(read.IsShortHaulLink(NetworkConfiguratorFixture.Port(1, 1)));
            Assert.True(read.IsShortHaulLink(NetworkConfiguratorFixture.Port(2, 1)));

            handler = new OpticalLowSpeedSerialWizardDataHandler { ServiceName = "Line" };
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 2));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 2));
            Take(handler, Step.createService, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("serviceAlreadyExists"));
        }
    }
}
