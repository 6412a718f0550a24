namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Common;
    using Devart.Data.Linq;

    /// <summary>
    /// Handles whole-number properties of measurement results, addressed by a description and a
    /// long result id. The calls that take an int id are not supported, and each one reports
    /// MethodNotImplemented.
    /// </summary>
    public class MeasurementResultIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// The query is compiled once and shared by every instance. It selects rows by the owning
        /// result id and the property description, so a duplicate description under one result
        /// gives more than one row.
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
        /// <param name="name">The name of the property.</param>
        /// <param name="properties">The property collection.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// The value of the property.
        /// </returns>
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Works on properties that are already loaded and does not touch the database. The
            // stored value is cast to int.
            return this.GetPropertyValue<Belrobex_Measurement_Result_Integer_Property>(properties,
                p => p.Prop_Int_Descr == name,
                p => (int)p.Prop_Int_Value,
                ref result);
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
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This is set before the lookup and stays true on every path, including the -1
            // returns. Callers have to check result, not valid, to tell a failure apart.
            valid = true;

            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                // Any error recorded while getting the context goes into the same result. The
                // lookup below still runs.
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> props = compiledGetMeasurementIntProps((ctx), propDescr, dbId).ToList();
                // Exactly one matching row counts as found. Both no row and duplicate rows take
                // the not-found branch.
                if (props.Count == 1)
                {
                    // This is an explicit cast, so a stored value outside the int range wraps
                    // instead of failing, unless the project is built with checked arithmetic.
                    return (int)props[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
                    // -1 marks the failure here, but a stored value of -1 comes back the same way.
                    // Only result tells the two apart.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The inner exception is appended in full, including its stack trace, so the
                // recorded message can be long.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::read {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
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
        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This is the only Read that sets valid to false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with int dbId not implemented for this handler");
            return -1;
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
        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> props = compiledGetMeasurementIntProps((ctx), propDescr, dbId).ToList();
                // No matching row means the stored procedure inserts a new one. Otherwise the
                // first matching row is updated and any other duplicates are left unchanged. The
                // valid argument is not used.
                if (props.Count == 0)
                {
                    // The id returned by the procedure is not used after the call.
                    long? row_id = 0;
                    ctx.Sp_InsertMeasurementResultIntegerProperty(propDescr, value, rowId, dbId, out row_id);
                    // This marks the context as having run a procedure. Nothing is submitted
                    // through the change tracker on this path.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    props[0].Prop_Int_Value = value;
                    // Only the update path submits tracked changes.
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
        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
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
                // Every matching row is removed, so duplicates are deleted together. When nothing
                // matches, the submit below has nothing to delete and no error is recorded.
                foreach (Belrobex_Measurement_Result_Integer_Property prop in
                    ctx.Belrobex_Measurement_Result_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Measurement_Result_Integer_Properties.DeleteOnSubmit(prop);
                }

                // All the queued deletes go out in one submit, after the loop has finished
                // enumerating the query.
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
            // This one logs a warning but records no error code, unlike the long overload.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
