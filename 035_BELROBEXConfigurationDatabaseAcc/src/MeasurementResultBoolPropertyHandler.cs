/*
 * Reads, writes and deletes boolean result properties attached to a measurement result row, each
 * found by the measurement's Int64 id and a property description. Every database method creates
 * its own ConfigDbAccess and context from contextId, so calls share no state except one static
 * compiled query used by Read and Write. Failures are not thrown to the caller: they are added to
 * the ref MethodResult, logged as warnings, and a default value is returned. Apart from the
 * list-based Read, only the Int64 id overloads do database work; the Int32 id overloads and both
 * SelectAllRows overloads log a not-implemented notice and return at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class MeasurementResultBoolPropertyHandler : PropertyHandler<Boolean>
    {
        /// <summary>
        /// The query is compiled once when the type is initialised and is then run with each call's
        /// own context. It selects rows whose measurement link equals dbId and whose description
        /// equals propDescr, which gives zero rows, one row or, if duplicates exist, several.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, String, Int64, IQueryable<Belrobex_Measurement_Result_Bool_Property>> compiledGetMeasurementResultBoolProps = Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, String propDescr, Int64 dbId)
            => ctx.Belrobex_Measurement_Result_Bool_Properties.Where(i => (i.Lnk_Belrobex_Measurement_Results == dbId) && (i.Prop_Bool_Descr == propDescr)));

        public override Boolean Read(String name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Takes the value from an already loaded property list instead of the database: the
            // inherited GetPropertyValue gets a match on Prop_Bool_Descr and a selector for
            // Prop_Bool_Value, and no context is opened here.
            return GetPropertyValue<Belrobex_Measurement_Result_Bool_Property>(properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, ref result);
        }

        public override Boolean Read(int contextId, String propDescr, Int64 dbId, String rowId, out Boolean valid, ref MethodResult result)
        {
            // The out parameter is assigned before the try, so it has a value on every return
            // path, including the catch.
            valid = true;
            try
            {
                ConfigDbAccess configAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configAccess.GetDatabaseContext(contextId, ref result);
                // ToList runs the compiled query once, and the count below decides the outcome.
                List<Belrobex_Measurement_Result_Bool_Property> measurementProps = compiledGetMeasurementResultBoolProps(ctx, propDescr, dbId).ToList();
                // Exactly one row is required. With no row, or with two rows for the same
                // description and id, the else branch reports propertyNotFound.
                if (measurementProps.Count == 1)
                {
                    return measurementProps[0].Prop_Bool_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty value not found {0} for measurement {1}", propDescr, dbId);
                    // A stored false and a missing property both return false, so callers must
                    // inspect result to tell them apart.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The recorded text is ex.Message, a space, and then the inner exception's full
                // ToString when there is one, or nothing otherwise.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementResultBoolPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ExtLanTYerminationBoolPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return false;
            }
        }
        /// <summary>
        /// Int32 ids are not served by this handler: valid is set false, the not-implemented code
        /// is recorded and false is returned.
        /// </summary>
        public override Boolean Read(int contextId, String propDescr, Int32 dbId, String rowId, out Boolean valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with int dbId not implemented for this handler");
            return false;
        }

        public override void Write(int contextId, String propDescr, Boolean value, Boolean valid, Int64 dbId, String rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Bool_Property> measurementProps = compiledGetMeasurementResultBoolProps(ctx, propDescr, dbId).ToList();

                // No matching row means an insert; one or more existing rows means an update.
                if (measurementProps.Count == 0)
                {
                    Int64? newId = 0;
                    // The insert goes through the stored procedure rather than SubmitChanges.
                    // Convert.ToSByte turns true into 1 and false into 0 for the procedure's
                    // argument, and the new key comes back through newId.
                    ctx.Sp_InsertMeasurementResultBoolProperty(propDescr, Convert.ToSByte(value), rowId, dbId, out newId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicates exist, only the first row returned by the query is changed,
                    // and SubmitChanges then writes that tracked change.
                    measurementProps[0].Prop_Bool_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementResultBoolPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementResultBoolPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, String propDescr, Boolean value, Boolean valid, Int32 dbId, String rowId, ref MethodResult result)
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

                // This applies the same filter as the compiled query, but uncompiled, and queues
                // every matching row for deletion, so duplicates are removed together; rowId plays
                // no part.
                var propsToDelete = ctx.Belrobex_Measurement_Result_Bool_Properties.Where(i => (i.Lnk_Belrobex_Measurement_Results == dbId) && (i.Prop_Bool_Descr == propDescr));
                foreach (var prop in propsToDelete)
                {
                    ctx.Belrobex_Measurement_Result_Bool_Properties.DeleteOnSubmit(prop);
                }
                // A single SubmitChanges commits all queued deletions. With no matches it is still
                // called, with no deletions pending.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementResultBoolPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementResultBoolPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return;
            }
        }

        public override void Delete(int contextId, string propDescr, Int32 dbId, String rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Callers get null rather than an empty list, along with the not-implemented code in
        /// result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
