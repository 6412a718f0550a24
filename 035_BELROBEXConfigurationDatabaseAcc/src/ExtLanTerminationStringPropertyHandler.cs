/*
 * Reads, writes and deletes string properties attached to an external LAN termination record,
 * keyed by the record's int id and the property description. Reads filter the cached table for the
 * given context. Writes and deletes query the live data context obtained from ConfigDbAccess.
 * Write updates the first matching row or inserts a new one through a stored procedure when none
 * exists. Errors go into the caller's MethodResult and the log and are not thrown. The overloads
 * that take a long id or a parent link return null and touch no data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ExtLanTerminationStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Built once for the class and shared by every instance. Write runs it with a data
        /// context, description and record id.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Extlantermination_String_Property>> compiledGetExtLanTerminationStringProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Extlantermination_String_Properties.Where(
                    i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_String_Descr == propDescr));

        /// <summary>
        /// Searches a list of property objects the caller has already loaded, matching
        /// Prop_String_Descr against name and returning Prop_String_Value.
        /// </summary>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Extlantermination_String_Property>(properties, p => p.Prop_String_Descr == name,
                p => p.Prop_String_Value, ref result);
        }

        /// <summary>
        /// Takes rows from the cached string property table for contextId whose record id and
        /// description match. Only a single match yields a value. For example, one row gives its
        /// string, while zero rows or two duplicate rows both lead to propertyNotFound.
        /// </summary>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                var properties = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Extlantermination_String_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_String_Descr == propDescr).ToList();

                if (properties.Count == 1)
                {
                    return properties[0].Prop_String_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetExtLanTerminationProperty value not found {0} for L2 service {1}", propDescr, dbId);
                // A null return can come from a missing row, duplicates or an exception, so
                // result, not the null itself, tells these cases apart.
                return null;
            }
            catch (Exception e)
            {
                // The exception message and any inner exception text are recorded together, and
                // null is returned.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetExtLanTerminationProperty::read",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetExtLanTerminationProperty::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Long record ids are refused: valid is set false, PropertyHandlerNotImplemented is
        /// recorded and null is returned.
        /// </summary>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "Read with long dbId not implemented for this handler");
            return null;
        }

        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {

            try
            {
                ConfigDbAccess importDb = new ConfigDbAccess();

                var dctx = importDb.GetDatabaseContext(contextId, ref result);

                // Reads from the live context rather than the cache, so the insert-or-update
                // decision sees the current database rows.
                var properties = compiledGetExtLanTerminationStringProps(dctx, propDescr, dbId).ToList();

                if (properties.Count == 0)
                {
                    var output = new int?(0);
                    // The string goes to the insert procedure unchanged, together with the
                    // description and record id.
                    dctx.Sp_InsertExtLanTerminationStringProperty(propDescr, value, dbId, out output);
                    // Marks on the context that a stored procedure ran, since this path never
                    // calls SubmitChanges.
                    dctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // With duplicate rows, only the first one returned by the query gets the new
                    // value.
                    properties[0].Prop_String_Value = value;
                    dctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ExtLanTerminationStringPropertyHandler::write",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Long ids are refused with PropertyHandlerNotImplemented, and nothing is written.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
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

                // All rows matching the record id and description are queued, so duplicates go in
                // one call. An empty match queues nothing and records no error.
                foreach (var belrobex_Extlantermination_Property in dctx.Belrobex_Extlantermination_String_Properties
                    .Where(i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_String_Descr == propDescr))
                {
                    dctx.Belrobex_Extlantermination_String_Properties.DeleteOnSubmit(belrobex_Extlantermination_Property);
                }
                // One SubmitChanges commits every queued deletion together.
                dctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ExtLanTerminationPropertyHandler::delete",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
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
        /// Records PropertyHandlerNotImplemented and returns null instead of a row list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Only logs and returns null, and result stays unchanged.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
              "SelectAllRows not implemented for this handler");
            return null; 
        }
    }
}
