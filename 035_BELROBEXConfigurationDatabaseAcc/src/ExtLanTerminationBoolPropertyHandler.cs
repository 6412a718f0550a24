/*
 * Reads, writes and deletes boolean properties attached to an external LAN termination record,
 * keyed by the record's int id and the property description. Reads go through the cached table for
 * the given context. Writes and deletes work on the live data context obtained from
 * ConfigDbAccess. Write updates the first matching row or, when there is none, inserts one through
 * a stored procedure. Errors are recorded in the caller's MethodResult and logged instead of being
 * thrown. The overloads that take a long id or a parent link do no database work and return a
 * default.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ExtLanTerminationBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Compiled once and shared by every instance; Write calls it with a data context,
        /// description and record id so the query is not rebuilt on each call.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Extlantermination_Bool_Property>> compiledGetExtLanTerminationBoolProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Extlantermination_Bool_Properties.Where(
                    i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Bool_Descr == propDescr));

        /// <summary>
        /// Looks the value up in a list of property objects the caller has already loaded, not in
        /// the database. Rows match when Prop_Bool_Descr equals name, and Prop_Bool_Value is
        /// returned.
        /// </summary>
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Extlantermination_Bool_Property>(properties, p => p.Prop_Bool_Descr == name,
                p => p.Prop_Bool_Value, ref result);
        }

        /// <summary>
        /// Filters the cached bool property table for contextId by record id and description.
        /// Exactly one match gives its value. Zero matches, or duplicates such as two rows for the
        /// same description and id, both fall through to propertyNotFound and a false return.
        /// </summary>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                var properties = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Extlantermination_Bool_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Bool_Descr == propDescr).ToList();

                if (properties.Count == 1)
                {
                    return properties[0].Prop_Bool_Value;
                }

                // A false return looks the same as a stored false, so callers must check result to
                // learn whether the value was found.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetExtLanTerminationProperty value not found {0} for node {1}", propDescr, dbId);
                return false;
            }
            catch (Exception e)
            {
                // Any exception, including one from the cache lookup, is recorded with its message
                // followed by the inner exception text, and false is returned.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ExtLanTYerminationBoolPropertyHandler::read",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTYerminationBoolPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return false;
            }
        }

        /// <summary>
        /// Only int record ids are handled, so this overload marks the value invalid, records
        /// PropertyHandlerNotImplemented and returns false.
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "Read with long dbId not implemented for this handler");
            return false;
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {

            try
            {
                ConfigDbAccess importDb = new ConfigDbAccess();

                var dctx = importDb.GetDatabaseContext(contextId, ref result);

                // Queries the live context rather than the cache, so the choice between insert and
                // update is based on the current database rows.
                var properties = compiledGetExtLanTerminationBoolProps(dctx, propDescr, dbId).ToList();

                if (properties.Count == 0)
                {
                    var output = new int?(0);
                    // The bool is passed to the procedure as a signed byte: 1 for true, 0 for
                    // false.
                    dctx.Sp_InsertExtLanTerminationBoolProperty(propDescr, Convert.ToSByte(value), dbId, out output);
                    // Flags on the context that a stored procedure ran, because this branch makes
                    // no SubmitChanges call.
                    dctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first is changed.
                    properties[0].Prop_Bool_Value = value;
                    dctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ExtLanTYerminationBoolPropertyHandler::write",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTYerminationBoolPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Long ids are refused here just as in Read, with PropertyHandlerNotImplemented recorded
        /// and nothing written.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var configDbAccess = new ConfigDbAccess();
                var dctx = configDbAccess.GetDatabaseContext(contextId, ref result);

                // Every matching row is queued for deletion, so duplicates are removed together.
                // When nothing matches, nothing is queued and no error is recorded.
                foreach (var belrobex_Extlantermination_Property in dctx.Belrobex_Extlantermination_Bool_Properties
                    .Where(i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Bool_Descr == propDescr))
                {
                    dctx.Belrobex_Extlantermination_Bool_Properties.DeleteOnSubmit(belrobex_Extlantermination_Property);
                }
                // A single SubmitChanges commits all the queued deletions.
                dctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ExtLanTYerminationBoolPropertyHandler::delete",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTYerminationBoolPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Long ids are refused with PropertyHandlerNotImplemented, and nothing is deleted.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Records PropertyHandlerNotImplemented and returns null instead of a list of rows.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Logs and returns null without adding anything to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
