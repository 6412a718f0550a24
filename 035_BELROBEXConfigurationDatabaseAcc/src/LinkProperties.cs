/*
 * Two handlers read, write and delete integer values tied to a link, held in the
 * Belrobex_Link_Integer_Properties rows and picked by link id plus property description. One
 * handler returns the value as int and the other as uint. The int handler reads from the
 * per-context table cache, while the uint handler reads through a compiled query on a database
 * context. Writes look for an existing row, insert through a stored procedure when there is none,
 * and otherwise update the row and submit. Exceptions are caught, added to the MethodResult passed
 * by ref and logged, and a default value is returned.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quavanex.Linq;

using BELROBEX.Common;
using BELROBEX.IocContainer;

#endregion

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Handler that exposes a link's integer property as int. Failure is reported through the
    /// MethodResult and through the return value -1, so a stored -1 can only be told apart by
    /// checking the result.
    /// </summary>
    public class LinkIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Compiled once per type and shared by all instances, so repeated writes reuse the
        /// translated query. It selects every row whose link id and description match, and it runs
        /// on whichever context is passed in.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Link_Integer_Property>> compiledGetLinkIntProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Link_Integer_Properties.Where(i => i.Lnk_Belrobex_Links == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Reads from property objects already in memory, not from the database: the row whose
        /// Prop_Int_Descr equals name is picked and its Prop_Int_Value is cast to int.
        /// </summary>
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Link_Integer_Property>(properties, p => p.Prop_Int_Descr == name, p => (int)p.Prop_Int_Value, ref result);
        }

        /// <summary>
        /// The long-id overload does no lookup. It marks the value invalid, records
        /// PropertyHandlerNotImplemented and returns -1.
        /// </summary>
        [Obsolete("Obsolete:  Use overload with int parameter dbId instead")]
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// valid is set to true before anything else and stays true on the not-found and exception
        /// paths, so the error codes in result are the only sign that the read failed.
        /// </summary>
        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                // Filters the cached copy of the table for this context instead of querying the
                // database. Any errors from loading the cache go into the same result.
                List<Belrobex_Link_Integer_Property> temp = CacheManager.GetTableFromCache<Belrobex_Link_Integer_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Links == dbId && i.Prop_Int_Descr == propDescr).ToList();
                // A value is returned only for exactly one match. Zero rows, or for example two
                // rows with the same link and description, both count as not found and return -1.
                if (temp.Count == 1)
                    return (int)temp[0].Prop_Int_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLinkProperty value not found {0} for node {1}", propDescr, dbId);
                return -1;
            }
            catch (Exception err)
            {
                // The error text joins the exception message with the full inner exception when
                // there is one. This pattern is repeated in every catch block of both handlers.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::read", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::read {0}", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : ""));
                return -1;
            }
        }

        [Obsolete("Obsolete:  Use overload with int parameter value and with int parameter dbId instead")]
        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Upsert: the value is inserted when no row exists for this link and description, and
        /// updated otherwise. The valid argument is not stored.
        /// </summary>
        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // A new access object and a context are obtained on every call. Errors from
                // getting the context land in result before the query runs.
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = (ConfigDatabaseDataContext)db.GetDatabaseContext(contextId, ref result);

                // if we are serializing, we already know that there is no such DB value, so skip the whole chec
                List<Belrobex_Link_Integer_Property> temp = new List<Belrobex_Link_Integer_Property>();
                // While the measured model is being serialized, the lookup is skipped. temp then
                // stays empty, so the stored-procedure insert is always taken.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    temp = compiledGetLinkIntProps(ctx, propDescr, dbId).ToList();
                }

                // With no existing row, the stored procedure inserts it. The id it returns in
                // lastInsertId is ignored.
                if (temp.Count == 0)
                {
                    int? lastInsertId;
                    ctx.Sp_InsertLinkIntegerProperty(propDescr, value, dbId, out lastInsertId);
                    // The flag is set on the context after the insert. This branch does not call
                    // SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // the reference is not needed for the next operations, so we can use the 'old' temp array
                    //  sice it already has the wanted value.
                    temp[0].Prop_Int_Value = value;
                    // Only the first match is changed if there are several. The context tracks the
                    // change on the row it loaded, and SubmitChanges writes it back.
                    ctx.SubmitChanges();
                }
            }
            catch (Exception err)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::write", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::write {0}", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// The long-id overload only records PropertyHandlerNotImplemented and logs. No rows are
        /// touched.
        /// </summary>
        [Obsolete("Obsolete:  Use overload with int parameter dbId instead")]
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row matching the link and description, not just the first. With no match,
        /// SubmitChanges runs with nothing pending.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = (ConfigDatabaseDataContext)db.GetDatabaseContext(contextId, ref result);

                // Uses a plain query on the context rather than the compiled one. Each matching
                // row is queued for deletion and removed on the single SubmitChanges that follows.
                foreach (Belrobex_Link_Integer_Property i in ctx.Belrobex_Link_Integer_Properties.Where(i => i.Lnk_Belrobex_Links == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Link_Integer_Properties.DeleteOnSubmit(i);
                }
                ctx.SubmitChanges();
            }
            catch (Exception err)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::delete", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::delete {0}", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and returns null.
        /// </summary>
        [Obsolete("Obsolete for this object! Will not be implemented.")]
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs. It adds no error code, so the caller sees
        /// null with a result that has no error for this call.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }

    /// <summary>
    /// Handler that exposes a link's integer property as uint. It uses the same table, lookup and
    /// stored procedure as the int handler. Failure returns 0, which matches a stored zero, so
    /// callers must check result.
    /// </summary>
    public class LinkUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// A separate compiled copy of the same query, held per type.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Link_Integer_Property>> compiledGetLinkIntProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Link_Integer_Properties.Where(i => i.Lnk_Belrobex_Links == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Marks the value invalid, records PropertyHandlerNotImplemented and returns 0 without any
        /// lookup.
        /// </summary>
        [Obsolete("Obsolete:  Use overload with int parameter dbId instead")]
        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Unlike the int handler, this read goes to the database through the compiled query
        /// instead of the table cache. valid is still set to true on every path.
        /// </summary>
        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = (ConfigDatabaseDataContext)db.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Link_Integer_Property> temp = compiledGetLinkIntProps(ctx, propDescr, dbId).ToList();
                // Exactly one matching row is required. Zero or duplicate rows return 0 with
                // propertyNotFound.
                if (temp.Count == 1)
                    return (uint)temp[0].Prop_Int_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLinkProperty value not found {0} for node {1}", propDescr, dbId);
                return 0;
            }
            catch (Exception err)
            {
                // The exception is recorded and logged, and 0 is returned as for a missing value.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::read", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::read {0}", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : ""));
                return 0;
            }
        }

        [Obsolete("Obsolete:  Use overload with int parameter value and with int parameter dbId instead")]
        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Same upsert as the int handler: the uint value goes to the same stored procedure on
        /// insert, or into Prop_Int_Value on update.
        /// </summary>
        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = (ConfigDatabaseDataContext)db.GetDatabaseContext(contextId, ref result);

                // if we are serializing, we already know that there is no such DB value, so skip the whole chec
                List<Belrobex_Link_Integer_Property> temp = new List<Belrobex_Link_Integer_Property>();
                // During serialization, no lookup is made, so the insert branch always runs.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    temp = compiledGetLinkIntProps(ctx, propDescr, dbId).ToList();
                }

                // No existing row, so the stored procedure inserts one. The returned id is not
                // used.
                if (temp.Count == 0)
                {
                    int? lastInsertId;
                    ctx.Sp_InsertLinkIntegerProperty(propDescr, value, dbId, out lastInsertId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // the reference is not needed for the next operations, so we can use the 'old' temp array
                    //  sice it already has the wanted value.
                    temp[0].Prop_Int_Value = value;
                    // Only the first matching row is updated and saved with SubmitChanges.
                    ctx.SubmitChanges();
                }
            }
            catch (Exception err)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::write", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::write {0}", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and logs. Nothing is deleted.
        /// </summary>
        [Obsolete("Obsolete:  Use overload with int parameter dbId instead")]
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Queues every matching row for deletion and commits them in one SubmitChanges. With no
        /// match, nothing changes.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = (ConfigDatabaseDataContext)db.GetDatabaseContext(contextId, ref result);

                foreach (Belrobex_Link_Integer_Property i in ctx.Belrobex_Link_Integer_Properties.Where(i => i.Lnk_Belrobex_Links == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Link_Integer_Properties.DeleteOnSubmit(i);
                }
                ctx.SubmitChanges();
            }
            catch (Exception err)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::delete", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::delete {0}", err.Message + " " + (null != err.InnerException ? err.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and returns null.
        /// </summary>
        [Obsolete("Obsolete for this object! Will not be implemented.")]
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Only logs a warning and returns null. No error code is added to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
