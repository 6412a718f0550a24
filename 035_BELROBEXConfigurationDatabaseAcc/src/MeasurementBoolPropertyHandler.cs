/*
 * Reads, writes and deletes boolean properties attached to a measurement row, each keyed by the
 * measurement's long id and a property description. Each database method opens a new context
 * through ConfigDbAccess for the given contextId and runs the shared compiled query. Failures are
 * added as DBMethodResult codes to the caller's result and logged rather than thrown. Write acts
 * as an upsert: it inserts through a stored procedure when no row matches and otherwise updates
 * the loaded row. The overloads taking an int id, and both SelectAllRows overloads, do no database
 * work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class MeasurementBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Static, so it is shared by all instances; each call binds a context, description and
        /// measurement id and yields every matching row, which lets callers use Count to tell a
        /// missing row from duplicates.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Bool_Property>> compiledGetMeasurementBoolProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
            ctx.Belrobex_Measurement_Bool_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Bool_Descr == propDescr));

        /// <summary>
        /// Reads from a property list the caller already holds, not from the database, passing
        /// GetPropertyValue a predicate on Prop_Bool_Descr and a selector for Prop_Bool_Value.
        /// </summary>
        public override bool Read(string name, System.Collections.Generic.List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Measurement_Bool_Property>(properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, ref result);
        }

        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Valid is set true only when exactly one row is found; it stays false when the row is
            // missing or an exception occurs.
            valid = false;

            try
            {

                var dbAccess = new ConfigDbAccess();
                var ctx = dbAccess.GetDatabaseContext(contextId, ref result);
                // ToList runs the query here, so Count covers every match; both zero rows and two
                // or more rows fall to the not-found branch.
                var val = compiledGetMeasurementBoolProps(ctx, propDescr, dbId).ToList();
                if (val.Count == 1)
                {
                    valid = true;
                    return val[0].Prop_Bool_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[] { propDescr, dbId }));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetMeasurementProperty value not found {0} for measurement {1}", propDescr, dbId);
                    // False is also a real stored value, so only valid or result tells a miss
                    // apart from a stored false.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // This also catches failures from opening the context; the message and any inner
                // exception text are joined into one parameter of the error code.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "MeasurementBoolPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTYerminationBoolPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return false;
            }
        }

        /// <summary>
        /// Only the long-id overload reaches the database; this one reports
        /// PropertyHandlerNotImplemented and returns false with valid false.
        /// </summary>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with int dbId not implemented for this handler");
            return false;
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var dbAccess = new ConfigDbAccess();
                var ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                // The rows are loaded into the context so that an existing one can be changed and
                // saved below.
                var val = compiledGetMeasurementBoolProps(ctx, propDescr, dbId).ToList();

                if (val.Count == 0)
                {
                    long? rowIdA = 0;
                    // Convert.ToSByte turns true into 1 and false into 0 for the procedure, and
                    // the new row id comes back in rowIdA.
                    ctx.Sp_InsertMeasurementBoolProperty(propDescr, Convert.ToSByte(value), dbId, out rowIdA);
                    // Marks the context, because this insert goes through the procedure and not
                    // through SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicates exist, only the first loaded row is updated and the others
                    // keep their old values.
                    val[0].Prop_Bool_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "MeasurementBoolPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "MeasurementBoolPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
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

                // Every row that matches the measurement and description is queued, duplicates
                // included; when nothing matches, nothing is queued.
                foreach (Belrobex_Measurement_Bool_Property i in ctx.Belrobex_Measurement_Bool_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Bool_Descr == propDescr))
                {
                    ctx.Belrobex_Measurement_Bool_Properties.DeleteOnSubmit(i);
                }

                // Queued deletions are sent only here; if this throws, the error is reported
                // through result.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "MeasurementBoolPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "MeasurementBoolPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Returns null, so callers must check result before using the list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Logs and returns null but, unlike the long overload, adds no error code to result, so
        /// the null return is the only signal.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
