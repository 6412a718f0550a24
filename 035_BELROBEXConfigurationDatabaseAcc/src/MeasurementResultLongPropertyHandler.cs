/*
 * Reads, writes and deletes one integer property of a measurement result. The property is picked
 * by a property description and a long database id, and the data context is fetched per call from
 * a context id. Read and Write share a static precompiled query for the matching rows, while
 * Delete builds the same filter inline. No failure is thrown: each method records an error code in
 * the caller's MethodResult, logs it, and returns a sentinel. The overloads taking an int id and
 * both SelectAllRows overloads touch no database and only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class MeasurementResultLongPropertyHandler : PropertyHandler<long>
    {
        #region Private Methods

        /// <summary>
        /// Compiled once when the type is initialised and shared by every instance and call. Given
        /// a context, description and id, it yields all rows linked to that measurement result with
        /// that description, so each caller must decide how to treat zero or several matches.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Result_Integer_Property>> compiledGetMeasurementIntProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
                ctx.Belrobex_Measurement_Result_Integer_Properties
                    .Where(i => i.Lnk_Belrobex_Measurement_Results == dbId && i.Prop_Int_Descr == propDescr));

        #endregion Private Methods
        #region Public Overridden Methods

        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set before any work and stays true on every path, including the not-found
            // and exception paths that return -1. A missing value therefore shows only in result
            // and in the sentinel.
            valid = true;
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();
                // A new access object and context are created on each call. Any problem getting
                // the context is reported through result, and an exception from the query lands in
                // the catch below.
                ConfigDatabaseDataContext context = cdba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> LnkResProps = compiledGetMeasurementIntProps(context, propDescr, dbId).ToList();

                // Exactly one match is required: no row and duplicate rows with the same
                // description both fall to the not-found branch.
                if (LnkResProps.Count == 1)
                {
                    return (long)LnkResProps[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult((DBErrorCode)DBErrorCode.propertyNotFound, propDescr, dbId));
                    // no value found
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
                    // The int -1 widens to long -1, the same sentinel as the exception path, so a
                    // stored -1 can only be told apart by checking result.
                    return (int)-1;
                }
            }
            catch (Exception ex)
            {
                // The exception message and, when present, the full inner exception text are
                // appended to both the error code and the log entry.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return (long)-1;
            }
        }

        /// <summary>
        /// Only the long-id overloads reach the database; this one sets valid to false, records
        /// PropertyHandlerNotImplemented and returns -1.
        /// </summary>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with int dbId not implemented for this handler");

            return (long)-1;
        }

        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();
                ConfigDatabaseDataContext context = cdba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Measurement_Result_Integer_Property> LnkResProps = compiledGetMeasurementIntProps(context, propDescr, dbId).ToList();

                // This is an upsert. With no matching row, a new one is inserted through a stored
                // procedure. Otherwise only the first match is updated and submitted, so any
                // further duplicates keep their old values.
                if (LnkResProps.Count == 0)
                {
                    long? identity = 0;
                    // The out identity is not read after the call.
                    context.Sp_InsertMeasurementResultIntegerProperty(propDescr, value, rowId, dbId, out identity);
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    LnkResProps[0].Prop_Int_Value = value;
                    context.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MeasurementIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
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
                // Unlike Read and Write, this uses an uncompiled query. Every matching row, not
                // just the first, is marked for deletion and removed in one SubmitChanges; with no
                // match the submit has nothing to delete.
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
            // Unlike the long overload, this one only logs. No error code is added, so result is
            // left as it was and the caller sees only the null return.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion Public Overridden Methods
    }
}
