/*
 * Handles integer properties of a service in the same shape as the boolean handler: rows keyed by
 * service link id and description, reads from the CacheManager table cache, and writes and deletes
 * through a data context created per call. Reads build a dictionary from the cached table keyed by
 * a composite service-id and description string and look the key up. Write uses the static
 * compiled query to choose between updating the first existing row and inserting via a stored
 * procedure. Read failures, including not-found, yield -1 with an error entry on result, and while
 * the measured model is serializing Write always inserts and Delete does nothing.
 */
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ServiceIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Built once as a static field and shared across instances, selecting rows for one service
        /// id and description; Write is its only user here.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_Integer_Property>>
            compiledGetServiceIntProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, int dbId)
            =>
              from i in ctx.Belrobex_Service_Integer_Properties
              where i.Lnk_Belrobex_Services == dbId && i.Prop_Int_Descr == propDescr
              select i);

        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // The stored value is cast to int before returning, matching the handler's int type;
            // the lookup is among objects already in memory.
            return GetPropertyValue<Belrobex_Service_Integer_Property>(properties, p => p.Prop_Int_Descr == name, p => (int)p.Prop_Int_Value, ref result);
        }

        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set true up front and never cleared, so it reads true even when -1 is
            // returned for a missing property or an exception.
            valid = true;

            try
            {
                // Converting complete list to dictionary and iterating over dictionary is faster than linq to get value
                var propsData = CacheManager.GetTableFromCache<Belrobex_Service_Integer_Property>((int)contextId, ref result);
                // The dictionary is rebuilt from the whole cached table on every call, with keys
                // joining the service link and description by a pipe; for example service 42 and
                // description Timeout give the key 42|Timeout.
                var retvalDict = CacheManager.FromCacheDictionary<Belrobex_Service_Integer_Property, string, Belrobex_Service_Integer_Property>(
                    propsData, 
                    x => $@"{x.Lnk_Belrobex_Services}|{x.Prop_Int_Descr}", 
                    x => x
                    );

                // This key must be formatted exactly like the keys built above, since any
                // difference in separator or order would make every lookup miss.
                string key = $@"{dbId}|{propDescr}";
                if (retvalDict.ContainsKey(key))
                {
                    return (int)retvalDict[key].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceProperty value not found {0} for node {1}", propDescr, dbId);

                    // -1 marks not found, so a stored value of -1 can only be told apart by
                    // checking result for propertyNotFound.
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Exceptions, including those from reading the cache or building the dictionary,
                // are recorded with message and inner exception text, and -1 is returned.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::read",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceIntPropertyHandler::read {0}",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

                return -1;
            }
        }

        /// <summary>
        /// Not valid for this handler
        /// </summary>
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbCore = new ConfigDbAccess();
                var db = dbCore.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Service_Integer_Property> dbNodeProps = new List<Belrobex_Service_Integer_Property>();
                // While serializing, the lookup is skipped and the list stays empty, forcing the
                // insert path for every write.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    dbNodeProps = (from i in compiledGetServiceIntProps(db, propDescr, dbId) select i).ToList();
                }

                // no prop with the given description found
                if (dbNodeProps.Count == 0)
                {
                    System.Nullable<int> identity;
                    // The identity output from the stored procedure is not used.
                    db.Sp_InsertServiceIntegerProperty(propDescr, value, dbId, out identity);
                    // internal flag needed so StoredProcedure property does not auto-increment
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // When several rows match, only the first is changed before SubmitChanges
                    // persists it.
                    dbNodeProps[0].Prop_Int_Value = value;
                    db.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::write",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceIntPropertyHandler::write {0}",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

            }
        }

        // Write with long as dbId
        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // During measured-model serialization Delete returns at once, removing nothing and
                // adding nothing to result.
                if (ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    return;
                }

                ConfigDbAccess dbCore = new ConfigDbAccess();
                var db = dbCore.GetDatabaseContext(contextId, ref result);

                // All matching rows are queued for deletion and committed together by the single
                // SubmitChanges; an exception during the query or the commit is caught below.
                foreach (
                    var nodeProp in
                    from i in db.Belrobex_Service_Integer_Properties where i.Lnk_Belrobex_Services == dbId && i.Prop_Int_Descr == propDescr select i)
                {
                    // delete all properties from that node
                    db.Belrobex_Service_Integer_Properties.DeleteOnSubmit(nodeProp);
                }

                db.SubmitChanges();
            }
            catch (Exception e)
            {
                // Searches of the logs for delete failures must use the
                // ServiceIntegerPropertyHandler text written here.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntegerPropertyHandler::delete",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceIntegerPropertyHandler::delete {0}",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        // Delete with long as dbId
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        // SelectAllRows with int as parentLink
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This int overload only logs, adds no error code to result, and returns null like the
            // long overload.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
