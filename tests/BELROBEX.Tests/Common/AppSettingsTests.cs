using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using Xunit;

namespace BELROBEX.Tests
{
    public class AppSettingsTests
    {
        /// <summary>
        /// Listing a component's settings (as text) through the servers' cached settings leaves its typed settings readable.
        /// </summary>
        [Fact]
        public void ATypedSettingIsReadBackAfterTheComponentsSettingsWereListed()
        {
            var settings = new CachedAppSettings(new InMemoryAppSettings());
            settings.AddOrUpdateSetting(5, "Port", 2121, out MethodResult result);

            Assert.Equal("2121", settings.GetSettings(5)["Port"]);
            Assert.Equal(2121, settings.GetSetting(5, "Port", 21));
        }
    }
}
