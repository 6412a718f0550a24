using System;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using Xunit;

namespace BELROBEX.Tests.Servers
{
    /// <summary>
    /// The licence manager as 087's Program hosts it, over an empty licence folder (no licence file can be
    /// made here), called through WCFLicenseManagerClient: it answers as an unlicensed system.
    /// </summary>
    public class HostedLicenseManager : IDisposable
    {
        public readonly string licenseDirectory = Path.Combine(Path.GetTempPath(), "belrobex-license-" + Guid.NewGuid().ToString("N"));
        private readonly LicenseManager.LicenseManager manager;
        private readonly ServiceHost host;
        public readonly WCFLicenseManagerClient client;

        public HostedLicenseManager()
        {
            new Database.DatabaseFixture();
            // A fresh container with the bindings AppCommon.Initialize gives a program. Under Mono the scan of the
            // core's types fails once a GuiPropertyBehaviour was loaded (PresentationFramework), as earlier tests
            // do in this process: the bindings the service needs are loaded by name.
            AppCommon.Initialize(false);
            IocContainer.IoContainer.Container.Clear();
            IocContainer.IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            Directory.CreateDirectory(licenseDirectory);
            manager = new LicenseManager.LicenseManager(licenseDirectory);
            host = ServiceHostHelper.Create(manager);
            host.Open();
            client = new WCFLicenseManagerClient("WCFLicenseManagerClientConfig");
            client.CreateChannel();
            ((ICommunicationObject)client.Client).Open();
        }

        public void Dispose()
        {
            client.Dispose();
            host.Close();
            manager.Dispose();
        }
    }

    [Collection("Database")]
    public class LicenseManagerTests : IClassFixture<HostedLicenseManager>, IDisposable
    {
        private readonly string licenseDirectory;
        private readonly WCFLicenseManagerClient client;
        private readonly Cookie cookie = new Cookie();

        public LicenseManagerTests(HostedLicenseManager hosted)
        {
            licenseDirectory = hosted.licenseDirectory;
            client = hosted.client;
        }

        public void Dispose()
        {
            client.ReleaseLicense(LicenseType.SnmpNorthbound, null, cookie, out MethodResult result);
        }

        [Fact]
        public void WithoutLicenseFileNoLicenseIsAvailable()
        {
            LicenseStatus status = client.RetrieveLicenceInformation(cookie, out MethodResult result);

            Assert.True(result.Success, result.ToString());
            Assert.False(status.LicenseFileFound);
            Assert.Equal(licenseDirectory, status.LicenseFilePath);
            Assert.Contains(LicenseType.SnmpNorthbound, status.AvailableLicenses);
            Assert.All(status.AvailableLicenses, t => Assert.Equal(0, status.GetNumberOfAvailableLicenses(t)));
        }

        [Fact]
        public void UnlicensedFeatureIsRefusedAndAnOverriddenClaimIsNotUsed()
        {
            client.ConsumeLicense(LicenseType.SnmpNorthbound, null, false, cookie, out MethodResult refused);
            Assert.True(refused.Contains(ErrorCode.ErrorDomain.InventoryManagement, (int)IMErrorCode.ErrorNoLicenseAvailable));

            client.ConsumeLicense(LicenseType.SnmpNorthbound, null, true, cookie, out MethodResult overridden);
            Assert.True(overridden.Success, overridden.ToString());
            Assert.True(overridden.Contains(ErrorCode.ErrorDomain.InventoryManagement, (int)IMErrorCode.WarningTooManyConfiguredLicensesForLicenseType));
            Assert.False(client.CheckAndUseLicense(LicenseType.SnmpNorthbound, null, cookie, out MethodResult result));

            LicenseStatus status = client.RetrieveLicenceInformation(cookie, out result);
            Assert.Single(status.GetConsumedLicenses(LicenseType.SnmpNorthbound));
            Assert.False(status.ReportsUsedLicenseFor(null, LicenseType.SnmpNorthbound));
            Assert.Equal(LicensesTileSeverity.InsufficentLicenses, status.TileSeverity);

            client.ConsumeLicense(LicenseType.SnmpNorthbound, null, true, cookie, out MethodResult duplicate);
            Assert.True(duplicate.Contains(ErrorCode.ErrorDomain.InventoryManagement, (int)IMErrorCode.duplicateLicense));
        }

        [Fact]
        public void OnlyLanguagesWithoutLicenseTypeAreAllowed()
        {
            Assert.True(client.HasLicenseForLanguage(CultureInfo.GetCultureInfo("en-US"), cookie, out MethodResult result));
            Assert.False(client.HasLicenseForLanguage(CultureInfo.GetCultureInfo("de-DE"), cookie, out result));
        }
    }
}
