/*
 * Runs protocol operations against the configuration database for a given context: deleting one
 * protocol through a stored procedure and reading all protocols through a compiled query. Both
 * methods first resolve a data context with GetDatabaseContext, sharing the caller's MethodResult,
 * and only touch the database when the result reports success and the context is non-null. Each
 * times itself with a Stopwatch and logs the elapsed milliseconds. Exceptions are caught and
 * recorded as error codes on the result instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using System.Runtime.Caching;
using System.Diagnostics;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	#region ConfigDbAccess
	public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
	{
        #region IConfigDbAccess Members
        #region Protocols

        #region Delete

        // with Stored Procedure
        public void DeleteProtocol(int contextId, int protId, ref MethodResult result)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                // GetDatabaseContext may mark the result as failed or return null; in that case
                // the method returns without deleting anything or adding an error of its own.
                ConfigDatabaseDataContext databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && databaseContext != null)
                {
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteProtocol");
                    databaseContext.Sp_DeleteProtocol(protId);
                    databaseContext.StoredProcedureExecuted = true;
                    databaseContext.SubmitChanges();
                    stopwatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteProtocol: time in method: {0} ms", stopwatch.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                // Nothing is thrown to the caller, so it must check result.Success to learn that
                // the delete failed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new Object[] { "DeleteProtocol", ex.Message }));
                // The log line adds the inner exception's full text when one exists, otherwise an
                // empty string.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteProtocol : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }

        }
        #endregion
        #region Get ALL

        /// <summary>
        /// Returns an empty list on any failure, so callers must check result to tell failure apart
        /// from having no protocols.
        /// </summary>
        public List<Belrobex_Protocol> GetAllProtocols(int contextId, ref MethodResult result)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null) 
                {
                    // ToList runs the compiled query immediately, so the returned list no longer
                    // depends on db.
                    List<Belrobex_Protocol> protocols = compiledGetProtocols(db).ToList();
                    stopwatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllProtocols: time in method: {0} ms", stopwatch.ElapsedMilliseconds);
                    return protocols;
                }
                else
                {
                    stopwatch.Stop();
                    return new List<Belrobex_Protocol>();
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new Object[] { "GetAllProtocols", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllProtocols : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return new List<Belrobex_Protocol>();
            }
        }
        #endregion
        #endregion
        
        
        /// <summary>
        /// The property is static, so every ConfigDbAccess instance reads and writes the same flag,
        /// and nothing locks it.
        /// </summary>
        public static bool IsMeasuredModelSerializing
        {
            get { return ConfigDbAccess.isMeasuredModelSerializing; }
            set { ConfigDbAccess.isMeasuredModelSerializing = value; }
        }
        #endregion
    }
    #endregion

}
