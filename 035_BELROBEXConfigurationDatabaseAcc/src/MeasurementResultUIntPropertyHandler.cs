namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Devart.Data.Linq;

    /// <summary>
    /// This is the unsigned counterpart of the int handler and uses the same table and the same
    /// stored procedure. Failures return 0, which is also a valid stored value.
    /// </summary>
    public class MeasurementResultUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// This is the same compiled lookup as in the signed handler, held separately for this
        /// class.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Result_Integer_Property>>
            compiledGetMeasurementIntProps =
                CompiledQuery.Compile(
                    (ConfigDatabaseDataContext ctx,
                        string propDescr,
                        long dbId) =>
                        ctx.Belrobex_Measurement_Result_Integer_Properties.Where(
                            i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Reads a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database row id.</param>
        /// <param name="rowId">The data row id.</param>
        /// <param name="valid">if set to <c>true</c> [valid].</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// The value of the property.
        /// </returns>
        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This is set before the lookup and stays true even when 0 is returned because of a
            // failure. Only result shows the failure.
            valid = true;

            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> props = compiledGetMeasurementIntProps((ctx), propDescr, dbId).ToList();
                // Exactly one matching row counts as found. Both no row and duplicate rows are
                // reported as not found.
                if (props.Count == 1)
                {
                    // This is an explicit cast, so a negative stored value, for example one
                    // written by the signed handler, wraps around to a large unsigned number,
                    // unless the project is built with checked arithmetic.
                    return (uint)props[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
                    // 0 is returned for both a missing row and duplicate rows. A stored 0 can only
                    // be told apart through result.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // The error text keeps the signed handler's method name, so log entries from both
                // handlers look alike.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::read {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// Reads a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database row id.</param>
        /// <param name="rowId">The data row id.</param>
        /// <param name="valid">if set to <c>true</c> [valid].</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// The value of the property.
        /// </returns>
        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This is the only Read here that sets valid to false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with int dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Writes a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="valid"><c>true</c> if the value is valid.</param>
        /// <param name="dbId">The database row id.</param>
        /// <param name="rowId">The data row id.</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> props = compiledGetMeasurementIntProps((ctx), propDescr, dbId).ToList();
                // No matching row means the procedure inserts a new one. Otherwise the first
                // matching row is updated and other duplicates keep their old values. The valid
                // argument is not used.
                if (props.Count == 0)
                {
                    // The id returned by the procedure is not used after the call.
                    long? row_id = 0;
                    ctx.Sp_InsertMeasurementResultIntegerProperty(propDescr, value, rowId, dbId, out row_id);
                    // The insert path runs through the procedure, so no SubmitChanges call is made
                    // on it.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // The uint is stored in the shared integer column.
                    props[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::write",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::write {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Writes a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="valid"><c>true</c> if the value is valid.</param>
        /// <param name="dbId">The database row id.</param>
        /// <param name="rowId">The data row id.</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database row id.</param>
        /// <param name="rowId">The data row id.</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                // All matching rows are removed. When none match, the submit does nothing and no
                // error is recorded.
                foreach (Belrobex_Measurement_Result_Integer_Property prop in
                    ctx.Belrobex_Measurement_Result_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Measurement_Result_Integer_Properties.DeleteOnSubmit(prop);
                }

                // The queued deletes go out in one submit after the enumeration has finished.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::delete",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::delete {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Deletes a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database row id.</param>
        /// <param name="rowId">The data row id.</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Selects all rows for a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="parentLink">The database query input.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// List of data rows associated with the property.
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Selects all rows for a property.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="parentLink">The database query input.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// List of data rows associated with the property.
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This logs a warning but adds no error code, unlike the long overload.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
