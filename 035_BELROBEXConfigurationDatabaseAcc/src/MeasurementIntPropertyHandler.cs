/*
 * Reads, writes and deletes integer properties of a measurement row, keyed by the measurement's
 * long id and a property description. It has the same structure as the boolean handler: a static
 * compiled query shared by Read and Write, a new context from ConfigDbAccess for each call, and
 * errors passed back through result and the log instead of exceptions. Write inserts through a
 * stored procedure when no row exists and otherwise updates the first loaded row. The int-id
 * overloads and both SelectAllRows overloads only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class MeasurementIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Compiled once and reused with whatever context each call supplies; it returns all rows
        /// for the measurement and description, so Read and Write both decide by the row count.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Integer_Property>> compiledGetMeasurementIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
            ctx.Belrobex_Measurement_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Int_Descr == propDescr));

        public override int Read(string name, System.Collections.Generic.List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // No database access here; the row is found in the caller's list by Prop_Int_Descr,
            // and its value is cast to int by the selector.
            return GetPropertyValue<Belrobex_Measurement_Integer_Property>(properties, p => p.Prop_Int_Descr == name, p => (int)p.Prop_Int_Value, ref result);
        }

        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Valid is set true only when exactly one row is found; result carries the error.
            valid = false;

            try
            {

                var dbAccess = new ConfigDbAccess();
                var ctx = dbAccess.GetDatabaseContext(contextId, ref result);
                // The query is materialized at once; for example, two rows with the same
                // description give Count 2 and are reported as propertyNotFound, just like zero
                // rows.
                var val = compiledGetMeasurementIntProps(ctx, propDescr, dbId).ToList();
                if (val.Count == 1)
                {
                    valid = true;
                    // The stored value is cast to int before it is returned.
                    return (int)val[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[] { propDescr, dbId }));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
                    // -1 marks failure here, but -1 can also be a stored value, so check valid or
                    // result before trusting it.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from GetDatabaseContext and from the query both end here, and the
                // inner exception text is added to the message.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "MeasurementIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "MeasurementIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                // Returns the same -1 as the not-found case, so only result shows whether an
                // exception occurred.
                return -1;
            }
        }

        /// <summary>
        /// Sets valid to false and records PropertyHandlerNotImplemented without touching the
        /// database.
        /// </summary>
        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with int dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var dbAccess = new ConfigDbAccess();
                var ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                // Loading the matches decides between an insert and an in-place update.
                var val = compiledGetMeasurementIntProps(ctx, propDescr, dbId).ToList();

                if (val.Count == 0)
                {
                    long? rowIdA = 0;
                    // The int value goes to the procedure unchanged, and the id of the inserted
                    // row is returned in rowIdA.
                    ctx.Sp_InsertMeasurementIntegerProperty(propDescr, value, dbId, out rowIdA);
                    // Set because the insert ran as a stored procedure rather than through
                    // SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first of several matches changes; SubmitChanges then writes that
                    // tracked change.
                    val[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "MeasurementIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "MeasurementIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with int dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var dbAccess = new ConfigDbAccess();
                var ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                // This query is not compiled; every matching row, duplicates included, is marked
                // for deletion.
                foreach (Belrobex_Measurement_Integer_Property i in ctx.Belrobex_Measurement_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Measurement_Integer_Properties.DeleteOnSubmit(i);
                }

                // Nothing is removed until this call; when there were no matches, there is nothing
                // to send.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "MeasurementIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "MeasurementIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and returns null, so callers must handle the null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Only logs and returns null; result receives no error code, so callers must check for the
        /// null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
