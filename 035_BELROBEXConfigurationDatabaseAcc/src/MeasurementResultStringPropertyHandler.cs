/*
 * Stores and retrieves string result properties of a measurement result, each row found by the
 * measurement link id and a description text. Read and Write share a static compiled query, and
 * Delete runs the same filter uncompiled. Each of these methods creates a fresh ConfigDbAccess and
 * context from contextId on every call. Write chooses between a stored-procedure insert and an
 * in-place update, depending on whether a row already exists. Errors are caught, added to the ref
 * MethodResult and logged, and the method returns null or nothing; the Int32 id overloads and
 * SelectAllRows do no database work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class MeasurementResultStringPropertyHandler : PropertyHandler<String>
    {
        /// <summary>
        /// The static delegate is built once and takes the context as its first argument, so it
        /// works with whichever context a method opens. It compares measurementId with
        /// Lnk_Belrobex_Measurement_Results and propDescr with Prop_String_Descr.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, String, Int64, IQueryable<Belrobex_Measurement_Result_String_Property>> compiledGetMeasurementResultStringProps = Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, String propDescr, Int64 measurementId)
            => ctx.Belrobex_Measurement_Result_String_Properties.Where(i => (i.Lnk_Belrobex_Measurement_Results == measurementId) && (i.Prop_String_Descr == propDescr)));

        public override String Read(String name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Works on the in-memory list passed in: it matches Prop_String_Descr against name and
            // returns Prop_String_Value through the inherited helper, so this overload needs no
            // contextId.
            return GetPropertyValue<Belrobex_Measurement_Result_String_Property>(properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value, ref result);
        }

        public override String Read(int contextId, String propDescr, Int64 dbId, String rowId, out Boolean valid, ref MethodResult result)
        {
            // The out parameter is assigned before the try so that it is set on every path,
            // including the catch.
            valid = true;
            try
            {
                ConfigDbAccess configAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_String_Property> measurementProps = compiledGetMeasurementResultStringProps(ctx, propDescr, dbId).ToList();
                // A single row is the only success case. For example, two rows for "X" on
                // measurement 7 are reported as not found, just as zero rows are.
                if (measurementProps.Count == 1)
                {
                    return measurementProps[0].Prop_String_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty value not found {0} for measurement {1}", propDescr, dbId);
                    // A null return is marked as a failure only by the error code added to result.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Both the error entry and the log line carry ex.Message plus the inner
                // exception's ToString, or only a trailing space when there is no inner exception.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetMeasurementProperty::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty::read: {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// The Int32 id form sets valid false, records the not-implemented code and returns null
        /// without touching the database.
        /// </summary>
        public override String Read(int contextId, String propDescr, int dbId, String rowId, out Boolean valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with int dbId not implemented for this handler");
            return null;
        }

        public override void Write(int contextId, String propDescr, String value, Boolean valid, Int64 dbId, String rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_String_Property> measurementProps = compiledGetMeasurementResultStringProps(ctx, propDescr, dbId).ToList();

                // An empty list leads to an insert; otherwise the existing row is updated.
                if (measurementProps.Count == 0)
                {
                    Int64? newId = 0;
                    // The value is passed unchanged to the procedure together with rowId and the
                    // measurement id, which becomes the row's link; the new key is written to
                    // newId.
                    ctx.Sp_InsertMeasurementResultStringProperty(propDescr, value, rowId, dbId, out newId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When several rows match, only the first one returned is updated, and
                    // SubmitChanges persists that tracked change.
                    measurementProps[0].Prop_String_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementResultStringPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementResultStringPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, String propDescr, String value, Boolean valid, Int32 dbId, String rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with int dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, Int64 dbId, String rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configAccess.GetDatabaseContext(contextId, ref result);

                // Every row with this measurement link and description is queued for deletion, so
                // duplicates go together; rowId does not narrow the match.
                var propsToDelete = ctx.Belrobex_Measurement_Result_String_Properties.Where(i => (i.Lnk_Belrobex_Measurement_Results == dbId) && (i.Prop_String_Descr == propDescr));
                foreach (var prop in propsToDelete)
                {
                    ctx.Belrobex_Measurement_Result_String_Properties.DeleteOnSubmit(prop);
                }
                // All deletions are committed in one SubmitChanges call, which still runs when
                // nothing matched.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return;
            }
        }

        public override void Delete(int contextId, string propDescr, Int32 dbId, String rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Returns null with the not-implemented code in result, rather than an empty list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This Int32 form logs a warning and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
