/*
 * Stores a service's unsigned integer property in a single row of the service integer property
 * table, where it is held as a signed 64-bit value. Read and Write find the row through one shared
 * compiled query keyed by description and service link. They work on the database context directly
 * rather than on a cache. Write inserts through a stored procedure when no row exists and
 * otherwise updates the first match, while Delete removes all matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Devart.Data.Linq;


namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Property handler for ulong values. Errors go into the MethodResult and the tracer instead of
    /// being thrown.
    /// </summary>
    public class ServiceULongPropertyHandler: PropertyHandler<ulong>
    {
        #region attributes

        /// <summary>
        /// Compiled once and shared by all instances. It returns all rows for one description and
        /// service, which Read and Write turn into lists with ToList.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_Integer_Property>> compiledGetServiceIntProps = CompiledQuery.Compile<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_Integer_Property>>((ctx, propDescr, dbId) =>
                  from i in ctx.Belrobex_Service_Integer_Properties
                  where i.Lnk_Belrobex_Services == dbId
                  && i.Prop_Int_Descr == propDescr
                  select i);

        #endregion

        #region operations
        #region read
        /// <summary>
        /// Returns the stored value only when exactly one row matches. No match and several matches
        /// both count as propertyNotFound and give 0, and so does a caught exception. A stored 0
        /// can therefore only be told apart by checking result. valid is set to true before the
        /// lookup and never changed.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess configDatabaseAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configDatabaseAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_Integer_Property> resultList = compiledGetServiceIntProps(context, propDescr, dbId).ToList<Belrobex_Service_Integer_Property>();   
                if (resultList.Count == 1)
                {
                    // The stored signed value is cast back to ulong, so a value written by Write
                    // comes back unchanged.
                    return (ulong)resultList[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database,TracingLevel.Error, "GetServiceProperty value not found {0} for node {1}", propDescr, dbId);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database,TracingLevel.Error, "ServiceIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// Long ids are not supported: valid becomes false, PropertyHandlerNotImplemented is
        /// recorded and 0 is returned.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }
        #endregion

        #region write
        /// <summary>
        /// Creates or updates the single value; valid and rowId are not used.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDatabaseAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configDatabaseAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_Integer_Property> existingPropList = new List<Belrobex_Service_Integer_Property>();
                // While the measured model is serializing, the lookup is skipped and the value is
                // always inserted as a new row.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    existingPropList = compiledGetServiceIntProps(context, propDescr, dbId).ToList<Belrobex_Service_Integer_Property>();  
                }

                if (existingPropList.Count == 0)
                {
                    int? result_code = (int?)0;
                    // Convert.ToInt64 throws OverflowException for values above long.MaxValue
                    // (9223372036854775807). The catch block turns that into a general exception
                    // error, so only values from 0 to 2^63-1 can be stored.
                    context.Sp_InsertServiceIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out result_code);
                    // Records on the context that a stored procedure ran. The insert is done by
                    // the procedure, so no SubmitChanges follows.
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first one returned is updated and the others
                    // keep their old values.
                    existingPropList[0].Prop_Int_Value = Convert.ToInt64(value);
                    context.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database,TracingLevel.Error, "ServiceIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }
        #endregion

        #region delete
        /// <summary>
        /// Deletes every matching row in one SubmitChanges. Unlike the string list handler, it does
        /// not check whether the measured model is serializing.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDatabaseAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configDatabaseAccess.GetDatabaseContext(contextId, ref result);
                // Multiple properties with same name can be deleted at once.
                IQueryable<Belrobex_Service_Integer_Property> itemToDelete = from i in context.Belrobex_Service_Integer_Properties where i.Lnk_Belrobex_Services == dbId && i.Prop_Int_Descr == propDescr select i;
                foreach (Belrobex_Service_Integer_Property property in itemToDelete)
                {
                    context.Belrobex_Service_Integer_Properties.DeleteOnSubmit(property);
                }
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntegerPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database,TracingLevel.Error, "ServiceIntegerPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        #endregion

        #region selectAllRows
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Only logs and returns null. Unlike the long overload, it adds no error code to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion
        #endregion
    }
}
