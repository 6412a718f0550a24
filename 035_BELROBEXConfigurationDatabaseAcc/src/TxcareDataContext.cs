/*
 * Configuration database context that can be created only through the CreateContext factories,
 * from either a connection string or a MySqlConnection. Each factory turns on object caching for
 * entities, and both constructors start StoredProcedureExecuted as false. SetDatabaseGuid keeps
 * the caller's flag, true by default.
 */
using Devart.Data.Linq;
using Devart.Data.Linq.Metadata;
using BELROBEX.Common;
using BELROBEX.CommonDatabaseAccess;
using Devart.Data.MySql;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class TxcareDataContext : ConfigDatabaseDataContext
    {
        public bool SetDatabaseGuid { get; set; }

        public static TxcareDataContext CreateContext(string connectionString, bool setDatabaseGuid = true)
        {
            return new TxcareDataContext(connectionString, setDatabaseGuid) { EntityCachingMode = EntityCachingMode.ObjectCaching };
        }

        public static TxcareDataContext CreateContext(MySqlConnection connection, bool setDatabaseGuid = true)
        {
            return new TxcareDataContext(connection, setDatabaseGuid) { EntityCachingMode = EntityCachingMode.ObjectCaching };
        }

        /// <summary>
        /// Private, so the factories are the only way in and every instance leaves them with object
        /// caching set.
        /// </summary>
        private TxcareDataContext(string connectionString, bool setDatabaseGuid = true) : base(connectionString)
        {
            this.SetDatabaseGuid = setDatabaseGuid;
            StoredProcedureExecuted = false;
        }

        private TxcareDataContext(MySqlConnection connection, bool setDatabaseGuid = true) : base(connection)
        {
            this.SetDatabaseGuid = setDatabaseGuid;
            StoredProcedureExecuted = false;
        }
    }
}
