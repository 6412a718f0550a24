/*
 * Opens a MySQL connection on a background thread and waits at most timeoutSeconds for it. An
 * exception from Open is rethrown on the caller's thread; if Open has not succeeded when the wait
 * ends, a TimeoutException is thrown.
 */
using Devart.Data.MySql;
using System;
using System.Threading;

namespace BELROBEX.CommonDatabaseAccess
{
    /// <summary>
    /// Adds time out support if not provided by driver.
    /// </summary>
    public static class MySqlConnectionExtensions
    {
        /// <summary>
        /// Open connection within a certain timeframe.
        /// </summary>
        public static void QuickOpen(this MySqlConnection connection, int timeoutSeconds)
        {
            bool connectSuccess = false;
            Exception exception = null;
            Thread connectThread = new Thread(() =>
            {
                try
                {
                    connection.Open();
                    connectSuccess = true;
                }
                catch (Exception e)
                {
                    exception = e;
                }
            })
            { IsBackground = true };
            connectThread.Start();
            // Join takes milliseconds, so 5 becomes 5000; on timeout the thread keeps running and
            // may still open the connection.
            connectThread.Join(timeoutSeconds * 1000);
            if (!connectSuccess)
            {
                if (exception != null)
                {
                    throw exception;
                }

                throw new TimeoutException("Timed out after " + timeoutSeconds + " seconds while opening connection.");
            }
        }
    }
}
