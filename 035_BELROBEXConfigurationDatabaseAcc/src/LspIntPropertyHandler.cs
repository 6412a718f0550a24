/*
 * Stores and fetches Int32 values in the Belrobex_Lsp_Integer_Property table, where a row is
 * identified by its Int32 link (dbId) together with a property description string. Reads are
 * answered from a dictionary built over the cached table for the given contextId. Writes and
 * deletes open a data context through ConfigDbAccess and act on the database. No method throws:
 * failures are added to the ref result as DBMethodResult entries and logged as warnings. The
 * Int64-dbId overloads report PropertyHandlerNotImplemented, and both SelectAllRows overloads log
 * a warning and return null.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

#endregion

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class LspIntPropertyHandler : PropertyHandler<Int32>
    {
        /// <summary>
        /// Picks the value out of property objects the caller has already loaded, matching
        /// Prop_Int_Descr against name and casting Prop_Int_Value to Int32; the search and any
        /// error reporting happen inside GetPropertyValue.
        /// </summary>
        public override Int32 Read(string name, List<INotifyPropertyChanged> properties,
                                  ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Lsp_Integer_Property>(properties, p => p.Prop_Int_Descr == name, p => (Int32) p.Prop_Int_Value,
                                    ref result);
        }

        public override Int32 Read(int contextId, string propDescr, Int32 dbId, string rowId, out Boolean valid,
                                  ref MethodResult result)
        {
            valid = true;
            try
            {
                // Keys the cached rows as link + "|" + description, so link 42 with description
                // "Speed" becomes "42|Speed" and each lookup is a single key match.
                var dictionary = CacheManager.GetTableFromCache<Belrobex_Lsp_Integer_Property>(contextId, ref result).
                    FromCacheDictionary(x => x.Lnk_Belrobex_Lsps + "|" + x.Prop_Int_Descr, x => x);

                // Must be built exactly like the dictionary key above (id, pipe, description), or
                // no entry will ever match.
                var key = dbId + "|" + propDescr;

                if (dictionary.ContainsKey(key))
                {
                    return (Int32)dictionary[key].Prop_Int_Value;
                }

                // No cached row for this link and description: the call records propertyNotFound
                // with both values, logs a warning and returns -1 as the sentinel.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                              "GetLspProperty value not found {0} for node {1}", propDescr, dbId);
                return -1;
            }
            catch (Exception e)
            {
                // Any exception, including one raised while the cache is loaded, is recorded with
                // its message and inner exception text, and the caller gets -1.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::read",
                                                       e.Message + " " +
                                                       (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                              "LspIntPropertyHandler::read {0}",
                              e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Ids wider than Int32 are not handled here; valid is set to false and the not-implemented
        /// error is recorded.
        /// </summary>
        public override Int32 Read(int contextId, string propDescr, Int64 dbId, string rowId, out Boolean valid,
                                  ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                          "Read with long dbId not implemented for this handler");
            return -1;
        }

	    /// <summary>
	    /// Compiled once for the type and reused on every Write with that call's context, filtering
	    /// rows on both link and description.
	    /// </summary>
	    private static Func<ConfigDatabaseDataContext, String, Int32, IQueryable<Belrobex_Lsp_Integer_Property>> compiledGetLspIntProps =
	        CompiledQuery.Compile((ConfigDatabaseDataContext ctx, String propDescr, Int32 dbId) =>
	                              ctx.Belrobex_Lsp_Integer_Properties.Where(i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Int_Descr == propDescr));
        public override void Write(Int32 contextId, string propDescr, Int32 value, Boolean valid, Int32 dbId, string rowId,
                                  ref MethodResult result)
        {
            try
            {
                var access = new ConfigDbAccess();
                var ctx = access.GetDatabaseContext(contextId, ref result);
                var matchingRows = new List<Belrobex_Lsp_Integer_Property>();
                // While ConfigDbAccess.IsMeasuredModelSerializing is set, the lookup is skipped,
                // matchingRows stays empty, and the insert branch below is taken.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
					matchingRows = compiledGetLspIntProps.Invoke(ctx, propDescr, dbId).ToList();
                }

                if (matchingRows.Count == 0)
                {
                    // retVal is not read after the call.
                    int? retVal = 0; //some arbitary value as return value is needed out parameter is expected by this API.
                    // No existing row, so the row is inserted through the stored procedure, and
                    // StoredProcedureExecuted is then set on the context.
                    ctx.Sp_InsertLspIntegerProperty(propDescr, value, dbId, out retVal);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // An existing row is updated in place: only the first match gets the new
                    // value, and it is persisted through SubmitChanges.
                    matchingRows[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Errors from the context, the query or the submit are recorded in result rather
                // than thrown.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::write",
                                                       e.Message + " " +
                                                       (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                              "LspIntPropertyHandler::write {0}",
                              e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }


        public override void Write(Int32 contextId, string propDescr, Int32 value, Boolean valid, Int64 dbId,
                                  string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                          "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Marks every row matching the link and description for deletion and removes them all in
        /// one SubmitChanges; when nothing matches, the submit has no pending changes.
        /// </summary>
        public override void Delete(Int32 contextId, string propDescr, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var access = new ConfigDbAccess();
                var ctx = access.GetDatabaseContext(contextId, ref result);
                foreach (var i in ctx.Belrobex_Lsp_Integer_Properties.Where(i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Lsp_Integer_Properties.DeleteOnSubmit(i);
                }
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::delete",
                                                       e.Message + " " +
                                                       (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                              "LspIntPropertyHandler::delete {0}",
                              e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// The Int64-id delete is not supported; it only records the not-implemented error and logs
        /// a warning.
        /// </summary>
        public override void Delete(Int32 contextId, string propDescr, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                          "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                          "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the Int64 overload, this one logs a warning without adding an error code to
        /// result, and still returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                          "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
