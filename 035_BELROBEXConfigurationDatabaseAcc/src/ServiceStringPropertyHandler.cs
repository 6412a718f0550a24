/*
 * Reads, writes and deletes string properties of a service, keyed by service id and property
 * description. The id-based Read takes values from a cached copy of the table obtained through
 * CacheManager, while Write and Delete query and change the database through a context from
 * ConfigDbAccess. The static flag ConfigDbAccess.IsMeasuredModelSerializing alters both: while it
 * is set, Write skips the lookup and always inserts, and Delete returns without touching anything.
 * A second Read filters an in-memory list of property objects instead of the database. The long-id
 * overloads and SelectAllRows are not implemented, and errors go into the MethodResult and the log
 * rather than being thrown.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ServiceStringPropertyHandler : PropertyHandler<string>
    {
        #region Compiled queries

        /// <summary>
        /// The parameters come in the order description, then service id, which callers of the
        /// delegate must follow.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, Int32,IQueryable<Belrobex_Service_String_Property>> compiledGetServiceStringProps =
                          CompiledQuery.Compile<ConfigDatabaseDataContext, string, Int32, IQueryable<Belrobex_Service_String_Property>>
                          ((ctx, propDescr, dbId) =>
                                from i in ctx.Belrobex_Service_String_Properties
                                where (i.Lnk_Belrobex_Services == dbId) && (i.Prop_String_Descr == propDescr)
                                select i);

        #endregion

        #region Methods
        /// <summary>
        /// Read the value
        /// </summary>
        /// <param name="name">The name of the property to be read</param>
        /// <param name="properties">List of "readback" properties (not used by the config database server access)</param>
        /// <param name="result">Method result</param>
        public override string Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Supplies GetPropertyValue with a predicate matching the description and a selector
            // returning the string value; the list of property objects is searched, not the
            // database.
            return GetPropertyValue<Belrobex_Service_String_Property>(properties,
                                                                      (p => p.Prop_String_Descr == name),
                                                                      (p => p.Prop_String_Value),
                                                                      ref result);
        }


        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Set true before the lookup and left true on a miss or an exception; failures show
            // only in result.
            valid = true;
            try
            {
                // Rebuilds, on every call, a dictionary from the cached table keyed by service id
                // and description joined with a pipe.
                Dictionary<string, Belrobex_Service_String_Property> cache = CacheManager.GetTableFromCache<Belrobex_Service_String_Property>(contextId, ref result).
                                                     FromCacheDictionary(
                                                     x => x.Lnk_Belrobex_Services + "|" + x.Prop_String_Descr,
                                                     x => x);

                // Must be built the same way as the dictionary key: dbId 12 and propDescr "Mode"
                // give "12|Mode".
                string key = dbId + "|" + propDescr;
                // A stored null value and a missing key both return null; only the missing key
                // adds propertyNotFound to result.
                if (cache.ContainsKey(key))
                    return cache[key].Prop_String_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceProperty value not found {0} for L2 service {1}", propDescr, dbId);
                return null;
            }
            catch (Exception e)
            {
                // On an exception the method also returns null, with generalExceptionInMethod in
                // result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetServiceProperty::read", e.Message +" " + (e.InnerException != null ? e.InnerException.ToString(): "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceProperty::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Reports the long-id form as unavailable by setting valid false and adding
            // PropertyHandlerNotImplemented.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Write the property value
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccces = new ConfigDbAccess();
                ConfigDatabaseDataContext db = dbAccces.GetDatabaseContext(contextId, ref result);

                // Starts empty so that, when the lookup below is skipped, the count of 0 sends the
                // write down the insert branch.
                List<Belrobex_Service_String_Property> dbServicestringprop = new List<Belrobex_Service_String_Property>();
                // While IsMeasuredModelSerializing is set, existing rows are not looked up, so
                // each write inserts a new row through the stored procedure instead of updating
                // one.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    dbServicestringprop = compiledGetServiceStringProps(db, propDescr, dbId).ToList();
                }

                if (dbServicestringprop.Count == 0)
                {
                    int? idOut = 0;
                    // The insert goes through the stored procedure, so this branch needs no
                    // SubmitChanges; the context is flagged that a procedure ran.
                    db.Sp_InsertServiceStringProperty(propDescr, value, 0, dbId, out idOut);
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // With duplicate rows only the first is updated before SubmitChanges commits
                    // it.
                    dbServicestringprop[0].Prop_String_Value = value;
                    db.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceStringPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            { 
                // Returns before any context is opened, so nothing is deleted and result is left
                // unchanged.
                if (ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    return;
                }

                ConfigDbAccess dbAccces = new ConfigDbAccess();
                ConfigDatabaseDataContext db = dbAccces.GetDatabaseContext(contextId, ref result);
                // Queues every row for this service and description; if none match, the
                // SubmitChanges below has nothing to commit.
                foreach (var s in db.Belrobex_Service_String_Properties.Where(i => (i.Lnk_Belrobex_Services == dbId) && (i.Prop_String_Descr == propDescr)))
                {
                    db.Belrobex_Service_String_Properties.DeleteOnSubmit(s);
                }
                // All queued deletions are committed together.
                db.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceStringPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceStringPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, adds no error code, so only the null return and the log show
        /// the call was not served.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion
    }
}
