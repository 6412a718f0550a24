/*
 * Copies five command-line arguments into the unit tests' App.config as database connection
 * settings, then saves the file.
 */
using BELROBEX.Common.Util;
using System.Collections.Generic;

namespace UnitTestConfigUpdater
{
    class Program
    {
        static void Main(string[] args)
        {
            var appConfig = AppConfig.Load(@"..\UnitTests\App.config");

            var settings = new Dictionary<string, string>();
            // Arguments are read by position, so callers must pass server, file, authentication,
            // user and password in that order; fewer than five throws before the config is saved.
            settings.Add("DatabaseServer", args[0]);
            settings.Add("DatabaseFile", args[1]);
            settings.Add("Authentication", args[2]);
            settings.Add("User", args[3]);
            settings.Add("Password", args[4]);

            appConfig.UpdateAppSettings(settings);
            appConfig.Save();
        }
    }
}
