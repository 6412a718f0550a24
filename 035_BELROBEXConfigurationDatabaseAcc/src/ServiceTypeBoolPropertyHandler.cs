/*
 * Stores and fetches boolean properties of a service type, keyed by the service type's int id and
 * the property's description string. Reads come either from property objects already loaded by the
 * caller or from the cached copy of the table for a context. Write and Delete work on a database
 * context obtained from ConfigDbAccess. No operation throws to its caller: failures add a
 * DBMethodResult to the ref result and are logged at Error level, and Read also clears valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Devart.Data.Linq;

using Quavanex.Linq;

using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Only the int-keyed overloads touch data; the long-keyed overloads and SelectAllRows only
    /// report that they are not implemented.
    /// </summary>
    public class ServiceTypeBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Compiled database query to speed up DB access
        /// </summary>
        private static System.Func<ConfigDatabaseDataContext, int, string, System.Linq.IQueryable<Belrobex_Service_Type_Bool_Property>>
            compiledGetServiceTypeBoolProps =
                CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                    ctx.Belrobex_Service_Type_Bool_Properties.Where(
                        i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Bool_Descr == propDescr));

        /// <inheritdoc />
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Touches no database: the first lambda picks the loaded entry whose description
            // equals name, and the second takes its bool value; both go to GetPropertyValue.
            return this.GetPropertyValue<Belrobex_Service_Type_Bool_Property>(
                properties,
                p => p.Prop_Type_Bool_Descr == name,
                p => p.Prop_Type_Bool_Value, 
                ref result);
        }

        /// <inheritdoc />
        public override bool Read(int contextId, string propDescr, int dbId, string rowId,
                                  out bool valid, ref MethodResult result)
        {
            // Set before the lookup and set to false when the value is missing or the read
            // fails; result also holds the error code.
            valid = true;
            try
            {
                // Filters the cached table for contextId in memory by service type id and
                // description, instead of querying the live database as Write does.
                var dbProps = CacheManager.GetTableFromCache<Belrobex_Service_Type_Bool_Property>(
                    contextId, ref result).Where(
                    i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Bool_Descr == propDescr).ToList();
                // Exactly one match is required, so no match and two or more matches for the same
                // id and description both take the not-found path.
                if(dbProps.Count == 1)
                {
                    return dbProps[0].Prop_Type_Bool_Value;
                }
                // The error carries the description and the id, so the caller can tell which
                // lookup failed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceTypeProperty value not found {0} for Service {1}", propDescr, dbId);
                // False is returned for a missing value too, so it cannot be told apart from a
                // stored false without checking valid or result.
                valid = false;
                return false;
            }
            catch (Exception e)
            {
                // The error text joins the exception message with the full ToString of any inner
                // exception, which includes its stack trace.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                   "ServiceTypeBoolPropertyHandler::read",
                                                   e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeBoolPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                valid = false;
                return false;
            }
        }

        /// <inheritdoc />
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // Only int ids are supported, so this overload always returns false with valid false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return false;
        }

        /// <inheritdoc />
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId,
                                   ref MethodResult result)
        {
            try
            {
                var o = new ConfigDbAccess();
                // The same context is used for the lookup below and for the insert or update, so
                // the row found is the one that gets changed.
                var ctx = o.GetDatabaseContext(contextId, ref result);
                // Runs the static compiled query against the live context rather than the cache,
                // so the choice between insert and update follows what the database holds now.
                var dbprops = compiledGetServiceTypeBoolProps(ctx, dbId, propDescr).ToList();
                // No row for this id and description yet, so a new one is inserted through the
                // stored procedure; the id it returns in newId is not used afterwards.
                if(dbprops.Count == 0)
                {
                    int? newId = 0;
                    // Convert.ToSByte turns true into 1 and false into 0 for the procedure's
                    // parameter.
                    ctx.Sp_InsertServiceTypeBoolProperty(propDescr, Convert.ToSByte(value), dbId, out newId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first match is changed, so if duplicate rows exist the others keep
                    // their old value; SubmitChanges saves the tracked change.
                    dbprops[0].Prop_Type_Bool_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch(Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "ServiceTypeBoolPropertyHandler::write",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeBoolPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <inheritdoc />
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId,
                                   ref MethodResult result)
        {
            // Nothing is stored for a long id; the caller learns this only from the error code in
            // result.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <inheritdoc />
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var o = new ConfigDbAccess();
                var ctx = o.GetDatabaseContext(contextId, ref result);

                // Every row matching the id and description is marked for deletion, duplicates
                // included; when nothing matches, nothing is queued.
                foreach (var itemService in ctx.Belrobex_Service_Type_Bool_Properties.Where(
                    i =>
                        i.Lnk_Belrobex_Service_Types == dbId &&
                        i.Prop_Type_Bool_Descr == propDescr))
                {
                    ctx.Belrobex_Service_Type_Bool_Properties.DeleteOnSubmit(itemService);
                }

                // All marked rows are saved in one SubmitChanges; an error there ends up in the
                // catch below.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "ServiceTypeBoolPropertyHandler::delete",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeBoolPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <inheritdoc />
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");

        }

        /// <inheritdoc />
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Callers get null rather than an empty list, so they must check for null.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <inheritdoc />
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the long overload, this one only logs and returns null; it adds nothing to
            // result.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
