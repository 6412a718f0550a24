using System.Data.Common;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using Devart.Data.MySql;
using Devart.Data.MySql.Linq;

namespace BELROBEX.UserDatabaseAccess
{
    /// <summary>
    /// Extended database context class, with special code for txcare user administration.
    /// </summary>
    public class TxcareUserDataContext : UserDatabaseDataContext
    {
        /// <summary>
        /// static factory method, which builds
        /// context class and sets the caching option for entitiy classes.
        /// </summary>
        public static TxcareUserDataContext CreateContext (string connectionString)
        {
            // The context is created with entity caching switched off, so each query reads current
            // rows from the database instead of returning instances already held by this context.
            TxcareUserDataContext context = new TxcareUserDataContext (connectionString);
            context.EntityCachingMode = EntityCachingMode.NoCache;

            return context;
        }

        /// <summary>
        /// static factory method, which builds
        /// context class and sets the caching option for entitiy classes.
        /// </summary>
        /// <param name="connection">connection over which this context communicates with the backend.</param>
        public static TxcareUserDataContext CreateContext(MySqlConnection connection)
        {
            // Same as the string overload, but the caller keeps ownership of the given connection
            // and its lifetime.
            TxcareUserDataContext context = new TxcareUserDataContext(connection);
            context.EntityCachingMode = EntityCachingMode.NoCache;

            return context;
        }

        /// <summary>
        /// Private so that every instance goes through CreateContext and always gets the no-cache
        /// setting.
        /// </summary>
        private TxcareUserDataContext(string connectionString) : base (connectionString)
        {
        }

        private TxcareUserDataContext(MySqlConnection connection) : base(connection)
        {
        }
    }
}
