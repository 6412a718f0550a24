using BELROBEX.CommonDatabaseAccess;
using BELROBEX.Common;
using System;

namespace BELROBEX.UserDatabaseAccess
{
    /// <summary>
    /// Helper class, which can create connection strings to user-databases
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Stays null until Initialize succeeds, and becomes null again after a failure or after
        /// ResetDbSettings.
        /// </summary>
        static BELROBEX.Common.DbSettings db_settings = null;
    
        /// <summary>
        /// Static constructor, which reads registry entries on startup
        /// </summary>
        static Utils ()
            {
                Initialize();
            }
            
            /// <summary>
            /// Runs from the static constructor and again from UR_DB_SETTINGS whenever the settings
            /// are null, so it may run many times during a process lifetime.
            /// </summary>
            private static void Initialize() {
                try
                {
                    db_settings = new BELROBEX.Common.DbSettings();
                    db_settings.DatabaseServer = CommonDbAccess.GetRegistryValue("UserRepositoryDatabaseServer", "");
                    db_settings.DatabaseFile = "TXCARE_USERS";
                    db_settings.User = "TXCare_Admin";

                    // the password, stored in registry is encrypted
                    db_settings.EncryptedPassword = CommonDbAccess.GetRegistryValue("UserRepositoryPassword", "");
                }
                catch (Exception e)
                {
                // Discard partly filled settings so the next UR_DB_SETTINGS access retries from
                // the registry.
                db_settings = null;
                
                Common.Logging.Write (Common.KnownTracer.UserManager, TracingLevel.Error,
                    "Initialize failed : {0}", e.ToString());
                }  
            } // Initialize
        
        /// <summary>
        /// Database settings entry for the txcare-administration-database
        /// </summary>
        public static BELROBEX.Common.DbSettings UR_DB_SETTINGS {
            get {
                // Lazy retry: after a failed start or a ResetDbSettings call, the registry is read
                // again here.
                if (db_settings == null) {
                    Initialize();
                }
                return db_settings;
            }
        }
        
        
        /// <summary>
        /// returns a mysql connection string out of the database settings in 
        /// <see cref="UR_DB_SETTINGS"/> variable
        /// </summary>
        /// <returns>MySql-connectionString</returns>
        public static String GetConnString()
        {
            string connString = "";

            // UR_DB_SETTINGS can still be null if Initialize failed again, and then this line
            // throws NullReferenceException. Password is read here, while the registry only
            // supplies EncryptedPassword.
            connString = GetConnString(UR_DB_SETTINGS.DatabaseServer, UR_DB_SETTINGS.DatabaseFile, UR_DB_SETTINGS.User, 
                UR_DB_SETTINGS.Password);
            return connString;
        } // GetConnString()

        /// <summary>
        /// resets the settings read in <see cref="Utils"/> constructor
        /// To be used by backup programs, when the user password is automatically reset
        /// </summary>
        public static void ResetDbSettings()
        {
            // The next UR_DB_SETTINGS access reads the registry again, so a changed stored
            // password is picked up without a restart.
            db_settings = null;
        }

        /// <summary>
        /// returns a mysql connection string out of the arguments of this method
        /// </summary>
        /// <param name="dbserver">mysql-server</param>
        /// <param name="dbname">name of the database</param>
        /// <param name="user">name of the user</param>
        /// <param name="password">password of the user</param>
        /// <returns>Mysql-connection string</returns>
        public static String GetConnString(String dbserver, String dbname, String user, String password)
        {
            // Values are inserted without escaping; a single quote inside the password ends the
            // quoted value early. Example: server "db1", database "TXCARE_USERS" gives
            // "Server=db1;Database=TXCARE_USERS;uid=...".
            return String.Format(
                "Server={0};Database={1};uid={2};Password='{3}';charset = utf8;", dbserver,
                dbname, user, password);
        } // GetConnString

    } // class Utils
}
