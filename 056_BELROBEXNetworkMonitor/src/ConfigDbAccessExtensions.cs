using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkMonitor
{
    public static class ConfigDbAccessExtensions
    {
        /// <summary>
        /// Ends a transaction opened with CreateTransactionContext: commits it when commit is set
        /// and result is still successful, rolls it back otherwise, and destroys the context. A
        /// transactionId of -1 (opening failed) does nothing.
        /// </summary>
        public static void CloseDatabaseTransaction(this IConfigDbAccess database, int transactionId, bool commit, ref MethodResult result)
        {
            var tempResult = MethodResult.OK;

            if (transactionId != -1)
            {
                if (commit && result.Success)
                    database.CommitTransactionContext(transactionId, ref result);
                else
                    database.RollbackTransactionContext(transactionId, ref tempResult);

                database.DestroyTransactionContext(transactionId, ref tempResult);
            }
        }
    }
}
