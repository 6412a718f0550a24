using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.InventoryManager;
using BELROBEX.IocContainer;
using BELROBEX.OmsProxy;
using BELROBEX.Tests.NetworkConfigurator;
using Xunit;

namespace BELROBEX.Tests.InventoryManager
{
    /// <summary>
    /// The inventory manager (039) with the element managers of the configuration database, as its
    /// program runs it; the element manager is the OMS proxy (061) over the OMS stand-in (stubs/Oms).
    /// </summary>
    [Collection("Database")]
    public class ElementManagerModelTests : IDisposable
    {
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();
        private BELROBEX.InventoryManager.InventoryManager manager;
        private ElementManagerProxy proxy;

        public void Dispose()
        {
            foreach (var host in hosts) host.Abort();
            proxy?.Dispose();
            manager?.Dispose();
        }

        /// <summary>
        /// A node renamed at the OMS while the proxy and the inventory manager run is renamed in
        /// the inventory manager's root (the manager's model callback).
        /// </summary>
        [Fact]
        public void ANodeRenamedAtTheOmsIsRenamedInTheRoot()
        {
            var database = new ConfigDbAccess();
            var result = new MethodResult();
            foreach (var type in new[] { ComponentType.IM, ComponentType.EMP, ComponentType.OMS })
            {
                database.InsertBelrobexComponentType(-1, new Belrobex_Component_Type { Component_ShortName = type.ToString(), Component_Descr = type.ToString(), Component_Exec = "", Component_Contract = "" }, ref result);
            }
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = NodeDefines.OMS_NODE }, AddressType.NodeAddress, ref result);
            result = new MethodResult();
            if (database.GetConfiguredInventoryManager(ref result) == null)
            {
                result = new MethodResult();
                database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "IM-test", Comp_WCF_ClientEndPointName = "InventoryManagerTestClient" }, ComponentType.IM, ref result);
            }
            result = new MethodResult();
            int omsId = database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "OMS-im", Comp_WCF_ClientEndPointName = "OmsTestClient", Comp_StartupArgs = "74" }, ComponentType.OMS, ref result);
            int proxyId = database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "EMP-im", Comp_WCF_ClientEndPointName = "ImTestElementManagerProxy" }, ComponentType.EMP, ref result);
            Assert.True(result.Success, result.ToString());

            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new BELROBEX.OmsProxy.DefaultBindings().LoadBindings();
            new BELROBEX.InventoryManager.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<IWCFAlarmServer>(new Answering<IWCFAlarmServer>().Client);
            IoContainer.Container.RegisterInstance<IWCFLicenseManager>(new Answering<IWCFLicenseManager>().Client);
            IoContainer.Container.OverrideRegistrations = false;

            var oms = new OmsStandIn.Oms();
            oms.Add("North/A");
            oms.Add("North/B");
            Host(oms, typeof(IWCFOms), "net.tcp://127.0.0.1:18770/Oms");

            manager = new BELROBEX.InventoryManager.InventoryManager(new InventoryManagerStartupParameters
            {
                LogServer = new Answering<IWCFLogServer>().Client,
                AlarmServer = new Answering<IWCFAlarmServer>().Client,
                UserManager = new Answering<IWCFUserManagement>().Client,
                FtpServer = new Answering<IWCFFtpServer>().Client,
            });
            hosts.Add(ServiceHostHelper.Create(manager));
            hosts.Last().Open();

            var status = new MethodResult();
            proxy = new ElementManagerProxy(proxyId, 74, new Oms(74, ref status));
            try
            {
                Host(proxy, typeof(IWCFElementManager), "net.tcp://127.0.0.1:18732/EMP");
                var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
                var client = new WCFInventoryManagerClient("InventoryManagerTestClient");
                client.Ping(Guid.NewGuid(), out result);
                client.ElementManagerStarted(proxyId, cookie, out result);
                Assert.True(result.Success, result.ToString());

                Assert.Equal("ok", oms.Change("name B B2"));
                Func<IEnumerable<string>> names = () => client.GetNetworkElement(Address.CreateAddress(AddressType.RootAddress), Selection.Measured, cookie, out result).Children.Select(n => n.Name);
                Assert.True(SpinWait.SpinUntil(() => names().Contains("74 - North - B2"), 10000), string.Join(", ", names()));
            }
            finally
            {
                foreach (INetworkElement node in proxy.Root.GetChildren<INetworkElement>(ref status))
                {
                    database.DeleteNetworkElement(-1, node.DatabaseId, ref status);
                }
                // Other programs' tests take every element manager of the database.
                database.DeleteComponent(-1, proxyId, ref status);
                database.DeleteComponent(-1, omsId, ref status);
            }
        }

        private void Host(object service, Type contract, string address)
        {
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            hosts.Add(host);
        }
    }
}
