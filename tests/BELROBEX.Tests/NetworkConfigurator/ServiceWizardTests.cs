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
using Step = BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>A switch port that takes Ethernet services (the test switches' ports do not).</summary>
    public class TestEthernetPort : MonitoredPort, INCPortServiceEthernet
    {
        public TestEthernetPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }
    }

    public class TestEthernetPortTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorPort
                ? new Dictionary<string, Type> { { "TestEthernetPort", typeof(TestEthernetPort) } }
                : new Dictionary<string, Type>();
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestEthernetPort", new List<string> { "MonitoredLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>The test network with Ethernet service ports.</summary>
    public class EthernetNetworkFixture : NetworkConfiguratorFixture
    {
        public EthernetNetworkFixture() : base("TestSwitch", "TestEthernetPort")
        {
            new EthernetService.NetworkConfigurator.DefaultBindings().LoadBindings();
            new BELROBEX.Tdm.DefaultBindings().LoadBindings();
        }
    }

    /// <summary>
    /// The service wizard (015 Ethernet, 080 TDM) through the network configurator's TakeWizardStep.
    /// </summary>
    [Collection("Database")]
    public class ServiceWizardTests : IClassFixture<EthernetNetworkFixture>
    {
        private readonly EthernetNetworkFixture nc;

        public ServiceWizardTests(EthernetNetworkFixture nc)
        {
            this.nc = nc;
        }

        private DatahandlerServiceWizardEthernet Take(DatahandlerServiceWizardEthernet handler, Step step, out MethodResult result)
        {
            handler.WizardData.WizardStep = (int)step;
            return new DatahandlerServiceWizardEthernet(nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
        }

        private static DatahandlerServiceWizardEthernet Office()
        {
            var handler = new DatahandlerServiceWizardEthernet { ServiceName = "Office" };
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 1));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(1, 2));
            return handler;
        }

        /// <summary>
        /// The Ethernet wizard offers the switches' Ethernet ports, creates a service over two of
        /// them, reads it back, and refuses a second service of the same name.
        /// </summary>
        [Fact]
        public void CreatesAnEthernetServiceReadsItBackAndRefusesItsNameTwice()
        {
            MethodResult result;
            var handler = Take(new DatahandlerServiceWizardEthernet(), Step.FindFreePorts, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(NetworkConfiguratorFixture.Port(1, 1), handler.AvailablePorts);
            Assert.Contains(NetworkConfiguratorFixture.Port(2, 2), handler.AvailablePorts);

            Address created = Take(Office(), Step.createService, out result).CreatedService;
            Assert.True(result.Success, result.ToString());
            Assert.NotNull(created);

            var read = Take(new DatahandlerServiceWizardEthernet { CreatedService = created }, Step.retrieveService, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("Office", read.ServiceName);
            Assert.Equal(new[] { NetworkConfiguratorFixture.Port(1, 1), NetworkConfiguratorFixture.Port(1, 2) }, read.SelectedPorts.OrderBy(p => p.ToString()));

            Take(Office(), Step.createService, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("serviceAlreadyExists"));
        }

        /// <summary>
        /// A service type's children are the services of that type only: with an Ethernet service
        /// and a virtual LAN made, each type lists just its own.
        /// </summary>
        [Fact]
        public void AServiceTypeListsOnlyItsOwnServices()
        {
            MethodResult result;
            var handler = new DatahandlerServiceWizardEthernet { ServiceName = "Hall" };
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 1));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 2));
            Take(handler, Step.createService, out result);
            Assert.True(result.Success, result.ToString());
            nc.Client.CreateVirtualLan("Annex", null, null, 150, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            var servicesPerType = nc.Client.GetAllServices(nc.Cookie, out result);
            Assert.True(servicesPerType.Count >= 2, result.ToString());
            foreach (var type in servicesPerType)
            {
                Assert.Equal(type.Value.OrderBy(a => a.ToString()), nc.Client.GetChildren(type.Key, new[] { AddressType.ServiceAddress }, nc.Cookie, out result).OrderBy(a => a.ToString()));
            }
        }

        /// <summary>
        /// Modifying a service that no longer exists reports it as not found, without an exception.
        /// </summary>
        [Fact]
        public void ReportsAServiceToModifyThatNoLongerExistsAsNotFound()
        {
            MethodResult result;
            var handler = Office();
            handler.ServiceName = "Gone";
            handler.CreatedService = Address.CreateServiceAddress(99999, "Gone", AddressSubtypes.Unknown);
            Take(handler, Step.modifyService, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("serviceNotFound"));
            Assert.DoesNotContain(result.Errors, e => e.ToString().Contains("unknownException"));
        }

        /// <summary>
        /// The TDM wizard offers no port of the Ethernet switches and refuses a circuit emulation over them.
        /// </summary>
        [Fact]
        public void RefusesACircuitEmulationOverEthernetPorts()
        {
            MethodResult result;
            var handler = new TdmWizardDataHandler();
            handler.WizardData.WizardStep = (int)Step.FindFreePorts;
            handler = new TdmWizardDataHandler(nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result));
            Assert.True(result.Success, result.ToString());
            Assert.Empty(handler.AvailablePorts);

            handler = new TdmWizardDataHandler { ServiceName = "Line" };
            handler.WizardData.WizardStep = (int)Step.createService;
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 1));
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 2));
            nc.Client.TakeWizardStep(handler.WizardData, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("portTypeNotSupported"));
        }

        /// <summary>
        /// A port taken out of the TDM wizard's selection leaves no timeslots behind.
        /// </summary>
        [Fact]
        public void TheTdmWizardDropsTheTimeslotsOfARemovedPort()
        {
            var handler = new TdmWizardDataHandler { ServiceName = "Line" };
            handler.SelectTimeslot(NetworkConfiguratorFixture.Port(2, 1), 1);
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 1));
            handler.SelectTimeslot(NetworkConfiguratorFixture.Port(2, 2), 2);
            handler.AddSelectedPorts(NetworkConfiguratorFixture.Port(2, 2));

            handler.RemoveSelectedPorts(NetworkConfiguratorFixture.Port(2, 1));

            Assert.Equal(new[] { NetworkConfiguratorFixture.Port(2, 2) }, handler.SelectedTimeslotsPerPort.Keys);
        }
    }
}
