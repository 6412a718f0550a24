/*
 * Reads, writes and deletes byte-array measurement-result properties, each identified by a long
 * measurement-result link and a description string. Each database method opens its own data
 * context through ConfigDbAccess for the given contextId and finds rows with one shared compiled
 * query. Read needs exactly one matching row. Write inserts through a stored procedure when no row
 * exists, and otherwise updates the first match by its id. Delete removes every match. The
 * int-keyed overloads and SelectAllRows do no database work, and failures go into the ref
 * MethodResult and the log instead of being thrown.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    using Devart.Data.Linq;
    using BELROBEX.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MeasurementResultBlobPropertyHandler : PropertyHandler<byte[]>
    {
        /// <summary>
        /// Compiled once per class and shared by Read and Write. It filters on the
        /// measurement-result link and the exact description, so dbId 42 with description "A"
        /// yields every blob row linked to 42 whose description is "A".
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Result_Blob_Property>> compiledGetMeasurementBlobProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
                ctx.Belrobex_Measurement_Result_Blob_Properties
                .Where(i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Blob_Descr == propDescr));
        public override byte[] Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                // A new context is obtained on every call; apart from the compiled query, nothing
                // is kept between handler calls.
                ConfigDatabaseDataContext db = cfg.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Blob_Property> properties = compiledGetMeasurementBlobProps(db, propDescr, dbId).ToList();

                // Only a single match counts as found. Zero matches, or two or more rows for the
                // same description and id, both take the not-found branch and return null.
                if (properties.Count == 1)
                {
                    // Converts the stored blob value into the byte[] handed back to the caller.
                    return properties[0].Prop_Blob_Value.ToArray();
                }
                else
                {
                    // A missing value is reported as a propertyNotFound entry carrying the
                    // description and id, and is logged at Information level; no exception is
                    // raised.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while opening the context or running the
                // query, becomes a generalExceptionInMethod entry with the message and the inner
                // exception text. Control then falls through to the final return null.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementBlobPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementBlobPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            return null;
        }

        /// <summary>
        /// The int-keyed overload does no lookup. It sets valid to false and adds
        /// PropertyHandlerNotImplemented.
        /// </summary>
        public override byte[] Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with int dbId not implemented for this handler");
            return null;
        }

        public override void Write(int contextId, string propDescr, byte[] value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                ConfigDatabaseDataContext db = cfg.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Blob_Property> properties = compiledGetMeasurementBlobProps(db, propDescr, dbId).ToList();

                // With no existing row the value is inserted through a stored procedure that also
                // receives rowId. Otherwise only properties[0] is updated, by its Prop_Blob_Id, so
                // when duplicates exist just one row changes.
                if (properties.Count == 0)
                {
                    long? retValue = 0;
                    db.Sp_InsertMeasurementResultBlobProperty(propDescr, value, rowId, dbId, out retValue);
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    db.Sp_UpdateMeasurementResultBlobProperty(properties[0].Prop_Blob_Id, value);
                    db.StoredProcedureExecuted = true;
                }
            }
            catch (Exception ex)
            {
                // Write returns nothing, so an entry in result is the only sign that the insert or
                // update failed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementBlobPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementBlobPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, byte[] value, bool valid, int dbId, string rowId, ref MethodResult result)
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

                // Repeats the compiled query's filter as an ordinary query and marks every match
                // for deletion. Nothing is removed until SubmitChanges runs; with zero matches the
                // submit has nothing to do.
                foreach (Belrobex_Measurement_Result_Blob_Property p in db.Belrobex_Measurement_Result_Blob_Properties
                    .Where(i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Blob_Descr == propDescr))
                {
                    db.Belrobex_Measurement_Result_Blob_Properties.DeleteOnSubmit(p);
                }
                db.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementBlobPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementBlobPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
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
