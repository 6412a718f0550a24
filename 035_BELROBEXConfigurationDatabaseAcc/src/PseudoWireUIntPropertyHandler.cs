/*
 * Reads, writes and deletes pseudowire integer properties but exposes the value as uint, using the
 * same table as the int handler. Reads filter the CacheManager table by pseudowire id and
 * description and accept only a single match. Write either inserts through a stored procedure or
 * updates the existing row in a fresh context, and Delete removes every matching row; both clear
 * the cached table in finally. Errors go into the ref MethodResult and the log, and the uint reads
 * return 0. Long-id overloads and SelectAllRows are not supported.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;


namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class PseudoWireUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// Compiled once and shared by all instances; yields the rows for one pseudowire id and
        /// description, and Write uses it to choose between insert and update.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Pseudowire_Integer_Property>> compiledGetPseudoWireIntProps =
                            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                            (from i in ctx.Belrobex_Pseudowire_Integer_Properties
                             where i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr
                             select i));

        //Property Read using the DB Ids
        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // valid stays true even when the property is missing or an exception occurs; result
            // carries the failure.
            valid = true;
            try
            {
                // Filters the cached table in memory for rows linked to this pseudowire with this
                // description, then materialises them so the count can be checked.
                var GetPseudoWireCmd = CacheManager.GetTableFromCache<Belrobex_Pseudowire_Integer_Property>(contextId, ref result).
                    Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr);
                List<Belrobex_Pseudowire_Integer_Property> intProperties = GetPseudoWireCmd.ToList();

                // Exactly one row is required: zero rows, or two rows with the same id and
                // description, both fall through to the not-found branch and return 0.
                if (intProperties.Count == 1)
                {
                    return (uint)intProperties[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                        "GetPseudoWireProperty value not found {0} for pseudo wire {1}", propDescr, dbId);
                    // 0 doubles as the not-found value, so it can only be told apart from a stored
                    // zero through result.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded with its message plus the inner exception text,
                // logged, and turned into 0.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,"PseudoWireIntPropertyHandler::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "PseudoWireIntPropertyHandler::read {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        //Property Read using the DB Ids from the database - notsupported
        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // Marks the value invalid, records PropertyHandlerNotImplemented and returns 0 without
            // any cache or database access.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return 0;
        }


        //Property Write using the Db Ids
        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId,
            ref MethodResult result)
        {
            try
            {
                ConfigDbAccess access = new ConfigDbAccess();
                // A fresh context per call; a row updated below is tracked by it and saved by its
                // SubmitChanges.
                ConfigDatabaseDataContext ctx = access.GetDatabaseContext(contextId, ref result, null);
                List<Belrobex_Pseudowire_Integer_Property> intProperties = new List<Belrobex_Pseudowire_Integer_Property>();

                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    // While IsMeasuredModelSerializing is set, this lookup is skipped, the list
                    // stays empty, and the insert branch always runs.
                    intProperties = compiledGetPseudoWireIntProps(ctx,
                                        propDescr, dbId).ToList();
                }

                // An empty list means an insert through the stored procedure; otherwise the
                // existing row is updated.
                if (intProperties.Count == 0)
                {
                    //if property is not there - add the property in the db for that pseudowire
                    int? retId = 0;
                    ctx.Sp_InsertPseudoWireIntegerProperty(propDescr, value, dbId, out retId);
                    // The insert path does not call SubmitChanges; the context is flagged that a
                    // stored procedure ran instead.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    //if property is already there update the property value
                    intProperties[0].Prop_Int_Value = value;
                    // Only the first matching row is updated; any other rows with the same id and
                    // description keep their old values.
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
                // Runs on success and on failure, because Read serves values from the CacheManager
                // table, not the database.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        //Property Write using the Db Ids- notsupported
        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId,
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

                // The deferred query runs here; each matching row is marked for deletion, and
                // SubmitChanges then sends them together. With no matches, nothing is sent.
                foreach (var p in intProperties)
                {
                    ctx.Belrobex_Pseudowire_Integer_Properties.DeleteOnSubmit(p);
                }
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                // The error is recorded and logged, and the finally block still clears the cache.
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
