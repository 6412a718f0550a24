/*
 * Reads, writes and deletes named boolean properties attached to one LT links LSPs row, found by
 * an int id and a property description. Reads go through the per-context table cache from
 * CacheManager. Writes and deletes open a data context from ConfigDbAccess and work on the live
 * table. Write inserts through a stored procedure when no matching row is found and otherwise
 * updates the first match. Every overload taking a long id, and the long SelectAllRows, only
 * records PropertyHandlerNotImplemented and logs, and failures are reported through MethodResult
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class LTLinksLspsBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Compiled once as a static delegate and reused with whichever context Write passes in. It
        /// selects rows whose link column equals dbId and whose description equals propDescr, so it
        /// can yield none, one or several rows.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Links_Lsps_Bool_Property>> compiledGetLTLinksLspsBoolProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) => ctx.Belrobex_Lt_Links_Lsps_Bool_Properties.Where(i => i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_Bool_Descr == propDescr));

        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Searches an already loaded list of property objects instead of the database,
            // matching by description alone. The search itself and what happens when nothing
            // matches are left to GetPropertyValue.
            return GetPropertyValue<Belrobex_Lt_Links_Lsps_Bool_Property>(properties, p => (p.Prop_Bool_Descr == name), p => p.Prop_Bool_Value, ref result);
        }

        /// <summary>
        /// Reads the cached table for contextId, not the database. The value comes back only when
        /// exactly one row matches. Zero or several matches both record propertyNotFound and return
        /// false, so a false result alone does not tell a stored false from a missing row. rowId is
        /// not used.
        /// </summary>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set true here and no later path changes it, including the not-found and
            // exception returns.
            valid = true;
            try
            {
                var props = CacheManager.GetTableFromCache<Belrobex_Lt_Links_Lsps_Bool_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_Bool_Descr == propDescr).ToList();

                if (props.Count == 1)
                {
                    return props[0].Prop_Bool_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLTLinksLspsProperty value not found {0} for LT_link_lsp {1}", propDescr, dbId);

                return false;
            }
            catch (Exception e)
            {
                // The error text joins the exception message with the full ToString of any inner
                // exception, or with a trailing space when there is none.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsPropertyBoolPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsPropertyBoolPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

                return false;
            }
        }

        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return false;
        }

        /// <summary>
        /// Upsert for one property of row dbId. Example: a first Write of ("Enabled", true, 7)
        /// finds no row and calls the stored procedure with 1. A later Write of false for the same
        /// pair finds that row and sets it through SubmitChanges. valid and rowId are not used.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var b = new ConfigDbAccess();
                var ctx = b.GetDatabaseContext(contextId, ref result, null);
                var boolProps = new List<Belrobex_Lt_Links_Lsps_Bool_Property>();

                // While a measured model is serializing, the lookup is skipped and the list stays
                // empty, so the insert branch is taken even if a matching row already exists.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    boolProps = compiledGetLTLinksLspsBoolProps(ctx, propDescr, dbId).ToList();
                }

                if (boolProps.Count == 0)
                {
                    int? dbIdObj = 0;
                    // The bool goes to the procedure as a signed byte, 1 for true and 0 for false.
                    ctx.Sp_InsertLTLinksLspsBoolProperty(propDescr, Convert.ToSByte(value), dbId, out dbIdObj); // store to database
                    // Records on the context that a stored procedure has run on it.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When the query returns several rows, only the first is changed.
                    boolProps[0].Prop_Bool_Value = value; // update
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsPropertyBoolPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsPropertyBoolPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row matching dbId and propDescr, not just the first, and commits them in
        /// one SubmitChanges. With no match, SubmitChanges runs with nothing queued.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var b = new ConfigDbAccess();
                var ctx = b.GetDatabaseContext(contextId, ref result, null);

                foreach (Belrobex_Lt_Links_Lsps_Bool_Property forDelete in ctx.Belrobex_Lt_Links_Lsps_Bool_Properties.Where(i => i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_Bool_Descr == propDescr))
                {
                    ctx.Belrobex_Lt_Links_Lsps_Bool_Properties.DeleteOnSubmit(forDelete);
                }
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsPropertyBoolPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsPropertyBoolPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one logs but adds no error code to result, so callers see
        /// only the null return.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

    }
}
