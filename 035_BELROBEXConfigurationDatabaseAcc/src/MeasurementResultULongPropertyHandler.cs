/*
 * Keeps an unsigned 64-bit property of a measurement result in the same signed integer property
 * table that the long handler uses, picked by property description and long database id. Values
 * are converted to long on write and cast back to ulong on read. Read and Write use a static
 * precompiled query and Delete an inline one. Errors are recorded in the caller's MethodResult and
 * logged instead of thrown. The int-id overloads and SelectAllRows only report that they are not
 * implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class MeasurementResultULongPropertyHandler : PropertyHandler<ulong>
    {
        #region Private Methods

        /// <summary>
        /// Compiled once per type and shared by all calls; it returns every row for the given
        /// measurement result id and description, leaving each caller to handle zero or duplicate
        /// matches.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Result_Integer_Property>> compiledGetMeasurementIntProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
                ctx.Belrobex_Measurement_Result_Integer_Properties
                    .Where(i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Int_Descr == propDescr));
        #endregion Private Methods
        #region Public Overridden Methods

        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set true first and is never changed, even when the method returns 0 for a
            // missing value or an exception.
            valid = true;
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();
                // A new access object and context are made on every call; a query exception is
                // handled by the catch below.
                ConfigDatabaseDataContext context = cdba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> LnkResProps = compiledGetMeasurementIntProps(context, propDescr, dbId).ToList();

                // Only a single match counts as found; no row or several rows with the same
                // description take the not-found branch.
                if (LnkResProps.Count == 1)
                {
                    // This is an explicit cast from the stored signed value. In the default
                    // unchecked context a negative value wraps, e.g. a stored -1 reads back as
                    // 18446744073709551615.
                    return (ulong)LnkResProps[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult((DBErrorCode)DBErrorCode.propertyNotFound, propDescr, dbId));
                    // no value found
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
                    // 0 is the not-found sentinel, the same as the exception path, and equals a
                    // genuinely stored 0, so only result tells them apart.
                    return (ulong)0;
                }
            }
            catch (Exception ex)
            {
                // The error and log text carry the same MeasurementIntPropertyHandler label as the
                // long handler, so entries from the two handlers cannot be told apart by that
                // label.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return (ulong)0;
            }
        }

        /// <summary>
        /// This int-id overload does no database work: it sets valid to false, records
        /// PropertyHandlerNotImplemented and returns 0.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with int dbId not implemented for this handler");
            return 0;
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();
                ConfigDatabaseDataContext context = cdba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> LnkResProps = compiledGetMeasurementIntProps(context, propDescr, dbId).ToList();

                // This is an upsert. With no match, a stored procedure inserts a new row.
                // Otherwise only the first match is updated and submitted, and any further
                // duplicates keep their old values.
                if (LnkResProps.Count == 0)
                {
                    long? identity = 0;
                    // Convert.ToInt64 throws OverflowException for any value above
                    // 9223372036854775807 (long.MaxValue), here and in the update below. The catch
                    // then records generalExceptionInMethod and nothing is written, so only 0
                    // through long.MaxValue can be stored.
                    context.Sp_InsertMeasurementResultIntegerProperty(propDescr, Convert.ToInt64(value), rowId, dbId, out identity);
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    LnkResProps[0].Prop_Int_Value = Convert.ToInt64(value);
                    context.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Write with int dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();
                ConfigDatabaseDataContext context = cdba.GetDatabaseContext(contextId, ref result);
                // Every matching row is marked for deletion and removed in a single SubmitChanges;
                // with no match nothing is deleted and no error is recorded.
                var LnkResProps = context.Belrobex_Measurement_Result_Integer_Properties
                    .Where(i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Int_Descr == propDescr);

                foreach (Belrobex_Measurement_Result_Integer_Property proper in LnkResProps)
                {
                    context.Belrobex_Measurement_Result_Integer_Properties.DeleteOnSubmit(proper);
                }
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementIntPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Delete with int dbId not implemented for this handler");
        }
        /// <summary>
        ///  not implemented for this class
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// not implemented for this class
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload only logs and adds no error code to result, so the null return is the
            // only sign that nothing was selected.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion Public Overridden Methods
    }
}
