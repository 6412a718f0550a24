using System;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;
using Xunit;

namespace BELROBEX.Tests
{
    /// <summary>
    /// A service as the server programs host one: its endpoint comes from the app.config.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PingedServer : IWCFServer
    {
        public Guid LastPing { get; private set; }

        public void Ping(Guid guid, out MethodResult result)
        {
            LastPing = guid;
            result = MethodResult.OK;
        }

        public void Stop(out MethodResult result) => throw new NotSupportedException();

        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result) => throw new NotSupportedException();

        public string GetComponentSetting(string settingKey, out MethodResult result) => throw new NotSupportedException();

        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result) => throw new NotSupportedException();

        public void CheckWCFConnections(out MethodResult result) => throw new NotSupportedException();
    }

    /// <summary>
    /// What every server program's Main does first: AppCommon.Initialize, then a service host
    /// from ServiceHostHelper opened on the app.config's endpoint.
    /// </summary>
    public class ProgramStartTests
    {
        [Fact]
        public void HostedServiceAnswersAClientOnTheAppConfigEndpoint()
        {
            AppCommon.Initialize(false);
            PingedServer server = new PingedServer();
            ServiceHost host = ServiceHostHelper.Create(server);
            host.Open();
            try
            {
                using (WCFServerClient client = new WCFServerClient("PingedServerClient"))
                {
                    Guid guid = Guid.NewGuid();
                    client.Ping(guid, out MethodResult result);

                    Assert.True(result.Success, result.ToString());
                    Assert.Equal(guid, server.LastPing);
                }
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void ClientReachesTheServiceAtTheAddressItWasChangedTo()
        {
            // As the boot daemon gives its client of a component (named by the contract) the component's address
            // from the database: the config names another, and nothing listens at the new one yet.
            AppCommon.Initialize(false);
            using (WCFServerClient client = new WCFServerClient("BELROBEX.IWCFCARIP"))
            {
                MethodResult result = MethodResult.OK;
                client.ChangeEndpointAddress("127.0.0.1", 18701, "Server", ref result);
                PingedServer server = new PingedServer();
                ServiceHost host = ServiceHostHelper.Create(server);
                host.Open();
                try
                {
                    // The channel's creation failed with the change: a ping answers so and the next makes it anew.
                    Guid guid = Guid.NewGuid();
                    client.Ping(guid, out result);
                    client.Ping(guid, out result);

                    Assert.True(result.Success, result.ToString());
                    Assert.Equal(guid, server.LastPing);
                }
                finally
                {
                    host.Close();
                }
            }
        }

        [Fact]
        public void ClientDroppingItsChannelReachesTheServiceStartedAgain()
        {
            // As the inventory manager reaches an element manager that tells it has started again (under Mono
            // the aborted channel disposed its factory, and that ping failed).
            AppCommon.Initialize(false);
            PingedServer server = new PingedServer();
            ServiceHost host = ServiceHostHelper.Create(server);
            host.Open();
            using (WCFServerClient client = new WCFServerClient("PingedServerClient"))
            {
                client.Ping(Guid.NewGuid(), out MethodResult result);
                host.Close();
                host = ServiceHostHelper.Create(server);
                host.Open();
                try
                {
                    Guid guid = Guid.NewGuid();
                    client.CloseChannel();
                    client.Ping(guid, out result);

                    Assert.True(result.Success, result.ToString());
                    Assert.Equal(guid, server.LastPing);
                }
                finally
                {
                    host.Close();
                }
            }
        }

        [Fact]
        public void ContainerResolvesTheBrandFromTheBrandFolder()
        {
            AppCommon.Initialize(false);

            IBrand brand = IoContainer.Container.GetInstanceOf<IBrand>();

            Assert.Equal("Branding.Brand", brand.GetType().FullName);
            Assert.Equal("Brand", brand.GetType().Assembly.GetName().Name);
            Assert.Same(brand, IoContainer.Container.GetInstanceOf<IBrand>());
        }
    }
}
