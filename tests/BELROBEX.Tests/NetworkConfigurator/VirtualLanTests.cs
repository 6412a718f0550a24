using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>A switch port that carries VLANs (the test switches' ports do not).</summary>
    public class TestVlanPort : MonitoredPort, IVLanConnectedPort
    {
        public TestVlanPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }

        public bool IsVirtualLanEndPort
        {
            get { return true; }
        }
    }

    public class TestVlanPortTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorPort
                ? new Dictionary<string, Type> { { "TestVlanPort", typeof(TestVlanPort) } }
                : new Dictionary<string, Type>();
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestVlanPort", new List<string> { "MonitoredLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>The test network with ports that carry VLANs.</summary>
    public class VlanNetworkFixture : NetworkConfiguratorFixture
    {
        public VlanNetworkFixture() : base("TestSwitch", "TestVlanPort")
        {
        }
    }

    [Collection("Database")]
    public class VirtualLanTests : IClassFixture<VlanNetworkFixture>
    {
        private readonly VlanNetworkFixture nc;

        public VirtualLanTests(VlanNetworkFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// A virtual LAN over VLAN ports of two nodes takes the given VLAN id on both (the id is
        /// checked free before it is reserved); a second one on the same id is refused.
        /// </summary>
        [Fact]
        public void CreatesAVirtualLanOverVlanPortsAndRefusesItsIdTwice()
        {
            MethodResult result;
            Address service = nc.Client.CreateVirtualLan("Yard", new[] { NetworkConfiguratorFixture.Port(1, 1), NetworkConfiguratorFixture.Port(2, 1) }, null, 210, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(nc.Client.GetAllServiceBasicInfos(nc.Cookie, out result), s => s.Address.Equals(service));

            nc.Client.CreateVirtualLan("Shed", new[] { NetworkConfiguratorFixture.Port(1, 2) }, null, 210, nc.Cookie, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("vidNotAvailable"));
        }

        /// <summary>A virtual LAN that the network monitor refuses is not made, nor listed.</summary>
        [Fact]
        public void AVirtualLanTheMonitorRefusesIsNotListed()
        {
            MethodResult result;
            nc.NetworkMonitor.Results = call => call.MethodName == "AddService"
                ? new MethodResult(new List<ErrorCode> { new NMMethodResult(NMErrorCode.createServiceFailed) }) : new MethodResult();
            try
            {
                nc.Client.CreateVirtualLan("Barn", new[] { NetworkConfiguratorFixture.Port(1, 2), NetworkConfiguratorFixture.Port(2, 2) }, null, 220, nc.Cookie, out result);
                Assert.False(result.Success);
                Assert.DoesNotContain(nc.Client.GetAllServiceBasicInfos(nc.Cookie, out result), s => s.Address.ToString().Contains("Barn"));
            }
            finally
            {
                nc.NetworkMonitor.Results = call => new MethodResult();
            }
        }
    }
}
