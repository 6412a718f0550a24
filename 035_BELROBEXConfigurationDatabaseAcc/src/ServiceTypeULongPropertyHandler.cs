namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Devart.Data.Linq;
    using Quavanex.Linq;
    using BELROBEX.Common;

    #region Belrobex_Service_Type_Integer_PropertyPropertyHandler For uint type properties

    /// <summary>
    /// Class for getting and setting Service Type int properties
    /// </summary>
    public class ServiceTypeULongPropertyHandler : PropertyHandler<ulong>
    {
        /// <summary>
        /// Compiled once per process and shared by every call, so the LINQ expression is translated
        /// only on first use; filters by service type id and exact property description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Service_Type_Integer_Property>> compiledGetIntProps =
               CompiledQuery.Compile(
               (ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                   from i in ctx.Belrobex_Service_Type_Integer_Properties
                   where i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr
                   select i);

        /// <summary>
        /// Read Service Type Integer property from data base
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The property description</param>
        /// <param name="dbId">The IOSE Service Type id</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for Service type properties</param>
        /// <param name="valid">Property is valid</param>
        /// <param name="result">The method result</param>
        /// <returns>The value of the specified property of the Service Type</returns>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                ConfigDbAccess configDatabase = new ConfigDbAccess();

                ConfigDatabaseDataContext ctx = configDatabase.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_Type_Integer_Property> domesStlProps = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                // Exactly one match is required: zero rows and duplicate rows are both reported as
                // ValueNotFound rather than picking one.
                if (domesStlProps.Count == 1)
                {
                    // The stored value is a signed 64-bit integer cast unchecked to ulong, so a
                    // negative stored value comes back as a very large number (for example -1
                    // reads as 18446744073709551615).
                    return (ulong)domesStlProps[0].Prop_Type_Int_Value;
                }
                else
                {
                    // Not found sets valid to false and returns 0, so callers must check
                    // valid or result to tell a missing property from a stored zero.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceTypeProperty value not found {0} for Service {1}", propDescr, dbId);
                    valid = false;
                    return 0;
                }
            }
            catch (Exception e)
            {
                // Any exception, whatever its cause, is reported as DBConnectionFailed; the inner
                // exception text is appended only when present.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::read", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceTypeIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString()));
                valid = false;
                return 0;
            }
        }

        /// <summary>
        /// Read Service Type Integer property from data base - not implemented for this type
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The property description</param>
        /// <param name="dbId">The IOSE Service Type id</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for Service type properties</param>
        /// <param name="valid">Property is valid</param>
        /// <param name="result">The method result</param>
        /// <returns>The value of the specified property of the Service Type</returns>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long-id overloads only report NotImplemented, mark the value invalid and return
            // 0; this handler works only with int service type ids.
            valid = false;
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Write a Service Type quick integer property to data base
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The property description</param>
        /// <param name="value">The new value of the property</param>
        /// <param name="dbId">The IOSE Service Type id</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for service type properties</param>
        /// <param name="valid">Flag indication a valid property</param>
        /// <param name="result">The method result</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                ConfigDbAccess configDatabase = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDatabase.GetDatabaseContext(contextId, ref result);
                // Looks up existing rows first to choose between an insert through the stored
                // procedure and an update of the tracked entity.
                List<Belrobex_Service_Type_Integer_Property> domeStlProps = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                if (domeStlProps.Count == 0)
                {
                    // The affected-row count is required by the stored procedure signature but is
                    // not checked afterwards.
                    int? noOfRowsAffected = 0;
                    // Convert.ToInt64 throws OverflowException for values above long.MaxValue;
                    // that lands in the catch below and is reported as DBConnectionFailed.
                    ctx.Sp_InsertServiceTypeIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out noOfRowsAffected);
                    // Flags the context that a stored procedure ran, since the insert bypasses
                    // change tracking and SubmitChanges would not see it.
                    ctx.StoredProcedureExecuted = true;                    
                }
                else
                {
                    // When duplicates exist only the first row is updated; the others keep their
                    // old values.
                    domeStlProps[0].Prop_Type_Int_Value = Convert.ToInt64(value);
                    ctx.SubmitChanges();
                }

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ServiceTypeIntPropertyHandler write : {0}", sw.ElapsedMilliseconds);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::write", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceTypeIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Write a Service Type quick integer property to data base - not implemented for this type
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The property description</param>
        /// <param name="value">The new value of the property</param>
        /// <param name="dbId">The IOSE Service Type id</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for service type properties</param>
        /// <param name="valid">Valid flag - not used for this type</param>
        /// <param name="result">The method result</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Delete a Service Type property
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The property description</param>
        /// <param name="dbId">The IOSE Service Type id</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for service type properties</param>
        /// <param name="result">The method result </param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDatabase = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDatabase.GetDatabaseContext(contextId, ref result);
                // Uses an uncompiled query because every matching row is deleted, so duplicates
                // are removed as well.
                var domeStlProps = from i in ctx.Belrobex_Service_Type_Integer_Properties
                                   where i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr
                                   select i;

                foreach (Belrobex_Service_Type_Integer_Property prop in domeStlProps)
                {
                    ctx.Belrobex_Service_Type_Integer_Properties.DeleteOnSubmit(prop);
                }

                // Called even when nothing matched; deleting a missing property is not an error.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::delete", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceTypeIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Delete a Service Type property - not implemented for this type
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The property description</param>
        /// <param name="dbId">The IOSE Service Type id</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for service type properties</param>
        /// <param name="result">The method result </param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one adds no error code, so result still reports success
        /// while null is returned.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }

    #endregion
}
