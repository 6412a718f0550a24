/*
 * Stores and fetches integer properties of a service type, keyed by the service type's int id and
 * the property's description string. Read looks up property objects already loaded by the caller
 * or the cached table for a context. Write decides between a stored-procedure insert and an update
 * by querying a live database context, and Delete removes matching rows on that context. Errors
 * never escape: they are added to the ref result and logged, and Read reports them through valid
 * and a -1 return value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using Devart.Data.Linq;

using Quavanex.Linq;

using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Int variant of PropertyHandler; only int service type ids lead to data access, and the long
    /// overloads and SelectAllRows do not touch data.
    /// </summary>
    public class ServiceTypeIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Compiled database query to speed up DB access
        /// </summary>
        private static System.Func<ConfigDatabaseDataContext, int, string, System.Linq.IQueryable<Belrobex_Service_Type_Integer_Property>>
            compiledGetIntProps =
                CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                    ctx.Belrobex_Service_Type_Integer_Properties.Where(
                        i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr));

        /// <inheritdoc />
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // The stored value is cast to int inside the selector, and the match is by description
            // only, among the objects passed in properties.
            return this.GetPropertyValue<Belrobex_Service_Type_Integer_Property>(
                properties,
                p => p.Prop_Type_Int_Descr == name,
                p => (int)p.Prop_Type_Int_Value, 
                ref result);
        }
        /// <inheritdoc />
        public override int Read(int contextId, string propDescr, int dbId, string rowId,
                                 out bool valid, ref MethodResult result)
        {
            // Set to false below when the value is missing or the read fails; result also shows the
            // error.
            valid = true;
            try
            {
                // Uses the cached table for contextId, filtered in memory by service type id and
                // description, not a database query.
                var dbProps = CacheManager.GetTableFromCache<Belrobex_Service_Type_Integer_Property>(
                    contextId, ref result).Where(
                    i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr).ToList();
                // Zero matches and duplicate matches are treated alike: both count as not found.
                if (dbProps.Count == 1)
                {
                    // The explicit cast turns the stored value into the int return type; if it
                    // throws, the catch below returns -1.
                    return (int)dbProps[0].Prop_Type_Int_Value;
                }
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceTypeProperty value not found {0} for Service {1}", propDescr, dbId);
                // -1 marks a missing value, but a stored -1 looks the same, so callers must check
                // valid or result.
                valid = false;
                return -1;
            }
            catch (Exception e)
            {
                // The error text joins the message with the inner exception's full ToString, stack
                // trace included.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "ServiceTypeIntPropertyHandler::read",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                valid = false;
                return -1;
            }
        }

        /// <inheritdoc />
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // This overload returns 0, not the -1 used above, so callers should rely on valid
            // rather than the returned number.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <inheritdoc />
        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId,
                                   ref MethodResult result)
        {
            try
            {
                // Times the whole lookup and write; the elapsed time is logged only when no
                // exception occurs, because the catch skips the Stop and the log.
                var sw = Stopwatch.StartNew();
                var o = new ConfigDbAccess();
                var ctx = o.GetDatabaseContext(contextId, ref result);
                // The static compiled query runs against the live context, not the cache, so an
                // existing row is found even if the cache does not yet hold it.
                var dbprops = compiledGetIntProps(ctx, dbId, propDescr).ToList();
                // With no row yet, the stored procedure inserts one and returns its id in newId,
                // which is not read afterwards.
                if(dbprops.Count == 0)
                {
                    int? newId = 0;
                    ctx.Sp_InsertServiceTypeIntegerProperty(propDescr, value, dbId, out newId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first match gets the new value; any duplicate rows keep their old
                    // one.
                    dbprops[0].Prop_Type_Int_Value = value;
                    ctx.SubmitChanges();
                }
                sw.Stop();
                // Written at Debug level, for example "ServiceTypeIntPropertyHandler write : 12"
                // for a write that took 12 ms.
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ServiceTypeIntPropertyHandler write : {0}", 
                    sw.ElapsedMilliseconds);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "ServiceTypeIntPropertyHandler::write",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <inheritdoc />
        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId,
                                   ref MethodResult result)
        {
            // Nothing is written for a long id; the error code in result is the only sign of this.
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

                // Deletes every row matching the id and description, duplicates included; when
                // nothing matches, SubmitChanges has nothing to save.
                foreach (var itemService in ctx.Belrobex_Service_Type_Integer_Properties.Where(
                    i =>
                        i.Lnk_Belrobex_Service_Types == dbId &&
                        i.Prop_Type_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Service_Type_Integer_Properties.DeleteOnSubmit(itemService);
                }

                // One SubmitChanges saves all the deletions queued above; any error from it goes
                // to the catch.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "ServiceTypeIntPropertyHandler::delete",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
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
            // Returns null, not an empty list.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <inheritdoc />
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This int overload only logs and returns null, leaving result unchanged.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
