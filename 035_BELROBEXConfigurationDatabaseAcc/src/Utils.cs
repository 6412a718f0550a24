/*
 * Loads the configuration database settings from the registry and the application config and
 * builds connection strings from them. The static constructor loads once up front; if loading
 * throws, the field stays null, the error is logged, and the DB_SETTINGS getter retries on each
 * later read until it succeeds. ResetDbSettings clears the cache so the next read reloads.
 */
using System;
using System.Data.Common;
using BELROBEX.Common;
using System.Data.SqlClient;

namespace BELROBEX.ConfigurationDatabaseAccess
{
  public class Utils
  {
    static Utils()
    {
      Initialize();
    }
    static void Initialize()
    {
      try
      {
        // Each registry read passes a fallback as its second argument; the database name is the
        // DatabaseFile app setting read after RefreshAppSettings.
        db_settings = new DbSettings
        {
          DatabaseServer = CommonDatabaseAccess.CommonDbAccess.GetRegistryValue("ConfDatabaseServer", "127.0.0.1"),
          User = CommonDatabaseAccess.CommonDbAccess.GetRegistryValue("ConfDatabaseUser", "root"),
          EncryptedPassword = CommonDatabaseAccess.CommonDbAccess.GetRegistryValue("ConfDatabasePassword", "ENCRYPTED_PASSWORD_PLACEHOLDER"),
          DatabaseFile = BELROBEX.Common.Util.AppConfig.Load().RefreshAppSettings().GetAppSetting("DatabaseFile")
        };
      }
      catch (Exception ex)
      {
        db_settings = null;
        Logging.Write(KnownTracer.Database, TracingLevel.Error, "Initialize failed : {0}", ex.ToString());
      }
    }

    private static DbSettings db_settings;
    public static DbSettings DB_SETTINGS
    {
      get
      {
        if (null == db_settings)
          Initialize();
        return db_settings;
      }
    }

    public static string GetConnString()
    {
      return GetConnString(DB_SETTINGS.DatabaseServer, DB_SETTINGS.DatabaseFile, DB_SETTINGS.User, DB_SETTINGS.Password);
    }

    public static void ResetDbSettings()
    {
      db_settings = null;
    }

    /// <summary>
    /// Null arguments become empty values, the builder escapes values holding separators such as
    /// ';', and charset is always utf8.
    /// </summary>
    public static string GetConnString(string dbserver, string dbname, string user, string password)
    {
      DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
      builder["Server"] = dbserver ?? string.Empty;
      builder["Database"] = dbname ?? string.Empty;
      builder["uid"] = user ?? string.Empty;
      builder["Password"] = password ?? string.Empty;
      builder["charset"] = "utf8";
      return builder.ConnectionString;
    }

  }
}
