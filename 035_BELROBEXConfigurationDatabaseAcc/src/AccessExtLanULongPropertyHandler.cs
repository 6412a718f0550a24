/*
 * Stores unsigned 64-bit property values in the same integer property table that the signed
 * handler uses, keyed by access-external-LAN link id and property description. Values are
 * converted to Int64 on the way in and cast back to UInt64 on the way out. Each call opens its own
 * context through ConfigDbAccess and reports problems as error codes in the shared MethodResult
 * plus log lines. The long-dbId overloads and both SelectAllRows overloads do no database work.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Implements the PropertyHandler for the ulong type properties
    /// providing the read/write/delete properties
    /// </summary>
    public class AccessExtLanULongPropertyHandler : PropertyHandler<ulong>
    {
        // cached compiled query
        private static Func<ConfigDatabaseDataContext, String, int, IQueryable<Belrobex_Accessexternallan_Integer_Property>> compiledGetAccessExtLanIntProps =
          Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, String propDescr, int dbId) => 
          ctx.Belrobex_Accessexternallan_Integer_Properties.Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr));

        #region PropertyHandler Overrides

        /// <summary>
        /// Returns the single row matching (dbId, propDescr), cast to ulong. A missing row,
        /// duplicate rows or an exception all return 0 with an error code in result, and valid
        /// stays true in every case.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                ConfigDbAccess configDbDataAccess = new ConfigDbAccess();
                // A new context is opened per call, and the shared static compiled query is run
                // against it.
                ConfigDatabaseDataContext db = configDbDataAccess.GetDatabaseContext(contextId, ref result, null);

                List<Belrobex_Accessexternallan_Integer_Property> list = compiledGetAccessExtLanIntProps(db, propDescr, dbId).ToList();

                if (list.Count == 1)
                {
                    // The stored long is cast straight to ulong, so a value written from 0 up to
                    // 9223372036854775807 reads back unchanged; for example, 42 reads as 42.
                    return (ulong)list[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAccessExtLanProperty value not found {0} for node {1}", propDescr, dbId);
                    // 0 is the failure value here, and a stored 0 returns the same value, so
                    // callers must check result to tell the two apart.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AccessExtLanIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// Only int ids are served; this overload sets valid to false, records
        /// PropertyHandlerNotImplemented and returns 0.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return 0;
        }
        /// <summary>
        /// Inserts the property through the stored procedure when no row matches, and otherwise
        /// updates the first matching row and submits.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDbDataAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configDbDataAccess.GetDatabaseContext(contextId, ref result, null);
                // The existing row is loaded through this same context, so SubmitChanges on that
                // context sends the updated value.
                List<Belrobex_Accessexternallan_Integer_Property> list = compiledGetAccessExtLanIntProps(db, propDescr, dbId).ToList();

                if (list.Count == 0)
                {
                    // does not exist --> create it
                    int? retVal = 0;
                    // Convert.ToInt64 throws OverflowException for values above
                    // 9223372036854775807; the catch records it and no row is inserted.
                    db.Sp_InsertAccessExternalLanIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out retVal);
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // does exist --> update it
                    list[0].Prop_Int_Value = Convert.ToInt64(value);
                    // The conversion runs before SubmitChanges, so a value too large for Int64
                    // throws first and nothing is submitted.
                    db.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // The error code and the log line carry the same message plus the inner exception
                // text when present; nothing is rethrown.
                result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AccessExtLanIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and writes nothing, because long ids are not
        /// supported by this handler.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Marks every row that matches the pair for deletion, including duplicates, then applies
        /// them all in one SubmitChanges. A pair with no rows deletes nothing and records no error.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDbDataAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configDbDataAccess.GetDatabaseContext(contextId, ref result, null);
                // The filter is written inline and matches the same condition as the compiled
                // query.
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
        /// <summary>
        /// Records PropertyHandlerNotImplemented and deletes nothing for long ids.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Returns null and records PropertyHandlerNotImplemented in result.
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
