using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.OmsProxy;
using Xunit;

namespace BELROBEX.Tests.OmsProxy
{
    /// <summary>
    /// The OMS proxy's OMS (061's Oms over 043's client) and its network monitor proxy against OMS
    /// servers (the OMS stand-in of stubs/Oms) on 127.0.0.1, configured as OMS components in the
    /// configuration database as the proxy program finds them.
    /// </summary>
    [Collection("Database")]
    public class OmsProxyTests : IDisposable
    {
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();

        public OmsProxyTests()
        {
            IoContainer.Container.OverrideRegistrations = true;
            var database = new ConfigDbAccess();
            IoContainer.Container.RegisterInstance<IConfigDbAccess>(database);
            IoContainer.Container.RegisterInstance<IAppSettings>(new DatabaseAppSettings(database));
            IoContainer.Container.RegisterInstance<INMStateNotificationHandler>(new NMStateNotificationHandler());
            if (!omsTypeInserted)
            {
                var result = new MethodResult();
                database.InsertBelrobexComponentType(-1, new Belrobex_Component_Type { Component_ShortName = "OMS", Component_Descr = "OMS Kernel", Component_Exec = "OKernel.exe", Component_Contract = "BELROBEX.IWCFOms" }, ref result);
                Assert.True(result.Success, result.ToString());
                omsTypeInserted = true;
            }
        }

        private static bool omsTypeInserted;

        public void Dispose()
        {
            foreach (var host in hosts) host.Abort();
        }

        /// <summary>Starts an OMS server for the given network on the port of the endpoint (see app.config).</summary>
        private OmsStandIn.Oms StartOms(int port, params string[] network)
        {
            var oms = new OmsStandIn.Oms();
            foreach (var definition in network) oms.Add(definition);
            var host = new ServiceHost(oms);
            host.AddServiceEndpoint(typeof(IWCFOms), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + port + "/Oms");
            host.Open();
            hosts.Add(host);
            return oms;
        }

        /// <summary>An OMS component of the proxy with the given id, reached through the named client endpoint.</summary>
        private static void ConfigureOms(string name, string proxyId, string endpointName)
        {
            var result = new MethodResult();
            new ConfigDbAccess().InsertBelrobexComponent(-1, new Belrobex_Component
            {
                Comp_Name = name, Comp_WCF_Port = 0, Comp_WCF_ClientEndPointName = endpointName, Comp_StartupArgs = proxyId
            }, ComponentType.OMS, ref result);
            Assert.True(result.Success, result.ToString());
        }

        [Fact]
        public void TheProxysOmsForwardsCallsToTheOmsServerAndBack()
        {
            StartOms(18770, "North/A", "North/B=NOT REACHABLE/OUT OF SERVICE (MAJOR)");
            ConfigureOms("OMS-forward", "71", "OmsTestClient");

            var status = new MethodResult();
            var oms = new Oms(71, ref status);
            Assert.True(status.Success, status.ToString());

            NetworkElementData network;
            MethodResult result;
            oms.GetNetworkElements(out network, out result);
            Assert.True(result.Success, result.ToString());
            var subnet = network.Children.Single();
            Assert.Equal("North", subnet.Name);
            Assert.Equal(new[] { "A", "B" }, subnet.Children.Select(n => n.Name));

            string connectionState, operationalState;
            oms.GetConnectionState(subnet.Children[1].ElementAddress, out connectionState, out result);
            oms.GetOperationalState(subnet.Children[1].ElementAddress, out operationalState, out result);
            Assert.Equal("NOT REACHABLE", connectionState);
            Assert.Equal("OUT OF SERVICE (MAJOR)", operationalState);
        }

        /// <summary>
        /// With two OMS servers for the proxy, a failed ping switches the proxy's calls to the other.
        /// </summary>
        [Fact]
        public void ConnectionAliveSwitchesToTheBackupOmsWhenTheFirstStopsAnswering()
        {
            StartOms(18770, "North/A");
            StartOms(18771, "South/Z");
            ConfigureOms("OMS-main", "72", "OmsTestClient");
            ConfigureOms("OMS-backup", "72", "OmsTestBackupClient");

            var status = new MethodResult();
            var oms = new Oms(72, ref status);
            Assert.True(oms.ConnectionAlive(null, null), "the first ping after connecting reports the connection");
            Assert.Equal("North", FirstSubnet(oms));

            hosts[0].Abort();
            Assert.True(oms.ConnectionAlive(null, null), "the switch to the backup was not reported");
            Assert.Equal("South", FirstSubnet(oms));
        }

        private static string FirstSubnet(Oms oms)
        {
            NetworkElementData network;
            MethodResult result;
            oms.GetNetworkElements(out network, out result);
            Assert.True(result.Success, result.ToString());
            return network.Children.Single().Name;
        }

        /// <summary>
        /// The network monitor proxy takes the OMS's links with their states, follows the link state
        /// changes the OMS sends, and answers for an unknown link with invalidElement.
        /// </summary>
        [Fact]
        public void NetworkMonitorProxyFollowsTheLinksOfTheOms()
        {
            var server = StartOms(18770, "North/A", "link:L1", "link:L2=OUT OF SERVICE (MAJOR)");
            ConfigureOms("OMS-links", "73", "OmsTestClient");
            var status = new MethodResult();
            var oms = new Oms(73, ref status);

            var monitor = new NetworkMonitorProxy(3, 2, oms, address => null);
            MethodResult result;
            Assert.Equal(new[] { "L1", "L2" }, monitor.GetAllLinks(new Cookie(), out result).Select(l => l.LinkName).OrderBy(n => n));
            Assert.Equal((int)AlarmStateProperty.Values.InService, monitor.GetLinkState(new LinkAddress("L1"), new Cookie(), out result).GetValue());
            Assert.Equal((int)AlarmStateProperty.Values.OutOfServiceMajor, monitor.GetLinkState(new LinkAddress("L2"), new Cookie(), out result).GetValue());

            Assert.Equal("ok", server.Change("link L1 OUT OF SERVICE (CRITICAL)"));
            var changed = SpinWait.SpinUntil(() => (int)monitor.GetLinkState(new LinkAddress("L1"), new Cookie(), out result).GetValue() == (int)AlarmStateProperty.Values.OutOfServiceCritical, 5000);
            Assert.True(changed, "the link state change did not arrive");

            Assert.Null(monitor.GetLinkState(new LinkAddress("L9"), new Cookie(), out result));
            Assert.True(result.Contains(ErrorCode.ErrorDomain.OctopusProxy, (int)OPErrorCode.invalidElement), result.ToString());
        }
    }
}
