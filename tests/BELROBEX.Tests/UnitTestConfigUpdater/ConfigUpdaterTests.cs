using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BELROBEX.Tests
{
    /// <summary>
    /// The test config updater (022) as it is started: from a folder beside UnitTests, with the five
    /// database settings on its command line.
    /// </summary>
    public class ConfigUpdaterTests
    {
        [Fact]
        public void RewritesTheGivenSettingsInTheUnitTestsAppConfigAndAddsTheMissingOnes()
        {
            string folder = Path.Combine(Path.GetTempPath(), "configupdater-" + Guid.NewGuid().ToString("N"));
            string configFile = Path.Combine(folder, "UnitTests", "App.config");
            string workFolder = Path.Combine(folder, "Work");
            Directory.CreateDirectory(Path.GetDirectoryName(configFile));
            Directory.CreateDirectory(workFolder);
            File.WriteAllText(configFile,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n"
                + "<configuration>\n"
                + "  <appSettings>\n"
                + "    <add key=\"DatabaseServer\" value=\"old-server\" />\n"
                + "    <add key=\"User\" value=\"old-user\" />\n"
                + "    <add key=\"LogFolder\" value=\"Logs\" />\n"
                + "  </appSettings>\n"
                + "</configuration>\n");

            var start = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnitTestConfigUpdater.exe") + "\" 127.0.0.1 xtran MySQL belrobex \"p&ss<\\\"1\\\">\"")
            {
                WorkingDirectory = workFolder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            try
            {
                using (var process = Process.Start(start))
                {
                    var error = process.StandardError.ReadToEndAsync();
                    process.StandardOutput.ReadToEnd();
                    Assert.True(process.WaitForExit(60000), "UnitTestConfigUpdater.exe did not end");
                    Assert.True(process.ExitCode == 0, error.Result);
                }

                var settings = XDocument.Load(configFile).Root.Element("appSettings").Elements("add")
                    .Select(add => (string)add.Attribute("key") + "=" + (string)add.Attribute("value"));
                Assert.Equal(new[]
                {
                    "DatabaseServer=127.0.0.1",
                    "User=belrobex",
                    "LogFolder=Logs",
                    "DatabaseFile=xtran",
                    "Authentication=MySQL",
                    "Password=p&ss<\"1\">",
                }, settings);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The connection string goes into the named section of a cfg file also when that section is
        /// the file's last one and has no databasefile line yet.
        /// </summary>
        [Fact]
        public void TheConnectionStringIsAddedToTheLastSectionOfACfgFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "[General]", "language=en", "[Configuration]", "server=127.0.0.1" });
            try
            {
                BELROBEX.Common.Util.AppConfig.UpdateCfgFileConnectionString(file, "Configuration", "xtran");

                Assert.Equal(new[] { "[General]", "language=en", "[Configuration]", "databasefile=xtran", "server=127.0.0.1" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
