/*
 * Reads, writes and deletes unsigned integer properties of network elements, stored as signed
 * 64-bit rows keyed by element id, property name and row id. Two queries are compiled once in the
 * static constructor and shared by all instances. Each int-keyed call opens its own data context
 * through ConfigDbAccess and runs a query. Writes then either submit changes or call an insert
 * stored procedure. Those int-keyed methods catch every exception, append a DBMethodResult error
 * code to the caller's result and log it, while each long-keyed overload only reports
 * PropertyHandlerNotImplemented.
 */
using Devart.Data.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    // This class is used to handle a single propery value. The value must have
    // the type ulong.
    public class NetworkElementULongPropertyHandler : PropertyHandler<ulong>
    {
        /// <summary>
        /// Compiled query returning full rows for one element, property name and row id; Read and
        /// Write both use it, so the lookup is translated once rather than on every call.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, string, IQueryable<Belrobex_Networkelement_Integer_Property>> compiledGetNetworkElementIntPropsByRow;
        /// <summary>
        /// Compiled query returning only the row ids under which a property name exists for one
        /// element; SelectAllRows uses it to list the rows of a table-like property.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<string>> compiledGetNetworkElementIntProps;

        /// <summary>
        /// Runs once before the type is first used, so both compiled queries are ready for every
        /// instance and for any context passed in later.
        /// </summary>
        static NetworkElementULongPropertyHandler()
        {
            compiledGetNetworkElementIntPropsByRow = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr, string rowId)
                => from i in ctx.Belrobex_Networkelement_Integer_Properties
                   where i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr && i.Prop_Int_Row_Id == rowId
                   select i);
            compiledGetNetworkElementIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr)
                => from i in ctx.Belrobex_Networkelement_Integer_Properties
                   where i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr
                   select i.Prop_Int_Row_Id);
        }

        /// <summary>
        /// Reads the property value of a network element for the given row
        /// from the database
        /// </summary>
        /// <param name="propDescr">The name of the property</param>
        /// <returns>On success: The current property value
        /// On failure: dafault value for this type
        /// </returns>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                // Materializes the matches, and exactly one row counts as a hit; zero rows, or
                // several for the same key, both fall to the not-found branch. Example: dbId 7,
                // "speed", rowId "1" matching a single row holding 100 with Prop_Int_Valid false
                // gives 100 and valid false.
                var query = compiledGetNetworkElementIntPropsByRow(ctx, dbId, propDescr, rowId).ToList();
                if (query.Count == 1)
                {
                    valid = query[0].Prop_Int_Valid;
                    return (ulong)query[0].Prop_Int_Value;
                }
                else
                {
                    // Valid is forced to false so callers can tell this returned 0 from a real
                    // stored 0.
                    valid = false;
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetNetworkElementProperty value not found {0} for node {1}", propDescr, dbId);
                    return 0;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from opening the context or running the query, ends
                // here: valid is false, 0 is returned, and the message plus any inner exception
                // text go into result and the error log.
                valid = false;
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return 0;
            }
        }
        /// <summary>
        /// Long keys are not supported here: returns 0 with valid false, records
        /// PropertyHandlerNotImplemented and touches no database.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Sets the given property to the new value in the database
        /// </summary>
        /// <param name="propDescr">The name of the property </param>
        /// <param name="value">The new value to be set to the the database</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                // Looks for an existing row with the same element, name and row id to decide
                // between insert and update.
                var query = compiledGetNetworkElementIntPropsByRow(ctx, dbId, propDescr, rowId).ToList();
                if (query.Count == 0) // new property not yet saved in database
                {
                    int? returnValue = 0;
                    // No row yet, so the stored procedure inserts one. Convert.ToInt64 throws
                    // OverflowException for values above long.MaxValue, which the catch reports,
                    // and valid is passed as 1 or 0 through Convert.ToSByte.
                    ctx.Sp_InsertNetworkElementIntegerProperty(propDescr, Convert.ToInt64(value), Convert.ToSByte(valid), rowId, dbId, out returnValue);
                    // Marks the context as having run a stored procedure; this path does not call
                    // SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Existing row: only the first match is updated in memory, then SubmitChanges
                    // writes it back.
                    query[0].Prop_Int_Valid = valid;
                    query[0].Prop_Int_Value = Convert.ToInt64(value);
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Nothing is rethrown, so the caller learns of a failure only through result and
                // the log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return;
            }
        }
        /// <summary>
        /// Long keys are not supported: records PropertyHandlerNotImplemented and returns without
        /// any database access.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes a given property from the database
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                // Enumerating the query fetches every row for this element, name and row id and
                // marks each for deletion; the single SubmitChanges then removes them all, and
                // with no matches nothing is pending.
                foreach (var prop in ctx.Belrobex_Networkelement_Integer_Properties.Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr && i.Prop_Int_Row_Id == rowId))
                {
                    ctx.Belrobex_Networkelement_Integer_Properties.DeleteOnSubmit(prop);
                }
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntegerPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return;
            }
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Long parent links are not supported: returns null after recording
        /// PropertyHandlerNotImplemented.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                // parentLink is used as the network element id. The result lists the row ids
                // stored for propDescr and is empty when none exist, while null signals an
                // exception.
                var query = compiledGetNetworkElementIntProps(ctx, parentLink, propDescr).ToList();
                return query;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntegerPropertyHandler::SelectAllRows", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::SelectAllRows {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }

        }
    }
}
