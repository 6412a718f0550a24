/*
 * Reads, writes and deletes integer properties attached to a pseudowire, each stored as a row
 * keyed by the pseudowire's database id and a property description. Reads are served from a table
 * held by CacheManager. Write and Delete go through a fresh data context and then clear that
 * cached table in a finally block, so it is dropped after every write or delete attempt. Failures
 * are not thrown to the caller: they are added to the ref MethodResult and logged, and the int
 * reads return -1. Overloads taking a long id, and SelectAllRows, are not supported here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using Quavanex.Linq;
using Devart.Data.Linq;
using System.Windows;
using System.Linq.Expressions;


namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class PseudoWireIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Compiled once and shared by all instances; given a context, a description and a
        /// pseudowire id, it yields the matching property rows. Write uses it to choose between
        /// insert and update.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Pseudowire_Integer_Property>> compiledGetPseudoWireIntProps =
                            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                            (from i in ctx.Belrobex_Pseudowire_Integer_Properties
                             where i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr
                             select i));

        //Property Read from the symbol list model
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Searches the in-memory model list rather than the database: the first lambda matches
            // entries whose description equals name, and the second turns the stored value into an
            // int.
            return GetPropertyValue<Belrobex_Pseudowire_Integer_Property>
                (properties, p => p.Prop_Int_Descr == name, p => (int)p.Prop_Int_Value, ref result);
        }

        //Property Read using the DB Ids from the database
        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // valid is set to true up front and stays true on both failure paths below, so callers
            // must check result, or the -1 return, to detect a missing property.
            valid = true;
            try
            {
                // Builds a dictionary over the cached table, keyed by pseudowire id and
                // description joined with a pipe; a row linked to pseudowire 42 with description
                // "Mtu" gets the key "42|Mtu".
                var models = CacheManager.
                    FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Pseudowire_Integer_Property>(contextId, ref result), i => (i.Lnk_Belrobex_PseudoWires + "|" + i.Prop_Int_Descr), i => i);
                // The lookup key must use the same id|description form as the dictionary keys
                // above, or every read misses.
                string key = dbId + "|" + propDescr;
                if (models.ContainsKey(key))
                {
                    return (int)models[key].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                        "GetPseudoWireProperty value not found {0} for pseudo wire {1}", propDescr, dbId);
                    // -1 is the not-found value; because it is also an ordinary int, only result
                    // tells it apart from a stored -1.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading the cache or building the dictionary is recorded with
                // its message plus the inner exception text, logged, and turned into -1.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,"PseudoWireIntPropertyHandler::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "PseudoWireIntPropertyHandler::read {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        //Property Read using the DB Ids from the database - notsupported
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // Marks the value invalid, records PropertyHandlerNotImplemented and returns -1
            // without touching the cache or the database.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }


        //Property Write using the Db Ids
        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId,
            ref MethodResult result)
        {
            try
            {
                ConfigDbAccess access = new ConfigDbAccess();
                // A fresh context per call; a row updated below is tracked by this context and
                // saved by its SubmitChanges.
                ConfigDatabaseDataContext ctx = access.GetDatabaseContext(contextId, ref result, null);
                List<Belrobex_Pseudowire_Integer_Property> intProperties = new List<Belrobex_Pseudowire_Integer_Property>();

                //get the property from db for a pseudowire
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    // While IsMeasuredModelSerializing is set, the lookup is skipped,
                    // intProperties stays empty, and the insert branch below always runs.
                    intProperties = compiledGetPseudoWireIntProps(ctx,
                                propDescr, dbId).ToList();
                }

                // No existing row means an insert through the stored procedure; otherwise the
                // first matching row is updated and saved.
                if (intProperties.Count == 0)
                {
                    //if property is not there - add the property in the db for that pseudowire
                    int? retId = 0;
                    ctx.Sp_InsertPseudoWireIntegerProperty(propDescr, value, dbId, out retId);
                    // The insert path does not call SubmitChanges; instead, the context is flagged
                    // that a stored procedure ran.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    //if property is already there update the property value
                    intProperties[0].Prop_Int_Value = value;
                    // Only intProperties[0] is changed, so if several rows share this id and
                    // description, the rest keep their old values.
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,"PseudoWireIntPropertyHandler::write",
                   ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "PseudoWireIntPropertyHandler::write {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            finally
            {
                // Runs whether the write succeeded or threw, because the Read overloads serve
                // values from the CacheManager table, not the database.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        //Property Write using the Db Ids- notsupported
        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId,
           ref MethodResult result)
        {
            // Only records PropertyHandlerNotImplemented and logs; nothing is written.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        //Property Delete using the Db Ids
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess access = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = access.GetDatabaseContext(contextId, ref result, null);

                //delete the property based on the conditions
                var intProperties =
                   from i in ctx.Belrobex_Pseudowire_Integer_Properties
                   where i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr
                   select i;

                // The query is deferred and runs here; each matching row is marked for deletion,
                // and SubmitChanges then sends all the deletes together. With no matches,
                // SubmitChanges has nothing to send.
                foreach (var p in intProperties)
                {
                    ctx.Belrobex_Pseudowire_Integer_Properties.DeleteOnSubmit(p);
                }
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                // The error is recorded and logged, and the cache is still cleared by the finally
                // block.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireIntPropertyHandler::delete",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "PseudoWireIntPropertyHandler::delete {0}",
                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            finally
            {
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        //Property Delete using the Db Ids - not supported
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }


        /// <summary>
        /// Returns null after recording PropertyHandlerNotImplemented, so callers must handle a
        /// null list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload only logs and returns null; result receives no error code.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
