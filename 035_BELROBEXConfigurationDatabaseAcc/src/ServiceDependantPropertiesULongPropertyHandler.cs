/*
 * Stores an unsigned 64-bit setting for a service-dependant property in the same signed integer
 * table used for Int64 settings. Values are converted between UInt64 and Int64 on every read and
 * write. Rows are keyed by the owning property's Int32 id and a descriptor string. Each operation
 * opens its own context from contextId, looks rows up through the shared compiled query or an
 * inline filter, and reports problems through the caller's MethodResult and a logged warning. The
 * Int64-id overloads and the row listings perform no database work.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ServiceDependantPropertiesULongPropertyHandler : PropertyHandler<UInt64>
    {
        /// <summary>
        /// Compiled once for the type and used by both Read and Write. It selects every row whose
        /// link column equals dbId and whose descriptor equals propDescr, leaving it to the caller
        /// to handle zero or several matches.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Servicedependantproperty_Integer_Property>>
           compiledGetServiceDependantPropertiesIntProps = Devart.Data.Linq.CompiledQuery.Compile(
           (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                                        from serviceDependantProp in ctx.Belrobex_Servicedependantproperty_Integer_Properties
                                            where serviceDependantProp.Lnk_Belrobex_ServiceDependantProperty == dbId && serviceDependantProp.Prop_Int_Descr == propDescr
                                            select serviceDependantProp);

        public override UInt64 Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess databaseAccessProvider = new ConfigDbAccess();
                ConfigDatabaseDataContext context = databaseAccessProvider.GetDatabaseContext(contextId, ref result);

                // ToList runs the query immediately, so the count checked below reflects the table
                // at this moment.
                List<Belrobex_Servicedependantproperty_Integer_Property> res = compiledGetServiceDependantPropertiesIntProps(context, propDescr, dbId).ToList();
                // Only exactly one match counts as found. Missing rows and duplicate rows for the
                // same dbId and descriptor both fall to the not-found branch.
                if (res.Count == 1)
                {
                    // The stored column is signed, so a negative value wraps in the default
                    // unchecked context. For example, -1 becomes 18446744073709551615.
                    return (UInt64)res[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceDependantPropertiesProperty value not found {0} for node {1}", propDescr, dbId);
                    // 0 is returned on failure and cannot be told apart from a stored 0 except
                    // through the entries added to result.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. Any failure, including one raised while the context
                // is being obtained, becomes an error entry with the message and inner exception
                // text, and the method then returns 0.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }

            return 0;
        }

        public override UInt64 Read(int contextId, string propDescr, Int64 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is false so callers can see that nothing was read.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return 0;
        }

        public override void Write(int contextId, string propDescr, UInt64 value, bool valid, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess databaseAccessProvider = new ConfigDbAccess();
                ConfigDatabaseDataContext context = databaseAccessProvider.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Servicedependantproperty_Integer_Property> editItems = compiledGetServiceDependantPropertiesIntProps(context, propDescr, dbId).ToList();

                // Acts as an upsert: with no matching row the stored procedure inserts one,
                // otherwise the existing row is updated through the change tracker.
                if (editItems.Count == 0)
                {
                    int? insertResult = 0;
                    // Convert.ToInt64 is checked. A value above 9223372036854775807 throws
                    // OverflowException, which the catch records, and the insert procedure is not
                    // called.
                    context.Sp_InsertServiceDependantPropertyIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out insertResult);
                    context.StoredProcedureExecuted = true;
                }
                else
                {                     
                     // With duplicates, only the first row returned is updated and the rest keep
                     // their old values. An overflowing value throws on the next line before
                     // SubmitChanges, so nothing is saved.
                     Belrobex_Servicedependantproperty_Integer_Property tmp = editItems[0];
                     tmp.Prop_Int_Value = Convert.ToInt64(value);                     
                     context.SubmitChanges();                
                }
            }
            catch (Exception ex)
            {
                // The failure reaches the caller only as an entry in result and a warning in the
                // log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesIntPropertyHandler::write {0}",
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, UInt64 value, bool valid, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
            return;
        }

        public override void Delete(int contextId, string propDescr, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess databaseAccessProvider = new ConfigDbAccess();
                ConfigDatabaseDataContext context = databaseAccessProvider.GetDatabaseContext(contextId, ref result);

                // Uses an inline filter rather than the compiled query. It queues every matching
                // row for deletion, so all duplicates go, and one SubmitChanges then applies them
                // together. When nothing matches, nothing is queued.
                foreach (Belrobex_Servicedependantproperty_Integer_Property item in
                    context.Belrobex_Servicedependantproperty_Integer_Properties.Where(
                    i => i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_Int_Descr == propDescr))
                    context.Belrobex_Servicedependantproperty_Integer_Properties.DeleteOnSubmit(item);

                // Copy to DB objects
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesIntPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesIntPropertyHandler::delete {0}",
                   ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
            return;
        }

        /// <summary>
        /// Row listing is not supported. Callers receive null and a not-implemented entry in
        /// result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This overload only logs and returns null without adding to result, so callers need a
        /// null check rather than an error-entry check.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
