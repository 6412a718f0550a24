using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    [Collection("Database")]
    public class VirtualLanTests : IClassFixture<Nx0SwitchFixture>
    {
        private readonly Nx0SwitchFixture nc;

        public VirtualLanTests(Nx0SwitchFixture nc)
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

        /// <summary>
        /// A session without admin rights, which the user manager grants no claim, may not delete a
        /// virtual LAN: it stays listed and the network monitor is not told to drop it, until an
        /// admin deletes it.
        /// </summary>
        [Fact]
        public void AVirtualLanIsNotDeletedWithoutRights()
        {
            MethodResult result;
            Address service = nc.Client.CreateVirtualLan("Loft", new[] { NetworkConfiguratorFixture.Port(1, 2), NetworkConfiguratorFixture.Port(2, 2) }, null, 230, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            nc.Client.DeleteVirtualLan(service, new Cookie { IsAdmin = false, IsTrusted = true, SessionId = Guid.NewGuid() }, out result);
            Assert.Contains(result.Errors, e => e.ToString().Contains("insufficientRights"));
            Assert.DoesNotContain(nc.NetworkMonitor.Calls, c => c.MethodName == "DeleteService");
            Assert.Contains(nc.Client.GetAllServiceBasicInfos(nc.Cookie, out result), s => s.Address.Equals(service));

            nc.Client.DeleteVirtualLan(service, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Contains(nc.NetworkMonitor.Calls, c => c.MethodName == "DeleteService");
            Assert.DoesNotContain(nc.Client.GetAllServiceBasicInfos(nc.Cookie, out result), s => s.Address.Equals(service));
        }

        /// <summary>
        /// A port taken out of its virtual LANs leaves each of them once: its member entry of the
        /// VLAN is written a single time.
        /// </summary>
        [Fact]
        public void APortLeavesEachOfItsVirtualLansOnce()
        {
            MethodResult result;
            Address service = nc.Client.CreateVirtualLan("Mill", new[] { NetworkConfiguratorFixture.Port(1, 1), NetworkConfiguratorFixture.Port(2, 1) }, null, 240, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            var port = nc.Configurator.FindElement<INCPort>(NetworkConfiguratorFixture.Port(1, 1));

            Scenario scenario = VirtualLanDDMibHelper.UnloadPortFromVLanList(port, new List<IVirtualLan> { nc.Configurator.FindElement<IVirtualLan>(service) });
            Assert.Single(scenario.Steps.OfType<SetTablePropertyStep>(), s => s.RowIndex == "0.240." + port.HardwarePortNumber);
        }

        /// <summary>
        /// A virtual LAN that the network monitor refuses is not made, nor listed, and keeps no hold
        /// of its VLAN id: a virtual LAN on that id is made afterwards.
        /// </summary>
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
            nc.Client.CreateVirtualLan("Byre", new[] { NetworkConfiguratorFixture.Port(1, 2), NetworkConfiguratorFixture.Port(2, 2) }, null, 220, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
        }
    }
}
