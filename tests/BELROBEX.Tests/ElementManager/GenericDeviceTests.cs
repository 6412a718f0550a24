using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.Tests.NetworkConfigurator;
using Xunit;

namespace BELROBEX.Tests.ElementManager
{
    /// <summary>
    /// The element manager (013) with a generic device of 027 (the test assembly registers it as
    /// "TestNode", as the compiled generic devices register theirs).
    /// </summary>
    [Collection("Database")]
    public class GenericDeviceTests
    {
        private static BELROBEX.ElementManager.ElementManager MakeElementManager()
        {
            return new BELROBEX.ElementManager.ElementManager(new ElementManagerStartupParameters
            {
                Id = 1,
                LogServer = new Answering<IWCFLogServer>().Client,
                AlarmServer = new Answering<IWCFAlarmServer>().Client,
                UserManager = new Answering<IWCFUserManagement>().Client,
                InventoryManager = new Answering<IWCFInventoryManager>().Client,
            });
        }

        /// <summary>
        /// The address a generic device is made with is stored: an element manager made again from
        /// the database gives the node that address (and connects it there); a node made without an
        /// address has none stored and is loaded with an empty one.
        /// </summary>
        [Fact]
        public void KeepsTheAddressItIsMadeWithWhenTheElementManagerIsMadeAgain()
        {
            MethodResult result = new MethodResult();
            new CommonDatabaseAccess.CommonDbAccess().DeleteDatabase(Utils.GetConnString(), ref result);
            result = new MethodResult();
            new ConfigDbAccess().CreateConfigurationDatabase(Utils.GetConnString(), false, ref result);
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            new BELROBEX.ElementManager.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<IWCFLicenseManager>(new Answering<IWCFLicenseManager>().Client);
            var database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            IoContainer.Container.RegisterInstance<Common.AppSettings.IAppSettings>(new ConfigurationDatabaseAccess.AppSettings.DatabaseAppSettings(database));
            IoContainer.Container.RegisterInstance<IThreadManager>(new ThreadManager());
            IoContainer.Container.OverrideRegistrations = false;
            database.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "TestNode" }, AddressType.NodeAddress, ref result);

            var em = MakeElementManager();
            try
            {
                em.CreateNode(Address.CreateAddress(AddressType.RootAddress), "TestNode", "GD1", "127.0.0.35", 1, new Cookie { IsTrusted = true }, out result);
                Assert.True(result.Success, result.ToString());
                em.CreateNode(Address.CreateAddress(AddressType.RootAddress), "TestNode", "GD2", string.Empty, 2, new Cookie { IsTrusted = true }, out result);
                Assert.True(result.Success, result.ToString());
            }
            finally
            {
                em.Stop(out result);
            }

            em = MakeElementManager();
            try
            {
                var nodes = em.Root.GetChildren<ISNMPElement>(ref result);
                Assert.Equal("127.0.0.35", nodes.Single(n => n.Name == "GD1").GetIpAddress());
                Assert.Equal(string.Empty, nodes.Single(n => n.Name == "GD2").GetIpAddress());
            }
            finally
            {
                em.Stop(out result);
            }
        }
    }
}
