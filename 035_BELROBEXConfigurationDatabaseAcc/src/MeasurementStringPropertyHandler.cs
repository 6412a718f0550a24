/*
 * Stores and retrieves string properties of measurements, each identified by a long measurement
 * link and a description. One Read overload picks the value out of a supplied in-memory list of
 * property objects through a base-class helper, with no database call. The database methods each
 * open a context for the contextId and share one compiled query. Read needs exactly one match,
 * Write either inserts through a stored procedure or edits the first match and submits, and Delete
 * removes all matches. The int-keyed overloads and SelectAllRows report
 * PropertyHandlerNotImplemented, except the int SelectAllRows, which only logs.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    using Devart.Data.Linq;
    using BELROBEX.Common;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class MeasurementStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Filters on Lnk_Belrobex_Measurements, the measurement link, not the measurement-result
        /// link used by the blob handler, together with the exact description. Read and Write both
        /// use it.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_String_Property>> compiledGetMeasurementStringProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, long measurementId) =>
                ctx.Belrobex_Measurement_String_Properties
                .Where(i => i.Lnk_Belrobex_Measurements == measurementId && i.Prop_String_Descr == propDescr));
        public override string Read(string name, 
                                            List<INotifyPropertyChanged> properties,
                                            ref MethodResult result)
        {
            // Hands GetPropertyValue a predicate matching Prop_String_Descr to name and a selector
            // returning Prop_String_Value. Only the given list is searched, and the helper decides
            // what happens when name is missing or repeated.
            return this.GetPropertyValue<Belrobex_Measurement_String_Property>(
                properties,
                p => p.Prop_String_Descr == name,
                p => p.Prop_String_Value,
                ref result);
        }

        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid starts false and becomes true only on a single match, so callers can tell a
            // found value from a failed read.
            valid = false;
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                ConfigDatabaseDataContext db = cfg.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_String_Property> properties = compiledGetMeasurementStringProps(db, propDescr, dbId).ToList();

                // Zero matches, or two or more rows for the same description and measurement, both
                // take the not-found branch.
                if (properties.Count == 1)
                {
                    valid = true;
                    return properties[0].Prop_String_Value;
                }
                else
                {
                    // A missing value becomes a propertyNotFound entry with the description and
                    // id, plus an Information log line; null is returned.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetMeasurementProperty value not found {0} for measurement {1}", propDescr, dbId);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from opening the context or querying are recorded with the message
                // and the inner exception text. Control then falls through to return null while
                // valid stays false.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetMeasurementProperty::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetMeasurementProperty::read: {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            return null;
        }

        /// <summary>
        /// The int-keyed overload does no lookup. It sets valid to false and adds
        /// PropertyHandlerNotImplemented.
        /// </summary>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with int dbId not implemented for this handler");
            return null;
        }

        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                ConfigDatabaseDataContext db = cfg.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_String_Property> properties = compiledGetMeasurementStringProps(db, propDescr, dbId).ToList();
                // With no existing row the value is inserted through a stored procedure which,
                // unlike the blob handler's, is not given rowId.
                if (properties.Count == 0)
                {
                    long? retValue = 0;
                    db.Sp_InsertMeasurementStringProperty(propDescr, value, dbId, out retValue);
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // Otherwise only the first tracked row is changed, and SubmitChanges writes it
                    // through the context's change tracking instead of a stored procedure. With
                    // duplicates the other rows keep their old value.
                    properties[0].Prop_String_Value = value;
                    db.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // Write returns nothing, so result is the only place an insert or update failure
                // shows up.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementStringPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementStringPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Write with int dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                ConfigDatabaseDataContext db = cfg.GetDatabaseContext(contextId, ref result);

                // Marks every row with this description and measurement for deletion.
                // SubmitChanges then removes them all together; with no matches nothing is
                // removed.
                foreach (Belrobex_Measurement_String_Property p in db.Belrobex_Measurement_String_Properties
                    .Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_String_Descr == propDescr))
                {
                    db.Belrobex_Measurement_String_Properties.DeleteOnSubmit(p);
                }
                db.SubmitChanges();
            }
            catch (Exception ex)
            {
                // Delete failures are recorded in result and logged; the exception is not
                // rethrown.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Delete with int dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one adds no error code to result. It only logs and
        /// returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
