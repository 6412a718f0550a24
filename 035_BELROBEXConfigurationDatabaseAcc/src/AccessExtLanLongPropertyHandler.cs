/*
 * Reads, writes and deletes signed 64-bit property values for access-external-LAN records, with
 * each row keyed by the record's link id and a property description string. Each operation opens
 * its own data context through ConfigDbAccess for the given contextId and queries the matching
 * rows. Problems are reported by adding error codes to the shared MethodResult and logging, not by
 * throwing. Read and Write use one static compiled query, and Delete builds the same filter
 * inline. The overloads that take a long dbId, and both SelectAllRows overloads, do no database
 * work.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Implements the PropertyHandler for the long type properties
    /// providing the read/write/delete properties
    /// </summary>
    public class AccessExtLanLongPropertyHandler : PropertyHandler<long>
    {
        // cached compiled query
        private static Func<ConfigDatabaseDataContext, String, int, IQueryable<Belrobex_Accessexternallan_Integer_Property>> compiledGetAccessExtLanIntProps =
          Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, String propDescr, int dbId) => 
          ctx.Belrobex_Accessexternallan_Integer_Properties.Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr));

        #region PropertyHandler Overrides

        /// <summary>
        /// Runs the compiled query for the (dbId, propDescr) pair and returns Prop_Int_Value only
        /// when exactly one row matches. A missing row, several matching rows or any exception
        /// returns -1 and adds an error code to result. A stored -1 looks the same to the caller,
        /// so result must be checked to tell the cases apart.
        /// </summary>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set to true before the lookup and stays true on the error paths, so it does
            // not mark a failed read here.
            valid = true;

            try
            {
                ConfigDbAccess configDbDataAccess = new ConfigDbAccess();
                // A new context is opened on every call; the compiled query is static and takes
                // the context as its first argument, so one compiled form serves all calls and
                // instances.
                ConfigDatabaseDataContext db = configDbDataAccess.GetDatabaseContext(contextId, ref result, null);

                List<Belrobex_Accessexternallan_Integer_Property> list = compiledGetAccessExtLanIntProps(db, propDescr, dbId).ToList();

                // Duplicates (a Count of 2 or more) take the not-found branch, the same as a
                // missing row.
                if (list.Count == 1)
                {
                    return list[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAccessExtLanProperty value not found {0} for node {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The inner exception text is appended when there is one, so the error code and
                // the log line carry the same message.
                result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AccessExtLanIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Only int ids are served; this overload sets valid to false, records
        /// PropertyHandlerNotImplemented and returns -1.
        /// </summary>
        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {            
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return -1;
        }
        /// <summary>
        /// Works as an upsert on the (dbId, propDescr) pair: a missing property is inserted through
        /// a stored procedure, and an existing one is updated in place.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDbDataAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configDbDataAccess.GetDatabaseContext(contextId, ref result, null);
                // The existing row is loaded through this same context, so the later SubmitChanges
                // sends its changed value.
                List<Belrobex_Accessexternallan_Integer_Property> list = compiledGetAccessExtLanIntProps(db, propDescr, dbId).ToList();

                if (list.Count == 0)
                {
                    // does not exist --> create it
                    int? retVal = 0;
                    // The stored procedure call performs the insert itself; this path does not
                    // call SubmitChanges.
                    db.Sp_InsertAccessExternalLanIntegerProperty(propDescr, value, dbId, out retVal);
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // does exist --> update it
                    list[0].Prop_Int_Value = value;
                    // When several rows match, only the first one returned is changed before
                    // submitting.
                    db.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // Errors are recorded rather than rethrown, so a failed write can be seen only
                // through result.
                result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AccessExtLanIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Marks every row matching the pair for deletion, duplicates included, then removes them
        /// all with one SubmitChanges. When nothing matches, nothing is deleted and no error is
        /// recorded.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDbDataAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configDbDataAccess.GetDatabaseContext(contextId, ref result, null);
                // This filter repeats the compiled query's condition inline instead of calling the
                // compiled query.
                foreach (var i in db.Belrobex_Accessexternallan_Integer_Properties.Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr))
                {
                    db.Belrobex_Accessexternallan_Integer_Properties.DeleteOnSubmit(i);
                }
                db.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AccessExtLanIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Returns null and records PropertyHandlerNotImplemented; row listing is not offered for
        /// this property type.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This int overload only logs and returns null, leaving result without an error code.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }


        #endregion PropertyHandler Overrides
    }
}
