/*
 * Reads, writes and deletes one signed 64-bit setting of a service-dependant property. The setting
 * is stored as a row keyed by the owning property's Int32 id and a descriptor string. Each
 * operation opens its own database context from contextId and finds rows through the shared
 * compiled query, or an inline filter for delete. Problems are reported by adding an entry to the
 * caller's MethodResult and logging a warning, never by throwing. The overloads that take an Int64
 * id, and both row listings, do no database work and return a placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ServiceDependantPropertiesLongPropertyHandler : PropertyHandler<Int64>
    {
        /// <summary>
        /// Compiled once for the type and shared by every instance and by both Read and Write. It
        /// returns all rows whose link column equals dbId and whose descriptor equals propDescr, so
        /// each caller decides what zero or several matches mean.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Servicedependantproperty_Integer_Property>>
           compiledGetServiceDependantPropertiesIntProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                                        from serviceDependantProp in ctx.Belrobex_Servicedependantproperty_Integer_Properties
                                            where serviceDependantProp.Lnk_Belrobex_ServiceDependantProperty == dbId && serviceDependantProp.Prop_Int_Descr == propDescr
                                            select serviceDependantProp);

        public override Int64 Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess databaseAccessProvider = new ConfigDbAccess();
                ConfigDatabaseDataContext context = databaseAccessProvider.GetDatabaseContext(contextId, ref result);

                // ToList runs the query at once, so the count below reflects the table at this
                // moment.
                List<Belrobex_Servicedependantproperty_Integer_Property> res = compiledGetServiceDependantPropertiesIntProps(context, propDescr, dbId).ToList();
                // Exactly one match is required. No row, or duplicates such as two rows with the
                // same dbId and descriptor, both lead to the not-found branch.
                if (res.Count == 1)
                {
                    return res[0].Prop_Int_Value;
                }
                else
                {
                    // The method returns -1 on failure, so a stored value of -1 can only be told
                    // apart from a failure by the entries added to result.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceDependantPropertiesProperty value not found {0} for node {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception is turned into an error entry carrying the message and inner
                // exception text, including one thrown while the context is being obtained. The
                // method then falls through to return -1.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }

            return -1;
        }

        public override Int64 Read(int contextId, string propDescr, Int64 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is false so callers can see that no value was read.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, Int64 value, bool valid, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess databaseAccessProvider = new ConfigDbAccess();
                ConfigDatabaseDataContext context = databaseAccessProvider.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Servicedependantproperty_Integer_Property> editItems = compiledGetServiceDependantPropertiesIntProps(context, propDescr, dbId).ToList();

                // Acts as an upsert: with no matching row a new one is inserted through the stored
                // procedure, otherwise the existing row is updated.
                if (editItems.Count == 0)
                { 
                    int? insertResult = 0;
                    // The insert runs through the stored procedure rather than the change tracker,
                    // so this branch does not call SubmitChanges.
                    context.Sp_InsertServiceDependantPropertyIntegerProperty(propDescr, value, dbId, out insertResult);
                    context.StoredProcedureExecuted = true;
                }
                else
                {                   
                     // When duplicates exist, only the first row returned is changed and the
                     // others keep their old values.
                     editItems[0].Prop_Int_Value = value;
                     context.SubmitChanges();
                } 
            }
            catch (Exception ex)
            {
                // Errors are not rethrown, so the caller learns of a failed write only through
                // result and the log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesIntPropertyHandler::write {0}",
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, Int64 value, bool valid, Int64 dbId, string rowId, ref MethodResult result)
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

                // Unlike Read and Write, this uses an inline filter. It queues every matching row
                // for deletion, so duplicates are all removed, and the single SubmitChanges
                // afterwards sends them together. With no match, nothing is queued.
                foreach (Belrobex_Servicedependantproperty_Integer_Property item in 
                    context.Belrobex_Servicedependantproperty_Integer_Properties.Where(
                    i=>i.Lnk_Belrobex_ServiceDependantProperty== dbId && i.Prop_Int_Descr == propDescr))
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
        /// Row listing is not supported. Callers get null plus a not-implemented entry in result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This Int32 overload only logs and returns null and adds nothing to result, so callers
        /// must test for null rather than look for an error entry.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
