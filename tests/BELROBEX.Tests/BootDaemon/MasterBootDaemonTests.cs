using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.BootDaemon.Models;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.Tests.NetworkConfigurator;
using Xunit;

namespace BELROBEX.Tests.BootDaemon
{
    /// <summary>
    /// The master boot daemon as TXCare-BD.exe hosts it, started while the licence manager is not up yet, as
    /// `TXCare-BD.exe START` finds it having just started the database server. The user manager and database
    /// server are answered by stand-ins (no program is started); the licence manager is 087's, hosted late.
    /// </summary>
    [Collection("Database")]
    public class MasterBootDaemonTests
    {
        [Fact]
        public void StartClaimsTheAddOnLicenceOnceTheLicenceManagerAnswers()
        {
            AppCommon.Initialize(false);
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new BELROBEX.BootDaemon.DefaultBindings().LoadBindings();
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            Func<System.Runtime.Remoting.Messaging.IMethodCallMessage, object> address = call => call.MethodName == "get_EndpointAddressUri" ? new Uri("net.tcp://127.0.0.1:18799/Server") : null;
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<IProcess>(new Answering<IProcess>().Client);
            IoContainer.Container.RegisterInstance<IWCFDatabaseServerClient>(new Answering<IWCFDatabaseServerClient>(address).Client);
            IoContainer.Container.RegisterInstance<IWCFUserManagementClient>(new Answering<IWCFUserManagementClient>(address).Client);
            IoContainer.Container.OverrideRegistrations = false;
            // A CARIP component: an add-on whose licence the master claims at its start.
            BootDaemonTests.AddProgram("/nonexistent/TXCARE-CI.exe", "");
            string licenseDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "belrobex-license-" + Guid.NewGuid().ToString("N"))).FullName;
            var licenseManager = new LicenseManager.LicenseManager(licenseDirectory);
            ServiceHost host = ServiceHostHelper.Create(licenseManager);
            var master = new BELROBEX.BootDaemon.MasterBootDaemon();
            try
            {
                Task licenseManagerUp = Task.Run(() => { Thread.Sleep(3000); host.Open(); });

                master.Start(out MethodResult result);

                licenseManagerUp.Wait();
                Assert.Single(licenseManager.RetrieveLicenceInformation(new Cookie(), out result).GetConsumedLicenses(LicenseType.CarIp));
            }
            finally
            {
                // The master's status thread starts once the user manager and database server answered; it ends with the master.
                MethodResult result = new MethodResult();
                for (int i = 0; i < 100 && !IoContainer.Container.GetInstanceOf<IThreadManager>().IsAlive("Update status", ref result); i++)
                    Thread.Sleep(100);
                master.Dispose();
                licenseManager.ReleaseLicense(LicenseType.CarIp, null, new Cookie(), out result);
                host.Close();
                licenseManager.Dispose();
            }
        }
    }
}
